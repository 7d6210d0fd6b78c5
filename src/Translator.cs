/*
 * On Start, sets this object's TextMeshProUGUI text to the Dictionary entry for key. A key set in
 * another object's Awake, as TutorialManager does, is read here.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Translator : MonoBehaviour
{
    public string key;

    void Start()
    {
        GetComponent<TextMeshProUGUI>().SetText(Dictionary.instance.GetText(key));
    }

    void Update()
    {

    }
}
