/*
 * Writes the stored time as a last-packet-interval line to the on-screen debug log when one
 * exists, then resets the time to zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class BugFinder : MonoBehaviour {

    float time;
    public Text textView;
    // Update is called once per frame
    private void Update () {
    }

    public void refreshTime()
    {
        if (debugview.view != null)
        {
            debugview.view.put("****** 마지막 패킷 간격 " + time);
        }
        time = 0;
    }
}
