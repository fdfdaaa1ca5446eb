using UnityEngine.SceneManagement;
using Xunit;

public class HostTests {
    [Fact]
    public void StartOpensTheMainMenu() {
        Program.Start(null);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }
}
