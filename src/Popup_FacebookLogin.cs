/*
 * Asks whether to sign in with Facebook. On yes, it either reloads the profile of an existing
 * Facebook session or starts a new login. Both paths copy the returned profile into USER.MyInfo
 * and then call ReqGetUserInfoFacebook. OpenInputEmail and OpenInputName reveal the sub-popups for
 * collecting a missing e-mail address or name.
 */
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;

public class Popup_FacebookLogin : MonoBehaviour
{
    public GameObject p_FacebookEmail;
    public GameObject p_FacebookName;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void Close()
    {
        // Hides by deactivating itself rather than through UIManager.OffPopup.
        gameObject.SetActive(false);
    }

    public void OnClickClose()
    {
        GameObject soundSource = GameObject.Find("SEPlayer");
        if (soundSource != null)
        {
            SEPlayer SE = soundSource.GetComponent<SEPlayer>();
            SE.play(1);
        }
        Close();
    }

    public void OnClickYes()
    {
        GameObject soundSource = GameObject.Find("SEPlayer");
        if (soundSource != null)
        {
            SEPlayer SE = soundSource.GetComponent<SEPlayer>();
            SE.play(1);
        }
        FacebookLogin();
    }
    // 정보체크
    void OnInitializedFacebook(bool loggedIn, USER.UserInfo me)
    {
        // USER.MyInfo is changed only when the login succeeded and a profile came back; otherwise
        // it keeps its previous values.
        if (loggedIn && me != null)
        {
            Debug.Log("FacebookManager.Login");

            USER.MyInfo.name = me.name;
            USER.MyInfo.facebookId = me.facebookId;
            USER.MyInfo.portraitURL = me.portraitURL;
            USER.MyInfo.email = me.email;

            Debug.Log("FB Name : " + me.name);
            Debug.Log("FB ID : " + me.facebookId);
            Debug.Log("FB portraitURL : " + me.portraitURL);
            Debug.Log("FB email : " + me.email);

            Debug.Log("FacebookManager.Login End");

        }
    }

    void FacebookLogin()
    {

        // An existing session skips the login prompt and only fetches the profile.
        if (FB.IsLoggedIn)
        {
            Debug.Log("Existing User Load");
            FacebookManager.SetUserInfo(delegate (bool IsLoggedIn, USER.UserInfo me)
            {
                OnInitializedFacebook(IsLoggedIn, me);
                // Runs after OnInitializedFacebook whether or not the login succeeded.
                ProcessManager.Instance.ReqGetUserInfoFacebook();
            });
        }
        else
        {
            Debug.Log("Frist Facebook Login");
            FacebookManager.Login(delegate (bool IsLoggedIn, USER.UserInfo me)
            {
                OnInitializedFacebook(IsLoggedIn, me);
                ProcessManager.Instance.ReqGetUserInfoFacebook();
            });
        }
    }

    public void OnClickNo()
    {
        GameObject soundSource = GameObject.Find("SEPlayer");
        if (soundSource != null)
        {
            SEPlayer SE = soundSource.GetComponent<SEPlayer>();
            SE.play(1);
        }
        Close();
    }
    public void OpenInputEmail()
    {
        p_FacebookEmail.SetActive(true);
    }

    public void OpenInputName()
    {
        p_FacebookName.SetActive(true);
    }
}
