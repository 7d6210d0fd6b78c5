/*
 * Moves the player one grid step at a time through coroutines that animate the transform over
 * rollingTime seconds while spinning the ball mesh about the camera's right axis. Each coroutine
 * sets rolling to true for its duration, and each ends by snapping the position or rotation to its
 * exact target, so per-frame timing errors do not build up. Positions are eased through
 * rollingCurve with LerpUnclamped, so curve values above 1 overshoot the target before the snap.
 * Directions come from cameraHolder and from the ReferenceTransform found in Start. Start also
 * fetches rb from hitBox, so it must have run before RotateWorld or Jump. After a world rotation,
 * gravity is reset from vUp.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Singleton: the first instance to wake keeps the slot, and any later one destroys its whole
    /// GameObject.
    /// </summary>
    public static PlayerController instance;

    public GameObject ball;
    public GameObject cameraHolder;
    public GameObject hitBox;
    [HideInInspector]
    public Rigidbody rb;

    public ReferenceTransform reference;

    [Header("Movement")]
    public float rollingTime;
    public bool rolling;
    public AnimationCurve rollingCurve;
    [Header("Rotation")]
    public float rotationRatio;
    public float degreesToRotate;

    /// <summary>
    /// Current "up" direction for jumps and gravity. RotateOver sets it to the camera's forward
    /// direction, and RotateWorld turns it into Physics.gravity.
    /// </summary>
    public Vector3 vUp = Vector3.up; 

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this.gameObject);
            return;
        }
    }

    private void Start()
    {
        reference = FindObjectOfType<ReferenceTransform>();

        rb = hitBox.GetComponent<Rigidbody>();
    }

    private void Update()
    {

    }

    /// <summary>
    /// Returns true only when a collider on the RotationTrigger layer lies within one unit of the
    /// player along the camera's forward direction.
    /// </summary>
    public bool CheckRotation()
    {
        bool rotate = false;

        // Shifting 1 left by the layer index turns that index into the single-bit mask that
        // Raycast expects.
        if (Physics.Raycast(transform.position, cameraHolder.transform.forward, out RaycastHit hit, 1, 1 << LayerMask.NameToLayer("RotationTrigger")))
        {
            rotate = true;
        }

        return rotate;
    }

    /// <summary>
    /// Rolls over an edge in two legs of rollingTime each: first one unit along the reference's
    /// forward axis, then one unit down its up axis. It then turns the reference frame and points
    /// gravity opposite vUp. The rigidbody is made kinematic first, so physics does not move it
    /// during the scripted path.
    /// </summary>
    public IEnumerator RotateWorld()
    {
        rb.isKinematic = true;

        float countdown = 0;
        float percent = 0;
        rolling = true;
        Vector3 startPos = ball.transform.position;
        Vector3 endPos = startPos + reference.transform.forward;

        while (countdown < rollingTime)
        {
            // degreesToRotate is a rate in degrees per second, so scaling it by deltaTime gives
            // this frame's angle. For example, 360 at 60 fps gives 6 degrees per frame.
            rotationRatio = degreesToRotate * Time.deltaTime;

            ball.transform.Rotate(cameraHolder.transform.right, rotationRatio);

            countdown += Time.deltaTime;
            // On the last frame, percent can pass 1. The assignment after the loop puts the player
            // exactly on endPos.
            percent = countdown / rollingTime;

            Vector3 tempPos = Vector3.LerpUnclamped(startPos, endPos, rollingCurve.Evaluate(percent));

            transform.position = tempPos;

            yield return null;
        }

        transform.position = endPos;
        countdown = 0;
        percent = 0;
        // endPos still holds the first leg's target, so subtracting the reference's up gives the
        // point one unit below it.
        startPos = ball.transform.position;
        endPos -= reference.transform.up;

        while (countdown < rollingTime)
        {
            rotationRatio = degreesToRotate * Time.deltaTime;

            ball.transform.Rotate(cameraHolder.transform.right, rotationRatio);

            countdown += Time.deltaTime;
            percent = countdown / rollingTime;

            Vector3 tempPos = Vector3.LerpUnclamped(startPos, endPos, rollingCurve.Evaluate(percent));

            transform.position = tempPos;

            yield return null;
        }

        transform.position = endPos;
        reference.RotateForward();

        // Gravity has the standard 9.81 magnitude and points opposite the current vUp.
        Physics.gravity = -vUp * 9.81f;

        rolling = false;

        yield return null;
    }

    /// <summary>
    /// Tilts the camera holder 90 degrees about the reference's right axis over rollingTime. Each
    /// frame's rotation is computed from the saved startRot rather than added to the last one, and
    /// the end sets the Euler angles to the start plus 90 on X.
    /// </summary>
    public IEnumerator RotateOver()
    {
        rolling = true;

        vUp = cameraHolder.transform.forward;

        var startRot = cameraHolder.transform.rotation;
        var endRot = cameraHolder.transform.eulerAngles + new Vector3(90, 0, 0);
        float t = 0.0f;

        while (t < rollingTime)
        {
            t += Time.deltaTime;
            // The frame that carries t past rollingTime is skipped, so the angle never exceeds 90
            // degrees. The final assignment covers that frame.
            if (t < rollingTime)
                cameraHolder.transform.rotation = startRot * Quaternion.AngleAxis(t / rollingTime * 90, reference.transform.right);

            yield return null;
        }

        cameraHolder.transform.eulerAngles = endRot;
        rolling = false;
    }

    /// <summary>
    /// Same motion as the first leg of RotateWorld, but it leaves the rigidbody, the reference and
    /// gravity untouched.
    /// </summary>
    public IEnumerator RollForward()
    {
        float countdown = 0;
        float percent = 0;
        rolling = true;
        Vector3 startPos = ball.transform.position;
        Vector3 endPos = startPos + reference.transform.forward;

        while (countdown < rollingTime)
        {
            rotationRatio = degreesToRotate * Time.deltaTime;

            ball.transform.Rotate(cameraHolder.transform.right, rotationRatio);

            countdown += Time.deltaTime;
            percent = countdown / rollingTime;

            Vector3 tempPos = Vector3.LerpUnclamped(startPos, endPos, rollingCurve.Evaluate(percent));

            transform.position = tempPos;

            yield return null;
        }

        transform.position = endPos;

        rolling = false;

        yield return null;
    }

    /// <summary>
    /// Jumps two units along the camera's forward direction along a cubic Bezier arc. Its control
    /// points sit two units above the start and end along vUp. The rigidbody is kinematic during
    /// the arc and dynamic again afterwards.
    /// </summary>
    public IEnumerator Jump()
    {
        rolling = true;

        rb.isKinematic = true;


        float countdown = 0;
        float percent = 0;
        Vector3 startPos = ball.transform.position;
        Vector3 endPos = startPos + (cameraHolder.transform.forward * 2);
        Vector3 firstPoint = startPos + (vUp * 2);
        Vector3 secondPoint = endPos + (vUp * 2);

        while (countdown < rollingTime)
        {
            countdown += Time.deltaTime;
            percent = countdown / rollingTime;

            // If percent slightly exceeds 1 on the last frame, the curve extrapolates just past
            // endPos until the snap below.
            Vector3 tempPos = CalculateCubicBezierPoint(percent, startPos, firstPoint, secondPoint, endPos); 

            transform.position = tempPos;

            yield return null;
        }

        transform.position = endPos;
        rb.isKinematic = false;

        rolling = false;

        yield return null;
    }

    /// <summary>
    /// Bernstein form: u³·p0 + 3u²t·p1 + 3ut²·p2 + t³·p3, with u = 1 − t. At t = 0.5 the weights
    /// are 0.125, 0.375, 0.375 and 0.125. In Jump this puts the midpoint 1.5 units above the
    /// straight line, three quarters of the two-unit control height.
    /// </summary>
    private Vector3 CalculateCubicBezierPoint(float t, Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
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
    /// Hands the turn to the reference, which runs its own coroutine and sets WaypointMovement's
    /// flags. This component's rolling flag is cleared in the same frame.
    /// </summary>
    public IEnumerator RotateAround(int direction)
    {
        rolling = true;

        reference.RotateSideways(direction);

        rolling = false;

        yield return null;
    }
}
