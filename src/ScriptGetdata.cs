/*
 * Builds a leaderboard screen: when a name is stored in PlayerPrefs, it downloads the score list,
 * splits it into entries, creates one row per entry under the content object and fills the rows a
 * frame later. It then looks for the stored player's id in the list. It reads the player's best
 * level from the device-prefixed Base64 value under MaxLevel and posts it when the server has a
 * lower score or no entry at all. Rows, entries and their three Text lists are filled in the same
 * order, so index i refers to the same player in every list.
 */
using UnityEngine;
using System.Collections;
using SimpleJSON;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Text;
using System;
using System.Security.Cryptography;
public class ScriptGetdata : MonoBehaviour
{
    public GameObject btnFaceBook;
    public Image imageChild;
    string data;
    string[] Alluser;
    /// <summary>
    /// Parsed entries in server order; the rank shown for each is its list position plus one.
    /// </summary>
    List<ScriptsListLeaderBoardProperty> listLeaderBoard = new List<ScriptsListLeaderBoardProperty>();
    /// <summary>
    /// One row per entry; textRank, textName and textScore hold that row's labels at the same
    /// index.
    /// </summary>
    List<Image> imageAvatar = new List<Image>();
    List<Text> textName = new List<Text>();
    List<Text> textScore = new List<Text>();
    List<Text> textRank = new List<Text>();
    public GameObject content;
    float fontSize;
    float imageSize;
    public Text txtTopScore;
    bool isUserFound;
    public GameObject loading;
    public Text text;
    /// <summary>
    /// Appended to the posted values before they are encoded into the hash parameter.
    /// </summary>
    const string secretKey = "mySecretKey";
    string postScoreURL = "http://scores.example/postscore.php?";
    string getScoreURL = "http://scores.example/getscore.php";
    private string device_id;

    // Use this for initialization
    void Start()
    {
        device_id = SystemInfo.deviceUniqueIdentifier;

        // With a 1000-pixel-tall screen: fontSize 15, top score label 75, row height 60.
        fontSize = Screen.height * 0.015f;
        txtTopScore.fontSize = (int)(fontSize * 5);
        imageSize = Screen.height * 0.06f;

        // Only a stored name starts the download; otherwise the login button and text stay as they
        // are.
        if (!string.IsNullOrEmpty(PlayerPrefs.GetString("fbname")))
        {
            btnFaceBook.SetActive(false);
            text.text = string.Empty;
            StartCoroutine(GetScores());
        }
    }

    void Update()
    {
        // Escape returns to scene index 0.
        if (Input.GetKey(KeyCode.Escape))
        {
            Application.LoadLevel(0);
        }
    }
    IEnumerator PostScores(string idfb, int score, string name)
    {
        // hash is the Base64 form of id + name + score + key joined in that order; only the name
        // is URL-escaped in the query.
        byte[] bytes = Encoding.UTF8.GetBytes(idfb + name + score + secretKey);
        string hash = Convert.ToBase64String(bytes);

        string post_url = postScoreURL + "idfacebook=" + idfb +
       "&score=" + score + "&name=" + WWW.EscapeURL(name) + "&hash=" + hash;
        // The hash is masked before the URL is logged.
        Debug.Log(post_url.Replace(hash, "***"));
        // Post the URL to the site and create a download object to get the result.
        WWW hs_post = new WWW(post_url);
        yield return hs_post; // Wait until the download is done

        if (hs_post.error != null)
        {
            Debug.Log("There was an error posting the high score: " + hs_post.error);
        }
        else
        {
            Debug.Log("post=" + hs_post.text);
        }
    }

    // Get the scores from the server and show them in the leaderboard.
    // remember to use StartCoroutine when calling this function!
    IEnumerator GetScores()
    {
        WWW getdata = new WWW(
            getScoreURL);
        // A failed request only logs the error, so the board stays empty and nothing is posted.
        yield return getdata;

        if (getdata.error != null)
        {
            Debug.Log("There was an error getting the high score: " + getdata.error);
        }
        else
        {
            Debug.Log(getdata.text);
            data = getdata.text;
            string[] userSeparator = new string[] { "cattungnguoi" };
            // Entries are cut at each occurrence of the separator string, and empty pieces are
            // dropped.
            Alluser = data.Split(userSeparator, StringSplitOptions.RemoveEmptyEntries);
            // The loop stops one short, so the final piece is never turned into an entry; each
            // read piece holds tab-separated id, name and score and needs at least three fields.
            for (int i = 0; i < Alluser.Length - 1; i++)
            {
                string user = Alluser[i];
                string[] user_data = user.Split('\t');
                listLeaderBoard.Add(new ScriptsListLeaderBoardProperty(user_data[0], user_data[1], user_data[2]));
            }

            for (int i = 0; i < listLeaderBoard.Count; i++)
            {
                // One row is cloned from imageChild per entry and parented under content.
                Image image = Instantiate(imageChild);
                image.transform.parent = content.transform;
                imageAvatar.Add(image);
            }

            for (int i = 0; i < imageAvatar.Count; i++)
            {
                // Each inner loop runs at most once because of the break, so it only checks that
                // the row has any Text; it then takes child 0 as rank, 1 as name and 2 as score,
                // so the row prefab needs three Text children in that order.
                Text[] text = imageAvatar[i].GetComponentsInChildren<Text>();
                for (int s = 0; s < text.Length; s++)
                {
                    textRank.Add(text[0]);
                    break;
                }
                for (int s = 0; s < text.Length; s++)
                {
                    textName.Add(text[1]);
                    break;
                }
                for (int s = 0; s < text.Length; s++)
                {
                    textScore.Add(text[2]);
                    break;
                }
            }

            // Content height equals rows times row height: 10 rows at 60 pixels give 600.
            content.GetComponent<RectTransform>().sizeDelta = new Vector2(content.GetComponent<RectTransform>().sizeDelta.x,
                imageAvatar.Count * imageSize);
            // New y is the old y minus half the height: a height of 600 at y 0 gives -300.
            content.GetComponent<RectTransform>().position = new Vector3(content.GetComponent<RectTransform>().position.x, -(imageAvatar.Count * imageSize / 2 - content.transform.position.y), 0);
            // Labels are filled in LoadHighScore, after all rows and label lists exist.
            StartCoroutine(LoadHighScore());

            for (int i = 0; i < listLeaderBoard.Count; i++)
            {
                // Stored id and level are Base64 strings; the level string starts with this
                // device's id and ends with the number.
                string decode_fbId = Base64.Base64Decode(PlayerPrefs.GetString("idFacebook"));

                if (listLeaderBoard[i].IdFaceBook.Equals(decode_fbId))
                {
                    isUserFound = true;

                    string decode_maxLevel = Base64.Base64Decode(PlayerPrefs.GetString("MaxLevel"));
                    // A MaxLevel string from another device fails this check, and the loop goes on
                    // to the next entry without posting.
                    string subStr = decode_maxLevel.Substring(0, device_id.Length);
                    if (subStr.Equals(device_id))
                    {
                        string maxLevelText = decode_maxLevel.Substring(device_id.Length);
                        int maxlevel = int.Parse(maxLevelText);

                        // Posts only when the server score is lower than the local best: server 12
                        // and local 15 posts 15, while equal or higher posts nothing.
                        if (int.Parse(listLeaderBoard[i].Score) < maxlevel)
                        {
                            string decode_fbName = Base64.Base64Decode(PlayerPrefs.GetString("fbname"));
                            StartCoroutine(PostScores(decode_fbId, maxlevel, decode_fbName));
                        }
                        break;
                    }
                }
            }

            // If no entry matched the stored id, the local best is posted as a new entry, but only
            // when its device prefix matches.
            if (!isUserFound)
            {
                string decode_fbId = Base64.Base64Decode(PlayerPrefs.GetString("idFacebook"));
                string decode_fbName = Base64.Base64Decode(PlayerPrefs.GetString("fbname"));

                string decode_maxLevel = Base64.Base64Decode(PlayerPrefs.GetString("MaxLevel"));
                string subStr = decode_maxLevel.Substring(0, device_id.Length);
                if (subStr.Equals(device_id))
                {
                    string maxLevelText = decode_maxLevel.Substring(device_id.Length);
                    int maxlevel = int.Parse(maxLevelText);

                    StartCoroutine(PostScores(decode_fbId, maxlevel, decode_fbName));
                }
            }
        }
    }

    IEnumerator LoadHighScore()
    {
        // Runs at the end of the frame, then hides the loading object.
        yield return new WaitForEndOfFrame();
        loading.SetActive(false);
        for (int i = 0; i < textName.Count; i++)
        {
            // Fonts scale from fontSize: 15 gives 25 for rank and name and 28 for score.
            textRank[i].fontSize = (int)(fontSize * 1.7);
            textName[i].fontSize = (int)(fontSize * 1.7);
            textScore[i].fontSize = (int)(fontSize * 1.9);

            // Rank is the list position plus one, so the board keeps the server's order.
            textRank[i].text = (i + 1).ToString();
            textName[i].text = listLeaderBoard[i].Name;
            textScore[i].text = listLeaderBoard[i].Score;
        }
    }
}
