/*
 * Deals from one shuffled deck to the testplayer seats, with seat 0 acting as dealer. It then
 * judges every other seat against seat 0 and colours the winners in the order
 * CardInt.WinMoneyOrder returns. deckpos is shared by every deal, so draw3to continues from
 * wherever the two-card deal stopped.
 */
using UnityEngine;
using System.Collections.Generic;
using CardDefine;


public class testmain : MonoBehaviour {

	public testplayer[] player;

	//---CARD
	public int[] deck;
	private int deckpos;

	void Start()
	{
		deck = CardInt.getFullSet();
	}

	public void resetDeck()
	{
		CardInt.shuffle(deck);
		deckpos = 0;
	}

	public int pick()
	{
		// There is no bounds check, so dealing past the end of the deck throws
		// IndexOutOfRangeException.
		return deck[deckpos++];
	}

	public void draw2()
	{
		resetDeck();
		draw2NoShuffle();
	}

	public void draw2NoShuffle()
	{
		deckpos = 0;
		foreach(testplayer p in player)
		{
			p.draw2(new int[]{pick(), pick() });
		}
	}

	public void draw3to(int index)
	{
		player[index].draw3(pick());
	}
	

	//--JUDGE!
	public void judge()
	{
		Debug.Log("judging...");
		for(int index=0; index<player.Length; index++)
		{
			if(index > 0)
			{
				player[index].iWin(CardInt.winner(player[index].cards, player[0].cards));
			}
		}

		List<int[]> allPlayers = new List<int[]>();
		List<int> catchers = new List<int>();
		for(int index=0; index<player.Length; index++)
		{
			allPlayers.Add(player[index].cards);
			if(player[index].catched)	catchers.Add(index);
		}
		int[] winnerIndexes = CardInt.WinMoneyOrder(allPlayers, catchers);

		foreach(testplayer p in player)
		{
			if(p.win == false)p.moneyTakeAction(0);
		}

		int moneyOrder = 0;
		foreach(int index in winnerIndexes)
		{
			testplayer p = player[index];
			if(p.win)
			{
				// Each winner takes the next place and waits one second longer than the winner
				// before it. For example, if the order is 2, 1, 3 and only seats 2 and 3 won, seat
				// 2 gets place 0 and turns blue after 1 s, seat 1 gets -99, and seat 3 gets place
				// 1 after 2 s.
				p.winPlace = moneyOrder++;
				p.moneyTakeAction(moneyOrder);
			} 
			else
				p.winPlace = -99;
			p.refreshView();
		}
	}

	public void judge_old()
	{
		for(int index=0; index<player.Length; index++)
		{
			if(index > 0)
			{
				player[index].winView.text = CardInt.winner(player[index].cards, player[0].cards) ? "WIN" : "-";
			}
		}
		foreach(testplayer p in player)
		{
			p.winPlace = 1;
		}
		for(int index=0; index<player.Length; index++)
		{
			testplayer me = player[index];
			if(index == 0) { me.winPlace = 0; continue; }
			for(int k= index; k<player.Length; k++)
			{
				testplayer other = player[k];
				if(k == 0 || me == other) continue;
				
				bool winner = CardInt.winner(me.cards, other.cards);
				if(winner)
					other.winPlace ++;
				else
					me.winPlace++;
			}
		}

		foreach(testplayer p in player)
		{
			p.refreshView();
		}
	}
}
