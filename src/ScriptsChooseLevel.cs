/*
 * Drives the level-select screen. MaxLevel and level are kept in PlayerPrefs as Base64 of the
 * device identifier followed by the level number. Start seeds MaxLevel with level 1 and shows the
 * unlocked range, and DeSelect clamps the typed level to MaxLevel. The play and back buttons
 * trigger a click animation, then load a scene after half a second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScriptsChooseLevel : MonoBehaviour {
	//---------levels-----------
	public Text txtMaxLevel;
	public Text txtBetweenLevel;
	public InputField inputLevel;
	private int level;

	// script animation
	private Animator animChooseLevel;
	private Animator animBack;
	
	private float fontSize;

	private string device_id;
	
	void Start () {
		device_id = SystemInfo.deviceUniqueIdentifier;

		animChooseLevel = GameObject.Find ("btnChooseLevel").GetComponent<Animator>();
		animBack = GameObject.Find ("btnBack").GetComponent<Animator>();
		
		// On first run there is no stored value, so MaxLevel is seeded with the device id plus "1"
		// to give the decoding below something to read.
		if(string.IsNullOrEmpty(PlayerPrefs.GetString("MaxLevel"))){

			int i =1;
			string str = device_id+i.ToString();
			string base64Encode = Base64.Base64Encode(str);
			PlayerPrefs.SetString("MaxLevel",base64Encode);
			
		}
		string base64Decode = Base64.Base64Decode(PlayerPrefs.GetString("MaxLevel"));
		Debug.Log("decode_maxLevel="+base64Decode);
		// The decoded text splits at device_id.Length: the prefix must match this device, and the
		// rest is the level digits, so an id followed by "7" yields maxLevel 7.
		string dev_id = base64Decode.Substring(0,device_id.Length);
		if(dev_id.Equals(SystemInfo.deviceUniqueIdentifier)){
			Debug.Log("decode_maxLevel="+base64Decode);
			string maxLevelText = base64Decode.Substring(device_id.Length);
			int maxLevel = int.Parse(maxLevelText);
			txtBetweenLevel.text = "1 - "+maxLevel.ToString();
			txtMaxLevel.text = maxLevel.ToString();
			
			// Font size scales with screen width, so a screen 1080 pixels wide gives 54.
			fontSize = (Screen.width * 0.05f);
			txtBetweenLevel.fontSize = (int)fontSize;
			txtMaxLevel.fontSize    = (int)fontSize;
			
		}

	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKey( KeyCode.Escape)) {
			Application.LoadLevel( "GameMenu");
		}
	}

	public void btnChooseLevelPlay(){	
		if(!string.IsNullOrEmpty(inputLevel.text)){
			animChooseLevel.SetTrigger("click");
			string str = device_id+inputLevel.text;
			string level = Base64.Base64Encode(str);
			PlayerPrefs.SetString("level",level);
			StartCoroutine(btnChooseLevelPlayClick());
		}
	}
	public void btnBack(){
		animBack.SetTrigger("click");
		StartCoroutine(BackHome());
		 
	}
	//Wait for 0.5 sec, so that animation can be played
	IEnumerator BackHome(){
		yield return new WaitForSeconds(0.5f);
		Application.LoadLevel("GameMenu");
	}
	
	IEnumerator btnChooseLevelPlayClick(){
		yield return new WaitForSeconds( 0.5f);
		Application.LoadLevel("GamePlay");
	}
	
	public void DeSelect(){	
		if(!string.IsNullOrEmpty(inputLevel.text)){
			level = int.Parse(inputLevel.text);
			string base64Decode = Base64.Base64Decode(PlayerPrefs.GetString("MaxLevel"));
			string dev_id = base64Decode.Substring(0,device_id.Length);
			if(dev_id.Equals(device_id)){
				string maxLevelText = base64Decode.Substring(device_id.Length);
				int maxLevel = int.Parse(maxLevelText);
				// A level above the unlocked maximum is clamped, and the input field is rewritten
				// to show the clamped value before it is stored.
				if(level > maxLevel){
					level = maxLevel;
					inputLevel.text = maxLevel.ToString();
					string levelStr =  Base64.Base64Encode(device_id+level.ToString());
					PlayerPrefs.SetString("level",levelStr);
				}else {
					level = int.Parse(inputLevel.text);
					string levelStr =  Base64.Base64Encode(device_id+level.ToString());
					PlayerPrefs.SetString("level",levelStr);
				}
			}else{
				Debug.Log("d");
			}
			
		}
	}

}
