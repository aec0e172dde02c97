/*
 * Runs one shine flash for timeLength seconds. It rotates toward rotationAmount, grows to a random
 * peak scale and shrinks back, then deactivates itself; OnEnable resets it for each reuse.
 */
using UnityEngine;
using Helper;

public class eff_shine : MonoBehaviour {
    Vector2 myPos;

    public float timeLength;
    public float rotationAmount;

    public float scaleAmountMin;
    public float scaleAmountMax;
    float timeCounter;

    float rotation;
    float scale;
    float scaleAmount;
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
        if(timeCounter >= timeLength)
        {
            timeCounter = timeLength;
            gameObject.SetActive(false);
            return;
        }

        rotation = Easer.linear(timeCounter, 0, rotationAmount, timeLength);

        // Lerp runs from 0 to twice the peak over the lifetime, and PingPong folds it back down.
        // For example, with a peak of 1.5, halfway gives 1.5, three quarters gives 0.75, and the
        // end is near 0.
        float scalePingPong = Mathf.Lerp(0, scaleAmount * 2, timeCounter / timeLength);
        scale = Mathf.PingPong(scalePingPong, scaleAmount);

        gameObject.transform.localEulerAngles = new Vector3(0, 0, rotation);
        gameObject.transform.localScale = new Vector3(scale, scale, 1);
    }
}
