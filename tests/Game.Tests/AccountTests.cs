using System.Linq;
using Xunit;

/// <summary>The account calls that nothing in the game calls yet (src/Service.cs).</summary>
public class AccountTests
{
	[Fact]
	public void TheFacebookCallsStoreThePlayersFacebookIdAtTheServer()
	{
		TestGame.Start();
		FB.Login("public_profile", null);
		TestGame.Until(() => FB.IsLoggedIn);
		global::Service.UpdateFacebookUser();
		TestGame.Until(() => TestGame.server.Table("facebook").Any(r => (string)r["facebook_id"] == FB.UserId));
		global::Service.InsertFacebook(FB.UserId, "request-1", 1, 0, 0, 0, 0, "Test Player", "", "", "", "");
		TestGame.Until(() => (string)TestGame.server.Table("facebook").Single()["request_id"] == "request-1");
		Assert.Equal("Test Player", TestGame.server.Table("facebook").Single()["string01"]);
		FB.Logout();
	}
}
