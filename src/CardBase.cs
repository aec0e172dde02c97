/*
 * Holds the card artwork and builds Card objects. The first instance to Awake becomes the shared
 * CardBase.instance, getSprite finds a face sprite by its name, and getNewCard instantiates the
 * card prefab under a deck and sets its value, which in turn calls back into getSprite.
 */
using UnityEngine;
using CardDefine;

public class CardBase : MonoBehaviour {

    // single tone
    public static CardBase instance;

    // 기본 카드 프리팹
    public GameObject emptyCard;
    // 카드 이미지 스플라이트
    public Sprite[] CardSprites;
    // 카드 배경 스프라이트
    public Sprite CardBackSprite;

    void Awake()
    {
        // Later instances leave the first one in place, and code that reads instance before this
        // Awake runs gets null.
        if (CardBase.instance == null)
        {
            CardBase.instance = this;
        }
    }

    public Sprite getSprite(Number value, Shape shape)
    {
        // 스프라이트에 이름 붙어있는것으로 판단해서 일치하는 스프라이트를 반환
        string stringC_value = string.Empty;
        string stringC_shape = string.Empty;

        switch (value)
        {
            case Number.ace:
                stringC_value = "_a";
                break;
            case Number.two:
                stringC_value = "_2";
                break;
            case Number.three:
                stringC_value = "_3";
                break;
            case Number.four:
                stringC_value = "_4";
                break;
            case Number.five:
                stringC_value = "_5";
                break;
            case Number.six:
                stringC_value = "_6";
                break;
            case Number.seven:
                stringC_value = "_7";
                break;
            case Number.eight:
                stringC_value = "_8";
                break;
            case Number.nine:
                stringC_value = "_9";
                break;
            case Number.ten:
                stringC_value = "_10";
                break;
            case Number.jack:
                stringC_value = "_j";
                break;
            case Number.queen:
                stringC_value = "_q";
                break;
            case Number.king:
                stringC_value = "_k";
                break;
            default:
                break;
        }

        switch (shape)
        {
            case Shape.spades:
                stringC_shape = "_s";
                break;
            case Shape.hearts:
                stringC_shape = "_h";
                break;
            case Shape.diamonds:
                stringC_shape = "_d";
                break;
            case Shape.clubs:
                stringC_shape = "_c";
                break;
            default:
                break;
        }

        // For example, ten of hearts yields "card_10_h", so the sprite names must follow this
        // pattern.
        string find = "card" + stringC_value + stringC_shape;

        // This is a linear search by name. When no sprite matches it returns null, and the card is
        // given a null front sprite.
        for (int i = 0; i < CardSprites.Length; i++)
        {
            if (CardSprites[i].name == find)
            {
                return CardSprites[i];
            }
        }

        return null;
    }

    public Card getNewCard(Transform parentDeck, int cardInt, float scale = 1.0f)
    {
        // Decodes the packed int as value = cardInt / 10 and shape = the remainder, so 132 gives
        // Number 13 and Shape 2, before delegating.
        Number v = CardInt.ToValue(cardInt);
        Shape s = CardInt.ToShape(cardInt);

        return getNewCard(parentDeck, v, s, scale);
    }

    public Card getNewCard(Transform parentDeck, Number v, Shape s, float scale = 1.0f)
    {        
        GameObject newCard = GameObject.Instantiate(emptyCard);
        // Passing worldPositionStays false keeps the prefab's layout relative to the deck, and the
        // position is then zeroed so the card sits at the deck's origin.
        newCard.transform.SetParent(parentDeck, false);            
        newCard.transform.localPosition = Vector3.zero;
        // Scale applies only to X and Y, and depth stays at 1.
        newCard.transform.localScale = new Vector3(scale, scale, 1.0f);
        // set turns the card face down, so every new card starts with its back showing.
        newCard.GetComponent<Card>().set(v , s);

		return newCard.GetComponent<Card>();
    }
}
