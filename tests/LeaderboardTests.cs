// LeaderboardsController's login against the leaderboard server stand-in on 127.0.0.1: an answer not in the login's
// shape and a failed request each tell the popup, and no player is kept (the map's login test logs in right and wrong).
using StandIns;
using UnityEngine;
using Xunit;

public class LeaderboardTests : GameTest {
    [Theory]
    [InlineData("PostScore")]
    [InlineData("NoSuchMethod")]
    public void LoginWithoutALoginAnswerFailsAndKeepsNoPlayer(string method) {
        var server = new LeaderboardServer();
        server.AddUser("pilot", "secret");
        string endpoint = GlobalDeclarations.ApiEndpoint, login = GlobalDeclarations.ApiLoginMethod;
        try {
            GlobalDeclarations.ApiEndpoint = server.Start();
            GlobalDeclarations.ApiLoginMethod = method;
            var leaderboards = Make<LeaderboardsController>();
            string answer = null;
            leaderboards.AttemptLogin("pilot", "secret", s => answer = s);
            RunUntil(() => answer != null);

            Assert.Equal("LOG IN FAILED", answer);
            Assert.False(leaderboards.IsPlayerLoggedIn());
            Assert.False(PlayerPrefs.HasKey("PToken"));
        } finally {
            GlobalDeclarations.ApiEndpoint = endpoint;
            GlobalDeclarations.ApiLoginMethod = login;
            server.Stop();
        }
    }
}
