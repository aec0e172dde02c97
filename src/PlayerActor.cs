/*
 * Represents one table seat. It keeps the occupant's id, name, money, bet and round flags (dealer,
 * auto, multiplier, caught, win), moves the seat's cards between the main deck and the open or
 * closed hand slots with CardDeck animations, and shows bets, marks and results. positionInClient
 * 7 is treated as the local player: its portrait comes from USER.MyInfo, its cards open after the
 * third-card deal, and its win display goes to PlayManager. Result values sit in winMoneyBuffer
 * and ResultMoneyBuffer until showResult or SetDealerResultMoney applies them.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Events;
using System;

public class PlayerActor : MonoBehaviour
{
	public GameObject dealerMarker;
	public GameObject dealerPanel;
	public GameObject catchMarker;
	public GameObject catchedMarker;
	public Waitingtimer waitingMarker;
	
	public Text betText;
	
	public Transform mainDeck;

	public HandPosition handPosOpen;
	public HandPosition handPosClose;
	public Text allMoneyView;
	public GameObject autoMark;
	public GameObject CheckMark;
	public GameObject WinMoneyView;

	public PlayerChatView chatView;
	public EmoticonView emoView;
	public WinnerView winnerView;
	public ScoreMultiView scoreView;
	
	private float betWaitTime;

	private bool _emptySeat = true;
	
	public bool dealer { get; set; }
	public bool emptySeat
	{
        get
        {
            return _emptySeat;
        }
        // The setter also fades the seat visuals through setSeatEmpty.
        set
        {
            setSeatEmpty(value);
        } 
    }
	public bool nonPlaying { get; set; }
	public string playerId { get; set; }
	public string playerName { get; set; }
	public int seatIndex { get; set; }
	public int positionInClient { get; set; }
	
	
	private long _money = 0;
	public long money { get
	{
        return _money;
    } 
    // Each assignment refreshes the money label.
    set
    {
        _money = value;
        setMoneyView();
    }  
    }
	
	public int betSize { get; set; }
	/// <summary>
	/// A seat plays only when it is occupied and not marked nonPlaying.
	/// </summary>
	public bool imPlaying { get { return !emptySeat && !nonPlaying; } }
	public bool auto { get; set; }
	public int multiplier { get; set; }
	public int winPlace { get; set; }
	public bool win { get; set; }
	/// <summary>
	/// Only a playing non-dealer seat that is neither caught nor auto can be caught.
	/// </summary>
	public bool catchable { get { return imPlaying && !dealer && !catched &&! auto; } }
	public bool catched { get; set; }
	public int catchedMultiple { get; set; }
	public int winMoneyBuffer { get; set; }
	public long ResultMoneyBuffer { get; set; }

	void Start ()
	{
	
	}
	
	public CardDeck myCards;

	/// <summary>
	/// Last card values given to setDeck; judgeScores reads them.
	/// </summary>
	public int[] finalCards;

	/// <summary>
	/// Counts the draw animations started since the hand was last emptied or changed.
	/// </summary>
	public int cardHavingForAni;

	public void reset()
	{
		// emptySeat is set first so the visuals fade, and money = 0 clears the label through its
		// setter.
		emptySeat = true;
		nonPlaying = true;
		playerId = string.Empty;
		playerName = string.Empty;
		seatIndex = -1;
		money = 0;
		betSize = 0;
		SetDealer(false);
		setDeckVisible(false);

		myCards.setEmpty();
		winnerView.OffEffect();
		betText.text = string.Empty;
		gameObject.transform.FindChild("NameView").gameObject.GetComponent<Text>().text = playerName;
		waitingMarker.gameObject.SetActive(false);
	}

	public void cleanView()
	{
		showWin(false);
		showAutoMark(false);
		showScoreMultiMark(false);
		catchMarker.GetComponent<CatchMark>().Hide();
		catchedMarker.SetActive(false);
	}

	private void setSeatEmpty(bool value)
	{
        _emptySeat = value;
		allMoneyView.gameObject.SetActive(!value);
		// Empty seats draw the panel and portrait at half alpha and hide the profile frame;
		// occupied seats use full alpha.
		transform.Find("MainPanel").GetComponent<Image>().color = new Color(1f, 1f, 1f, value ? 0.5f : 1f);
		transform.Find("profile/profileImage").GetComponent<Image>().color = new Color(1f, 1f, 1f, value ? 0.5f : 1f);
		transform.Find("profile").GetComponent<Image>().color = new Color(1f, 1f, 1f, value ? 0f : 1f);
	}

	public void setMoneyView()
	{
		if (allMoneyView != null)
			allMoneyView.text = string.Format("{0:N0}", money);
	}
	
	public void loadProfileImage(string profileImageUrl)
	{
		if (string.IsNullOrEmpty(profileImageUrl))
		{
			setProfileImageBasic();
		}
		else
		{
			ImageManager.Instance.GetImageOfURL(profileImageUrl, (Sprite t) => { this.setProfileImage(t); });
		}
	}
	
	public void setProfileImage()
	{	
		// The local seat uses its own portrait URL. Other seats look theirs up through DBComm, and
		// an empty result falls back to PlayManager.profileBasic via loadProfileImage.
		if (this.positionInClient == 7)
		{
			loadProfileImage(USER.MyInfo.portraitURL);
			return;
		}
		
		DBComm dbComm = GameObject.Find("DBCommunicator").GetComponent<DBComm>();
		
		dbComm.getUserProfileImageCached(playerId, (string t) => { loadProfileImage(t);}, null);
	}
	
	public void setProfileImageBasic()
	{
		setProfileImage(GameObject.Find("PlayManager").GetComponent<PlayManager>().profileBasic);
	}
	
	public void setProfileImage(Sprite spr)
	{
		Transform imageObj = transform.Find("profile").Find("profileImage");
		imageObj.gameObject.GetComponent<Image>().sprite = spr;
	}
	
	public Sprite getProfileImage()
	{
		Transform imageObj = transform.Find("profile").Find("profileImage");
		return imageObj.gameObject.GetComponent<Image>().sprite;
	}
	
	public void setPlayerInfo(string id, string pname, int seatIndex, int posInClient, long money)
	{
		// Clearing emptySeat restores full-alpha visuals before the new data is shown.
		emptySeat = false;
		playerId = id;
		playerName = pname;
		this.seatIndex = seatIndex;
		positionInClient = posInClient;
		this.money = money;

		gameObject.transform.FindChild("NameView").gameObject.GetComponent<Text>().text = pname;
	}
	
	public void SetDealer (bool ok)
	{
		if (ok)
		{
			Debug.Log (playerName + ": 만세 내가 딜러다 ");
		}
		
		dealer = ok;
		dealerMarker.SetActive(dealer);
		dealerPanel.SetActive(dealer);
	}
	
	public void sayChat(string text)
	{
		chatView.ShowChat(text);
	}
	public void sayEmo(int emo)
	{

		emoView.Show(emo);
	}

	public void startWaitMarker(float waitingTime, UnityAction onDone)
	{
		waitingMarker.gameObject.SetActive(true);
		waitingMarker.startCountDown(waitingTime, onDone);
	}

	public void stopWaitingMarker()
	{
		waitingMarker.stopCountDown();
	}

	public void resetWaitingMarker(float newTimeCount)
	{
		waitingMarker.resetCountTo(newTimeCount);
	}

	public void startBettingWait(float waitingTime)
	{
		// Dealers, empty seats and non-playing seats get no bet timer.
		if (nonPlaying || emptySeat || dealer)
			return;
		
		betWaitTime = waitingTime;
		startWaitMarker(betWaitTime, null);
	}

	public void setBet(int betting, bool SoundOn)
	{
		setBet(betting);

		if (SoundOn)
		{
			GameObject sePlayer = GameObject.Find("SEPlayer");

			if (sePlayer != null)
			{
				// Sound 9 plays only when an SEPlayer object exists in the scene.
				sePlayer.GetComponent<SEPlayer>().play(9);
			}
		}
	}

	public void setBet(int betting)
	{
		// A placed bet ends this seat's waiting marker.
		stopWaitingMarker();

		betSize = betting;
		betText.text = SYSALIN.Numbers.NumberOut.ToLMB(betSize);
		StartCoroutine(startBetTextAni());
	}

	IEnumerator startBetTextAni()
	{
		float timer = 0;
		float endtime = 0.3f;
		float scale = 0;
		float endScale = 1;

		// The bet label pops from scale 0 to 1 with elastic easing over 0.3 s.
		while (timer < endtime)
		{
			timer += Time.deltaTime;
			if (timer >= endtime)
				timer = endtime;
			scale = Helper.Easer.ElasticOut(timer, 0, endScale, endtime);
			betText.transform.localScale = new Vector3(scale, scale, 1);

			yield return new WaitForEndOfFrame();
		}
	}

	public void emptyDeck()
	{
		cardHavingForAni = 0;
		myCards.setEmpty();
	}

	public void setDeck(int[] card, bool isJustChange)
	{
		// A change updates card values in place on the existing hand; otherwise the hand is
		// cleared, filled and shown. Both paths store finalCards and rescore.
		if (isJustChange)
		{
			cardHavingForAni = 0;
			myCards.change(card);
		}
		else
		{
			emptyDeck();
			myCards.set(card);
			setDeckVisible(true);
		}
		finalCards = card;

		judgeScores();
	}

	public void setDeckVisible(bool visible)
	{
		myCards.showAll(visible);
	}

	public void sendAllCardsToDeck()
	{
		// The count is read once, so the loop runs once per card held at the start, whatever the
		// moves do to myCards.Count.
		int count = myCards.Count;
		
		for (int i = 0; i < count; i++)
		{
			myCards.getFromTop().moveTo(mainDeck.GetComponent<CardDeck>(), 0, null);
		}
	}

	public void judgeScores()
	{
		// auto and multiplier change only for a playing seat; other seats keep their previous
		// values.
		if (imPlaying)
		{
			auto = CardDefine.CardInt.isAuto(finalCards);
			multiplier = CardDefine.CardInt.getMultiplier(finalCards);
		}
	}

	public void openAllCards()
	{
		int maxcount = myCards.Count;
		
		for (int cardIndex = 0; cardIndex < maxcount; cardIndex++)
		{
			// Each card is revealed and moved to its open slot over 0.2 s, after which the auto
			// and multiplier marks are updated.
			myCards.Pick(cardIndex).show(true);
			Vector3 pos = handPosOpen.get(cardIndex).position;
			Quaternion qua = handPosOpen.get(cardIndex).localRotation;
			myCards.Pick(cardIndex).OpenFast(pos, qua, 0.2f); 
		}

		judgeScores();
		showAutoMark(true);
		showScoreMultiMark(true);
	}

	public void setCardsInHandPosition()
	{
		int maxcount = myCards.Count;
		
		for (int cardIndex = 0; cardIndex < maxcount; cardIndex++)
		{
			Vector3 pos = handPosClose.get(cardIndex).position;
			Quaternion qua = handPosClose.get(cardIndex).localRotation;
			myCards.Pick(cardIndex).OpenFast(pos, qua, 0.2f);
		}
	}

	public void setCardsInHandPositionNoAni()
	{
		int maxcount = myCards.Count;
		
		for (int cardIndex = 0; cardIndex < maxcount; cardIndex++)
		{
			Vector3 pos;
			Quaternion qua;

			// Uses the same slots as setCardsInHandPosition but places the cards instantly.
			pos = handPosClose.get(cardIndex).position;
			qua = handPosClose.get(cardIndex).localRotation;
			myCards.Pick(cardIndex).transform.position = pos;
			myCards.Pick(cardIndex).transform.localRotation = qua;
		}
	}

	public void setCardsOpenPosition()
	{
		int maxcount = myCards.Count;
		
		for (int cardIndex = 0; cardIndex < maxcount; cardIndex++)
		{
			// Instant counterpart of openAllCards; it places the cards without calling show(true).
			Vector3 pos = handPosOpen.get(cardIndex).position;
			Quaternion qua = handPosOpen.get(cardIndex).localRotation;
			myCards.Pick(cardIndex).transform.position = pos;
			myCards.Pick(cardIndex).transform.localRotation = qua;
		}

		judgeScores();
		showAutoMark(true);
		showScoreMultiMark(true);
	}

	public void setCardsMainPosition()
	{
		int maxcount = myCards.Count;
		for (int cardIndex = 0; cardIndex < maxcount; cardIndex++)
		{
			// Stacks every card on the main deck with zero local rotation.
			myCards.Pick(cardIndex).transform.position = mainDeck.position;
			myCards.Pick(cardIndex).transform.localEulerAngles = new Vector3(0, 0, 0);
		}
	}

	public void StartDrawAni(int cardindex, float delayTime, bool openAfterDone, UnityAction onDone)
	{
		// Empty and non-playing seats skip the animation, and onDone is not called.
		if (!imPlaying)
			return;
		
		StartCoroutine(delayedDrawAni(cardindex, delayTime, openAfterDone, onDone));
	}

	// "나"의 세번째 카드(정해진 위치에 놓이는 것이 아니라 핏에 따른 위치에 놓이는 카드)
	public void StartThirdCardDrawAniMe(float delayTime, UnityAction onDone)
	{
		// Card index 2 is the third card; after it lands, the seat rescores and shows its auto
		// mark.
		StartCoroutine(delayedDrawAni(2, delayTime, false, () => {
			if (onDone != null)
				onDone();

			judgeScores();
			showAutoMark(true);
			}));
	}

	// 게임이 시작한 상태에서 누군가가 들어왔을 때는 카드가 2장 밖에 없으니 세번째 카드가 들어올때는 이리로 온다
	public void StartThirdCardDrawAni(float delayTime, UnityAction onDone)
	{
		if (!imPlaying)
			return;

		// With fewer than three cards, only the check mark plays after the delay, followed by
		// onDone.
		if (myCards.Count < 3)
		{
			StartCoroutine(delayedCheckAni(delayTime, onDone));
		}
		else // 보통 세번째 카드를 뽑을 때는 이리로 온다 (손패가 2장이 바닥이니까 세번째 손패를 바닥에서 가져오는 과정)
		{
			StartCoroutine(delayedDrawAni(2, delayTime, false, onDone));
		}
	}

	public void StartThirdCardDrawAni(float delayTime)
	{
		if (!imPlaying)
			return;
		
		if (myCards.Count < 3)
		{
			// Makes the same choice as the callback overload, finishing in onThirdCardDone.
			StartCoroutine(delayedCheckAni(delayTime, onThirdCardDone));
		}
		else
		{
			StartCoroutine(delayedDrawAni(2, delayTime, false, onThirdCardDone));
		}
	}

	IEnumerator delayedCheckAni(float delayTime, UnityAction onDone)
	{
		yield return new WaitForSeconds(delayTime);
		if (!auto && !dealer)
		{
			showCheckMark();
		}
		
		if (onDone != null)
		{
			onDone();
		}
	}

	IEnumerator delayedDrawAni(int cardindex, float delayTime, bool openAfterDone, UnityAction onDone)
	{
		// The card is hidden during the delay, then thrown from the main deck to the hand over 0.8
		// s, with onDone as the throw callback.
		myCards.Pick(cardindex).show(false);
		myCards.Pick(cardindex).ShowingUp = false;

		yield return new WaitForSeconds(delayTime);

		myCards.Pick(cardindex).show(true);
		myCards.Pick(cardindex).ThrowFast(mainDeck.position, myCards.transform.position, 0.8f, onDone);
		cardHavingForAni ++;
	}

	// Thirdcard를 모두 돌린 후의 판단
	public void onThirdCardDone()
	{
		if (auto)
		{
			Debug.Log(seatIndex + " : 나는 오토입니다.");
		}

		if (multiplier > 1)
		{
			Debug.Log(seatIndex + " : 나는 " + multiplier + " 배 입니다.");
		}

		setCardsInHandPosition();
		// Cards go back to the closed slots; the local seat and auto hands are then opened.
		if (positionInClient == 7 || auto)
		{
			openAllCards();
		}
	}

	public void closeAllCards()
	{
		int maxcount = myCards.Count;
		for (int cardIndex = 0; cardIndex < maxcount; cardIndex++)
			myCards.Pick(cardIndex).ShowingUp = false;
	}

	public void showCheckMark()
	{
		CheckMark.GetComponent<Animator>().SetTrigger("Go");
	}

	public void showAutoMark(bool show)
	{
		if (show)
		{
			// The mark is visible only when show is true and the hand is auto.
			if (auto)
			{
				autoMark.SetActive(true);
			}
			else
			{
				autoMark.SetActive(false);
			}
		}
		else
		{
			autoMark.SetActive(false);
		}
	}

	public void showScoreMultiMark(bool show)
	{
		// The multiplier badge appears only for values above 1; otherwise it is hidden.
		if (show && multiplier > 1)
		{
			scoreView.gameObject.SetActive(true);
			scoreView.showScore(multiplier);
		}
		else
		{
			scoreView.hideScore();
		}
	}

	public void showWin(bool show)
	{
		// The local seat's win is shown by PlayManager, not by this seat's winnerView.
		if (this.positionInClient == 7)
		{
			GameObject.Find("PlayManager").GetComponent<PlayManager>().showMeWin(show, win);
			
			return ;	
		}
		
		if (show)
		{
			winnerView.OnWinEffect(win);
			setDeckVisible(true);
			showAutoMark(false);
		}
		else
		{
			winnerView.OffEffect();
		}
	}

	public void showCatchedWin()
	{
		StartCoroutine(showCatchedWinJob());
	}

	IEnumerator showCatchedWinJob()
	{
		// Staggered reveal: the caught marker appears at 0.75 s, the cards open at 1.75 s and the
		// win effect plays at 2.5 s.
		yield return new WaitForSeconds(0.75f);
		catchedMarker.SetActive(true);
		yield return new WaitForSeconds(1f);
		openAllCards();
		yield return new WaitForSeconds(0.75f);
		showWin(true);
	}

	public void showResultDelayed(float delay)
	{
		// Invoke finds showResult by name, so renaming that method breaks this call without a
		// compile error.
		Invoke("showResult", delay);
	}

	void showResult()
	{
		// Applies the buffered final balance. A zero winMoneyBuffer shows no money label;
		// otherwise wins show in gold with + and losses in red with -.
		money = ResultMoneyBuffer;

		showWin(true);
		if (this.winMoneyBuffer != 0)
		{
			if (this.win)
			{
				ShowWinMoney(string.Format("+{0:N0}", this.winMoneyBuffer), new Color(0.94f, 0.76f, 0.27f));
			}
			else
				ShowWinMoney(string.Format("-{0:N0}", this.winMoneyBuffer), Color.red);
		}
		betText.text = 0 + string.Empty;
		openAllCards();
	}
	
	public void ShowWinMoney(string toOut, Color color)
	{
		// A new label copy is made on each call, placed at the money label's local position and
		// animated by the Go trigger.
		GameObject moneyLabel = GameObject.Instantiate(this.WinMoneyView);
		
		moneyLabel.transform.SetParent(this.transform);
		moneyLabel.transform.localPosition = this.allMoneyView.transform.localPosition;
		moneyLabel.GetComponent<Text>().color = color;
		moneyLabel.GetComponent<Text>().text = toOut;
		moneyLabel.GetComponent<Animator>().SetTrigger("Go");

		winMoneyDoneAction();
	}
	
	private void winMoneyDoneAction()
	{
		GameObject sePlayer = GameObject.Find("SEPlayer");
		
		if (sePlayer != null)
		{
			sePlayer.GetComponent<SEPlayer>().play(9);
		}
		
	}

	public void ShowDealerResult(float delay, int getMoney)
	{
		StartCoroutine(DealerResultJob(delay, getMoney));
	}

	IEnumerator DealerResultJob(float delay, int moneywin)
	{
		yield return new WaitForSeconds(delay);

		// Negative amounts already carry a minus sign from the format, so only wins get a prefix.
		// For example, betSize 0 and moneywin -500 shows "-500", leaves betSize at -500 and
		// displays 0.
		if (moneywin > 0)
		{
			ShowWinMoney(string.Format("+{0:N0}", moneywin), new Color(0.94f, 0.76f, 0.27f));
		}
		else
		{
			ShowWinMoney(string.Format("{0:N0}", moneywin), Color.red);
		}

		betSize += moneywin;

		if (betSize >= 0)
		{
			betText.text = string.Format("{0:N0}", betSize);
		}
		else
		{
			betText.text = 0 + string.Empty;
		}

		StartCoroutine(startBetTextAni());
	}

	public void SetDealerResultMoney()
	{
		// Only the dealer applies the buffered balance here.
		if (dealer)
		{
			money = ResultMoneyBuffer;
		}
	}

	public void showCatchMark()
	{
		// The catch mark is shown only on the dealer's seat.
		if (dealer)
		{
			catchMarker.GetComponent<CatchMark>().Show();
		}
	}
}
