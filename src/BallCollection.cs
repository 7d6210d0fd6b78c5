/*
 * Keeps the persistent ball catalogue, applying purchases and equips to both the catalogue and
 * GameData and saving after each change.
 */
using System.Collections.Generic;
using UnityEngine;

public class BallCollection : MonoBehaviour
{
    public static BallCollection instance;
    public BallData[] balls;

    private void Awake()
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
        DontDestroyOnLoad(this);
        // Ids are rewritten to array indexes, so UnlockBall and EquipBall can index balls directly
        // with an id read from an entry.
        for(int i = 0; i<balls.Length; i++)
        {
            balls[i].id = i;
        }
    }
    public void UnlockBall(int id)
    {
        // With too few coins nothing changes; e.g. 120 coins and price 100 leaves 20, shown as
        // "0020".
        if(GameData.instance.coins >= balls[id].price)
        {
            GameData.instance.coins -= balls[id].price;
            MenuController.instance.coinsText.SetText(Dictionary.instance.GetText("CoinsStat") + GameData.instance.coins.ToString("0000"));
            MenuController.instance.bootlegText.SetText(Dictionary.instance.GetText("CoinsStat") + GameData.instance.coins.ToString("0000"));
            balls[id].unlocked = true;
            GameData.instance.unlockedBalls[id] = true;
            GameData.instance.SaveData();
        }
    }
    public void EquipBall(int id)
    {
        // Every flag is cleared first so only the chosen ball stays active.
        for (int i = 0; i < balls.Length; i++)
        {
            balls[i].active = false;
        }
        balls[id].active = true;
        GameData.instance.activeBall = id;
        GameData.instance.SaveData();
    }
}
