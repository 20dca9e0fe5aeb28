/*
 * Turns a mouse click on this object into a shot: unless the game is over, it plays the shoot
 * sound, may flip the rotation direction and raises the tap flag on SpawnShootingBalls.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour {
	
	public GameObject _spawnShootingBalls;
	SpawnShootingBalls scriptSpawnShootingBalls;

	// Use this for initialization
	void Start () {
		scriptSpawnShootingBalls = _spawnShootingBalls.GetComponent <SpawnShootingBalls>();
	}

	void OnMouseDown(){
		if(!scriptSpawnShootingBalls.gameOver){
			ScriptsMusic.scriptsMusic.Shoot();
			if(SpawnShootingBalls.ChangeDirectionWhenShoot){
				if(scriptSpawnShootingBalls.IsClockwise)
					scriptSpawnShootingBalls.IsClockwise = false;
				else
					scriptSpawnShootingBalls.IsClockwise = true;
			}
			scriptSpawnShootingBalls.tap = true;
		}
		// This check sits outside the gameOver test, so the rule switch also runs after game over.
		if(scriptSpawnShootingBalls.SwitchRuleWithoutDurationWhenShoot)
			scriptSpawnShootingBalls.SwitchRuleWithoutDurationWhenShootMethod();

			
	}
	
}
