/*
 * Runs one level of the Game scene. Start loads the prefab for IntersceneData.currentLevel from
 * Resources and sets camera, timer, tile rules and jump button from its LevelData, then picks
 * music by level range. Update counts time after StartGame and calls LoseGame when a timed level
 * runs out. Keys and colored tiles lead through CollectKey and CheckColoredTiles to opening the
 * goal or winning. WinGame and LoseGame share the interstitial and rate checks and fade in a
 * result screen. A shared material fades out and back in through two coroutines that restart each
 * other.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GameController : MonoBehaviour
{
    public static GameController instance;
    [Header("General stuff")]
    public ScreenFader fader;
    public int testLevel;
    public InitialCamera camera;
    public bool timeTrial = true;

    [Header("Stats")]
    public int coins;
    public int keys;

    [Header("Parents")]
    public Transform keyHolder;
    public GameObject level;

    [Header("UI")]
    public TextMeshProUGUI scoreText;
    public TextMeshProUGUI levelText;
    public TextMeshProUGUI timerText;
    public Image timer;
    public Transform keyUI;

    [Header("Level")]
    public float levelTime;
    public float maxTime;
    public bool gameStarted;
    public bool gameOver;
    public CanvasGroup victoryScreen;
    public CanvasGroup defeatScreen;
    public CanvasGroup rateScreen;
    public GameObject jumpButton;
    public float fadeTime;
    public float timeSpent;
    /// <summary>
    /// Filled only for tile and mixed levels; CheckColoredTiles returns before reading it
    /// otherwise.
    /// </summary>
    ChangingGround[] tiles;
    public bool isTileLevel, isMixedLevel;
    public bool coloredAllTiles;


    [Header("Other stuff")]
    public Material disappearingMaterial;
    /// <summary>
    /// Only the first fade uses the inspector value; the coroutines then alternate it between 10
    /// and 0.5 seconds.
    /// </summary>
    public float waitTime;
    public float disappearingTime;
    public float reappearingTime;

    void Awake()
    {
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
    // Start is called before the first frame update
    void Start()
    {
        // Without GameData the coin count stays at its inspector value.
        if(GameData.instance != null)
        {
            if(GameData.instance.loadAd)
            {
                AdmobManager.instance.CargarInterstitial();
                GameData.instance.loadAd = false;

            }
            scoreText.SetText(Dictionary.instance.GetText("CoinsStat") + GameData.instance.coins.ToString("0000"));
            coins = GameData.instance.coins;
        }
        // Level 0 means none was chosen, so testLevel is loaded instead.
        if (IntersceneData.currentLevel == 0)
        {
            IntersceneData.currentLevel = testLevel;
        }
        // The material is a shared asset that the fade loop can leave at any alpha, so it starts
        // opaque.
        Color c = disappearingMaterial.GetColor("_Color");
        c.a = 1f;
        disappearingMaterial.SetColor("_Color", c);
        PlayMusic();

        // E.g. level 12 loads "Levels/Level12" from a Resources folder.
        string path = "Levels/Level" + IntersceneData.currentLevel;
        //Load the level
        GameObject levelLoaded = (GameObject) Resources.Load(path);
        //Instatiate it
        if(levelLoaded != null)
        {
            level = Instantiate(levelLoaded);
        }
        // When the resource is missing, level keeps its inspector-assigned object and the settings
        // come from that.
        LevelData levelData = level.GetComponent<LevelData>();
        keyHolder = levelData.keyHolder;
        camera.initialCamera.GetComponent<Camera>().fieldOfView = levelData.distance;
        camera.center = levelData.center;

        maxTime = levelData.levelTime;
        levelTime = maxTime;

        // A level time of -1 marks an untimed level, which Update then never counts down.
        if(maxTime == -1)
        {
            timeTrial = false;
            timerText.SetText("-");
        }
        else
        {
            timerText.SetText(levelTime.ToString());
        }
        // Mixed levels also count as tile levels, so both tile checks apply to them.
        if (levelData.coloredTiles || levelData.mixed)
        {
            isTileLevel = true;
            if(levelData.mixed)
            {
                isMixedLevel = true;
            }
            tiles = FindObjectsOfType<ChangingGround>();
        }
        levelText.SetText(IntersceneData.currentLevel.ToString());
        jumpButton.SetActive(levelData.jumpAllowed);
    }
    public void PlayMusic()
    {
        AudioManager.instance.Stop("MainMenu");
        int levelActual = IntersceneData.currentLevel;
        // Levels 1–9 play Egypt, 10–19 Viking, 20–29 Greek and 30–39 Japan; any other number, 40
        // and up included, plays Mayan. Each branch stops the previous range's track and starts
        // its own only if it is not already playing, so moving within a range keeps the music
        // going; e.g. level 10 stops Egypt and starts Viking.
        if(levelActual >= 1 && levelActual < 10)
        {
            if(!AudioManager.instance.IsPlaying("Egypt"))
            {
                AudioManager.instance.PlayMusic("Egypt");
            }
            
        }
        else if(levelActual >= 10 && levelActual < 20)
        {
            AudioManager.instance.Stop("Egypt");
            if(!AudioManager.instance.IsPlaying("Viking"))
            {
                AudioManager.instance.PlayMusic("Viking");
            }
           
        }
        else if (levelActual >= 20 && levelActual < 30)
        {
            AudioManager.instance.Stop("Viking");
            if (!AudioManager.instance.IsPlaying("Greek"))
            {
                AudioManager.instance.PlayMusic("Greek");
            }
            
        }
        else if (levelActual >= 30 && levelActual < 40)
        {
            AudioManager.instance.Stop("Greek");
            if (!AudioManager.instance.IsPlaying("Japan"))
            {
                AudioManager.instance.PlayMusic("Japan");
            }
            
        }
        else
        {
            AudioManager.instance.Stop("Japan");
            if (!AudioManager.instance.IsPlaying("Mayan"))
            {
                AudioManager.instance.PlayMusic("Mayan");
            }   
        }
    }
    public void StartGame()
    {
        gameStarted = true;
        StartCoroutine(FadeMaterial());
        if (GameData.instance != null)
        {
            scoreText.SetText(Dictionary.instance.GetText("CoinsStat") + GameData.instance.coins.ToString("0000"));
            coins = GameData.instance.coins;
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (gameOver)
        {
            return;
        }
        if(gameStarted)
        {
            // timeSpent grows in untimed levels too; only the countdown needs timeTrial.
            timeSpent += Time.deltaTime;
        }
        if (timeTrial && gameStarted)
        {
            if (levelTime > 0f)
            {
                levelTime -= Time.deltaTime;
                UpdateTimer();
            }
            else
            {
                //Time over!
                gameOver = true;
                // gameOver was just set, so Update returns on later frames and LoseGame runs only
                // once.
                LoseGame();
            }
        }
    }
    public IEnumerator FadeMaterial()
    {
        yield return new WaitForSeconds(waitTime);

        //Now fade out the material
        float countdown = 0f;
        float percent = 0f;
        Color col = disappearingMaterial.color;

        while (countdown < disappearingTime)
        {
            countdown += Time.deltaTime;
            // Alpha falls linearly, e.g. with disappearingTime 2, after 0.5 s alpha is 0.75; the
            // last frame may overshoot, so alpha is set to exactly 0 afterwards.
            percent = countdown / disappearingTime;

            col.a = 1f - percent;

            disappearingMaterial.SetColor("_Color", col);
            yield return null;
        }
        //Completelly disappear
        col.a = 0f;
        disappearingMaterial.SetColor("_Color", col);
        // The next pause before reappearing is 10 seconds; ReappearMaterial sets 0.5 back, so the
        // two coroutines loop while this object exists.
        waitTime = 10f;
        StartCoroutine(ReappearMaterial());
    }
    public IEnumerator ReappearMaterial()
    {
        yield return new WaitForSeconds(waitTime);
        //Now reappear the material
        float countdown = 0f;
        float percent = 0f;
        Color col = disappearingMaterial.color;

        while (countdown < reappearingTime)
        {
            countdown += Time.deltaTime;
            percent = countdown / reappearingTime;

            col.a = percent;

            disappearingMaterial.SetColor("_Color", col);
            yield return null;
        }
        //Completely reappear
        col.a = 1f;
        disappearingMaterial.SetColor("_Color", col);
        waitTime = 0.5f;
        StartCoroutine(FadeMaterial());
    }
    public void UpdateTimer()
    {
        // From 10 seconds up whole numbers are shown, below that one decimal, e.g. 9.46 shows
        // "9.5".
        if (levelTime >= 10f)
        {
            timerText.SetText(Mathf.RoundToInt(levelTime).ToString());

        }
        else
        {
            timerText.SetText(levelTime.ToString("F1"));
        }
        // Fill is remaining over total time: 1 at the start and 0 when time runs out.
        timer.fillAmount = levelTime / maxTime;
    }
    public void CheckInterstitial()
    {
        // Premium players skip both the game count and the ad.
        if(GameData.instance.premium)
        {
            return;
        }

        IntersceneData.gamesPlayed++;
        // The count resets on reaching interstitialGames, so with 3 the ad shows after every third
        // finished round; loadAd makes the next Start preload another.
        if(IntersceneData.gamesPlayed == GameData.instance.interstitialGames)
        {
            IntersceneData.gamesPlayed = 0;
            GameData.instance.loadAd = true;
            AdmobManager.instance.MostrarInterstitial();
        }
    }
    public void CheckRate()
    {
        if (GameData.instance.GetHasRated())
        {
            return;
        }
        else
        {
            // The rate screen fades in only on levels listed in rateLevels, and only while
            // GetHasRated is false.
            for (int i = 0; i < GameData.instance.rateLevels.Length; i++)
            {
                if (IntersceneData.currentLevel == GameData.instance.rateLevels[i])
                {
                    StartCoroutine(FadeIn(rateScreen));
                    return;
                }
            }
        }

    }
    public void CollectCoin(int value)
    {
        AudioManager.instance.PlaySFX("Coin");
        coins += value;
        scoreText.SetText(Dictionary.instance.GetText("CoinsStat") + coins.ToString("0000"));
    }
    public void CollectKey()
    {
        keys++;
        AudioManager.instance.PlaySFX("Key");
        //Check if there's more keys left
        if (keyHolder.childCount == 0)
        {
            // In mixed levels the goal also needs every tile colored; otherwise CheckColoredTiles
            // opens it when the last tile is done.
            if (isMixedLevel)
            {
                if (coloredAllTiles)
                {
                    OpenGoal();
                }
            }
            else
            {
                OpenGoal();
            }
        }
    }
    public void CollectClock(int time)
    {
        AudioManager.instance.PlaySFX("Clock");
        // Both values grow, e.g. 30 of 60 seconds becomes 40 of 70, so the timer bar rises.
        maxTime += time;
        levelTime += time;
    }
    public void OpenGoal()
    {
        // Takes whichever Goal object is found first in the scene.
        FindObjectOfType<Goal>().Open();
    }
    public void CollectFruit(FruitType type)
    {

    }
    public void WinGame()
    {
        CheckInterstitial();
        AudioManager.instance.PlaySFX("Victory");
        TurnOffPlayer();
        gameOver = true;
        StartCoroutine(FadeIn(victoryScreen));
        CheckRate();
        // Coins collected this round are copied into GameData before the save below.
        GameData.instance.coins = coins;
        // Progress and the leaderboard update only when the level is at or past the best reached;
        // coins are saved after every win.
        if (IntersceneData.currentLevel >= GameData.instance.levelsPassed)
        {
            GameData.instance.levelsPassed = IntersceneData.currentLevel;
            PlayGamesScript.AddScoreToLeaderboard("YOUR_LEADERBOARD_ID", GameData.instance.levelsPassed);
        }
        GameData.instance.SaveData();
    }
    public void TurnOffPlayer()
    {
        PlayerInteractions.instance.TurnOff();
    }
    public void LoseGame()
    {
        CheckInterstitial();
        AudioManager.instance.PlaySFX("Defeat");
        TurnOffPlayer();
        gameOver = true;
        StartCoroutine(FadeIn(defeatScreen));
        CheckRate();
    }
    public void RestartLevel()
    {
        fader.FadeOutScene("Game", false);
        // Physics.gravity is global and survives a scene reload, so it is set back to the standard
        // downward value.
        Physics.gravity = new Vector3(0f, -9.81f, 0f);
    }
    public IEnumerator FadeIn(CanvasGroup cg)
    {
        // The screen is activated before fading in; FadeOut deactivates it after reaching zero.
        cg.gameObject.SetActive(true);
        float countdown = 0f;
        float percent = 0f;

        while (countdown < fadeTime)
        {
            countdown += Time.deltaTime;
            percent = countdown / fadeTime;

            cg.alpha = percent;
            yield return null;
        }
        cg.alpha = 1f;
    }
    public IEnumerator FadeOut(CanvasGroup cg)
    {
        float countdown = 0f;
        float percent = 0f;

        while (countdown < fadeTime)
        {
            countdown += Time.deltaTime;
            percent = countdown / fadeTime;

            cg.alpha = 1f - percent;
            yield return null;
        }
        cg.alpha = 0f;
        cg.gameObject.SetActive(false);
    }
    public void NextLevel()
    {
        IntersceneData.currentLevel++;
        // Going past level 50 returns to the menu; otherwise the Game scene reloads with the new
        // number.
        if(IntersceneData.currentLevel > 50)
        {
            ReturnToMenu();
        }
        else
        {
            fader.FadeOutScene("Game", false);
        }   
    }
    public void CheckColoredTiles()
    {
        if(!isTileLevel)
        {
            return;
        }
        bool allColored = true;
        // Every tile is checked; a single unchanged tile keeps allColored false.
        for(int i = 0; i<tiles.Length; i++)
        {
            if(!tiles[i].changed)
            {
                allColored = false;
            }
        }
        if(allColored)
        {
            // In a mixed level coloring is only half the goal: it opens now if no keys are left,
            // or later from CollectKey. A plain tile level is won immediately.
            if(isMixedLevel)
            {
                coloredAllTiles = true;
                if (keyHolder.childCount == 0)
                {
                    OpenGoal();
                }
            }
            else
            {
                WinGame();
            }
            
        }
    }
    public void ReturnToMenu()
    {
        fader.FadeOutScene("MainMenu", false);
    }
    public void RateApp()
    {
        // The rated flag is set in GameData before the store page opens and the rate screen fades
        // out.
        GameData.instance.SetRateFlag();
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.rollingball");
        CloseRate();
    }
    public void CloseRate()
    {
        StartCoroutine(FadeOut(rateScreen));
    }
}
