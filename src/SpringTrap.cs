/*
 * Spike trap that waits delay seconds once, then repeats a cycle. It waits waitTime, drives spikes
 * from their start position to this object's position along curve over springTime, holds for
 * spikeTime, and pulls them back. Update advances countdown through these phases and does nothing
 * once the game is over.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpringTrap : MonoBehaviour
{
    public float waitTime;

    public float springTime;
    public float spikeTime;
    public float countdown;

    public AnimationCurve curve;

    public Transform spikes;
    Vector3 startPos;

    public float delay;
    public bool delayFinished;

    void Start()
    {
        // The spikes' resting point, captured once; both legs of Spring move relative to it.
        startPos = spikes.position;
    }

    void Update()
    {
        if (GameController.instance.gameOver) return;

        if (!delayFinished)
        {
            countdown += Time.deltaTime;

            if (countdown >= delay)
            {
                delayFinished = true;
                // countdown is reused for the wait phase, so it starts again from 0.
                countdown = 0;
            }
            return;
        }
        else
        {
            if (countdown < waitTime)
            {
                countdown += Time.deltaTime;
            }
            else
            {
                StartCoroutine(Spring());
                // Setting countdown to −100 puts the next trigger more than 100 seconds plus
                // waitTime away. Spring sets it back to 0 when it finishes, which starts the next
                // wait. For example, with waitTime 2 the wait resumes only after the spring cycle
                // ends.
                countdown = -100;
            }
        }
    }

    public IEnumerator Spring()
    {
        float springCountdown = 0;
        float percent = 0;

        while (springCountdown < springTime)
        {
            springCountdown += Time.deltaTime;
            percent = springCountdown / springTime;

            // LerpUnclamped lets curve values above 1 overshoot the target before the final snap.
            Vector3 tempPos = Vector3.LerpUnclamped(startPos, transform.position, curve.Evaluate(percent));
            spikes.position = tempPos;

            yield return null;
        }

        spikes.position = transform.position;

        yield return new WaitForSeconds(spikeTime);

        springCountdown = 0;
        percent = 0;

        while (springCountdown < springTime)
        {
            springCountdown += Time.deltaTime;
            percent = springCountdown / springTime;

            Vector3 tempPos = Vector3.LerpUnclamped(transform.position, startPos, curve.Evaluate(percent));
            spikes.position = tempPos;

            yield return null;
        }

        spikes.position = startPos;
        // Restarts the wait phase in Update.
        countdown = 0;


        yield return null;
    }
}
