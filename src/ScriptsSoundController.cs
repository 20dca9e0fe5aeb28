/*
 * Drives the sound and pause buttons: the PlayerPrefs key music stores 0 for sound on and 1 for
 * off, which sets AudioListener.pause and the button sprite. The pause button toggles
 * Time.timeScale between 0 and 1, and each press triggers that button's click animation.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ScriptsSoundController : MonoBehaviour
{
    public Sprite soundOn;
    public Sprite soundOff;
    public Sprite spritePause;
    public Sprite spritePlay;

    public GameObject _btnPause;
    bool pause;
    Animator animSound,animPause;
    // Use this for initialization
    void Start()
    {
        // A missing key reads as 0, so sound starts on.
        if (PlayerPrefs.GetInt("music") == 0)
        {
            AudioListener.pause = false;
            PlayerPrefs.SetInt("music", 0);
            gameObject.GetComponent<Image>().sprite = soundOn;
        }
        else
        {
            AudioListener.pause = true;
            PlayerPrefs.SetInt("music", 1);
            gameObject.GetComponent<Image>().sprite = soundOff;
        }

        animSound = gameObject.GetComponent<Animator>();
        animPause = _btnPause.GetComponent<Animator>();
    }

    public void btnSound()
    {
        animSound.SetTrigger("click");
        StartCoroutine(BtnSound());
    }

    public void btnPause()
    {
        animPause.SetTrigger("click");
        if (!pause)
        {
            Debug.Log("a");
            pause = true;
            // A time scale of 0 stops scaled game time until the button is pressed again.
            Time.timeScale = 0;
            _btnPause.GetComponent<Image>().sprite = spritePlay;
        }
        else
        {
            Debug.Log("b");
            pause = false;
            Time.timeScale = 1f;
            _btnPause.GetComponent<Image>().sprite = spritePause;
        }
    }
    IEnumerator BtnSound()
    {
        // The realtime wait lets the toggle still run while the game is paused at time scale 0.
        yield return new WaitForSecondsRealtime(.5f);
        if (PlayerPrefs.GetInt("music") == 0)
        {
            AudioListener.pause = true;
            gameObject.GetComponent<Image>().sprite = soundOff;
            PlayerPrefs.SetInt("music", 1);
        }
        else
        {
            AudioListener.pause = false;
            gameObject.GetComponent<Image>().sprite = soundOn;
            PlayerPrefs.SetInt("music", 0);
        }
    }
}
