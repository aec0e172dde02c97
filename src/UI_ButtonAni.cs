/*
 * On each click, eases the object's scale from AniSize back down to 1 over AniTime.
 */
using UnityEngine;
using System.Collections;

public class UI_ButtonAni : MonoBehaviour
{

    float timer;
    public float AniTime = 0.5f;
    public Helper.EASING AniEasing = Helper.EASING.ELASTICOUT;
    public float AniSize = 1.1f;

    void Start()
    {

    }

    void Update()
    {

    }

    public void OnClick()
    {
        StopAllCoroutines();
        StartCoroutine(buttonAniJob());
    }

    IEnumerator buttonAniJob()
    {
        timer = 0.0f;

        while (timer < AniTime)
        {
            timer += Time.deltaTime;

            if (timer >= AniTime) timer = AniTime;

            // The change is 1 - AniSize, so with AniSize 1.1 the scale runs from 1.1 to 1.0. A new
            // click stops the running loop and starts over.
            float value = Helper.Easer.getCurrent(AniEasing, timer, AniSize, 1.0f - AniSize, AniTime);
            transform.localScale = new Vector3(value, value, 1.0f);

            yield return new WaitForEndOfFrame();
        }
    }

    void OnDisable()
    {
        timer = AniTime;
    }

}
