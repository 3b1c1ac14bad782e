// Stand-in for the App42 SDK's storage service (com.shephertz.app42.paas.sdk.csharp.storage): a
// document store in local files (see LocalStore) with real insert, find and update by key/value.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;

namespace com.shephertz.app42.paas.sdk.csharp.storage
{
	public class StorageService
	{
		public void InsertJSONDocument(string dbName, string collectionName, string json, App42CallBack callback)
		{
			LocalStore.Call("InsertJSONDocument " + dbName + "/" + collectionName, callback, () =>
			{
				var doc = JsonNode.Parse(json) as JsonObject;
				if (doc == null)
					throw new Exception("Not a JSON object: " + json);
				string path = PathOf(dbName, collectionName);
				var items = LocalStore.Load(path);
				var item = new JsonObject { ["docId"] = Guid.NewGuid().ToString("N"), ["jsonDoc"] = doc };
				items.Add(item);
				LocalStore.Save(path, items);
				return new Storage(new List<JsonObject> { item });
			});
		}

		public void FindDocumentByKeyValue(string dbName, string collectionName, string key, string value, App42CallBack callback)
		{
			LocalStore.Call("FindDocumentByKeyValue " + dbName + "/" + collectionName, callback, () =>
			{
				var found = Matches(LocalStore.Load(PathOf(dbName, collectionName)), key, value);
				// A key/value pair that matches no document reaches OnException as a plain
				// Exception carrying this message; the App42 SDK passes its own App42Exception
				// type instead.
				if (found.Count == 0)
					throw new Exception("No document in " + dbName + "/" + collectionName + " with " + key + " = " + value);
				return new Storage(found);
			});
		}

		/// <summary>Replaces every document whose key has the value.</summary>
		public void UpdateDocumentByKeyValue(string dbName, string collectionName, string key, string value, string newJsonDoc, App42CallBack callback)
		{
			LocalStore.Call("UpdateDocumentByKeyValue " + dbName + "/" + collectionName, callback, () =>
			{
				var doc = JsonNode.Parse(newJsonDoc) as JsonObject;
				if (doc == null)
					throw new Exception("Not a JSON object: " + newJsonDoc);
				string path = PathOf(dbName, collectionName);
				var items = LocalStore.Load(path);
				var found = Matches(items, key, value);
				if (found.Count == 0)
					throw new Exception("No document in " + dbName + "/" + collectionName + " with " + key + " = " + value);
				foreach (var item in found)
					item["jsonDoc"] = doc.DeepClone();
				LocalStore.Save(path, items);
				return new Storage(found);
			});
		}

		static string PathOf(string dbName, string collectionName)
		{
			return Path.Combine(LocalStore.Folder, dbName, collectionName + ".json");
		}

		static List<JsonObject> Matches(JsonArray items, string key, string value)
		{
			var found = new List<JsonObject>();
			foreach (var node in items)
			{
				var item = (JsonObject)node;
				var doc = item["jsonDoc"] as JsonObject;
				if (doc != null && doc.TryGetPropertyValue(key, out JsonNode field) && LocalStore.Text(field) == value)
					found.Add(item);
			}
			return found;
		}
	}
}
