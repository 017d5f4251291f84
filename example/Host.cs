// The start of the game, doing the host's part that Unity would do, and no more: it builds each scene's
// objects (the scenes are not written as files), runs frames, feeds the taps, swipes and trigger hits
// typed on standard input, and shows the screen. The engine itself is the stand-in in stubs/.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    public static void Main()
    {
        Start();
        string line;
        // Reading stops at end of input or once Engine.quit is set, which Application.Quit does;
        // an empty answer prints nothing, so a plain tap or wait is silent.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            string answer = Command(line);
            if (answer != "") Console.WriteLine(answer);
        }
    }

    /// <summary>Starts the game at the boot scene.</summary>
    public static void Start()
    {
        Engine.Start(BuildScene);
    }

    /// <summary>Carries out one typed command and answers it. One frame runs after each command, and
    /// a tap or a trigger hit comes into that frame as the host's input.</summary>
    public static string Command(string line)
    {
        // Empty entries are dropped, so repeated spaces do not make empty words; a blank line
        // gives the verb "" and falls through to the unknown-command answer, though a frame still
        // runs.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string verb = words.Length > 0 ? words[0] : "";
        string answer = "";
        // Stays null unless a tap or a cross finds its target; it is handed to the one frame at
        // the end, so it runs after that frame's Start calls and before its Update calls.
        Action input = null;
        float seconds;
        int index;
        if (verb == "wait" && words.Length == 2 && float.TryParse(words[1], out seconds))
        {
            // The loop runs round(seconds * 60) - 1 frames and the closing frame adds one more:
            // "wait 0.5" gives 29 here plus 1, so 30 frames at 60 per second; "wait 0" still runs
            // the single closing frame.
            for (int i = 1; i < Math.Round(seconds * 60) && !Engine.quit; i++) Engine.Frame();
        }
        else if (verb == "tap" && words.Length == 2)
        {
            // Some names occur more than once, such as "Yes" and "No", so only an active object
            // with a Button can match; if two match, the one made first in Engine.objects wins.
            GameObject button = Engine.objects.FirstOrDefault(o => o.name == words[1] && o.activeInHierarchy && o.GetComponent<Button>() != null);
            if (button == null) answer = words[1] + " is not on screen";
            else input = button.GetComponent<Button>().onClick;
        }
        else if (verb == "swipe" && words.Length == 2 && (words[1] == "left" || words[1] == "right"))
        {
            // The swipe takes two frames of its own: the pointer goes down at x 500 and comes up
            // at 300 or 700. That is 200 pixels across and none up or down, past SwipeManager's
            // 50-pixel rule; the frame loop clears the down and up flags after each frame.
            Engine.Frame(() => { Input.down = true; Input.mousePosition = new Vector3(500, 300, 0); });
            Engine.Frame(() => { Input.up = true; Input.mousePosition = new Vector3(words[1] == "left" ? 300 : 700, 300, 0); });
        }
        else if (verb == "cross" && words.Length == 4 && (words[1] == "checkpoint" || words[1] == "validator") && int.TryParse(words[2], out index))
        {
            // triggers is null when there is no Lap or its object is inactive; the fourth word is
            // a car tag, as in "cross checkpoint 2 PlayerCheck".
            Transform[] triggers = Lap.Instance == null || !Lap.Instance.gameObject.activeInHierarchy ? null
                : words[1] == "checkpoint" ? Lap.Instance.checkpoints : Lap.Instance.validators;
            // The tag test comes first, so the parent is only read for Underside objects, which
            // BuildRace always places under a car body.
            GameObject underside = Engine.objects.FirstOrDefault(o => o.tag == "Underside" && o.transform.parent.CompareTag(words[3]));
            // Checked in order: a race, then an index in range, then the car. The trigger hit then
            // sends OnTriggerEnter with the Underside's Collider to every behaviour on that
            // trigger object.
            if (triggers == null) answer = "no race is running";
            else if (index < 0 || index >= triggers.Length) answer = "no " + words[1] + " " + index;
            else if (underside == null) answer = "no car tagged " + words[3];
            else input = () => triggers[index].gameObject.SendMessage("OnTriggerEnter", underside.GetComponent<Collider>());
        }
        else if (verb == "show" && words.Length == 1)
        {
            // Each active object gives one line, in the order the objects were made.
            answer = string.Join("\n", Engine.objects.Where(o => o.activeInHierarchy).Select(Describe));
        }
        else
        {
            answer = "unknown command or bad number: " + line;
        }
        // A frame follows every command, even a failed or unknown one, but not once a wait has
        // seen the game quit.
        if (!Engine.quit) Engine.Frame(input);
        return answer;
    }

    static string Describe(GameObject o)
    {
        Text text = o.GetComponent<Text>();
        CanvasGroup group = o.GetComponent<CanvasGroup>();
        string line = o.name;
        if (text != null) line += " \"" + text.text + "\"";
        // "0.##" keeps at most two decimals: 0.333 prints as 0.33 and 1 prints as 1.
        if (group != null) line += " alpha " + group.alpha.ToString("0.##");
        if (o.GetComponent<Camera>() != null) line += " at " + o.transform.position;
        return line;
    }

    /// <summary>
    /// Any index other than 0 and 1 builds the same race.
    /// </summary>
    static void BuildScene(int buildIndex)
    {
        if (buildIndex == 0) Make("PlayerPreferences").AddComponent<PlayerPreferences>();
        else if (buildIndex == 1) BuildMenu();
        else BuildRace();
    }

    static void BuildMenu()
    {
        // Made first, so that a swipe is seen by SelectionScreen in the frame it ends.
        GameObject swipePanel = Make("Swipe_Panel");
        swipePanel.AddComponent<SwipeManager>();
        // All menu behaviours share one object; each Awake runs inside AddComponent, so each
        // Instance is set the moment its component is added.
        GameObject manager = Make("MenuManager");
        SelectionScreen screen = manager.AddComponent<SelectionScreen>();
        GuiController gui = manager.AddComponent<GuiController>();
        MultiCarouselsController carousels = manager.AddComponent<MultiCarouselsController>();
        manager.AddComponent<GoogleMobileAdsDemoScript>();
        AddAudio(manager);
        // These fields are filled after Awake has run but before the first frame calls Start, so
        // Start already sees them.
        screen.Swipe_Panel = swipePanel;
        screen.MainCamera = Make("MainCamera").AddComponent<Camera>();
        screen.MainCamera.transform.position = new Vector3(-30, 1, -5);
        screen.MainMenu_Buttons = Make("MainMenu_Buttons");
        MakeButton("Career", screen.MainMenu_Buttons, screen.CareerBtn_pressed);
        MakeButton("Settings", screen.MainMenu_Buttons, screen.SettingsBtn_pressed);
        MakeButton("Quit", screen.MainMenu_Buttons, screen.QuitBtn_pressed);
        // Made inactive; TotalCash and Menu under it are then inactive in the hierarchy, so tap
        // cannot find Menu until TopBar is activated.
        screen.TopBar = Make("TopBar", null, false);
        screen.TotalCash = Make("TotalCash", screen.TopBar).AddComponent<Text>();
        screen.Menu = MakeButton("Menu", screen.TopBar, screen.MenuBtn_pressed).GetComponent<Button>();
        screen.SelectLevel_title = Make("SelectLevel_title", null, false);
        screen.SelectCar_title = Make("SelectCar_title", null, false);
        screen.CarPriceTag = Make("CarPriceTag", screen.SelectCar_title).AddComponent<Text>();
        screen.NextBtn = MakeButton("NextBtn", null, screen.NextBtn_pressed, false);
        screen.BackBtn = MakeButton("BackBtn", null, screen.BackBtn_pressed, false);
        screen.PlayBtn = MakeButton("PlayBtn", null, gui.PlayBtn_pressed, false);
        screen.rightArrow = MakeButton("rightArrow", null, carousels.Next, false);
        screen.leftArrow = MakeButton("leftArrow", null, carousels.Prev, false);
        screen.BuyInfoPanel = Make("BuyInfoPanel", null, false);
        MakeButton("Buy", screen.BuyInfoPanel, screen.InitiatePurchase);
        screen.Quit_Panel = Make("Quit_Panel", null, false);
        // The CanvasGroup gives the panel an alpha, which DOFade can change and show prints.
        screen.Quit_Panel.AddComponent<CanvasGroup>();
        MakeButton("Yes", screen.Quit_Panel, screen.ConfirmQuit);
        MakeButton("No", screen.Quit_Panel, screen.CancelQuit);
        screen.Settings_Panel = Make("Settings_Panel", null, false);
        screen.Settings_Panel.AddComponent<CanvasGroup>();
        MakeButton("Close", screen.Settings_Panel, screen.CancelSettings);
        screen.LockedTrack_panel = Make("LockedTrack_panel", null, false);
        screen.ConfirmPurchase_panel = Make("ConfirmPurchase_panel", null, false);
        MakeButton("Yes", screen.ConfirmPurchase_panel, screen.ConfirmYes);
        MakeButton("No", screen.ConfirmPurchase_panel, screen.ConfirmNo);
        screen.InsufficientCash_panel = Make("InsufficientCash_panel", null, false);
        MakeButton("OK", screen.InsufficientCash_panel, screen.ConfirmNo);
        // Four items per carousel with only index 0 active, matching levelNumber and carNumber,
        // which start at 0.
        carousels.tracks = Enumerable.Range(0, 4).Select(i => Make("Track" + i, null, i == 0)).ToArray();
        carousels.cars = Enumerable.Range(0, 4).Select(i => Make("Car" + i, null, i == 0)).ToArray();
    }

    // The four tracks share one layout: 4 checkpoints, each followed by its validator, and 2 laps.
    static void BuildRace()
    {
        // Made first, so Lap.Instance is set before the rest of the race exists; the cross command
        // reads it.
        Lap lap = Make("Lap").AddComponent<Lap>();
        // With the four checkpoints below, Lap.Start makes the total 4 x 2 = 8.
        lap.laps = 2;
        lap.checkpoints = Enumerable.Range(0, 4).Select(i => Make("Checkpoint" + i).AddComponent<checkpoint>().transform).ToArray();
        lap.validators = Enumerable.Range(0, 4).Select(i => Make("Validator" + i).AddComponent<validator>().transform).ToArray();
        lap.LapText = Make("LapText").AddComponent<Text>();
        lap.MissedCheckpointsText = Make("MissedCheckpointsText").AddComponent<Text>();
        lap.ScoreText = Make("ScoreText").AddComponent<Text>();
        lap.PositionText = Make("PositionText").AddComponent<Text>();
        GameObject manager = Make("RaceManager");
        manager.AddComponent<ScoringSystem>();
        manager.AddComponent<PositioningSystem>();
        manager.AddComponent<GameplayScreenManager>().GameOver_panel = Make("GameOver_panel", null, false);
        AddAudio(manager);
        // Each body carries its own name as its tag, and its Underside child holds the Collider
        // that a cross command sends.
        foreach (string car in new[] { "PlayerCheck", "OpponentOne", "OpponentTwo", "OpponentThree" })
        {
            GameObject body = Make(car);
            body.tag = car;
            GameObject underside = Make("Underside", body);
            underside.tag = "Underside";
            underside.AddComponent<Collider>();
        }
        GameObject effect = Make("Effect");
        // The ParticleSystem counts as alive for 1 second, 60 frames, after its object is enabled.
        effect.AddComponent<ParticleSystem>().duration = 1;
        effect.AddComponent<CFX_AutoDestructShuriken>();
    }

    /// <summary>
    /// Every scene that calls this gets its own AudioManager, whose Awake makes it the Instance;
    /// the clip names are what the log shows, such as "sound: Checkpoint".
    /// </summary>
    static void AddAudio(GameObject o)
    {
        AudioManager audio = o.AddComponent<AudioManager>();
        audio.audioSource = o.AddComponent<AudioSource>();
        audio.checkpointClip = new AudioClip { name = "Checkpoint" };
        audio.firstRankClip = new AudioClip { name = "FirstRank" };
        audio.notFirstRankClip = new AudioClip { name = "NotFirstRank" };
        audio.swipeClip = new AudioClip { name = "Swipe" };
    }

    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        GameObject o = new GameObject(name);
        // The parent is set before SetActive, so activeInHierarchy already takes the parent into
        // account. A component added later to an inactive object gets Awake but no OnEnable.
        if (parent != null) o.transform.parent = parent.transform;
        o.SetActive(active);
        return o;
    }

    static GameObject MakeButton(string name, GameObject parent, Action onClick, bool active = true)
    {
        GameObject o = Make(name, parent, active);
        // Tapping the button runs this delegate as the input of the frame after the command.
        o.AddComponent<Button>().onClick = onClick;
        return o;
    }
}
