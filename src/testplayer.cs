/*
 * Holds one seat's state and view: up to three card values, the catch and win flags, and a payout
 * place. It renders these into Text fields through CardInt helpers. draw2 clears the seat first,
 * so each round starts with draw2 before draw3. moneyTakeAction later tints the panel blue for a
 * win or red for a loss after a delay.
 */
using UnityEngine;
using UnityEngine.UI;
using CardDefine;

public class testplayer : MonoBehaviour {

    public Image playerPanel;
    
    private Color normalColor = new Color32(165, 173, 255, 112);
    private Color winColor = new Color32(0, 0, 255, 112);
    private Color loseColor = new Color32(255, 0, 0, 112);

	public Text cardView;
	public Text sumView;
	public Text autoView;
	public Text scoreView;
	public Text winView;
	public Text winPlaceView;
	
	public int[] cards;
	public int winPlace;
	public bool catched;
	public bool win;

	void Start()
	{
        resetCard();
	}

    private void resetCard()
    {
        
        // Drops colour changes still pending from the last round, so a late Invoke cannot repaint
        // a freshly reset panel.
        CancelInvoke();
        cards = new int[3];
        winPlace = 99;
        catched = false;
        iWin(false);
        playerPanel.color = normalColor;
    }

    public void draw2(int[] drawingcard)
    {
        resetCard();
        cards[0] = drawingcard[0];
        cards[1] = drawingcard[1];
        refreshView();
    }

	public void draw3(int newCard)
	{
		cards[2] = newCard;
		refreshView();
	}

	public void catchMe(bool isCatched)
	{
		catched = isCatched;
	}

	public string prettyPrintCard()
	{
		string result = string.Empty;
		for(int i=0; i<cards.Length; i++)
		{
			// A new card array is zero-filled, so a zero marks an empty slot, such as a third card
			// not yet drawn.
			if(cards[i] == 0) continue;
			// Integer division by 10 drops the last digit, so a card value of 134 prints as 13.
			result += CardInt.ToShape( cards[i] )  + " " + cards[i] / 10 + "\n" ;
		}
		return result;
	}

	public void refreshView()
	{
		cardView.text = prettyPrintCard();
		cardView.color = catched ? Color.green : Color.black;
		sumView.text = CardInt.getSumSKM(cards) + string.Empty;
		autoView.text = CardInt.isAuto(cards) ? "AUTO" : "-";
		scoreView.text = CardInt.getMultiplier(cards) + string.Empty;
		winPlaceView.text = winPlace +string.Empty;
	}

	public void iWin(bool isWin)
	{
		win = isWin;
		winView.text = win ? "WIN" : "-";
	}

	

	

	/// <summary>
	/// The delay is in seconds and is passed to Invoke, so the colour changes later unless the
	/// pending call is cancelled first.
	/// </summary>
	public void moneyTakeAction(float delay)
	{
	    if(win)
            Invoke("ChangeBoxColorToWin", delay);
        else
            Invoke("ChangeBoxColorToLose", delay);
	}

    public void ChangeBoxColorToWin()
    {
        playerPanel.color = winColor;
    }

    public void ChangeBoxColorToLose()
    {
        playerPanel.color = loseColor;
    }


}
