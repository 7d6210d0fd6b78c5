using UnityEngine;

public class ToggleController : MonoBehaviour
{
    public GameObject onObject;
    public GameObject offObject;

    /// <summary>
    /// Exactly one of the two objects is active afterwards.
    /// </summary>
    public void SetInitialState(bool on)
    {
        onObject.SetActive(on);
        offObject.SetActive(!on);
    }
}
