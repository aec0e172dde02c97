/*
 * Starts the UpdateManager check and hides the splash object.
 */
using UnityEngine;

public class UI_Splash : MonoBehaviour
{
    public UpdateManager updater;

    public void VersionCheck()
    {
        updater.Init();
        gameObject.SetActive(false);
    }

}
