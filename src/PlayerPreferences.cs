/*
 * Holds one persistent PlayerStats object reached through Instance, survives scene loads, and two
 * seconds after Awake asks LoadingScreenManager to load scene 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class PlayerPreferences : MonoBehaviour {


    private static PlayerPreferences instance;

    public PlayerStats PSObject;

	public static PlayerPreferences Instance{ get { return instance; } } // publc accesor 

   
   


	void Awake () {
       
       
        
        DontDestroyOnLoad(transform.gameObject);//DOES NOT destroy clone!!
		instance = this;
        PSObject = new PlayerStats();
        Invoke("LoadGame",2);
	}
    

    private void LoadGame(){
        LoadingScreenManager.LoadScene(1);
    }
	
}
