// Stand-in for Unity's AndroidJavaObject and AndroidJavaClass (UnityEngine): there is no Java VM
// here, so each object logs its class and every call logs what it was asked and answers the default
// (a new AndroidJavaObject when an object is asked for).
namespace UnityEngine
{
	public class AndroidJavaObject
	{
		readonly string className;

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
			Debug.Log("AndroidJavaObject " + className);
		}

		public T Call<T>(string methodName, params object[] args)
		{
			Debug.Log("AndroidJavaObject.Call " + className + "." + methodName + Arguments(args));
			return Default<T>(className + "." + methodName);
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Debug.Log("AndroidJavaObject.CallStatic " + className + "." + methodName + Arguments(args));
		}

		public T GetStatic<T>(string fieldName)
		{
			Debug.Log("AndroidJavaObject.GetStatic " + className + "." + fieldName);
			return Default<T>(className + "." + fieldName);
		}

		static T Default<T>(string source)
		{
			if (typeof(T) == typeof(AndroidJavaObject))
				return (T)(object)new AndroidJavaObject(source);
			return default(T);
		}

		static string Arguments(object[] args)
		{
			return "(" + string.Join(", ", args ?? new object[0]) + ")";
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}
}
