/*
 * Plays a short sparkle each time the object is enabled. Over timeLength it rotates, grows and
 * shrinks to a random peak scale, and then deactivates itself.
 */
using UnityEngine;

public class UI_ShineEffect : MonoBehaviour
{
    Vector2 myPos;

    public float timeLength;
    public float rotationAmount;
    public float scaleAmountMin;
    public float scaleAmountMax;

    private float timeCounter;
    private float rotation;
    private float scale;
    private float scaleAmount;

    void OnEnable()
    {
        timeCounter = 0f;
        rotation = 0f;
        scale = 0f;

        scaleAmount = Random.Range(scaleAmountMin, scaleAmountMax);
    }

    void Update()
    {
        timeCounter += Time.deltaTime;

        if (timeCounter >= timeLength)
        {
            timeCounter = timeLength;
            gameObject.SetActive(false);
            return;
        }

        rotation = Helper.Easer.linear(timeCounter, 0f, rotationAmount, timeLength);

        float scalePingPong = Mathf.Lerp(0f, scaleAmount * 2f, timeCounter / timeLength);
        // scalePingPong runs from 0 to twice scaleAmount and PingPong folds it back. For example, with
        // scaleAmount 1.5 the scale is 1.5 at half time and 0.75 at three quarters.
        scale = Mathf.PingPong(scalePingPong, scaleAmount);
        
        transform.localEulerAngles = new Vector3(0f, 0f, rotation);
        transform.localScale = new Vector3(scale, scale, 1f);
    }
}
