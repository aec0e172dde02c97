using Xunit;

public class TitleTests
{
	[Fact]
	public void StartUpGatePassesToTheTitle()
	{
		using (var play = new Play())
		{
			play.Until(() => Play.Shown("Splash") == false && Play.Shown("Panel_VersionCheck") == false);
			Assert.Contains("\"Sign In\"", Host.Screen());
		}
	}

	[Fact]
	public void MaintenanceShowsTheServersMessage()
	{
		using (var play = new Play())
		{
			play.Settings.Maintenance = "Back at noon";
			play.Until(() => Play.Shown("Inspect"));
			Assert.Contains("\"Back at noon\"", Host.Screen());
			Assert.True(Play.Shown("Panel_VersionCheck"));
		}
	}

	[Fact]
	public void NewerVersionShowsTheUpdatePanel()
	{
		using (var play = new Play())
		{
			play.Settings.Version = 47;
			play.Until(() => Play.Shown("Update"));
			Host.Press("UpdateManager", "OnClickUpdate");
			Assert.Equal("http://127.0.0.1:" + play.Settings.WebPort + "/download", UnityEngine.Application.lastOpenedURL);
		}
	}

	[Fact]
	public void ServerDownShowsTheErrorAndRetryPassesOnceItIsUp()
	{
		using (var play = new Play(serverUp: false))
		{
			play.Until(() => Play.Shown("Error"));
			play.StartServer();
			Host.Press("UpdateManager", "OnClickRetry");
			play.Until(() => !Play.Shown("Panel_VersionCheck"));
		}
	}
}
