/*
 * End-to-end lobby tests that press the client's UI through Host and wait with play.Until, then
 * check the server's account records in play.Store against the client's USER.MyInfo, where ip is
 * coins, rp stars and ticket tickets. Each test opens a Play, creates accounts, logs one into the
 * lobby and drives one feature: roulette spins, star purchases in the shop, the free-coin ad with
 * its cooldown, the profile level bar, the Facebook link and the change of password, e-mail and
 * phone. Small helpers open panels, type into fields and compare balances.
 */
extern alias server;
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>Issue 7: roulette (L10), shop (L11), free coins (L12), profile (L13), change password, e-mail, phone (L14).</summary>
public class ShopTests
{
	// The stand-in's roulette_list, slot by slot: what each pays ("jackpot" pays that per cent of the jackpot in coins).
	static readonly (string field, int amount)[] Slots =
		{ ("coin", 1000), ("star", 1), ("coin", 5000), ("ticket", 1), ("coin", 10000), ("star", 5), ("coin", 50000), ("jackpot", 1) };

	/// <summary>
	/// Gives the live panel instance, so tests read its fields directly.
	/// </summary>
	static T Panel<T>() where T : UI_Panel { return UIManager.Instance.GetPanel<T>(); }

	static void SameBalances(server::Server.Account a)
	{
		// One tuple so a failure shows all three balances of both sides at once.
		Assert.Equal((a.Coin, a.Star, a.Ticket), (USER.MyInfo.ip, USER.MyInfo.rp, USER.MyInfo.ticket));
	}

	static Panel_Lobby_Roulette OpenRoulette(Play play)
	{
		Host.Press("Panel_Lobby_Main", "OnClickRoulette");
		var roulette = Panel<Panel_Lobby_Roulette>();
		// Waits for the last of the eight slot texts, so the wheel's list has loaded and not only
		// the panel.
		play.Until(() => Play.Shown("Panel_Lobby_Roulette") && roulette.m_items[7].m_text.text.Length > 0);
		return roulette;
	}

	[Fact]
	public void RouletteSpinsTakeATicketAndPayTheDrawnSlotUntilNoTicketIsLeft()
	{
		using (var play = new Play())
		{
			var a = play.Store.ById(play.Account("rita01", "Rita R"));
			// One ticket: the loop stops once tickets run out, while ticket prizes keep it going,
			// hence the 20-spin guard.
			a.Ticket = 1;
			play.Lobby("rita01");
			var roulette = OpenRoulette(play);
			for (int spins = 0; USER.MyInfo.ticket > 0; spins++)
			{
				Assert.True(spins < 20, "a ticket prize every spin");
				var before = (a.Coin, a.Star, a.Ticket);
				// Read before the spin, as the jackpot slot pays a percentage of it: a jackpot of
				// 200,000 at 1 gives (long)(200,000 * 1 / 100f) = 2,000 coins.
				long jackpot = GameManager.Instance.GetFrameworkLobby().jackpot;
				Host.Press("Panel_Lobby_Roulette", "OnClickSpin");
				Assert.False(roulette.m_spin.interactable);
				// Up to 60 s for the wheel to stop and the result to show.
				play.Until(() => roulette.m_spin.interactable && roulette.m_result.gameObject.activeSelf, 60f);
				// The drawn slot index, 0 to 7, indexes both Slots and the wheel items.
				int where = int.Parse(roulette.m_txtTest.text);
				var (field, amount) = Slots[where];
				Assert.Equal(roulette.m_items[where].m_text.text, roulette.m_result.m_num.text);
				for (int i = 0; i < Slots.Length; i++) Assert.Equal(i == where, roulette.m_items[i].m_selected.gameObject.activeSelf);
				long prize = field == "jackpot" ? (long)(jackpot * amount / 100f) : amount;
				Assert.Equal(before.Coin + (field == "coin" || field == "jackpot" ? prize : 0), a.Coin);
				Assert.Equal(before.Star + (field == "star" ? prize : 0), a.Star);
				// Each spin costs a ticket and a ticket prize gives one back: from 1 ticket, slot
				// 3 leaves 1 - 1 + 1 = 1 and the loop spins again.
				Assert.Equal(before.Ticket - 1 + (field == "ticket" ? prize : 0), a.Ticket);
				SameBalances(a);
				// Hiding the result keeps the next wait from passing on this spin's result.
				roulette.m_result.gameObject.SetActive(false);
			}
			var spent = (a.Coin, a.Star, a.Ticket);
			Host.Press("Panel_Lobby_Roulette", "OnClickSpin");
			// With no ticket left the spin is refused, nothing changes and the button stays
			// usable.
			Assert.Equal(Play.Text("NeedTicket"), play.Message());
			Assert.Equal(spent, (a.Coin, a.Star, a.Ticket));
			Assert.True(roulette.m_spin.interactable);
		}
	}

	[Fact]
	public void RouletteSpinTheServerRefusesKeepsBalancesAndFreesTheWheel()
	{
		using (var play = new Play())
		{
			var a = play.Store.ById(play.Account("sven02", "Sven S"));
			play.Lobby("sven02");
			var roulette = OpenRoulette(play);
			// With the account gone the server fails the spin.
			play.Store.Accounts.Remove(a);   // the server no longer knows the account
			Host.Press("Panel_Lobby_Roulette", "OnClickSpin");
			Assert.Equal("DB Error : -100", play.Message());
			Assert.True(roulette.m_spin.interactable && roulette.m_close.interactable);
			// After the refusal the click blocker is off and the wheel is not spinning, and the
			// client keeps a new account's balances of 100,000 coins, 10 stars and 3 tickets.
			Assert.False(UIManager.Instance.nonClick.activeSelf || roulette.RouletteSpinning || roulette.m_result.gameObject.activeSelf);
			Assert.Equal((100000L, 10, 3), (USER.MyInfo.ip, USER.MyInfo.rp, USER.MyInfo.ticket));
		}
	}

	[Fact]
	public void ShopBuysTicketsAndCoinsWithStarsAndRefusesTooFewStars()
	{
		using (var play = new Play())
		{
			var a = play.Store.ById(play.Account("tina03", "Tina T"));
			play.Lobby("tina03");
			Host.Press("Panel_Lobby_Main", "OnClickAddCoin");
			play.Until(() => Play.Shown("UI_ListItem_ShopCoin(Clone)") && Play.Shown("UI_ListItem_ShopTicket(Clone)"));

			// From 10 stars and 3 tickets this leaves 8 stars and 4 tickets.
			Host.Press("UI_ListItem_ShopTicket(Clone)", "OnClickBuy");              // 1 ticket for 2 stars
			Assert.Equal(Play.Text("Buy"), play.Message());
			// Waits for the client's balance before comparing both sides.
			play.Until(() => USER.MyInfo.rp == 8);
			Assert.Equal((100000L, 8, 4), (a.Coin, a.Star, a.Ticket));
			SameBalances(a);

			Host.Press("UI_ListItem_ShopCoin(Clone)", "OnClickBuy");                // 10,000 coins for 1 star, then No
			// The first press only asks; No closes the box and buys nothing.
			Host.Press("Popup_MessageBox(Clone)", "OnClickNegative");
			play.Until(() => !Play.Shown("Popup_MessageBox(Clone)"));
			Host.Press("UI_ListItem_ShopCoin(Clone)", "OnClickBuy");                // and Yes
			Assert.Equal(Play.Text("Buy"), play.Message());
			play.Until(() => USER.MyInfo.rp == 7);
			// 100,000 + 10,000 = 110,000 coins and 8 - 1 = 7 stars.
			Assert.Equal((110000L, 7, 4), (a.Coin, a.Star, a.Ticket));
			SameBalances(a);
			play.Until(() => Host.Find("InfoStar").GetComponentInChildren<UnityEngine.UI.Text>().text == "7");

			Host.Press("UI_ListItem_ShopCoin(Clone)#2", "OnClickBuy");              // 10 stars
			Assert.Equal(Play.Text("NotEnoughStars"), play.Message());
			Host.Press("UI_ListItem_ShopTicket(Clone)#3", "OnClickBuy");            // 20 stars
			Assert.Equal(Play.Text("NotEnoughStars"), play.Message());
			// One more second so a late reply would show before the unchanged balances are
			// checked.
			Host.Run(1f, null, false);
			Assert.Equal((110000L, 7, 4), (a.Coin, a.Star, a.Ticket));
		}
	}

	[Fact]
	public void FreeCoinsAdPaysAndTheButtonCoolsDown()
	{
		using (var play = new Play())
		{
			var a = play.Store.ById(play.Account("uma04", "Uma U"));
			play.Lobby("uma04");
			var main = Panel<Panel_Lobby_Main>();
			play.Until(() => main.m_FreeCoinButton.interactable);
			Host.Press("Panel_Lobby_Main", "ConfirmShowAd");
			play.Until(() => Play.Shown("Popup_MessageBox(Clone)"));
			var confirm = Host.Find("Popup_MessageBox(Clone)");
			// The confirmation is the two texts around the amount.
			Assert.Equal(Play.Text("Ads1") + 100000 + Play.Text("Ads2"), confirm.GetComponent<Popup_MessageBox>().textDesc.text);
			confirm.GetComponent<Popup_MessageBox>().OnClickPositive();   // the ad plays and completes, its message opens
			// Unity's bool on a destroyed object is false, so this waits until the box is gone.
			play.Until(() => !confirm);
			Assert.Equal("100000 coin presented !!", play.Message());
			// 100,000 at the start plus the 100,000 reward.
			play.Until(() => USER.MyInfo.ip == 200000);
			Assert.Equal(200000, a.Coin);
			SameBalances(a);
			// The button locks and its countdown reads 2, a colon or space, then 40 to 59.
			play.Until(() => !main.m_FreeCoinButton.interactable && Regex.IsMatch(main.m_freeCoinOverText.text, "^2[: ][45][0-9]$"));
			// Advances 180 s, past the remaining cooldown.
			Engine.Tick(180f);   // three minutes on
			play.Until(() => main.m_FreeCoinButton.interactable && main.m_freeCoinOverText.text == "");
		}
	}

	static void Profile(Play play, string login, long coin)
	{
		play.Account(login, "Vic " + login, coin);
		play.Lobby(login);
		Host.Press("Panel_Lobby_Main", "OnClickProfile");
		play.Until(() => Play.Shown("Panel_Lobby_UserInfo"));
		// A short run lets the panel fill before it is read.
		Host.Run(0.2f, null, false);
	}

	static void LevelBar(string min, string max, float fill, int rank)
	{
		var info = Panel<Panel_Lobby_UserInfo>();
		Assert.Equal((min, max), (info.m_textMin.text, info.m_textMax.text));
		// The fill is compared to four decimals, and the rank icon must be the very sprite the
		// manager gives for that rank.
		Assert.Equal(fill, info.m_expBar.fillAmount, 4);
		Assert.Same(ImageManager.Instance.GetRankImage((DEF.Rank)rank), info.m_LevelIcon.sprite);
	}

	[Fact]
	public void ProfileShowsBalancesRankAndLevelBar()
	{
		using (var play = new Play())
		{
			Profile(play, "vic05", 1050000);
			var info = Panel<Panel_Lobby_UserInfo>();
			Assert.Equal(("Vic vic05", "1,050,000", "10", "3"),
				(info.m_textName.text, info.m_textCoin.text, info.m_textStar.text, info.m_textTicket.text));
			// (1,050,000 - 100,000) / (2,000,000 - 100,000) = 950,000 / 1,900,000 = 0.5 at rank 1.
			LevelBar("100,000", "2,000,000", 0.5f, 1);
		}
	}

	[Fact]
	public void LevelBarAtTheLowestAndTheTopLevel()
	{
		using (var play = new Play())
		{
			Profile(play, "vic06", 25000);
			// 25,000 / 100,000 = 0.25 at the lowest rank.
			LevelBar("0", "100,000", 0.25f, 0);
			// Back to the title so a second account can log in within the same Play.
			GameManager.Instance.ToTitle();
			Profile(play, "vic07", 150000000);
			// Past the top the bar's ends meet and it is full at rank 5.
			LevelBar("100,000,000", "100,000,000", 1f, 5);
		}
	}

	[Fact]
	public void FacebookLinkIsSavedAndAnIdLinkedElsewhereRefused()
	{
		// The finally clears the Facebook variables, so later tests do not see them.
		try
		{
			using (var play = new Play())
			{
				// Another account already holds this id, so linking it must be refused.
				play.Store.ById(play.Account("xena08", "Xena X")).FbId = "fb808";
				var a = play.Store.ById(play.Account("will09", "Will W"));
				play.Lobby("will09");
				Host.Press("Panel_Lobby_Main", "OnClickProfile");
				Environment.SetEnvironmentVariable("FB_USER_ID", "fb808");
				Environment.SetEnvironmentVariable("FB_USER_NAME", "Will Fb");
				Environment.SetEnvironmentVariable("FB_USER_EMAIL", "will@example.org");
				Host.Press("Panel_Lobby_UserInfo", "OnClickFBLogin");
				Assert.Equal("Facebook ID duplication", play.Message());
				// The refused link leaves this account unlinked.
				Assert.Equal("", a.FbId);
				Environment.SetEnvironmentVariable("FB_USER_ID", "fb909");
				// A successful link reloads the lobby, which shows as a different lobby object.
				var lobby = UnityEngine.Object.FindObjectOfType<Framework_Lobby>();
				Host.Press("Panel_Lobby_UserInfo", "OnClickFBLogin");
				play.Until(() => UnityEngine.Object.FindObjectOfType<Framework_Lobby>() != lobby);	// the answer takes me back to the lobby
				Assert.Equal("fb909", USER.MyInfo.facebookId);		// read from that answer, before the lobby asks again
				play.Until(() => a.FbId == "fb909" && USER.MyInfo.facebookId == "fb909" && Play.Shown("Panel_Lobby_Main"));
				// The account keeps its own name and e-mail, not those set in the variables.
				Assert.Equal(("Will W", "will09@example.org"), (USER.MyInfo.name, USER.MyInfo.email));
			}
		}
		finally
		{
			foreach (string v in new[] { "FB_USER_ID", "FB_USER_NAME", "FB_USER_EMAIL" }) Environment.SetEnvironmentVariable(v, null);
		}
	}

	static Panel_Lobby_ChangeUserInfo OpenChange(Play play)
	{
		Host.Press("Panel_Lobby_Main", "OnClickProfile");
		Host.Press("Panel_Lobby_UserInfo", "OnClickChange");
		play.Until(() => Play.Shown("Panel_Lobby_ChangeUserInfo"));
		return Panel<Panel_Lobby_ChangeUserInfo>();
	}

	static string Change(Play play, string button, params string[] fieldThenText)
	{
		// Field names and texts alternate and are typed in order; an odd count would run past the
		// end.
		for (int i = 0; i < fieldThenText.Length; i += 2) Host.Type(fieldThenText[i], fieldThenText[i + 1]);
		Host.Press("Panel_Lobby_ChangeUserInfo", button);
		return play.Message();
	}

	[Fact]
	public void ChangePasswordEmailAndPhoneAreSavedAndShown()
	{
		using (var play = new Play())
		{
			var a = play.Store.ById(play.Account("yara10", "Yara Y"));
			play.Lobby("yara10");
			var change = OpenChange(play);
			// Matching fields succeed and the server stores the new password.
			Assert.Equal(Play.Text("Success"), Change(play, "OnClickPassword", "m_inputPassword", "newpw99", "m_inputPasswordConfirm", "newpw99"));
			Assert.Equal("newpw99", a.Password);
			Assert.Equal(Play.Text("Success"), Change(play, "OnClickEmail", "m_inputMail", "yara.new@example.org"));
			Assert.Equal(Play.Text("Success"), Change(play, "OnClickPhone", "m_inputPhone", "0998877665"));
			Assert.Equal(("yara.new@example.org", "0998877665"), (a.Email, a.Phone));
			// Every button is usable again after its request.
			Assert.True(change.m_btnPassword.interactable && change.m_btnEmail.interactable && change.m_btnPhone.interactable);
			Host.Press("Panel_Lobby_ChangeUserInfo", "OnClickClose");
			Host.Press("Panel_Lobby_UserInfo", "OnClickChange");
			play.Until(() => Play.Shown("Panel_Lobby_ChangeUserInfo"));
			// Reopened, the panel shows the saved e-mail and phone and an empty password field.
			Assert.Equal(("yara.new@example.org", "0998877665", ""), (change.m_inputMail.text, change.m_inputPhone.text, change.m_inputPassword.text));
		}
	}

	[Fact]
	public void ChangeRefusesMismatchTooShortUnchangedAndTakenByOthers()
	{
		using (var play = new Play())
		{
			var other = play.Store.ById(play.Account("zoe11", "Zoe Z"));
			var a = play.Store.ById(play.Account("zack12", "Zack Z"));
			play.Lobby("zack12");
			OpenChange(play);
			Assert.Equal(Play.Text("CheckPassword"), Change(play, "OnClickPassword", "m_inputPassword", "newpw99", "m_inputPasswordConfirm", "newpw98"));
			Assert.Equal(Play.Text("PasswordShort"), Change(play, "OnClickPassword", "m_inputPassword", "abcd", "m_inputPasswordConfirm", "abcd"));
			// The password the account already has is refused as unchanged.
			Assert.Equal(Play.Text("PasswordDuplicate"), Change(play, "OnClickPassword", "m_inputPassword", "secret1", "m_inputPasswordConfirm", "secret1"));
			Assert.Equal(Play.Text("E-MailShort"), Change(play, "OnClickEmail", "m_inputMail", "a@b."));
			// The account's own e-mail, like another account's, is refused.
			Assert.Equal(Play.Text("E-MailDuplicate"), Change(play, "OnClickEmail", "m_inputMail", "zack12@example.org"));
			Assert.Equal(Play.Text("E-MailDuplicate"), Change(play, "OnClickEmail", "m_inputMail", other.Email));
			Assert.Equal(Play.Text("PhoneShort"), Change(play, "OnClickPhone", "m_inputPhone", "0912"));
			Assert.Equal(Play.Text("PhoneDuplicate"), Change(play, "OnClickPhone", "m_inputPhone", a.Phone));
			Assert.Equal(Play.Text("PhoneDuplicate"), Change(play, "OnClickPhone", "m_inputPhone", other.Phone));
			// No refusal stored anything: the password, e-mail and phone, which is 09 and the
			// account id, are as created.
			Assert.Equal(("secret1", "zack12@example.org", "09" + a.AccountId), (a.Password, a.Email, a.Phone));
			Assert.True(Panel<Panel_Lobby_ChangeUserInfo>().m_btnEmail.interactable);
		}
	}
}
