/*
 * A level button in the menu. Start uses GameData.levelsPassed to decide whether the level is
 * unlocked, shows its number or a lock, and sets its scale to zero so that FadeIn can grow it in.
 * SelectLevel hands an unlocked level on to MenuController.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class LevelSelector : MonoBehaviour
{
    public int level;

    [Header("Unlocking stuff")]
    public GameObject levelText;
    public GameObject lockedImage;
    public GameObject wonImage;
    public bool unlocked;
    public bool won;

    [Header("Animation")]
    public float effectTime;
    public AnimationCurve scaleCurve;

    // Start is called before the first frame update
    void Start()
    {
        // The next unplayed level is levelsPassed + 1. With 4 levels passed, levels 1–5 are
        // unlocked and only levels 1–4 show the won image.
        unlocked = level <= GameData.instance.levelsPassed + 1;

        if (unlocked)
        {
            levelText.SetActive(true);
            lockedImage.SetActive(false);

            if (level != GameData.instance.levelsPassed + 1)
            {
                wonImage.SetActive(true);
            }
        }
        else
        {
            levelText.SetActive(false);
            lockedImage.SetActive(true);
            GetComponent<Button>().enabled = false;
        }

        levelText.GetComponent<TextMeshProUGUI>().SetText("" + level);

        transform.localScale = Vector3.zero;
    }

    public void StartFade()
    {
        StartCoroutine(FadeIn());
    }

    public IEnumerator FadeIn()
    {
        CanvasGroup cg = GetComponent<CanvasGroup>();
        float currentTime = 0f;
        float percent = 0f;

        while (currentTime < effectTime)
        {
            currentTime += Time.deltaTime;
            percent = currentTime / effectTime;

            //Scaling
            cg.alpha = percent;
            // LerpUnclamped lets a curve value above 1 scale the button past full size, which
            // gives it a bounce.
            Vector3 tempScale = Vector3.LerpUnclamped(Vector3.zero, Vector3.one, scaleCurve.Evaluate(percent));
            transform.localScale = tempScale;

            yield return null;
        }
    }

    public void SelectLevel()
    {
        if (unlocked)
        {
            MenuController.instance.SelectLevel(level);
        }
    }
}
