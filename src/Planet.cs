/*
 * Gives a planet an optional random look. Awake finds the Planet and Atmosphere children and the
 * MaskedSprite under Planet. When RandomizePlanet is set, Start picks one index and uses it for
 * the planet, atmosphere and surface texture sprites, so the three always match. The atmosphere
 * and surface arrays therefore need at least as many entries as PlanetSprites.
 */
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

public class Planet : TrickBehaviour2D {
	//--------------------------------------------
	private SpriteRenderer _mainSprite;
	private SpriteRenderer _atmosphere;
	private SpriteRenderer _surfaceTexture;
	public bool RandomizePlanet;
	//--------------------------------------------

	//--------------------------------------------
	public override void Awake() {
		base.Awake();
		_mainSprite = transform.Find("Planet").GetComponent<SpriteRenderer>();
		_atmosphere = transform.Find("Atmosphere").GetComponent<SpriteRenderer>();
		_surfaceTexture = _mainSprite.transform.Find("MaskedSprite").GetComponent<SpriteRenderer>();
	}
	//--------------------------------------------

	//--------------------------------------------
	private void Start() {
		if (RandomizePlanet) {
			// The integer overload of Random.Range excludes the upper bound, so with 4 sprites the
			// index is 0 to 3.
			int index = Random.Range(0, PlanetManager.Instance.PlanetSprites.Length);
			// randomize Surface sprite based on planet
			_mainSprite.sprite = PlanetManager.Instance.PlanetSprites[index];
			// randomize atmosphere sprite based on planet
			_atmosphere.sprite = PlanetManager.Instance.Atmospheres[index];
			// randomize surface texture based on planet
			_surfaceTexture.sprite = PlanetManager.Instance.SurfaceTextures[index];
		}
	}
	//--------------------------------------------

}
