/*
 * Shows one friend in the invite list and forwards an invite for that friend to the controller set
 * in InviteFriendController.BuildList.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using CommOptions;

public class InviteFriendListItem : MonoBehaviour
{
    public static InviteFriendController controller;

    SingleUserInfo myInfo;

    public Image picture;
    public Text userName;
    public Button inviteButton;

    public void Bind(SingleUserInfo info)
    {
        // Scale and position are reset after the item has been parented into the list.
        transform.localScale = Vector2.one;
        transform.localPosition = Vector2.one;
        inviteButton.interactable = true;
        myInfo = info;

        ImageManager.Instance.GetImageOfURL(info.picture, delegate(Sprite spr)
        {
            // The image loads asynchronously, so the image may be gone by the time the callback
            // runs; a null sprite keeps the current picture.
            if (picture == null) return;
            if (spr != null) picture.sprite = spr;
        });

        userName.text = info.userName;
    }

    public void onInviteButton()
    {
        // Disabled first so each item sends at most one invite until Bind runs again.
        inviteButton.interactable = false;
        controller.sendInvite(myInfo.accout_id);
    }
}
