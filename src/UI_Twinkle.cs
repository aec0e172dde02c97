/*
 * Fades the Image's alpha down to 0 and back up to 1 in a loop, changing it by speed per second.
 * With speed 1 each half takes about a second, and the loop starts by fading out because toBright
 * starts false.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Twinkle : MonoBehaviour
{
    private Image image;
    private bool toBright;

    [Range(0.0f, 2.0f)]
    public float speed = 1.0f;

    void Start()
    {
        image = GetComponent<Image>();
    }

    void Update()
    {
        if (toBright)
        {
            image.color = new Color(image.color.r, image.color.g, image.color.b, image.color.a + Time.deltaTime * speed);
            if (image.color.a >= 1.0f)
            {
                toBright = false;
            }
        }
        else
        {
            image.color = new Color(image.color.r, image.color.g, image.color.b, image.color.a - Time.deltaTime * speed);
            if (image.color.a <= 0.0f)
            {
                toBright = true;
            }
        }
    }
}
