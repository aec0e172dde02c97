/*
 * Switches win and lose markers under this object and a WinEffect object beside it, found by name
 * in Start. Until Start runs the fields stay null, and the null checks make calls made before then
 * do nothing.
 */
using UnityEngine;

public class WinnerView : MonoBehaviour {

    GameObject WinEffect;
    GameObject Win;
    GameObject Lose;

    // Use this for initialization
    void Start () {
        // WinEffect is looked up under the parent, while Win and Lose are children of this object.
        WinEffect = transform.parent.Find("WinEffect").gameObject;
        Win = this.transform.Find("Win").gameObject;
        Lose = this.transform.Find("Lose").gameObject;

    }

    public void OnWinEffect(bool win)
    {
        // A win shows Win and WinEffect and hides Lose, and a loss does the opposite.
        if ( Lose != null ) { Lose.SetActive(!win); }
        if ( Win != null ) { Win.SetActive(win); }
        if ( WinEffect != null ) { WinEffect.SetActive(win); }
    }

    public void OffEffect()
    {
        if ( Lose != null ) { Lose.SetActive(false); }
        if ( Win != null ) { Win.SetActive(false); }
        if ( WinEffect != null ) { WinEffect.SetActive(false); }
    }

}
