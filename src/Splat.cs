/*
 * Particle version of Explosion: Init caches only the ParticleSystem, and Enable plays it and
 * despawns after ExplosionLengthMultiplier seconds, used directly as the duration.
 */
using UnityEngine;

public class Splat : Explosion
{
    public Color SystemStartColor;
    ParticleSystem _splatter;

    public override void Init()
    {
        _splatter = GetComponent<ParticleSystem>();
    }

    public override void Enable()
    {
        _splatter.Play();
        Invoke("DisableIn", ExplosionLengthMultiplier);
    }

    public override void SetColor(Color color)
    {
        SystemStartColor = color;
        _splatter.startColor = SystemStartColor;
    }
}
