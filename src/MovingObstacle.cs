/*
 * Moves an object back and forth between its starting position and endPos forever. After an
 * initial delay, MoveForth and MoveBack each wait timeToMove, then slide over rollingTime along
 * curve. Each snaps to its end point and then starts the other, so only one of them runs at a
 * time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MovingObstacle : MonoBehaviour
{
    public Vector3 startPos;
    public Vector3 endPos;
    public float timeToMove;
    public float rollingTime;
    public AnimationCurve curve;
    public float delay;

    // Start is called before the first frame update
    void Start()
    {
        // Overwrites the inspector value, so the object's placement in the scene always becomes
        // the start point.
        startPos = transform.position;
        StartCoroutine(StartMoving());
    }

    public IEnumerator StartMoving()
    {
        yield return new WaitForSeconds(delay);
        StartCoroutine(MoveForth());
    }

    public IEnumerator MoveForth()
    {
        yield return new WaitForSeconds(timeToMove);
        float countdown = 0;
        float percent = 0;

        while (countdown < rollingTime)
        {
            countdown += Time.deltaTime;
            percent = countdown / rollingTime;

            //Moving
            Vector3 tempPos = Vector3.LerpUnclamped(startPos, endPos, curve.Evaluate(percent));
            transform.position = tempPos;

            yield return null;
        }
        // Snapping removes the overshoot from the last frame, where percent can exceed 1, for
        // example 1.02 with a rollingTime of 1.
        transform.position = endPos;
        yield return null;

        StartCoroutine(MoveBack());
    }

    public IEnumerator MoveBack()
    {
        yield return new WaitForSeconds(timeToMove);
        float countdown = 0;
        float percent = 0;

        while (countdown < rollingTime)
        {
            countdown += Time.deltaTime;
            percent = countdown / rollingTime;

            //Moving
            Vector3 tempPos = Vector3.LerpUnclamped(endPos, startPos, curve.Evaluate(percent));
            transform.position = tempPos;

            yield return null;
        }
        transform.position = startPos;
        yield return null;

        StartCoroutine(MoveForth());
    }
}
