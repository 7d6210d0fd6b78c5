/*
 * Fades a full-screen black Image. On Start it goes from opaque to transparent, and before a scene
 * load it goes from transparent to opaque. Alpha follows elapsed time over fadeTime linearly and
 * is set to the exact end value after each loop. The image is deactivated once fully transparent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ScreenFader : MonoBehaviour
{
    [Header("Fading screen")]
    public float fadeTime;
    public Image blackImage;

    void Start()
    {
        StartCoroutine(FadeIn());
    }

    public IEnumerator FadeIn()
    {
        blackImage.gameObject.SetActive(true);

        float countdown = fadeTime;
        float percent = 1;
        Color col = blackImage.color;

        while (countdown > 0)
        {
            countdown -= Time.deltaTime;

            // On the last frame countdown can drop below 0, making alpha slightly negative until
            // it is set to 0 below.
            percent = countdown / fadeTime;

            col.a = percent;
            blackImage.color = col;
            yield return null;
        }
        col.a = 0;
        blackImage.color = col;

        blackImage.gameObject.SetActive(false);

        yield return null;
    }

    public void FadeOutScene(string sceneName, bool toTheLoadedOne = false)
    {
        // Only sceneName is passed on to the fade.
        StartCoroutine(FadeOut(sceneName));
    }

    public IEnumerator FadeOut(string sceneName)
    {
        blackImage.gameObject.SetActive(true);

        float countdown = 0;
        float percent = 0;
        Color col = blackImage.color;

        while (countdown < fadeTime)
        {
            countdown += Time.deltaTime;

            percent = countdown / fadeTime;

            col.a = percent;
            blackImage.color = col;
            yield return null;
        }
        col.a = 1;
        blackImage.color = col;

        // The scene loads only after alpha has reached 1.
        SceneManager.LoadScene(sceneName);
    }
}
