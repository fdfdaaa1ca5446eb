/*
 * Loads Chapter1BaseBoard in the background with activation held while the transition image fades
 * to white; Update polls progress, and once loading is nearly done it waits 1.5 seconds, then
 * releases activation.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class LoadNextScene : MonoBehaviour
{
    AsyncOperation async;
    bool isDone;
    public Image TransitionScreen;

    void OnEnable()
    {
        StartCoroutine(LevelProgress());
    }
    IEnumerator LevelProgress()
    {
        async = SceneManager.LoadSceneAsync("Chapter1BaseBoard");
        async.allowSceneActivation = false;
        TransitionScreen.DOColor(Color.white, 2.0f);
        yield return async;
    }
    void Update()
    {
        ProgreesLoad();
    }
    void ProgreesLoad()
    {
        // Held activation stops progress at 0.9, so adding 0.1 reaches 1.0 and clears the 0.98
        // check.
        var progressOffset =.1f;
        float progress = async.progress + progressOffset;
        if (async.isDone || progress >= .98f)
        {
            if (!isDone)
            {
                isDone = true;
                Invoke("EnableNextScene", 1.5f);
            }
        }
    }
    void EnableNextScene()
    {
        TransitionScreen.color = Color.white;
        async.allowSceneActivation = true;
    }
}
