/*
 * Checks the Facebook flow against a scripted Game with a fake leaderboard. Signing in must pay
 * its reward once and load friends and the player's picture. Scores must merge both ways, friends
 * must get map avatars, and sharing and invites must pay once per reward window. Answers queued
 * with game.Answer stand for the user's choice in each dialog. Game.Player adds leaderboard
 * players as a name followed by level and score pairs.
 */
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FacebookTests
{
	[Fact]
	public void SigningInPaysTheLoginRewardOnceAndLoadsFriendsAndPicture()
	{
		using (Game game = new Game())
		{
			// Declining the sign-in leaves the seed at 100. A later login adds 50, giving 150.
			// Logging out and in again pays nothing more and does not add friends twice.
			game.Answer("n");
			game.Run("click Footer/FooterBar/Login");
			Assert.False(FB.IsLoggedIn);
			Assert.Equal(100, Game.Profile["seed"]);
			game.Login();
			Assert.Equal(150, Game.Profile["seed"]);
			Assert.Equal(12, FacebookManager.Instance.FacebookUserFriends.Count);
			// After login the basic character is gone and the map character shows the 256-wide
			// profile picture.
			Assert.False(GameObject.Find("Levels/CharacterMap/Basic"));
			Assert.Equal(256, Game.Find<SpriteRenderer>("Levels/CharacterMap/Facebook/Image").sprite.texture.width);
			FB.LogOut();
			game.Login();
			Assert.Equal(150, Game.Profile["seed"]);
			Assert.Equal(12, FacebookManager.Instance.FacebookUserFriends.Count);
		}
	}

	[Fact]
	public void SigningInMergesScoresWithTheLeaderboardBothWays()
	{
		using (Game game = new Game())
		{
			// Locally, level 1 scores 5000 and level 2 scores 3000. The leaderboard has level 1 at
			// 100, level 3 at 9000 and level 4 at 8000. The merge keeps 5000 for level 1, so all
			// four levels are sent and 9000 comes back for level 3. The current level becomes 5,
			// one past the highest level scored.
			game.Player("10001", "Ana", 1, 100, 3, 9000, 4, 8000);
			Game.Profile.SetScore(1, 5000);
			Game.Profile.SetScore(2, 3000);
			game.Login();
			Assert.Equal("[{\"l\":1,\"s\":5000},{\"l\":2,\"s\":3000},{\"l\":3,\"s\":9000},{\"l\":4,\"s\":8000}]", game.Post("/manager/players/get_scores", "playerID=1&gameID=1"));
			Assert.Equal(9000, Game.Profile.GetScore(3));
			Assert.Equal(5, Game.Profile.current_level);
			Assert.Equal(1, PlayerPrefs.GetInt("FirstPass"));
			Assert.True(Game.Find<Button>("Levels/Level5").interactable);
			// The character map is expected to move to the height of the newly reached Level5.
			Assert.Equal(GameObject.Find("Levels/Level5").transform.position.y, GameObject.Find("Levels/CharacterMap").transform.position.y);
		}
	}

	[Fact]
	public void FriendsWithALevelGetAnAvatarWithTheirPicture()
	{
		using (Game game = new Game())
		{
			// Bruno has a score on level 4 while Clara has none. Two sprite renderers are
			// expected, and the frame at index 4 carries a 64-wide picture.
			game.Player("10002", "Bruno", 4, 700);
			game.Player("10003", "Clara");
			game.Login();
			SpriteRenderer[] avatars = Object.FindObjectsOfType<SpriteRenderer>();
			Assert.Equal(2, avatars.Length);
			Assert.Equal(64, FriendsMapController.CharacterFrames[4].GetComponent<SpriteRenderer>().sprite.texture.width);
		}
	}

	[Fact]
	public void SharingPaysOncePerWindowAndTracksCancels()
	{
		using (Game game = new Game())
		{
			game.Login();
			game.Run("open FreeCoinsPopup");
			// Sharing after login adds 10, taking the seed from 150 to 160. It then locks the
			// share button.
			game.Frames(0.2f);
			game.Answer("y");
			game.Run("click FreeCoinsPopup(Clone)/ShareButton");
			Assert.Equal(160, Game.Profile["seed"]);
			Assert.False(Game.Find<Button>("FreeCoinsPopup(Clone)/ShareButton").interactable);
			Assert.Contains("Firebase: SNShare cancelled=False", game.Output);
			int rewards = 0, updates = 0;
			// Two more shares answered yes then no: neither pays, since this window's reward is
			// taken. One update callback runs, and the cancel is tracked.
			game.Answer("y\nn");
			FacebookManager.Instance.ShareGame(() => rewards++, () => updates++);
			FacebookManager.Instance.ShareGame(() => rewards++, () => updates++);
			game.Frames(0.1f);
			Assert.Equal(0, rewards);
			Assert.Equal(1, updates);
			Assert.Contains("Firebase: SNShare cancelled=True", game.Output);
		}
	}

	[Fact]
	public void InvitingTheSelectedFriendsPaysOncePerWindow()
	{
		using (Game game = new Game())
		{
			// An invitation that fails (here: not signed in) pays nothing and leaves the reward open.
			FacebookManager.Instance.SendInvites(new[] { "20001" }, () => Game.Profile["seed"] += 1000, () => { });
			game.Frames(0.1f);
			Assert.Equal(100, Game.Profile["seed"]);
			game.Login();
			game.Run("open FreeCoinsPopup", "click FreeCoinsPopup(Clone)/InviteButton");
			// One toggle per friend, 12 in all. Unchecking the first one leaves 11 invited.
			// Sending adds 20, taking the seed from 150 to 170.
			Assert.Equal(12, Object.FindObjectsOfType<Toggle>().Length);
			game.Run("set InviteFriendsPopup(Clone)/Friends/FriendToggle(Clone) Toggle.isOn False");
			game.Answer("y");
			game.Run("click InviteFriendsPopup(Clone)/Send");
			Assert.Equal(170, Game.Profile["seed"]);
			Assert.False(Game.Find<Button>("FreeCoinsPopup(Clone)/InviteButton").interactable);
			// Closing and reopening the popup keeps the invite button locked for the rest of the
			// window.
			game.Run("click FreeCoinsPopup(Clone)/Close", "wait 0.4", "open FreeCoinsPopup");
			Assert.False(Game.Find<Button>("FreeCoinsPopup(Clone)/InviteButton").interactable);
			Assert.Contains("Firebase: SNInvitation friendsInvited=11 friendsInList=15 cancelled=False", game.Output);
			game.Frames(0.5f);
			Assert.Null(GameObject.Find("InviteFriendsPopup(Clone)"));
			// Neither of these two invitations may pay, as the reward was already taken. The
			// second one is tracked as cancelled.
			game.Answer("y\nn");
			FacebookManager.Instance.SendInvites(new[] { "20001" }, () => Game.Profile["seed"] += 1000, () => { });
			FacebookManager.Instance.SendInvites(new[] { "20001" }, () => { }, () => { });
			game.Frames(0.1f);
			Assert.Equal(170, Game.Profile["seed"]);
			Assert.Contains("cancelled=True", game.Output);
		}
		// With the invite reward off, signing in still loads the picture, and invitations are tracked unpaid.
		using (Game game = new Game(inspector: () => Game.SetField(FacebookManager.Instance, "enableRewardedInvitation", false)))
		{
			game.Login();
			Assert.Equal(256, Game.Find<SpriteRenderer>("Levels/CharacterMap/Facebook/Image").sprite.texture.width);
			game.Answer("y");
			FacebookManager.Instance.SendInvites(new[] { "20001" }, () => Game.Profile["seed"] += 1000, () => { });
			game.Frames(0.1f);
			// Without the invite reward the seed stays at the 150 from signing in, while the
			// invitation is still tracked.
			Assert.Equal(150, Game.Profile["seed"]);
			Assert.Contains("Firebase: SNInvitation friendsInvited=1 friendsInList=15 cancelled=False", game.Output);
		}
	}

	[Fact]
	public void UserPicturesAreSetOnImagesRenderersAndTheCharacter()
	{
		using (Game game = new Game())
		{
			Image image = new GameObject("Picture").AddComponent<Image>();
			// The black tint set here lets the test see the loader reset the image to white, with
			// r equal to 1.
			image.color = new Color(0, 0, 0);
			SpriteRenderer renderer = new GameObject("Avatar").AddComponent<SpriteRenderer>();
			// This offset lets the test check that loading a picture resets the renderer's x
			// position to 0.
			renderer.transform.localPosition = new Vector3(5, 5);
			string url = "https://graph.facebook.com/7/picture?width=64&height=32";
			image.StartCoroutine(UserImage_Extension.LoadUserImage(url, image));
			image.StartCoroutine(UserImage_Extension.LoadUserImage(url, renderer));
			// With no target given, the picture goes to the map character's Facebook image, whose
			// height then reads 32.
			image.StartCoroutine(UserImage_Extension.LoadUserImage(url));
			Texture2D texture = new Texture2D(8, 8);
			image.StartCoroutine(UserImage_Extension.WWWToTexture2D(url, texture));
			game.Frames(0.1f);
			Assert.Equal(64, texture.width);
			Assert.Equal(32, image.sprite.texture.height);
			Assert.Equal(1f, image.color.r);
			Assert.Equal(64, renderer.sprite.texture.width);
			Assert.Equal(0f, renderer.transform.localPosition.x);
			Assert.Equal(32, Game.Find<SpriteRenderer>("Levels/CharacterMap/Facebook/Image").sprite.texture.height);
		}
	}
}
