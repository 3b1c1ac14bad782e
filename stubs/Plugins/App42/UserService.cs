// Stand-in for the App42 SDK's user service (com.shephertz.app42.paas.sdk.csharp.user): a user list
// in a local file (see LocalStore); the password is not kept.
using System;
using System.IO;
using System.Text.Json.Nodes;

namespace com.shephertz.app42.paas.sdk.csharp.user
{
	public class UserService
	{
		public void CreateUser(string userName, string pwd, string emailAddress, App42CallBack callback)
		{
			LocalStore.Call("CreateUser " + userName, callback, () =>
			{
				var users = LocalStore.Load(PathOfUsers);
				// A name that already exists fails with a plain Exception, where the App42 SDK
				// passes its own App42Exception type.
				if (Find(users, userName) != null)
					throw new Exception("User " + userName + " already exists");
				users.Add(new JsonObject { ["userName"] = userName, ["email"] = emailAddress });
				LocalStore.Save(PathOfUsers, users);
				return new User(userName);
			});
		}

		public void GetUser(string userName, App42CallBack callback)
		{
			LocalStore.Call("GetUser " + userName, callback, () =>
			{
				var user = Find(LocalStore.Load(PathOfUsers), userName);
				if (user == null)
					throw new Exception("User " + userName + " does not exist");
				return new User(userName);
			});
		}

		static string PathOfUsers
		{
			get { return Path.Combine(LocalStore.Folder, "users.json"); }
		}

		static JsonObject Find(JsonArray users, string userName)
		{
			foreach (var node in users)
			{
				if ((string)node["userName"] == userName)
					return (JsonObject)node;
			}
			return null;
		}
	}
}
