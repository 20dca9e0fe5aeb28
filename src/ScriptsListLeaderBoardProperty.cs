/*
 * Holds one leaderboard entry as three strings, the account id, the display name and the score,
 * filled by the three-argument constructor from one tab-separated record.
 */
using UnityEngine;
public class ScriptsListLeaderBoardProperty : MonoBehaviour
{
    private string _idFacebook;
    private string _name;
    private string _score;

    public ScriptsListLeaderBoardProperty()
    {

    }
    public ScriptsListLeaderBoardProperty(string idFacebook, string name, string score)
    {
        IdFaceBook = idFacebook;
        Name = name;
        Score = score;
    }

    public string IdFaceBook
    {
        get
        {
            return _idFacebook;
        }

        set
        {
            _idFacebook = value;
        }
    }

    public string Name
    {
        get
        {
            return _name;
        }

        set
        {
            _name = value;
        }
    }

    /// <summary>
    /// Score stays text; callers parse it with int.Parse when they compare it.
    /// </summary>
    public string Score
    {
        get
        {
            return _score;
        }

        set
        {
            _score = value;
        }
    }
}
