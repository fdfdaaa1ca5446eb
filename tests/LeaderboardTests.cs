// LeaderboardsController's login against the leaderboard server stand-in on 127.0.0.1: the player is kept only
// on a good answer; a rejected login, an answer not in the login's shape and a failed request each tell the popup.
using StandIns;
using UnityEngine;
using Xunit;

public class LeaderboardTests : GameTest {
    [Theory]
    [InlineData("secret", "Login", "")]
    [InlineData("wrong", "Login", "EMAIL OR PASSWORD INCORRECT")]
    [InlineData("secret", "PostScore", "LOG IN FAILED")]
    [InlineData("secret", "NoSuchMethod", "LOG IN FAILED")]
    public void LoginStoresThePlayerOnlyOnAGoodAnswer(string password, string method, string shown) {
        var server = new LeaderboardServer();
        server.AddUser("pilot", "secret");
        string endpoint = GlobalDeclarations.ApiEndpoint, login = GlobalDeclarations.ApiLoginMethod;
        try {
            GlobalDeclarations.ApiEndpoint = server.Start();
            GlobalDeclarations.ApiLoginMethod = method;
            var leaderboards = Make<LeaderboardsController>();
            string answer = null;
            leaderboards.AttemptLogin("pilot", password, s => answer = s);
            RunUntil(() => answer != null);

            Assert.Equal(shown, answer);
            Assert.Equal(shown == "", leaderboards.IsPlayerLoggedIn());
            if (shown == "") {
                Assert.Equal("pilot", PlayerPrefs.GetString("PName"));
                Assert.Equal("1", PlayerPrefs.GetString("PId"));
                Assert.Equal(32, PlayerPrefs.GetString("PToken").Length);
            } else {
                Assert.False(PlayerPrefs.HasKey("PToken"));
            }
        } finally {
            GlobalDeclarations.ApiEndpoint = endpoint;
            GlobalDeclarations.ApiLoginMethod = login;
            server.Stop();
        }
    }
}
