/*
 * Opens the goal by setting open and swapping particleMala for particle; Start opens it at once
 * when GameController's keyHolder has no children.
 */
using UnityEngine;

public class Goal : MonoBehaviour
{
    public bool open;
    public GameObject particleMala;
    public GameObject particle;

    // Start is called before the first frame update
    void Start()
    {
        if (GameController.instance.keyHolder.childCount == 0)
        {
            Open();
        }
    }

    public void Open()
    {
        open = true;
        particleMala.SetActive(false);
        particle.SetActive(true);
    }
}
