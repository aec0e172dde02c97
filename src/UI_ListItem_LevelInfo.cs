/*
 * LevelInfo holds one room level: bank money, a bet of one tenth of the bank, a rank limit equal
 * to the level, and an open flag. UI_ListItem_LevelInfo binds one, shows its lock and enters the
 * room through RoomChannelInfo only when open.
 */
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

public class  LevelInfo
{
	public int idx;
	public int level;
	public long betValue;
	public long bankMoney;
	public DEF.Rank limit;
	public bool isOpen;
	
	public LevelInfo(int idx, int level, int bankMoney)
	{
		this.idx = idx;
		this.level = level;
		this.bankMoney = bankMoney;
		// Integer division, so a bank of 25000 gives 2500 and a bank of 15 gives 1.
		this.betValue = bankMoney / 10;
		this.limit = (DEF.Rank)level;
		
		refreshLock ();
	}

	public void refreshLock ()
	{
		// Open only if the level derived from USER.MyInfo.ip reaches the limit and ip is at least
		// betValue. With a bank of 10000 the bet is 1000, so ip 800 stays locked.
		this.isOpen = ((int)this.limit <= USER.UserLevel.getLevel(USER.MyInfo.ip) && USER.MyInfo.ip >= this.betValue);
	}
}


public class  UI_ListItem_LevelInfo : MonoBehaviour
{
	public Text Betting;
	public Text BanckMoney;
	public Text Limit;
	public Text Enter;

	public Text txt_name;
	public Text txt_betValue;
	public Text txt_bankValue;
	public Image img_limit;
	public Image img_lock;
	public Text txt_userCount;

	LevelInfo info;

	public void go()
	{
		if (info.isOpen == false) {
			return;
		}

		GameObject se = GameObject.Find ("SEPlayer");
		if (se != null) {
			se.GetComponent<SEPlayer>().play(SEPlayer.SE_LIST.CHANNEL);
		}

		// bankMoney is passed narrowed to int.
		RoomChannelInfo.instance.tryEnterRoom (this.info.level, (int)this.info.bankMoney);
	}

	void Start()
	{
		// Only Betting is null-checked; when it is set, the other three labels are written without
		// checks.
		if (Betting != null) {
			Betting.text = Lang.Instance.getValue ("Betting");
			BanckMoney.text = Lang.Instance.getValue ("BankMoney");
			Limit.text = Lang.Instance.getValue ("Limit");
			Enter.text = Lang.Instance.getValue ("Enter");
		}
	}
	
	public void Bind(LevelInfo levelinfo)
	{
		info = levelinfo;
		
		// Shows level + 1, so level 0 reads "Level1".
		txt_name.text = "Level" + (levelinfo.level + 1);
		txt_betValue.text = UTIL.GetNumberUnit(levelinfo.betValue) + "~";
		txt_bankValue.text = UTIL.GetNumberUnit(levelinfo.bankMoney) + "~";
			
		img_limit.sprite = ImageManager.Instance.GetRankImage (levelinfo.limit);
		img_limit.rectTransform.sizeDelta = img_limit.sprite.rect.size;

		refreshLock ();
	}

	public void refreshLock()
	{	
		// Re-reads USER.MyInfo on every call, so calling it again updates the lock icon from
		// current values.
		info.refreshLock ();
		img_lock.gameObject.SetActive (!info.isOpen);
	}

	public void setUserCount(int count)
	{
		txt_userCount.text = count.ToString();
	}
}
