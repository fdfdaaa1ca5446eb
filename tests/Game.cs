// Shared setup for the rule tests: in-memory PlayerPrefs emptied, an empty scene before and after each test (the
// game keeps static state, so the tests run one at a time and no mission or multiplier is left running), and objects built the way a scene is loaded.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

[Collection("game")]
public abstract class GameTest : IDisposable {
    protected GameTest() {
        SceneManager.Register("Empty", () => { });
        SceneManager.Load("Empty");
        PlayerPrefs.FilePath = null;
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1f;
        MissionSystem.Missions = null;
        Ball2d.GlobalScoreMultiplier = 1;
    }

    public void Dispose() {
        SceneManager.Load("Empty");
        Time.timeScale = 1f;
    }

    // A GameObject holding T, with the fields a scene sets assigned before its Awake runs.
    protected static T Make<T>(Action<T> set = null, Transform parent = null) where T : Component {
        using (Engine.Loading()) {
            var go = new GameObject(typeof(T).Name);
            if (parent != null) go.transform.SetParent(parent, false);
            var c = go.AddComponent<T>();
            set?.Invoke(c);
            return c;
        }
    }

    protected static GameObject Child(string name, Component parent) {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    // Runs frames until the condition holds (a request to the local server answers within a frame or two).
    protected static void RunUntil(Func<bool> done, float seconds = 5f) {
        for (float t = 0f; t < seconds && !done(); t += 0.02f) Engine.Step(0.02f);
    }
}
