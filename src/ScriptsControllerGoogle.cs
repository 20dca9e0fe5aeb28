/*
 * Starts an analytics session when the scene starts and logs the scene name. When the stored level
 * belongs to this device, it also logs a screen named after that level; on quit it stops the
 * session and logs a settings event.
 */
using UnityEngine;
public class ScriptsControllerGoogle : MonoBehaviour
{

    public GoogleAnalyticsV3 googleAnalytics;
    string nameScene;

    // Use this for initialization
    void Start()
    {
        nameScene = Application.loadedLevelName;
        googleAnalytics.StartSession();


        if (GoogleAnalyticsV3.instance)
        {
            GoogleAnalyticsV3.instance.LogScreen(nameScene);

            string _device_id = SystemInfo.deviceUniqueIdentifier;
            string _decode_level = Base64.Base64Decode(PlayerPrefs.GetString("level"));
            // Values shorter than the device id give an empty prefix, so the check fails instead
            // of Substring throwing.
            string subStr = _decode_level.Length < _device_id.Length ? string.Empty : _decode_level.Substring(0, _device_id.Length);
            if (subStr.Equals(SystemInfo.deviceUniqueIdentifier))
            {
                string levelText = _decode_level.Substring(_device_id.Length);
                GoogleAnalyticsV3.instance.LogScreen("Level " + levelText);
            }
        }

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnApplicationQuit()
    {
        googleAnalytics.StopSession();
        Debug.Log("abc");
        googleAnalytics.LogEvent("Setting", "Setting", "Setting", 1);
    }
}
