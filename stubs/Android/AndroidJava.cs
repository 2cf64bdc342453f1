// Stand-in for the Unity engine's bridge to Java (AndroidJavaClass, AndroidJavaObject): the game
// reaches the store SDKs' Android side through UnityPlayer.currentActivity, and each call goes to
// StoreSdk, the stand-in for that side.
namespace UnityEngine
{
	public class AndroidJavaObject
	{
		public void Call(string methodName, params object[] args) { StoreSdk.Call(methodName, args); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { }
		public T GetStatic<T>(string fieldName) where T : AndroidJavaObject, new() { return new T(); }
	}
}
