/*
 * Spawns the chosen emoticon prefab under this transform at its local origin with initialScale and
 * starts its playback. Numbers outside the array are ignored, and each prefab needs an
 * EmotiControl.
 */
using UnityEngine;

public class EmoticonView : MonoBehaviour
{
    public GameObject[] emoticons;

    public Vector2 initialScale;

    public void Show(int emoticonNumber)
    {
        if (emoticonNumber < 0 || emoticonNumber >= emoticons.Length) return;

        GameObject go = Instantiate(emoticons[emoticonNumber]);
        go.transform.SetParent(transform);
        go.transform.localScale = initialScale;
        go.transform.localPosition = Vector2.zero;

        go.GetComponent<EmotiControl>().startShow();
    }
}
