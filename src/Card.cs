/*
 * Represents one on-screen playing card that holds a Number and Shape and takes its face and back
 * sprites from the CardBase singleton. Update shows whichever sprite matches the current Y
 * rotation. moveTo registers the card in a CardDeck and then tweens it to the deck, while
 * ThrowFast and OpenFast tween position and rotation directly.
 */
using UnityEngine;
using UnityEngine.UI;
using DigitalRuby.Tween;
using CardDefine;

public class Card : MonoBehaviour {

	#region Variables
    public Shape shape;
	public Number number;
    
	private Sprite front;
	private Sprite back;

	public Image card;

	private bool moving;

	/// <summary>
	/// Copied from VisualOptions.SerialNumber in Start and used as the prefix of this card's tween
	/// keys.
	/// </summary>
	public int mySerial { get; private set;}

	private bool _ShowingUp;
	/// <summary>
	/// Setting this rotates the card face up or down through Flip, and Update then swaps the sprite
	/// to match.
	/// </summary>
	public bool ShowingUp
	{
		get
		{
			return _ShowingUp;
		}

		set
		{
			_ShowingUp = value;
			Flip(value);
		}
	}

	#endregion

	#region unity handler

	// Use this for initialization
	void Start ()
	{
		mySerial = VisualOptions.SerialNumber;
	}
	
	// Update is called once per frame
	void Update () {

		// cos(y) > 0 means the Y angle lies within 90 degrees of 0, so 0 or 350 shows the front
		// and 180 shows the back. A rotation tween that passes 90 degrees therefore swaps the
		// sprite mid-turn.
		float angle = transform.eulerAngles.y;
		bool bShowFront = (Mathf.Cos(angle * Mathf.PI / 180.0f) > 0);
		card.sprite =  bShowFront ? front : back;
	}
	#endregion  unity handler

    #region visual

    public float getAngleY()
    {
        return transform.localEulerAngles.y;
    }

	public void show(bool visible)
    {
		// A card with no shape or number is always hidden, whatever the caller asks. Only the
		// Image object is toggled, not the card itself.
		if ((shape == Shape.none) || (number == Number.none))
        {
			visible = false;
        }
		card.gameObject.SetActive(visible);
    }

	void Flip(bool front)
	{
		transform.localRotation = Quaternion.AngleAxis(front ? 0 : 180, transform.up);
	}

	public void setSize(float w , float h)
	{
		card.rectTransform.sizeDelta = new Vector2(w, h);
	}

	#endregion visual

	#region value

	public void set(Card from)
	{
		set (from.number, from.shape);
	}

    public void set(int cardInt)
    {
		set( CardInt.ToValue (cardInt) , CardInt.ToShape (cardInt));
    }

	public void set(Number value, Shape shape)
	{
		this.number = value;
		this.shape = shape;

		this.front = CardBase.instance.getSprite(value, shape);
		this.back = CardBase.instance.CardBackSprite;

		// A newly set card always ends face down, whereas change below swaps the sprites without
		// touching rotation.
		ShowingUp = false;
	}
    
    public void change(int cardint)
    {
        this.number = CardInt.ToValue(cardint);
        this.shape = CardInt.ToShape(cardint);

        this.front = CardBase.instance.getSprite(number, shape);
        this.back = CardBase.instance.CardBackSprite;
    }

    #endregion value
    
	#region feature

	public void moveTo(CardDeck Destination, int positionInDeck, UnityEngine.Events.UnityAction onDone)
	{
		// Position 0 (CardDeck.TOP) adds the card to the top, and any other value adds it to the
		// bottom. The card joins the deck before it moves, and reparenting keeps its world
		// position, so the tween starts where the card was.
		if (positionInDeck == 0) {
			Destination.addToTop (this);
		} else {
			Destination.addToBottom (this);
		}

		TweenThrowStart (transform.position, Destination.transform.position, onDone);
	}

	void TweenThrowStart(Vector3 from, Vector3 to , UnityEngine.Events.UnityAction onDoneCallback)
	{
		GameObject sePlayer = GameObject.Find ("SEPlayer");
		if (sePlayer != null) {
			sePlayer.GetComponent<SEPlayer> ().play (8);
		}

		// This is a half-second quintic ease-out, and onDone fires only when the tween completes.
		Vector3Tween tween = DigitalRuby.Tween.TweenFactory.Tween (mySerial + "_pos", from, to, 0.5f, TweenScaleFunctions.QuinticEaseOut, (t) => {
			this.transform.position = t.CurrentValue;
		}, delegate(ITween<Vector3> t) {							
			if (onDoneCallback != null) {
				onDoneCallback();				
			}
		});
	}

	public void ThrowFast(Vector3 from, Vector3 to , float time, UnityEngine.Events.UnityAction onDone)
	{
		GameObject sePlayer = GameObject.Find ("SEPlayer");
		if (sePlayer != null) {
			sePlayer.GetComponent<SEPlayer> ().play (8);
		}

		Vector3Tween tween = DigitalRuby.Tween.TweenFactory.Tween (mySerial + "_pos", from, to, time, TweenScaleFunctions.QuinticEaseOut, (t) => {
			this.transform.position = t.CurrentValue;
		}, delegate(ITween<Vector3> t) {							
			if (onDone != null) {				
				onDone ();				
			}
		});
	}

	public void OpenFast(Vector3 toV, Quaternion toQ, float time, UnityEngine.Events.UnityAction onDone = null)
	{		
		// Rotation and position run linearly over the same time, and only the position tween calls
		// onDone.
		QuaternionTween tween = DigitalRuby.Tween.TweenFactory.Tween (mySerial + "OpenRot", this.transform.rotation, toQ, time, TweenScaleFunctions.Linear, (t) => {
			this.transform.rotation = t.CurrentValue;
		}, null);
		
		Vector3Tween tween2 = DigitalRuby.Tween.TweenFactory.Tween (mySerial + "_OpenPos", this.transform.position, toV, time, TweenScaleFunctions.Linear, (t) => {
			this.transform.position = t.CurrentValue;
		}, delegate(ITween<Vector3> t) {							
			if (onDone != null) {
				onDone();
			}
		});		
	}

	#endregion feature
}
