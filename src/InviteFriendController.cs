/*
 * Builds and drives the invite-friends panel. MakeList checks for an empty seat and asks dbComm
 * for the friend list. BuildList then fills the container with one item per friend who is not
 * already at the table. Each item calls sendInvite through a static reference set in BuildList,
 * and sendInvite makes sure the room serial is known before asking dbComm to send the invitation.
 * Failures, an empty list and a full room are all shown through the shared popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;
using CommOptions;

/// <summary>
/// 친구초대 패널 조절 및 컨넥션 객체.
/// 서버에 친구정보를 요청하고 그것을 받고, 그것을 가지고 UI 를 실제로 만든다.
/// 초대창이 뜰 때 마다 Make 함수가 호출되어, 리스트를 보여주게 됨.
/// </summary>
public class InviteFriendController : MonoBehaviour
{
    public DBComm dbComm;
    public PopupActor popup;
    public GameObject friendListObject;
    public GameObject listViewContainer;
    public PlayManager playManager;

    public void closePanel()
    {
        GetComponent<PopupEffAni>().Off(null);
    }

    public void MakeList()
    {
        // The room counts as full when no player slot has emptySeat set, and the friend request is
        // then skipped.
        int enableSeats = 0;
        foreach (var p in playManager.players)
        {
            if (p.emptySeat) enableSeats++;
        }
        if (enableSeats == 0)
        {
            onFail(Lang.Instance.getValue("RoomFull"));
            return;
        }

        dbComm.getFriendList(playManager.playerMeId, BuildList, onFail);
    }

    public void onFail()
    {
        popup.setTitle("Error");
        popup.setContent(Lang.Instance.getValue("NetworkError"));
        // The error popup's close callback deactivates the whole invite panel.
        popup.On(() => { gameObject.SetActive(false); }, null);
    }

    public void onFail(string msg)
    {
        popup.setTitle("Error");
        popup.setContent(msg);
        popup.On(() => { gameObject.SetActive(false); }, null);
    }

    public void BuildList(List<SingleUserInfo> userList)
    {
        // Items reach the controller through this static, so the latest controller to build a list
        // receives every invite.
        InviteFriendListItem.controller = this;

        if (userList.Count == 0)
        {
            popup.setTitle("Sorry !!");
            popup.setContent(Lang.Instance.getValue("NoFriends"));
            popup.On(null, null);
            // An empty list hides the panel right away, without waiting for the popup to close.
            gameObject.SetActive(false);
            return;
        }

        // Earlier items are removed before rebuilding so reopening the panel doesn't duplicate
        // entries.
        clearList();

        List<string> playingIdList = new List<string>();
        foreach (var p in playManager.players)
        {
            playingIdList.Add(p.playerId);
        }


        foreach (SingleUserInfo singleUserInfo in userList)
        {
            // Friends whose account id matches a seated player's id are skipped.
            if (playingIdList.Contains(singleUserInfo.accout_id)) continue;

            GameObject newItem = Instantiate(friendListObject);
            newItem.transform.SetParent(listViewContainer.transform);
            newItem.GetComponent<InviteFriendListItem>().Bind(singleUserInfo);
        }
    }

    public void clearList()
    {
        if (listViewContainer.transform.childCount > 0)
            for (int i = listViewContainer.transform.childCount - 1; i >= 0; i--)
            {
                Destroy(listViewContainer.transform.GetChild(i).gameObject);
            }

    }
    public void sendInvite(string accountId)
    {
        StartCoroutine(sendInviteJob(accountId));
    }

    IEnumerator sendInviteJob(string to)
    {
        // A missing or unconfirmed room serial is requested from the room server first.
        if (playManager.roomSerial == string.Empty || !playManager.roomSerialSafe)
        {
            playManager.roomComm.Send(LormeTec.PROTOCOL.GET_ROOM_UID);
        }

        // Suspends until roomSerialSafe becomes true, with no time limit.
        yield return new WaitUntil(() => playManager.roomSerialSafe);

        // Sends a tenth of the table's starting bet along with the room serial, the port and the
        // local player's name.
        dbComm.InviteRoom(playManager.playerMeId, to, playManager.roomSerial, ServerDefine.Port, playManager.tableBetStarting / 10, playManager.playerMe.playerName, InviteDone, onFail);
    }

    public void InviteDone()
    {
        popup.setTitle(Lang.Instance.getValue("Done"));
        popup.setContent(Lang.Instance.getValue("Success"));
        popup.On(null, null);
    }
}
