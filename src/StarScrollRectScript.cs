/*
 * Settles a horizontal strip of level pages on the page indexed by minPanelId, with SLM.usedPanels
 * giving how many pages are in use. InitEverything has to be called before Update acts: it sets
 * the page spacing, shows the used indicators, marks the script initialized and picks the panel
 * closest to the center. Once a drag ends, Update keeps the index in range, eases the strip toward
 * it each frame and updates the dots and arrows; swipes and the page buttons move the index one
 * step.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarScrollRectScript : MonoBehaviour
{

    public RectTransform panel;
    public RectTransform[] levelPanels;//the array of levelPanels(Panels with all buttons)
    public RectTransform center;//center of the scrollRect
    public GameObject[] indicators;//indicators
    public Sprite[] onOffState;//sprites of indicatros

    public GameObject leftButton, rightButton;

    float[] distances;//distances between levelPanels and center

    private bool dragging = false;// is the thing being dragged

    public StarLevelManager SLM;

    private int panelDistance;//distance between two levelPanels
    private int minPanelId;//level panel with the lowest distance from the center
    private bool initialized = false;

    public int MinPanelId
    {
        get { return minPanelId; }
        set { minPanelId = value; }
    }


    public void InitEverything()
    {

        distances = new float[levelPanels.Length];
        // Taken from the x gap between levelPanels[0] and levelPanels[1], truncated to an int; a
        // gap of 600 puts page 3 at -1800.
        panelDistance = (int)Mathf.Abs(levelPanels[0].anchoredPosition.x - levelPanels[1].anchoredPosition.x);
        // minPanelId is still its earlier value here, because the nearest panel is only computed
        // in the loop below.
        InitIndicators();
        DisableLeftOrRight();

        for (int i = 0; i < levelPanels.Length; i++)
        {
            distances[i] = Mathf.Abs(center.transform.position.x - levelPanels[i].transform.position.x);
        }

        // The loop keeps the lowest index among equal minimum distances.
        float minDistance = Mathf.Min(distances);
        for (int i = 0; i < levelPanels.Length; i++)
        {
            if (minDistance == distances[i])
            {
                minPanelId = i;
                break;
            }
        }
    }

    public void InitIndicators()
    {
        for (int i = 0; i < SLM.usedPanels; i++)
        {
            indicators[i].SetActive(true);
        }

        indicators[minPanelId].GetComponent<Image>().sprite = onOffState[0];
        // Setting this flag is what lets Update start moving the strip.
        initialized = true;
    }


    public void RefreshIndicators()
    {
        // indicators must have at least levelPanels.Length entries, since every one of them is
        // switched to the off sprite before the current one is lit.
        for (int i = 0; i < levelPanels.Length; i++)
        {
            indicators[i].GetComponent<Image>().sprite = onOffState[1];
        }

        indicators[minPanelId].GetComponent<Image>().sprite = onOffState[0];
        DisableLeftOrRight();
    }


    void Update()
    {
        if (!initialized)
            return;

        if (!dragging)
        {
            // Catches an index one past the last used page or below zero; with 4 used pages, 4
            // becomes 3 and -2 becomes 0.
            if (minPanelId == SLM.usedPanels)
                minPanelId = SLM.usedPanels - 1;
            else if (minPanelId < 0)
                minPanelId = 0;


            // With minPanelId set and no drag active, this moves the strip a little closer every
            // frame.
            LerpToPanel(minPanelId * -panelDistance);
            RefreshIndicators();
        }
    }

    public void LerpToPanel(int pos)
    {
        // The fraction 10 * deltaTime of the remaining gap is covered per frame, so at 30 fps a
        // third of the way from 0 to -600 is -200.
        float newX = Mathf.Lerp(panel.anchoredPosition.x, pos, Time.deltaTime * 10f);
        Vector2 newPosition = new Vector2(newX, panel.anchoredPosition.y);

        panel.anchoredPosition = newPosition;
    }

    private Vector2 startSwipePosition, endSwipePosition;

    public void StartDrag()
    {
        dragging = true;
        // Only touch index 0 is read, both here and when the drag stops.
        startSwipePosition = Input.GetTouch(0).position;
    }

    public void StopDrag()
    {
        dragging = false;
        endSwipePosition = Input.GetTouch(0).position;
        CheckIfSwiped();
    }

    private void CheckIfSwiped()
    {
        int endDist = (int)(startSwipePosition.x - endSwipePosition.x);

        // Drags under a tenth of the pixel width, using integer division, count as taps: at 1080
        // pixels, a 100-pixel drag is ignored.
        if (Mathf.Abs(endDist) < Camera.main.pixelWidth / 10)
        {
            return;
        }


        // A positive difference means the finger moved toward the left, so the next page follows.
        if (endDist > 0)
        {
            minPanelId++;

        }
        else
        {
            minPanelId--;
        }
    }


    public void NextPage()
    {
        minPanelId++;
    }

    public void PrevPage()
    {
        minPanelId--;
    }

    private void DisableLeftOrRight()
    {
        leftButton.SetActive(true);
        rightButton.SetActive(true);

        // When only one page is used, both buttons hide.
        if (minPanelId == 0)
            leftButton.SetActive(false);
        if (minPanelId == SLM.usedPanels - 1)
            rightButton.SetActive(false);
    }
}
