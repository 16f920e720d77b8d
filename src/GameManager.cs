/*
 * Publishes itself as a static instance in Awake and posts scores to the HighScore leaderboard,
 * logging whether that succeeded.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager instance = null;
    public GameObject Instruction;

    private void Awake()
    {
        instance = this;
    }

    public void PostScore(int score)
    {
        Social.ReportScore(score, "HighScore", success =>
        {
            Debug.Log(success ? "Score posted" : "Score not posted");
        });
    }
}
