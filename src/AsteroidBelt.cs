/*
 * Spawns asteroids on a timer, taking the SpawnPoints in turn. For each spawn it clones a
 * spawn-point template, copies the belt's speed, lifetime and sprite setting onto it, and has it
 * spawn an asteroid under the belt's transform.
 */
using UnityEngine;

public class AsteroidBelt : TrickBehaviour2D {

	public GameObject	 	AsteroidSpawnPointTemplate;
	public Transform[] 		  SpawnPoints;
	public float 						 TimeBetweenSpawns;
	public float 						TimeToFirstSpawn;
	public float 						   AsteroidsDieIn;
	public bool 						RandomizeSprites;
	public Vector3 						   AsteroidSpeed;

	private int _currentIndex;

	private void Start() {
		_currentIndex = 0;
		// InvokeRepeating finds the method by its name string, so renaming SpawnAsteroid would
		// stop spawning without a compile error.
		InvokeRepeating("SpawnAsteroid", TimeToFirstSpawn, TimeBetweenSpawns);
	}

	private void SpawnAsteroid() {
		Vector3 position = SpawnPoints[_currentIndex].position;
		GameObject clone = Instantiate(AsteroidSpawnPointTemplate, position, Quaternion.identity);
		clone.SetActive(true);

		AsteroidSpawnPoint asteroidSpawn = clone.GetComponent<AsteroidSpawnPoint>();
		asteroidSpawn.AsteroidSpeed = this.AsteroidSpeed;
		asteroidSpawn.AsteroidLife = this.AsteroidsDieIn;
		asteroidSpawn.RandomizeSprite = this.RandomizeSprites;

		asteroidSpawn.SpawnAsteroid(this.transform, position);

		// The index wraps: with 3 points the order is 0, 1, 2, 0, …
		_currentIndex++;
		if (_currentIndex >= SpawnPoints.Length) {
			_currentIndex = 0;
		}
	}
}
