/*
 * Moves circles in FixedUpdate using shared state on the SpawnBird object's SpawnShootingBalls.
 * Big circles spin at AngleSpeed in the IsClockwise direction. After a tap, a small circle climbs
 * 0.5 units per step until it is above y 0.5, then becomes big, starts RemoveCount and clears tap.
 */
using UnityEngine;

public class ScriptsCircle : MonoBehaviour {

	private GameObject spawnCircle;
	private GameObject _spawnShootingBalls;
	SpawnShootingBalls scriptSpawnShootingBalls;

	// Use this for initialization
	void Start () {
		spawnCircle = GameObject.Find ("SpawnCircle");
		_spawnShootingBalls = GameObject.Find("SpawnBird");
		scriptSpawnShootingBalls = _spawnShootingBalls.GetComponent <SpawnShootingBalls>();
	}
	
	void FixedUpdate () {
		if(gameObject.tag == "circleBig"){
			if(scriptSpawnShootingBalls.IsClockwise)
				transform.Rotate(0,0,Time.deltaTime * scriptSpawnShootingBalls.AngleSpeed);
			else
				transform.Rotate(0,0,Time.deltaTime * scriptSpawnShootingBalls.AngleSpeed * -1);
		}
		if(scriptSpawnShootingBalls.tap)
			if(transform.tag == "circleSmall"){
				if(transform.position.y > 0.5f)
				{
					// MoveTowards with a zero step returns the current position, which Translate
					// then applies as an offset.
					gameObject.transform.Translate(Vector3.MoveTowards(transform.position, spawnCircle.transform.position,  0f));
					gameObject.tag = "circleBig";
					StartCoroutine( GameObject.Find ("SpawnBird").GetComponent <SpawnShootingBalls>().RemoveCount() );
					scriptSpawnShootingBalls.tap = false;
				}
				else
				{
					transform.position = new Vector3(transform.position.x, transform.position.y + 0.5f ,transform.position.z);
				}
		}

	}
}
