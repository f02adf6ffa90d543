using System.Linq;
using SA.Common.Pattern;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FrontendJobTests
{
	[Fact]
	public void StartUpShowsTheMainMenuAndReachesTheServer()
	{
		Game.Start();
		Game.Wait(1.0f);

		Assert.True(Game.Shown("MainMenuCanvas"));
		Assert.False(Game.Shown("NavigationCanvas"));
		Assert.True(Game.Get<AudioSource>("GlobalMusicManager").isPlaying);
		Assert.Equal(Color.clear, Game.Get<Image>("GlobalFullscreenFader/Image").color);
		Assert.Contains(Singleton<UM_NotificationController>.instance.GetType().Name, "UM_NotificationController");
		Assert.Contains("device-" + System.Environment.MachineName, GameServer.DeviceTokens);
		Assert.Equal("Player", Game.Text("MainMenuCanvas/SocialText"));
		Assert.NotNull(CommsManager.GetServerInfoData());
		Assert.True(Game.Data.DailyQuestSystemIsActive() == false);
	}
}
