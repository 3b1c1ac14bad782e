/*
 * Keeps a player's best score both in App42 cloud storage and in a local store, and pushes the
 * chosen score into the GUI best-score parameter. GetData and SetData fill the shared static
 * fields (user name, email and document text) and then run an internet check. Its callback either
 * starts the cloud chain or falls back to the locally stored score. The cloud chain runs through
 * the callback classes below: fetch the user, create it if that fails, then find, insert or update
 * the document whose "name" field equals the user name. Most ends of the chain hide the loading
 * dialog. DataCeaper reconciles the local and displayed scores.
 */
using UnityEngine;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.storage;
using com.shephertz.app42.paas.sdk.csharp.user;
using com.shephertz.app42.paas.sdk.csharp.validation;
using System;
using SimpleJSON;
using System.Threading;

public class SaveInApp42Template : MimelixMonoBehaviour
{
    public static SaveInApp42Template Instance;

    public static DataCeaper MainData;

    /// <summary>
    /// The callback classes read these static fields. The user name is both the App42 user name and
    /// the value matched on the document's "name" key. GetData and SetData replace it only when
    /// given a name other than "0" or empty.
    /// </summary>
    public static string GetUserName = "11111";
    public static string SetUserName = "11111";
    public static string pwd = "default";
    public static string emailId = "11111@player.example";
    public static string SetEmailId = "11111@player.example";

    public static JSONClass json = new JSONClass();

    public static StorageService storageService;
    public static ServiceAPI serviceAPI;
    public static UserService userService;

    public static string dbName = "test";
    public static string collectionName = "Nomal mode";
    /// <summary>
    /// This is the document body sent on insert and update. GetData resets it to score 0 when given
    /// a name, and SetData rebuilds it with the kept best score.
    /// </summary>
    public static string employeeJSON = "{\"name\":\"11111\",\"score\":0}";
    public static string SetEmployeeJSON = "{\"name\":\"11111\",\"score\":0}";

    public static LocalyUserSaver UserSaver;

    void Awake()
    {
        // Instance is what GetData and SetData pass to Lib.CheckInternetConnection, so Awake must
        // run before either is called.
        Instance = this;
    }

    void Start()
    {
        // UserSaver is created here, so the static methods and DataCeaper(int), which all read it,
        // depend on Start having run.
        UserSaver = new LocalyUserSaver();
        // Initialize must run before SetUserData and GetUser build their services.
        App42API.Initialize("YOUR_APP42_API_KEY", "YOUR_APP42_SECRET_KEY");
        App42Log.SetDebug(true);
    }

    /// <summary>
    /// Shows the loading dialog and adopts userName unless it is "0" or empty. It also resets the
    /// document text to score 0, so a document inserted later on this path starts from zero. The
    /// connection check then calls CreateUserChecking.
    /// </summary>
    public static void GetData(string userName)
    {
        GUIWrapper.Instance.CommandDialogLoadShow.Execute();

        if (userName != "0" && userName != string.Empty)
        {
            GetUserName = userName;
            emailId = userName + "@player.example";
            employeeJSON = "{\"name\":\"" + userName + "\",\"score\":0}";
        }

        Lib.CheckInternetConnection(Instance, CreateUserChecking);
    }

    /// <summary>
    /// Keeps the larger of score and the locally stored score for userName, writing locally only
    /// when score is strictly greater. For example, with 40 stored, score 55 saves and sends 55,
    /// while score 30 sends 40. When IdAndroidUser is "0" there is no pause, no dialog and no
    /// upload, but the local save and the field updates still happen.
    /// </summary>
    public static void SetData(string userName, int score)
    {
        if (Initializator.Instance.IdAndroidUser != "0")
        {
            Timer.Instance.SetPause(true);
            GUIWrapper.Instance.CommandDialogLoadShow.Execute();
        }
        int ScoreToSet = 0;

        if (score > UserSaver.GetScore(userName))
        {
            UserSaver.SaveDataLocally(userName, score.ToString());

            ScoreToSet = score;
        }
        else
        {
            ScoreToSet = UserSaver.GetScore(userName);
        }

        if (userName != string.Empty && userName != "0")
        {
            GetUserName = userName;
            emailId = userName + "@player.example";
        }

        // GetUserName keeps its previous value here when userName was empty or "0".
        employeeJSON = "{\"name\":\"" + GetUserName + "\",\"score\":" + ScoreToSet + "}";
        Debug.Log("{\"name\":\"" + GetUserName + "\",\"score\":" + ScoreToSet + "}");

        if (Initializator.Instance.IdAndroidUser != "0")
        {
            Lib.CheckInternetConnection(Instance, SetUserDataChecking);
        }
    }

    /// <summary>
    /// Builds both services on each call, because the callback classes use the static
    /// storageService. It then updates the document matched by GetUserName.
    /// </summary>
    public static void SetUserData()
    {
        userService = App42API.BuildUserService();
        storageService = App42API.BuildStorageService();

        storageService.UpdateDocumentByKeyValue(dbName, collectionName, "name", GetUserName, employeeJSON, new UpdateDocumentCallBack());
    }

    /// <summary>
    /// Starts the load chain. GetUserCallBack looks up the document on success, or creates the user
    /// on failure.
    /// </summary>
    public static void GetUser()
    {
        userService = App42API.BuildUserService();
        storageService = App42API.BuildStorageService();

        userService.GetUser(GetUserName, new GetUserCallBack());
    }

    /// <summary>
    /// When offline or when the user is "0", this falls back to the local score stored under
    /// IdAndroidUser. When that differs from the displayed best, the game-mode save is reset before
    /// the GUI takes the local value. The dialog is hidden only on this branch; the online branch
    /// leaves that to the callbacks.
    /// </summary>
    private static void CreateUserChecking(bool isConnected)
    {
        if (isConnected && GetUserName != "0")
        {
            GetUser();
        }
        else
        {
            int ScoreToSet = 0;

            ScoreToSet = UserSaver.GetScore(Initializator.Instance.IdAndroidUser);

            if (ScoreToSet != GUIWrapper.Instance.ParameterBestScore.ValueAsInteger)
            {
                SaveController.Instance.ResetSave(PuckController.Instance.GameMode);
                GUIWrapper.Instance.ParameterBestScore.Value = ScoreToSet;
            }

            GUIWrapper.Instance.CommandDialogLoadHide.Execute();
        }
    }

    /// <summary>
    /// Moves the score stored for the zero user onto the current user and uploads it. Nothing
    /// happens when CheckZeroUser reports no such entry.
    /// </summary>
    public static void SetZeroUserDataToCurrentUser()
    {
        if (UserSaver.CheckZeroUser())
        {
            employeeJSON = "{\"name\":\"" + GetUserName + "\",\"score\":" + UserSaver.GetZeroUserData() + "}";

            int tempScore = UserSaver.GetZeroUserData();

            SaveController.Instance.ResetSave(PuckController.Instance.GameMode);

            GUIWrapper.Instance.ParameterBestScore.Value = tempScore;

            // The entry is removed only after both reads of GetZeroUserData above.
            UserSaver.RemoveZeroUserData();

            SetUserData();
        }
    }

    /// <summary>
    /// The offline branch undoes what SetData did: it unpauses the timer only while the main
    /// camera's depth is negative, then hides the dialog.
    /// </summary>
    private static void SetUserDataChecking(bool isConnected)
    {
        if (isConnected && GetUserName != "0")
        {
            SetUserData();
        }
        else
        {
            if (Camera.main.depth<0f)
                Timer.Instance.SetPause(false);

            GUIWrapper.Instance.CommandDialogLoadHide.Execute();
        }
    }
}

#region Storage Workings

/***************Storage Callbacks************/
public class CreateDocumentCallBack : App42CallBack
{
    public void OnSuccess(object response)
    {
        GUIWrapper.Instance.CommandDialogLoadHide.Execute();
    }

    public void OnException(Exception e)
    {
        GUIWrapper.Instance.CommandDialogLoadHide.Execute();
    }
}

public class GetUserCallBack : App42CallBack
{
    /// <summary>
    /// The user exists, so the document keyed by GetUserName is looked up next.
    /// </summary>
    public void OnSuccess(object response)
    {
        User user = (User)response;

        SaveInApp42Template.storageService.FindDocumentByKeyValue(
            SaveInApp42Template.dbName,
            SaveInApp42Template.collectionName,
            "name",
            SaveInApp42Template.GetUserName,
            new GetDocumentCallBack());
    }

    /// <summary>
    /// Any GetUser failure is treated as a missing user and leads to CreateUser with the shared
    /// name, password and email.
    /// </summary>
    public void OnException(Exception e)
    {
        SaveInApp42Template.userService.CreateUser(
            SaveInApp42Template.GetUserName,
            SaveInApp42Template.pwd,
            SaveInApp42Template.emailId,
            new CreateUserCallBack());
    }
}

public class CreateUserCallBack : App42CallBack
{
    /// <summary>
    /// A new user gets a new document built from employeeJSON.
    /// </summary>
    public void OnSuccess(object response)
    {
        User user = (User)response;

        SaveInApp42Template.storageService.InsertJSONDocument(
            SaveInApp42Template.dbName,
            SaveInApp42Template.collectionName,
            SaveInApp42Template.employeeJSON,
            new CreateDocumentCallBack());
    }

    /// <summary>
    /// Creation failed and the chain ends, so the dialog is hidden.
    /// </summary>
    public void OnException(Exception e)
    {
        GUIWrapper.Instance.CommandDialogLoadHide.Execute();
    }
}

public class UpdateDocumentCallBack : App42CallBack
{

    /// <summary>
    /// Uses the same unpause rule as the offline branch of SetUserDataChecking.
    /// </summary>
    public void OnSuccess(object response)
    {
        if (Camera.main.depth < 0f)
            Timer.Instance.SetPause(false);

        GUIWrapper.Instance.CommandDialogLoadHide.Execute();
    }

    /// <summary>
    /// Any failed update falls back to inserting employeeJSON as a new document.
    /// </summary>
    public void OnException(Exception e)
    {
        SaveInApp42Template.storageService.InsertJSONDocument(
            SaveInApp42Template.dbName,
            SaveInApp42Template.collectionName,
            SaveInApp42Template.employeeJSON,
            new CreateDocumentCallBack());
    }
}

public class GetDocumentCallBack : App42CallBack
{
    /// <summary>
    /// Hands the found document list to JsonDocumentReader. The loading dialog is not hidden in
    /// this method.
    /// </summary>
    public void OnSuccess(object response)
    {
        Debug.LogError("Find document, try to get data");

        Storage storage = (Storage)response;

        JsonDocumentReader reader = new JsonDocumentReader(storage.GetJsonDocList());
    }

    /// <summary>
    /// A failed find inserts employeeJSON as the user's first document.
    /// </summary>
    public void OnException(Exception e)
    {
        Debug.LogError("Can't find document, creating new document");

        SaveInApp42Template.storageService.InsertJSONDocument(
            SaveInApp42Template.dbName,
            SaveInApp42Template.collectionName,
            SaveInApp42Template.employeeJSON,
            new CreateDocumentCallBack());
    }
}

#endregion

public class DataCeaper
{
    private int mScore;
    public int Score
    {
        set { mScore = value; }
        get { return mScore; }
    }

    private string mJson;
    public string Json
    {
        set
        {
            mJson = value;

            Debug.LogError(mJson);


        }
        get { return mJson; }
    }
    public void SetZeroUser()
    {
    }
    public DataCeaper()
    {

    }
    public DataCeaper(string str)
    {
        Json = str;
    }
    /// <summary>
    /// If the current local user already equals IdAndroidUser, this only hides the dialog.
    /// Otherwise it keeps the larger of score and the stored score for IdAndroidUser, saving only a
    /// strictly larger score and never for id "0". It pushes the kept score to the GUI, resetting
    /// the save when the two differ, and calls SetCurrentUser last.
    /// </summary>
    public DataCeaper(int score)
    {
        string curU = SaveInApp42Template.UserSaver.GetCurrentUser();

        if (curU == Initializator.Instance.IdAndroidUser)
        {
            GUIWrapper.Instance.CommandDialogLoadHide.Execute();
            return;
        }
        else
        {
            int testScore = 0;

            if (score > SaveInApp42Template.UserSaver.GetScore(Initializator.Instance.IdAndroidUser) &&
                Initializator.Instance.IdAndroidUser != "0")
            {
                SaveInApp42Template.UserSaver.SaveDataLocally(Initializator.Instance.IdAndroidUser, score.ToString());
                testScore = score;
            }
            else
            {
                testScore = SaveInApp42Template.UserSaver.GetScore(Initializator.Instance.IdAndroidUser);
            }

            Score = testScore;

            if (testScore != GUIWrapper.Instance.ParameterBestScore.ValueAsInteger)
            {
                SaveController.Instance.ResetSave(PuckController.Instance.GameMode);

                GUIWrapper.Instance.ParameterBestScore.Value = testScore;
            }

            GUIWrapper.Instance.CommandDialogLoadHide.Execute();


            // Offers the cloud dialog when a zero-user entry holds more than the kept score, e.g.
            // 120 against 80.
            if (SaveInApp42Template.UserSaver.CheckZeroUser() && SaveInApp42Template.UserSaver.GetZeroUserData() > testScore)
            {
                GUIWrapper.Instance.CommandDialogLoadCloudShow.Execute();
            }

            SaveInApp42Template.UserSaver.SetCurrentUser();

        }
    }
}
