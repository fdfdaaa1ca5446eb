using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Full-screen cover between scenes. Opening a scene shrinks the cover away and hides it; closing
/// one grows it over the screen and then loads NextSceneToLoad. The tweens run on unscaled time,
/// as scenes are often closed while timeScale is 0.
/// </summary>
public class SceneTransition : TrickBehaviour2D {
    [HideInInspector]
    public bool CloseScene;

    [HideInInspector]
    public string NextSceneToLoad;

    public float TransitionDuration = 0.5f;

    public void DoTransition() {
        if (CloseScene) {
            transform.localScale = Vector3.zero;
            transform.DOScale(Vector3.one, TransitionDuration)
                     .SetUpdate(true)
                     .OnComplete(LoadNextScene);
        }
        else {
            transform.localScale = Vector3.one;
            transform.DOScale(Vector3.zero, TransitionDuration)
                     .SetUpdate(true)
                     .OnComplete(HideTransition);
        }
    }

    private void LoadNextScene() {
        SceneManager.LoadSceneAsync(NextSceneToLoad);
    }

    private void HideTransition() {
        gameObject.SetActive(false);
    }
}
