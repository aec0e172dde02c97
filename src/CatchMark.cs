/*
 * Shows or hides a catch marker: Show restarts the Animation if it is already playing, and
 * otherwise just activates the object.
 */
using UnityEngine;

public class CatchMark : MonoBehaviour {

    public void Show()
    {
        Animation anim = this.GetComponent<Animation>();

        if (anim.isPlaying)
        {
            anim.Rewind();
            anim.Play();
        }
        else
        {
            this.gameObject.SetActive(true);
        }
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }
}
