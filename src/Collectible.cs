/*
 * Makes a pickup spin and bob in place, and links key pickups to a HUD entry. Start creates a
 * tracker for keys, then ChooseAxes sets the bob and spin axes from the orientation and pickup
 * type. Each frame, Update spins the object around those axes and moves it back and forth along
 * them. PickKey passes a pickup on to the tracker.
 */
using UnityEngine;

public class Collectible : MonoBehaviour
{
    [Header("Info")]
    public CollectibleType collectibleType;
    public FruitType fruitType;

    [Header("Position")]
    public Orientation orientation;
    private Vector3 upVector;
    private Vector3 downVector;

    public float degreesToRotate;
    private float rotationRatio;
    private Vector3 rotationVector;


    [Header("Wobbling animation")]
    public float wobblingSpeed;
    public float timeFloating;
    private float floatingCountdown;
    public bool goingUp;

    [Header("Key")]
    public GameObject UIPrefab;
    public KeyTracker tracker;
    public int value = 1;

    // Start is called before the first frame update
    void Start()
    {
        if (collectibleType == CollectibleType.Key)
        {
            // The HUD entry is parented under the game controller's key UI container, so each key
            // in the scene adds one entry there.
            GameObject UIHUD = Instantiate(UIPrefab, GameController.instance.keyUI);
            tracker = UIHUD.GetComponent<KeyTracker>();
        }
        
        // Must run before the first Update, because Rotate and Wobble read the vectors it sets.
        ChooseAxes();  
    }

    // Chooses Up and Down vector based on Orientation
    public void ChooseAxes()
    {
        // An orientation not matched by any case leaves all three vectors at zero, so the object
        // neither spins nor bobs.
        switch (orientation)
        {
            case Orientation.Up :
            {
                upVector = Vector3.up;
                downVector = Vector3.down;

                // Keys and clocks spin about a different axis from other pickups, and that axis
                // also changes with the orientation.
                if (collectibleType != CollectibleType.Key && collectibleType != CollectibleType.Clock)
                {
                    rotationVector = Vector3.right;
                }
                else
                {
                    rotationVector = Vector3.up;
                }
                break;
            }

            case Orientation.Right :
            {
                upVector = Vector3.right;
                downVector = Vector3.left;

                if (collectibleType == CollectibleType.Key || collectibleType == CollectibleType.Clock)
                {
                    rotationVector = Vector3.forward;
                }
                else
                {
                    rotationVector = Vector3.right;
                }
                break;
            }

            case Orientation.Forward :
            {
                upVector = Vector3.forward;
                downVector = Vector3.back;

                if (collectibleType == CollectibleType.Key || collectibleType == CollectibleType.Clock)
                {
                    rotationVector = Vector3.up;
                }
                else
                {
                    rotationVector = Vector3.forward;
                }
                break;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        Rotate();
        Wobble();
    }

    public void Rotate()
    {
        // degreesToRotate is per second, so the spin speed does not depend on the frame rate.
        rotationRatio = degreesToRotate * Time.deltaTime;
        // The vector is read as Euler angles in the object's local space, for example 90 degrees
        // per second at 60 fps turns about 1.5 degrees a frame.
        transform.Rotate(rotationRatio * rotationVector);
    }

    public void Wobble()
    {
        // The bob reaches wobblingSpeed times timeFloating, for example 0.5 times 2 gives 1 unit,
        // moving the local position, so it is relative to the parent.
        if (goingUp)
        {
            if (floatingCountdown < timeFloating)
            {
                floatingCountdown += Time.deltaTime;
                transform.localPosition += upVector * wobblingSpeed * Time.deltaTime;
            }
            else
            {
                // On the frame the direction flips the object does not move, and any extra time
                // past timeFloating is dropped rather than carried over.
                floatingCountdown = 0;
                goingUp = false;
            }
        }
        else
        {
            if (floatingCountdown < timeFloating)
            {
                floatingCountdown += Time.deltaTime;
                transform.localPosition += downVector * wobblingSpeed * Time.deltaTime;
            }
            else
            {
                floatingCountdown = 0;
                goingUp = true;
            }
        }
    }

    public void PickKey()
    {
        // The tracker is only set in Start for keys, unless assigned in the inspector, so for
        // other pickups this usually does nothing.
        if (tracker != null)
        {
            tracker.FindKey();
        }
    }
}
