/*
 * Starts the game: Awake fixes the frame rate and touch input and publishes the instance, and
 * Start runs Init, which brings up each listed subsystem in a fixed order that ends with the GUI.
 */
using UnityEngine;
using System;

public delegate void OnInitializeCompleteHandler();

public class Initializator : MimelixMonoBehaviour {
    public static Initializator Instance;

    public string IdAndroidUser
    {
        get
        {
            return String.Empty;
        }
        set
        {
            
        }
    }

    public string stringg = string.Empty;

    void Awake() {
        // Caps rendering at 50 frames per second; with multi-touch off only one touch is tracked,
        // which InputController reads as touches[0].
        Application.targetFrameRate = 50;
        Input.multiTouchEnabled = false;
        // Set in Awake so that other scripts' Start methods can already reach
        // Initializator.Instance.
        Instance = this;
    }

    void Start()
    {
        Init();
    }

    public void Init()
    {
        GUIWrapper.Instance.Init();
        AnaliticsController.Instance.Init();

        // Frees assets no longer referenced after the GUI and analytics setup; Unity runs this as
        // an asynchronous operation.
        Resources.UnloadUnusedAssets();

        AudioController.Instance.Init();
        // MainCameraController.Init sets GameplayCamera, which InputController.Update raycasts
        // through on each unpaused frame, and LevelGenerator.Init pauses the Timer and initializes
        // the gameplay controllers, InputController among them.
        MainCameraController.Instance.Init();
        LevelGenerator.Instance.Init();
        AchievementsController.Instance.Init();
        MusicController.Instance.Init();


      
           GUIController.Instance.Init();
    }

    private void CheckLink(string link)
    {

        if (link.StartsWith("puxers"))
        {
            int idx = link.IndexOf("puxers://installs/");
            Debug.Log("idx = " + idx);
            if (idx >= 0)
            {
                string result = link.Remove(idx, 18);
                Debug.Log("result length = " + result.Length);
                if (result.Length > 0)
                {
                    Debug.Log("result = " + result);
                    var parameter = TemplateRoot.Instance.FindTemplate<TemplateUtParameter>("Parameter.Install.From");
                    parameter.Value = result;
                    Debug.Log("param value = " + parameter.Value);
                }
            }

            var analytics = TemplateRoot.Instance.FindTemplate<TemplateInAnalytics>();
            if (analytics != null) analytics.LogEvent("facebookInstall");
            Debug.Log("facebook install");
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus)
        {
        }
    }


    string GetAppLinkAndroid()
    {
            AndroidJavaClass aJUnityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"); AndroidJavaObject aJActivity = aJUnityClass.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject AppLinkObject = new AndroidJavaObject("prirator.mimelix.com.getdeeplink.GetDeepLink");
            return AppLinkObject.Call<string>("GetDeepLink", aJActivity);
    }

    #region
    void ActivateApp()
    {
    }
    #endregion

    public void StartLoadUserData()
    {
    }

    public void LogOut()
    {
    }

    public void SetUserData()
    {
    }
}
