/*
 * Builds the Game scene: a canvas with fader and HUD texts, the GameController, the intro camera
 * with per-theme skyboxes, the player with ball, light and trigger hitbox, a camera rig under a
 * reference transform, and the victory, defeat, rating and tutorial panels. Build creates each
 * object through Kit and writes its fields at once, and several objects are shared: intro is also
 * game.camera, the ball light goes to both the movement and the intro, and the joystick feeds
 * WaypointMovement while its handle image goes to the intro. Buttons are wired straight to public
 * methods of these components.
 */
using UnityEngine;
using UnityEngine.UI;
using EZCameraShake;

/// <summary>
/// "Game": GameController and its UI and panels, the intro camera, the joystick, the ball with its hitbox and
/// reference, the tutorial and sharing. Start runs in creation order, so GameController comes first.
/// </summary>
public static class GameScene
{
    public static void Register()
    {
        Host.RegisterScene("Game", Build);
    }

    static void Build()
    {
        Transform canvas = Kit.AddObject("Canvas").transform;
        ScreenFader fader = Kit.AddFader(canvas);

        GameController game = Kit.Add<GameController>("GameController");
        game.fader = fader;
        game.testLevel = 1;
        game.fadeTime = 0.5f;
        game.disappearingMaterial = Kit.disappearingMaterial;
        game.waitTime = 0.5f;
        game.disappearingTime = 1f;
        game.reappearingTime = 1f;
        game.scoreText = Kit.AddText("Score", canvas);
        game.levelText = Kit.AddText("Level", canvas);
        game.timerText = Kit.AddText("Timer", canvas);
        game.timer = Kit.AddImage("TimerFill", canvas);
        game.keyUI = Kit.AddObject("Keys", canvas).transform;

        // GameController and this code hold the same InitialCamera instance; its intro camera
        // starts active, while the final camera made below starts inactive.
        InitialCamera intro = game.camera = Kit.Add<InitialCamera>("InitialCamera");
        intro.initialCamera = Cam("IntroCamera", null, new Vector3(0, 10, -10), 45, true);
        intro.degrees = 20;
        intro.blackImage = Kit.AddImage("CameraFade", canvas, false);
        intro.fadeTime = 0.5f;
        intro.sceneLight = Kit.Add<Light>("SceneLight");
        string[] themes = { "Egypt", "Viking", "Greek", "Japan", "Mayan" };
        Color[] colors = { new Color(1f, 0.85f, 0.6f), new Color(0.7f, 0.8f, 1f), new Color(1f, 1f, 0.9f), new Color(1f, 0.8f, 0.85f), new Color(0.8f, 1f, 0.7f) };
        intro.skyboxes = new Material[6];
        intro.colors = new Color[6];
        intro.particles = new GameObject[6];
        // Six slots but five themes: t clamps index 5 to 4, so i = 2 gives Greek while i = 5 gives
        // Mayan's colour again.
        for (int i = 0; i < 6; i++)
        {
            int t = i < 5 ? i : 4;
            // Slot 5 reuses slot 4's Material and particle objects instead of making new ones,
            // which works only because slot 4 is filled earlier in the same loop.
            intro.skyboxes[i] = i < 5 ? new Material(themes[t]) : intro.skyboxes[4];
            intro.colors[i] = colors[t];
            intro.particles[i] = i < 5 ? Effect(themes[t] + "Particles") : intro.particles[4];
        }

        FixedJoystick joystick = Kit.Add<FixedJoystick>("Joystick", canvas);
        // The handle image is a child of the joystick, but it is handed to the intro camera, not
        // to the joystick.
        intro.handleImage = Kit.AddImage("Handle", joystick.transform);

        WaypointMovement move = Kit.Add<WaypointMovement>("Player");
        Transform player = move.transform;
        // The ball, its light and the hitbox are children of Player, so they all move with the
        // Player transform.
        move.ball = Kit.AddObject("Ball", player);
        move.ball.AddComponent<MeshRenderer>();
        move.ballLight = intro.ballLight = Kit.Add<Light>("BallLight", player);
        move.deathParticle = Effect("DeathEffect");
        move.rollingTime = move.turningTime = 0.3f;
        move.rollingCurve = Kit.Linear();
        move.degreesToRotate = 360;
        move.fallingTime = 1;
        move.fallingSpeed = 5;
        move.deadZone = 0.5f;
        move.joystick = joystick;
        GameObject hitbox = Kit.Add<PlayerInteractions>("Hitbox", player).gameObject;
        BoxCollider box = hitbox.AddComponent<BoxCollider>();
        box.size = Vector3.one * 0.6f;
        box.isTrigger = true;
        // Level pieces carry only trigger BoxColliders, and Unity reports trigger contacts only
        // when one of the two objects has a Rigidbody, so this one lets contacts between the
        // hitbox and those pieces register.
        hitbox.AddComponent<Rigidbody>();
        ReferenceTransform reference = Kit.Add<ReferenceTransform>("Reference");
        reference.endRotator = Kit.AddObject("EndRotator").transform;
        // The final camera sits under the shaker, which sits under Reference, so it follows both
        // Reference's movement and the shake offsets.
        Transform holder = Kit.Add<CameraShaker>("CameraHolder", reference.transform).transform;
        intro.finalCamera = Cam("FinalCamera", holder, new Vector3(0, 5, -5), 40, false);

        game.jumpButton = Kit.AddButton("Jump", canvas, move.StartJump).gameObject;
        intro.startButton = Kit.AddButton("Start", canvas, intro.StartGame).gameObject;

        NativeShareScript share = Kit.Add<NativeShareScript>("NativeShare");
        share.blocker = Kit.AddObject("Blocker", canvas, false);
        share.url = "https://play.google.com/store/apps/details?id=com.example.rollingball";
        share.gameCamera = Kit.Add<Camera>("GameCamera").gameObject;
        // The game camera starts active and the share camera inactive.
        share.shareCamera = Kit.Add<Camera>("ShareCamera", null, false).gameObject;

        // Victory and Defeat titles use the panel name as translation key; Rate passes "RateUs"
        // because BootScene's table has no "Rate" row.
        Transform victory = (game.victoryScreen = Panel("Victory", canvas)).transform;
        Kit.AddButton("Next", victory, game.NextLevel);
        Kit.AddButton("Menu", victory, game.ReturnToMenu);
        // One NativeShareScript serves both panels: the victory Share button passes true, the
        // defeat one passes false.
        Kit.AddButton("Share", victory, () => share.ShareBtnPress(true));
        Transform defeat = (game.defeatScreen = Panel("Defeat", canvas)).transform;
        Kit.AddButton("Restart", defeat, game.RestartLevel);
        Kit.AddButton("Menu", defeat, game.ReturnToMenu);
        Kit.AddButton("Share", defeat, () => share.ShareBtnPress(false));
        Transform rate = (game.rateScreen = Panel("Rate", canvas, "RateUs")).transform;
        Kit.AddButton("RateApp", rate, game.RateApp);
        Kit.AddButton("CloseRate", rate, game.CloseRate);

        // Unlike the Panel helper's hidden, alpha-0 panels, the tutorial panel starts active and
        // fully opaque.
        CanvasGroup tutorial = Kit.AddPanel("Tutorial", canvas, true, 1f);
        TutorialManager tips = Kit.Add<TutorialManager>("TutorialManager");
        tips.background = tutorial.gameObject;
        tips.tutorialText = Kit.AddTranslated("Clue", tutorial.transform, "").GetComponent<Translator>();
        tips.waitTime = 3;
        tips.fadeTime = 1;
        // Levels and clues pair by index: level 11 shows "Tutorial3", and level 11 uses map (11 -
        // 1) % 8 = 2, the only map with a gap and jumping allowed.
        tips.tutorialLevels = new[] { 1, 2, 11 };
        tips.tutorialClues = new[] { "Tutorial1", "Tutorial2", "Tutorial3" };

        Kit.Add<Swipe>("Swipe");
    }

    /// <summary>
    /// Position and pitch are local to parent; with a null parent they are world values. Each
    /// camera also gets a Skybox component.
    /// </summary>
    static GameObject Cam(string name, Transform parent, Vector3 position, float pitch, bool active)
    {
        GameObject cam = Kit.AddObject(name, parent, active);
        cam.transform.localPosition = position;
        cam.transform.localRotation = Quaternion.Euler(pitch, 0, 0);
        cam.AddComponent<Camera>();
        cam.AddComponent<Skybox>();
        return cam;
    }

    static CanvasGroup Panel(string name, Transform canvas, string title = null)
    {
        // Kit.AddPanel's defaults leave the panel inactive at alpha 0; the title's translation key
        // falls back to the panel name.
        CanvasGroup panel = Kit.AddPanel(name, canvas);
        Kit.AddTranslated(name + "Title", panel.transform, title ?? name);
        return panel;
    }

    /// <summary>A particle effect prefab; its clones log that they were spawned.</summary>
    static GameObject Effect(string name)
    {
        GameObject effect = Host.Asset(() => Kit.AddObject(name));
        effect.AddComponent<EffectLog>();
        return effect;
    }
}

/// <summary>
/// Logs its object's name once on Start; Effect attaches it to each particle object, the theme
/// "Particles" ones and "DeathEffect".
/// </summary>
public class EffectLog : MonoBehaviour
{
    void Start()
    {
        Debug.Log("Effect: " + name);
    }
}
