/*
 * Builds the shop list with one BallUI prefab per entry in BallCollection.balls, placed under
 * holder. Each entry is kept in UIs so Clear can destroy it, and ResetShop rebuilds the list from
 * the collection.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopController : MonoBehaviour
{
    public static ShopController instance;

    List<BallUI> UIs;
    public Transform holder;
    public GameObject UIPrefab;
    public ScrollRect scroll;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this.gameObject);
            return;
        }
    }

    void Start()
    {
        // The list is created here, before Init fills it; Clear and ResetShop use it afterwards.
        UIs = new List<BallUI>();
        Init();
    }

    public void Init()
    {
        for (int i = 0; i < BallCollection.instance.balls.Length; i++)
        {
            GameObject ballObj = Instantiate(UIPrefab, holder);
            BallUI ball = ballObj.GetComponent<BallUI>();
            ball.Init(BallCollection.instance.balls[i]);
            UIs.Add(ball);

            // A normalized vertical position of 1 scrolls the view to the top.
            scroll.verticalNormalizedPosition = 1;
        }
    }

    public void Clear()
    {
        for (int i = 0; i < UIs.Count; i++)
        {
            Destroy(UIs[i].gameObject);
        }

        // Destroy takes effect at the end of the frame, so after ResetShop the old entries stay
        // under holder until then, alongside the new ones.
        UIs.Clear();
    }

    public void ResetShop()
    {
        Clear();
        Init();
    }
}
