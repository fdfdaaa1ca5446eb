/*
 * Sets the multiplier sprite and particle tint when asked. Each time the object is enabled, it
 * finds the child named ScoreAnimation and replays that animator's first clip from the start.
 */
using UnityEngine;

public class Multiplier : TrickBehaviour2D
{
    public SpriteRenderer MultiplierSprite;
    public GameObject     ParticleEffectsRoot;

    private Animator _scoreAnimationController;

    public void SetSprite(Sprite sprite)
    {
        MultiplierSprite.sprite = sprite;
    }

    public void SetParticleColors(Color color)
    {
        HelperMethods.ChangeParticleRendererColor(ParticleEffectsRoot, color, false, false);
    }

    public void OnEnable()
    {
        _scoreAnimationController = transform.Find("ScoreAnimation").GetComponent<Animator>();

        _scoreAnimationController.Play(_scoreAnimationController.runtimeAnimatorController.animationClips[0].name, 0,
                                       0);
    }
}
