// Stand-in for the App42 cloud SDK (namespace com.shephertz.app42.paas.sdk.csharp): the entry point,
// the callback interface and the log switch. The services it builds keep their data in local files
// under Application.persistentDataPath/app42 and call back synchronously, before they return.
using System;
using com.shephertz.app42.paas.sdk.csharp.storage;
using com.shephertz.app42.paas.sdk.csharp.user;
using UnityEngine;

namespace com.shephertz.app42.paas.sdk.csharp
{
	public interface App42CallBack
	{
		void OnSuccess(object response);
		void OnException(Exception e);
	}

	public class ServiceAPI
	{
	}

	public static class App42API
	{
		public static void Initialize(string apiKey, string secretKey)
		{
			Debug.Log("App42API.Initialize (local store " + LocalStore.Folder + ")");
		}

		public static StorageService BuildStorageService()
		{
			return new StorageService();
		}

		public static UserService BuildUserService()
		{
			return new UserService();
		}
	}

	public static class App42Log
	{
		internal static bool Debugging;

		/// <summary>When on, each call of the services is logged.</summary>
		public static void SetDebug(bool debug)
		{
			Debugging = debug;
		}
	}
}
