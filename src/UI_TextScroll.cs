/*
 * Scrolls one line of announcement text from right to left at 100 units per second. Once the text
 * has left on the left side, it asks GCMMessageManager for the next message and restarts from the
 * right.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_TextScroll : MonoBehaviour
{

    // UI
    Text text;

    // 캔버스의 넓이
    const float canvasWidth = 720;

    // 텍스트 넓이
    float width;

    // 텍스트 위치
    float pos;

    void Start()
    {
        text = GetComponent<Text>();
        width = GetTextWidth();
        text.rectTransform.sizeDelta = new Vector2(width, text.rectTransform.sizeDelta.y);
    }

    void Update()
    {
        text.rectTransform.localPosition = new Vector3(text.rectTransform.localPosition.x - 100f * Time.deltaTime, text.rectTransform.localPosition.y, text.rectTransform.localPosition.z);
        // For a width of 400 the reset happens at x = -610, and SetText then places the new text
        // at (width + 720) / 2, which is 560 for that width.
        if (text.rectTransform.localPosition.x <= -(width + canvasWidth) / 2f - 50f)
        {
            SetText(GCMMessageManager.instance.GetMessage());
        }
    }

    // 텍스트의 길이
    float GetTextWidth()
    {
        // The width is measured with an IMGUI GUIStyle using the same font, style and size as the
        // Text.
        GUIStyle style = new GUIStyle();
        style.font = text.font;
        style.fontStyle = text.fontStyle;
        style.fontSize = text.fontSize;
        return style.CalcSize(new GUIContent(text.text)).x;
    }

    public void SetText(string str)
    {
        this.text.text = str;
        width = GetTextWidth();
        text.rectTransform.sizeDelta = new Vector2(width, text.rectTransform.sizeDelta.y);
        text.rectTransform.localPosition = new Vector3((width + canvasWidth) / 2f, text.rectTransform.localPosition.y, text.rectTransform.localPosition.z);
    }
}
