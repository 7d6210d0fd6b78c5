/*
 * One named key with its text in each language. GetTranslation indexes the array by language
 * number, so an index outside the array throws.
 */
using UnityEngine;

[System.Serializable]
public class TranslationEntry
{
    public string name;

    public string[] translations;

    public string GetTranslation(int language)
    {
        return translations[language];
    }
}
