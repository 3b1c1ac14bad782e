/*
 * Holds the current score as a scene-surviving singleton and pushes every change to GUIController.
 * Instance finds the object lazily if Awake has not run yet. Awake keeps the first instance across
 * scene loads and destroys any later one. Init clears the score and asks SaveController, one
 * second later, to zero the score parameter.
 */
using System.Rokitt.Templater;
using UnityEngine;
using UnityEngine.UI;

public class ScoreController : RokittMonoBehaviour
{
    public bool PlayerBeatBestScore;

    public int Score { get; private set; }
    public int ScoreTimerMode { get; private set; }
    public int ScoreTimeGeneratingMode { get; private set; }
    public int ScoreBlitzMode { get; private set; }
    public int ScoreLimitMoveMode { get; private set; }

    static private ScoreController instance;
    static public ScoreController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<ScoreController>();
            }
            return instance;
        }
    }

    public void Init()
    {
        PlayerBeatBestScore = false;
        Score = 0;
        // SaveController.ResetScore zeroes the parameter only if a ResetSave has set its flag, so
        // this delayed call does nothing outside a reset.
        Invoke("ResetScore", 1.0f);
    }

    private void ResetScore()
    {
        SaveController.Instance.ResetScore();
    }

    /// <summary>
    /// Adds to Score and shows the new total. Only Score is changed, not the per-mode properties.
    /// </summary>
    public void PlusScore(int score)
    {
        Score += score;
        GUIController.Instance.SetScore(Score);
    }

    public void SetScore(int score)
    {
        Score = score;
        GUIController.Instance.SetScore(Score);
    }

    void Awake()
    {
        // The getter may have found this instance before its Awake.
        if (instance == null || instance == this)
        {
            instance = this;
            DontDestroyOnLoad(this);
        }
        else if (this != instance)
        {
            Destroy(gameObject);
        }
    }
}
