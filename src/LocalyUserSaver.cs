using UnityEngine;

/// <summary>
/// Keeps each user's best score on the device, so the cloud copy can be compared with it. The
/// "zero user" is the user id "0", the player with no account signed in: its score is moved to the
/// first account that signs in. The current user is the account whose cloud data was last applied.
/// </summary>
public class LocalyUserSaver
{
    private const string KEY_SCORE = "LocalyUserSaver.Score.";
    private const string KEY_CURRENT_USER = "LocalyUserSaver.CurrentUser";
    private const string ZERO_USER = "0";

    /// <summary>
    /// A user with no saved score has 0.
    /// </summary>
    public int GetScore(string user)
    {
        string score = PlayerPrefs.GetString(KEY_SCORE + user);
        return score == string.Empty ? 0 : int.Parse(score);
    }

    public void SaveDataLocally(string user, string score)
    {
        PlayerPrefs.SetString(KEY_SCORE + user, score);
    }

    public bool CheckZeroUser()
    {
        return PlayerPrefs.HasKey(KEY_SCORE + ZERO_USER);
    }

    public int GetZeroUserData()
    {
        return GetScore(ZERO_USER);
    }

    public void RemoveZeroUserData()
    {
        PlayerPrefs.DeleteKey(KEY_SCORE + ZERO_USER);
    }

    /// <summary>
    /// Null while no account's cloud data has been applied on this device, so that even an empty
    /// user id differs from it.
    /// </summary>
    public string GetCurrentUser()
    {
        return PlayerPrefs.HasKey(KEY_CURRENT_USER) ? PlayerPrefs.GetString(KEY_CURRENT_USER) : null;
    }

    /// <summary>
    /// The signed-in account becomes the current user.
    /// </summary>
    public void SetCurrentUser()
    {
        PlayerPrefs.SetString(KEY_CURRENT_USER, Initializator.Instance.IdAndroidUser);
    }
}
