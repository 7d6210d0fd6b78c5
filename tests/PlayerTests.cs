/*
 * Drives the player controller's roll, jump and rotation coroutines and the menu, fade and
 * collectible animations through simulated time, asserting positions and rotations partway through
 * and after each motion ends. The first test builds a controller by hand and chains its moves, so
 * each assertion depends on where the previous move left the player, the reference transform and
 * gravity. The animation tests check values mid-motion, so their run lengths are tied to the
 * animation timings.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The older PlayerController built into the Game scene, and the animations.</summary>
public class PlayerTests
{
    static void Run(float seconds) => GameTests.Run(seconds);

    [Fact]
    public void PlayerController_RollsJumpsRotatesOverRotatesWorldAndAround()
    {
        GameTests.Open(1);
        PlayerController p = Kit.Add<PlayerController>("OldPlayer");
        p.ball = Kit.AddObject("OldBall", p.transform);
        p.cameraHolder = Kit.AddObject("OldCameraHolder");
        p.hitBox = Kit.AddObject("OldHitBox", p.transform);
        Rigidbody rb = p.hitBox.AddComponent<Rigidbody>();
        p.rollingTime = 0.3f;
        p.degreesToRotate = 360;
        p.rollingCurve = Kit.Linear();
        // A short run lets the controller pick up the scene's ReferenceTransform and the hit box
        // Rigidbody, which the next assertion checks.
        Run(0.1f);
        Transform reference = Object.FindObjectOfType<ReferenceTransform>().transform;
        Assert.True(p.reference.transform == reference && p.rb == rb);

        p.StartCoroutine(p.RollForward());
        Assert.True(p.rolling);
        // With rollingTime 0.3, half a second is enough for the roll to finish, leaving the player
        // exactly one unit forward.
        Run(0.5f);
        Assert.True(p.transform.position == Vector3.forward && !p.rolling);
        Assert.InRange(Quaternion.Angle(Quaternion.identity, p.ball.transform.rotation), 100f, 120f);
        // The ball's right vector is unchanged, so its turn of 100 to 120 degrees is about that
        // axis alone.
        Assert.True(p.ball.transform.right == Vector3.right);

        p.StartCoroutine(p.Jump());
        // Mid-jump the Rigidbody is kinematic and the player is above height 1; after another 0.3
        // s it has landed at z 3, two units past the roll.
        Run(0.15f);
        Assert.True(rb.isKinematic && p.transform.position.y > 1f);
        Run(0.3f);
        Assert.True(p.transform.position == new Vector3(0, 0, 3) && !rb.isKinematic && !p.rolling);

        p.StartCoroutine(p.RotateOver());
        Run(0.5f);
        // RotateOver turns the up vector to forward and points the camera holder down, ending with
        // rolling cleared.
        Assert.True(p.vUp == Vector3.forward && p.cameraHolder.transform.forward == Vector3.down && !p.rolling);

        p.StartCoroutine(p.RotateWorld());
        Run(0.15f);
        // Partway through, the player is still at height 0 but past z 3.4; once done it sits at
        // (0, -1, 4), and gravity points along -z, against the reference's new up.
        Assert.True(rb.isKinematic && p.rolling && p.transform.position.y == 0f && p.transform.position.z > 3.4f);
        Run(1);
        Assert.True(p.transform.position == new Vector3(0, -1, 4) && !p.rolling);
        Assert.True(reference.up == Vector3.forward && reference.forward == Vector3.down && Physics.gravity == new Vector3(0, 0, -9.81f));

        p.StartCoroutine(p.RotateAround(1));
        // Unlike RollForward, RotateAround has not set rolling straight after it starts.
        Assert.False(p.rolling);
        Run(0.5f);
        Assert.True(reference.forward == Vector3.right && reference.up == Vector3.forward);
    }

    [Fact]
    public void Animations_SettingsWindowSlidesInAndBack()
    {
        Play.Boot();
        // Program.Tap is used rather than Play.Tap so no second passes before the mid-slide check.
        Program.Tap("Settings");
        UISlide window = Play.Find<UISlide>("SettingsWindow");
        Run(0.1f);
        // At 0.1 s the window is partway, with y between -700 and -100; by 0.3 s it rests exactly
        // on endPos, and Back reverses it to startPos on the same timing.
        Assert.InRange(window.transform.localPosition.y, -700f, -100f);
        Run(0.2f);
        Assert.True(window.transform.localPosition == window.endPos);
        Program.Tap("Back");
        Run(0.1f);
        Assert.InRange(window.transform.localPosition.y, -700f, -100f);
        Run(0.2f);
        Assert.True(window.transform.localPosition == window.startPos);
    }

    [Fact]
    public void Animations_MenuSpinsScreenFadesCollectiblesSpinAndBob()
    {
        Play.Boot();
        Transform spinner = Play.Find<MenuSpinner>("MenuSpinner").transform;
        float turned = spinner.eulerAngles.y;
        MenuController.instance.SelectLevel(2);
        Image black = MenuController.instance.fader.blackImage;
        // At 0.25 s the black image is about half opaque and the spinner has turned 2.4 to 2.7
        // degrees.
        Run(0.25f);
        Assert.True(black.gameObject.activeSelf && black.color.a > 0.4f && black.color.a < 0.6f);
        Assert.InRange(spinner.eulerAngles.y - turned, 2.4f, 2.7f);
        Run(0.3f);
        // The fader is read again from GameController because the active scene has switched to
        // Game.
        black = GameController.instance.fader.blackImage;
        Assert.True(Host.activeScene == "Game" && black.gameObject.activeSelf && black.color.a > 0.8f);
        Run(0.5f);
        Assert.False(black.gameObject.activeSelf);

        Transform coin = Play.Find<Collectible>("Coin").transform, key = Play.Find<Collectible>("Key").transform;
        Vector3 coinUp = coin.up, keyForward = key.forward, start = coin.position;
        float low = start.y, high = start.y;
        // Sixty single frames let the coin and key turn a quarter while the coin's lowest and
        // highest y are tracked to measure a bob of about 0.05.
        for (int i = 0; i < 60; i++)
        {
            Host.Frame(Program.Step);
            low = Mathf.Min(low, coin.position.y);
            high = Mathf.Max(high, coin.position.y);
        }
        Assert.True(coin.right == Vector3.right && key.up == Vector3.up);
        Assert.InRange(Vector3.Angle(coinUp, coin.up), 89f, 91f);
        Assert.InRange(Vector3.Angle(keyForward, key.forward), 89f, 91f);
        Assert.InRange(high - low, 0.045f, 0.055f);
        // The bob is vertical only, so x and z stay at their start values.
        Assert.True(coin.position.x == start.x && coin.position.z == start.z);
    }
}
