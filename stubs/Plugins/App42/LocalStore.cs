// Part of the App42 SDK stand-in (com.shephertz.app42.paas.sdk.csharp): the local files behind the
// services. Documents: app42/<db>/<collection>.json, a JSON array of {"docId": "...", "jsonDoc": {...}};
// users: app42/users.json, a JSON array of {"userName": "...", "email": "..."}.
using System;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

namespace com.shephertz.app42.paas.sdk.csharp
{
	internal static class LocalStore
	{
		public static string Folder
		{
			get { return Path.Combine(Application.persistentDataPath, "app42"); }
		}

		public static JsonArray Load(string path)
		{
			return File.Exists(path) ? (JsonArray)JsonNode.Parse(File.ReadAllText(path)) : new JsonArray();
		}

		public static void Save(string path, JsonArray items)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, items.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
		}

		/// <summary>Text of a JSON value as a key/value lookup compares it: strings bare, others as JSON.</summary>
		public static string Text(JsonNode node)
		{
			if (node == null)
				return null;
			if (node is JsonValue value && value.TryGetValue(out string text))
				return text;
			return node.ToJsonString();
		}

		/// <summary>Runs the work, then hands its result to OnSuccess or its exception to OnException.</summary>
		public static void Call(string what, App42CallBack callback, Func<object> work)
		{
			object result = null;
			Exception failure = null;
			try
			{
				result = work();
			}
			catch (Exception e)
			{
				failure = e;
			}
			if (App42Log.Debugging)
				UnityEngine.Debug.Log("App42 " + what + ": " + (failure == null ? "success" : failure.Message));
			if (callback == null)
				return;
			if (failure == null)
				callback.OnSuccess(result);
			else
				callback.OnException(failure);
		}
	}
}
