using UnityEngine;

public class ChangingGround : MonoBehaviour
{
    public Material activeColor;
    public MeshRenderer rend;
    public bool changed;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void ChangeColor()
    {
        // Stepping on an already coloured tile kills the ball instead of counting again.
        if(!changed)
        {
            changed = true;
            rend.material = activeColor;
            GameController.instance.CheckColoredTiles();
        }
        else
        {
            WaypointMovement.instance.Die();
        }
    }
}
