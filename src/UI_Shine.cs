/*
 * Repeatedly waits a random time, moves shineEffect to a random child of shineEffPositions and
 * activates it. The next cycle begins only once the effect has become inactive again.
 */
using UnityEngine;
using System.Collections;

public class UI_Shine : MonoBehaviour
{
    public GameObject shineEffect;
    public GameObject shineEffPositions;

    public float waitingTimeMin;
    public float waitingTimeMax;
    private bool waitingForNexttime;

    void OnEnable()
    {
        // Deactivating the object stops a coroutine mid-wait and leaves the flag true; resetting
        // it here lets the cycle start again.
        waitingForNexttime = false;
    }

    void Update()
    {
        if (waitingForNexttime || shineEffect.activeInHierarchy)
            return;

        StartCoroutine(spawnEffect());
    }

    IEnumerator spawnEffect()
    {
        waitingForNexttime = true;

        float waitingTime = Random.Range(waitingTimeMin, waitingTimeMax) + 0.1f;
        yield return new WaitForSeconds(waitingTime);

        int nextPos = Random.Range(0, shineEffPositions.transform.childCount);
        shineEffect.transform.position = shineEffPositions.transform.GetChild(nextPos).position;
        shineEffect.SetActive(true);

        waitingForNexttime = false;
    }
}
