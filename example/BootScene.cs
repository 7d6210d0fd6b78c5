/*
 * Builds the Boot scene's manager objects and fills them with data: saved-progress defaults, sound
 * and music lists, the translation table and the three ball types, after first recording a price
 * for each of four product keys. Build runs only through the callback Register hands to Host, and
 * each component's fields are set right after Kit.Add creates it. The sound names feed the
 * AudioManager, and the translation keys are the ones the scenes' Translator texts and the balls'
 * name and desc fields refer to.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// "Boot": the singletons kept across scene loads. GameData loads the saved progress and opens "MainMenu".
/// </summary>
public static class BootScene
{
    /// <summary>
    /// "Click" is the audioName that Kit.AddButton and MenuScene's level buttons give every
    /// ButtonAudio, so renaming it here breaks the match with all of them.
    /// </summary>
    public static readonly string[] soundNames = { "Coin", "Key", "Clock", "Jump", "Break", "Victory", "Defeat", "ClosedGoal", "Click" };
    /// <summary>
    /// The five names after "MainMenu" are the same theme names GameScene uses for its skyboxes and
    /// particles; Sounds marks every entry here as looping.
    /// </summary>
    public static readonly string[] musicNames = { "MainMenu", "Egypt", "Viking", "Greek", "Japan", "Mayan" };

    // Each entry: key, then English, Spanish, Portuguese, Italian and French, the order of Languages.
    static readonly string[][] translations =
    {
        new[] { "CoinsStat", "Coins: ", "Monedas: ", "Moedas: ", "Monete: ", "Pièces : " },
        new[] { "Coin", "coins", "monedas", "moedas", "monete", "pièces" },
        new[] { "ShareWin1", "I beat level", "He superado el nivel", "Passei o nível", "Ho superato il livello", "J'ai réussi le niveau" },
        new[] { "ShareWin2", "Can you beat it?", "¿Puedes superarlo?", "Consegues passá-lo?", "Riesci a superarlo?", "Tu peux le battre ?" },
        new[] { "ShareLose1", "I got stuck on level", "Me he atascado en el nivel", "Fiquei preso no nível", "Sono bloccato al livello", "Je bloque au niveau" },
        new[] { "ShareLose2", "Can you help me?", "¿Me ayudas?", "Podes ajudar-me?", "Mi aiuti?", "Tu peux m'aider ?" },
        new[] { "BallStone", "Stone ball", "Bola de piedra", "Bola de pedra", "Palla di pietra", "Boule de pierre" },
        new[] { "BallStoneDesc", "Rolls anywhere.", "Rueda por todas partes.", "Rola por todo o lado.", "Rotola ovunque.", "Roule partout." },
        new[] { "BallGold", "Gold ball", "Bola de oro", "Bola de ouro", "Palla d'oro", "Boule d'or" },
        new[] { "BallGoldDesc", "Shines in the dark.", "Brilla en la oscuridad.", "Brilha no escuro.", "Brilla al buio.", "Brille dans le noir." },
        new[] { "BallIce", "Ice ball", "Bola de hielo", "Bola de gelo", "Palla di ghiaccio", "Boule de glace" },
        new[] { "BallIceDesc", "Cold as a glacier.", "Fría como un glaciar.", "Fria como um glaciar.", "Fredda come un ghiacciaio.", "Froide comme un glacier." },
        new[] { "Tutorial1", "Drag up to roll forward.", "Arrastra hacia arriba para avanzar.", "Arrasta para cima para avançar.", "Trascina in su per avanzare.", "Glisse vers le haut pour avancer." },
        new[] { "Tutorial2", "Drag left or right to turn.", "Arrastra a los lados para girar.", "Arrasta para os lados para virar.", "Trascina ai lati per girare.", "Glisse sur les côtés pour tourner." },
        new[] { "Tutorial3", "Tap Jump to cross a gap.", "Pulsa Saltar para cruzar un hueco.", "Toca Saltar para atravessar um buraco.", "Tocca Salta per superare un vuoto.", "Touche Sauter pour franchir un trou." },
        new[] { "Levels", "Levels", "Niveles", "Níveis", "Livelli", "Niveaux" },
        new[] { "Settings", "Settings", "Ajustes", "Definições", "Impostazioni", "Réglages" },
        new[] { "Shop", "Shop", "Tienda", "Loja", "Negozio", "Boutique" },
        new[] { "Victory", "Level complete!", "¡Nivel superado!", "Nível concluído!", "Livello superato!", "Niveau réussi !" },
        new[] { "Defeat", "Try again!", "¡Inténtalo de nuevo!", "Tenta outra vez!", "Riprova!", "Réessaie !" },
        new[] { "RateUs", "Enjoying the game? Rate us!", "¿Te gusta el juego? ¡Valóranos!", "Gostas do jogo? Avalia-nos!", "Ti piace il gioco? Valutaci!", "Le jeu te plaît ? Note-nous !" },
    };

    public static void Register()
    {
        // Build is not called here; Host keeps it under "Boot", the name Program.Start loads after
        // all scenes are registered.
        Host.RegisterScene("Boot", Build);
    }

    static void Build()
    {
        // These four product keys are the same ones MenuScene's RealCashPricer labels read, so a
        // key changed here must change there too.
        StoreStandIn.SetPrice(PurchaseManager.Product_Premium, 1.99m, "EUR");
        StoreStandIn.SetPrice(PurchaseManager.Product_100coins, 0.99m, "EUR");
        StoreStandIn.SetPrice(PurchaseManager.Product_300coins, 1.99m, "EUR");
        StoreStandIn.SetPrice(PurchaseManager.Product_500coins, 2.99m, "EUR");

        // The three-element arrays below are parallel to collection.balls by index: index 0 is the
        // stone ball, the one with price 0, and unlockedBallsDefault holds 1 only at that index.
        GameData data = Kit.Add<GameData>("GameData");
        data.loadAd = true;
        data.interstitialGames = 3;
        data.rateLevels = new[] { 3, 10 };
        data.unlockedBalls = new bool[3];
        data.unlockedBallsDefault = new[] { 1, 0, 0 };
        data.coinsDefault = 50;

        AudioManager audio = Kit.Add<AudioManager>("AudioManager");
        audio.sounds = Sounds(soundNames, false);
        audio.music = Sounds(musicNames, true);

        Dictionary dictionary = Kit.Add<Dictionary>("Dictionary");
        List<TranslationEntry> entries = new List<TranslationEntry>();
        foreach (string[] t in translations)
        {
            // t[1..] copies every element after the key into a new array, so the "Levels" row
            // becomes name "Levels" with five translations in the column order above.
            entries.Add(new TranslationEntry { name = t[0], translations = t[1..] });
        }
        dictionary.entries = entries.ToArray();

        BallCollection collection = Kit.Add<BallCollection>("BallCollection");
        // Each Ball call also creates that ball's model object, so three models are made while the
        // scene builds.
        collection.balls = new[]
        {
            Ball("BallStone", 0, new Color(1f, 0.9f, 0.7f)),
            Ball("BallGold", 40, new Color(1f, 0.8f, 0.2f)),
            Ball("BallIce", 500, new Color(0.6f, 0.9f, 1f)),
        };

        // PurchaseManager is added only after the prices above are recorded; the managers from
        // here on get at most an identifier field.
        Kit.Add<PurchaseManager>("PurchaseManager");
        AdmobManager ads = Kit.Add<AdmobManager>("AdmobManager");
        ads.bannerId = "banner-unit";
        ads.interstitialId = "interstitial-unit";
        Kit.Add<FirebaseManager>("FirebaseManager");
        Kit.Add<OneSignalManager>("OneSignalManager").AppId = "onesignal-app";
        Kit.Add<BackControlManager>("BackControlManager");
    }

    /// <summary>
    /// Makes one Sound per name at the same index, each with a new AudioClip named after it and the
    /// shared loop flag; an empty names array gives an empty result.
    /// </summary>
    static Sound[] Sounds(string[] names, bool loop)
    {
        Sound[] sounds = new Sound[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            sounds[i] = new Sound { name = names[i], clip = new AudioClip(names[i]), loop = loop };
        }
        return sounds;
    }

    static BallData Ball(string key, int price, Color light)
    {
        // The key names the model, the BallData and its sprite, and with "Desc" appended gives the
        // description key: "BallIce" yields "BallIceDesc", and both rows exist in translations.
        GameObject model = Host.Asset(() => Kit.AddObject(key));
        model.AddComponent<MeshRenderer>();
        return new BallData { name = key, desc = key + "Desc", render = new Sprite(key), ball = model, price = price, lightColor = light };
    }
}
