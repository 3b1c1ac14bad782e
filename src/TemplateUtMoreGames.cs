/*
 * Keeps a list of other games (id, name, page URL, image URL), cached as JSON in PlayerPrefs.
 * GetVersion prefers the cached list and asks the server for an incremental update at most once a
 * week, sending the cached version number. With no cache, it asks for the full list using version
 * 0. Replies arrive through TemplateUtRestApi coroutines, VersionGames parses or merges them, and
 * they are saved again together with the time of the check. GameInfo holds one entry and downloads
 * its image lazily.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

public class TemplateUtMoreGames : TemplateBase {
    public const string VERSION_LAST_CHECK_DATE = "version.last.save.date";
    public const string LAST_VERSION_JSON = "version.last.json";
    /// <summary>
    /// The requested version number is appended to this base, and "0" asks for the full list.
    /// </summary>
    public static string VERSION_REQUEST = "http://dev.gamestudio.example/api/getupdate/ver/";
    private readonly TimeSpan TIME_SPAN_WEEK = new TimeSpan(7, 0, 0, 0);

    public TemplateUtMoreGames()
    {
        
    }

    /// <summary>
    /// Set once a list is available, whether cached or fetched. While it is true GetVersion does
    /// nothing, so a later check needs ForceUpdate.
    /// </summary>
    bool isVersionGamesLoaded;
    VersionGames versionGames;
    public bool IsGamesVersionLoaded
    {
        get
        {
            return isVersionGamesLoaded;
        }
    }

    public VersionGames GamesVersion
    {
        get
        {
            return versionGames;
        }
    }

    public void GetVersion()
    {
        if (!isVersionGamesLoaded)
        {
            if (PlayerPrefs.HasKey(LAST_VERSION_JSON))
            {
                versionGames = new VersionGames(PlayerPrefs.GetString(LAST_VERSION_JSON));
                isVersionGamesLoaded = true;

                if (PlayerPrefs.HasKey(VERSION_LAST_CHECK_DATE))
                {
                    // The date is written with DateTime.Now.ToString() and read with
                    // DateTime.Parse, both in local time and the current culture. If it was saved
                    // Monday at 10:00, the first call after the next Monday at 10:00 requests an
                    // update.
                    var time = DateTime.Parse(PlayerPrefs.GetString(VERSION_LAST_CHECK_DATE));
                    time = time.Add(TIME_SPAN_WEEK);
                    if (DateTime.Now > time)
                    {
                        RequestUpdateVersion();
                        Debug.Log("Time span ");
                    }
                    else
                    {
                        Debug.Log(" Wait = "+ (time - DateTime.Now).ToString());
                    }
                }
                else
                {
                    RequestUpdateVersion();
                    Debug.Log("no last check date");
                }
            }
            else
            {
                RequestNewVersion();
                Debug.Log("no json version");
            }
        }
    }

    private void RequestNewVersion()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            // The loaded flag is set only when the reply arrives, so a GetVersion call made before
            // then sends another request.
            TemplateUtRestApi.Request(VERSION_REQUEST + "0", response =>
            {
                versionGames = new VersionGames(response);
                isVersionGamesLoaded = true;
                ReSaveVersion();
            });
        }
        else
        {
            // Offline with no cache, an empty list with version 0 counts as loaded and is not
            // saved. Only ForceUpdate makes a later call try the network again.
            versionGames = new VersionGames();
            isVersionGamesLoaded = true;
        }
    }

    private void RequestUpdateVersion()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            // Sends the cached version, and the reply is merged into the existing list rather than
            // replacing it. When offline nothing happens and no date is saved.
            TemplateUtRestApi.Request(VERSION_REQUEST + versionGames.Version, response => {
                versionGames.AddJsonData(response);
                ReSaveVersion();
            });
        }
    }

    private void ReSaveVersion()
    {
        Debug.Log("json = "+ versionGames.GetJsonFormat());
        PlayerPrefs.SetString(LAST_VERSION_JSON, versionGames.GetJsonFormat());
        PlayerPrefs.SetString(VERSION_LAST_CHECK_DATE, DateTime.Now.ToString());
    }

    public void ForceUpdate()
    {
        // Dropping the date and the loaded flag makes the next GetVersion reload the cache and
        // request an update right away.
        PlayerPrefs.DeleteKey(VERSION_LAST_CHECK_DATE);
        isVersionGamesLoaded = false;
    }
}

/// <summary>
/// A version number and a list of games, read from and written to JSON with MiniJSON. Server
/// replies and the PlayerPrefs cache use the same key names.
/// </summary>
public class VersionGames
{
    private const string JSON_VERSION = "Version";
    private const string JSON_COLLECTION = "Collection";

    private const string JSON_GAME_NAME = "GameName";
    private const string JSON_IMAGE_URL = "ImageUrl";
    private const string JSON_GAME_URL = "GameUrl";
    private const string JSON_GAME_ID = "GameId";

    int version;
    List<GameInfo> collection;

    public VersionGames()
    {
        version = 0;
        collection = new List<GameInfo>();
    }

    public VersionGames(string json)
    {
        // JSON that does not deserialise to an object gives an empty list with version 0. Inside
        // an object, Version and Collection must be present and every entry must carry all four
        // keys, or the dictionary indexer throws.
        var d = Json.Deserialize(json) as Dictionary<string, System.Object>;
        if (d != null)
        {
            // Version is parsed from its text form, so this works both for a number from the
            // server and for the string written by GetJsonFormat.
            version = int.Parse(d[JSON_VERSION].ToString());
            var col = d[JSON_COLLECTION] as List<System.Object>;
            collection = new List<GameInfo>();
            foreach (var o in col)
            {
                var dd = o as Dictionary<string, System.Object>;
                var info = new GameInfo();
                info.GameId = dd[JSON_GAME_ID].ToString();
                info.GameUrl = dd[JSON_GAME_URL].ToString();
                info.ImageUrl = dd[JSON_IMAGE_URL].ToString();
                info.GameName = dd[JSON_GAME_NAME].ToString();
                collection.Add(info);
            }

            if (collection.Count > 0)
            {
                // Only the last entry's image download starts here; the other entries download
                // only when DownloadTexture2D is called on them.
                collection[collection.Count - 1].DownloadTexture2D();
            }

        }
        else
        {
            collection = new List<GameInfo>();
            version = 0;
        }
    }

    public int Version
    {
        get
        {
            return version;
        }
    }

    public List<GameInfo> Collection
    {
        get
        {
            return collection;
        }
    }


    /// <summary>
    /// returns game informations in JSON format for offline storage
    /// </summary>
    public string GetJsonFormat()
    {
        var saved = new Dictionary<string, System.Object>();
        // Only the version, as a string, and the four text fields are saved, not the downloaded
        // images.
        saved[JSON_VERSION] = version.ToString();
        var games = new List<Dictionary<string, System.Object>>();
        foreach (var gameInfo in collection)
        {
            var gg = new Dictionary<string, System.Object>();
            gg[JSON_GAME_ID] = gameInfo.GameId;
            gg[JSON_GAME_NAME] = gameInfo.GameName;
            gg[JSON_GAME_URL] = gameInfo.GameUrl;
            gg[JSON_IMAGE_URL] = gameInfo.ImageUrl;
            games.Add(gg);
        }

        saved[JSON_COLLECTION] = games;
        
        return Json.Serialize(saved);
    }

    /// <summary>
    /// Merges a server reply. The version is replaced, entries are matched by GameId and updated in
    /// place, unknown ids are appended, and entries missing from the reply are kept. JSON that is
    /// not an object changes nothing.
    /// </summary>
    public void AddJsonData(string json)
    {
        var d = Json.Deserialize(json) as Dictionary<string, System.Object>;
        if (d != null)
        {
            version = int.Parse(d[JSON_VERSION].ToString());
            var col = d[JSON_COLLECTION] as List<System.Object>;
            
            foreach (var o in col)
            {
                var dd = o as Dictionary<string, System.Object>;


                var gameId = dd[JSON_GAME_ID].ToString();
                var info = collection.Find(x => x.GameId == gameId);
                if (info != null)
                {
                    // An existing entry keeps any image it already downloaded even if ImageUrl
                    // changes, and new entries start no download here.
                    info.GameName = dd[JSON_GAME_NAME].ToString();
                    info.GameUrl = dd[JSON_GAME_URL].ToString();
                    info.ImageUrl = dd[JSON_IMAGE_URL].ToString();
                }
                else
                {
                    info = new GameInfo();
                    info.GameId = dd[JSON_GAME_ID].ToString();
                    info.GameUrl = dd[JSON_GAME_URL].ToString();
                    info.ImageUrl = dd[JSON_IMAGE_URL].ToString();
                    info.GameName = dd[JSON_GAME_NAME].ToString();
                    collection.Add(info);
                }
            }
        }
    }
}

public class GameInfo
{
    public GameInfo()
    {

    }

    public string GameId { get; set; }
    public string GameUrl { get; set; }
    public string ImageUrl { get; set; }
    public string GameName { get; set; }

    public Texture2D Image { get; set; }
    /// <summary>
    /// Starts as an empty delegate so it can be invoked without a null check. Callbacks stay
    /// attached after they fire.
    /// </summary>
    private Action<Texture2D, string> onImageDownloaded = (t,s) => { };

    /// <summary>
    /// Returns the image once it is loaded. Until then it returns null and queues the callback,
    /// which later receives the texture and GameId; repeated calls queue the callback again each
    /// time.
    /// </summary>
    public Texture2D GetImage(Action<Texture2D, string> callback)
    {
        if (Image == null)
        {
            onImageDownloaded += callback;
        }

        return Image;
    }

    public void DownloadTexture2D()
    {
        if (Image == null )
        {
            // A second call before the first download finishes starts another download, because
            // Image is set only on completion.
            TemplateUtRestApi.DownloadImage(ImageUrl, OnTextureDownload);
        }
    }

    private void OnTextureDownload(Texture2D obj)
    {
        Image = obj;
        onImageDownloaded(Image, GameId);
    }
}
