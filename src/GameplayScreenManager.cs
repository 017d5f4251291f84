/*
 * Activates the game-over panel on request; Awake makes the newest manager the Instance.
 */
using UnityEngine;

public class GameplayScreenManager : MonoBehaviour
{
    private static GameplayScreenManager instance;
    public GameObject GameOver_panel;
    public static GameplayScreenManager Instance{ get { return instance; } }

    void Awake()
    {
        instance = this;
    }

    public void ShowGameOver_panel()
    {
        GameOver_panel.SetActive(true);
    }
}
