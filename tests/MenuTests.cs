/*
 * Tests the boot path and main menu through the same host loop as the game tests. Play.Boot starts
 * on a fresh save, or Reboot boots again on the previous save folder; taps, key presses and mouse
 * or touch input are then fed in, and one frame or some seconds are run. Assertions read GameData,
 * MenuController, AudioManager, Swipe state, PlayerPrefs and the Host log. Tests that change
 * CultureInfo.CurrentUICulture restore it in finally, so later tests boot in the previous
 * language.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// These shortcuts read the singletons on each access, so after a reboot they reach the new
    /// instances.
    /// </summary>
    static GameData Data => GameData.instance;
    static MenuController Menu => MenuController.instance;
    static AudioManager Audio => AudioManager.instance;

    /// <summary>Changes the data, saves it and boots again on the same save folder.</summary>
    internal static void Reboot(Action change)
    {
        // The folder is taken before booting again, and passing it to Play.Boot makes the new run
        // load what SaveData just wrote instead of starting on a fresh save.
        string folder = Application.persistentDataPath;
        change();
        Data.SaveData();
        Play.Boot(folder);
    }

    internal static void Escape()
    {
        Input.PressKey(KeyCode.Escape);
        // One second lets the key press be handled and any scene change finish.
        Host.Run(1f, Program.Step);
    }

    /// <summary>
    /// First throws if no selector has that number, so call it only while the level buttons exist.
    /// </summary>
    static LevelSelector Level(int n) => UnityEngine.Object.FindObjectsOfType<LevelSelector>().First(l => l.level == n);

    [Fact]
    public void Boot_WritesDefaultsAndOpensMenu()
    {
        Play.Boot();
        Assert.Equal("MainMenu", Host.activeScene);
        Assert.Equal(50, PlayerPrefs.GetInt("Coins"));
        Assert.Equal(1, PlayerPrefs.GetInt("UnlockedBall0"));
        // A fresh save starts with 50 coins and sound and music on, and only the first ball
        // unlocked.
        Assert.True(Data.coins == 50 && Data.soundOn && Data.musicOn && !Data.premium && Data.unlockedBalls[0] && !Data.unlockedBalls[1]);
    }

    [Fact]
    public void Boot_LoadsSavedValuesAndMutes()
    {
        Play.Boot();
        Reboot(() => { Data.coins = 7; Data.soundOn = false; Data.unlockedBalls[2] = true; });
        Assert.True(Data.coins == 7 && !Data.soundOn && Data.musicOn && BallCollection.instance.balls[2].unlocked);
        // Sound off mutes every sound effect source and leaves the music sources alone.
        Assert.True(Audio.sounds.All(s => s.source.mute) && Audio.music.All(s => !s.source.mute));
        Reboot(() => { Data.soundOn = true; Data.musicOn = false; });
        // Swapping the two flags swaps which group is muted.
        Assert.True(Audio.sounds.All(s => !s.source.mute) && Audio.music.All(s => s.source.mute));
    }

    [Fact]
    public void MainMenu_MusicCoinsTogglesBanner()
    {
        Play.Boot();
        Assert.True(Audio.IsPlaying("MainMenu"));
        Assert.Equal("Coins: 0050", Menu.coinsText.text);
        // Both coin labels show the saved 50 padded to four digits.
        Assert.Equal("Coins: 0050", Menu.bootlegText.text);
        Assert.True(Menu.soundToggle.onObject.activeSelf && !Menu.musicToggle.offObject.activeSelf);
        // A fresh, non-premium save loads the banner and offers the premium button; with no level
        // passed, the Viking spinner object stays hidden.
        Assert.True(Play.Logged("Ads: banner loaded") && Menu.premiumButton.activeSelf);
        Assert.False(Play.Find<MenuSpinner>("MenuSpinner").viking.activeSelf);
    }

    [Fact]
    public void MainMenu_ProgressPremiumAndSettingsFromSave()
    {
        Play.Boot();
        Reboot(() => { Data.levelsPassed = 19; Data.premium = true; Data.soundOn = false; Data.coins = 1234; });
        MenuSpinner spinner = Play.Find<MenuSpinner>("MenuSpinner");
        // With 19 levels passed the spinner shows the Viking and Greek objects, while the Japanese
        // and Mayan ones stay hidden.
        Assert.True(spinner.viking.activeSelf && spinner.greek.activeSelf);
        Assert.False(spinner.japanese.activeSelf || spinner.mayan.activeSelf);
        // Premium hides the premium button and skips the banner.
        Assert.False(Menu.premiumButton.activeSelf || Play.Logged("Ads: banner loaded"));
        Assert.True(!Menu.soundToggle.onObject.activeSelf && Menu.soundToggle.offObject.activeSelf && Menu.musicToggle.onObject.activeSelf);
        Assert.Equal("Coins: 1234", Menu.coinsText.text);
    }

    [Fact]
    public void MainMenu_StopsThemeTrackAfterALevel()
    {
        Play.Boot();
        Play.Tap("Play");
        Play.Tap("Level", 1);
        Assert.True(Audio.IsPlaying("Egypt") && !Audio.IsPlaying("MainMenu"));
        Escape();
        Assert.Equal("MainMenu", Host.activeScene);
        // Escape from a level brings back the menu music and stops the level's theme track.
        Assert.True(Audio.IsPlaying("MainMenu") && !Audio.IsPlaying("Egypt"));
    }

    [Fact]
    public void Overlays_OpenAndReturnToMain()
    {
        Play.Boot();
        foreach (var (button, overlay) in new[] { ("Play", Menu.levelsOverlay), ("Settings", Menu.settingsOverlay), ("Shop", Menu.shopOverlay) })
        {
            Play.Tap(button);
            Assert.True(overlay.gameObject.activeSelf && overlay.alpha == 1f && Menu.blurImage.activeSelf && !Menu.onTheMenu);
            // In the shop the coins text shows; in the other overlays the second coin label shows
            // instead.
            Assert.True(button == "Shop" == Menu.coinsText.gameObject.activeSelf && button != "Shop" == Menu.bootlegText.gameObject.activeSelf);
            Play.Tap("Back");
            // Back hides the overlay and blur and shows the coins text again.
            Assert.True(!overlay.gameObject.activeSelf && !Menu.blurImage.activeSelf && Menu.onTheMenu && Menu.coinsText.gameObject.activeSelf);
        }
    }

    [Fact]
    public void Overlays_LevelButtonsPopInOnlyOnce()
    {
        Play.Boot();
        for (int open = 0; open < 2; open++)
        {
            Assert.True(Program.Tap("Play"));
            CanvasGroup last = Level(50).GetComponent<CanvasGroup>();
            Host.Run(0.5f, Program.Step);
            // Equality with open == 0 demands the pop-in only on the first opening: half a second
            // in, the last button is still fading or input is still blocked, while the second
            // opening shows at once.
            Assert.Equal(open == 0, last.alpha < 1f || Menu.raycastBlocker.activeSelf);
            Host.Run(1f, Program.Step);
            // After 1.5 seconds in total every button is opaque, at full size, and input is no
            // longer blocked.
            Assert.True(last.alpha >= 1f && Level(50).transform.localScale == Vector3.one && !Menu.raycastBlocker.activeSelf);
            Play.Tap("Back");
        }
    }

    [Fact]
    public void Escape_ReturnsFromOverlayQuitsOnMainLeavesLevel()
    {
        Play.Boot();
        Play.Tap("Settings");
        Escape();
        // Escape first closes an overlay; only a second press on the main menu requests quitting.
        Assert.True(!Menu.settingsOverlay.gameObject.activeSelf && Menu.onTheMenu && !Host.quitRequested);
        Escape();
        Assert.True(Host.quitRequested);
        Play.Boot();
        Play.Tap("Play");
        Play.Tap("Level", 1);
        Assert.Equal("Game", Host.activeScene);
        Escape();
        Assert.Equal("MainMenu", Host.activeScene);
        // Inside a level Escape returns to the menu and requests no quit.
        Assert.False(Host.quitRequested);
    }

    [Fact]
    public void LevelSelection_UnlockedLevelOpensGame()
    {
        Play.Boot();
        Play.Tap("Play");
        Play.Tap("Level", 1);
        Assert.Equal("Game", Host.activeScene);
        Assert.Equal(1, IntersceneData.currentLevel);
    }

    [Fact]
    public void LevelSelection_StatesFromProgress()
    {
        Play.Boot();
        // With 2 levels passed, level 2 shows as won, level 3 is open but not won, and level 4 is
        // locked with its number hidden.
        Reboot(() => Data.levelsPassed = 2);
        Play.Tap("Play");
        Assert.True(Level(2).unlocked && Level(2).wonImage.activeSelf && !Level(2).lockedImage.activeSelf);
        Assert.True(Level(3).unlocked && !Level(3).wonImage.activeSelf && Level(3).levelText.activeSelf);
        Assert.True(!Level(4).unlocked && Level(4).lockedImage.activeSelf && !Level(4).levelText.activeSelf);
        // Program.Tap reports false for the locked level 4 button.
        Assert.False(Program.Tap("Level", 4));
        Level(4).SelectLevel();
        Host.Run(1f, Program.Step);
        // Calling SelectLevel on the locked selector directly also leaves the menu in place.
        Assert.Equal("MainMenu", Host.activeScene);
        Play.Tap("Level", 2);
        Assert.Equal("Game", Host.activeScene);
        Assert.Equal(2, IntersceneData.currentLevel);
    }

    [Fact]
    public void Settings_SoundSwitchMutesAndSaves()
    {
        Play.Boot();
        Play.Tap("Settings");
        Play.Tap("Sound");
        Assert.True(Audio.sounds.All(s => s.source.mute) && !Menu.soundToggle.onObject.activeSelf);
        // Turning sound off mutes the sound effects and saves 0.
        Assert.Equal(0, PlayerPrefs.GetInt("SoundOn"));
    }

    [Fact]
    public void Settings_MusicSwitchBackAndForthLinksLeaderboard()
    {
        Play.Boot();
        Play.Tap("Settings");
        Play.Tap("Music");
        Assert.True(Audio.music.All(s => s.source.mute) && Menu.musicToggle.offObject.activeSelf && Audio.sounds.All(s => !s.source.mute));
        Assert.Equal(0, PlayerPrefs.GetInt("MusicOn"));
        Play.Tap("Music");
        Assert.True(Audio.music.All(s => !s.source.mute) && Menu.musicToggle.onObject.activeSelf);
        // Each music switch mutes or unmutes the music and saves the new state, 0 and then 1.
        Assert.Equal(1, PlayerPrefs.GetInt("MusicOn"));
        foreach (string b in new[] { "Privacy", "Terms", "Leaderboard", "Rate" }) Play.Tap(b);
        Assert.True(Play.Logged("OpenURL: https://studio.example/privacy-policy") && Play.Logged("OpenURL: https://studio.example/eula"));
        // Each link button logs its page; on a fresh save the leaderboard has no scores.
        Assert.True(Play.Logged("OpenURL: https://play.google.com/store/apps/details?id=com.example.game") && Play.Logged("Leaderboard: no scores"));
    }

    [Fact]
    public void Translation_SpanishMachinePicksSpanish()
    {
        CultureInfo old = CultureInfo.CurrentUICulture;
        try
        {
            CultureInfo.CurrentUICulture = new CultureInfo("es-ES");
            Play.Boot();
            // A Spanish UI culture picks Spanish labels at boot.
            Assert.Equal("Monedas: 0050", Menu.coinsText.text);
        }
        finally { CultureInfo.CurrentUICulture = old; }
    }

    [Fact]
    public void Translation_EachLanguageTranslatorsAndMissingKey()
    {
        CultureInfo old = CultureInfo.CurrentUICulture;
        try
        {
            // Each culture boots in its own language for the coin label, settings title and shop
            // ball titles; de-DE expects the English texts.
            foreach (var (culture, coins, settings, ball) in new[] {
                ("pt-PT", "Moedas: ", "Definições", "Bola de ouro"), ("it-IT", "Monete: ", "Impostazioni", "Palla d'oro"),
                ("fr-FR", "Pièces : ", "Réglages", "Boule d'or"), ("de-DE", "Coins: ", "Settings", "Gold ball") })
            {
                CultureInfo.CurrentUICulture = new CultureInfo(culture);
                Play.Boot();
                Assert.Equal(coins + "0050", Menu.coinsText.text);
                Play.Tap("Settings");
                Assert.Equal(settings, Play.Find<TMPro.TextMeshProUGUI>("SettingsTitle").text);
                Play.Tap("Back");
                Play.Tap("Shop");
                Assert.Contains(UnityEngine.Object.FindObjectsOfType<BallUI>(), b => b.title.text == ball);
            }
            // A key with no entry returns a message that names it instead of throwing.
            Assert.Equal("No entry matches Nope key.", Dictionary.instance.GetText("Nope"));
        }
        finally { CultureInfo.CurrentUICulture = old; }
    }

    [Fact]
    public void Audio_ButtonClickPlaysItsSound()
    {
        Play.Boot();
        // Logs are cleared so only the tap's lines are checked; sound is on after a fresh boot, so
        // the click is logged without the muted mark.
        Host.logs.Clear();
        Play.Tap("Settings");
        Assert.True(Play.Logged("Audio: Click") && !Play.Logged("(muted)"));
    }

    [Fact]
    public void Audio_TracksSoundsAndStop()
    {
        Play.Boot();
        Audio.PlayMusic("Greek");
        Audio.PlaySFX("Coin");
        Audio.PlaySFX("NoSuchSound");
        Audio.PlayMusic("NoSuchTrack");
        // Unknown names are ignored without throwing. IsPlaying is false for the Coin effect that
        // was just played, while the first sound's source reports playing.
        Assert.True(Audio.IsPlaying("Greek") && !Audio.IsPlaying("Coin") && Audio.sounds[0].source.isPlaying);
        Audio.Stop("Greek");
        Assert.False(Audio.IsPlaying("Greek"));
        // Stopping an unknown track does not throw.
        Audio.Stop("NoSuchTrack");
    }

    static Swipe StartSwipes()
    {
        Play.Boot();
        Play.Tap("Play");
        Play.Tap("Level", 1);
        // Swipe input is read in the Game scene, so level 1 is opened before the Swipe is looked
        // up.
        return UnityEngine.Object.FindObjectOfType<Swipe>();
    }

    static void Mouse(bool held, float x, float y)
    {
        Input.SetMouse(held, new Vector2(x, y));
        // Each input change runs exactly one frame, so each assertion sees the result of that
        // single frame.
        Host.Frame(Program.Step);
    }

    static void Finger(TouchPhase phase, float x, float y)
    {
        Input.SetTouches(new Touch { position = new Vector2(x, y), phase = phase });
        Host.Frame(Program.Step);
    }

    [Fact]
    public void Swipe_LongDragReadsAsDirection()
    {
        Swipe swipe = StartSwipes();
        Mouse(true, 400, 400);
        Mouse(true, 600, 400);
        // 200 pixels to the right read as a right swipe only.
        Assert.True(swipe.swipeRight && !swipe.swipeLeft && !swipe.swipeUp && !swipe.swipeDown);
        Mouse(false, 600, 400);
    }

    [Fact]
    public void Swipe_DirectionsShortDragsTapsAndTouches()
    {
        Swipe swipe = StartSwipes();
        Mouse(true, 400, 400);
        // The press frame reads as a tap.
        Assert.True(swipe.tap && !swipe.swipeRight);
        Mouse(true, 525, 400);
        // 125 pixels from the press reads as no swipe, and the tap lasts only that first frame.
        Assert.False(swipe.tap || swipe.swipeRight);
        Mouse(true, 400, 530);
        // At (400, 530), 130 pixels above the press, the drag reads as a swipe up.
        Assert.True(swipe.swipeUp && !swipe.swipeRight);
        Mouse(true, 400, 531);
        // Once a swipe fires, the drag ends, so moving one more pixel reports nothing.
        Assert.False(swipe.swipeUp || swipe.isDraging);
        Mouse(false, 400, 531);
        Mouse(true, 400, 400);
        Mouse(true, 200, 450);
        // From (400, 400) to (200, 450) the horizontal 200 outweighs the vertical 50, giving left.
        Assert.True(swipe.swipeLeft);
        Mouse(false, 200, 450);
        Mouse(false, 400, 100);
        // Moving with the button up is no drag, so 300 pixels down report nothing.
        Assert.False(swipe.swipeDown || swipe.isDraging);
        Finger(TouchPhase.Began, 400, 400);
        Assert.True(swipe.tap);
        Finger(TouchPhase.Moved, 300, 200);
        // A touch from (400, 400) to (300, 200) moves 100 across and 200 down, so it reads as
        // down.
        Assert.True(swipe.swipeDown);
        Finger(TouchPhase.Ended, 300, 200);
        // Ending the touch ends the drag and clears the swipe.
        Assert.False(swipe.isDraging || swipe.swipeDown);
    }

    [Fact]
    public void Services_StartAtBoot()
    {
        Play.Boot();
        // Boot starts the purchasing, crash-reporting and push-notification services, each logging
        // one line.
        Assert.True(Play.Logged("OnInitialized: PASS") && Play.Logged("Firebase: dependencies checked") && Play.Logged("OneSignal: initialised onesignal-app"));
    }
}
