/*
 * Slides the local position between startPos and endPos over effectTime, shaped by posCurve. With
 * firstPhase true it moves from start to end, otherwise from end to start, and it finishes with an
 * exact snap to the target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UISlide : MonoBehaviour
{
    public float effectTime;

    public Vector3 startPos;
    public Vector3 endPos;

    public AnimationCurve posCurve;

    public void StartSliding(bool firstPhase)
    {
        StartCoroutine(Slide(firstPhase));
    }

    public IEnumerator Slide(bool firstPhase)
    {
        float countdown = 0;
        float percent = 0;

        while(countdown < effectTime)
        {
            countdown += Time.deltaTime;

            percent = countdown / effectTime;

            Vector3 tempPos;

            if(firstPhase)
            tempPos = Vector3.LerpUnclamped(startPos, endPos, posCurve.Evaluate(percent));
            else
            tempPos = Vector3.LerpUnclamped(endPos, startPos, posCurve.Evaluate(percent));

            // Works in localPosition, so both points are relative to the parent.
            transform.localPosition = tempPos;

            yield return null;
        }
        
        if(firstPhase)
        transform.localPosition = endPos;
        else
        transform.localPosition = startPos;

        yield return null;
    }
}
