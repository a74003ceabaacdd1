/*
 * Runs the main menu through timed scripts and checks the choices it saves in PlayerPrefs: the
 * control device per player and the graphics quality. It also checks what the loaded level makes
 * of those choices, going back from a sub-menu, and quitting. Some tests make several runs, each
 * run reading what the earlier one saved.
 */
using UnityEngine;
using Xunit;

public class MainMenuTests
{
    [Fact]
    public void OnePlayerLoadsTheFirstLevelAndTheOverseerSurvives()
    {
        Play.Run("10 ngui PlayButton", "20 ngui OnePlayerButton", "180 end");

        Assert.Equal("Alpha-dressRehersal", Application.loadedLevelName);
        Assert.Equal(1, Object.FindObjectOfType<RROverseerScript>().playerCount);
        // With no pad plugged in, all four player slots default to mouse and keyboard.
        for (int p = 1; p <= 4; p++) Assert.Equal("Mouse+Keyboard", PlayerPrefs.GetString("P" + p + "_controls"));
    }

    [Fact]
    public void APadPluggedInBeforeTheStartIsPlayerOnesDevice()
    {
        // A pad connected at frame 0 becomes player one's device, while the other slots keep the
        // default.
        Play.Run("0 pad 1 connect", "1 end");

        Assert.Equal("游戏手柄 1", PlayerPrefs.GetString("P1_controls"));
        Assert.Equal("Mouse+Keyboard", PlayerPrefs.GetString("P2_controls"));
    }

    [Fact]
    public void OptionsCheckTheSavedQualityAndACheckboxSavesItsOwnWhichTheLevelApplies()
    {
        Play.Run("10 ngui OptionsButton", "12 end");
        Assert.True(GameObject.Find("HighGraphicsCheckBox").GetComponent<UIToggle>().value);

        Play.Run("10 ngui OptionsButton", "20 ngui LowGraphicsCheckBox", "22 end");
        Assert.Equal("Low", PlayerPrefs.GetString("Graphics"));
        Assert.False(GameObject.Find("HighGraphicsCheckBox").GetComponent<UIToggle>().value);

        Play.Run("10 ngui OptionsButton", "20 ngui VeryLowGraphicsCheckBox", "30 key Escape", "40 ngui PlayButton", "50 ngui TwoPlayerButton", "230 end");
        // The very low quality saved by the checkbox gives every player's camera a far clip plane
        // of 500.
        Assert.All(SceneControllerScript.sceneControllerScript.GetPlayerActorsListArray(), p => Assert.Equal(500f, p.myCamera.farClipPlane));
    }

    [Fact]
    public void TheSavedQualityIsKeptWhenTheGameStartsAgain()
    {
        Play.Run("10 ngui OptionsButton", "20 ngui VeryLowGraphicsCheckBox", "22 end");
        // The saved quality survives a restart of the game, still giving the 500 far clip plane.
        Play.Restart("10 ngui PlayButton", "20 ngui OnePlayerButton", "180 end");
        Assert.Equal(500f, Play.Player().myCamera.farClipPlane);
    }

    [Fact]
    public void EscapeOrRightMouseGoesBackFromASubMenu()
    {
        Play.Run("10 ngui PlayButton", "20 key Escape", "22 end");
        Assert.Null(GameObject.Find("OnePlayerButton"));
        // Going back selects the menu button that opened the sub-menu.
        Assert.Same(GameObject.Find("PlayButton"), UICamera.selectedObject);

        Play.Run("10 ngui OptionsButton", "20 button Fire2", "22 end");
        Assert.Null(GameObject.Find("LowGraphicsCheckBox"));
        Assert.Same(GameObject.Find("OptionsButton"), UICamera.selectedObject);
    }

    [Fact]
    public void QuitEndsTheRun()
    {
        string output = Play.Run("10 ngui QuitButton", "500 end");

        // The quit is reported at frame 10, even though the script would run on to frame 500.
        Assert.Contains("[quit] at frame 10", output);
    }
}
