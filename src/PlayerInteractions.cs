/*
 * Reacts to trigger contacts on the player by the other collider's tag. Collectibles are credited
 * through GameController and destroyed. Goals either win the game or play a closed-goal sound.
 * Waypoints can end a fall, blocks change colour, and obstacles make WaypointMovement die. Awake
 * keeps a single instance and destroys duplicates.
 */
using UnityEngine;

public class PlayerInteractions : MonoBehaviour
{
    public static PlayerInteractions instance;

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

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Collectible"))
        {
            Collectible collectible = other.gameObject.GetComponent<Collectible>();
            other.transform.parent = transform;

            // A collectible type with no case here is still destroyed below, with no credit given.
            switch (collectible.collectibleType)
            {
                case CollectibleType.Coin:
                    GameController.instance.CollectCoin(collectible.value);
                    break;
                case CollectibleType.Key:
                    GameController.instance.CollectKey();
                    other.GetComponent<Collectible>().PickKey();
                    break;
                case CollectibleType.Fruit:
                    GameController.instance.CollectFruit(collectible.fruitType);
                    break;
                case CollectibleType.Clock:
                    GameController.instance.CollectClock(collectible.value);
                    break;
                default:
                    break;
            }

            Destroy(other.gameObject);
        }

        if (other.gameObject.CompareTag("Goal"))
        {
            // A Goal-tagged object without a Goal component is treated the same as a closed goal.
            Goal goal = other.gameObject.GetComponent<Goal>();
            if (goal != null && goal.open)
                GameController.instance.WinGame();
            else
                AudioManager.instance.PlaySFX("ClosedGoal");
        }

        if (other.gameObject.CompareTag("Waypoint"))
        {
            // The fall ends only if the waypoint's up matches the reference frame's up. Unity's
            // Vector3 equality allows a tiny tolerance. The player is then snapped onto the
            // waypoint.
            if (WaypointMovement.instance.falling && WaypointMovement.instance.reference.transform.up == other.transform.up)
            {
                WaypointMovement.instance.falling = false;
                WaypointMovement.instance.transform.position = other.transform.position;
            }
        }

        if (other.gameObject.CompareTag("Block"))
        {
            ChangingGround block = other.GetComponent<ChangingGround>();
            if (block != null)
            {
                block.ChangeColor();
            }
        }

        if (other.gameObject.CompareTag("Obstacle"))
        {
            WaypointMovement.instance.Die();
        }
    }

    /// <summary>
    /// With the BoxCollider disabled, no further trigger events reach OnTriggerEnter.
    /// </summary>
    public void TurnOff()
    {
        GetComponent<BoxCollider>().enabled = false;
    }
}
