/*
 * Moves a ball one grid step at a time between waypoints, driven by a joystick. Each frame, Update
 * either scans ahead and starts a rolling coroutine, or asks the ReferenceTransform to turn around
 * or rotate sideways. ScanWaypoints uses sphere casts on the Waypoints layer to sort the step
 * ahead into a dead end, a flat step, or a drop over a corner. RollForward, RollDownward and Jump
 * set rolling, so Update ignores input until they finish. Jump can end by setting falling, after
 * which Update sinks the ball for fallingTime and then calls Die once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EZCameraShake;

public class WaypointMovement : MonoBehaviour
{
    /// <summary>
    /// Singleton reference, assigned in Awake to the first instance only.
    /// </summary>
    public static WaypointMovement instance;

    public ReferenceTransform reference;
    [Header("General")]
    public GameObject ball;
    /// <summary>
    /// The result of the last ScanWaypoints call. The roll coroutines read its target and tween
    /// after they start, and Update makes no new scan while rolling is true.
    /// </summary>
    private FoundWay way;
    public float fallingTime;
    public bool falling;
    public float fallingSpeed;
    /// <summary>
    /// Seconds spent falling so far, reset to 0 by Jump when a fall begins.
    /// </summary>
    public float fallingCountdown;
    public bool canPlay;
    [Header("Effects")]
    public GameObject deathParticle;
    public GameObject activeBall;
    public Light ballLight;

    [Header("Rolling")]
    public float rollingTime;
    public float turningTime;
    public bool rolling;
    public bool turning;
    public AnimationCurve rollingCurve;
    [Header("Rotation")]
    public float rotationRatio;
    /// <summary>
    /// Spin speed in degrees per second. The roll loops multiply it by Time.deltaTime each frame
    /// and store the result in rotationRatio.
    /// </summary>
    public float degreesToRotate;

    [Header("Controls")]
    private bool dead;
    public FixedJoystick joystick;
    public float deadZone;


    private void Awake()
    {
        // A second copy destroys its own GameObject and leaves the existing instance in place.
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
            return;
        }
    }

    private void Start()
    {
        reference = FindObjectOfType<ReferenceTransform>();

        // The chosen ball model is parented first, so its height of 1 is local to the ball.
        activeBall = Instantiate(BallCollection.instance.balls[GameData.instance.activeBall].ball);
        activeBall.transform.parent = ball.transform;
        activeBall.transform.localPosition = new Vector3(0, 1, 0);

        ballLight.color = BallCollection.instance.balls[GameData.instance.activeBall].lightColor;
    }

    void Update()
    {
        // These guards run in order, so input is read only while play is allowed, the ball is
        // alive, no roll is running and the game is not over.
        if (!canPlay)
        {
            return;
        }
        if (dead)
        {
            return;
        }
        if (rolling)
        {
            return;
        }
        if (GameController.instance.gameOver)
        {
            return;
        }


        // While falling, the ball moves along the reference's down direction at fallingSpeed units
        // per second. For example, a fallingTime of 1 and a speed of 5 sink it about 5 units
        // before Die.
        if (falling)
        {
            transform.position += reference.transform.up * -1 * fallingSpeed * Time.deltaTime;

            if (fallingCountdown < fallingTime)
            {
                fallingCountdown += Time.deltaTime;
            }
            else
            {
                if (!dead)
                {
                    dead = true;
                    Die();
                }
            }
            return;
        }


        // Forward movement
        if (joystick.canDrag && joystick.Vertical > deadZone)
        {
            way = ScanWaypoints();
            // A dead end returns from Update entirely, so the turn and sideways checks below are
            // skipped for that frame.
            if (way.deadEnd)
            {
                return;
            }
            if (way.found)
            {
                // A downward way also rotates the reference forward at once. When down is set but
                // no Twister was found, found stays false and nothing starts.
                if (way.down)
                {
                    StartCoroutine(RollDownward());
                    reference.RotateForward();
                }
                else
                {
                    StartCoroutine(RollForward());
                }
            }
        }

        // Turn Around movement
        if (joystick.canDrag && joystick.Vertical < -deadZone)
        {
            reference.TurnAround();
        }

        // Left-Right rotation
        if (joystick.canDrag && joystick.Horizontal > deadZone)
        {
            reference.RotateSideways(-1);
        }
        else if (joystick.canDrag && joystick.Horizontal < -deadZone)
        {
            reference.RotateSideways(+1);
        }
    }

    /// <summary>
    /// Returns false when any Block-tagged collider, on any layer, lies one unit ahead and one unit
    /// up from the ball.
    /// </summary>
    public bool CheckFreeJump()
    {
        bool jump = true;

        RaycastHit[] hitsB;
        hitsB = Physics.SphereCastAll(transform.position + reference.transform.forward + reference.transform.up, 0.3f, Vector3.one, 0.1f); // Upfront Block Check

        for (int i = 0; i < hitsB.Length; i++)
        {
            RaycastHit hit = hitsB[i];
            if (hit.collider.gameObject.CompareTag("Block"))
            {
                jump = false;
            }
        }

        return jump;
    }

    public FoundWay ScanWaypoints()
    {
        FoundWay foundWay = new FoundWay();
        foundWay.found = false;
        foundWay.down = false;
        foundWay.deadEnd = false;
        foundWay.tween = Vector3.zero;
        foundWay.target = Vector3.zero;

        RaycastHit[] hitsA;
        RaycastHit[] hitsB;
        RaycastHit[] hitsC;
        // A short cast on the Waypoints layer; any Stopper in front marks a dead end.
        hitsA = Physics.SphereCastAll(transform.position + reference.transform.forward, 0.3f, Vector3.one, 0.1f, 1 << LayerMask.NameToLayer("Waypoints"));
        for (int i = 0; i < hitsA.Length; i++)
        {
            RaycastHit hit = hitsA[i];
            if (hit.collider.gameObject.CompareTag("Stopper"))
            {
                foundWay.deadEnd = true;
            }
        }

        if (!foundWay.deadEnd)
        {
            hitsA = Physics.SphereCastAll(transform.position + reference.transform.forward, 0.3f, Vector3.one * 0.1f, 0.1f, 1 << LayerMask.NameToLayer("Waypoints")); // Upfront Check
            for (int i = 0; i < hitsA.Length; i++)
            {
                RaycastHit hit = hitsA[i];
                if (hit.collider.gameObject.CompareTag("Waypoint"))
                {
                    // Only a waypoint closer than 1.1 units counts, which limits it to the
                    // neighbouring cell. If several qualify, the last hit sets target.
                    if (Mathf.Abs(Vector3.Distance(transform.position, hit.collider.transform.position)) < 1.1f)
                    {
                        foundWay.found = true;
                        foundWay.target = hitsA[i].transform.position;
                    }
                }
            }

            if (!foundWay.found)
            {
                // Looks one unit ahead and one unit down. Each Waypoint hit sets down and target,
                // so the last hit wins.
                hitsB = Physics.SphereCastAll(transform.position + reference.transform.forward - reference.transform.up, 0.3f, Vector3.one, 0.1f, 1 << LayerMask.NameToLayer("Waypoints")); // Downward Check
                for (int i = 0; i < hitsB.Length; i++)
                {
                    RaycastHit hit = hitsB[i];
                    if (hit.collider.gameObject.CompareTag("Waypoint"))
                    {
                        foundWay.down = true;
                        foundWay.target = hitsB[i].transform.position;

                        // Corner Check
                        hitsC = Physics.SphereCastAll(transform.position + reference.transform.forward, 0.5f, Vector3.one, 0.1f, 1 << LayerMask.NameToLayer("Waypoints"));
                        for (int c = 0; c < hitsC.Length; c++)
                        {
                            if (hitsC[c].collider.gameObject.CompareTag("Twister"))
                            {
                                foundWay.found = true;
                                foundWay.tween = hitsC[c].transform.position;
                            }
                        }
                    }
                }
            }
        }

        return foundWay;
    }

    /// <summary>
    /// A landing is valid only where a Waypoint at the ball's position has an up vector equal, by
    /// Unity's approximate Vector3 equality, to the reference's up.
    /// </summary>
    public bool ScanJump()
    {
        bool foundLanding = false;

        RaycastHit[] hitsA;
        hitsA = Physics.SphereCastAll(transform.position, 0.3f, Vector3.one, 0.1f, 1 << LayerMask.NameToLayer("Waypoints"));
        for (int i = 0; i < hitsA.Length; i++)
        {
            RaycastHit hit = hitsA[i];
            if (hit.collider.gameObject.CompareTag("Waypoint"))
            {
                if (hit.transform.up == reference.transform.up)
                {
                    foundLanding = true;
                }
            }
        }

        return foundLanding;
    }

    /// <summary>
    /// Starts the game on the first move, then moves the ball from the reference position one unit
    /// forward over rollingTime, spinning it around the reference's right axis.
    /// </summary>
    public IEnumerator RollForward()
    {
        if (!GameController.instance.gameStarted)
        {
            GameController.instance.StartGame();
        }

        float countdown = 0;
        float percent = 0;

        rolling = true;

        Vector3 startPos = reference.transform.position;
        Vector3 endPos = startPos + reference.transform.forward;

        while (countdown < rollingTime)
        {
            rotationRatio = degreesToRotate * Time.deltaTime;
            ball.transform.Rotate(reference.transform.right, rotationRatio);

            countdown += Time.deltaTime;
            percent = countdown / rollingTime;

            // LerpUnclamped lets the curve overshoot. The last frame's percent can also pass 1:
            // for example, a rollingTime of 0.2 and a countdown of 0.21 give 1.05.
            Vector3 tempPos = Vector3.LerpUnclamped(startPos, endPos, rollingCurve.Evaluate(percent));

            transform.position = tempPos;
            yield return null;
        }

        transform.position = endPos;
        rolling = false;
        // Snapping to the scanned waypoint corrects any gap between the computed end point and the
        // real waypoint position.
        transform.position = way.target;

        yield return null;
    }

    public IEnumerator RollDownward()
    {
        if (!GameController.instance.gameStarted)
        {
            GameController.instance.StartGame();
        }

        float countdown = 0;
        float percent = 0;

        rolling = true;
        // Input dragging is switched off for the drop and is not switched back on in this method.
        joystick.canDrag = false;

        Vector3 startPos = reference.transform.position;
        Vector3 endPos = way.tween;

        // The drop takes two legs, reference to corner and corner to target, each lasting half of
        // rollingTime. For example, 0.4 seconds gives 0.2 per leg, with the ball spinning three
        // times faster.
        float halfTime = rollingTime / 2;

        while (countdown < halfTime)
        {
            rotationRatio = degreesToRotate * 3 * Time.deltaTime;
            ball.transform.Rotate(reference.transform.right, rotationRatio);

            countdown += Time.deltaTime;
            percent = countdown / halfTime;

            Vector3 tempPos = Vector3.LerpUnclamped(startPos, endPos, rollingCurve.Evaluate(percent));

            transform.position = tempPos;
            yield return null;
        }

        // The ball is snapped to the corner point and waits one frame before the second leg.
        transform.position = endPos;
        yield return null;

        countdown = 0;
        percent = 0;

        startPos = endPos;
        endPos = way.target;

        while (countdown < halfTime)
        {
            rotationRatio = degreesToRotate * 3 * Time.deltaTime;
            ball.transform.Rotate(reference.transform.right, rotationRatio);

            countdown += Time.deltaTime;
            percent = countdown / halfTime;

            Vector3 tempPos = Vector3.LerpUnclamped(startPos, endPos, rollingCurve.Evaluate(percent));

            transform.position = tempPos;
            yield return null;
        }

        rolling = false;
        transform.position = endPos;

        yield return null;
    }

    public IEnumerator Jump()
    {
        if (!GameController.instance.gameStarted)
        {
            GameController.instance.StartGame();
        }

        AudioManager.instance.PlaySFX("Jump");
        rolling = true;
        float countdown = 0;
        float percent = 0;

        Vector3 startPos = ball.transform.position;
        // The jump covers two units forward, with both control points two units above the start
        // and end points, and lasts 2.5 times rollingTime.
        Vector3 endPos = startPos + reference.transform.forward * 2;
        Vector3 firstPoint = startPos + reference.transform.up * 2;
        Vector3 secondPoint = endPos + reference.transform.up * 2;

        float jumpTime = rollingTime * 2.5f;

        while (countdown < jumpTime)
        {
            countdown += Time.deltaTime;
            percent = countdown / jumpTime;

            Vector3 tempPos = CalculateCubicBezierPoint(percent, startPos, firstPoint, secondPoint, endPos);

            transform.position = tempPos;
            yield return null;
        }

        transform.position = endPos;

        // If no matching waypoint lies under the landing point, falling starts and Update takes
        // over from there.
        if (!ScanJump())
        {
            falling = true;
            fallingCountdown = 0;
        }
        
        rolling = false;
        yield return null;
    }

    /// <summary>
    /// Evaluates the cubic Bézier in Bernstein form. At t = 0.5 the weights are 0.125, 0.375, 0.375
    /// and 0.125, so the jump's midpoint sits 1.5 units above the line between start and end.
    /// </summary>
    Vector3 CalculateCubicBezierPoint(float t, Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
    {
        float u = 1 - t;
        float tt = t * t;
        float uu = u * u;
        float uuu = uu * u;
        float ttt = tt * t;

        Vector3 p = uuu * p0;
        p += 3 * uu * t * p1;
        p += 3 * u * tt * p2;
        p += ttt * p3;

        return p;
    }

    /// <summary>
    /// Hides the chosen model and the base mesh, shakes the camera, spawns the death particle and
    /// reports the loss. Update calls it only once, guarded by dead.
    /// </summary>
    public void Die()
    {
        activeBall.SetActive(false);
        ball.GetComponent<MeshRenderer>().enabled = false;

        CameraShaker.Instance.ShakeOnce(3f, 3f, 0.1f, 1f);

        Instantiate(deathParticle, transform.position, transform.rotation);

        GameController.instance.LoseGame();
    }

    /// <summary>
    /// Refuses to start while a roll or fall is in progress, so jumps never overlap another
    /// movement.
    /// </summary>
    public void StartJump()
    {
        if (rolling)
        {
            return;
        }
        if (falling)
        {
            return;
        }

        StartCoroutine(Jump());
    }
}
