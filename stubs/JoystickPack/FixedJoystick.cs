// Stand-in for the Joystick Pack's FixedJoystick: reads a drag of the pointer.
using UnityEngine;

public class FixedJoystick : MonoBehaviour
{
    public bool canDrag = true;
    public float handleRange = 100f;

    private Vector3 input;
    private Vector3 start;

    public float Horizontal { get { return input.x; } }
    public float Vertical { get { return input.y; } }

    void Update()
    {
        // Any press anywhere counts here; the package reads drags on its image only.
        if (Input.GetMouseButtonDown(0))
        {
            start = Input.mousePosition;
        }
        if (Input.GetMouseButton(0))
        {
            input = Vector3.ClampMagnitude((Input.mousePosition - start) / handleRange, 1f);
        }
        else
        {
            input = Vector3.zero;
        }
        if (Input.GetMouseButtonUp(0))
        {
            input = Vector3.zero;
            canDrag = true;
        }
    }
}
