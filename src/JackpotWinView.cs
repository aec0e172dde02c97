/*
 * Plays the jackpot win presentation. setValues fills in the winner and resets the amount text,
 * and startShow triggers the "Go" animation. phaseShowMoney counts the prize up, restarts jackpot
 * polling, and later calls the done callback and hides the view. setValues must run before
 * phaseShowMoney so that winMoney is set.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class JackpotWinView : MonoBehaviour
{
    public JackpotValueUpdater jackpotValueUpdater;

    public Image winnerProfile;
    public Text winnerName;
    public Text winMoneyText;

    long winMoney;

    Animator animator;

    UnityEngine.Events.UnityAction onDoneCallback;

    /// <param name="winner_Name">닉네임</param>
    /// <param name="winner_Profile">사진</param>
    /// <param name="win_Money">표시할 상금</param>
    public void setValues(string winner_Name, Sprite winner_Profile, long win_Money)
    {
        winnerName.text = winner_Name;
        winnerProfile.sprite = winner_Profile;
        winMoneyText.text = "0";
        winMoney = win_Money;
    }

    public void startShow(UnityEngine.Events.UnityAction onDone)
    {
        onDoneCallback = onDone;
         animator = GetComponent<Animator>();
        this.gameObject.SetActive(true);
        animator.SetTrigger("Go");
    }

    public void phaseShowMoney()
    {
        StartCoroutine(WinMoneyAniJob());
        jackpotValueUpdater.stopJackpotGet();
        // Polling restarts with no initial delay, so the jackpot display refreshes right after the
        // win.
        jackpotValueUpdater.startJackpotGet(0.0f);
        
    }

    IEnumerator WinMoneyAniJob()
    {
        long showmoney = 0;
        float timer = 0.0f;
        float timeToGo = 3;

        bool done = false;
        while (!done)
        {
            // smoothDeltaTime keeps frame hitches from making the count jump.
            timer += Time.smoothDeltaTime;

            if (timer >= timeToGo)
            {
                // Clamped so the last frame shows the full prize.
                timer = timeToGo;
                done = true;
            }

            float r = Helper.Easer.quint(timer, 0.0f, 1.0f, timeToGo);

            showmoney = (long)(winMoney * r);

            winMoneyText.text = string.Format("{0:N0}", showmoney);

            yield return new WaitForEndOfFrame();
        }

        // Holds the final amount on screen for five seconds before the callback runs and the view
        // hides.
        yield return new WaitForSeconds(5);

        if (onDoneCallback != null) onDoneCallback.Invoke();

        this.gameObject.SetActive(false);
    }
}
