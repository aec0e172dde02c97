/*
 * Spins the object about z by speed degrees per frame, e.g. 0.1 at 60 fps gives 6 degrees a
 * second.
 */
using UnityEngine;

public class UI_Rotate : MonoBehaviour
{
    RectTransform rect;

    [Range(0.0f, 1.0f)]
    public float speed = 0.1f;

    void Start()
    {
        rect = GetComponent<RectTransform>();
    }

    void Update()
    {
        rect.Rotate(0.0f, 0.0f, speed);    
    }
}
