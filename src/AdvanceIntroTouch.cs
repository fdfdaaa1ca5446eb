/*
 * Restarts the skip button's first animation clip whenever DoTouch is called.
 */
using UnityEngine;

public class AdvanceIntroTouch : TrickBehaviour2D 
{
    public GameObject SkipButton;
    private Animator _buttonAnimator;
    private string _mainAnimationName;

    public override void Awake()
    {
        base.Awake();
        _buttonAnimator = SkipButton.GetComponent<Animator>();
        _mainAnimationName = _buttonAnimator.runtimeAnimatorController.animationClips[0].name;
    }
    public void DoTouch()
    {
        // Layer 0 at normalized time 0 restarts the clip from its beginning, even if it is already
        // playing.
        _buttonAnimator.Play(_mainAnimationName,0,0.0f);
    }
}
