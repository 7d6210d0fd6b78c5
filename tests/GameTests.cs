/*
 * Plays the example's levels end to end through the host loop. Open and Begin boot a fresh save
 * and open a level as its menu button does, Load reloads the Game scene for another level by
 * setting IntersceneData.currentLevel, and Moves feeds joystick drags and Jump taps. Waits go
 * through Run, which steps Host by Program.Step for the given seconds. Assertions read ball
 * position and reference orientation, GameController flags, on-screen texts by object name,
 * PlayerPrefs and the lines Host collects. Load does not boot, so a level chained after a win
 * keeps that run's saved progress and coins.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using Xunit;

/// <summary>The Game scene and the example's levels, played through its buttons and joystick drags.</summary>
public class GameTests
{
    /// <summary>
    /// The store page that the rate prompt opens and that both share messages end with; the Rate
    /// and Share tests compare logged lines against it.
    /// </summary>
    const string Store = "https://play.google.com/store/apps/details?id=com.example.rollingball";
    /// <summary>
    /// These shortcuts read the singletons or search the scene on each access, so after a reload
    /// they reach the new scene's objects rather than the destroyed ones.
    /// </summary>
    static GameController Game => GameController.instance;
    static WaypointMovement Ball => WaypointMovement.instance;
    static Vector3 Pos => Ball.transform.position;
    static Transform Ref => Ball.reference.transform;
    static Goal Goal => Object.FindObjectOfType<Goal>();
    /// <summary>
    /// Every wait in these tests goes through here, so the frames run in simulated time from the
    /// given seconds.
    /// </summary>
    internal static void Run(float seconds) => Host.Run(seconds, Program.Step);
    /// <summary>
    /// Counts whole lines that match exactly, which lets a test prove that a sound or effect fired
    /// once and not again.
    /// </summary>
    static int Count(string line) => Host.logs.Count(l => l == line);
    /// <summary>
    /// Gives null when no text object of that name exists, so comparing with null asserts that a
    /// text is hidden or gone.
    /// </summary>
    static string Text(string name) => Play.Find<TextMeshProUGUI>(name)?.text;
    /// <summary>
    /// A panel counts as shown only when it is active and its fade has reached full opacity, not
    /// while it is still fading in.
    /// </summary>
    static bool Shown(CanvasGroup panel) => panel.gameObject.activeSelf && panel.alpha == 1f;
    /// <summary>
    /// Single throws unless exactly one startActivity line was logged, so a second share intent
    /// fails the test.
    /// </summary>
    static string Intent() => Host.logs.Single(l => l.StartsWith("Android: startActivity"));

    /// <summary>Boots on a fresh save and opens level n as its level button does.</summary>
    internal static void Open(int n)
    {
        Play.Boot();
        MenuController.instance.SelectLevel(n);
        // One second lets the level load and the intro begin before callers read GameController.
        Run(1);
    }

    /// <summary>Loads level n into the Game scene, as Next and Restart do.</summary>
    static void Load(int n)
    {
        // Set before LoadScene so the freshly loaded Game scene reads the new level number.
        IntersceneData.currentLevel = n;
        SceneManager.LoadScene("Game");
        Run(0.1f);
    }

    /// <summary>Opens level n, taps Start and waits until the ball may move.</summary>
    static void Begin(int n)
    {
        Open(n);
        StartAndWait();
    }

    static void StartAndWait()
    {
        Play.Tap("Start");
        Run(1);
    }

    /// <summary>Level 3: Start, then a jump from the start that falls into the gap.</summary>
    static void FallIntoGap()
    {
        StartAndWait();
        Moves("J");
        // The 1.5 seconds let the fall finish, so callers find the defeat screen up at once.
        Run(1.5f);
    }

    /// <summary>The start command's joystick drag: u, d, l or r, then the release and `then` seconds.</summary>
    static void Drag(char way, float then = 1)
    {
        // Any letter other than u, d or l maps to "right".
        Program.Drag(way == 'u' ? "up" : way == 'd' ? "down" : way == 'l' ? "left" : "right", then);
    }

    /// <summary>u, d, l, r: a drag that way; J: tap Jump.</summary>
    static void Moves(string moves)
    {
        foreach (char m in moves)
        {
            // Every character other than J goes to Drag, so an unknown letter also drags right.
            if (m == 'J') Play.Tap("Jump");
            else Drag(m);
        }
    }

    /// <summary>A marker on the Waypoints layer, as the levels lay them, at a spot off the ball's path.</summary>
    static void Marker(string tag, Vector3 position)
    {
        // The tag doubles as the piece's name; moving it onto the Waypoints layer makes the level
        // treat it as one of its own markers.
        Levels.Piece(tag, null, position, tag).layer = LayerMask.NameToLayer("Waypoints");
    }

    [Fact]
    public void GameStart_LoadsChosenLevelWithItsSettings()
    {
        Open(1);
        InitialCamera intro = Game.camera;
        Assert.Equal("Level1(Clone)", Game.level.name);
        // Level 1 is in the first ten, so the first theme drives everything here: Egypt music
        // replaces the menu track, and the skybox, light colour index 0 and particle effect follow
        // it.
        Assert.True(intro.initialCamera.GetComponent<Camera>().fieldOfView == 45f && intro.center == new Vector3(0, 0, 1.5f));
        Assert.True(Text("Timer") == "30" && Text("Level") == "1" && !Game.jumpButton.activeSelf && !Game.isTileLevel);
        Assert.True(AudioManager.instance.IsPlaying("Egypt") && !AudioManager.instance.IsPlaying("MainMenu"));
        Assert.True(intro.initialCamera.GetComponent<Skybox>().material.name == "Egypt" && intro.sceneLight.color == intro.colors[0]);
        Assert.True(Play.Logged("Effect: EgyptParticles(Clone)") && Text("Clue") == "Drag up to roll forward.");
    }

    [Fact]
    public void GameStart_JumpUntimedTilesTutorialAndThemePerTenLevels()
    {
        Open(3);
        // Level 3 has a 20-second limit, the Jump button and no clue; level 4 is untimed and shows
        // "-"; level 5 is tiles only and level 6 mixes tiles with keys.
        Assert.True(Text("Timer") == "20" && Game.jumpButton.activeSelf && Text("Clue") == null);
        Load(4);
        Assert.True(Text("Timer") == "-" && !Game.timeTrial && !Game.jumpButton.activeSelf);
        Load(5);
        Assert.True(Game.isTileLevel && !Game.isMixedLevel);
        Load(6);
        Assert.True(Game.isTileLevel && Game.isMixedLevel);
        string[] themes = { "Egypt", "Viking", "Greek", "Japan", "Mayan" };
        // The band follows the tens digit, capped at the last theme: 9 gives 0 (Egypt), 10 and 19
        // give 1 (Viking), 20 gives 2 (Greek), and both 40 and 50 give 4 (Mayan).
        foreach (var (level, band) in new[] { (9, 0), (10, 1), (11, 1), (19, 1), (20, 2), (30, 3), (40, 4), (50, 4) })
        {
            Load(level);
            InitialCamera intro = Game.camera;
            // Filtering all five names must leave only the expected one, which proves the previous
            // level's theme track stopped when the next level loaded.
            Assert.Equal(new[] { themes[band] }, themes.Where(AudioManager.instance.IsPlaying));
            Assert.True(intro.finalCamera.GetComponent<Skybox>().material.name == themes[band] && intro.sceneLight.color == intro.colors[band]);
            Assert.NotNull(Play.Find<EffectLog>(themes[band] + "Particles(Clone)"));
            // Of these levels only 11 shows a clue.
            Assert.Equal(level == 11 ? "Tap Jump to cross a gap." : null, Text("Clue"));
        }
    }

    [Fact]
    public void IntroCamera_OrbitsUntilStartThenFadesSwitchesAndLetsBallMove()
    {
        Open(1);
        InitialCamera intro = Game.camera;
        Transform cam = intro.initialCamera.transform;
        // Offsets from the orbit centre, taken before and after a drag, show the drag turns the
        // intro camera instead of moving the ball.
        Vector3 before = cam.position - intro.center;
        Drag('u');
        Vector3 after = cam.position - intro.center;
        Assert.True(Pos == Vector3.zero && !Ball.canPlay && !Game.gameStarted && before.y == after.y);
        // Height and distance (about 14.14) stay the same and only the horizontal angle changes,
        // by 20 to 25 degrees, so the drag orbits at a fixed radius.
        Assert.InRange(Vector3.Angle(new Vector3(before.x, 0, before.z), new Vector3(after.x, 0, after.z)), 20f, 25f);
        Assert.True(Mathf.Abs(before.magnitude - 14.1421f) < 1e-3f && Mathf.Abs(after.magnitude - 14.1421f) < 1e-3f);
        Program.Tap("Start");
        Run(0.3f);
        // At 0.3 seconds the fade is under way: the black image is partly opaque, the intro camera
        // is still on and the ball is not yet free.
        Assert.True(intro.blackImage.gameObject.activeSelf && intro.blackImage.color.a > 0.3f && cam.gameObject.activeSelf);
        Assert.True(!intro.startButton.activeSelf && !Ball.canPlay);
        Run(1);
        // After another second the cameras have swapped, the black image is off and the ball may
        // move.
        Assert.True(!cam.gameObject.activeSelf && intro.finalCamera.activeSelf && !intro.blackImage.gameObject.activeSelf && Ball.canPlay);
    }

    [Fact]
    public void Movement_ForwardRollsToNextWaypointAndStartsClock()
    {
        Begin(1);
        Marker("Stopper", new Vector3(1, 1, 2));
        // The clock starts on the first move, not on Start, so the full 30 seconds remain until
        // then.
        Assert.True(!Game.gameStarted && Game.levelTime == 30f);
        Moves("u");
        Assert.True(Pos == new Vector3(0, 0, 1) && Game.gameStarted && Game.levelTime < 30f);
    }

    [Fact]
    public void Movement_StopperBlocksAndDragsTurnLeftRightAround()
    {
        Begin(2);
        Moves("uuu");
        // The third drag is refused by the stopper, leaving the ball at z = 2.
        Assert.True(Pos == new Vector3(0, 0, 2));
        Moves("l");
        // Turning changes only the reference's facing; the ball stays in place.
        Assert.True(Ref.forward == Vector3.right && Pos == new Vector3(0, 0, 2));
        Moves("r");
        Assert.True(Ref.forward == Vector3.forward);
        Moves("du");
        // Down turns the reference right round to face back, and the following up drag rolls the
        // ball back to z = 1.
        Assert.True(Ref.forward == Vector3.back && Pos == new Vector3(0, 0, 1));
    }

    [Fact]
    public void Movement_DropOverTwisterTiltsViewAndLastKeyOnSideOpensGoal()
    {
        Begin(4);
        Moves("u");
        // The first roll collects one key, but the goal stays closed while another key remains.
        Assert.True(Game.keys == 1 && !Goal.open);
        Moves("uu");
        // After dropping over the edge to (0, -1, 3) the reference is tilted so its up points
        // along world forward and its forward points down, and drags still work on the side.
        Assert.True(Pos == new Vector3(0, -1, 3) && Ref.up == Vector3.forward && Ref.forward == Vector3.down && Ball.joystick.canDrag);
        Moves("u");
        // Rolling down the side collects the last key and opens the goal, which the next roll
        // reaches.
        Assert.True(Pos == new Vector3(0, -2, 3) && Goal.open);
        Moves("u");
        Assert.True(Shown(Game.victoryScreen));
    }

    [Fact]
    public void Movement_JumpCrossesGapThatRollingCannot()
    {
        Begin(3);
        Moves("uu");
        // A second roll does not carry the ball past z = 1 or make it fall, so rolling cannot
        // cross the gap.
        Assert.True(Pos == new Vector3(0, 0, 1) && !Ball.falling);
        Moves("J");
        // Jump covers two steps, from z = 1 to z = 3, without falling.
        Assert.True(Pos == new Vector3(0, 0, 3) && !Ball.falling && Play.Logged("Audio: Jump"));
    }

    [Fact]
    public void Collectibles_CoinAddsValueKeyMarksSlotAndOpensGoal()
    {
        Begin(2);
        Moves("uulu");
        // The coin adds 10 to the run's total (50 + 10 = 60, shown padded to four digits), but the
        // saved GameData total stays at 50 until the level is won.
        Assert.True(Game.coins == 60 && Text("Score") == "Coins: 0060" && GameData.instance.coins == 50);
        // While the goal is closed its other particle object shows and the key slot reads missing.
        Assert.True(!Goal.open && Goal.particleMala.activeSelf && Text("KeyMissing") == "missing");
        Moves("u");
        Assert.True(Goal.open && !Goal.particleMala.activeSelf && Goal.particle.activeSelf);
        Assert.True(Text("KeyFound") == "found" && Text("KeyMissing") == null && Play.Find<Collectible>("Key") == null);
    }

    [Fact]
    public void Collectibles_ClockAddsTimeAndRaisesFullTime()
    {
        Begin(3);
        Moves("u");
        // Level 3 starts with 20 seconds; the clock raises the full time to 25 and the remaining
        // time above 23.5, so the timer reads 24 and the fill stays at or below 1.
        Assert.True(Game.maxTime == 25f && Game.levelTime > 23.5f && Text("Timer") == "24" && Game.timer.fillAmount <= 1f);
    }

    [Fact]
    public void Goal_OpenGoalWinsSavesProgressAndReportsScore()
    {
        Begin(1);
        Moves("uuu");
        // A first win shows no rate prompt; progress is saved as 1 and the same value is reported
        // to the leaderboard.
        Assert.True(Shown(Game.victoryScreen) && Game.gameOver && !Game.rateScreen.gameObject.activeSelf);
        Assert.True(GameData.instance.levelsPassed == 1 && PlayerPrefs.GetInt("LevelsPassed") == 1);
        Assert.True(Play.Logged("Leaderboard YOUR_LEADERBOARD_ID: reported 1") && Play.Logged("Audio: Victory"));
    }

    [Fact]
    public void Goal_ClosedGoalSoundsCoinsSavedAndReplayKeepsBest()
    {
        Begin(2);
        Moves("uu");
        // Reaching the goal before its key plays the closed-goal sound and does not end the level.
        Assert.True(Play.Logged("Audio: ClosedGoal") && !Game.gameOver);
        Moves("luuduu");
        // Winning saves the run's coins, 50 + 10 = 60, and progress 2.
        Assert.True(Shown(Game.victoryScreen) && PlayerPrefs.GetInt("Coins") == 60 && PlayerPrefs.GetInt("LevelsPassed") == 2);
        Load(3);
        StartAndWait();
        // This route wins level 3, raising progress to 3, and it picks up no coin.
        Moves("uJu");
        // Logs are cleared so the leaderboard check below covers only the replay.
        Host.logs.Clear();
        Load(2);
        StartAndWait();
        Moves("uuluuduu");
        // Replaying level 2 keeps the best progress of 3 and reports no score, while its coin
        // still adds 10 to the saved coins: 60 + 10 = 70.
        Assert.True(Shown(Game.victoryScreen) && PlayerPrefs.GetInt("LevelsPassed") == 3 && !Play.Logged("Leaderboard"));
        Assert.Equal(70, PlayerPrefs.GetInt("Coins"));
    }

    [Fact]
    public void Timer_ShowsSecondsThenTenthsAndLosesAtZero()
    {
        Begin(1);
        Moves("u");
        // Above ten seconds the timer shows whole seconds, so after the first roll it reads 29.
        Assert.True(Text("Timer") == Mathf.RoundToInt(Game.levelTime).ToString() && Text("Timer") == "29");
        // The fill bar is the remaining share of the full 30 seconds.
        Assert.Equal(Game.levelTime / 30f, Game.timer.fillAmount, 4);
        // This leaves about 9.5 seconds, so the timer switches to tenths; the pattern allows any
        // decimal separator and 9.4 or 9.5, depending on where the steps land.
        Run(Game.levelTime - 9.5f);
        Assert.Matches(@"^9\D[45]$", Text("Timer"));
        // The tenths use the current culture's one-decimal format.
        Assert.Equal(Game.levelTime.ToString("F1"), Text("Timer"));
        Assert.False(Game.gameOver);
        Run(11);
        // Eleven more seconds pass zero; the defeat sound plays once, even though the loop keeps
        // running past it.
        Assert.True(Game.gameOver && Shown(Game.defeatScreen) && Count("Audio: Defeat") == 1);
    }

    [Fact]
    public void Timer_UntimedLevelNeverRunsOut()
    {
        Begin(4);
        Moves("u");
        Run(40);
        // With no limit the level never ends, yet the time spent keeps counting past 40 seconds.
        Assert.True(Game.gameStarted && !Game.gameOver && Text("Timer") == "-" && Game.timeSpent > 40f);
    }

    [Fact]
    public void Tiles_StepColoursTileAndAllColouredWins()
    {
        Begin(5);
        Moves("u");
        ChangingGround[] tiles = Object.FindObjectsOfType<ChangingGround>();
        // One step paints exactly one tile with the Painted material.
        Assert.Equal(1, tiles.Count(t => t.changed && t.rend.material.name == "Painted"));
        Assert.False(Game.gameOver);
        Moves("ululu");
        // Winning level 5 on a fresh save stores 5, so the saved progress follows the level number
        // won, not a count of wins.
        Assert.True(tiles.All(t => t.changed) && Shown(Game.victoryScreen) && PlayerPrefs.GetInt("LevelsPassed") == 5);
    }

    [Fact]
    public void Tiles_ColouredTileKillsAndMixedGoalWaitsForKeysAndTiles()
    {
        Begin(5);
        // Rolling back onto an already painted tile kills the ball and hides it.
        Moves("uudu");
        Assert.True(Shown(Game.defeatScreen) && !Ball.activeBall.activeSelf);
        Begin(6);
        Moves("uu");
        // On level 6, painting every tile first leaves the goal closed until the keys are taken.
        Assert.True(Game.coloredAllTiles && !Goal.open && !Game.gameOver);
        Moves("luu");
        Assert.True(Goal.open);
        Moves("luu");
        Assert.True(Shown(Game.victoryScreen));
        Begin(6);
        Moves("luuruu");
        // Taking a key first leaves the goal closed until the tiles are done too, so it opens only
        // once both are complete.
        Assert.True(Game.keys == 1 && !Goal.open && !Game.coloredAllTiles);
        Moves("ruuru");
        Assert.True(Goal.open && !Game.gameOver);
        Moves("uruu");
        Assert.True(Shown(Game.victoryScreen));
    }

    [Fact]
    public void Hazards_MovingObstacleKillsOnTouch()
    {
        Begin(7);
        // Waiting at the start is safe; after one roll the obstacle reaches the ball within three
        // seconds.
        Run(2);
        Assert.False(Game.gameOver);
        Moves("u");
        Run(3);
        Assert.True(Shown(Game.defeatScreen) && Pos == new Vector3(0, 0, 1));
        Run(4);
        // Four more seconds of contact trigger no second defeat: the sound plays once and the
        // games-played counter rises only to 1.
        Assert.True(Count("Audio: Defeat") == 1 && IntersceneData.gamesPlayed == 1);
    }

    [Fact]
    public void Hazards_SpringTrapKillsAndBreakableBlockShakesThenFallsWithWaypoint()
    {
        Begin(7);
        Moves("J");
        Run(3.5f);
        // On level 7 a jump from the start lands at z = 2 and survives there; the next roll
        // reaches the spring trap.
        Assert.True(Pos == new Vector3(0, 0, 2) && !Game.gameOver);
        Moves("u");
        Run(3.5f);
        Assert.True(Shown(Game.defeatScreen));

        Begin(8);
        // Sorting by z puts the block nearest the start first.
        BreakableBlock[] blocks = Object.FindObjectsOfType<BreakableBlock>().OrderBy(b => b.transform.position.z).ToArray();
        Vector3 origin = blocks[0].transform.position;
        GameObject waypoint = blocks[0].adjacentWayPoints[0];
        Drag('u', 0.3f);
        // A 0.3-second drag leaves the ball on the first block, which shakes by no more than 0.05
        // while the second stays still.
        Assert.True(blocks[0].readyToBreak && !blocks[1].readyToBreak && blocks[0].transform.position != origin);
        Assert.InRange(Vector3.Distance(origin, blocks[0].transform.position), 0f, 0.05f);
        Moves("lr");
        // Turning left and back right stops the shake and returns the block to its origin before
        // it falls.
        Assert.True(!blocks[0].fallen && blocks[0].transform.position == origin);
        Drag('u', 0.3f);
        // Rolling off lets the block fall below y = -2 and destroys its waypoint, with one break
        // sound; the ball then stands on the second block, which starts to shake.
        Assert.True(blocks[0].fallen && blocks[0].transform.position.y < -2f && waypoint == null && Count("Audio: Break") == 1);
        Assert.True(blocks[1].readyToBreak && Pos == new Vector3(0, 0, 2));
        Drag('u', 0.3f);
        Assert.True(blocks[1].fallen && blocks[1].transform.position.y < -2f && Pos == new Vector3(0, 0, 3));
        Run(1);
        // A second later the fallen block has been destroyed, so the comparison with null
        // succeeds.
        Assert.True(blocks[0] == null);
    }

    [Fact]
    public void Death_FallHidesBallShakesCameraSpawnsEffectShowsDefeat()
    {
        Open(3);
        Marker("Waypoint", new Vector3(1, 1, 3));
        FallIntoGap();
        // On the fall the ball is hidden and the camera shakes; the death effect spawns where the
        // ball is, below y = -1.
        Assert.True(!Ball.activeBall.activeSelf && !Ball.ball.GetComponent<MeshRenderer>().enabled && Play.Logged("CameraShaker: shake"));
        Assert.True(Play.Find<EffectLog>("DeathEffect(Clone)").transform.position == Pos && Pos.y < -1f);
        Run(2);
        // After two more seconds the defeat screen is up, with one defeat sound and one shake.
        Assert.True(Shown(Game.defeatScreen) && Count("Audio: Defeat") == 1 && Count("CameraShaker: shake") == 1);
    }

    [Fact]
    public void AfterLevel_NextRestartMenuAndMenuAfterFifty()
    {
        Begin(1);
        Moves("uuu");
        Play.Tap("Next");
        // Next loads the following level in the same Game scene.
        Assert.True(Host.activeScene == "Game" && IntersceneData.currentLevel == 2 && Text("Level") == "2");
        // Gravity is moved first so the test shows RestartLevel resets it to normal at once,
        // before the reload.
        Physics.gravity = Vector3.forward;
        Game.RestartLevel();
        Assert.True(Physics.gravity == new Vector3(0, -9.81f, 0));
        Run(1);
        Assert.True(Host.activeScene == "Game" && Text("Level") == "2" && !Game.gameOver);
        Game.ReturnToMenu();
        Run(1);
        Assert.Equal("MainMenu", Host.activeScene);
        // Level 50 is the last, so Next goes back to the main menu.
        Load(50);
        Game.NextLevel();
        Run(1);
        Assert.Equal("MainMenu", Host.activeScene);
    }

    [Fact]
    public void AfterLevel_RatePromptClosesOrRatesOnceAndSavesFlag()
    {
        Open(3);
        FallIntoGap();
        // The first defeat shows the rate prompt over the defeat screen.
        Assert.True(Shown(Game.rateScreen) && Shown(Game.defeatScreen));
        Play.Tap("CloseRate");
        // Closing the prompt saves no flag, so it comes back on the next defeat.
        Assert.True(!Game.rateScreen.gameObject.activeSelf && !PlayerPrefs.HasKey("HasRated"));
        Play.Tap("Restart");
        FallIntoGap();
        Play.Tap("RateApp");
        // Rating saves the flag, opens the store page and closes the prompt.
        Assert.True(PlayerPrefs.GetInt("HasRated") == 1 && Play.Logged("OpenURL: " + Store) && !Game.rateScreen.gameObject.activeSelf);
        Play.Tap("Restart");
        FallIntoGap();
        // Once rated, a defeat shows no prompt.
        Assert.True(Shown(Game.defeatScreen) && !Game.rateScreen.gameObject.activeSelf);
    }

    [Fact]
    public void Ads_InterstitialEveryThirdFinishedLevelNextLoadedNoneForPremium()
    {
        Open(3);
        for (int finished = 1; finished <= 3; finished++)
        {
            // No interstitial appears before the third finished level.
            Assert.False(Play.Logged("Ads: interstitial shown"));
            FallIntoGap();
            Play.Tap("Restart");
        }
        Assert.Equal(1, Count("Ads: interstitial shown"));
        Assert.True(IntersceneData.gamesPlayed == 0 && !GameData.instance.loadAd);
        // Showing the ad resets the counter and clears loadAd, and the last ad line is a load, so
        // the next interstitial is fetched right after one is shown.
        Assert.Equal("Ads: interstitial loaded (interstitial-unit)", Host.logs.Last(l => l.StartsWith("Ads: interstitial")));
        FallIntoGap();
        GameData.instance.premium = true;
        Play.Tap("Restart");
        FallIntoGap();
        // The fourth finish counts 1; with premium set, the fifth is not counted, so the counter
        // stays at 1.
        Assert.Equal(1, IntersceneData.gamesPlayed);
    }

    [Fact]
    public void Share_WinCapturesScreenSendsIntentAndBringsPanelBack()
    {
        Begin(1);
        Moves("uuu");
        NativeShareScript share = Object.FindObjectOfType<NativeShareScript>();
        Program.Tap("Share");
        Run(0.6f);
        // At 0.6 seconds the victory panel is hidden behind the blocker and the share camera has
        // replaced the game camera.
        Assert.True(!Game.victoryScreen.gameObject.activeSelf && share.blocker.activeSelf && share.shareCamera.activeSelf && !share.gameCamera.activeSelf);
        string file = Path.Combine(Application.persistentDataPath, "screenshot.png");
        // The screenshot is written to the persistent data folder, and its path goes into the
        // intent's stream.
        Assert.True(File.Exists(file));
        Assert.Contains("setAction(android.content.Intent.ACTION_SEND)", Intent());
        Assert.Contains("EXTRA_STREAM, android.net.Uri[parse(file://" + file + ")]", Intent());
        Assert.Contains("EXTRA_TEXT, I beat level 1 Can you beat it? " + Store + ")", Intent());
        Assert.Contains("setType(image/png)", Intent());
        Run(1.5f);
        // After 1.5 more seconds the victory panel, game camera and blocker are back as before.
        Assert.True(Game.victoryScreen.gameObject.activeSelf && !share.blocker.activeSelf && share.gameCamera.activeSelf && !share.shareCamera.activeSelf);
    }

    [Fact]
    public void Share_LossSendsLoseMessageOnceAndBringsDefeatBack()
    {
        Open(3);
        FallIntoGap();
        Program.Tap("Share");
        // A second press right after the tap must not send another intent, as the single-line
        // check below shows.
        Object.FindObjectOfType<NativeShareScript>().ShareBtnPress(false);
        Run(2.5f);
        Assert.Contains("EXTRA_TEXT, I got stuck on level 3 Can you help me? " + Store + ")", Intent());
        // The defeat panel returns, not the victory panel.
        Assert.True(Game.defeatScreen.gameObject.activeSelf && !Game.victoryScreen.gameObject.activeSelf);
    }
}
