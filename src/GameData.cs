/*
 * Keeps the player's progress, premium flag, coins, ball unlocks and audio choices in memory and
 * mirrors them to PlayerPrefs under fixed keys. Awake makes the first instance a persistent
 * singleton. On a first run, when the HasPlayed key is absent, Start seeds the default values
 * through SaveData and reads them back with LoadData. It then applies the audio flags and loads
 * the MainMenu scene. SaveData writes a default only while its key is absent and writes the live
 * field otherwise. LoadData also pushes each unlock flag into BallCollection, whose balls list
 * must be at least as long as unlockedBalls.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameData : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake; other scripts read and change the saved fields through it.
    /// </summary>
    public static GameData instance;

    [Header("Ads")]
    public bool loadAd;
    public int interstitialGames;
    public int[] rateLevels;

    [Header("SaveData")]
    public int levelsPassed;
    public bool premium;
    public int coins;
    /// <summary>
    /// Its length decides how many UnlockedBall keys are saved and loaded, so unlockedBallsDefault
    /// and BallCollection's balls must be at least this long.
    /// </summary>
    public bool[] unlockedBalls;
    public int activeBall;
    public bool soundOn= true;
    public bool musicOn= true;

    [Header("DefaultValues")]
    public int levelsPassedDefault;
    /// <summary>
    /// Integer defaults use the same 1 = true, 0 = false encoding that LoadData reads back.
    /// </summary>
    public int premiumDefault;
    public int coinsDefault;
    public int[] unlockedBallsDefault;
    public int activeBallDefault;
    public int soundOnDefault=1;
    public int musicOnDefault=1;
    private string hasPlayedKey = "HasPlayed";
    private string levelsPassedKey = "LevelsPassed";
    private string soundOnKey = "SoundOn";
    private string musicOnKey = "MusicOn";
    private string premiumKey = "Premium";
    private string coinsKey = "Coins";
    /// <summary>
    /// Used as a prefix: ball 3 is stored under this key with the index appended, giving
    /// UnlockedBall3.
    /// </summary>
    private string unlockedBallsKey = "UnlockedBall";
    private string activeBallKey = "ActiveBall";
    private string hasRatedKey = "HasRated";



    void Awake()
    {
        // A later copy, such as one in a reloaded scene, destroys itself, so one instance survives
        // across scene loads.
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
            return;
        }

        // Keeps this object alive when Start replaces the current scene with MainMenu.
        DontDestroyOnLoad(this);
    }

    void Start()
    {
        // HasPlayed marks that the defaults were already seeded on an earlier run.
        if (PlayerPrefs.HasKey(hasPlayedKey))
        {
            LoadData();
        }
        else
        {
            Debug.LogWarning(string.Empty);
            PlayerPrefs.SetInt(hasPlayedKey, 1);
            // No keys exist yet, so SaveData stores only defaults. LoadData then copies them into
            // the fields and overwrites any inspector values.
            SaveData();
            LoadData();
            
        }
        // Runs after loading, so the audio manager gets the stored flags rather than the field
        // initialisers.
        AudioManager.instance.MuteSound(soundOn);
        AudioManager.instance.MuteMusic(musicOn);
        SceneManager.LoadScene("MainMenu");
    }

    public void LoadData()
    {
        levelsPassed = PlayerPrefs.GetInt(levelsPassedKey);

        // Any stored value other than 1 means off, including the 0 returned for a missing key.
        if (PlayerPrefs.GetInt(soundOnKey) == 1)
        {
            soundOn = true;
        }
        else
        {
            soundOn = false;
        }

        if (PlayerPrefs.GetInt(musicOnKey) == 1)
        {
            musicOn = true;
        }
        else
        {
            musicOn = false;
        }

        if (PlayerPrefs.GetInt(premiumKey) == 1)
        {
            premium = true;
        }
        else
        {
            premium = false;
        }

        coins = PlayerPrefs.GetInt(coinsKey);

        for (int i = 0; i < unlockedBalls.Length; i++)
        {
            if (PlayerPrefs.GetInt(unlockedBallsKey + i) == 1)
            {
                unlockedBalls[i] = true;
                // Mirrors the flag into the shared ball list, so code reading BallCollection sees
                // the same unlock state.
                BallCollection.instance.balls[i].unlocked = true;
            }
            else
            {
                unlockedBalls[i] = false;
                BallCollection.instance.balls[i].unlocked = false;
            }
        }

        activeBall = PlayerPrefs.GetInt(activeBallKey);
    }

    public void SaveData()
    {
        // Each key takes its default only while it is absent. For example, on a first run a
        // levelsPassed of 5 set in the inspector is ignored and levelsPassedDefault is stored;
        // after that the live value is written on every call.
        if (!PlayerPrefs.HasKey(levelsPassedKey))
        {
            PlayerPrefs.SetInt(levelsPassedKey, levelsPassedDefault);
        }
        else
        {
            PlayerPrefs.SetInt(levelsPassedKey, levelsPassed);
        }

        if (!PlayerPrefs.HasKey(soundOnKey))
        {
            PlayerPrefs.SetInt(soundOnKey, soundOnDefault);
        }
        else
        {
            if (soundOn == true)
            {
                PlayerPrefs.SetInt(soundOnKey, 1);
            }
            else
            {
                PlayerPrefs.SetInt(soundOnKey, 0);
            }
        }

        if (!PlayerPrefs.HasKey(musicOnKey))
        {
            PlayerPrefs.SetInt(musicOnKey, musicOnDefault);
        }
        else
        {
            if (musicOn == true)
            {
                PlayerPrefs.SetInt(musicOnKey, 1);
            }
            else
            {
                PlayerPrefs.SetInt(musicOnKey, 0);
            }
        }

        if (!PlayerPrefs.HasKey(premiumKey))
        {
            PlayerPrefs.SetInt(premiumKey, premiumDefault);
        }
        else
        {
            if (premium == true)
            {
                PlayerPrefs.SetInt(premiumKey, 1);
            }
            else
            {
                PlayerPrefs.SetInt(premiumKey, 0);
            }
        }

        if (!PlayerPrefs.HasKey(coinsKey))
        {
            PlayerPrefs.SetInt(coinsKey, coinsDefault);
        }
        else
        {
            PlayerPrefs.SetInt(coinsKey, coins);
        }

        for (int i = 0; i < unlockedBalls.Length; i++)
        {
            if (!PlayerPrefs.HasKey(unlockedBallsKey + i))
            {
                // Indexes the default array with the same i as unlockedBalls, so a shorter default
                // array throws here.
                PlayerPrefs.SetInt(unlockedBallsKey + i, unlockedBallsDefault[i]);
            }
            else
            {
                if (unlockedBalls[i])
                {
                    PlayerPrefs.SetInt(unlockedBallsKey + i, 1);
                }
                else
                {
                    PlayerPrefs.SetInt(unlockedBallsKey + i, 0);
                }
            }
        }

        if (!PlayerPrefs.HasKey(activeBallKey))
        {
            PlayerPrefs.SetInt(activeBallKey, activeBallDefault);
        }
        else
        {
            PlayerPrefs.SetInt(activeBallKey, activeBall);
        }
    }
  
    public void SetRateFlag()
    {
        // GetHasRated checks only that this key exists, so the stored value itself is never read.
        PlayerPrefs.SetInt(hasRatedKey, 1);
    }

    public bool GetHasRated()
    {
        return PlayerPrefs.HasKey(hasRatedKey);
    }
}
