using UnityEngine;

public class EnemyManager : TrickBehaviour2D {
	public static EnemyManager Instance;

	[Header("Sprites:")]
	public Sprite[] GlowSprites;			// The glow on top of the enemy (eg: scull with open eyes)
	public Sprite[] GlowParticleSprites;	// The glowing particle for ball hits (flash)
	public Sprite[] BurntSprites;			// The sprite of the sickle when it's destroyed (Burnt)
	public Sprite[] AsteroidSprites;		// The asteroids sprites
	public EnemySplatterConfig[] EnemySplatters;

	[Header("Animations:")]
	public RuntimeAnimatorController[] EnemyAnimations; // Invader animations
	public RuntimeAnimatorController AsteroidIceBreak;	// The ice overlay for break asteroids

	[Space(25f)]
	[Header("Colors:")]
	public Color[] InvaderMainColors;
	public Color ShotColor;

	[Space(25f)]
	[Header("GameObject templates:")]
	public GameObject EnemyTemplate;
	public GameObject AsteroidTemplate;
	public GameObject ShootingTargetTemplate;

	[Header("Miscellaneous:")]
	[Tooltip("This is used to Raycast invaders, it should be the Layers that are taken into account when Raycasting")]
	public LayerMask InvaderLayerMask;

	/// <summary>
	/// Store the instance and make sure there is at least one invader color
	/// </summary>
	public override void Awake() {
		base.Awake();
		Instance = this;

		// Guarantees at least one colour, so GetRandomInvaderColor never picks from an empty
		// array.
		if (this.InvaderMainColors == null || this.InvaderMainColors.Length.Equals(0)) {
			this.InvaderMainColors = new Color[1];
			this.InvaderMainColors[0] = Color.white;
		}
	}

	/// <summary>
	/// Returns the glow for the requested invader type
	/// </summary>
	/// <param name="type">Type of invader</param>
	/// <returns></returns>
	public Sprite GetGlowSpriteByType(GlobalDeclarations.InvaderType type) {
		// Types beyond the array end give null rather than throwing, and the same holds for the
		// getters below; negative casts are not guarded.
		return (int)type > GlowSprites.Length - 1 ? null : GlowSprites[(int)type];
	}

	/// <summary>
	/// Returns the glowing particle for the requested invader type
	/// </summary>
	/// <param name="type">Type of invader</param>
	/// <returns></returns>
	public Sprite GetGlowParticleByType(GlobalDeclarations.InvaderType type) {
		return (int)type > GlowParticleSprites.Length - 1 ? null : GlowParticleSprites[(int)type];
	}

	/// <summary>
	/// Returns the burnt sickle sprite for the requested invader type
	/// </summary>
	/// <param name="type">Type of invader</param>
	/// <returns></returns>
	public Sprite GetBurntSpriteByType(GlobalDeclarations.InvaderType type) {
		return (int)type > BurntSprites.Length - 1 ? null : BurntSprites[(int)type];
	}

	/// <summary>
	/// Returns the animation for the requested invader type
	/// </summary>
	/// <param name="type">Type of invader</param>
	/// <returns></returns>
	public RuntimeAnimatorController GetAnimationByType(GlobalDeclarations.InvaderType type) {
		return (int)type > EnemyAnimations.Length - 1 ? null : EnemyAnimations[(int)type];
	}

	/// <summary>
	/// Return the based main color of an invader
	/// </summary>
	/// <param name="type">Type of invader</param>
	/// <returns></returns>
	public Color GetInvaderTypeColor(GlobalDeclarations.InvaderType type) {
		int intType = (int)type;

		// Out of range types fall back to white.
		if (this.InvaderMainColors == null || intType >= this.InvaderMainColors.Length) {
			return Color.white;
		}

		return InvaderMainColors[intType];
	}

	/// <summary>
	/// Returns a random color for an invader (mostly used for OpenScene)
	/// </summary>
	/// <returns></returns>
	public Color GetRandomInvaderColor() {
		return InvaderMainColors[Random.Range(0, InvaderMainColors.Length)];
	}

	/// <summary>
	/// Return a random splat sprite for the given invader type
	/// </summary>
	/// <param name="invaderType">Type of invader</param>
	/// <returns></returns>
	public Sprite GetRandomSplatSprite(GlobalDeclarations.InvaderType invaderType) {
		// Indexed straight by type with no bounds check, so EnemySplatters needs an entry for
		// every invader type used.
		Sprite[] splatters = this.EnemySplatters[(int)invaderType].Splatters;
		return splatters[Random.Range(0, splatters.Length)];
	}

	/// <summary>
	/// Returns a random asteroid
	/// </summary>
	/// <returns>The asteroid sprite</returns>
	public Sprite GetRandomAsteroidSprite() {
		return this.AsteroidSprites[Random.Range(0, AsteroidSprites.Length)];
	}

	/// <summary>
	/// Returns the Layermask that should be used to verify invaders
	/// </summary>
	/// <returns></returns>
	public int GetLayerMaskForInvaders() {
		return (int)this.InvaderLayerMask;
	}
}
