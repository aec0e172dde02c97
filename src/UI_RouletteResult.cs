/*
 * Shows a roulette reward. Bind picks a title and icon sprite by the item's Jackpot type, writes
 * the item's label, and then resizes both images to their sprites.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_RouletteResult : MonoBehaviour
{
    // UI
    public Sprite title_coin;
    public Sprite title_star;
    public Sprite title_ticket;
    public Sprite title_jacpot;

    public Sprite icon_coin;
    public Sprite icon_star;
    public Sprite icon_ticket;
    public Sprite icon_crown;

    public Image m_title;
    public Image m_icon;
    public Text m_num;

    void Start()
    {
    }

    void Update()
    {

    }

    // 데이터 설정
    public void Bind(JackpotItem item)
    {
        // The jackpot case uses the crown icon; a type not listed here leaves the previous sprites
        // in place.
        switch (item.item)
        {
            case JackpotItem.Jackpot.Coin:
                m_title.sprite = title_coin;
                m_icon.sprite = icon_coin;
                break;
            case JackpotItem.Jackpot.Star:
                m_title.sprite = title_star;
                m_icon.sprite = icon_star;
                break;
            case JackpotItem.Jackpot.ticket:
                m_title.sprite = title_ticket;
                m_icon.sprite = icon_ticket;
                break;
            case JackpotItem.Jackpot.jackpot:
                m_title.sprite = title_jacpot;
                m_icon.sprite = icon_crown;
                break;
        }
        m_num.text = item.label;

        // Resizing comes after the sprite swap because SetNativeSize uses the current sprite's
        // size.
        m_title.SetNativeSize();
        m_icon.SetNativeSize();

    }
}
