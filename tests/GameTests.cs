/*
 * Drives the game through Host.Command and Engine.Frame and checks what a player would see: shown
 * objects, texts, PlayerPrefs, the loaded index, time scale and the lines the ad services print.
 * The constructor captures console output and restarts the host, so each test begins on the main
 * menu with empty prefs. Find prefers a shown object of a name. Load queues a scene and runs its
 * first frame, and StartLevel also clicks the objective's OK. Durations given to wait are game
 * seconds at 50 frames each.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Plays the host's scenes through the engine stand-in. The engine's state is static, so
/// the tests stay in this one class and run one at a time.</summary>
public class GameTests
{
    readonly StringWriter output = new();

    public GameTests()
    {
        // Redirected before Start, so lines printed during scene 0's first frame, such as the ad
        // setup, are captured.
        Console.SetOut(output);
        Host.Start();
    }

    static void Do(params string[] commands)
    {
        foreach (var command in commands) Host.Command(command);
    }

    /// <summary>
    /// False sorts before true, so a shown object beats a hidden one of the same name. First throws
    /// when no object has the name.
    /// </summary>
    static GameObject Find(string name) => Engine.objects.OrderBy(g => !g.shown).First(g => g.name == name);
    static bool Shown(string name) => Engine.objects.Any(g => g.name == name && g.shown);
    static string Text(string name) => Find(name).GetComponent<Text>().text;

    static void Load(int index)
    {
        Application.LoadLevel(index);
        Engine.Frame();
    }

    static void StartLevel(int index)
    {
        Load(index);
        Do("click OK");
    }

    [Fact]
    public void MainMenuSetsUpAdsAndShowsTheRatePromptOnceAfterALevel()
    {
        Assert.Contains("ads set up", output.ToString());
        Assert.Contains("AdMob SmartBanner banner at the Bottom", output.ToString());
        Assert.Contains("HeyZap ad", output.ToString());
        // The rate prompt needs RateUs set before the menu loads. Loading with it at 1 prints the
        // prompt and resets it to 0.
        Assert.DoesNotContain("rate prompt", output.ToString());
        PlayerPrefs.SetInt("RateUs", 1);
        Load(0);
        Assert.Contains("rate prompt", output.ToString());
        Assert.Equal(0, PlayerPrefs.GetInt("RateUs"));
    }

    [Fact]
    public void MainMenuButtons()
    {
        Do("click More");
        Assert.Contains("more-apps page", output.ToString());
        Do("click Exit");
        Assert.True(Shown("ExitDialog"));
        Assert.False(Shown("MenuPanel"));
        Do("click No");
        Assert.False(Shown("ExitDialog"));
        Do("click Play");
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void YesQuitsAndTheHostEnds()
    {
        // The "show" line never runs because the loop stops once Yes sets quit, so Show's "scene
        // 0" line is absent.
        Console.SetIn(new StringReader("click Exit\nclick Yes\nshow\n"));
        Host.Main();
        Assert.True(Engine.quit);
        Assert.DoesNotContain("scene 0", output.ToString());
    }

    [Fact]
    public void BackKeyOpensTheExitDialogOnce()
    {
        Do("key Escape");
        Assert.True(Shown("ExitDialog"));
        Assert.False(Shown("MenuPanel"));
        // A second Escape leaves the dialog up rather than toggling it. After No, Escape opens it
        // again.
        Do("key Escape");
        Assert.True(Shown("ExitDialog"));
        Do("click No", "key Escape");
        Assert.True(Shown("ExitDialog"));
        Assert.False(Shown("MenuPanel"));
    }

    [Fact]
    public void GarageBrowsingShowsOneTruckAtATimeAndWrapsAtBothEnds()
    {
        PlayerPrefs.SetInt("totalScore", 300);
        Do("click Play");
        Assert.Equal("Free", Text("Price"));
        Assert.Equal("300", Text("TotalCash"));
        Do("click Next");
        Assert.Equal(new[] { "Truck2" }, Engine.objects.Where(g => g.name.StartsWith("Truck") && g.shown).Select(g => g.name));
        Assert.Equal("500", Text("Price"));
        Assert.Equal(40, Find("TopSpeed").GetComponent<Slider>().value);
        Assert.True(Shown("Lock"));
        Assert.Equal(1, PlayerPrefs.GetInt("SelectedTruck"));
        // RightArrow moves from Truck2 to Truck3, then Next wraps to Truck1, which shows no lock.
        Do("key RightArrow", "click Next");
        Assert.True(Shown("Truck1"));
        Assert.False(Shown("Lock"));
        // LeftArrow from Truck1 wraps back to Truck3.
        Do("key LeftArrow", "wait 0.02");
        Assert.True(Shown("Truck3"));
        Assert.Equal("1000", Text("Price"));
        Assert.Equal(2, PlayerPrefs.GetInt("SelectedTruck"));
    }

    [Fact]
    public void GarageAdsAlternateOnEachVisit()
    {
        Do("click Play");
        Assert.Contains("AdMob interstitial", output.ToString());
        Assert.DoesNotContain("Unity Ads video", output.ToString());
        Do("click Back", "click Play");
        Assert.Contains("Unity Ads video", output.ToString());
        Assert.Equal(0, PlayerPrefs.GetInt("VehSelectionAds"));
    }

    [Fact]
    public void GarageUnlockTakesThePriceAndALockedTruckStopsBrowsingUntilOk()
    {
        PlayerPrefs.SetInt("totalScore", 600);
        // Unlocking Truck2 at 500 leaves 600 - 500 = 100.
        Do("click Play", "click Next", "click Unlock");
        Assert.Equal(100, PlayerPrefs.GetInt("totalScore"));
        Assert.Equal(1, PlayerPrefs.GetInt("Vehicle2"));
        Assert.False(Shown("Lock"));
        Assert.Equal("100", Text("TotalCash"));
        // Truck3 costs 1000, more than 100, so Unlock opens LockedDialog. While it is up, Next and
        // RightArrow leave Truck3 in place.
        Do("click Next", "click Unlock");
        Assert.True(Shown("LockedDialog"));
        Do("click Next", "key RightArrow");
        Assert.True(Shown("Truck3"));
        Do("click OK", "click Next");
        Assert.False(Shown("LockedDialog"));
        Assert.True(Shown("Truck1"));
    }

    [Fact]
    public void GarageBuysOnlyAboveThePrice()
    {
        // Exactly 500 is refused and 501 buys, leaving 1, so cash must be strictly above the
        // price.
        PlayerPrefs.SetInt("totalScore", 500);
        Do("click Play", "click Next", "click Unlock");
        Assert.True(Shown("LockedDialog"));
        Assert.Equal(0, PlayerPrefs.GetInt("Vehicle2"));
        PlayerPrefs.SetInt("totalScore", 501);
        Do("click OK", "click Unlock");
        Assert.Equal(1, PlayerPrefs.GetInt("Vehicle2"));
        Assert.Equal(1, PlayerPrefs.GetInt("totalScore"));
    }

    [Fact]
    public void GaragePlayNeedsAnOwnedTruckAndBackGoesToTheMenu()
    {
        // Truck2 is not owned, so Play shows the dialog and stays in scene 1. Truck1, reached by
        // Previous, loads scene 2.
        Do("click Play", "click Next", "click Play");
        Assert.True(Shown("LockedDialog"));
        Assert.Equal(1, Application.loadedLevel);
        Do("click OK", "click Previous", "click Play");
        Assert.Equal(2, Application.loadedLevel);
        Load(1);
        Do("click Back");
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void LevelSelectOpensTheUnlockedLevelsOnly()
    {
        // With 2 counted, Level3 (scene 5) gets the New sprite and opens. Level4 gets no sprite
        // and stays disabled, so click refuses it.
        PlayerPrefs.SetInt("unlockedLevels", 2);
        Load(2);
        Assert.Equal("New", Find("Level3").GetComponent<Image>().sprite.name);
        Assert.Null(Find("Level4").GetComponent<Image>().sprite);
        Do("click Level4");
        Assert.Contains("cannot click Level4", output.ToString());
        Do("click Right");
        Assert.True(Shown("Levelpage2"));
        Assert.False(Shown("Levelpage1"));
        Do("click Left", "click Back");
        Assert.Equal(1, Application.loadedLevel);
        Load(2);
        Do("click Level3");
        Assert.Equal(5, Application.loadedLevel);
    }

    [Fact]
    public void LevelSelectClampsTheUnlockCountToTheLevels()
    {
        PlayerPrefs.SetInt("unlockedLevels", 15);
        Load(2);
        // Some output line is exactly 10, the count after clamping 15 to the ten levels.
        Assert.Contains("10", output.ToString().Split('\n'));
        Assert.True(Find("Level10").GetComponent<Button>().enabled);
    }

    [Fact]
    public void LevelStartsOnOkAndFailsOnlyPastZero()
    {
        PlayerPrefs.SetInt("SelectedTruck", 2);
        // SelectedTruck 2 picks the third truck; scene 7 is one of the Level copies.
        Load(7);
        Assert.Equal("Hospital is on fire drive the fire truck fastly", Text("ObjectiveText"));
        Assert.Equal(0, AudioListener.volume);
        Assert.True(Shown("Pedestrian1"));
        Do("click OK");
        Assert.False(Shown("Pedestrian1"));
        Assert.True(Shown("Siren1"));
        Assert.True(Shown("Truck3"));
        Assert.False(Shown("Truck1"));
        Assert.False(Shown("Pipe") || Shown("HoseCam"));
        Assert.Equal(1, AudioListener.volume);
        // 1.5 seconds is 75 frames. After 127 more, 128.5 seconds in all, the level has not
        // failed; 2 more, 130.5 seconds in all, fail it.
        Do("wait 1.5");
        Assert.Equal("128", Text("TimeText"));
        Do("wait 127");
        Assert.False(Shown("FailedDialog"));
        Do("wait 2");
        Assert.True(Shown("FailedDialog"));
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void WinningCreditsOnceAndItsButtonsLoadTheirScenes()
    {
        Load(5);
        // Before OK is clicked, success credits nothing.
        Do("call Dia_Success");
        Assert.Equal(0, PlayerPrefs.GetInt("totalScore"));
        foreach (var (button, scene) in new[] { ("Next", 6), ("Restart", 5), ("Levels", 2), ("MainMenu", 1) })
        {
            // Reset each pass, so 200 is one win's credit, given once although Dia_Success is
            // called twice.
            PlayerPrefs.SetInt("totalScore", 0);
            StartLevel(5);
            Do("call Dia_Success", "call Dia_Success");
            Assert.True(Shown("SuccessDialog"));
            Assert.Equal(0, Time.timeScale);
            Assert.Equal(200, PlayerPrefs.GetInt("totalScore"));
            Assert.Equal(3, PlayerPrefs.GetInt("unlockedLevels"));
            Do("click " + button);
            Assert.Equal(scene, Application.loadedLevel);
        }
        // Leaving through any of these buttons restores time and sound.
        Assert.Equal((1, 1), (Time.timeScale, AudioListener.volume));
    }

    [Fact]
    public void UnlockCountNeverFallsAndNextReturnsToTheGarageAfterScene8()
    {
        // Winning scene 8 with 7 counted leaves 7. Next from scene 8 goes to scene 1, while from
        // scene 7 it goes to 8.
        PlayerPrefs.SetInt("unlockedLevels", 7);
        StartLevel(8);
        Do("call Dia_Success");
        Assert.Equal(7, PlayerPrefs.GetInt("unlockedLevels"));
        Do("click Next");
        Assert.Equal(1, Application.loadedLevel);
        StartLevel(7);
        Do("call Dia_Success", "click Next");
        Assert.Equal(8, Application.loadedLevel);
    }

    [Fact]
    public void PauseStopsTheLevelAndResumeUndoesIt()
    {
        StartLevel(3);
        Do("click Pause");
        Assert.True(Shown("PauseDialog"));
        Assert.False(Shown("Timebar"));
        Assert.Equal((0, 0), (Time.timeScale, AudioListener.volume));
        Assert.Contains("Chartboost interstitial", output.ToString());
        Do("click Resume");
        Assert.False(Shown("PauseDialog"));
        Assert.True(Shown("Timebar"));
        Assert.Equal((1, 1), (Time.timeScale, AudioListener.volume));
    }

    [Fact]
    public void PauseIsRefusedAfterGameOver()
    {
        StartLevel(3);
        // Once the success dialog is up, a pause call changes nothing.
        Do("call Dia_Success", "call Btn_Paused");
        Assert.False(Shown("PauseDialog"));
        Assert.True(Shown("SuccessDialog"));
    }

    [Fact]
    public void LaterObjectivesSwitchToTheHoseOrLetTheTruckDrive()
    {
        foreach (var ok in new[] { "BtnOk2", "BtnOk4" })
        {
            StartLevel(6);
            Do("call " + ok);
            Assert.True(Shown("Pipe") && Shown("HoseCam"));
            Assert.False(Shown("CarControls"));
        }
        // The last pass left scene 6 loaded. The body is made kinematic by hand so BtnOk3 can be
        // seen clearing it.
        Find("Player").GetComponent<Rigidbody>().isKinematic = true;
        Do("call BtnOk3");
        Assert.False(Find("Player").GetComponent<Rigidbody>().isKinematic);
    }

    [Fact]
    public void PatientsWalkToThePlayerParkedAtTheirTrigger()
    {
        StartLevel(3);
        // Send prints a script's exception as its type name, a dot and the method. No line naming
        // moving means the patients' scripts ran without the Player and raised nothing.
        GameObject.Destroy(Find("Player"));
        Do("wait 0.1");
        Assert.DoesNotContain("moving", output.ToString());
        StartLevel(3);
        // At 10 per second for 1.8 seconds (90 frames) the Player reaches z 18. That is within 3
        // of the first trigger at z 20 and 42 short of the second.
        Do("drive 0 0 10", "wait 1.8", "drive 0 0 0");
        Assert.True(Find("Player").GetComponent<Parking>().chk);
        Assert.False(Find("Player").GetComponent<Parking>().chk1);
        Do("wait 1");
        Assert.True(Find("Patient").GetComponent<Animator>().flags["walk"]);
        AssertLevel(Find("Patient"));
        Do("wait 4");
        Assert.False(Shown("Patient"));
        Assert.True(Shown("Patient1"));
        // 4.2 more seconds at 10 per second take z from 18 to 60, onto the second trigger.
        Do("drive 0 0 10", "wait 4.2", "drive 0 0 0", "wait 1");
        AssertLevel(Find("Patient1"));
        Do("wait 3");
        Assert.True(Find("Player").GetComponent<Parking>().chk1);
        Assert.False(Shown("Patient1"));
    }

    /// <summary>
    /// Turns the forward axis by the walker's rotation. A y of 0 to three places means it turned
    /// only about the vertical.
    /// </summary>
    static void AssertLevel(GameObject walker) =>
        Assert.Equal(0, (walker.transform.rotation * new Vector3(0, 0, 1)).y, 3);

    [Fact]
    public void OneMusicObjectLastsAcrossScenes()
    {
        var music = Find("Music");
        // Volume is 0.5 in the menu and 0.1 in a level, and the music sits at the camera's
        // position.
        Assert.Equal(0.5f, music.GetComponent<AudioSource>().volume);
        Assert.Equal(Find("Main Camera").transform.position, music.transform.position);
        Load(3);
        Assert.Equal(0.1f, music.GetComponent<AudioSource>().volume);
        Load(0);
        // Back at scene 0, no second Music was built and the kept one is the same instance.
        Assert.Same(music, Engine.objects.Single(g => g.name == "Music"));
    }

    [Fact]
    public void FollowCameraTakesThePlayersPlace()
    {
        Load(3);
        var player = Find("Player").transform;
        (player.position, player.rotation) = (new Vector3(3, 0, 7), Quaternion.Euler(0, 90, 0));
        Engine.Frame();
        Assert.Equal((player.position, player.rotation), (Find("FollowCamera").transform.position, Find("FollowCamera").transform.rotation));
    }

    [Fact]
    public void WheelsTurnByThePlayersSpeed()
    {
        StartLevel(3);
        // One frame at 10 per second. A quaternion x of sin 5° is a 10-degree turn about X, since
        // a quaternion holds the sine of half the angle.
        Do("drive 0 0 10", "wait 0.02");
        foreach (var wheel in new[] { "RR", "RL", "FR", "FL" })
            Assert.Equal(MathF.Sin(5 * MathF.PI / 180), Find(wheel).transform.rotation.x, 4);
    }

    [Fact]
    public void PasserByWalksAlongItsOwnZ()
    {
        Load(3);
        var start = Find("PasserBy").transform.position.z;
        Do("wait 1");
        // 50 frames move it 2 along z, a speed of 2 per second.
        Assert.Equal(start + 2, Find("PasserBy").transform.position.z, 3);
    }
}
