/*
 * Makes one shine effect blink at random spots. Whenever the effect is inactive, it waits a random
 * time, then moves the effect onto a randomly chosen child of shineEffPositions and turns it on.
 * Once the effect object goes inactive again, the next cycle starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class JackpotVisual : MonoBehaviour {
    public GameObject shineEffect;
    public GameObject shineEffPositions;
    public float waitingTimeMin;
    public float waitingTimeMax;
    bool waitingForNexttime;


    // Update is called once per frame
    void Update () {
        if (waitingForNexttime || shineEffect.activeInHierarchy) return;
        StartCoroutine(spawnEffect());
    }

    IEnumerator spawnEffect()
    {
        // Set before the first yield so that Update calls in later frames don't start extra
        // coroutines during the wait.
        waitingForNexttime = true;
        //랜덤으로 타이밍 정함
        float waitingTime = Random.Range(waitingTimeMin, waitingTimeMax) + 0.1f;

        yield return new WaitForSeconds(waitingTime);

        //어디서 반짝이게 할지 정함
        int nextPos = Random.Range(0, shineEffPositions.transform.childCount);
        shineEffect.transform.position = shineEffPositions.transform.GetChild(nextPos).position;
        shineEffect.SetActive(true);
        waitingForNexttime = false;
    }
}
