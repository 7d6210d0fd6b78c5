using UnityEngine;
using UnityEngine.UI;

public class ButtonAudio : MonoBehaviour
{
    public string audioName;
    // Start is called before the first frame update
    void Start()
    {
        // Works only on objects that have a Button; otherwise it attaches nothing.
        Button button = GetComponent<Button>();
        if(button != null)
        {
            button.onClick.AddListener(PlayAudio);
        }
        
    }
    public void PlayAudio()
    {
        AudioManager.instance.PlaySFX(audioName);
    }
}
