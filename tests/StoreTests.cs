/*
 * Exercises the ball shop and the money purchases through button taps on a fresh save, checking
 * each shop entry's buttons, the coin balance in GameData, PlayerPrefs and both menu coin labels,
 * and which ball a level uses. StoreStandIn.approvePurchases decides whether store purchases
 * succeed; Boot resets it to refused and one test turns it on.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using TMPro;
using Xunit;

public class StoreTests
{
    static GameData Data => GameData.instance;
    static MenuController Menu => MenuController.instance;

    /// <summary>
    /// Sorting by ball id makes indexes 0, 1 and 2 match the ball list whatever order
    /// FindObjectsOfType returns.
    /// </summary>
    static BallUI[] Entries() => Object.FindObjectsOfType<BallUI>().OrderBy(b => b.data.id).ToArray();

    /// <summary>
    /// An entry counts as buyable when Buy and the price are shown and Equip is hidden.
    /// </summary>
    static bool Buyable(BallUI e) => e.buyButton.activeSelf && e.price.gameObject.activeSelf && !e.equipButton.activeSelf;

    [Fact]
    public void Shop_OneEntryPerBall()
    {
        Play.Boot();
        Play.Tap("Shop");
        BallUI[] entries = Entries();
        Assert.Equal(new[] { "Stone ball", "Gold ball", "Ice ball" }, entries.Select(e => e.title.text));
        Assert.Equal("Shines in the dark.", entries[1].desc.text);
        Assert.True(entries[0].equipButton.activeSelf && !entries[0].buyButton.activeSelf && !entries[0].price.gameObject.activeSelf);
        Assert.True(Buyable(entries[1]) && entries[1].price.text == "40 coins");
    }

    // The entry must not switch to Equip when the coin check refuses the purchase.
    [Fact]
    public void Shop_BuyButtonStaysWithTooFewCoinsAndSwitchesWithEnough()
    {
        Play.Boot();
        Play.Tap("Shop");
        Play.Tap("Buy", 2);
        BallUI[] entries = Entries();
        Assert.True(Buyable(entries[2]) && !entries[2].data.unlocked);
        Assert.True(Data.coins == 50 && PlayerPrefs.GetInt("UnlockedBall2") == 0);
        Play.Tap("Buy", 1);
        Assert.True(!entries[1].buyButton.activeSelf && !entries[1].price.gameObject.activeSelf && entries[1].equipButton.activeSelf);
        // Gold costs 40, so buying it from 50 leaves 10, shown zero-padded to four digits as 0010.
        Assert.True(Data.coins == 10 && PlayerPrefs.GetInt("Coins") == 10 && PlayerPrefs.GetInt("UnlockedBall1") == 1);
        Assert.Equal("Coins: 0010", Menu.coinsText.text);
        Assert.Equal("Coins: 0010", Menu.bootlegText.text);
        // The Ice entry stays buyable because buying Gold does not change any other entry.
        Assert.True(Buyable(entries[2]));
    }

    [Fact]
    public void Shop_EquippedBallIsSavedAndUsedInTheNextLevel()
    {
        Play.Boot();
        Play.Tap("Shop");
        Play.Tap("Buy", 1);
        Play.Tap("Equip", 2);
        // Equipping Gold saves ActiveBall 1, so the level spawns the gold prefab and takes its
        // light colour and render sprite from BallCollection entry 1.
        Assert.Equal(1, PlayerPrefs.GetInt("ActiveBall"));
        Play.Tap("Back");
        Play.Tap("Play");
        Play.Tap("Level", 1);
        BallData gold = BallCollection.instance.balls[1];
        WaypointMovement mover = WaypointMovement.instance;
        Assert.Equal("BallGold(Clone)", mover.activeBall.name);
        Assert.Equal(gold.lightColor, mover.ballLight.color);
        Assert.Same(gold.render, Object.FindObjectOfType<InitialCamera>().handleImage.sprite);
    }

    [Fact]
    public void Purchases_PricesShownAndMenuPurchaseRefused()
    {
        Play.Boot();
        Play.Tap("Shop");
        // Building the expected text from decimals makes the check follow the current culture's
        // decimal separator.
        Assert.Equal(1.99m + " EUR", Play.Find<TextMeshProUGUI>("PricePremium").text);
        Assert.Equal(2.99m + " EUR", Play.Find<TextMeshProUGUI>("Price500").text);
        Play.Tap("Buy100");
        Play.Tap("Premium");
        // With approvals off both taps are refused: OnPurchaseFailed is logged and coins, premium
        // and their saved values stay as they were.
        Assert.True(Play.Logged("OnPurchaseFailed") && Data.coins == 50 && !Data.premium);
        Assert.True(PlayerPrefs.GetInt("Coins") == 50 && PlayerPrefs.GetInt("Premium") == 0);
        Assert.Equal("Coins: 0050", Menu.coinsText.text);
    }

    [Fact]
    public void Purchases_ApprovedGrantAndSave()
    {
        Play.Boot();
        StoreStandIn.approvePurchases = true;
        Play.Tap("Shop");
        // Each pack adds to the previous balance: 50 + 100 = 150, + 300 = 450, + 500 = 950.
        int[] expected = { 150, 450, 950 };
        string[] buttons = { "Buy100", "Buy300", "Buy500" };
        for (int i = 0; i < 3; i++)
        {
            Play.Tap(buttons[i]);
            Assert.True(Data.coins == expected[i] && PlayerPrefs.GetInt("Coins") == expected[i]);
        }
        Assert.Equal("Coins: 0950", Menu.coinsText.text);
        Assert.Equal("Coins: 0950", Menu.bootlegText.text);
        Play.Tap("Premium");
        // Besides saving Premium as 1, buying premium removes the ad banner, which is seen only
        // through the log line.
        Assert.True(Data.premium && PlayerPrefs.GetInt("Premium") == 1 && Play.Logged("Ads: banner destroyed"));
    }
}
