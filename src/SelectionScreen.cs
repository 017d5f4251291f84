/*
 * Drives the main menu, track selection and car selection in one scene by toggling UI objects and
 * gliding one camera between three fixed points. Button handlers set exactly one of the three
 * isMovingTo flags. Each frame, Update reads those flags to pick the camera target, refresh the
 * current track's lock state or the current car's price and buy state, and turn swipes into
 * carousel steps. Car ownership is kept in ObscuredPrefs under keys built from GuiController's
 * carNumber, while cash and track unlocks come from PlayerPreferences' PlayerStats.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using CodeStage.AntiCheat.ObscuredTypes;

public class SelectionScreen : MonoBehaviour
{

    private static SelectionScreen instance;
    public GameObject SelectLevel_title, SelectCar_title, NextBtn, PlayBtn, BackBtn, BuyInfoPanel, TopBar, rightArrow, leftArrow, MainMenu_Buttons, Quit_Panel, Settings_Panel,Swipe_Panel;
    public Text TotalCash, CarPriceTag;
    public Button Menu;
    public Camera MainCamera;
    /// <summary>
    /// Set in Awake: menu at x -30, tracks at -15, cars at 0, all at y 1 and z -5, so the screens
    /// sit 15 units apart.
    /// </summary>
    private Vector3 LevelSelection_Cam, CarSelection_Cam, MainMenu_Cam;
    /// <summary>
    /// Every button handler writes all three flags, leaving one true; Update moves the camera only
    /// when exactly one is set, otherwise the camera stays put.
    /// </summary>
    [HideInInspector]
    public bool isMovingToCar,isMovingToLevel,isMovingToMenu;
    /// <summary>
    /// One SmoothDamp velocity is shared by all three targets, so switching screens mid-glide
    /// carries on from the current speed.
    /// </summary>
    private Vector3 velocity = Vector3.zero;
    private float uiTransitionTime = 0.25f;
    public GameObject LockedTrack_panel,ConfirmPurchase_panel,InsufficientCash_panel;
    public static SelectionScreen Instance{ get { return instance; } } // publc accesor 

    /// <summary>
    /// Indexed by carNumber; index 0 is shown as-is, while 1 to 3 are parsed as integers for cash
    /// checks and shown with a leading $, e.g. car 2 shows $8500.
    /// </summary>
    private string[] carPrices ={"OWNED","5000","8500","15000"};

    // Use this for initialization
    void Awake()
    {
        instance = this;
        MainMenu_Cam = new Vector3(-30,1,-5);
        LevelSelection_Cam = new Vector3(-15, 1, -5);
        CarSelection_Cam = new Vector3(0, 1, -5);
        velocity = Vector3.zero;
    }

    void Start()
    {
        // Swiping stays off until NextBtn_pressed or BackBtn_pressed enables it; DisplayCash needs
        // PlayerPreferences.Instance to exist already.
        Swipe_Panel.SetActive(false);
        DisplayCash();
    }

    // Update is called once per frame
    void Update()
    {
        // Price, buy state and cash are re-read every frame on the car screen, so a purchase or
        // carousel change shows on the next frame.
        if (isMovingToCar)
        {
            updateCarPrices();
            DisplayCash();
        }

        // On any screen other than tracks, the locked-track panel is forced off so it cannot
        // linger over the menu or car view.
        if (isMovingToLevel)
        {
            updateTrackStatus();
        }
        else
        {
            LockedTrack_panel.SetActive(false);
        }

         // Polled every frame on any screen: a right swipe steps the carousel back and a left
         // swipe steps it forward, each with a sound; left is only checked when right is not.
         if (SwipeManager.Instance.IsSwiping(SwipeDirection.Right)){
             Debug.Log("Swiped right");
             MultiCarouselsController.Instance.Prev();
             AudioManager.Instance.SwipeSound_SFX();
           }
        else if (SwipeManager.Instance.IsSwiping(SwipeDirection.Left)){
            Debug.Log("Swiped left");
             MultiCarouselsController.Instance.Next();
            AudioManager.Instance.SwipeSound_SFX();

           }

        // smoothTime is Time.deltaTime * 10, about 0.17 s at 60 fps, so the glide gets quicker as
        // frame time shrinks.
        if (isMovingToCar && !isMovingToLevel && !isMovingToMenu){
            MainCamera.transform.position = Vector3.SmoothDamp(MainCamera.transform.position, CarSelection_Cam, ref velocity, Time.deltaTime * 10f);
        }
        else if (!isMovingToCar && isMovingToLevel && !isMovingToMenu)
        {
            MainCamera.transform.position = Vector3.SmoothDamp(MainCamera.transform.position, LevelSelection_Cam, ref velocity, Time.deltaTime * 10f);
        }
        else if(!isMovingToCar && !isMovingToLevel && isMovingToMenu){
            MainCamera.transform.position = Vector3.SmoothDamp(MainCamera.transform.position, MainMenu_Cam, ref velocity, Time.deltaTime * 10f);
            Swipe_Panel.SetActive(false);
        }
    }

    /// <summary>
    /// Track to car selection: Play and Back replace Next, swiping is enabled, and only
    /// isMovingToCar is set.
    /// </summary>
    public void NextBtn_pressed(){
        NextBtn.SetActive(false);
        PlayBtn.SetActive(true);
        BackBtn.SetActive(true);
        SelectLevel_title.SetActive(false);
        SelectCar_title.SetActive(true);
        Swipe_Panel.SetActive(true);
        isMovingToCar = true;
        isMovingToLevel = false;
        isMovingToMenu = false;
    }

    /// <summary>
    /// Car to track selection; the buy panel is closed so it does not carry over to the track
    /// screen.
    /// </summary>
    public void BackBtn_pressed(){
        NextBtn.SetActive(true);
        PlayBtn.SetActive(false);
        BackBtn.SetActive(false);
        BuyInfoPanel.SetActive(false);
        SelectLevel_title.SetActive(true);
        SelectCar_title.SetActive(false);
        Swipe_Panel.SetActive(true);
        isMovingToCar = false;
        isMovingToLevel = true;
        isMovingToMenu = false;
    }

    /// <summary>
    /// Main menu to track selection; unlike BackBtn_pressed, swiping stays off here.
    /// </summary>
    public void CareerBtn_pressed(){
        NextBtn.SetActive(true);
        TopBar.SetActive(true);
        PlayBtn.SetActive(false);
        BackBtn.SetActive(false);
        rightArrow.SetActive(true);
        leftArrow.SetActive(true);
        MainMenu_Buttons.SetActive(false);
        SelectLevel_title.SetActive(true);
        SelectCar_title.SetActive(false);
        Swipe_Panel.SetActive(false);
        isMovingToCar = false;
        isMovingToLevel = true;
        isMovingToMenu = false;
    }

    /// <summary>
    /// Requests an interstitial ad, hides every selection control and sets only isMovingToMenu.
    /// </summary>
    public void MenuBtn_pressed(){
        GoogleMobileAdsDemoScript.Instance.ShowInterstitial();
        TopBar.SetActive(false);
        NextBtn.SetActive(false);
        PlayBtn.SetActive(false);
        BackBtn.SetActive(false);
        rightArrow.SetActive(false);
        leftArrow.SetActive(false);
        MainMenu_Buttons.SetActive(true);
        BuyInfoPanel.SetActive(false);
        Swipe_Panel.SetActive(false);
        isMovingToMenu = true;
        isMovingToCar = false;
        isMovingToLevel = false;


    }


    //Exit Button

    public void QuitBtn_pressed(){
        GoogleMobileAdsDemoScript.Instance.ShowInterstitial();
        // Alpha is zeroed before activation so the panel fades in from invisible instead of
        // appearing at full opacity first.
        Quit_Panel.GetComponent<CanvasGroup>().alpha = 0;
        Quit_Panel.SetActive(true);
        Quit_Panel.GetComponent<CanvasGroup>().DOFade(1, uiTransitionTime);
        Quit_Panel.transform.DOPunchScale(new Vector3(1.04f, 1.04f, 1.04f), uiTransitionTime, 10, 1);
    }

    public void ConfirmQuit(){
        Application.Quit();
        Debug.Log("exiting on android");
    }

    public void CancelQuit(){
        Quit_Panel.GetComponent<CanvasGroup>().alpha = 1;
        Quit_Panel.GetComponent<CanvasGroup>().DOFade(0, uiTransitionTime);
        Quit_Panel.transform.DOPunchScale(new Vector3(1.04f, 1.04f, 1.04f), uiTransitionTime, 10, 1);
        // Deactivation waits uiTransitionTime (0.25 s) so the fade-out and punch finish before the
        // panel disappears.
        Invoke("disableQuit_panel",uiTransitionTime);
    }

    void disableQuit_panel(){
        Quit_Panel.SetActive(false);
    }

    //Settings Button

    public void SettingsBtn_pressed(){
        GoogleMobileAdsDemoScript.Instance.ShowInterstitial();
        Settings_Panel.GetComponent<CanvasGroup>().alpha = 0;
        Settings_Panel.SetActive(true);
        Settings_Panel.GetComponent<CanvasGroup>().DOFade(1, uiTransitionTime);
        Settings_Panel.transform.DOPunchScale(new Vector3(1.04f, 1.04f, 1.04f), uiTransitionTime, 10, 1);
    }   

    public void ToggleSettings(){

    }

    public void CancelSettings(){
        Settings_Panel.GetComponent<CanvasGroup>().alpha = 1;
        Settings_Panel.GetComponent<CanvasGroup>().DOFade(0, uiTransitionTime);
        Settings_Panel.transform.DOPunchScale(new Vector3(1.04f, 1.04f, 1.04f), uiTransitionTime, 10, 1);
        Invoke("disableSettings_panel",uiTransitionTime);
    }

    void disableSettings_panel(){
        Settings_Panel.SetActive(false);
    }


    void DisplayCash(){
         // Shows PSObject.Cash, so the label follows in-memory changes such as the deduction in
         // ConfirmYes.
         TotalCash.text = PlayerPreferences.Instance.PSObject.Cash.ToString();
    }


    /// <summary>
    /// levelNumber 0 is always open; 1, 2 and 3 check trackTwoUnlocked, trackThreeUnlocked and
    /// trackFourUnlocked, where only the value 1 enables Next and any other value shows the locked
    /// panel. Any other levelNumber leaves both objects unchanged.
    /// </summary>
    public void updateTrackStatus(){
         if (GuiController.Instance.levelNumber == 0)
        {
          LockedTrack_panel.SetActive(false);
            NextBtn.SetActive(true);    
        }else if (GuiController.Instance.levelNumber == 1)
        {
            if (PlayerPreferences.Instance.PSObject.trackTwoUnlocked != 1)
            {
                NextBtn.SetActive(false);
                LockedTrack_panel.SetActive(true);
            }else if (PlayerPreferences.Instance.PSObject.trackTwoUnlocked == 1)
            {
                NextBtn.SetActive(true);
                LockedTrack_panel.SetActive(false);
            }
               
        }
        else if (GuiController.Instance.levelNumber == 2)
        {
             if (PlayerPreferences.Instance.PSObject.trackThreeUnlocked != 1)
            {
                NextBtn.SetActive(false);
                LockedTrack_panel.SetActive(true);
            }else if (PlayerPreferences.Instance.PSObject.trackThreeUnlocked == 1)
            {
                NextBtn.SetActive(true);
                LockedTrack_panel.SetActive(false);
            }
        }
        else if (GuiController.Instance.levelNumber == 3)
        {
             if (PlayerPreferences.Instance.PSObject.trackFourUnlocked != 1)
            {
                NextBtn.SetActive(false);
                LockedTrack_panel.SetActive(true);
            }else if (PlayerPreferences.Instance.PSObject.trackFourUnlocked == 1)
            {
                NextBtn.SetActive(true);
                LockedTrack_panel.SetActive(false);
            }
        }

    }

    void updateCarPrices(){


        // Each branch copies the stored flag under key C{n}UL, e.g. C2UL for car 2, into the
        // matching PlayerStats field; car 0 and numbers outside 0 to 3 show OWNED with no $.
        if (GuiController.Instance.carNumber == 0)
        {
          CarPriceTag.text = carPrices[0];
          PlayerPreferences.Instance.PSObject.carOneUnlocked = ObscuredPrefs.GetInt("C" + GuiController.Instance.carNumber + "UL");
        }else if (GuiController.Instance.carNumber == 1)
        {
            CarPriceTag.text = "$"+carPrices[1];
           PlayerPreferences.Instance.PSObject.carTwoUnlocked =  ObscuredPrefs.GetInt("C" + GuiController.Instance.carNumber + "UL");
        }else if (GuiController.Instance.carNumber == 2)
        {
             CarPriceTag.text = "$"+carPrices[2];
             PlayerPreferences.Instance.PSObject.carThreeUnlocked =  ObscuredPrefs.GetInt("C" + GuiController.Instance.carNumber + "UL");
        }else if (GuiController.Instance.carNumber == 3)
        {
             CarPriceTag.text = "$"+carPrices[3];
             PlayerPreferences.Instance.PSObject.carFourUnlocked =  ObscuredPrefs.GetInt("C" + GuiController.Instance.carNumber + "UL");
        }
        else
        {
            CarPriceTag.text= carPrices[0];
        }

        CarBuyManager();

        Debug.Log("car unlock hai? "+ObscuredPrefs.GetInt("C" + GuiController.Instance.carNumber + "UL"));
    }

    private void CarBuyManager(){
        if (isMovingToCar)
        {
            // A stored 0 hides Play and shows the buy panel; any other value counts as owned.
            if (ObscuredPrefs.GetInt("C" + GuiController.Instance.carNumber + "UL") == 0)
            {
                    PlayBtn.SetActive(false);
                    BuyInfoPanel.SetActive(true);
            }else{
                PlayBtn.SetActive(true);
                BuyInfoPanel.SetActive(false);
            }  
        }      

    }


    /// <summary>
    /// Opens the confirm dialog when cash covers the price, otherwise the insufficient-cash dialog,
    /// turning swiping off either way. E.g. 6000 cash for car 2 (8500) shows the insufficient
    /// dialog and requests an interstitial ad, which car 1 does not. Other car numbers do nothing.
    /// </summary>
    public void InitiatePurchase(){

        if (GuiController.Instance.carNumber == 1)
        {
            if (PlayerPreferences.Instance.PSObject.Cash >= int.Parse(carPrices[1])){
                ConfirmPurchase_panel.SetActive(true);
                 Swipe_Panel.SetActive(false);
            }else if (PlayerPreferences.Instance.PSObject.Cash < int.Parse(carPrices[1])){
                 InsufficientCash_panel.SetActive(true);
                 Swipe_Panel.SetActive(false);
                 Debug.Log("INSUFFICIENT CASH 1 Enabled");
            }
        }

          if (GuiController.Instance.carNumber == 2)
        {
             if (PlayerPreferences.Instance.PSObject.Cash >= int.Parse(carPrices[2])){
                ConfirmPurchase_panel.SetActive(true);
                  Swipe_Panel.SetActive(false);
            }else if (PlayerPreferences.Instance.PSObject.Cash < int.Parse(carPrices[2])){
                GoogleMobileAdsDemoScript.Instance.ShowInterstitial();
                 InsufficientCash_panel.SetActive(true);
                 Swipe_Panel.SetActive(false);
                 Debug.Log("INSUFFICIENT CASH 2 Enabled");
            }
        }

          if (GuiController.Instance.carNumber == 3)
        {
             if (PlayerPreferences.Instance.PSObject.Cash >= int.Parse(carPrices[3])){
                ConfirmPurchase_panel.SetActive(true);
                  Swipe_Panel.SetActive(false);
            }else if (PlayerPreferences.Instance.PSObject.Cash < int.Parse(carPrices[3])){
                GoogleMobileAdsDemoScript.Instance.ShowInterstitial();
                 InsufficientCash_panel.SetActive(true);
                 Swipe_Panel.SetActive(false);
                 Debug.Log("INSUFFICIENT CASH 3 Enabled");
            }
        }

    }


    /// <summary>
    /// For cars 1 to 3, when the cash check passes, closes the dialog, restores swiping, sets the
    /// car's unlock field and subtracts its price; e.g. 10000 cash buying car 1 leaves 5000. Car 1
    /// checks PSObject.Cash, while cars 2 and 3 check the stored Cash pref.
    /// </summary>
    public void ConfirmYes(){

        if (GuiController.Instance.carNumber == 1)
        {
            if (PlayerPreferences.Instance.PSObject.Cash >= int.Parse(carPrices[1])){
                ConfirmPurchase_panel.SetActive(false);
                 Swipe_Panel.SetActive(true);
                 Debug.Log("CONFIRM PURCHASE 1 Enabled");
                 PlayerPreferences.Instance.PSObject.carTwoUnlocked = 1; //purchase successful >> car is unlocked
                 PlayerPreferences.Instance.PSObject.Cash -= int.Parse(carPrices[1]); //subtract costs
            }
        }

        if (GuiController.Instance.carNumber == 2)
        {
            if (ObscuredPrefs.GetInt("Cash") >= int.Parse(carPrices[2])){
                ConfirmPurchase_panel.SetActive(false);
                 Swipe_Panel.SetActive(true);
                 Debug.Log("CONFIRM PURCHASE 2 Enabled");
                 PlayerPreferences.Instance.PSObject.carThreeUnlocked = 1; //purchase successful >> car is unlocked
                 PlayerPreferences.Instance.PSObject.Cash -= int.Parse(carPrices[2]); //subtract costs
            }
        }
         if (GuiController.Instance.carNumber == 3)
        {
            if (ObscuredPrefs.GetInt("Cash") >= int.Parse(carPrices[3])){
                ConfirmPurchase_panel.SetActive(false);
                 Swipe_Panel.SetActive(true);
                 Debug.Log("CONFIRM PURCHASE 3 Enabled");
                 PlayerPreferences.Instance.PSObject.carFourUnlocked = 1; //purchase successful >> car is unlocked
                 PlayerPreferences.Instance.PSObject.Cash -= int.Parse(carPrices[3]); //subtract costs
            }
        }

        // Runs after the branches for the current carNumber, and updateCarPrices reads this key on
        // the next frame to decide whether Play is shown.
        ObscuredPrefs.SetInt("C" + GuiController.Instance.carNumber + "UL", 1);
    }


    /// <summary>
    /// Closes whichever purchase dialog is open and restores swiping.
    /// </summary>
    public void ConfirmNo(){
         ConfirmPurchase_panel.SetActive(false);
         InsufficientCash_panel.SetActive(false);
         Swipe_Panel.SetActive(true);
    }



}
