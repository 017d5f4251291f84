using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Placed on each validator trigger; validators run in step with checkpoints and detect a skipped
/// checkpoint for the player only.
/// </summary>
public class validator : MonoBehaviour
{

    void OnTriggerEnter(Collider other){
        
          if(other.CompareTag("Underside")){

            if(other.transform.parent.CompareTag("PlayerCheck")){

                PlayerValidation();
            }

        }

    }

      private void PlayerValidation(){
   
          // First, check that we've not reached the end yet.
        if (Lap.Instance.PlayerCurrentValidator < Lap.Instance.validators.Length && transform == Lap.Instance.validators[Lap.Instance.PlayerCurrentValidator])
        {

            // If yes, add our progress
            Lap.Instance.PlayerCurrentValidator++;

            // If we reached the end, go back to beginning
            if (Lap.Instance.PlayerCurrentValidator == Lap.Instance.validators.Length)
            {
                // Wraps before the lap check, so passing the last validator brings the index back
                // to 0.
                Lap.Instance.PlayerCurrentValidator = 0;
            }

            // Start of Race?
            if (transform == Lap.Instance.validators[0])
            {
                Lap.Instance.PlayerCurrentLap++;
                Lap.Instance.DisplayLaps();
            }

           

            if (HasMissed())
            {
               

                //reset player multiplier
                ScoringSystem.Instance.multiplier = 1;
                //add missed checkpt counter
                if (Lap.Instance.PlayerNoCheckpointHits <= Lap.Instance.TotalNumberOfCheckpointsInGame)
                {
                    Lap.Instance.PlayerNoMissedCheckpoints++;
                    Lap.Instance.DisplayMissedCheckpoints();
                }

                //player spawned from previous checkpt
                Lap.Instance.PlayerCurrentCheckpoint = Lap.Instance.PlayerCurrentValidator;
            }

            // If we reached the end, go back to beginning
            if (Lap.Instance.PlayerCurrentCheckpoint == Lap.Instance.checkpoints.Length)
            {
                Lap.Instance.PlayerCurrentCheckpoint = 0;
            }


        }
    }

     /// <summary>
     /// The checkpoint and validator indices advance together; any difference means a checkpoint
     /// was skipped.
     /// </summary>
     private bool HasMissed(){
        if (Lap.Instance.PlayerCurrentCheckpoint == Lap.Instance.PlayerCurrentValidator)
        {
            // Missed if we dont have the same checkpoint and validator
            return false;
        }
        else
        {
            return true;
        }

    }

}
