using UnityEngine;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Placed on each checkpoint trigger; the parent tag of the car's underside collider picks whose
/// progress advances.
/// </summary>
public class checkpoint : MonoBehaviour
{

    [HideInInspector]
    public int ConsecutiveCheckpoints;

    void OnTriggerEnter(Collider other){
       // Only the underside collider counts, so each car registers one hit per pass rather than
       // one per collider.
       if(other.CompareTag("Underside")){
            if(other.transform.parent.CompareTag("PlayerCheck")){
                PlayerCheckpoint();
            }
            if(other.transform.parent.CompareTag("OpponentOne")){
                AiOneCheckpoint();
            }
             if(other.transform.parent.CompareTag("OpponentTwo")){
                AiTwoCheckpoint();
            }
            if(other.transform.parent.CompareTag("OpponentThree")){
                AiThreeCheckpoint();
            }
      }  
   }

   private void PlayerCheckpoint(){

         //check conditions to accept player hits other
        if (Lap.Instance.PlayerCurrentCheckpoint < Lap.Instance.checkpoints.Length && transform == Lap.Instance.checkpoints[Lap.Instance.PlayerCurrentCheckpoint])
        {
            AudioManager.Instance.Checkpoint_SFX();

            // if yes, add new checkpoint
            Lap.Instance.PlayerCurrentCheckpoint++;

            Lap.Instance.PlayerNoCheckpointHits++;

             ScoringSystem.Instance.IncrementMultiplier();

       // Hits past the race total are ignored for score and position, so crossings after finishing
       // change nothing.
       if (Lap.Instance.PlayerNoCheckpointHits <= Lap.Instance.TotalNumberOfCheckpointsInGame)
        {
            ScoringSystem.Instance.CalculateScore();
            Lap.Instance.DisplayScore();

           

            // Position ranking reads this dictionary, keyed by the fixed names the opponent
            // handlers also use.
            PositioningSystem.Instance.Players["Player"] = Lap.Instance.PlayerNoCheckpointHits;
            PositioningSystem.Instance.PositionPlayer();
            Lap.Instance.DisplayPlayerPosition();
            if (Lap.Instance.PlayerNoCheckpointHits == Lap.Instance.TotalNumberOfCheckpointsInGame)
            {
                Debug.Log("Player Position Registered!");
                // Finishers are appended in arrival order; index 0 of Positions is the winner.
                PositioningSystem.Instance.Positions.Add("Player");
                Lap.Instance.DisplayPlayerPosition();

                // Must follow the Add above, since the rank checks look up "Player" in Positions.
                RankSound();

                checkForFinalRank();

                GameplayScreenManager.Instance.ShowGameOver_panel(); //show gameover_panel

            }
        }

            // If we reached the end, go back to beginning
            if (Lap.Instance.PlayerCurrentCheckpoint == Lap.Instance.checkpoints.Length)
            {
                Lap.Instance.PlayerCurrentCheckpoint = 0;

            }

            
        }

   }
   private void RankSound(){
    if (PositioningSystem.Instance.Positions.IndexOf("Player") == 0)
            {
                AudioManager.Instance.FirstRank_SFX();
                
            }else{
                AudioManager.Instance.NotFirstRank_SFX();
            }
   }

   private void checkForFinalRank(){

         // Build indices 2, 3 and 4 unlock tracks two, three and four. Finishing other than first
         // sets the flag back to 0, which relocks the track.
         if (SceneManager.GetActiveScene().buildIndex == 2){

            if (PositioningSystem.Instance.Positions.IndexOf("Player") == 0)
        {
            PlayerPreferences.Instance.PSObject.trackTwoUnlocked = 1;
        }else{
            PlayerPreferences.Instance.PSObject.trackTwoUnlocked = 0;
        }

        }else if (SceneManager.GetActiveScene().buildIndex == 3){

            if (PositioningSystem.Instance.Positions.IndexOf("Player") == 0)
        {
            PlayerPreferences.Instance.PSObject.trackThreeUnlocked = 1;
        }else{
            PlayerPreferences.Instance.PSObject.trackThreeUnlocked = 0;
        }
        }else if (SceneManager.GetActiveScene().buildIndex == 4){

            if (PositioningSystem.Instance.Positions.IndexOf("Player") == 0)
        {
            PlayerPreferences.Instance.PSObject.trackFourUnlocked = 1;
        }else{
            PlayerPreferences.Instance.PSObject.trackFourUnlocked = 0;
        }
        }

         PlayerPreferences.Instance.PSObject.SaveStats();
   }


   private void AiOneCheckpoint(){

         // Choose a random number. this is required for the AI to unreliably hit checkpoints.
        int unreliableCheckpoint = Random.Range(1, 8);


        // First, check that we havent hit the last checkpoint
        // Also, check that random number is not 7.
        if (Lap.Instance.AiOneCurrentCheckpoint < Lap.Instance.checkpoints.Length && unreliableCheckpoint != 7)
        {
            // If correct checkpoint, add to score and move on to next one.
            if (transform == Lap.Instance.checkpoints[Lap.Instance.AiOneCurrentCheckpoint])
            {

                Lap.Instance.AiOneCurrentCheckpoint++;

                Lap.Instance.AiOneNoCheckpointHits++;
                if (Lap.Instance.AiOneNoCheckpointHits <= Lap.Instance.TotalNumberOfCheckpointsInGame)
                {
                    PositioningSystem.Instance.Players["OpponentOne"] = Lap.Instance.AiOneNoCheckpointHits;
                    PositioningSystem.Instance.PositionPlayer();
                     Lap.Instance.DisplayPlayerPosition();
                    if (Lap.Instance.AiOneNoCheckpointHits == Lap.Instance.TotalNumberOfCheckpointsInGame)
                    {
                        Debug.Log("OpponentOne Position Registered!");
                        PositioningSystem.Instance.Positions.Add("OpponentOne");
                    }
                }
                // If we reached the end, go back to beginning
                if (Lap.Instance.AiOneCurrentCheckpoint == Lap.Instance.checkpoints.Length)
                {
                    Lap.Instance.AiOneCurrentCheckpoint = 0;

                }




            }
        }
   }

   private void AiTwoCheckpoint(){

         // Choose a random number. this is required for the AI to unreliably hit checkpoints.
        int unreliableCheckpoint = Random.Range(1, 6);


        // First, check that we havent hit the last checkpoint
        // Also, check that random number is not 5.
        if (Lap.Instance.AiTwoCurrentCheckpoint < Lap.Instance.checkpoints.Length && unreliableCheckpoint != 5)
        {
            // If correct checkpoint, add to score and move on to next one.
            if (transform == Lap.Instance.checkpoints[Lap.Instance.AiTwoCurrentCheckpoint])
            {

                Lap.Instance.AiTwoCurrentCheckpoint++;

                Lap.Instance.AiTwoNoCheckpointHits++;

                if (Lap.Instance.AiTwoNoCheckpointHits <= Lap.Instance.TotalNumberOfCheckpointsInGame)
                {
                    PositioningSystem.Instance.Players["OpponentTwo"] = Lap.Instance.AiTwoNoCheckpointHits;
                    PositioningSystem.Instance.PositionPlayer();
                     Lap.Instance.DisplayPlayerPosition();

                    if (Lap.Instance.AiTwoNoCheckpointHits == Lap.Instance.TotalNumberOfCheckpointsInGame)
                    {
                        PositioningSystem.Instance.Positions.Add("OpponentTwo");
                    }
                }



                // If we reached the end, go back to beginning
                if (Lap.Instance.AiTwoCurrentCheckpoint == Lap.Instance.checkpoints.Length)
                {
                    Lap.Instance.AiTwoCurrentCheckpoint = 0;

                }

            }
        }
   }

   private void AiThreeCheckpoint(){

         // Choose a random number. this is required for the AI to unreliably hit checkpoints.
        int unreliableCheckpoint = Random.Range(1, 6);


        // First, check that we havent hit the last checkpoint
        // Also, check that random number is not 5.
        if (Lap.Instance.AiThreeCurrentCheckpoint < Lap.Instance.checkpoints.Length && unreliableCheckpoint != 5)
        {
            // If correct checkpoint, add to score and move on to next one.
            if (transform == Lap.Instance.checkpoints[Lap.Instance.AiThreeCurrentCheckpoint])
            {

                Lap.Instance.AiThreeCurrentCheckpoint++;

                Lap.Instance.AiThreeNoCheckpointHits++;

                if (Lap.Instance.AiThreeNoCheckpointHits <= Lap.Instance.TotalNumberOfCheckpointsInGame)
                {
                    PositioningSystem.Instance.Players["OpponentThree"] = Lap.Instance.AiThreeNoCheckpointHits;
                    PositioningSystem.Instance.PositionPlayer();
                     Lap.Instance.DisplayPlayerPosition();

                    if (Lap.Instance.AiThreeNoCheckpointHits == Lap.Instance.TotalNumberOfCheckpointsInGame)
                    {
                        PositioningSystem.Instance.Positions.Add("OpponentThree");
                    }
                }



                // If we reached the end, go back to beginning
                if (Lap.Instance.AiThreeCurrentCheckpoint == Lap.Instance.checkpoints.Length)
                {
                    Lap.Instance.AiThreeCurrentCheckpoint = 0;

                }

            }
        }
   }
}
