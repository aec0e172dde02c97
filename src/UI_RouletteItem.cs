/*
 * One roulette slot: Bind sets its icon at native size and its label, and OnSelected shows or
 * hides the highlight image.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_RouletteItem : MonoBehaviour
{
    // UI
    public Image m_icon;
    public Text m_text;
    public Image m_selected;

    void Start()
    {
    }

    void Update()
    {

    }

    // 데이터 설정
    public void Bind(Sprite sprite, string text)
    {
        m_icon.sprite = sprite;
        m_icon.SetNativeSize();
        m_text.text = text;
    }

    public void OnSelected(bool isSelect)
    {
        m_selected.gameObject.SetActive(isSelect);
    }

}
