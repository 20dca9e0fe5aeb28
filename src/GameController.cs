using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour {
	
	public GameObject _spawnShootingBalls;
	SpawnShootingBalls ScripteSpawnShootingBalls;

	// Use this for initialization
	void Start () {
		ScripteSpawnShootingBalls = _spawnShootingBalls.GetComponent <SpawnShootingBalls>();
	}

	void OnMouseDown(){
		if(!ScripteSpawnShootingBalls.gameOver){
			ScriptsMusic.scriptsMusic.Shoot();
			// Reverse the spin only when the shared flag is set. Each shot flips it again.
			if(SpawnShootingBalls.ChangeDirectionWhenShoot){
				if(ScripteSpawnShootingBalls.IsClockwise)
					ScripteSpawnShootingBalls.IsClockwise = false;
				else
					ScripteSpawnShootingBalls.IsClockwise = true;
			}
			// The tap flag is cleared by the small circle once it reaches the big one.
			ScripteSpawnShootingBalls.tap = true;
		}
		// This runs even after game over, since it sits outside the gameOver check.
		if(ScripteSpawnShootingBalls.SwitchRuleWithoutDurationWhenShoot)
			ScripteSpawnShootingBalls.SwitchRuleWithoutDurationWhenShootMethod();

			
	}
	
}
