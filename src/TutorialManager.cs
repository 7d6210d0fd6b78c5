/*
 * In Awake, looks for the current level in tutorialLevels, which runs parallel to tutorialClues.
 * On a match, the Translator gets the clue at the same index, and the background fades out after
 * waitTime. Otherwise the background is hidden at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialManager : MonoBehaviour
{
    public Translator tutorialText;
    public GameObject background;

    public float waitTime;
    public float fadeTime;

    public int[] tutorialLevels;
    public string[] tutorialClues;

    void Awake()
    {
        bool tutorial = false;
        // The loop stops at the first matching level.
        for (int i = 0; i < tutorialLevels.Length && !tutorial; i++)
        {
            if (IntersceneData.currentLevel == tutorialLevels[i])
            {
                // Set in Awake, before the Translator's Start reads the key.
                tutorialText.key = tutorialClues[i];
                tutorial = true;
            }
        }

        if (!tutorial)
        {
            background.SetActive(false);
        }
        else
        {
            StartCoroutine(FadeOutMessage());
        }
    }

    public IEnumerator FadeOutMessage()
    {
        yield return new WaitForSeconds(waitTime);

        // The fade works through a CanvasGroup on background.
        CanvasGroup cv = background.GetComponent<CanvasGroup>();

        float countdown = 0;
        float percent = 0;

        while (countdown < fadeTime)
        {
            countdown += Time.deltaTime;

            percent = countdown / fadeTime;
            // Alpha goes from 1 to 0; with fadeTime 1, half a second in it is 0.5.
            cv.alpha = 1 - percent;

            yield return null;
        }

        cv.alpha = 0;
    }
}
