using UnityEngine;

public class ScoringSystem : MonoBehaviour
{
    private static ScoringSystem instance;
    [HideInInspector]
    public int multiplier = 1, score;
    public static ScoringSystem Instance{ get { return instance; } }

    void Awake()
    {
        instance = this;
    }

    public void IncrementMultiplier()
    {
        multiplier++;
    }

    // A checkpoint is worth 100 x multiplier, to the score and to the player's cash alike.
    public void CalculateScore()
    {
        int points = 100 * multiplier;
        score += points;
        PlayerPreferences.Instance.PSObject.Cash += points;
    }
}
