// Stand-in for Unity's Application (UnityEngine): the data folder (set by the host), network
// reachability (set by the host), and Quit, OpenURL and LoadLevelAdditive, which only log.
using System;
using System.IO;

namespace UnityEngine
{
    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public static class Application
    {
        /// <summary>Where PlayerPrefs and the scripts keep their files; the host sets it.</summary>
        public static string persistentDataPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "PersistentData");

        /// <summary>Set by the host to simulate a device without network.</summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static int targetFrameRate { get; set; } = -1;

        /// <summary>True once Quit was called; the host then ends.</summary>
        public static bool QuitRequested { get; private set; }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            QuitRequested = true;
        }

        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL " + url);
        }

        public static void LoadLevelAdditive(string name)
        {
            Debug.Log("Application.LoadLevelAdditive " + name);
        }
    }
}
