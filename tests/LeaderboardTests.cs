using CalnoTec;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LeaderboardTests
{
	[Fact]
	public void TheTesterButtonsStoreAScoreAndReadItBack()
	{
		using (Game game = new Game())
		{
			game.Run("page Test", "click Test/AddPlayer");
			// On a freshly started server the first added player gets id 1.
			Assert.Equal(1, LeaderboardManager.Instance.playerID);
			game.Run("click Test/SendScore", "click Test/GetScores", "click Test/GetLeaderboard");
			Assert.Contains("[{\"l\":1,\"s\":1500}]", game.Output);
			Assert.Contains("[{\"f\":\"10001\",\"n\":\"10001 - CalnoTec Tester\",\"s\":1500}]", game.Output);
			JSONNode levels = null;
			// Only the known id comes back; 99 has no player, so the list holds a single entry.
			LeaderboardManager.Instance.GetMaxLevelForFacebookUsers(new[] { "10001", "99" }, result => levels = result);
			game.Frames(0.1f);
			Assert.Equal("10001", levels[0]["facebook_id"].Value);
			Assert.Equal(1, levels[0]["level"].AsInt);
			Assert.Equal(1, levels.Count);
		}
	}

	[Fact]
	public void AnUnreachableServerGivesNullAndNoPlayer()
	{
		using (Game game = new Game(serverUp: false))
		{
			bool continued = false;
			LeaderboardManager.Instance.continueAction = () => continued = true;
			LeaderboardManager.Instance.AddPlayer("10001", "Ana");
			game.Frames(0.1f);
			Assert.Equal(-1, LeaderboardManager.Instance.playerID);
			Assert.False(continued);
			// Seeded with a non-null node so that null afterwards proves the callback ran and was
			// handed null.
			JSONNode scores = JSON.Parse("[]");
			LeaderboardManager.Instance.GetScores(result => scores = result);
			game.Frames(0.1f);
			Assert.Null((object)scores);
			scores = JSON.Parse("[]");
			LeaderboardManager.Instance.GetLeaderboard(1, 3, result => scores = result);
			game.Frames(0.1f);
			Assert.Null((object)scores);
		}
	}

	[Fact]
	public void TheLevelTargetPageShowsTheLevelsTopThree()
	{
		using (Game game = new Game())
		{
			// Scores come in pairs of level and score, so Teo has 7000 on level 1 and 9000 on
			// level 2; the page ranks Teo's 7000 above Bea's 4000 and shows no third row for two
			// players.
			game.Player("501", "Bea", 1, 4000);
			game.Player("502", "Teo", 1, 7000, 2, 9000);
			game.Run("page LevelTarget");
			Assert.Equal("Teo", Game.Find<Text>("LevelTarget/Player1/Name").text);
			Assert.Equal("7000", Game.Find<Text>("LevelTarget/Player1/Score").text);
			Assert.Equal("Bea", Game.Find<Text>("LevelTarget/Player2/Name").text);
			Assert.Null(GameObject.Find("LevelTarget/Player3"));
			game.Frames(0.1f);
			Assert.Equal(256, Game.Find<Image>("LevelTarget/Player1/Image").sprite.texture.width);
			Assert.False(GameObject.Find("Footer").transform.Find("FooterBar").gameObject.activeSelf);
		}
	}
}
