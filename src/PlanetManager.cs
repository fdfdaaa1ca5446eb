/*
 * Holds the planet atmosphere, surface and planet sprite arrays behind a static Instance.
 */
using UnityEngine;

public class PlanetManager : TrickBehaviour2D
{
    public static PlanetManager Instance;
        
    public Sprite[] Atmospheres;
    public Sprite[] SurfaceTextures;
    public Sprite[] PlanetSprites;

    public override void Awake ()
    {
        base.Awake();
        Instance = this;
    }
}
