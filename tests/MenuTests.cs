/*
 * Checks the menu through its UIgeneralControl: stored defaults, the quality, audio and VR
 * toggles, difficulty choice with scene loading, replay of saved seeds, panel switching and exit.
 * Each test resets with Player.Start, sends "Menu <method> [argument]" lines through Player.Run,
 * then reads stored ints, which panels and buttons are active, and the printed "loading scene"
 * lines.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests
{
    static UIgeneralControl Menu => Player.Get<UIgeneralControl>("Menu");

    [Fact]
    public void StartStoresDefaultsAndKeepsEarlierChoices()
    {
        Screen.orientation = 0;
        Player.Start();
        Assert.Equal(ScreenOrientation.Landscape, Screen.orientation);
        Assert.Equal(60, Application.targetFrameRate);
        Assert.True(GlobalDataContainer.Instance.valueExists("levelSeed", 0));
        // Start stores levelSeed 0, maxObstacleCount 3, GraphicQuality 1, VRon 0, playerHitpoints
        // 6 and AudioOn 1.
        Assert.Equal(new[] { 0, 3, 1, 0, 6, 1 }, Array.ConvertAll(new[] { "levelSeed", "maxObstacleCount", "GraphicQuality", "VRon", "playerHitpoints", "AudioOn" }, Player.Stored));

        // Each toggle changes only its own value: quality 1 becomes 2, audio turns off and VR
        // turns on.
        Player.Run("Menu QualityClick", "Menu ToggleAudio", "Menu VRClick");
        Assert.Equal(new[] { 2, 0, 1 }, Array.ConvertAll(new[] { "GraphicQuality", "AudioOn", "VRon" }, Player.Stored));
    }

    /// <summary>
    /// Rows give menu scene, difficulty, expected cap and expected game scene. Menu 0 leads to
    /// scene 2 and menu 1 to scene 3. Difficulties 1, 2 and 3 cap obstacles at 1, 3 and 5, and the
    /// out-of-range 9 gets cap 1.
    /// </summary>
    [Theory]
    [InlineData(0, 1, 1, 2)]
    [InlineData(0, 2, 3, 2)]
    [InlineData(1, 3, 5, 3)]
    [InlineData(0, 9, 1, 2)]
    public void DifficultyStoresCapsAndLoadsThisMenusGame(int menuScene, int difficulty, int obstacleCap, int gameScene)
    {
        Player.Start();
        Player.Run("Menu swapScene " + menuScene);
        // The seed of 42 must be reset to 0 by newGameClick.
        GlobalDataContainer.Instance.storeIntValue(42, "levelSeed");
        string output = Player.Run("Menu newGameClick", "Menu onDifficultClick " + difficulty);
        // EndsWith makes the scene load the last line printed.
        Assert.EndsWith("loading scene " + gameScene + Environment.NewLine, output);
        Assert.Equal(obstacleCap, Player.Stored("maxObstacleCount"));
        Assert.Equal(0, Player.Stored("levelSeed"));
    }

    [Fact]
    public void ReplayLastTakesTheSavedSeedOfThisRunOrAnEarlierOne()
    {
        // With no saved seed, replay leaves levelSeed at 0 and shows the new-game panel instead.
        Player.Start();
        Player.Run("Menu replayLastClick");
        Assert.Equal(0, Player.Stored("levelSeed"));
        Assert.True(Menu.UiControlNewGame.activeSelf);

        UIgeneralControl.storeSeed(1234);
        Player.Run("Menu replayLastClick");
        Assert.Equal(1234, Player.Stored("levelSeed"));

        // A later run that kept saved data still replays the seed 1234.
        Player.Start(keepSaved: true);
        Player.Run("Menu replayLastClick");
        Assert.Equal(1234, Player.Stored("levelSeed"));
    }

    [Fact]
    public void OptionsShowTheStoredStateAndQualitySteps()
    {
        Player.Start();
        GlobalDataContainer.Instance.storeIntValue(0, "GraphicQuality");
        GlobalDataContainer.Instance.storeIntValue(1, "VRon");
        GlobalDataContainer.Instance.storeIntValue(0, "AudioOn");
        // The options panel reflects values stored before it opened: quality 0 shows only the low
        // button, VRon 1 shows VR on, and AudioOn 0 shows audio off.
        Player.Run("Menu optionsClick");
        Assert.False(Menu.UiControlStart.activeSelf);
        Assert.True(Menu.UiControlOptions.activeSelf);
        Assert.Equal(new[] { true, false, false }, Quality());
        Assert.Equal(new[] { true, false, false, true }, new[] { Menu.VRon.activeSelf, Menu.VRoff.activeSelf, Menu.AudioOn.activeSelf, Menu.AudioOff.activeSelf });

        // Three clicks step low, normal, high and back to low, storing 0 again.
        Player.Run("Menu QualityClick");
        Assert.Equal(new[] { false, true, false }, Quality());
        Player.Run("Menu QualityClick");
        Assert.Equal(new[] { false, false, true }, Quality());
        Player.Run("Menu QualityClick");
        Assert.Equal(new[] { true, false, false }, Quality());
        Assert.Equal(0, Player.Stored("GraphicQuality"));
    }

    static bool[] Quality() => new[] { Menu.QualityBtnLow.activeSelf, Menu.QualityBtnNormal.activeSelf, Menu.QualityBtnHigh.activeSelf };

    [Fact]
    public void VRToggleStoresItAndLoadsTheOtherMenu()
    {
        Player.Start();
        // Turning VR on loads menu scene 1, and turning it off loads scene 0.
        Assert.Contains("loading scene 1", Player.Run("Menu VRClick"));
        Assert.Equal(1, Player.Stored("VRon"));
        Assert.Contains("loading scene 0", Player.Run("Menu VRClick"));
        Assert.Equal(0, Player.Stored("VRon"));
    }

    [Fact]
    public void AudioTogglePausesMusicAndSilencesButtons()
    {
        Player.Start();
        Assert.True(Menu.menuSound.isPlaying);
        // With audio off, the menu music is paused and playBtnSound leaves the button sound
        // silent. Turning audio back on plays both.
        Player.Run("Menu ToggleAudio", "Menu playBtnSound");
        Assert.False(Menu.menuSound.isPlaying);
        Assert.False(Menu.BtnSound.isPlaying);
        Assert.Equal(0, Player.Stored("AudioOn"));

        Player.Run("Menu ToggleAudio", "Menu playBtnSound");
        Assert.True(Menu.menuSound.isPlaying);
        Assert.True(Menu.BtnSound.isPlaying);
        Assert.Equal(1, Player.Stored("AudioOn"));
    }

    [Fact]
    public void BackShowsTheStartPanelAndResetsTheSeed()
    {
        Player.Start();
        UIgeneralControl.storeSeed(77);
        // Replay has taken seed 77 before backClick, yet back shows only the start panel and sets
        // levelSeed to 0.
        Player.Run("Menu optionsClick", "Menu replayLastClick", "Menu backClick");
        Assert.Equal(new[] { true, false, false }, new[] { Menu.UiControlStart.activeSelf, Menu.UiControlNewGame.activeSelf, Menu.UiControlOptions.activeSelf });
        Assert.Equal(0, Player.Stored("levelSeed"));
    }

    [Fact]
    public void ExitEndsTheHost()
    {
        // Runs the real entry point on piped input. Output must be only the first scene's load
        // line, so nothing after exitGame prints.
        Console.SetIn(new StringReader("Menu exitGame\nframes 1\n"));
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        Program.Main();
        Console.SetOut(console);
        Assert.Equal("loading scene 0" + Environment.NewLine, output.ToString());
    }
}
