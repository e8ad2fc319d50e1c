/*
 * Checks the scene flow and the UI: splash to menu, the menu buttons, pausing and its buttons, the
 * crystal counter and the exit door. Buttons are driven with Play.Click, which sends the handler's
 * name as a message to the named object, and most scene changes are read after one Step.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Splash, menu, pause, crystals and the exit.
public class MenuTests
{
    [Fact]
    public void SplashPlaysTheMovieThenHandsOverToTheMenuAfterTwoSeconds()
    {
        Play.Load();
        // 1.96 s and 2.06 s bracket the two-second hand-over; the movie texture on the material
        // must be playing before it.
        Play.Wait(1.96);
        Assert.Equal("Splash", Play.Scene);
        Assert.True((Play.Get<playmovie>("Movie").mat.GetTexture("_MainTex") as MovieTexture).isPlaying);
        Play.Wait(0.1);
        Assert.Equal("MainMenu", Play.Scene);
    }

    [Fact]
    public void MenuPlayLoadsTheTutorialAndExitQuits()
    {
        Play.Load("MainMenu");
        Play.Click("MenuManager", "PlayButtonPressed");
        Play.Step();
        Assert.Equal("Tutorial_Level", Play.Scene);

        Play.Load("MainMenu");
        Play.Click("MenuManager", "ExitButtonPress");
        // Exit only raises Engine.QuitRequested, read without a Step.
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void PauseStopsTimeAndScriptsAndItsButtonsResumeRestartAndReturn()
    {
        Play.Unfrozen("Tutorial_Level");
        Play.Press("Pause");
        Assert.True(Play.Get<Canvas>("PauseMenu").enabled);
        Assert.Equal(0f, Time.timeScale);
        Quaternion spin = Play.Find("Crystal1").transform.rotation;
        // At time scale 0 half a second passes with Crystal1's spin unchanged; after the resume
        // button, one Step turns it again.
        Play.Wait(0.5);
        Assert.Equal(spin, Play.Find("Crystal1").transform.rotation);

        Play.Click("p_GameManager", "PauseButtonPressed");
        Assert.False(Play.Get<Canvas>("PauseMenu").enabled);
        Assert.Equal(1f, Time.timeScale);
        Play.Step();
        Assert.NotEqual(spin, Play.Find("Crystal1").transform.rotation);

        GameObject player = Play.Find("Player");
        Play.Press("Pause");
        Play.Click("p_GameManager", "RestartButtonPressed");
        Play.Step();
        Assert.Equal("Tutorial_Level", Play.Scene);
        // Restart must build a new Player and leave the paused flag off; Return restores time
        // scale 1 although the game was paused.
        Assert.NotSame(player, Play.Find("Player"));
        Assert.False(S_GameManager.IsPaused);

        Play.Press("Pause");
        Play.Click("p_GameManager", "ReturnButtonPressed");
        Play.Step();
        Assert.Equal("MainMenu", Play.Scene);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void CrystalsCountOnPickupOnlyAndTheCounterSlidesDownAndBack()
    {
        Play.Unfrozen("Tutorial_Level");
        Text counter = Play.Get<Text>("txtCrystals");
        Assert.Equal("0 / 2", counter.text);
        Play.Touch("Player", "Crystal1Pickup");
        // Touching the pickup alone does not count, even after half a second; pressing Pickup
        // while touching it counts it and removes Crystal1.
        Play.Wait(0.5);
        Assert.Equal("0 / 2", counter.text);

        Play.Press("Pickup");
        Assert.Equal("1 / 2", counter.text);
        Assert.Null(Play.Find("Crystal1"));
        Play.Wait(1);
        // The counter panel is at y 100 one second after the pickup and at 300 three seconds
        // later.
        Assert.Equal(100f, Play.Get<RectTransform>("CrystalUI").localPosition.y, 1);
        Play.Wait(3);
        Assert.Equal(300f, Play.Get<RectTransform>("CrystalUI").localPosition.y, 1);
    }

    [Fact]
    public void ExitOpensOnlyWithAllCrystalsAndLoadsTheNextLevel()
    {
        Play.Unfrozen("Tutorial_Level");
        Play.Touch("Player", "ExitDoor");
        Play.Touch("Player", "ExitPrompt");
        Play.Press("Pickup");
        // With no crystals, Pickup at the door changes nothing: the scene stays, the door stays
        // Locked and its prompt hidden.
        Assert.Equal("Tutorial_Level", Play.Scene);
        Assert.Equal("Locked", Play.Sprite("ExitDoor"));
        Assert.False(Play.Get<SpriteRenderer>("ExitPrompt").enabled);
        Play.Part("Player", "ExitDoor");
        Play.Part("Player", "ExitPrompt");

        foreach (string pickup in new[] { "Crystal1Pickup", "Crystal2Pickup" })
        {
            Play.Touch("Player", pickup);
            Play.Press("Pickup");
        }
        Assert.Equal("Open", Play.Sprite("ExitDoor"));
        Play.Touch("Player", "ExitPrompt");
        Assert.True(Play.Get<SpriteRenderer>("ExitPrompt").enabled);
        Play.Touch("Player", "ExitDoor");
        Play.Press("Pickup");
        Assert.Equal("Level_1", Play.Scene);
        // Loading Level_1 clears the all-crystals flag.
        Assert.False(S_GameManager.AllCrystalsCollected);
    }
}
