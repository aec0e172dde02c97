/*
 * Keeps an ordered pile of Card objects in which list index 0 is the bottom and the last index is
 * the top. Adds and shuffles keep the Unity sibling order in step, so the top card is the last
 * child. Cards are made through CardBase and resized to the VisualOptions card size when they are
 * added.
 */
using UnityEngine;
using System.Collections.Generic;
using CardDefine;

public class CardDeck : MonoBehaviour {

    #region Variables
    /// <summary>
    /// This list is created in Awake, so calling Count or any list-based member before Awake
    /// throws.
    /// </summary>
    private List<Card> cards;
    public const int TOP = 0;
    public const int BOTTOM = 1;

    int sizeW = VisualOptions.CARD_SIZE_W;
    int sizeH = VisualOptions.CARD_SIZE_H;

    #endregion Variables

    #region Property

    public int Count
    {
        get
        {
            return cards.Count;
        }
    }

    #endregion Property
   
	void Awake()
	{
        cards = new List<Card>();
	}

    public void setEmpty()
    {
        Card[] oldCards = this.GetComponentsInChildren<Card>();
        foreach (Card each in oldCards)
        {
            // Destroy is deferred to the end of the frame, so the old objects stay children
            // briefly, but the list is cleared at once.
            GameObject.Destroy(each.gameObject);
        }
        cards.Clear();
    }

    #region action
    public void setFull()
    {
        setEmpty();

        // insert 52 cards
        for (int i = 1; i <= 13; i++)
        {
            // For example, the last card created is value 13 with shape 1, and it ends on top.
            for (int j = 4; j >= 1; j--)
            {
                Card newCard = CardBase.instance.getNewCard(this.transform , CardInt.intToValue(i), CardInt.intToShape(j) , 1.0f);                
                this.addToTop(newCard);                
            }
        }
    }

    public void set(int[] CardInts)
    {
        foreach (int each in CardInts)
        {
            // Zero entries are skipped. Cards are appended to those already in the deck, so the
            // last non-zero value ends on top.
            if (0 != each)
            {                
                this.addToTop(CardBase.instance.getNewCard(this.transform, each, 1.0f));
            }
        }
    }

    public void change(int[] cardints)
    {
        for (int i = 0; i < cardints.Length; i++)
        {
            if (0 != cardints[i])
            {
                // Slot i maps to list index i counted from the bottom and is rewritten in place,
                // keeping its orientation. Skipped zeros shift this alignment: {0, 0, 35} on an
                // empty deck adds 35 as cards[0].
                if (i < this.cards.Count)
                {
                    cards[i].change(cardints[i]);
                }
                else
                {
               		addToTop(CardBase.instance.getNewCard(this.transform, cardints[i], 1.0f));			
                }
            }
        }
    }

    public void addNewCardToTop(int cardint)
    {
        if (0 != cardint)
        {
            addToTop(CardBase.instance.getNewCard(this.transform, cardint, 1.0f));
        }
    }

    public void addNewCardToBottom(int cardint)
    {
        if (0 != cardint)
        {
            addToBottom(CardBase.instance.getNewCard(this.transform, cardint, 1.0f));
        }
    }

    public void addToTop(Card card)
    {
        card.setSize (sizeW, sizeH);
		card.transform.SetParent (transform);
		card.transform.SetAsLastSibling ();
		cards.Add(card);
    }

    public void addToBottom(Card card)
    {
        card.setSize (sizeW, sizeH);
        card.transform.SetParent (transform);
		card.transform.SetAsFirstSibling ();
        cards.Insert(0, card);
    }

    public void shuffle()
    {
        List<Card> temp = new List<Card>(cards);
        int randNum;

        cards.Clear();
        while (temp.Count > 0)
        {
            randNum = UnityEngine.Random.Range(0, temp.Count);
            cards.Add(temp[randNum]);
            // Each picked card also moves to the last sibling, so after the loop the child order
            // matches the list order.
            temp[randNum].transform.SetAsLastSibling();
            temp.RemoveAt(randNum);
        }
    }

    public Card getFromTop()
    {
        // Throws on an empty deck. The card stays a child of this deck until another deck adds it.
        Card ret = cards[cards.Count - 1];
        cards.RemoveAt(cards.Count - 1);
        return ret;
    }

    public Card getFromBottom()
    {
        Card ret = cards[0];
        cards.RemoveAt(0);

        return ret;
    }

    public Card Pick(int position)
    {
        return cards[position];
    }

    public Card pickTop()
    {
        return cards[cards.Count - 1];
    }

    public Card pickBottom()
    {
        return cards[0];
    }

    public void showAll(bool visible)
    {
        Card[] allcards = this.GetComponentsInChildren<Card>();
        foreach (Card each in allcards)
        {
            each.show(visible);
        }
	}
	#endregion actions
}
