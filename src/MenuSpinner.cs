using UnityEngine;

/// <summary>
/// Spins the menu scene and shows the themed objects the player has reached.
/// </summary>
public class MenuSpinner : MonoBehaviour
{
    public float degreesToRotate;
    float rotationRatio;

    public GameObject viking;
    public GameObject greek;
    public GameObject japanese;
    public GameObject mayan;

    // Start is called before the first frame update
    void Start()
    {
        int level = GameData.instance.levelsPassed;

        // The thresholds 9, 19, 29 and 39 match the ten-level theme blocks: each is one below the
        // next theme's first level.
        if (level >= 9)
        {
            viking.SetActive(true);
        }

        if(level >= 19)
        {
            greek.SetActive(true);
        }

        if (level >= 29)
        {
            japanese.SetActive(true);
        }

        if(level >= 39)
        {
            mayan.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {
        rotationRatio = degreesToRotate * Time.deltaTime;
        transform.Rotate(rotationRatio * Vector3.up);
    }
}
