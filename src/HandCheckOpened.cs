/*
 * Copies two given cards onto this view's two card slots and marks both as showing up.
 */
using UnityEngine;
using UnityEngine.UI;

public class HandCheckOpened : MonoBehaviour
{
    public Card card0;
    public Card card1;


    public void setCards(Card card0, Card card1)
    {
        this.card0.set(card0);
        this.card1.set(card1);
        this.card0.ShowingUp = true;
        this.card1.ShowingUp = true;
    }
}
