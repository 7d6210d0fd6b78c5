/*
 * Runs the main menu. On Start it syncs the settings toggles with GameData, makes the disappearing
 * material opaque, stops the level music and plays the menu track. It also shows the coin count
 * and either hides the premium button or loads a banner. The Show methods open one overlay behind
 * a blur and fade it in through FadeIn, and ReturnToMain fades out whichever overlays are active.
 * The remaining methods pass button presses on to GameData, AudioManager, PurchaseManager and
 * other services. raycastBlocker is shown during each fade to stop clicks from landing
 * mid-animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class MenuController : MonoBehaviour
{
    public static MenuController instance;

    [Header("General")]
    public ScreenFader fader;
    public float fadeTime;
    public bool onTheMenu = true;
    public TextMeshProUGUI coinsText;
    public TextMeshProUGUI bootlegText;
    public Material disappearingMaterial;
    public GameObject raycastBlocker;

    [Header("Levels")]
    public Transform levelHolder;
    /// <summary>
    /// Set on the first ShowLevels, so the staggered button animation plays only once per menu
    /// load.
    /// </summary>
    bool levelsIn;

    [Header("Overlay")]
    public GameObject blurImage;
    public CanvasGroup shopOverlay;
    public CanvasGroup levelsOverlay;
    public CanvasGroup settingsOverlay;

    [Header("UI")]
    public ToggleController musicToggle;
    public ToggleController soundToggle;
    public GameObject premiumButton;


    void Awake()
    {
        // A destroyed earlier menu compares equal to null in Unity, so the copy in a reloaded menu
        // scene takes over.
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

    void Start()
    {
        settingsOverlay.gameObject.SetActive(true);
        soundToggle.SetInitialState(GameData.instance.soundOn);
        musicToggle.SetInitialState(GameData.instance.musicOn);
        settingsOverlay.gameObject.SetActive(false);


        // Restores the shared material's alpha to 1. Changes to a material asset persist across
        // scenes, so a fade left by an earlier scene would otherwise remain.
        Color col = disappearingMaterial.GetColor("_Color");
        col.a = 1;
        disappearingMaterial.SetColor("_Color", col);

        AudioManager.instance.Stop("Egypt");
        AudioManager.instance.Stop("Viking");
        AudioManager.instance.Stop("Greek");
        AudioManager.instance.Stop("Japan");
        AudioManager.instance.Stop("Mayan");
        AudioManager.instance.PlayMusic("MainMenu");

        // ToString("0000") pads the count to four digits, so 37 coins shows as 0037.
        coinsText.SetText(Dictionary.instance.GetText("CoinsStat") + GameData.instance.coins.ToString("0000"));
        bootlegText.SetText(Dictionary.instance.GetText("CoinsStat") + GameData.instance.coins.ToString("0000"));

        if (GameData.instance.premium)
        {
            premiumButton.SetActive(false);
        }
        else
        {
            AdmobManager.instance.CargarBanner();
        }
    }

    public void SelectLevel(int level)
    {
        IntersceneData.currentLevel = level;
        // currentLevel is set before the fade so that the Game scene can read it.
        fader.FadeOutScene("Game", false);
    }

    public IEnumerator FadeInLevels()
    {
        raycastBlocker.SetActive(true);
        LevelSelector[] levels = levelHolder.GetComponentsInChildren<LevelSelector>();

        // After a 0.4 second pause each button starts its fade one frame after the previous one,
        // which gives a staggered entrance.
        yield return new WaitForSeconds(0.4f);

        for (int i = 0; i < levels.Length; i++)
        {
            levels[i].StartFade();
            raycastBlocker.SetActive(true);
            yield return new WaitForEndOfFrame();
        }
        raycastBlocker.SetActive(false);
        yield break;
    }

    /// <summary>
    /// The same routine fades either in or out, depending on fadeIn. A fade-out also deactivates
    /// the group and sets onTheMenu back to true, and nowhere else does it become true again.
    /// </summary>
    public IEnumerator FadeIn(CanvasGroup cg, bool fadeIn)
    {
        raycastBlocker.SetActive(true);
        float countdown = 0f;
        float percent = 0f;

        while (countdown < fadeTime)
        {
            countdown += Time.deltaTime;
            percent = countdown / fadeTime;

            if (fadeIn)
            {
                cg.alpha = percent;
            }
            else
            {
                // With a fadeTime of 0.5, alpha is 0.6 after 0.2 seconds.
                cg.alpha = 1 - percent;
            }

            yield return null;
        }

        if (fadeIn)
        {
            cg.alpha = 1;
        }
        else
        {
            cg.gameObject.SetActive(false);
            cg.alpha = 0;
            onTheMenu = true;
        }

        raycastBlocker.SetActive(false);

        yield break;
    }

    public void ShowLevels()
    {
        onTheMenu = false;
        blurImage.SetActive(true);
        levelsOverlay.gameObject.SetActive(true);
        StartCoroutine(FadeIn(levelsOverlay, true));

        if (!levelsIn)
        {
            StartCoroutine(FadeInLevels());
            levelsIn = true;
        }

        // Each Show method picks which coin label is visible: the levels and settings overlays use
        // bootlegText, and the shop uses coinsText.
        bootlegText.gameObject.SetActive(true);
        coinsText.gameObject.SetActive(false);
    }

    public void ShowMenu()
    {
        onTheMenu = false;
        blurImage.SetActive(true);
        settingsOverlay.gameObject.SetActive(true);
        StartCoroutine(FadeIn(settingsOverlay, true));
        bootlegText.gameObject.SetActive(true);
        coinsText.gameObject.SetActive(false);
    }

    public void ReturnToMain()
    {
        blurImage.SetActive(false);

        // Only overlays that are currently shown are faded out; hidden ones are left alone.
        if (levelsOverlay.gameObject.activeInHierarchy)
        {
            StartCoroutine(FadeIn(levelsOverlay, false));
        }

        if (shopOverlay.gameObject.activeInHierarchy)
        {
            StartCoroutine(FadeIn(shopOverlay, false));
        }

        if (settingsOverlay.gameObject.activeInHierarchy)
        {
            StartCoroutine(FadeIn(settingsOverlay, false));
        }
        bootlegText.gameObject.SetActive(true);
        coinsText.gameObject.SetActive(true);

    }

    public void ShowShop()
    {
        onTheMenu = false;
        blurImage.SetActive(true);
        shopOverlay.gameObject.SetActive(true);
        StartCoroutine(FadeIn(shopOverlay, true));
        bootlegText.gameObject.SetActive(false);
        coinsText.gameObject.SetActive(true);
    }

    public void ShowPrivacyPolicy()
    {
        Application.OpenURL("https://studio.example/privacy-policy");
    }

    public void ShowTermsOfUse()
    {
        Application.OpenURL("https://studio.example/eula");
    }

    public void SetSound()
    {
        // The toggled flag is applied to AudioManager and then saved; SaveData writes the live
        // value because the key was already seeded on the first run.
        GameData.instance.soundOn = !GameData.instance.soundOn;
        AudioManager.instance.MuteSound(GameData.instance.soundOn);
        GameData.instance.SaveData();
        GameData.instance.SaveData();
    }

    public void SetMusic()
    {
        GameData.instance.musicOn = !GameData.instance.musicOn;
        AudioManager.instance.MuteMusic(GameData.instance.musicOn);
        GameData.instance.SaveData();
        GameData.instance.SaveData();
    }

    public void ShowLeaderboard()
    {
        PlayGamesScript.ShowLeaderboardsUI();
    }

    public void RateApp()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");
    }

    public void BuyPremium()
    {
        PurchaseManager.instance.BuyPremium();
        premiumButton.gameObject.SetActive(false);
    }

    public void Buy100Coins()
    {
        PurchaseManager.instance.Buy100Coins();
    }

    public void Buy200Coins()
    {
        PurchaseManager.instance.Buy300Coins();
    }

    public void Buy300Coins()
    {
        PurchaseManager.instance.Buy500Coins();
    }
}
