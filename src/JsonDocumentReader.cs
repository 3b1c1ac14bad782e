using System;
using System.Collections.Generic;
using com.shephertz.app42.paas.sdk.csharp.storage;
using MiniJSON;

/// <summary>
/// Reads the user's cloud documents ({"name":...,"score":...}) and applies the best score found
/// through DataCeaper, which merges it with the local best and ends the load dialog.
/// </summary>
public class JsonDocumentReader
{
    public JsonDocumentReader(IList<Storage.JSONDocument> documents)
    {
        // A user can end up with several documents (failed updates insert new ones), so the best
        // score of them wins.
        int score = 0;
        foreach (Storage.JSONDocument document in documents)
        {
            var json = Json.Deserialize(document.GetJsonDoc()) as Dictionary<string, object>;
            score = Math.Max(score, Convert.ToInt32(json["score"]));
        }

        SaveInApp42Template.MainData = new DataCeaper(score);
    }
}
