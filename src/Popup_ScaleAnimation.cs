/*
 * Scales animationTarget up when the popup is enabled and down when Off is called, using the
 * easing, duration and end scale set for each direction. Only one animation runs at a time,
 * because On and Off stop the coroutine stored in work before starting a new one. After a closing
 * animation the callback runs once. When isPrefeb is set, the popup is then removed from UIManager and
 * destroyed.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;

public class Popup_ScaleAnimation : PopupEffAni
{
    public bool isPrefeb = true;

    // on
    public float OnAniLength;
    public Helper.EASING OnAniEasing;
    public float OnAniFrom;
    // off
    public float OffAniLength;
    public Helper.EASING OffAniEasing;
    public float OffAniTo;

    Coroutine work;

    void OnEnable()
    {
        On();
    }

    public override void On()
    {
        if (work != null)
        {
            StopCoroutine(work);
        }
        work = StartCoroutine(popupAniJob(true));
    }

    public override void Off(UnityAction offDelegate)
    {
        if (work != null)
        {
            StopCoroutine(work);
        }
        work = StartCoroutine(popupAniJob(false, offDelegate));
    }

    IEnumerator popupAniJob(bool on, UnityAction onDone = null)
    {
        float timer = 0.0f;
        float timeToGo = on ? OnAniLength : OffAniLength;
        float from = on ? OnAniFrom : 1.0f;
        float to = on ? 1.0f : OffAniTo;
        while (timer < timeToGo)
        {
            timer += Time.deltaTime;

            // Clamping makes the last frame land exactly on the target scale; with a length of
            // zero the loop never runs and the scale is left unchanged.
            if (timer >= timeToGo) timer = timeToGo;

            float value = Helper.Easer.getCurrent(on ? OnAniEasing : OffAniEasing, timer, from, to - from, timeToGo);
            animationTarget.transform.localScale = new Vector3(value, value, 1.0f);

            yield return new WaitForEndOfFrame();
        }

        // onDone을 처리한 다음 work에 null을 채워준다. 일반적인 경우에 onDone은 
        // 팝업을 닫는 로직이나 프리팹을 파괴하는것이기 때문에 work변수가 null이 아닌이상 막혀 있기 때문이다.
        if (onDone != null)
        {
            onDone.Invoke();
            onDone = null;
        }
        work = null;

        // on일때는 파라미터로 넘어온 onDone을 무시하고 팝업에 On에니메이션만 재생한다.
        if (onDone != null && !on)
        {
            onDone.Invoke();
        }

        if (isPrefeb && !on)
        {
            UIManager.Instance.RemovePopup(gameObject);
            Destroy(gameObject);
        }
    }

}
