/*
 * Holds the race's triggers, lap count and racers' counters, and writes them into four texts.
 * Awake sets Instance; Start, in the first frame, sets the checkpoint total, so checkpoints and
 * laps must be set before then.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The race's progress and its on-screen texts. Validator i stands just after checkpoint i.
/// </summary>
public class Lap : MonoBehaviour
{
    private static Lap instance;
    public Transform[] checkpoints, validators;
    public int laps;
    public Text LapText, MissedCheckpointsText, ScoreText, PositionText;
    [HideInInspector]
    public int TotalNumberOfCheckpointsInGame, PlayerCurrentCheckpoint, PlayerCurrentValidator, PlayerCurrentLap, PlayerNoCheckpointHits, PlayerNoMissedCheckpoints;
    [HideInInspector]
    public int AiOneCurrentCheckpoint, AiOneNoCheckpointHits, AiTwoCurrentCheckpoint, AiTwoNoCheckpointHits, AiThreeCurrentCheckpoint, AiThreeNoCheckpointHits;
    public static Lap Instance{ get { return instance; } }

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // Four checkpoints and 2 laps give 8.
        TotalNumberOfCheckpointsInGame = checkpoints.Length * laps;
    }

    public void DisplayLaps()
    {
        LapText.text = "Lap " + PlayerCurrentLap + "/" + laps;
    }

    public void DisplayMissedCheckpoints()
    {
        MissedCheckpointsText.text = "Missed " + PlayerNoMissedCheckpoints;
    }

    public void DisplayScore()
    {
        ScoreText.text = ScoringSystem.Instance.score.ToString();
    }

    // The finishing place once the player is in Positions, else the live place.
    public void DisplayPlayerPosition()
    {
        // IndexOf gives -1 while the player has not finished, so place becomes 0 and the live
        // place is used.
        int place = PositioningSystem.Instance.Positions.IndexOf("Player") + 1;
        if (place == 0)
        {
            place = PositioningSystem.Instance.playerPosition;
        }
        PositionText.text = place + "/" + PositioningSystem.Instance.Players.Count;
    }
}
