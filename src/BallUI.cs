/*
 * Drives one shop card: Init fills the localized title, description and image and shows either the
 * price or the equip button, and the buy and equip buttons forward the card's id to
 * BallCollection.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class BallUI : MonoBehaviour
{
    public BallData data;
    public Image splash;
    public TextMeshProUGUI title, desc, price;
    public GameObject buyButton, equipButton;
    // Start is called before the first frame update
    void Start()
    {
        
    }
    public void Init(BallData _data)
    {
        // BallData is a class, so data is the catalogue's own entry and sees unlocked once
        // BallCollection.UnlockBall sets it.
        data = _data;
        title.SetText(Dictionary.instance.GetText(_data.name));
        desc.SetText(Dictionary.instance.GetText(_data.desc));
        splash.sprite = _data.render;
        if(_data.unlocked)
        {
            price.gameObject.SetActive(false);
            buyButton.SetActive(false);
            equipButton.SetActive(true);
        }
        else
        {
            // E.g. price 150 shows "150 " followed by the localized Coin text.
            price.SetText(_data.price.ToString() + " " + Dictionary.instance.GetText("Coin"));
        }
    }
    public void UnlockBall()
    {
        // The UI switches to equip only when the coin check unlocked the ball.
        BallCollection.instance.UnlockBall(data.id);
        if (data.unlocked)
        {
            price.gameObject.SetActive(false);
            buyButton.SetActive(false);
            equipButton.SetActive(true);
        }
    }
    public void EquipBall()
    {
        BallCollection.instance.EquipBall(data.id);
    }
}
