/*
 * Draws one level button from its public fields: the number text, a locked or open look, earned
 * stars and, for every tenth id, a mode sprite or a hint. SetParameters only stores values and
 * RefreshButton applies them; Start runs RefreshButton once.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectionButton : MonoBehaviour
{
    public int id;
    public int numberOfStars;
    public bool locked;
    public int mode;

    public Sprite[] specialLevelSprites;
    public GameObject specialLevelHint;

    public Text numOfLevel;
    public GameObject[] stars;
    public Sprite[] statesOfButton;
    void Start()
    {
        RefreshButton();
    }
    public void RefreshButton()
    {
        // Pads to at least two digits: id 7 shows "07", id 123 shows "123".
        numOfLevel.text = id.ToString("00");

        if (locked)
        {
            GetComponent<Image>().sprite = statesOfButton[1];
            GetComponent<Button>().interactable = false;
            numOfLevel.rectTransform.anchoredPosition = new Vector2(0, 0);
        }
        else
        {
            GetComponent<Image>().sprite = statesOfButton[0];
            GetComponent<Button>().interactable = true;
            numOfLevel.rectTransform.anchoredPosition = new Vector2(0, 60);

        }

        // All three stars are hidden first, so a lower count than before leaves no extra stars
        // lit; stars needs at least three entries and numberOfStars must not exceed its length.
        for (int i = 0; i < 3; i++)
        {
            stars[i].SetActive(false);
        }
        for (int i = 0; i < numberOfStars; i++)
        {
            stars[i].SetActive(true);
        }

        // Runs last so that a special sprite replaces the state sprite chosen above.
        CheckIfSpecial();
    }

    /// <summary>
    /// The button looks unchanged until RefreshButton runs after this.
    /// </summary>
    public void SetParameters(int numberOfStars, int mode, bool locked)
    {
        this.numberOfStars = numberOfStars;
        this.mode = mode;
        this.locked = locked;
    }

    private void CheckIfSpecial()
    {
        // Ids 0, 10, 20 and so on count as special; every other id leaves specialLevelHint as it
        // is.
        if (id % 10 == 0)
        {
            if(!locked)
            {
                specialLevelHint.SetActive(false);
                switch (mode)
                {
                    case 0:
                        GetComponent<Image>().sprite = specialLevelSprites[0];
                        break;
                    case 1:
                        GetComponent<Image>().sprite = specialLevelSprites[1];
                        break;
                    case 2:
                        GetComponent<Image>().sprite = specialLevelSprites[2];
                        break;
                    default:
                        Debug.Log("Checking if special level FAILED - MODE OUT OF RANGE: " + mode);
                        break;
                }
            }
            else
            {
                specialLevelHint.SetActive(true);
            }
        }
    }
}
