using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    public MenuTests()
    {
        PlayerPrefs.DeleteAll();
    }

    static MainMenu Open()
    {
        Game.Open(0);
        return Game.Find<MainMenu>();
    }

    /// <summary>
    /// Children 2, 3 and 4 of each level button are its star marks, so the count of active ones is
    /// its star count.
    /// </summary>
    static int Stars(Button button) => Enumerable.Range(2, 3).Count(i => button.transform.GetChild(i).gameObject.activeSelf);

    [Fact]
    public void FirstRunOpensWithLevelOneUnlocked()
    {
        MainMenu menu = Open();
        Assert.Equal(Scenes.LevelCount, menu.unlockBtn.Length);
        // Button i shows level i + 1, so index 299 shows 300.
        Assert.Equal("1", menu.unlockBtn[0].GetComponentInChildren<Text>().text);
        Assert.Equal("300", menu.unlockBtn[299].GetComponentInChildren<Text>().text);
        // On a fresh save, opening the menu writes 1 as the highest unlocked level.
        Assert.Equal(1, PlayerPrefs.GetInt("UnlockBtn"));
        Assert.True(menu.unlockBtn[0].interactable);
        // Child 1 is the lock mark. It is hidden on level 1 and shown on locked level 2.
        Assert.False(menu.unlockBtn[0].transform.GetChild(1).gameObject.activeSelf);
        Assert.False(menu.unlockBtn[1].interactable);
        Assert.True(menu.unlockBtn[1].transform.GetChild(1).gameObject.activeSelf);
        Assert.True(menu.MenuPanel.activeSelf && menu.LevelPanel.activeSelf);
    }

    [Fact]
    public void SavedProgressShowsStarsAndCentresTheLastUnlockedLevel()
    {
        PlayerPrefs.SetInt("UnlockBtn", 150);
        PlayerPrefs.SetInt("Level1Star", 3);
        PlayerPrefs.SetInt("Level2Star", 2);
        PlayerPrefs.SetInt("Level3Star", 1);
        MainMenu menu = Open();
        // Level 4 has no saved key, so it reads 0 stars.
        Assert.Equal(new[] { 3, 2, 1, 0 }, menu.unlockBtn.Take(4).Select(Stars));
        Assert.True(menu.unlockBtn[149].interactable);
        Assert.False(menu.unlockBtn[150].interactable);
        // Button 150's centre, 29800 below the top, in the middle of the 1920 high view.
        Assert.Equal(1 - (29800 - 860) / 58080f, Game.Find<ScrollRect>().normalizedPosition.y, 4);
    }

    [Fact]
    public void NavigationSwitchesPanelsAndQuits()
    {
        MainMenu menu = Open();
        menu.Play();
        Assert.True(menu.LevelPanel.activeSelf && !menu.MenuPanel.activeSelf);
        // The level panel is saved as 0 and the menu panel as 1, and reopening the menu restores
        // the saved one.
        Assert.Equal(0, PlayerPrefs.GetInt("MenuOn/Off"));
        menu.Back();
        Assert.True(menu.MenuPanel.activeSelf && !menu.LevelPanel.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("MenuOn/Off"));
        Game.Key(KeyCode.Escape);
        Assert.True(menu.QuitPanel.activeSelf);
        Game.Key(KeyCode.Escape);
        Assert.False(menu.QuitPanel.activeSelf);
        Game.Key(KeyCode.Escape);
        menu.No();
        Assert.False(menu.QuitPanel.activeSelf);
        menu.Yes();
        Assert.True(Player.Quitted);
        // Yes quits, which calls OnApplicationQuit on the live scripts and saves. The test expects
        // the panel key to be gone afterwards.
        Assert.False(PlayerPrefs.HasKey("MenuOn/Off"));
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    public void SavedMenuStateRestoresItsPanel(int menuOn)
    {
        PlayerPrefs.SetInt("MenuOn/Off", menuOn);
        MainMenu menu = Open();
        Assert.Equal(menuOn == 1, menu.MenuPanel.activeSelf);
        Assert.Equal(menuOn == 0, menu.LevelPanel.activeSelf);
    }

    [Fact]
    public void PickingALevelLoadsItInSceneOne()
    {
        // Btn saves the level and asks for scene 1. The load happens only at the end of the next
        // frame.
        Open().Btn(2);
        Assert.Equal(2, PlayerPrefs.GetInt("LevelBtn"));
        Player.Frame();
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal("2", Game.Find<UIscript>().levelText.text);
        // Once the level has opened, the "LevelBtn" key is gone and LEVELS holds the choice.
        Assert.False(PlayerPrefs.HasKey("LevelBtn"));
        Assert.Equal(2, Game.Find<LEVELS>().LevelSelected);
    }

    [Fact]
    public void LinksOpenTheirUrls()
    {
        MainMenu menu = Open();
        TextWriter console = System.Console.Out;
        StringWriter output = new StringWriter();
        System.Console.SetOut(output);
        menu.MoreGames();
        menu.Rate();
        menu.Share();
        // The real console is restored before any assertion, so later output is not captured.
        System.Console.SetOut(console);
        string[] lines = output.ToString().Split('\n', System.StringSplitOptions.RemoveEmptyEntries);
        Assert.Equal(3, lines.Count(l => l.StartsWith("open URL: https://")));
        // Share is the third call, so its URL is the third line.
        Assert.EndsWith("https://www.facebook.com/", lines[2].TrimEnd());
    }

    [Fact]
    public void PlayerFollowsTheSmoothedPathToItsEnd()
    {
        Open();
        NewCurver curver = Game.Find<NewCurver>();
        Transform player = Game.Find<PlayerMove>().transform;
        // The smoothed path has 40 points and ends on the last of the path points.
        Assert.Equal(40, curver.patharray.Length);
        Assert.Equal(curver.pathpoints[3].position, curver.patharray[39]);
        // At the default speed of 100 units a second each short segment takes one frame: 39 frames.
        Player.Run(0.4f);
        // About 20 frames are not enough for 39 segments. After about 50 in all, the player rests
        // on the last point.
        Assert.NotEqual(curver.patharray[39], player.position);
        Player.Run(0.6f);
        Assert.Equal(curver.patharray[39], player.position);
    }
}
