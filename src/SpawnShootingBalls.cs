/*
 * Runs one level: it reads the current level from the device-prefixed Base64 PlayerPrefs value,
 * loads the JSON text asset named after it, spawns the shooting and rotating balls and applies the
 * first rotation and scale rules. FixedUpdate then cycles each rule list on its own countdown,
 * counts down any time limit and stops rotation on game over or level end. RemoveCount ends the
 * level when the last ball is used, and NextLevel saves level plus one and the best level before
 * showing the next panel. Rule helpers take 1-based indexes and reparse the asset on each call.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using GoogleMobileAds.Api;
using System.Collections.Generic;

using SimpleJSON;
public class SpawnShootingBalls : MonoBehaviour
{
    public GameObject circleBig, circleSmall, NextScene,RetryScene,BackGroundBlack,longChim;
    GameObject _SpawnBird;

    public TextAsset file;
    public Text txtLevel,txtShowCount,txtTimeLimit;
    public int AngleSpeed;
    public bool IsClockwise = false;

    private string fileName = "Level1";
    private int level,count;
    public bool gameOver,isNextLevel;
    bool timeCount = false;
    private double Duration;
    private int timeLimit;
    private int countRotationRules;
    /// <summary>
    /// These static rule values are set here from the level data and can be read without an
    /// instance.
    /// </summary>
    public static bool ChangeDirectionWhenShoot;
    public static int countRotatingBallScaleRules;
    public static int countShootingBallScaleRules;

    public static float DurationRotatingBallScale, RotatingBallScale;
    public static float DurationShootingBallScale, ShootingBallScale;
    public bool SwitchRuleWithoutDurationWhenShoot;
    bool isReadRotationRulesLoop;

    /// <summary>
    /// Countdowns to the next scale rule, each set to twice that rule's Duration.
    /// </summary>
    float DurationRotatingBallScaleDouble;
    float DurationShootingBallScaleDouble;

    /// <summary>
    /// 1-based position in each rule list; it wraps back to 1 after the last rule.
    /// </summary>
    int _countRotationRules = 1;
    int _countRotatingBallScaleRules = 1;
    int _countShootingBallScaleRules = 1;

    public Button ImageTime;
    float fontSize;
    /// <summary>
    /// Index of the rotation rule used by tap switching; rule 1 is already in place after load.
    /// </summary>
    int tapCount = 1;
    int timeLeft;

    bool showGameOver=false;
    public bool tap;
    private string device_id;
    /// <summary>
    /// Static, so the count of cleared levels lasts across scene loads within one run.
    /// </summary>
    public static int callAds;
    void Start()
    {
        
        NextScene.SetActive(false);
        RetryScene.SetActive(false);
        BackGroundBlack.SetActive(false);

        // Labels scale with screen width: 720 pixels gives 36.
        fontSize = Screen.width * 0.05f;
        txtLevel.fontSize = (int)fontSize;
        txtShowCount.fontSize = (int)fontSize;

        Debug.Log(PlayerPrefs.GetString("level"));
        Debug.Log(PlayerPrefs.GetString("MaxLevel"));
        
        device_id = SystemInfo.deviceUniqueIdentifier;
        // A first run stores level 1 as Base64 of the device id followed by 1.
        if (string.IsNullOrEmpty(PlayerPrefs.GetString("level")))
        {
            level = 1;
            string encode_level = Base64.Base64Encode(device_id + level.ToString());
            PlayerPrefs.SetString("level", encode_level);
        }

        // SpawnBird must exist before LoadLevel, which places the shooting balls from its
        // position.
        _SpawnBird = GameObject.Find("SpawnBird");

        LoadLevel();
    }

    void LoadLevel()
    {
        gameOver = false;
        string decode_level = Base64.Base64Decode(PlayerPrefs.GetString("level"));
        // If the prefix is not this device's id, level keeps its current value.
        string subStr = decode_level.Substring(0, device_id.Length);
        if (subStr.Equals(SystemInfo.deviceUniqueIdentifier))
        {
            string levelText = decode_level.Substring(device_id.Length);
            level = int.Parse(levelText);
        }

        if (level == 94)
        {
            GameObject.Find("ImageHide").transform.localScale = new Vector3(1, 1);
        }
        txtLevel.text = level.ToString();
        fileName = "Level" + level;

        // A missing asset returns null; then nothing is spawned and no rules run.
        file = Resources.Load(fileName) as TextAsset;
        if (file == null)
        {
            Debug.Log("file not loaded");
        }
        else
        {
            GameObject.Find("imageShow").transform.localScale = new Vector3(1, 1);

            JSONNode data = JSON.Parse(file.text);
            int ShootingBalls = data["ShootingBalls"].AsInt;
            txtShowCount.text = ShootingBalls.ToString();


            // count is the number of balls left; RemoveCount ends the level when it reaches zero.
            count = ShootingBalls;
            int RotatingBalls = data["RotatingBalls"].AsInt;
            ChangeDirectionWhenShoot = data["ChangeDirectionWhenShoot"].AsBool;
            SwitchRuleWithoutDurationWhenShoot = data["SwitchRuleWithoutDurationWhenShoot"].AsBool;
            int TimeLimit = data["TimeLimit"].AsInt;

            if (TimeLimit > 0)
            {
                // Converts seconds to an absolute deadline: Time.time 12.7 and TimeLimit 30 give
                // 42.
                timeLimit = (int)Time.time + TimeLimit;
                ImageTime.transform.localScale = new Vector3(1, 1);
                timeCount = true;
            }
            else
            {
                txtTimeLimit.text = string.Empty;
            }

            spawnShootingBalls(ShootingBalls);

            int countRotatingBallAngles = data["RotatingBallAngles"].Count;

            // With no angle list, RotatingBalls are spread evenly; with a list, the list decides
            // how many balls there are and where they go; RotatingBalls 0 spawns none either way.
            if (RotatingBalls != 0 && countRotatingBallAngles == 0)
            {
                spawnCircle(RotatingBalls);
            }
            else if (RotatingBalls != 0 && countRotatingBallAngles > 0)
            {
                List<int> lstRotatingBallAngles = new List<int>();
                for (int i = 0; i < countRotatingBallAngles; i++)
                {
                    lstRotatingBallAngles.Add(data["RotatingBallAngles"][i].AsInt);
                }
                spawnCircleRotatingBallAngles(lstRotatingBallAngles);
            }

            // Rule 1 of each non-empty list is applied at once, and FixedUpdate moves on from
            // there.
            countRotationRules = data["RotationRules"].Count;

            if (countRotationRules > 0)
            {
                ReadData(1);
            }

            countRotatingBallScaleRules = data["RotatingBallScaleRules"].Count;
            if (countRotatingBallScaleRules > 0)
            {
                RotatingBallScaleRules(1);
            }

            countShootingBallScaleRules = data["ShootingBallScaleRules"].Count;
            if (countShootingBallScaleRules > 0)
            {
                ShootingBallScaleRules(1);
            }
        }

    }



    /// <summary>
    /// Loads rotation rule i (1-based) into AngleSpeed, IsClockwise and Duration; a positive
    /// Duration turns on the timed loop in FixedUpdate, and it is not turned off here.
    /// </summary>
    void ReadData(int i)
    {
        file = Resources.Load(fileName) as TextAsset;
        if (file == null)
        {
            Debug.Log("file not loaded");
        }
        else
        {

            JSONNode data = JSON.Parse(file.text);
            AngleSpeed = data["RotationRules"][i-1]["AngleSpeed"].AsInt;
            IsClockwise = data["RotationRules"][i-1]["IsClockwise"].AsBool;
            Duration = data["RotationRules"][i-1]["Duration"].AsFloat;

            if (Duration > 0)
            {
                isReadRotationRulesLoop = true;
            }
        }
    }

    /// <summary>
    /// Applies scale rule i to every object tagged RotatingBird through its ScriptsPlayer
    /// coroutine, which each such object must have.
    /// </summary>
    void RotatingBallScaleRules(int i)
    {
        file = Resources.Load(fileName) as TextAsset;
        if (file == null)
        {
            Debug.Log("file not loaded");
        }
        else
        {
            JSONNode data = JSON.Parse(file.text);
            RotatingBallScale = data["RotatingBallScaleRules"][i - 1]["Scale"].AsFloat;
            DurationRotatingBallScale = data["RotatingBallScaleRules"][i - 1]["Duration"].AsFloat;

            // The next rule starts after twice the rule's Duration: 1.5 gives 3 seconds.
            DurationRotatingBallScaleDouble = DurationRotatingBallScale * 2;
            Debug.Log("DurationRotatingBallScale=" + DurationRotatingBallScale);

            GameObject[] birds = GameObject.FindGameObjectsWithTag("RotatingBird");
            foreach (GameObject bird in birds)
            {
                StartCoroutine(bird.GetComponent<ScriptsPlayer>().ScaleRotatingBird(RotatingBallScale, DurationRotatingBallScale));
            }
        }
    }

    /// <summary>
    /// Works the same as RotatingBallScaleRules, but for objects tagged ShootingBird.
    /// </summary>
    void ShootingBallScaleRules(int i)
    {
        file = Resources.Load(fileName) as TextAsset;
        if (file == null)
        {
            Debug.Log("file not loaded");
        }
        else
        {

            JSONNode data = JSON.Parse(file.text);
            ShootingBallScale = data["ShootingBallScaleRules"][i - 1]["Scale"].AsFloat;
            DurationShootingBallScale = data["ShootingBallScaleRules"][i - 1]["Duration"].AsFloat;

            DurationShootingBallScaleDouble = DurationShootingBallScale * 2;

            GameObject[] birds = GameObject.FindGameObjectsWithTag("ShootingBird");
            foreach (GameObject bird in birds)
            {
                StartCoroutine(bird.GetComponent<ScriptsPlayer>().ScaleShootingBird(ShootingBallScale, DurationShootingBallScale));
            }
        }
    }
    /// <summary>
    /// Ticks once per physics step while the level runs; the three rule lists advance independently
    /// of each other.
    /// </summary>
    void FixedUpdate()
    {
        if (!gameOver)
        {
            if (!isNextLevel)
            {
                // Timed rotation rules run only when rules are not switched by shots.
                if (!SwitchRuleWithoutDurationWhenShoot && isReadRotationRulesLoop)
                {
                    Duration -= Time.deltaTime;
                    if (Duration <= 0)
                    {
                        // Wraps after the last rule: with 3 rules the order is 1, 2, 3, 1.
                        if (_countRotationRules < countRotationRules)
                        {
                            _countRotationRules++;
                            ReadData(_countRotationRules);
                        }
                        else
                        {
                            _countRotationRules = 1;
                            ReadData(_countRotationRules);
                        }
                    }
                }
                if (countRotatingBallScaleRules > 0)
                {
                // The countdown is not reset here; the next rule call sets it again.
                DurationRotatingBallScaleDouble -= Time.deltaTime;
                    if (DurationRotatingBallScaleDouble <= 0)
                    {
                        if (_countRotatingBallScaleRules < countRotatingBallScaleRules)
                        {
                            _countRotatingBallScaleRules++;
                            RotatingBallScaleRules(_countRotatingBallScaleRules);
                        }
                        else
                        {
                            _countRotatingBallScaleRules = 1;
                            RotatingBallScaleRules(_countRotatingBallScaleRules);
                        }
                    }
                }
                if (countShootingBallScaleRules > 0)
                {
                    DurationShootingBallScaleDouble -= Time.deltaTime;
                    if (DurationShootingBallScaleDouble <= 0)
                    {
                        if (_countShootingBallScaleRules < countShootingBallScaleRules)
                        {
                            _countShootingBallScaleRules++;
                            ShootingBallScaleRules(_countShootingBallScaleRules);
                        }
                        else
                        {
                            _countShootingBallScaleRules = 1;
                            ShootingBallScaleRules(_countShootingBallScaleRules);
                        }
                    }
                }

                if (timeLimit > 0)
                {
                    // Whole seconds to the deadline: a deadline of 42 at Time.time 30.4 shows 12.
                    timeLeft = timeLimit - (int)Time.time;
                    txtTimeLimit.text = timeLeft.ToString();
                }
                // timeCount is false for levels without a limit, so the starting timeLeft of 0
                // does not end them.
                if (timeLeft <= 0 && timeCount)
                {
                    txtTimeLimit.text = "0";
                    gameOver = true;
                    timeCount = false;
                }
            }
        }
        else
        {
            AngleSpeed = 0;
            // Called every step while the game is over; the showGameOver flag stops later runs
            // from showing the panels again.
            StartCoroutine(ShowGameOver());
        }

        // Keeps the rotation stopped after the level is cleared.
        if (isNextLevel)
        {
            AngleSpeed = 0;
        }
    }

    /// <summary>
    /// Stacks balls in a column under SpawnBird, 0.5 units apart: 3 balls from y -2 go to -2.5, -3
    /// and -3.5.
    /// </summary>
    void spawnShootingBalls(int ShootingBalls)
    {
        float yPos = _SpawnBird.transform.position.y;
        for (int i = 0; i < ShootingBalls; i++)
        {
            yPos -= 0.5f;
            Vector3 position = new Vector3(_SpawnBird.transform.position.x, yPos);

            Instantiate(circleSmall, position, Quaternion.identity);
        }
    }

    void spawnCircle(int RotatingBalls)
    {
        // Even spacing: 4 balls give 90 degrees, so the angles are 0, 90, 180 and 270, and the
        // first ball keeps the prefab's rotation.
        float space = 360f / RotatingBalls;
        float _eulerAngles = 0;
        for (int i = 0; i < RotatingBalls; i++)
        {
            if (i == 0)
            {
                Instantiate(circleBig);
            }
            else
            {
                _eulerAngles += space;
                Vector3 eulerAngle = new Vector3(0, 0, _eulerAngles);

                GameObject circle = Instantiate(circleBig);
                circle.transform.eulerAngles = eulerAngle;
            }
        }
    }

    void spawnCircleRotatingBallAngles(List<int> lstRotatingBallAngles)
    {
        float rotatingBallAngles = 0;

        for (int i = 0; i < lstRotatingBallAngles.Count; i++)
        {
            // Angles add up: [30, 90, 90] places balls at 30, 120 and 210 degrees.
            rotatingBallAngles += lstRotatingBallAngles[i];
            Vector3 eulerAngle = new Vector3(0, 0, rotatingBallAngles);

            GameObject circle = Instantiate(circleBig);
            circle.transform.eulerAngles = eulerAngle;
        }
    }

    /// <summary>
    /// Public coroutine; each run takes one ball off the count after 0.1 seconds, unless the game
    /// is over.
    /// </summary>
    public IEnumerator RemoveCount()
    {
        yield return new WaitForSeconds(.1f);
        if (!gameOver)
        {
            count--;
            txtShowCount.text = count.ToString();
            if (count == 0)
            {
                callAds++;
                Debug.Log(callAds);
                AngleSpeed = 0;
                isNextLevel = true;

                // The interstitial shows on the first cleared level and on every third one (3, 6,
                // 9...), and only if it is already loaded.
                if(callAds ==1 || callAds%3==0)
                {
                    if (admobcontroller.interstitial.IsLoaded())
                    {
                        admobcontroller.interstitial.Show();
                      
                    }
                }
              
                StartCoroutine(NextLevel());
                
            }
        }
    }
    IEnumerator NextLevel()
    {
        // Colliders on the rotating balls are turned off before the one-second pause.
        GameObject[] lstBirds = GameObject.FindGameObjectsWithTag("RotatingBird");
        foreach (GameObject b in lstBirds)
        {
            if (b.GetComponent<CircleCollider2D>() != null)
            {
                b.GetComponent<CircleCollider2D>().enabled = false;
            }

        }
        yield return new WaitForSeconds(1f);

        // Progress is saved as Base64 of the device id plus level + 1, the same format LoadLevel
        // reads.
        string encode_level = Base64.Base64Encode(device_id + (level + 1).ToString());
        PlayerPrefs.SetString("level", encode_level);

        if (string.IsNullOrEmpty(PlayerPrefs.GetString("MaxLevel")))
        {
            int _maxLevel = level + 1;
            string encode_maxLevel = Base64.Base64Encode(device_id + _maxLevel.ToString());
            PlayerPrefs.SetString("MaxLevel", encode_maxLevel);
        }
        else
        {
            string decode_maxLevel = Base64.Base64Decode(PlayerPrefs.GetString("MaxLevel"));
            string subStr = decode_maxLevel.Substring(0, device_id.Length);
            if (subStr.Equals(SystemInfo.deviceUniqueIdentifier))
            {
                string maxLevelText = decode_maxLevel.Substring(device_id.Length);
                int maxLevel = int.Parse(maxLevelText);

                // The best level only grows: clearing level 5 with a best of 4 stores 6, while a
                // best of 10 stays 10.
                if (level + 1 >= maxLevel)
                {
                    maxLevel = level + 1;
                    string encode_maxLevel = Base64.Base64Encode(device_id + maxLevel.ToString());
                    PlayerPrefs.SetString("MaxLevel", encode_maxLevel);
                }
            }
        }

        BackGroundBlack.SetActive(true);
        NextScene.SetActive(true);
    }

    /// <summary>
    /// Waits one second, then shows the black background and the retry panel and sets the flag so
    /// later runs skip.
    /// </summary>
    IEnumerator ShowGameOver()
    {
        if (!showGameOver)
        {
            yield return new WaitForSeconds(1f);
            BackGroundBlack.SetActive(true);
            RetryScene.SetActive(true);
            showGameOver = true;
        }

    }
    
        /// <summary>
        /// Moves to the next rotation rule on each call and wraps to rule 1: with 2 rules, calls
        /// give rule 2, then 1, then 2. It reads the asset text already loaded in file.
        /// </summary>
        public void SwitchRuleWithoutDurationWhenShootMethod()
    {
        tapCount++;
        Debug.Log("tapCount="+tapCount);
        Debug.Log("countRotationRules=" + countRotationRules);
        if (tapCount <= countRotationRules)
        {
            JSONNode data = JSON.Parse(file.text);
            AngleSpeed = data["RotationRules"][tapCount - 1]["AngleSpeed"].AsInt;

            IsClockwise = data["RotationRules"][tapCount - 1]["IsClockwise"].AsBool;
        }
        else
        {
            tapCount = 1;
            JSONNode data = JSON.Parse(file.text);
            AngleSpeed = data["RotationRules"][tapCount - 1]["AngleSpeed"].AsInt;

            IsClockwise = data["RotationRules"][tapCount - 1]["IsClockwise"].AsBool;
        }
    }

}
