/*
 * The tests drive the game through text commands sent to Host.Command. They check the objects that
 * are active in Engine.objects, the active scene, UI text, ObscuredPrefs values and the lines
 * captured from standard error. xUnit builds a new instance for each test, so every test gets its
 * own temp save file and its own error log. The helpers build on each other: StartMenu seeds cash
 * and waits for the menu, StartRace continues from the menu into a race, and DriveLap crosses all
 * four checkpoint and validator pairs for one car. Tests share static state, so they run one at a
 * time.
 */
using System;
using System.IO;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is one static world.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test for each part of the game, then the rules they rest on. Each plays the game through the
/// example's commands and scenes, with a save file of its own.
/// </summary>
public class GameTests : IDisposable
{
    /// <summary>
    /// GetTempFileName creates an empty file, so every test starts without saved cash, unlocks or
    /// cars.
    /// </summary>
    readonly string save = Path.GetTempFileName();
    readonly StringWriter log = new StringWriter();

    public GameTests()
    {
        // Points PLAYERPREFS at this test's file, so values saved in one test never reach another.
        Environment.SetEnvironmentVariable("PLAYERPREFS", save);
        // Tests look in this log for lines such as "interstitial requested" and "sound: Swipe".
        Console.SetError(log);
    }

    public void Dispose()
    {
        // Deletes the save file after each test.
        File.Delete(save);
    }

    static void Play(params string[] commands)
    {
        // Host.Command returns an empty string on success and a message otherwise, so any rejected
        // command fails the test at once.
        foreach (string command in commands) Assert.Equal("", Host.Command(command));
    }

    static GameObject Find(string name)
    {
        // Only objects active in the hierarchy match, so a null result means the object is hidden
        // or absent. With duplicate names, the first match wins.
        return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    }

    static string TextOf(string name)
    {
        return Find(name).GetComponent<Text>().text;
    }

    static float CameraX()
    {
        return Find("MainCamera").transform.position.x;
    }

    static void StartMenu(int cash)
    {
        // Cash is written before Host.Start so that the game reads it at boot.
        ObscuredPrefs.SetInt("Cash", cash);
        Host.Start();
        // The boot scene switches to the menu after two seconds, as the first test shows.
        Play("wait 2");
    }

    static void StartRace()
    {
        StartMenu(0);
        Play("tap Career", "tap NextBtn", "tap PlayBtn");
    }

    static void DriveLap(string car)
    {
        // For i = 0 to 3, each checkpoint comes before its validator, which is the order that
        // scores.
        for (int i = 0; i < 4; i++) Play("cross checkpoint " + i + " " + car, "cross validator " + i + " " + car);
    }

    [Fact]
    public void BootKeepsItselfAndLoadsTheMenuAfterTwoSeconds()
    {
        Host.Start();
        GameObject boot = Find("PlayerPreferences");
        Play("wait 1.9");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        // After a total of 2.1 seconds, the two-second boot delay has passed.
        Play("wait 0.2");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        // Assert.Same checks that the boot object is the same instance after the scene load, not a
        // recreated one.
        Assert.Same(boot, Find("PlayerPreferences"));
        Assert.NotNull(Find("Career"));
    }

    [Fact]
    public void CareerSlidesToTrackSelectionAndMenuSlidesBack()
    {
        StartMenu(0);
        Play("tap Career", "wait 1");
        // The last argument is a precision of one decimal place, so the camera must have reached
        // about x = -15 within one second.
        Assert.Equal(-15, CameraX(), 1);
        Assert.All(new[] { "TopBar", "TotalCash", "rightArrow", "leftArrow", "NextBtn", "SelectLevel_title" }, name => Assert.NotNull(Find(name)));
        Assert.Null(Find("MainMenu_Buttons"));
        Play("tap Menu", "wait 1");
        Assert.Equal(-30, CameraX(), 1);
        Assert.NotNull(Find("Career"));
        Assert.Null(Find("TopBar"));
        Assert.Contains("interstitial requested", log.ToString());
    }

    [Fact]
    public void AnUnlockedTrackShowsNextAndALockedOneTheLockedPanel()
    {
        // Unlocks track 1 only. The second right arrow then lands on locked track 2.
        ObscuredPrefs.SetInt("T1UL", 1);
        StartMenu(0);
        Play("tap Career", "tap rightArrow");
        Assert.NotNull(Find("NextBtn"));
        Assert.Null(Find("LockedTrack_panel"));
        Play("tap rightArrow");
        Assert.Equal(2, GuiController.Instance.levelNumber);
        Assert.Null(Find("NextBtn"));
        Assert.NotNull(Find("LockedTrack_panel"));
    }

    [Fact]
    public void CarouselsWrapRoundAndSwipesCountOnlyWhileSwipingIsOn()
    {
        StartMenu(0);
        // The swipe comes before Career, while swiping is off, so it changes nothing. The left
        // arrow from track 0 wraps round to track 3.
        Play("swipe left", "tap Career", "tap leftArrow");
        Assert.Equal(3, GuiController.Instance.levelNumber);
        Assert.NotNull(Find("Track3"));
        Assert.Null(Find("Track0"));
        // The right arrow wraps from 3 back to 0. On the car screen, a right swipe wraps the car
        // from 0 to 3 and leaves the track at 0.
        Play("tap rightArrow", "tap NextBtn", "swipe right");
        Assert.Equal(0, GuiController.Instance.levelNumber);
        Assert.Equal(3, GuiController.Instance.carNumber);
        // Back on the track screen, swipes move the track instead, here from 0 to 1.
        Play("tap BackBtn", "swipe left");
        Assert.Equal(1, GuiController.Instance.levelNumber);
    }

    [Fact]
    public void CarChoiceShowsThePriceAndPlayOrTheBuyPanel()
    {
        StartMenu(0);
        Play("tap Career", "tap NextBtn", "wait 1");
        Assert.Equal(0, CameraX(), 1);
        Assert.Equal("OWNED", TextOf("CarPriceTag"));
        Assert.NotNull(Find("PlayBtn"));
        Assert.NotNull(Find("BackBtn"));
        Play("swipe left");
        // One left swipe reaches car 1, which is not owned and costs $5000.
        Assert.Equal("$5000", TextOf("CarPriceTag"));
        Assert.NotNull(Find("BuyInfoPanel"));
        Assert.Null(Find("PlayBtn"));
        Assert.Contains("sound: Swipe", log.ToString());
        Play("tap BackBtn");
        Assert.NotNull(Find("SelectLevel_title"));
        Assert.Null(Find("BuyInfoPanel"));
    }

    [Fact]
    public void ABoughtCarAndTheCashLeftOutliveARestart()
    {
        // Starting with 6000 and paying 5000 leaves the 1000 checked after the restart.
        StartMenu(6000);
        Play("tap Career", "tap NextBtn", "swipe left", "tap Buy");
        Assert.NotNull(Find("ConfirmPurchase_panel"));
        Assert.Null(Find("Swipe_Panel"));
        Play("tap Yes");
        // The restart reuses the same save file, so both the purchase and the cash left must come
        // from it.
        Host.Start();
        Play("wait 2", "tap Career", "tap NextBtn", "swipe left");
        Assert.Equal("1000", TextOf("TotalCash"));
        Assert.NotNull(Find("PlayBtn"));
    }

    [Fact]
    public void TooLittleCashShowsItsPanelAndOkClosesIt()
    {
        StartMenu(1000);
        // Two swipes reach car 2. Its price is above 1000, so the purchase is refused and the cash
        // stays the same.
        Play("tap Career", "tap NextBtn", "swipe left", "swipe left", "tap Buy");
        Assert.NotNull(Find("InsufficientCash_panel"));
        Assert.Contains("interstitial requested", log.ToString());
        Play("tap OK");
        Assert.Null(Find("InsufficientCash_panel"));
        Assert.NotNull(Find("Swipe_Panel"));
        Assert.Equal(1000, ObscuredPrefs.GetInt("Cash"));
    }

    [Fact]
    public void TotalCashFollowsThePlayersCash()
    {
        StartMenu(700);
        Play("tap Career", "tap NextBtn");
        Assert.Equal("700", TextOf("TotalCash"));
        // Changes cash directly. The short wait lets the label update from 700 to 900.
        PlayerPreferences.Instance.PSObject.Cash += 200;
        Play("wait 0.1");
        Assert.Equal("900", TextOf("TotalCash"));
    }

    // Quit and Settings: the panel fades in with an interstitial; its close button fades it out and hides it.
    void AssertPanelFadesInAndOut(string openButton, string panel, string closeButton)
    {
        StartMenu(0);
        // Half a second is enough for the fade to reach full alpha.
        Play("tap " + openButton, "wait 0.5");
        CanvasGroup group = Find(panel).GetComponent<CanvasGroup>();
        Assert.Equal(1, group.alpha);
        Assert.Contains("interstitial requested", log.ToString());
        Play("tap " + closeButton, "wait 0.5");
        // The group was captured while visible; once hidden, Find no longer returns the panel.
        Assert.Equal(0, group.alpha);
        Assert.Null(Find(panel));
    }

    [Fact]
    public void QuitFadesInNoFadesOutAndYesEndsTheGame()
    {
        AssertPanelFadesInAndOut("Quit", "Quit_Panel", "No");
        Play("tap Quit", "tap Yes");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void SettingsFadesInAndCloseHidesIt()
    {
        AssertPanelFadesInAndOut("Settings", "Settings_Panel", "Close");
    }

    [Fact]
    public void PlayLoadsTheChosenTracksRace()
    {
        ObscuredPrefs.SetInt("T1UL", 1);
        StartMenu(0);
        Play("tap Career", "tap rightArrow", "tap NextBtn", "tap PlayBtn");
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
        Assert.NotNull(Find("Lap"));
    }

    [Fact]
    public void CheckpointsScoreAndAFirstFinishOpensTheNextTrack()
    {
        StartRace();
        // Back through the same checkpoint, or one out of order, counts nothing.
        Play("cross checkpoint 0 PlayerCheck", "cross checkpoint 0 PlayerCheck", "cross checkpoint 2 PlayerCheck");
        Assert.Equal("200", TextOf("ScoreText"));
        Assert.Equal(200, ObscuredPrefs.GetInt("Cash"));
        Assert.Equal("1/4", TextOf("PositionText"));
        Assert.Contains("sound: Checkpoint", log.ToString());
        Play("cross validator 0 PlayerCheck");
        // Finishes the first lap in order.
        for (int i = 1; i < 4; i++) Play("cross checkpoint " + i + " PlayerCheck", "cross validator " + i + " PlayerCheck");
        // The second full lap completes the race, with eight checkpoints scored in all.
        DriveLap("PlayerCheck");
        // 100 x (2 + 3 + ... + 9)
        Assert.Equal("4400", TextOf("ScoreText"));
        Assert.Equal("Lap 2/2", TextOf("LapText"));
        Assert.Contains("sound: FirstRank", log.ToString());
        Assert.NotNull(Find("GameOver_panel"));
        // The first finish on track 0 unlocks track 1.
        Assert.Equal(1, ObscuredPrefs.GetInt("T1UL"));
        // After the finish, crossings score nothing. Cash started at 0 and now equals the final
        // score.
        Play("cross checkpoint 0 PlayerCheck");
        Assert.Equal("4400", TextOf("ScoreText"));
        Assert.Equal(4400, ObscuredPrefs.GetInt("Cash"));
    }

    [Fact]
    public void ValidatorsCountLapsAndPutASkippedCheckpointBackInStep()
    {
        StartRace();
        // Crossing validator 0 a second time leaves the lap count unchanged.
        Play("cross checkpoint 0 PlayerCheck", "cross validator 0 PlayerCheck", "cross validator 0 PlayerCheck");
        Assert.Equal("Lap 1/2", TextOf("LapText"));
        // Reaching validator 1 without checkpoint 1 counts one missed checkpoint and sets the
        // multiplier back to 1.
        Play("cross validator 1 PlayerCheck");
        Assert.Equal("Missed 1", TextOf("MissedCheckpointsText"));
        Assert.Equal(1, ScoringSystem.Instance.multiplier);
        // Checkpoint 2 still scores after the miss, taking the score from 200 to 400.
        Play("cross checkpoint 2 PlayerCheck", "cross validator 2 PlayerCheck");
        Assert.Equal("400", TextOf("ScoreText"));
        Assert.Equal("Missed 1", TextOf("MissedCheckpointsText"));
    }

    [Fact]
    public void OpponentsMoveThePlacesAndFinishInArrivalOrder()
    {
        StartRace();
        // An opponent misses a hit at random now and then, and must come round to that checkpoint again.
        for (int i = 0; i < 200 && PositioningSystem.Instance.Positions.Count == 0; i++) Play("cross checkpoint " + i % 4 + " OpponentOne");
        Assert.Equal(new[] { "OpponentOne" }, PositioningSystem.Instance.Positions);
        Assert.Equal("2/4", TextOf("PositionText"));
        DriveLap("PlayerCheck");
        DriveLap("PlayerCheck");
        // Places are listed in arrival order, so the player, arriving second, comes after the
        // opponent.
        Assert.Equal(new[] { "OpponentOne", "Player" }, PositioningSystem.Instance.Positions);
        Assert.Equal("2/4", TextOf("PositionText"));
        Assert.Contains("sound: NotFirstRank", log.ToString());
        // A finish that is not first leaves track 1 locked.
        Assert.Equal(0, ObscuredPrefs.GetInt("T1UL"));
    }

    [Fact]
    public void TheEffectGoesWhenItsParticlesEndOrIsOnlyDeactivated()
    {
        StartRace();
        GameObject effect = Find("Effect");
        // 1.6 seconds is past the end of the particles, so the effect is removed from
        // Engine.objects.
        Play("wait 1.6");
        Assert.DoesNotContain(effect, Engine.objects);
        StartRace();
        effect = Find("Effect");
        // With OnlyDeactivate set, the effect is switched off instead of removed.
        effect.GetComponent<CFX_AutoDestructShuriken>().OnlyDeactivate = true;
        Play("wait 1.6");
        Assert.Contains(effect, Engine.objects);
        Assert.False(effect.activeSelf);
        // A reactivated effect switches itself off again when its particles end.
        effect.SetActive(true);
        Play("wait 1.6");
        Assert.False(effect.activeSelf);
    }

    [Fact]
    public void TheStartAnswersBadCommandsAndGoesOn()
    {
        StartMenu(0);
        // Bad commands return a message instead of throwing, and the next commands still work.
        Assert.Equal("unknown command or bad number: wait x", Host.Command("wait x"));
        Assert.Equal("Buy is not on screen", Host.Command("tap Buy"));
        Assert.Equal("no race is running", Host.Command("cross checkpoint 0 PlayerCheck"));
        Play("tap Career");
        Assert.NotNull(Find("NextBtn"));
    }
}
