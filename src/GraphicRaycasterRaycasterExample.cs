using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

/// <summary>
/// Logs the name of every UI element under the first finger when a touch begins.
/// </summary>
public class GraphicRaycasterRaycasterExample : MonoBehaviour
{
	GraphicRaycaster m_Raycaster;
	PointerEventData m_PointerEventData;
	EventSystem m_EventSystem;
	
	void Start()
	{
		//Fetch the Raycaster from the GameObject (the Canvas)
		m_Raycaster = GetComponent<GraphicRaycaster>();
		//Fetch the Event System from the Scene
		m_EventSystem = GetComponent<EventSystem>();
	}
	
	void Update()
	{
		//Check if a touch has just begun
		if (Input.touchCount > 0)
		{
			if (Input.GetTouch(0).phase == TouchPhase.Began)
			{
			//Set up the new Pointer Event
			m_PointerEventData = new PointerEventData(m_EventSystem);
			//Set the Pointer Event Position to that of the first touch
			m_PointerEventData.position = Input.GetTouch(0).position;
			
			//Create a list of Raycast Results
			List<RaycastResult> results = new List<RaycastResult>();
			
			//Raycast using the Graphics Raycaster and the touch position
			m_Raycaster.Raycast(m_PointerEventData, results);
			
			//For every result returned, output the name of the GameObject on the Canvas hit by the Ray
			foreach (RaycastResult result in results)
			{
				Debug.Log(gameObject.name + " - Hit " + result.gameObject.name);
			}
		}
	}
	}
}
