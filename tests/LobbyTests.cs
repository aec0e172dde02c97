/*
 * Drives the lobby through its UI as a player would, against the web and game servers that Play
 * starts, and asserts what each screen shows. Tests seed accounts, friendships, mail, gifts,
 * jackpot and user counts in Play's Store, then log in. They press handlers by object and method
 * name through Host and wait with Play.Until. Data changed after login must reach the screen
 * either through the lobby's own refresh or through signing out and back in. Fixed Host.Run pauses
 * give late effects time to appear before an absence is asserted.
 */
extern alias server;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ServerDefine = CommOptions.ServerDefine;

/// <summary>The lobby's jobs L1-L4, L15 and L16 (JOBS.md), pressed as a person presses them.</summary>
public class LobbyTests
{
	static string Scene() { return GameManager.Instance.GetCurrentSceneName(); }
	static T Get<T>(string name) where T : Component { return Host.Find(name).GetComponent<T>(); }
	static string TextOf(string name) { return Get<Text>(name).text; }
	static UI_ListItem_LevelInfo Level(int n) { return Get<UI_ListItem_LevelInfo>("UI_ListItem_LevelInfo" + n); }
	/// <summary>
	/// A level counts as locked when its lock image is active; the level's button is not inspected.
	/// </summary>
	static bool Locked(int n) { return Level(n).img_lock.gameObject.activeSelf; }
	static bool Active(string name) { return Host.Find(name).activeInHierarchy; }

	/// <summary>Presses a level (1-6) and waits for its channel list.</summary>
	static void OpenChannels(Play play, int n)
	{
		Host.Press("UI_ListItem_LevelInfo" + n, "go");
		// Waits for a cloned channel item, which appears only once the list has been filled.
		play.Until(() => Play.Shown("UI_ListItem_Chanel(Clone)"));
	}

	/// <summary>
	/// Returns as soon as the Room scene shows its ConnectHelper, so callers can read the
	/// connection settings the room was opened with.
	/// </summary>
	static void WaitForRoom(Play play) { play.Until(() => Scene() == "Room" && Play.Shown("ConnectHelper")); }

	static void BackToLobby(Play play)
	{
		// ExitNow leaves the table without the exit question; the wait covers the scene load back
		// to the lobby.
		Host.Press("PlayManager", "ExitNow");
		play.Until(() => Scene() == "Lobby" && Play.Shown("Panel_Lobby_Main"));
	}

	static void SignOutAndBackIn(Play play, string login)
	{
		// Logging out from settings returns to the title, where Play.Lobby waits for the login
		// panel before typing again. A fresh login makes the lobby fetch everything again.
		Host.Press("Panel_Lobby_Bottom", "OnClickSetting");
		Host.Press("Panel_Lobby_Setting", "OnClickLogout");
		play.Lobby(login);
	}

	[Fact]
	public void L1_LobbyShowsBalancesRankAndLevelsAndKeepsJackpotAndCountsFresh()
	{
		using (var play = new Play())
		{
			// 2,345,678 coins show as 2.35M, rounded to two decimals; 3,456,789 later shows as
			// 3.46M.
			play.Account("erin01", "Erin E", 2345678);
			play.Store.Accounts[0].Star = 1234;
			play.Lobby("erin01");
			Assert.Equal("2.35M", TextOf("m_textCoin"));
			Assert.Equal("1,234", TextOf("m_textStar"));
			Assert.Same(ImageManager.Instance.Rank[(int)DEF.Rank.Silver], Get<Panel_Lobby_Main>("Panel_Lobby_Main").m_MyLevelIcon.sprite);
			// The three texts are joined with spaces so level 4's name, minimum bet and bank are
			// compared in one assertion.
			Assert.Equal("Level4 100K~ 1M~", Level(4).txt_name.text + " " + Level(4).txt_betValue.text + " " + Level(4).txt_bankValue.text);
			// silver opens levels 1-3; level 4 is beyond the rank though the coins cover its bet
			Assert.Equal(new[] { false, false, false, true, true, true }, new[] { Locked(1), Locked(2), Locked(3), Locked(4), Locked(5), Locked(6) });
			Assert.Equal("5,000,000", TextOf("m_textJackpot"));

			play.Store.Jackpot = 6000000;
			// LevelUsers is zero-based, so index 2 is level 3's count. Both changes must reach the
			// screen without any press, within 30 game seconds.
			play.Store.LevelUsers[2] = 5;
			play.Until(() => TextOf("m_textJackpot") == "6,000,000" && Level(3).txt_userCount.text == "5", 30f);

			play.Store.Accounts[0].Coin = 3456789;
			bool told = false;
			// The coin change is expected only after an explicit user-info request; the flag
			// confirms its callback ran before the text is checked.
			ProcessManager.Instance.ReqGetUserInfoWithCallback(USER.MyInfo.accountId, () => told = true);
			play.Until(() => told && TextOf("m_textCoin") == "3.46M");
		}
	}

	[Fact]
	public void L1_BadgesAndTickerTellOnlyOfRequestsUnreadMailAndGiftsForMe()
	{
		using (var play = new Play())
		{
			string me = play.Account("erin01", "Erin E"), other = play.Account("frank1", "Frank F");
			play.Store.Friends.Add(new server::Server.Friendship { From = me, To = other });	// I asked: nothing to answer
			play.Store.AddMail(other, me).Check = 2;											// read
			play.Store.AddGift(me, other);														// I sent it: the receiver acts
			play.Lobby("erin01");
			play.Until(() => Play.Shown("Popup_Notice(Clone)"));		// the lobby's requests are answered
			// Three more seconds give a wrongly raised badge or ticker line time to appear before
			// their absence is asserted.
			Host.Run(3f, null, false);
			Assert.False(Active("m_ImgAskFriend") || Active("m_ImgMessage"));
			Assert.Equal("", TextOf("UI_TextScroll"));

			// Now each item points at this account: a request from a third account, unread mail
			// and a gift sent to it. They are seen only after signing in again.
			play.Store.Friends.Add(new server::Server.Friendship { From = play.Account("gina01", "Gina G"), To = me });
			play.Store.AddMail(other, me);
			play.Store.AddGift(other, me);
			SignOutAndBackIn(play, "erin01");
			play.Until(() => Active("m_ImgAskFriend") && Active("m_ImgMessage"));
			var seen = new HashSet<string>();
			var news = new[] { Play.Text("NewFriendMsg"), Play.Text("NewMsg"), Play.Text("NewGiftMsg") };
			// The ticker shows one line at a time, so every text seen is collected for up to 60
			// seconds until all three localized notices have passed. Order and blank lines do not
			// matter.
			play.Until(() => { seen.Add(TextOf("UI_TextScroll")); return seen.IsSupersetOf(news); }, 60f);
		}
	}

	[Fact]
	public void L1_NoticesShowOnEachEntryUntilSkippedForToday()
	{
		using (var play = new Play())
		{
			play.Account("erin01", "Erin E");
			play.Lobby("erin01");
			// Waits until the loading text hides, so the notice has its content before it is
			// closed.
			play.Until(() => Play.Shown("Popup_Notice(Clone)") && !Get<Popup_Notice>("Popup_Notice(Clone)").loadingText.activeSelf);
			Host.Press("Popup_Notice(Clone)", "OnClickClose");
			play.Until(() => !Play.Shown("Popup_Notice(Clone)"));

			SignOutAndBackIn(play, "erin01");
			play.Until(() => Play.Shown("Popup_Notice(Clone)"));
			// The "true" argument is the checked state of the skip-for-today toggle. Closing after
			// it must keep the notice away on the next entry.
			Host.Press("Popup_Notice(Clone)", "OnDontShowClick", "true");
			Host.Press("Popup_Notice(Clone)", "OnClickClose");
			SignOutAndBackIn(play, "erin01");
			Host.Run(3f, null, false);
			Assert.False(Play.Shown("Popup_Notice(Clone)"));
		}
	}

	[Fact]
	public void L2_PublicTableGoesThroughTheLevelsChannelListToTheRoom()
	{
		using (var play = new Play())
		{
			play.Account("erin01", "Erin E");
			play.Lobby("erin01");
			play.Store.LevelUsers[1] = 7;
			OpenChannels(play, 2);
			Host.Run(1f, null, false);
			Assert.Single(Host.Objects(), g => g.name == "UI_ListItem_Chanel(Clone)");	// only the level's own channel, not the private one
			Assert.Equal("Channel 1 7", TextOf("text_chaenl") + " " + TextOf("text_userCount"));
			Host.Press("UI_ListItem_Chanel(Clone)", "OnClikc");
			WaitForRoom(play);
			// Pressing level 2 gives port 11023 and level value 1; level 1 in the next test gives
			// port 10023.
			Assert.Equal((CommOptions.ConnectionMode.OpenPublic, play.Settings.GameHost, 11023, 1),
				(ServerDefine.connectionMode, ServerDefine.Address, ServerDefine.Port, ServerDefine.Level));
		}
	}

	[Fact]
	public void L2_AfterLeavingATableTheChannelWaitsForTheBlockAndClosingTheWaitCancels()
	{
		using (var play = new Play())
		{
			play.Account("erin01", "Erin E");
			play.Lobby("erin01");
			OpenChannels(play, 1);
			Host.Press("UI_ListItem_Chanel(Clone)", "OnClikc");
			WaitForRoom(play);
			BackToLobby(play);

			OpenChannels(play, 1);
			Host.Press("UI_ListItem_Chanel(Clone)", "OnClikc");
			play.Until(() => Play.Shown("Popup_ReEnterWait(Clone)") && TextOf("textTime") != "");
			// The remaining seconds are parsed out of the popup's rich text, e.g.
			// '<size=40>7</size> seconds' gives 7.
			int left = int.Parse(Regex.Match(TextOf("textTime"), @"<size=40>(\d+)</size> seconds").Groups[1].Value);
			Assert.InRange(left, 1, 10);
			Host.Press("Popup_ReEnterWait(Clone)", "OnClickClose");
			// Twelve seconds outlast the longest allowed block of ten, so the next press must go
			// straight in. Closing the popup earlier must have kept the lobby.
			Host.Run(12f, null, false);
			Assert.Equal("Lobby", Scene());
			Host.Press("UI_ListItem_Chanel(Clone)", "OnClikc");			// the block is over: straight in
			Assert.False(Play.Shown("Popup_ReEnterWait(Clone)"));
			WaitForRoom(play);

			BackToLobby(play);
			OpenChannels(play, 1);
			Host.Press("UI_ListItem_Chanel(Clone)", "OnClikc");
			play.Until(() => Play.Shown("Popup_ReEnterWait(Clone)"));
			// This time the popup is left open. After three seconds the block still holds, and
			// WaitForRoom's 20 seconds cover the rest of the block and the entry that follows
			// without another press.
			Host.Run(3f, null, false);
			Assert.Equal("Lobby", Scene());
			WaitForRoom(play);
			Assert.Equal(10023, ServerDefine.Port);
		}
	}

	[Fact]
	public void L3_PrivateTableTakesABankWithinLimitsAndCoinsThenOpensTheRoom()
	{
		using (var play = new Play())
		{
			play.Account("erin01", "Erin E", 100000);
			play.Lobby("erin01");
			Host.Press("Panel_Lobby_Main", "OnClickPrivate");
			play.Until(() => Play.Shown("Popup_PrivateRoom(Clone)"));
			foreach (string refused in new[] { "lots", "99", "100001" })		// not a number, under the minimum, over my coins
			{
				Host.Type("m_bankMoney", refused);
				// ControlBankMoney checks the typed bank. For each refused value the OK button
				// stays disabled, and pressing Enter anyway leaves the lobby in place.
				Host.Press("Popup_PrivateRoom(Clone)", "ControlBankMoney");
				Assert.False(Get<Popup_PrivateRoom>("Popup_PrivateRoom(Clone)").okButton.interactable, refused);
				Host.Press("Popup_PrivateRoom(Clone)", "OnClickEnter");
				Host.Run(1f, null, false);
				Assert.Equal("Lobby", Scene());
			}
			Host.Type("m_bankMoney", "5000");
			Host.Press("Popup_PrivateRoom(Clone)", "ControlBankMoney");
			Assert.True(Get<Popup_PrivateRoom>("Popup_PrivateRoom(Clone)").okButton.interactable);
			Host.Press("Popup_PrivateRoom(Clone)", "OnClickEnter");
			WaitForRoom(play);
			// The typed bank is passed on as the private room's bank size; private tables use port
			// 19923 and level 99.
			Assert.Equal((CommOptions.ConnectionMode.OpenPrivate, 5000, play.Settings.GameHost, 19923, 99),
				(ServerDefine.connectionMode, ServerDefine.PrivateRoomBankSize, ServerDefine.Address, ServerDefine.Port, ServerDefine.Level));
		}
	}

	[Fact]
	public void L4_InvitationPushOpensThePopupAndJoinsThatRoomOnlyInTheLobby()
	{
		using (var play = new Play())
		{
			string me = play.Account("erin01", "Erin E"), frank = play.Account("frank1", "Frank F");
			play.Lobby("erin01");
			// Arguments are sender, receiver, room id, port and coin; Play.Invite waits until
			// DBComm's success callback fires.
			play.Invite(frank, me, "77", 11023, 1000);
			play.Until(() => Play.Shown("Popup_Invite(Clone)"));
			// The popup text is two localized halves around the sender's display name.
			Assert.Equal(Play.Text("Invite1") + "Frank F" + Play.Text("Invite2"), TextOf("m_message"));
			Host.Press("Popup_Invite(Clone)", "OnClickOk");
			WaitForRoom(play);
			Assert.Equal((CommOptions.ConnectionMode.InvitePublic, "77", 11023, play.Settings.GameHost),
				(ServerDefine.connectionMode, ServerDefine.targetRoomId, ServerDefine.Port, ServerDefine.Address));

			// The same invitation now arrives while seated. Once the server's push queue is empty,
			// the push has been taken, and a second later no popup may show.
			play.Invite(frank, me, "77", 11023, 1000);
			play.Until(() => !play.PushesWaiting());
			Host.Run(1f, null, false);
			Assert.False(Play.Shown("Popup_Invite(Clone)"));
		}
	}

	[Fact]
	public void TooFewCoinsLockEveryLevelAndRefusePrivateTableAndInvitation()
	{
		using (var play = new Play())
		{
			string me = play.Account("erin01", "Erin E", 50), frank = play.Account("frank1", "Frank F");		// under level 1's bet of 100
			play.Lobby("erin01");
			Assert.All(new[] { 1, 2, 3, 4, 5, 6 }, n => Assert.True(Locked(n)));
			Host.Press("UI_ListItem_LevelInfo1", "go");
			// A press on a locked level must not open the channel list, even after three seconds.
			Host.Run(3f, null, false);
			Assert.False(Play.Shown("Popup_ChanelList(Clone)"));

			Host.Press("Panel_Lobby_Main", "OnClickPrivate");
			Assert.Equal(Play.Text("NotEnoughCoins"), play.Message());
			Assert.False(Play.Shown("Popup_PrivateRoom(Clone)"));

			play.Invite(frank, me, "77", 10023, 100);
			play.Until(() => Play.Shown("Popup_Invite(Clone)"));
			Host.Press("Popup_Invite(Clone)", "OnClickOk");
			Assert.Equal(Play.Text("NotEnoughCoins"), play.Message());
			play.Until(() => !Play.Shown("Popup_Invite(Clone)"));
			Assert.Equal("Lobby", Scene());
		}
	}

	[Fact]
	public void L15_SettingsSwitchLanguageAndSoundAndSignOut()
	{
		using (var play = new Play())
		{
			play.Account("erin01", "Erin E");
			play.Lobby("erin01");
			// Each tuple holds the setting handler, the level-1 Betting label expected in that
			// language, and the name of the toggle that must then be on.
			foreach (var (check, betting, toggle) in new[] { ("OnCheckBurmese", "လောင်းကြေး", "Burmese"), ("OnCheckThai", "เดิมพัน", "Thai") })
			{
				Host.Press("Panel_Lobby_Bottom", "OnClickSetting");
				Host.Press("Panel_Lobby_Setting", check);
				play.Until(() => Play.Shown("Panel_Lobby_Main") && !Play.Shown("Panel_Lobby_Setting") && Level(1).Betting.text == betting);
				Host.Press("Panel_Lobby_Bottom", "OnClickSetting");
				Assert.True(Get<Toggle>(toggle).isOn, toggle);
				Host.Press("Panel_Lobby_Setting", "Close", "false");
			}

			Host.Press("Panel_Lobby_Bottom", "OnClickSetting");
			AudioSource music = Get<AudioSource>("BGMPlayer");
			Assert.True(music.isPlaying);
			Get<Toggle>("m_soundButton").isOn = false;
			Host.Press("Panel_Lobby_Setting", "OnClickSound");
			Assert.False(music.isPlaying);
			// The default of 1 makes the check fail if the preference was never written.
			Assert.Equal(0, PlayerPrefs.GetInt(PREF.IsEnableSFX, 1));
			Get<Toggle>("m_soundButton").isOn = true;
			Host.Press("Panel_Lobby_Setting", "OnClickSound");
			Assert.True(music.isPlaying);

			Host.Press("Panel_Lobby_Setting", "OnClickLogout");
			play.Title();
			Assert.Equal("Title", Scene());
		}
	}

	[Fact]
	public void L16_PanelsOpenOverTheMainAndCloseBackToWhereTheyWereOpened()
	{
		using (var play = new Play())
		{
			play.Account("erin01", "Erin E");
			play.Lobby("erin01");
			Host.Press("Panel_Lobby_Bottom", "OnClickSetting");
			play.Until(() => Play.Shown("Panel_Lobby_Setting") && !Play.Shown("Panel_Lobby_Main"));
			Host.Press("Panel_Lobby_Bottom", "OnClickShop");				// from one panel to another
			// Opening the shop from settings hides both settings and main; closing it goes back to
			// settings, not to main.
			play.Until(() => Play.Shown("Panel_Lobby_Shop") && !Play.Shown("Panel_Lobby_Setting") && !Play.Shown("Panel_Lobby_Main"));
			Host.Press("Panel_Lobby_Shop", "Close", "false");
			play.Until(() => Play.Shown("Panel_Lobby_Setting") && !Play.Shown("Panel_Lobby_Shop") && !Play.Shown("Panel_Lobby_Main"));
			Host.Press("Panel_Lobby_Setting", "Close", "false");
			play.Until(() => Play.Shown("Panel_Lobby_Main") && !Play.Shown("Panel_Lobby_Setting"));
			Host.Run(1f, null, false);
			// After the panels settle, only the first of the lobby frame's eight panels stays
			// active.
			Assert.Equal(new[] { true, false, false, false, false, false, false, false },
				System.Array.ConvertAll(Get<Framework_Lobby>("Framework_Lobby").m_panels, p => p.gameObject.activeSelf));
		}
	}
}
