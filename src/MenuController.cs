/*
 * Handles the in-game menu buttons: opening the menu popup, exiting through
 * playManager.promptExit, opening the invite panel and toggling background music. Music starts as
 * on, and the two music buttons are swapped to match its state.
 */
using UnityEngine;

public class MenuController : MonoBehaviour
{
    public PlayManager playManager;

    public GameObject popupMenu;
    public GameObject panelInvite;

    public GameObject button_musicOn;
    public GameObject button_musicOff;
    public GameObject button_invite;
    public GameObject button_home;

    public GameObject panelExitReserve;

    public PopupActor popup2;

    bool music_isOn;

    public void Start()
    {
        music_isOn = true;
        resetMusicIcon();
    }

    public void resetMusicIcon()
    {
        // The off button is visible while music plays, and the on button while it is stopped.
        button_musicOff.SetActive(music_isOn);
        button_musicOn.SetActive(!music_isOn);
    }

    public void openMenu()
    {
        popupMenu.SetActive(true);
        popupMenu.GetComponent<PopupEffAni>().On();
    }

    public void closeMenu()
    {
    }

    public void onExitPressed()
    {
        closeMenu();
        playManager.promptExit();
    }


    public void onInvitePressed()
    {
        closeMenu();
        // The panel is shown, its list is rebuilt, and then its open animation plays.
        panelInvite.SetActive(true);
        panelInvite.GetComponent<InviteFriendController>().MakeList();
        panelInvite.GetComponent<PopupEffAni>().On();
    }



    public void MusicOnOff(bool turnOn)
    {
        music_isOn = turnOn;

        if (music_isOn) BGMPlayer.player.startMusic();
            else BGMPlayer.player.stopMusic();

        resetMusicIcon();
    }
}
