/*
 * Checks that a fresh session shows the channel, then the version check, and a centred login page
 * offering Join.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void StartReachesTheLoginPage()
	{
		using (Play play = new Play())
		{
			Assert.True(play.Shows("Channel 1"));
			play.ToLogin();
			Assert.True(play.Shows("Checking App Version"));
			Assert.Equal(Vector3.zero.x, Page_Login.instance.transform.localPosition.x);
			Assert.True(play.Shows("Join"));
		}
	}
}
