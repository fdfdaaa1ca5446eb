// The host's `state` command: what the game shows now.
using System.Linq;
using System.Text;
using UnityEngine;

public static class State {
    public static string Describe() {
        var sb = new StringBuilder();
        sb.AppendLine("scene: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        return sb.ToString().TrimEnd();
    }
}
