/*
 * Covers what happens between start and login. The tests cover a newer app version, a downloaded
 * patch, store-account sign-in and account change, per-channel saved battles, the other store
 * listeners, and maintenance. Tests that change Scenes.NormalLogin or StoreSdk.Listener reset them
 * in finally blocks, since these settings are not owned by one Play.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class VersionTests
{
	[Fact]
	public void ANewerAppVersionOffersTheStoreAndQuits()
	{
		using (Play play = new Play())
		{
			// Declining the new-app prompt requests a quit and the login page never shows Join.
			play.Do("server AppVersion 1.1").ToLogin().Do("NewAppCon ClickNoBTN NewAppCon");
			Assert.True(play.Host.QuitRequested);
			Assert.False(play.Shows("Join"));
		}
	}

	[Fact]
	public void ANewerPatchIsDownloadedAndItsResourcesLoaded()
	{
		using (Play play = new Play())
		{
			// Accepting the download must write the bundle under assetbundle, store patch version
			// 1.1, record the single load row ("HeroAtlas2", "Y") and create the HeroAtlas2
			// object.
			play.Do("server PatchVersion 1.1", "server PatchList 1.1,HeroAtlas2.unity3d;HeroAtlas2,Y").ToLogin().Do("NewDownCon ClickYesBTN NewDownCon");
			Assert.True(File.Exists(Path.Combine(play.Host.DataPath, "assetbundle", "HeroAtlas2")));
			Assert.Equal("1.1", play.Rows("SELECT PATCH_VERSION FROM TBMB_OPTION").Single()[0]);
			Assert.Equal(new[] { "HeroAtlas2", "Y" }, play.Rows("SELECT * FROM TBMB_LOAD_RESOURCE_LIST").Single());
			Assert.NotNull(GameObject.Find("HeroAtlas2"));
			Assert.True(play.Shows("Join"));
		}
	}

	[Fact]
	public void TheStoreAccountSignsInAndAChangedAccountStopsPlay()
	{
		Scenes.NormalLogin = false;
		try
		{
			using (Play play = new Play())
			{
				// Restarting mid-battle and declining the saved game returns to home with a single
				// server member, device-1.
				play.Join("store").MoveUntil("StageClearPop/Contents").Do("restart", "tap 1", "tap StartImg", "MenuGameLoadPop ClickNoBTN");
				Assert.Equal("device-1", play.Host.Server.Members.Single().Uin);
				Assert.Equal("gomainpage_home", PageManager.instance.mNowPageName);
				// Changing membership signs in under the new uin device-1-1 and shows the
				// server-check popup.
				play.Do("PageManager Click_MainBtn gomainpage_etc", "Page_ETC Click_ChangeMemberShip");
				Assert.Equal("device-1-1", BaiduEventListener.instance.m_sLoginUin);
				Assert.True(play.Shows("ServerCheckPop/Contents"));
			}
		}
		finally { Scenes.NormalLogin = true; }
	}

	[Fact]
	public void AStoreMemberStartsAgainOnItsChannelWithItsSavedBattleAndAnotherChannelRestores()
	{
		Scenes.NormalLogin = false;
		try
		{
			using (Play play = new Play())
			{
				// A battle reaching stage 2/3 on channel 2 records 2 as the last joined server.
				play.Do("server Channel Channel 2", "restart", "tap 2", "tap StartImg", "Page_Login OnSubmit store", "mComfirmPopup_yesno ClickYes", "tap Char1")
					.MoveUntil("StageText: 2/3");
				Assert.Equal(2, dbAccess.instance.GetLastJoinServer());
				play.Do("restart", "tap 2", "tap StartImg");
				Assert.True(MenuGameLoadPop.instance.m_bShow);
				// Channel 1 has no saved state to load, and choosing it moves the last joined
				// server back to 1.
				play.Do("restart", "tap 1", "tap StartImg");
				Assert.False(SaveLoadManager.instance.LoadSaveState());
				Assert.Equal(1, dbAccess.instance.GetLastJoinServer());
			}
		}
		finally { Scenes.NormalLogin = true; }
	}

	[Fact]
	public void TheOtherStoresSignInTheSameWay()
	{
		using (Play play = new Play())
		{
			try
			{
				// Each listener is selected before its own login call, and the listener is reset
				// before the asserts. UCGameSdk logging in again with true switches to device-1-1
				// and flags an account change.
				StoreSdk.Listener = "API91COMEventListener";
				API91COMEventListener.instance.NormalLogin();
				StoreSdk.Listener = "DownJoyEventListener";
				DownJoyEventListener.instance.Login();
				StoreSdk.Listener = "UCGameSdk";
				UCGameSdk.instance.login(false, string.Empty);
				UCGameSdk.instance.login(true, string.Empty);
			}
			finally { StoreSdk.Listener = "BaiduEventListener"; }
			Assert.Equal("device-1", API91COMEventListener.instance.m_sLoginUin);
			Assert.Equal("device-1", DownJoyEventListener.instance.m_sLoginUin);
			Assert.Equal("device-1-1", UCGameSdk.instance.m_sLoginUin);
			Assert.True(UCGameSdk.instance.m_bChangeAccount);
		}
	}

	[Fact]
	public void MaintenanceShowsItsMessageAndQuits()
	{
		using (Play play = new Play())
		{
			// After a restart, the maintenance text set on the server appears in the check popup,
			// and confirming it requests a quit.
			play.Join().Do("server Maintenance \"Back at noon.\"", "restart", "tap 1", "tap StartImg");
			Assert.True(play.Shows("ServerCheckPop/Contents: Back at noon."));
			play.Do("ServerCheckPop ClickYesBTN");
			Assert.True(play.Host.QuitRequested);
		}
	}
}
