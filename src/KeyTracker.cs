/*
 * Swaps the missing-key display for the found-key display when FindKey is called.
 */
using UnityEngine;

public class KeyTracker : MonoBehaviour
{
    public GameObject missingkey;
    public GameObject foundKey;

    public void FindKey()
    {
        missingkey.SetActive(false);
        foundKey.SetActive(true);
    }
}
