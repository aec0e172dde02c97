/*
 * Checks the client's start-up gate and the title screen's account jobs against a Play session
 * whose server settings a test changes before the gate finishes. TitleTests covers a normal start,
 * maintenance, a forced or optional newer version, and a server that is down. TitleJobsTests
 * covers registering, logging in with a password, and logging in through Facebook with an identity
 * read from environment variables.
 */
using Xunit;

public class TitleTests
{
	[Fact]
	public void StartUpGatePassesToTheTitle()
	{
		using (var play = new Play())
		{
			// The gate is passed once both the splash and the version-check panel are gone and the
			// title's Sign In button is listed.
			play.Until(() => Play.Shown("Splash") == false && Play.Shown("Panel_VersionCheck") == false);
			Assert.Contains("\"Sign In\"", Host.Screen());
		}
	}

	[Fact]
	public void MaintenanceShowsTheServersMessage()
	{
		using (var play = new Play())
		{
			// A maintenance text keeps the version-check panel up and shows that text on the
			// Inspect view.
			play.Settings.Maintenance = "Back at noon";
			play.Until(() => Play.Shown("Inspect"));
			Assert.Contains("\"Back at noon\"", Host.Screen());
			Assert.True(Play.Shown("Panel_VersionCheck"));
		}
	}

	[Fact]
	public void ForcedNewerVersionShowsTheUpdatePanelAndAnOptionalOneLetsThePlayerIn()
	{
		using (var play = new Play())
		{
			play.Settings.Version = 47;
			play.Settings.Forced = true;
			// A forced newer version offers only Update and Exit.
			play.Until(() => Play.Shown("Update"));
			Assert.Contains("Update/ButtonUpdate: button\n      Update/ButtonExit: button", Host.Screen());
			Host.Press("UpdateManager", "OnClickUpdate");
			// Update must open the download address on the session's web port.
			Assert.Equal("http://127.0.0.1:" + play.Settings.WebPort + "/download", UnityEngine.Application.lastOpenedURL);
		}
		using (var play = new Play())
		{
			// The same version without Forced lets the gate pass.
			play.Settings.Version = 47;
			play.Until(() => !Play.Shown("Splash") && !Play.Shown("Panel_VersionCheck"));
		}
	}

	[Fact]
	public void ServerDownShowsTheErrorAndRetryPassesOnceItIsUp()
	{
		using (var play = new Play(serverUp: false))
		{
			play.Until(() => Play.Shown("Error"));
			Assert.Contains("Error/ButtonRetry: button\n      Error/ButtonExit: button", Host.Screen());
			// The server is started only after the Error view shows, so Retry is what gets the
			// client past the gate.
			play.StartServer();
			Host.Press("UpdateManager", "OnClickRetry");
			play.Until(() => !Play.Shown("Panel_VersionCheck"));
			Host.Press("UpdateManager", "OnClickExit");
			// Exit ends by asking the application to quit.
			play.Until(() => UnityEngine.Application.quitRequested);
		}
	}
}

public class TitleJobsTests
{
	[Fact]
	public void RegisterThenTakenIdAndFormChecks()
	{
		using (var play = new Play())
		{
			play.Title();
			play.Register("alice1", "secret1", "Alice A", "alice@example.org", "0912345678");
			Assert.Equal(Play.Text("Registered"), play.Message());
			Assert.True(Play.Shown("Panel_Title_Main"));
			// A taken ID is refused with IDDuplicate.
			play.Register("alice1", "secret2", "Alice B", "alice2@example.org", "0912345679");
			Assert.Equal(Play.Text("IDDuplicate"), play.Message());
			play.Register("bob", "secret1", "Bobby B", "bob@example.org", "0911111111");
			Assert.Equal(Play.Text("IDShort"), play.Message());
			// A three-letter ID is refused with IDShort, and no account with it is stored.
			Assert.Equal(0, play.Accounts("bob"));
		}
	}

	[Fact]
	public void LoginRefusesEmptyAndWrongThenLandsInTheLobby()
	{
		using (var play = new Play())
		{
			play.Title();
			play.Register("carol7", "secret7", "Carol C", "carol@example.org", "0922222222");
			// The registration reply is read and dropped before the login attempts.
			play.Message();
			play.Login("carol7", "");
			Assert.Equal(Play.Text("CheckIDPassword"), play.Message());
			// A wrong password ends in a message box, after which the sign-in button must be
			// usable again.
			play.Login("carol7", "wrong77");
			play.Until(() => Play.Shown("Popup_MessageBox(Clone)"));
			play.Message();
			Assert.True(GameObject("Panel_Title_Main").GetComponent<Panel_Title_Main>().m_ButtonSignIn.interactable);
			play.Login("carol7", "secret7");
			play.Until(() => GameManager.Instance.GetCurrentSceneName() == "Lobby");
			Assert.Equal("Carol C", USER.MyInfo.name);
			// A successful login stores the ID as the last login ID in PlayerPrefs.
			Assert.Equal("carol7", UnityEngine.PlayerPrefs.GetString(PREF.LastLoginId, ""));
		}
	}

	static UnityEngine.GameObject GameObject(string name) { return Host.Find(name); }

	[Fact]
	public void FacebookNewUserGivesEmailThenKnownUserLandsInTheLobby()
	{
		// Environment variables are process-wide, so the finally block clears both even if the
		// test fails.
		System.Environment.SetEnvironmentVariable("FB_USER_ID", "fb4242");
		System.Environment.SetEnvironmentVariable("FB_USER_NAME", "Dana D");
		try
		{
			using (var play = new Play())
			{
				play.Title();
				Host.Press("Panel_Title_Main", "OnClickLoginFacebook");
				Host.Press("Popup_FacebookLogin", "OnClickYes");
				// An unknown Facebook user is asked for an email before reaching the lobby.
				play.Until(() => Play.Shown("Popup_FacebookEmail"));
				Host.Type("m_email", "dana@example.org");
				Host.Press("Popup_FacebookEmail", "OnClickOk");
				play.Until(() => GameManager.Instance.GetCurrentSceneName() == "Lobby");
				// The Facebook ID is stored against that email, so the second login below goes
				// straight to the lobby without the email prompt.
				Assert.Equal("fb4242", play.FacebookIdOf("dana@example.org"));
				GameManager.Instance.ToTitle();
				play.Title();
				Host.Press("Panel_Title_Main", "OnClickLoginFacebook");
				Host.Press("Popup_FacebookLogin", "OnClickYes");
				play.Until(() => GameManager.Instance.GetCurrentSceneName() == "Lobby");
				Assert.Equal("Dana D", USER.MyInfo.name);
			}
		}
		finally { System.Environment.SetEnvironmentVariable("FB_USER_ID", null); System.Environment.SetEnvironmentVariable("FB_USER_NAME", null); }
	}
}
