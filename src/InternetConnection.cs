/*
 * Checks network reach by requesting two URLs at once and reporting the outcome to one callback,
 * through a single instance that persists across scenes. Both requests write the shared isConnect;
 * the first that succeeds calls the callback with true, cancels the time-out and stops both
 * requests, while a failed request only sets isConnect to false and leaves reporting to the
 * time-out.
 */
using UnityEngine;
using System.Collections;
using System;

public class InternetConnection : MonoBehaviour
{

    static InternetConnection instance;
    bool isConnect;

    /// <summary>
    /// Handles of the two running request coroutines, kept so ClearCore can stop them on success,
    /// time-out or a new check.
    /// </summary>
    Coroutine core;
    Coroutine core2;
    Action<bool> mAction;
    int indexId = 0;
    public string FirstUrl = "https://www.google.com";
    public string SecondUrl = "http://www.baidu.com";
    public string[] PingAddresses = { "203.0.113.10", "173.194.113.223", "46.228.47.114", "203.0.113.11" };

    public static InternetConnection Instance
    {
        get
        {
            // Looks for an existing component first and creates a new GameObject only when the
            // scene has none.
            if (instance == null)
            {
                instance = FindObjectOfType<InternetConnection>();

                if (instance == null)
                {
                    instance = new GameObject("Check Internet Connection").AddComponent<InternetConnection>();
                }
            }
            return instance;
        }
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
            GameObject.Destroy(gameObject);
            return;
        }

    }

    public bool IsHaveConnection { get { return isConnect; } private set { } }

    /// <summary>
    /// Two requests race and the first success reports true. The 5-second StopCore reports the
    /// final result if none succeeds; a new check replaces the time-out of the one before.
    /// </summary>
    public void CheckInternetConnection(Action<bool> action)
    {
        ClearCore();
        CancelInvoke("StopCore");
        // Reset before the requests start, so a true left from an earlier check cannot be reported
        // by this check's time-out.
        isConnect = false;
        mAction = action;
        core = StartCoroutine(WWWIt(FirstUrl, (x) =>
        {
            if(x) {
                mAction(x);
                CancelInvoke("StopCore");
                ClearCore();
            }
        }
        ));
        core2 = StartCoroutine(WWWIt(SecondUrl, (x) =>
        {
            if (x)
            {
                mAction(x);
                CancelInvoke("StopCore");
                ClearCore();
            }
        }
        ));
        Debug.Log("Check");
        // If nothing has succeeded after 5 seconds, StopCore reports false; even when both
        // requests have already failed, the callback waits for this time-out.
        Invoke("StopCore", 5);
    }

    public void StopCore()
    {
        if(!isConnect)
        {
            ClearCore();
            isConnect = false;
        }
        // Reached only through the time-out, since a success cancels it before it fires.
        mAction(isConnect);     
    }

    void ClearCore()
    {
        if (core != null)
        {
            StopCoroutine(core);
        }
        if (core2 != null)
        {
            StopCoroutine(core2);
        }
    }

    IEnumerator WWWIt(Action<bool> DoOnComplete)
    {
        yield return WWWIt(FirstUrl, DoOnComplete);
    }

    IEnumerator WWWIt(string url, Action<bool> DoOnComplete)
    {
        WWW www = new WWW(url);
        // Waits while progress is still zero, then reads error: no error counts as connected.
        while (www.progress == 0)
        {
            yield return null;
        }
        if (www.error != null)
        {
            isConnect = false;
        }
        else
        {
            isConnect = true;
        }
        www.Dispose();
        // Writes the shared isConnect before the callback, so StopCore sees the latest outcome.
        DoOnComplete(isConnect);
    }

    IEnumerator PingIt(Action<bool> DoOnComplete)
    {
        string[] ip = PingAddresses;
        Ping ping = new Ping(ip[indexId]);
        while (!ping.isDone)
        {
            yield return null;
        }
        Debug.Log("ping time = " + ping.time + " Index = " + indexId);
        if (ping.time >= 0)
        {
            isConnect = true;
        }
        else
        {
            indexId = (indexId + 1) % ip.Length;
            isConnect = false;
        }
        DoOnComplete(isConnect);
    }


}
