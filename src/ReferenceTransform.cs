/*
 * Keeps a reference frame that follows WaypointMovement's position and turns in 90 or 180 degree
 * steps. Each turn first rotates endRotator at once to the target orientation. A coroutine then
 * spins this transform toward it over WaypointMovement.turningTime, copies endRotator's rotation,
 * and rounds the Euler angles to whole degrees. The coroutines hold WaypointMovement's rolling
 * flag, and the sideways ones also its turning flag, for their duration.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ReferenceTransform : MonoBehaviour
{
    //Esto es el que rota alrededor del jugador

    public Transform endRotator;

    bool straight = true;

    /// <summary>
    /// Sign of the last sideways turn, which TurnAround reuses so the half turn spins the same way.
    /// </summary>
    int dir = 1;

    public void RotateForward()
    {
        // endRotator turns instantly, so it already holds the exact target the coroutine finishes
        // on.
        endRotator.transform.Rotate(transform.right * 90, Space.World);
        StartCoroutine(RotateOver());
    }

    public IEnumerator RotateOver()
    {
        WaypointMovement.instance.rolling = true;

        float t = 0.0f;

        float turningTime = WaypointMovement.instance.turningTime;

        while (t < turningTime)
        {
            t += Time.deltaTime;
            // Each frame turns deltaTime / turningTime × 90 degrees; with turningTime 0.5 at 60
            // fps that is 3 degrees. The frame that crosses turningTime is skipped, and the copy
            // from endRotator supplies the rest.
            if (t < turningTime)
                transform.Rotate(transform.right * Time.deltaTime / WaypointMovement.instance.turningTime * 90, Space.World);

            yield return null;
        }

        transform.rotation = endRotator.transform.rotation;

        SanitizeRotation();

        WaypointMovement.instance.rolling = false;

        yield return null;
    }

    /// <summary>
    /// direction multiplies the 90 degrees, so 1 and −1 turn opposite ways around the up axis.
    /// </summary>
    public void RotateSideways(int direction)
    {
        dir = direction;
        endRotator.transform.Rotate(transform.up * 90 * direction, Space.World);
        StartCoroutine(RotateAround(direction));
    }

    public IEnumerator RotateAround(int direction)
    {
        WaypointMovement.instance.rolling = true;
        WaypointMovement.instance.turning = true;

        float t = 0.0f;

        float turningTime = WaypointMovement.instance.turningTime;

        while (t < turningTime)
        {
            t += Time.deltaTime;
            if (t < turningTime)
                transform.Rotate(transform.up * Time.deltaTime / WaypointMovement.instance.turningTime * 90 * direction, Space.World);

            yield return null;
        }

        transform.rotation = endRotator.transform.rotation;

        SanitizeRotation();

        WaypointMovement.instance.rolling = false;
        WaypointMovement.instance.turning = false;

        yield return null;
    }

    /// <summary>
    /// Uses dir from the last RotateSideways call; it is 1 if none has happened yet.
    /// </summary>
    public void TurnAround()
    {
        endRotator.transform.Rotate(transform.up * 180 * dir, Space.World);
        StartCoroutine(TurnBack());
    }

    public IEnumerator TurnBack()
    {
        WaypointMovement.instance.rolling = true;
        WaypointMovement.instance.turning = true;

        float t = 0.0f;

        float turningTime = WaypointMovement.instance.turningTime;

        while (t < turningTime)
        {
            t += Time.deltaTime;
            if (t < turningTime)
                transform.Rotate(transform.up * Time.deltaTime / WaypointMovement.instance.turningTime * 180 * dir, Space.World);

            yield return null;
        }

        transform.rotation = endRotator.transform.rotation;

        SanitizeRotation();

        WaypointMovement.instance.rolling = false;
        WaypointMovement.instance.turning = false;

        yield return null;
    }

    void LateUpdate()
    {
        // Runs after every Update, so the frame follows the player's position for the current
        // frame.
        transform.position = WaypointMovement.instance.transform.position;
    }

    /// <summary>
    /// Rounds each Euler angle to a whole degree; for example, 89.9997 becomes 90.
    /// </summary>
    public void SanitizeRotation()
    {
        transform.eulerAngles = new Vector3(Mathf.Round(transform.eulerAngles.x), Mathf.Round(transform.eulerAngles.y), Mathf.Round(transform.eulerAngles.z));
    }
}
