/*
 * Shows a queue of notices one at a time, always the front entry. Bind stores the list and calls
 * startShow, which loads the front notice's image, or closes the popup once the list is empty. The
 * close button removes the front entry and shows the next one. The link button opens the front
 * entry's URL, and the skip toggle records or clears a PlayerPrefs key for that notice. Every
 * handler reads notices[0], so Bind must run before any button is used.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Collections.Generic;

// 공지사항 팝업.
public class Popup_Notice : MonoBehaviour
{

    public Image noticeImage;
    public GameObject loadingText;
    public Toggle noticeSkipButton;
    /// <summary>
    /// Holds the caller's list itself, not a copy, so RemoveAt here also shrinks the list the
    /// caller passed in.
    /// </summary>
    List<noticeInfo> notices;

    void Close()
    {
        UIManager.Instance.OffPopup(gameObject);
    }

    // X버튼 클릭.
    public void OnClickClose()
    {
        GameObject se = GameObject.Find("SEPlayer");
        if (se != null)
        {
            se.GetComponent<SEPlayer>().play(1);
        }

        if (notices.Count > 0)
        {
            notices.RemoveAt(0);            
            startShow();
        }
        else
        {
            Close();
        }
    }

    // 링크버튼 클릭.
    public void OnClickLink()
    {
        if (notices.Count > 0 &&  !string.IsNullOrEmpty(notices[0].link_url))
        {
            Application.OpenURL(notices[0].link_url);
        }
    }

    public void OnDontShowClick(bool dontshow)
    {
        string key = "NoticeSkip" + notices[0].index;
        if (dontshow == true)
        {
            // The value stored is today's date as a day count, under a key such as NoticeSkip
            // followed by the notice index.
            PlayerPrefs.SetInt(key, (int)(DateTime.Today.Ticks / TimeSpan.TicksPerDay));
            PlayerPrefs.Save();
        }
        else
        {
            PlayerPrefs.DeleteKey(key);
            PlayerPrefs.Save();
        }
    }

    public void Bind(List<noticeInfo> list)
    {
        notices = list;
        startShow();
    }

    public void startShow()
    {
        if (notices.Count > 0)
        {
            noticeInfo noti = notices[0];
            loadingText.SetActive(true);

            noticeSkipButton.isOn = false;

            // 공지사항 이미지 받아오기.
            ImageManager.Instance.GetImageOfURL(noti.image_url, delegate (Sprite sprite)
            {
                // Stops here if this popup's Image was destroyed before the download finished.
                if (noticeImage == null) return;
                noticeImage.sprite = sprite;
                noticeImage.color = Color.white;
                loadingText.SetActive(false);
            });
        }
        else
        {
            Close();
        }
    }


}
