/*
 * Turns mouse or first-touch input into one-frame flags: tap on a press, and one of four
 * directions once the drag from the press point exceeds 125 pixels. All flags are cleared at the
 * start of each Update, so readers must check them in the same frame they are set. Mouse and touch
 * write the same startTouch, and the touch checks run second.
 */
using UnityEngine;

public class Swipe : MonoBehaviour
{
    public bool tap, swipeRight, swipeUp, swipeLeft, swipeDown, isDraging = false;
    public Vector2 startTouch, swipeDelta;

    private void Update()
    {
        //Reseteamos los swipe  
        tap = swipeRight = swipeLeft = swipeUp = swipeDown = false;

        //Empezando
        if (Input.GetMouseButtonDown(0))
        {
            tap = true;
            isDraging = true;
            startTouch = Input.mousePosition;
        }
        //Levantando el click
        else if (Input.GetMouseButtonUp(0))
        {
            isDraging = false;
            Reset();
        }

        // Only the first touch is read, and it can override a mouse press handled above in the
        // same frame.
        if (Input.touches.Length > 0)
        {
            if (Input.touches[0].phase == TouchPhase.Began)
            {
                tap = true;
                isDraging = true;
                startTouch = Input.touches[0].position;
            }
            else if (Input.touches[0].phase == TouchPhase.Ended || Input.touches[0].phase == TouchPhase.Canceled)
            {
                isDraging = false;
                Reset();
            }
        }

        //Calcular el vector de movimiento
        swipeDelta = Vector2.zero;
        // While dragging, touch takes priority; the mouse is used only while its button is held.
        if (isDraging)
        {
            if (Input.touches.Length > 0)
            {
                swipeDelta = Input.touches[0].position - startTouch;
            }
            else if (Input.GetMouseButton(0))
            {
                swipeDelta = (Vector2)Input.mousePosition - startTouch;
            }
        }

        //si pasamos el pixel necesario
        if (swipeDelta.magnitude > 125)
        {
            // The larger axis decides the direction. For example, a delta of (−200, 90) has a
            // length of about 219, and |x| > |y| with x < 0, so it gives a left swipe.
            float x = swipeDelta.x;
            float y = swipeDelta.y;
            float ax = Mathf.Abs(x);
            float ay = Mathf.Abs(y);
            if (ax > ay)
            {
                if (x < 0)
                {
                    //swi left
                    swipeLeft = true;
                }
                else
                {
                    //swi right
                    swipeRight = true;
                }
            }
            else
            {
                if (y < 0)
                {
                    //swi down
                    swipeDown = true;
                }
                else
                {
                    //swi up
                    swipeUp = true;
                }
            }
            // One swipe a gesture: the drag starts again from the next press.
            Reset();
        }

    }

    /// <summary>
    /// Clears the drag and zeroes both vectors; swipeDelta stays zero until the next press.
    /// </summary>
    public void Reset()
    {
        isDraging = false;
        startTouch = swipeDelta = Vector2.zero;
    }
}
