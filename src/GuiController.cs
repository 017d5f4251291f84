using UnityEngine;

/// <summary>
/// Holds the menu's choices and starts the chosen track's race.
/// </summary>
public class GuiController : MonoBehaviour
{
    private static GuiController instance;
    [HideInInspector]
    public int levelNumber, carNumber;
    public static GuiController Instance{ get { return instance; } }

    void Awake()
    {
        instance = this;
    }

    // Scenes 0 and 1 are boot and menu; the four tracks follow from build index 2.
    public void PlayBtn_pressed()
    {
        LoadingScreenManager.LoadScene(levelNumber + 2);
    }
}
