/*
 * Plays one emoticon. It pops the image in with an elastic scale, cycles its sprite frames for
 * animationDuration seconds, then shrinks the image and destroys its own GameObject. The pop-in
 * runs alongside the frame loop, while the shrink starts only after the loop ends; endShow cuts
 * straight to the shrink. popupTime and animationDuration are static, so every instance shares
 * them.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;

public class EmotiControl : MonoBehaviour
{
    public static float popupTime = 0.5f;

    public static float animationDuration = 3.0f;
    
    public Image image;

    public Sprite[] sprites;

    public float loopDelay;

    public float frameDelay;

    public void startShow()
    {
        gameObject.SetActive(true);
        StartCoroutine(showingJob());
    }

    IEnumerator showingJob()
    {
        image.gameObject.SetActive(true);
        // sprites needs at least one entry, since index 0 is read here and frames wrap by its
        // length.
        image.sprite = sprites[0];
        FindObjectOfType<SEPlayer>().play(12);

        // Started without yielding so the scale-in runs in parallel with the frame animation.
        StartCoroutine(PopupJob());
        yield return AniJob();

        yield return EndJob();
    }

    IEnumerator PopupJob()
    {
        float timer = 0.0f;

        while (timer < popupTime)
        {

            float value = Helper.Easer.ElasticOut(timer, 0.0f, 1.0f, popupTime);
            image.transform.localScale = new Vector2(value, value);
            yield return new WaitForEndOfFrame();

            timer += Time.deltaTime;
        }
    }

    IEnumerator AniJob()
    {
        float startTime = Time.time;
        
        int currentFrame = 0;
        int maxFrame = sprites.Length;

        // Time is checked only between frames, so the loop can overrun animationDuration by up to
        // one frameDelay plus loopDelay.
        while (Time.time - startTime < animationDuration)
        {
            yield return new WaitForSeconds(frameDelay);
            currentFrame = (currentFrame + 1) % maxFrame;
            image.sprite = sprites[currentFrame];

            // With four sprites the frames go 1, 2, 3, 0, and the loopDelay pause comes each time
            // the index wraps to 0.
            if (currentFrame == 0) yield return new WaitForSeconds(loopDelay);

        }
    }

    IEnumerator EndJob()
    {

        float timer = 0.0f;
        while (timer < popupTime)
        {
            float value = Helper.Easer.quintOut(timer, 1.0f, -1.0f, popupTime);
            image.transform.localScale = new Vector2(value, value);
            yield return new WaitForEndOfFrame();

            timer += Time.deltaTime;
        }


        image.gameObject.SetActive(false);

        Destroy(this.gameObject);
    }

    public void endShow()
    {
        // Stops the pop-in and the frame loop so they don't overwrite the shrinking scale or the
        // sprite.
        StopAllCoroutines();
        StartCoroutine(EndJob());
    }
}
