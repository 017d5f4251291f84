using UnityEngine;

/// <summary>
/// Steps the carousel on screen: the tracks on track selection, the cars on car selection, nothing
/// in the main menu. Only the current item of each carousel is active; stepping wraps round.
/// </summary>
public class MultiCarouselsController : MonoBehaviour
{
    private static MultiCarouselsController instance;
    public GameObject[] tracks, cars;
    public static MultiCarouselsController Instance{ get { return instance; } }

    void Awake()
    {
        instance = this;
    }

    public void Next()
    {
        Step(1);
    }

    public void Prev()
    {
        Step(-1);
    }

    private void Step(int direction)
    {
        if (SelectionScreen.Instance.isMovingToLevel)
        {
            GuiController.Instance.levelNumber = Show(tracks, GuiController.Instance.levelNumber, direction);
        }
        else if (SelectionScreen.Instance.isMovingToCar)
        {
            GuiController.Instance.carNumber = Show(cars, GuiController.Instance.carNumber, direction);
        }
    }

    // Hides the current item, shows its neighbour in that direction and returns the neighbour's index.
    private int Show(GameObject[] items, int current, int direction)
    {
        items[current].SetActive(false);
        current = (current + direction + items.Length) % items.Length;
        items[current].SetActive(true);
        return current;
    }
}
