/*
 * On every enable, puts the assigned sprite's texture on each listed sub particle system's
 * material. It then tweens this object's scale up to the glow scale while fading its sprite to
 * clear, both over the death glow duration.
 */
using DG.Tweening;
using UnityEngine;

public class DeathGlow : TrickBehaviour2D
{
    public GameObject[] SubParticleSystems;

    [HideInInspector]
    public Sprite SubParticleSprite;

    private void OnEnable()
    {
        for ( int i = 0; i < SubParticleSystems.Length; i++ )
        {
            // SubParticleSprite is hidden in the Inspector, so it has to be set from code before
            // the object is enabled.
            SubParticleSystems[i].GetComponent<ParticleSystemRenderer>().material.mainTexture =
                    SubParticleSprite.texture;
        }
        transform.DOScale ( GlobalDeclarations.GlowScale , GlobalDeclarations.DeathGlowDuration );
        spriteRenderer.DOColor ( Color.clear , GlobalDeclarations.DeathGlowDuration );
    }
}
