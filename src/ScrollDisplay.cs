/*
 * Moves content left at a steady speed and wraps it back to the right edge, making a looping
 * scrolling display.
 */
using UnityEngine;

public class ScrollDisplay : MonoBehaviour
{
    public GameObject content;

    public float width;
    public float speed;
    
    void Update () {
        content.transform.Translate(-speed * Time.deltaTime, 0.0f, 0.0f);
        Vector2 ScrollPosition = content.transform.position;
        // With width 10, content moves left until its x reaches -10 and then jumps to 10.
        if( ScrollPosition.x <= -width ) {
            ScrollPosition.x = width;
            content.transform.position = ScrollPosition;
        }
    }
}
