/*
 * Spawns a single asteroid and then destroys itself. It clones EnemyManager's asteroid template,
 * configures the Asteroid script on its "PhysicsAndLogic" child, and pushes it with AsteroidSpeed
 * as an impulse. A spawn point placed in a scene with AutoInitialize spawns in Start; AsteroidBelt
 * sets the fields and calls SpawnAsteroid directly.
 */
using UnityEngine;

public class AsteroidSpawnPoint : TrickBehaviour2D {

	[Header("General Settings:")]
	[Tooltip("The sprite we use for editor purposes")]
	public GameObject PlaceholderSprite;
	public Vector3    AsteroidSpeed;
	public float      AsteroidLife;
	public bool       AutoInitialize;
	public bool       RandomizeSprite;

	public override void Awake() {
		base.Awake();
		// The placeholder exists only for the editor and is removed at runtime.
		Destroy(PlaceholderSprite);
	}

	private void Start() {
		if (AutoInitialize) {
			SpawnAsteroid(transform.parent, transform.position);
		}
	}

	public void SpawnAsteroid(Transform parent, Vector3 position) {
		GameObject clone = Instantiate(EnemyManager.Instance.AsteroidTemplate, position, Quaternion.identity);
		clone.SetActive(true);
		clone.transform.parent = parent;

		// The template needs a child named "PhysicsAndLogic" that holds an Asteroid and a
		// Rigidbody2D; otherwise the lines below fail on null.
		Transform asteroidAndPhysics = clone.transform.Find("PhysicsAndLogic");
		Asteroid asteroidScript      = asteroidAndPhysics.GetComponent<Asteroid>();
		if (RandomizeSprite) {
			asteroidScript.SetRandomSprite();
		}
		asteroidScript.SetTimeToLive(AsteroidLife);

		// The cast to Vector2 drops AsteroidSpeed.z.
		asteroidAndPhysics.GetComponent<Rigidbody2D>().AddForce((Vector2) AsteroidSpeed, ForceMode2D.Impulse);
		// Each spawn point is used once.
		Destroy(this.gameObject);
	}
}
