/*
 * Runs the car selection carousel and switches between the selection, game and end screens. One
 * item in selectItems is shown at a time, and SwitchLeft and SwitchRight wrap around. Load hands
 * the current index to TrainGame.Open, which picks the car with it, so the orders must match.
 */
using UnityEngine;

public class TrainSelect : MonoBehaviour
{
    public static TrainSelect Instance;

    public GameObject selectContainer;
    public GameObject gameContainer;
    public GameObject endGameContainer;

    public GameObject[] selectItems;

    private int itemIndex;
    private int maxIndex;
    private int prevIndex;

	void Awake ()
    {
        Instance = this;

        // Needs at least one item. itemIndex starts at 0, matching the item shown here.
        maxIndex = selectItems.Length - 1;
        selectItems[0].SetActive(true);
	}

    void Start ()
    {
        ShowSelect();
	}

    public void SwitchLeft()
    {
        prevIndex = itemIndex;

        // With 3 items, left from 0 goes to 2, and right from 2 goes to 0.
        if (itemIndex == 0)
        {
            itemIndex = maxIndex;
        }
        else
        {
            itemIndex -= 1;
        }

        // Hides the old item before showing the new one, so with a single item both are index 0
        // and it stays visible.
        selectItems[prevIndex].SetActive(false);
        selectItems[itemIndex].SetActive(true);
    }

    public void SwitchRight()
    {
        prevIndex = itemIndex;

        if (itemIndex == maxIndex)
        {
            itemIndex = 0;
        }
        else
        {
            itemIndex += 1;
        }

        selectItems[prevIndex].SetActive(false);
        selectItems[itemIndex].SetActive(true);
    }

    public void ShowSelect()
    {
        selectContainer.SetActive(true);
        gameContainer.SetActive(false);
        endGameContainer.SetActive(false);
    }

    public void CloseSelect()
    {
        selectContainer.SetActive(false);
        gameContainer.SetActive(true);
    }

    public void ShowEndGame()
    {
        gameContainer.SetActive(false);
        endGameContainer.SetActive(true);
    }

    public void Load()
    {
        TrainGame.Instance.Open(itemIndex);
        CloseSelect();
    }
}
