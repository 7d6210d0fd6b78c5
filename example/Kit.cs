using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Small builders the scenes share: plain objects, texts, panels, images and buttons wired to a script's public
/// method, as a scene's click events are.
/// </summary>
public static class Kit
{
    /// <summary>The shared material that the menu and the game fade.</summary>
    public static readonly Material disappearingMaterial = new Material("Disappearing");

    public static GameObject AddObject(string name, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    public static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component
    {
        return AddObject(name, parent, active).AddComponent<T>();
    }

    public static TextMeshProUGUI AddText(string name, Transform parent, string text = "", bool active = true)
    {
        TextMeshProUGUI t = Add<TextMeshProUGUI>(name, parent, active);
        t.text = text;
        return t;
    }

    /// <summary>A text whose value the Translator sets from the Dictionary.</summary>
    public static TextMeshProUGUI AddTranslated(string name, Transform parent, string key)
    {
        TextMeshProUGUI t = AddText(name, parent);
        t.gameObject.AddComponent<Translator>().key = key;
        return t;
    }

    public static CanvasGroup AddPanel(string name, Transform parent, bool active = false, float alpha = 0f)
    {
        CanvasGroup cg = Add<CanvasGroup>(name, parent, active);
        cg.alpha = alpha;
        return cg;
    }

    public static Image AddImage(string name, Transform parent, bool active = true)
    {
        return Add<Image>(name, parent, active);
    }

    /// <summary>The scene's ScreenFader with its black image.</summary>
    public static ScreenFader AddFader(Transform canvas)
    {
        ScreenFader fader = Add<ScreenFader>("ScreenFader", canvas);
        fader.fadeTime = 0.5f;
        fader.blackImage = AddImage("Black", canvas, false);
        return fader;
    }

    /// <summary>A button with the click sound, wired to onClick.</summary>
    public static Button AddButton(string name, Transform parent, UnityAction onClick, bool active = true)
    {
        Button b = Add<Button>(name, parent, active);
        b.gameObject.AddComponent<ButtonAudio>().audioName = "Click";
        b.onClick.AddListener(onClick);
        return b;
    }

    public static AnimationCurve Linear()
    {
        return AnimationCurve.Linear(0f, 0f, 1f, 1f);
    }
}
