using System.Linq;
using System.Runtime.Loader;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so this wipe runs before each one.
    /// </summary>
    public LevelTests()
    {
        // Without the wipe, unlocks, stars and item counts from an earlier test would leak into
        // this one and replace the defaults the assertions expect.
        PlayerPrefs.DeleteAll();
    }

    /// <summary>
    /// The level must be saved before Game.Open, because Load runs the builder and Awake, and the
    /// first Frame runs Start, all within that call.
    /// </summary>
    static UIscript Level(int level)
    {
        PlayerPrefs.SetInt("LevelBtn", level);
        Game.Open(1);
        return Game.Find<UIscript>();
    }

    /// <summary>
    /// Run(0.1f) is about five frames of 0.02 s. That lets the script see zero moves and open the
    /// complete or over panel.
    /// </summary>
    static void End(UIscript ui, int score)
    {
        ui.Userscore = score;
        ui.MOVE = 0;
        Player.Run(0.1f);
    }

    [Fact]
    public void LevelOpensWithItsCountsCameraAndBoard()
    {
        PlayerPrefs.SetInt("TotalHammer", 7);
        UIscript ui = Level(2);
        Assert.Equal("2", ui.levelText.text);
        Assert.Equal("7", ui.hammertext.text);
        Assert.Equal("3", ui.matchColorText.text);
        Assert.Equal(4.6f, Camera.main.orthographicSize);
        // 5 columns, 4 rows: 1 + (5 - 4) * 0.4 + 2.9 - (7 - 5) * 0.4.
        Assert.Equal(3.5f, Camera.main.transform.position.y, 4);
        Assert.Equal("Target: 1100", ui.targetScore.text);
        Assert.Equal("20", ui.moveText.text);
        Assert.Equal(0, ui.fillBar.fillAmount);
        Assert.Equal(5f / 7f, ui.targetBar.fillAmount);
        // Five columns by four rows give 20 distinct cells.
        Game.AssertFull(20);
        RandomBackground background = Game.Find<RandomBackground>();
        Assert.Contains(background.BgImage.sprite, background.bgimages);
    }

    [Fact]
    public void LevelSelectedDefaultsTo30WhenNoneWasSaved()
    {
        // A fresh copy of the game code, whose static default no other test has changed.
        System.Type fresh = new AssemblyLoadContext("fresh", true).LoadFromAssemblyPath(typeof(LEVELS).Assembly.Location).GetType("LEVELS");
        // The instance comes from the fresh load context, so any value set on LEVELS in this
        // process does not reach it.
        Assert.Equal(30, fresh.GetProperty("LevelSelected").GetValue(System.Activator.CreateInstance(fresh)));
    }

    [Fact]
    public void EscapePausesAndResumes()
    {
        UIscript ui = Level(1);
        // Game.Key holds the key for exactly one frame, since Frame clears the keys at its end.
        // Each press therefore toggles the pause once.
        Game.Key(KeyCode.Escape);
        Assert.True(Time.timeScale == 0 && ui.PausePanel.activeSelf);
        Game.Key(KeyCode.Escape);
        Assert.True(Time.timeScale == 1 && !ui.PausePanel.activeSelf);
        Game.Key(KeyCode.Escape);
        // The third Escape pauses again, so this shows that Resume undoes a pause just as a second
        // Escape does.
        ui.Resume();
        Assert.True(Time.timeScale == 1 && !ui.PausePanel.activeSelf);
    }

    [Fact]
    public void NoPauseOnceTheLevelIsOver()
    {
        UIscript ui = Level(1);
        // With the level already over, the Escape below must leave time running and the pause
        // panel hidden.
        End(ui, 0);
        Game.Key(KeyCode.Escape);
        Assert.True(Time.timeScale == 1 && !ui.PausePanel.activeSelf);
    }

    [Fact]
    public void AddMovesUsesOneSavedItem()
    {
        UIscript ui = Level(1);
        ui.AddMoves();
        // One use adds five moves to the 20, and the saved count drops to 2.
        Assert.Equal("25", ui.moveText.text);
        Assert.Equal(2, PlayerPrefs.GetInt("TotalMoves"));
    }

    [Fact]
    public void HammerClearsTheTappedPieceAndTheBoardRefills()
    {
        UIscript ui = Level(1);
        // Colour is armed first, so the assertion below shows that arming the hammer disarms it.
        ui.MatchColorDestroy();
        ui.Hammer();
        Assert.True(ui.DestroyPiece && !ui.DestroyMatch);
        GamePiece piece = Game.Piece(1, 2);
        piece.gameObject.SendMessage("OnMouseDown");
        // A destroyed piece compares equal to null, as Unity objects do, so the tap removed it at
        // once.
        Assert.True(piece == null);
        Assert.Equal("2", ui.hammertext.text);
        Assert.Equal(2, PlayerPrefs.GetInt("TotalHammer"));
        Assert.False(ui.DestroyPiece);
        Assert.True(Game.Find<Grid>().IsFilling);
        // About 25 frames let the refill finish, and the 4 by 4 board of level 1 is whole again.
        Player.Run(0.5f);
        Game.AssertFull(16);
    }

    [Fact]
    public void ColourPowerUpClearsEveryPieceOfTheTappedFruit()
    {
        UIscript ui = Level(1);
        GamePiece[] pieces = Game.Pieces();
        // The fruit types are captured before the tap, because destroyed pieces can no longer be
        // asked.
        FruitPiece.FruitType[] types = pieces.Select(p => p.GetComponent<FruitPiece>().Type).ToArray();
        ui.MatchColorDestroy();
        pieces[5].gameObject.SendMessage("OnMouseDown");
        // For each of the 16 pieces, it is gone exactly when it shares piece 5's fruit type.
        Assert.All(Enumerable.Range(0, 16), i => Assert.Equal(types[i] == types[5], pieces[i] == null));
        Assert.Equal("2", ui.matchColorText.text);
        Assert.Equal(2, PlayerPrefs.GetInt("ColorMatch"));
        Assert.False(ui.DestroyMatch);
        Player.Run(1);
        Game.AssertFull(16);
    }

    [Fact]
    public void PowerUpsWithNoneLeftOrNoneArmedDoNothing()
    {
        // With all three counts at zero, none of the power-ups may change the moves or arm
        // anything.
        PlayerPrefs.SetInt("TotalMoves", 0);
        PlayerPrefs.SetInt("ColorMatch", 0);
        PlayerPrefs.SetInt("TotalHammer", 0);
        UIscript ui = Level(1);
        ui.AddMoves();
        ui.Hammer();
        ui.MatchColorDestroy();
        Assert.Equal(20, ui.MOVE);
        Assert.False(ui.DestroyPiece || ui.DestroyMatch);
        GamePiece piece = Game.Piece(0, 0);
        piece.gameObject.SendMessage("OnMouseDown");
        // Nothing is armed, so the tap neither removes the piece nor starts a refill.
        Assert.True(piece != null && !Game.Find<Grid>().IsFilling);
    }

    [Fact]
    public void ColourPowerUpDisarmsTheHammer()
    {
        UIscript ui = Level(1);
        ui.Hammer();
        ui.MatchColorDestroy();
        Assert.True(ui.DestroyMatch && !ui.DestroyPiece);
    }

    [Fact]
    public void LiveStarsLightAsTheScoreRises()
    {
        UIscript ui = Level(1);
        // Level 1's target is 1000. 1199 lights one star, 1399 a second, and 1400 the third.
        ui.Userscore = 1199;
        Player.Run(0.1f);
        Assert.True(ui.Star1.activeSelf && !ui.Star2.activeSelf);
        ui.Userscore = 1399;
        Player.Run(0.1f);
        Assert.True(ui.Star2.activeSelf && !ui.Star3.activeSelf);
        ui.Userscore = 1400;
        Player.Frame();
        Assert.True(ui.Star3.activeSelf);
    }

    [Fact]
    public void ShowStarsGivesOneTwoOrThreeByBand()
    {
        UIscript ui = Level(1);
        // The bands are 1000 to 1199 for one star, 1200 to 1399 for two, and 1400 up for three.
        Assert.Equal(new[] { 1, 2, 2, 3 }, new[] { 1000, 1200, 1399, 1400 }.Select(ui.ShowStars));
    }

    [Fact]
    public void WinningUnlocksTheNextLevelSavesStarsAndRewards()
    {
        UIscript ui = Level(1);
        // A score of 30001 reaches the highest band. The test then expects level 2 unlocked, three
        // stars saved, children 5 to 7 of the panel shown, and a saved move count of 4.
        End(ui, 30001);
        Assert.True(ui.CompletePanel.activeSelf && ui.ISComplete);
        Assert.Equal(2, PlayerPrefs.GetInt("UnlockBtn"));
        Assert.Equal(3, PlayerPrefs.GetInt("Level1Star"));
        Assert.Equal("Star: 3", ui.starsText.text);
        Assert.All(new[] { 5, 6, 7 }, i => Assert.True(ui.CompletePanel.transform.GetChild(i).gameObject.activeSelf));
        Assert.Equal(4, PlayerPrefs.GetInt("TotalMoves"));
    }

    [Theory]
    [InlineData(999, false)]
    [InlineData(1000, true)]
    public void ScoreAtTheTargetWinsAndBelowLoses(int score, bool wins)
    {
        UIscript ui = Level(1);
        End(ui, score);
        Assert.Equal(wins, ui.CompletePanel.activeSelf);
        Assert.Equal(!wins, ui.OverPanel.activeSelf && ui.ISOver);
        Assert.Equal(wins ? 2 : 0, PlayerPrefs.GetInt("UnlockBtn"));
    }

    [Theory]
    [InlineData(20000, null)]
    [InlineData(20001, "TotalHammer")]
    [InlineData(25001, "ColorMatch")]
    public void RewardIsOneItemOfTheHighestBandReached(int score, string rewarded)
    {
        // Only the rewarded count is saved, as 4. The others are never written and read 0. A score
        // of 20000 earns nothing.
        End(Level(1), score);
        foreach (string key in new[] { "TotalHammer", "ColorMatch", "TotalMoves" })
            Assert.Equal(key == rewarded ? 4 : 0, PlayerPrefs.GetInt(key));
    }

    [Fact]
    public void UnlocksOnlyMoveForwardUpTo300AndTheBestStarsStay()
    {
        PlayerPrefs.SetInt("UnlockBtn", 5);
        PlayerPrefs.SetInt("Level2Star", 3);
        // Winning level 2 would unlock level 3, which is below the saved 5, so 5 stays. Its three
        // saved stars also beat this score's.
        End(Level(2), 1100);
        Assert.Equal(5, PlayerPrefs.GetInt("UnlockBtn"));
        Assert.Equal(3, PlayerPrefs.GetInt("Level2Star"));
        PlayerPrefs.SetInt("UnlockBtn", 300);
        // Winning the last level does not unlock a 301st.
        End(Level(300), 40000);
        Assert.Equal(300, PlayerPrefs.GetInt("UnlockBtn"));
    }

    [Fact]
    public void LevelEndWaitsForTheBoardToStopFilling()
    {
        UIscript ui = Level(1);
        ui.Hammer();
        Game.Piece(0, 3).gameObject.SendMessage("OnMouseDown");
        ui.MOVE = 0;
        // One frame after the moves run out, the board is still refilling from the hammer, so the
        // level end must wait.
        Player.Frame();
        Assert.False(ui.OverPanel.activeSelf);
        // About 15 more frames let the refill end, and a score of 0 below the target shows the
        // over panel.
        Player.Run(0.3f);
        Assert.True(ui.OverPanel.activeSelf);
    }

    [Fact]
    public void NextLoadsTheFollowingLevelAndMenuTheMenu()
    {
        UIscript ui = Level(1);
        ui.Next();
        // LoadScene only marks the scene as pending. This frame loads it at its end and destroys
        // the old script.
        Player.Frame();
        Assert.True(ui == null);
        Assert.Equal("2", Game.Find<UIscript>().levelText.text);
        Game.Find<UIscript>().Menu();
        Player.Frame();
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void NextAfterLevel300WrapsToLevel1()
    {
        Level(300).Next();
        Player.Frame();
        Assert.Equal("1", Game.Find<UIscript>().levelText.text);
    }

    [Fact]
    public void PressingRReloadsTheScene()
    {
        // After the frame that saw R, the old script is destroyed and a new level 1 script is in
        // place.
        UIscript ui = Level(1);
        Game.Key(KeyCode.R);
        Assert.True(ui == null);
        Assert.Equal("1", Game.Find<UIscript>().levelText.text);
    }

    [Fact]
    public void ScreenshotCameraSavesPausesAndTurns()
    {
        Level(1);
        screenshotcam shots = Game.Find<screenshotcam>();
        Camera camera = shots.GetComponent<Camera>();
        // Two captures on a fresh save leave 3 in "picnumber".
        Game.Key(KeyCode.C);
        Game.Key(KeyCode.C);
        Assert.Equal(3, PlayerPrefs.GetInt("picnumber"));
        Game.Key(KeyCode.P);
        Assert.True(Time.timeScale == 0 && camera.enabled && camera.depth == 1000);
        Game.Key(KeyCode.P);
        Assert.True(Time.timeScale == 1 && !camera.enabled && camera.depth == -1000);
        // 1800 degrees of pitch, held at 90: the camera looks straight up.
        Player.SetAxis("Mouse Y", 200);
        // The axis value stays until it is set again or a scene loads, so this frame applies it.
        Player.Frame();
        Assert.True(Vector3.Distance(Vector3.up, shots.transform.forward) < 1e-4f);
    }

    [Fact]
    public void ScreenshotCameraFliesFastWithShiftSlowWithCtrlAndClimbs()
    {
        Level(1);
        Transform shots = Game.Find<screenshotcam>().transform;
        // "Vertical" stays at 1 across frames. Each frame moves 3 with LeftShift, 0.25 with
        // RightControl and 1 with neither: 3, then 3.25, then 4.25.
        Player.SetAxis("Vertical", 1);
        Game.Key(KeyCode.LeftShift);
        Assert.Equal(3, shots.position.z, 4);
        Game.Key(KeyCode.RightControl);
        Assert.Equal(3.25f, shots.position.z, 4);
        Player.Frame();
        Assert.Equal(4.25f, shots.position.z, 4);
        Player.SetAxis("Vertical", 0);
        // Q raises the camera 0.4 in one frame, and E lowers it back to 0.
        Game.Key(KeyCode.Q);
        Assert.Equal(0.4f, shots.position.y, 4);
        Game.Key(KeyCode.E);
        Assert.Equal(0, shots.position.y, 4);
    }
}
