/*
 * Persistent localization table: GetText looks up the first entry with the given key and returns
 * its translation for the current language, which Start picks from the device language.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using System;

public class Dictionary : MonoBehaviour
{
    public static Dictionary instance;
    public Languages lang;
    public TranslationEntry[] entries;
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
        DontDestroyOnLoad(this);
    }
    /// <summary>
    /// The language is chosen in Start, so text requested earlier uses the lang value set in the
    /// inspector.
    /// </summary>
    private void Start()
    {
        GetSystemLanguage();
    }
    public string GetText(string key)
    {
        TranslationEntry translationEntry = Array.Find(entries, TranslationEntry => TranslationEntry.name == key);
        if (translationEntry == null)
        {
            // A missing key returns a readable message instead of null, so it shows up in the UI.
            return "No entry matches " + key + " key.";
        }
        // The enum's numeric value is the index passed on, so the order of the Languages values
        // decides which translation is returned.
        return translationEntry.GetTranslation((int)lang);
    }
    public void GetSystemLanguage()
    {
        if (Application.systemLanguage == SystemLanguage.Spanish)
        {
            lang = Languages.ES;
        }
        else if(Application.systemLanguage == SystemLanguage.Portuguese)
        {
            lang = Languages.PO;
        }
        else if(Application.systemLanguage == SystemLanguage.English)
        {
            lang = Languages.EN;
        }
        else if(Application.systemLanguage == SystemLanguage.Italian)
        {
            lang = Languages.IT;
        }
        else if (Application.systemLanguage == SystemLanguage.French)
        {
            lang = Languages.FR;
        }
        else
        {
            // Any other device language falls back to English.
            lang = Languages.EN;
        }
    }
}
