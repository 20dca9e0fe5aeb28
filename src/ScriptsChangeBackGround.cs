/*
 * Picks a random background sprite on start, hides the black overlay in the GameMenu scene, and
 * quits the app on Escape there.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScriptsChangeBackGround : MonoBehaviour {

	public Sprite[] sprites;
	
	// Use this for initialization
	void Start () {
		RandomBackGround ();
		if(Application.loadedLevelName == "GameMenu")
			GameObject.Find("BackGroundBlack").GetComponent<SpriteRenderer>().color = new Color(255,255,255,0);
	}
	
	void RandomBackGround(){
		// The integer Random.Range excludes its upper bound, so index runs from 0 to Length-1.
		int index = Random.Range(0,sprites.Length);
		GameObject.Find("BackGround").GetComponent<Image>().sprite = sprites[index];
	}

	void Update () {
		if (Input.GetKey (KeyCode.Escape)&&Application.loadedLevelName == "GameMenu") {
				Application.Quit ();
		}
		
	}
}
