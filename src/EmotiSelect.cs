/*
 * Drives the emoticon picker popup. Opening it plays a sound and schedules an automatic close
 * after six seconds. Choosing an emoticon closes the popup and sends the choice through chatComm
 * once it has closed. A click outside touchArea or Escape also closes it. SetPage switches tabs,
 * and the first outside click or Escape after a tab change, or after the component starts, is
 * swallowed instead of closing the popup.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class EmotiSelect : MonoBehaviour
{
    public PopupEffScaleAni popup;

    public ChatComm chatComm;

    public RectTransform touchArea;

    bool mouseDownFrameOld = false;
    bool mouseDownFrame = false;
    
    public GameObject[] page;
    public Button[] pageButton;
    bool isChageTab = true;

    public void On()
    {
        FindObjectOfType<SEPlayer>().play(1);
        gameObject.SetActive(true);
        Invoke("Off", 6f);
    }

    public void Off()
    {
        // Cancels the pending timed close so it can't fire again after a manual close.
        CancelInvoke("Off");
        popup.Off(null);
    }

    public void Select(int emoNum)
    {
        CancelInvoke("Off");
        // The emoticon is sent only after the close animation completes.
        popup.Off(
            () => { chatComm.sendEmoticon(emoNum); } 
        );
    }

    void Update()
    {
        mouseDownFrameOld = mouseDownFrame;
        mouseDownFrame = Input.GetMouseButtonDown(0);

        // True only on a frame where the button went down and it was not down on the previous
        // frame.
        bool mouseDownEdgeFrame = (mouseDownFrameOld != mouseDownFrame ) && mouseDownFrame;

        // Input is ignored until the popup reports it is ready.
        if (popup.isReady)
        {
            if ((mouseDownEdgeFrame && !RectTransformUtility.RectangleContainsScreenPoint(touchArea, Input.mousePosition, Camera.main))
                || Input.GetKeyDown(KeyCode.Escape))
            {
                if (isChageTab)
                {
                    isChageTab = false;
                }
                else
                {
                    Off();
                }
            }
        }
    }

    public void SetPage(int index)
    {
        // Indices at or above page.Length are ignored; pageButton must have at least as many
        // entries as page.
        if (index >= page.Length) return;
        for (int i = 0; i < page.Length; i++)
        {
            ColorBlock cb = pageButton[i].GetComponent<Button>().colors;
            cb.normalColor = new Color(0.5f, 0.5f, 0.5f);
            pageButton[i].colors = cb;
            page[i].SetActive(false);
        }
        ColorBlock cb2 = pageButton[index].GetComponent<Button>().colors;
        cb2.normalColor = new Color(1, 1, 1);
        pageButton[index].colors = cb2;
        // Moves the selected tab button last among its siblings so it draws on top.
        pageButton[index].transform.SetAsLastSibling();
        page[index].SetActive(true);
        isChageTab = true;
    }
}
