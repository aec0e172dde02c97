/*
 * Pops the object in with an elastic scale from 0 to 1 over two seconds while Update spins it 90
 * degrees per second around Z. Both start on enabling and run until endEffect clears the shared
 * working flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EffectBackLight : MonoBehaviour {
    bool working;
    // Update is called once per frame
    private void Update () {
        if(working == true)
        transform.Rotate(0, 0, 90 * Time.deltaTime);
	}

    private void OnEnable() {
        startEffect();
    }

    public void startEffect()
    {
        StartCoroutine(EffectAppearJob());
    }
    IEnumerator EffectAppearJob()
    {
        working = true;
        float timer = 0;
        float timeToGo = 2f;
        while (working)
        {
            timer += Time.deltaTime;
            // Clamping holds the scale at ElasticOut's end value of exactly 1 while the loop keeps
            // running until endEffect.
            if (timer >= timeToGo)
                timer = timeToGo;
            float scale = Helper.Easer.ElasticOut(timer, 0, 1, timeToGo);
            gameObject.transform.localScale = new Vector3(scale, scale, 1);
            yield return new WaitForEndOfFrame();
        }
    }

    public void endEffect()
    {
        working = false;
    }
}
