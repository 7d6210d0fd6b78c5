/*
 * Builds the MainMenu scene: a camera, a spinner holding four hidden temple objects, a canvas with
 * fader, coin texts and main buttons, and three overlays for levels, settings and shop, hidden as
 * Kit.AddPanel's defaults leave them. Each button is wired to a public MenuController method or,
 * where two steps are needed, to a lambda that calls them in a fixed order. The level overlay gets
 * one LevelSelector per level from 1 to 50, the same count Levels registers, and the shop gets
 * price labels for the four product keys BootScene prices.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// "MainMenu": the spinning menu scene, the main screen's buttons and the levels, settings and shop overlays.
/// </summary>
public static class MenuScene
{
    public static void Register()
    {
        Host.RegisterScene("MainMenu", Build);
    }

    static void Build()
    {
        Kit.Add<Camera>("MenuCamera");
        MenuSpinner spinner = Kit.Add<MenuSpinner>("MenuSpinner");
        spinner.degreesToRotate = 10f;
        // All four temples start inactive under the spinner, so they turn with it once shown.
        spinner.viking = Kit.AddObject("VikingTemple", spinner.transform, false);
        spinner.greek = Kit.AddObject("GreekTemple", spinner.transform, false);
        spinner.japanese = Kit.AddObject("JapaneseTemple", spinner.transform, false);
        spinner.mayan = Kit.AddObject("MayanTemple", spinner.transform, false);

        Transform canvas = Kit.AddObject("Canvas").transform;
        ScreenFader fader = Kit.AddFader(canvas);

        MenuController menu = Kit.Add<MenuController>("MenuController");
        menu.fader = fader;
        menu.fadeTime = 0.3f;
        menu.disappearingMaterial = Kit.disappearingMaterial;
        menu.coinsText = Kit.AddText("Coins", canvas);
        menu.bootlegText = Kit.AddText("OverlayCoins", canvas);
        // The raycast blocker and blur start hidden.
        menu.raycastBlocker = Kit.AddObject("RaycastBlocker", canvas, false);
        menu.blurImage = Kit.AddObject("Blur", canvas, false);

        Kit.AddButton("Play", canvas, menu.ShowLevels);
        menu.settingsOverlay = Kit.AddPanel("SettingsOverlay", canvas);
        Transform settings = menu.settingsOverlay.transform;
        UISlide slide = Kit.Add<UISlide>("SettingsWindow", settings);
        slide.effectTime = 0.2f;
        slide.startPos = new Vector3(0f, -800f, 0f);
        slide.posCurve = Kit.Linear();
        // Settings first calls ShowMenu and then slides the window in from startPos, 800 units
        // below; Back later slides out first and then calls ReturnToMain.
        Kit.AddButton("Settings", canvas, () => { menu.ShowMenu(); slide.StartSliding(true); });
        Kit.AddButton("Shop", canvas, menu.ShowShop);
        Kit.AddButton("Rate", canvas, menu.RateApp);
        menu.premiumButton = Kit.AddButton("Premium", canvas, menu.BuyPremium).gameObject;

        menu.levelsOverlay = Kit.AddPanel("LevelsOverlay", canvas);
        Kit.AddTranslated("LevelsTitle", menu.levelsOverlay.transform, "Levels");
        Kit.AddButton("Back", menu.levelsOverlay.transform, menu.ReturnToMain);
        menu.levelHolder = Kit.AddObject("LevelHolder", menu.levelsOverlay.transform).transform;
        // Each selector gets its own CanvasGroup at alpha 0 and a Button, so Program.State, which
        // skips CanvasGroups that have a Button, lists none of them as panels.
        for (int i = 1; i <= 50; i++)
        {
            LevelSelector selector = Kit.Add<LevelSelector>("Level", menu.levelHolder);
            selector.level = i;
            selector.effectTime = 0.2f;
            selector.scaleCurve = Kit.Linear();
            selector.levelText = Kit.AddText("LevelNumber", selector.transform).gameObject;
            selector.lockedImage = Kit.AddObject("Locked", selector.transform);
            selector.wonImage = Kit.AddObject("Won", selector.transform, false);
            selector.gameObject.AddComponent<CanvasGroup>().alpha = 0f;
            Button button = selector.gameObject.AddComponent<Button>();
            selector.gameObject.AddComponent<ButtonAudio>().audioName = "Click";
            // The method group binds to this iteration's selector, so each button selects only its
            // own level.
            button.onClick.AddListener(selector.SelectLevel);
        }

        Kit.AddTranslated("SettingsTitle", settings, "Settings");
        // Toggle creates the On/Off texts; the Sound and Music buttons below do the actual
        // switching.
        menu.soundToggle = Toggle("Sound", settings);
        menu.musicToggle = Toggle("Music", settings);
        // The toggle reads soundOn after SetSound, so it shows the value SetSound left; Music does
        // the same with musicOn.
        Kit.AddButton("Sound", settings, () => { menu.SetSound(); menu.soundToggle.SetInitialState(GameData.instance.soundOn); });
        Kit.AddButton("Music", settings, () => { menu.SetMusic(); menu.musicToggle.SetInitialState(GameData.instance.musicOn); });
        Kit.AddButton("Privacy", settings, menu.ShowPrivacyPolicy);
        Kit.AddButton("Terms", settings, menu.ShowTermsOfUse);
        Kit.AddButton("Leaderboard", settings, menu.ShowLeaderboard);
        // The reverse of the Settings order: slide out first, then return to the main screen.
        Kit.AddButton("Back", settings, () => { slide.StartSliding(false); menu.ReturnToMain(); });

        menu.shopOverlay = Kit.AddPanel("ShopOverlay", canvas);
        Transform shopPanel = menu.shopOverlay.transform;
        Kit.AddTranslated("ShopTitle", shopPanel, "Shop");
        Kit.AddButton("Back", shopPanel, menu.ReturnToMain);
        Kit.AddButton("Buy100", shopPanel, menu.Buy100Coins);
        Kit.AddButton("Buy300", shopPanel, menu.Buy200Coins);
        Kit.AddButton("Buy500", shopPanel, menu.Buy300Coins);
        // Each label's store key is one of the four keys BootScene gives a price.
        Pricer("PricePremium", shopPanel, PurchaseManager.Product_Premium);
        Pricer("Price100", shopPanel, PurchaseManager.Product_100coins);
        Pricer("Price300", shopPanel, PurchaseManager.Product_300coins);
        Pricer("Price500", shopPanel, PurchaseManager.Product_500coins);
        ShopController shop = Kit.Add<ShopController>("ShopController", shopPanel);
        shop.holder = Kit.AddObject("Balls", shopPanel).transform;
        shop.scroll = Kit.Add<ScrollRect>("Scroll", shopPanel);
        // The prefab comes from Host.Asset using the BallEntry factory.
        shop.UIPrefab = Host.Asset(BallEntry);
    }

    static ToggleController Toggle(string name, Transform parent)
    {
        // Both state texts share the name name + "State" and start active, one reading "On" and
        // the other "Off".
        ToggleController toggle = Kit.Add<ToggleController>(name + "Toggle", parent);
        toggle.onObject = Kit.AddText(name + "State", toggle.transform, "On").gameObject;
        toggle.offObject = Kit.AddText(name + "State", toggle.transform, "Off").gameObject;
        return toggle;
    }

    static void Pricer(string name, Transform parent, string storeKey)
    {
        RealCashPricer pricer = Kit.Add<RealCashPricer>(name, parent);
        pricer.storeKey = storeKey;
        // The price text sits on the pricer's own object, not on a child.
        pricer.priceText = pricer.gameObject.AddComponent<TextMeshProUGUI>();
    }

    /// <summary>The shop's BallUI prefab: its buttons call the BallUI of each clone.</summary>
    static GameObject BallEntry()
    {
        // Buy starts active and Equip inactive; both are wired to methods of this same BallUI.
        BallUI entry = Kit.Add<BallUI>("BallEntry");
        Transform t = entry.transform;
        entry.splash = Kit.AddImage("Splash", t);
        entry.title = Kit.AddText("BallName", t);
        entry.desc = Kit.AddText("BallDesc", t);
        entry.price = Kit.AddText("BallPrice", t);
        entry.buyButton = Kit.AddButton("Buy", t, entry.UnlockBall).gameObject;
        entry.equipButton = Kit.AddButton("Equip", t, entry.EquipBall, false).gameObject;
        return entry.gameObject;
    }
}
