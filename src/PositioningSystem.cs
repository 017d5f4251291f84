using System.Collections.Generic;
using UnityEngine;

public class PositioningSystem : MonoBehaviour
{
    private static PositioningSystem instance;
    // Checkpoint hits of each racer.
    public Dictionary<string, int> Players = new Dictionary<string, int>{ { "Player", 0 }, { "OpponentOne", 0 }, { "OpponentTwo", 0 }, { "OpponentThree", 0 } };
    // Finishers in arrival order.
    public List<string> Positions = new List<string>();
    [HideInInspector]
    public int playerPosition = 1;
    public static PositioningSystem Instance{ get { return instance; } }

    void Awake()
    {
        instance = this;
    }

    // The player's live place: 1 + the number of racers with more hits.
    public void PositionPlayer()
    {
        playerPosition = 1;
        foreach (int hits in Players.Values)
        {
            if (hits > Players["Player"])
            {
                playerPosition++;
            }
        }
    }
}
