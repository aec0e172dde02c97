/*
 * Shows one friend's details from a JSON node: name, formatted coin, a profile picture fetched
 * through ImageManager, a rank icon and an experience bar derived from the coin amount. The
 * account id is kept so the send-message and send-gift buttons can target that friend through
 * UIManager.
 */
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

public class Panel_Lobby_FriendInfo : UI_Panel {
	
	public Text m_sendMsg;
	public Text m_sendGift;
	public Text m_close;
	public Text m_textName;
	public Text m_textCoin;
	
	public Image m_expBar;
	public Image m_LevelIcon;
	public Image m_Profile;

	public Sprite defaultSprite;
	
	void Start()
	{
		m_sendMsg.text = Lang.Instance.getValue ("SendMessage");
		m_sendGift.text = Lang.Instance.getValue ("SendGift");
		m_close.text = Lang.Instance.getValue ("Close");
	}

	string m_account_id;
	
	public void bind(JSONNode node)
	{
		m_account_id = node["account_id"];
		m_textName.text = node["name"];
		m_textCoin.text = UTIL.GetNumberString(node["coin"].AsLong);
		ImageManager.Instance.GetImageOfURL(node["picture"], ReceiveProfile);
			
		long _coin = node["coin"].AsLong;
		
		//경험치바 표시
		m_LevelIcon.sprite = ImageManager.Instance.GetRankImage((DEF.Rank)USER.UserLevel.getLevel(_coin));
		m_LevelIcon.SetNativeSize();
		
		// Bar fill: for a middle level with min 1000, max 5000 and coin 2000, the fill is
		// (2000-1000)/(5000-1000) = 0.25. The top level is always full, level 0 uses coin / max of
		// level 0, and any other level leaves the fill at 0.
		float _per = 0;
		long _min = 0;
		long _max = 1000;
		
		int _level = USER.UserLevel.getLevel (_coin);
		if(_level > 0 && _level < USER.UserLevel.levelSize - 1)
		{
			_min = USER.UserLevel.getLevelMoneyMin(_level);
			_max = USER.UserLevel.getLevelMoneyMax(_level);
			long _cmax = _max - _min;
			long _ccnt = _coin - _min;
			
			_per = (float)_ccnt/ (float)_cmax;
		}
		else if(_level == USER.UserLevel.levelSize - 1)
		{
			_min = USER.UserLevel.getLevelMoneyMin(_level);
			_max = _min;
			_per = 1;
		}else if(_level == 0)
		{
			_per = (float)_coin / (float)USER.UserLevel.getLevelMoneyMax(_level);
		}
		
		m_expBar.fillAmount = _per;
	}

	void ReceiveProfile(Sprite sp)
	{
		// Returns if the Image is gone; a null sprite falls back to defaultSprite.
		if (m_Profile == null)
		{
			return;
		}
		
		if (sp != null)
		{
			m_Profile.sprite = sp;
		}
		else {
			m_Profile.sprite = defaultSprite;
		}
	}
		
	public void OnClickSendMessage()
	{
		UIManager.Instance.PostSend (m_account_id);
	}
	
	public void OnClickSendItem()
	{
		UIManager.Instance.ItemSend (m_account_id);
	}
}
