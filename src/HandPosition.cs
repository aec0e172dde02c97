/*
 * Looks up three child transforms named handPos1 to handPos3 in Start and returns one by index.
 */
using UnityEngine;

public class HandPosition : MonoBehaviour
{
    private Transform[] handPos;

    private void Start()
    {
        handPos = new Transform[3];
        handPos[0] = transform.FindChild("handPos1");
        handPos[1] = transform.FindChild("handPos2");
        handPos[2] = transform.FindChild("handPos3");
    }

    /// <summary>
    /// Valid indices are 0 to 2. Calling this before Start has run finds the array still null.
    /// </summary>
    public Transform get(int idx)
    {
        return handPos[idx];
    }

}
