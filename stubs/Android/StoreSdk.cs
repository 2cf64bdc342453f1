// Stand-in for the store SDKs' Android side (sign-in and billing), which is not rebuilt.
using System;

namespace UnityEngine
{
	public static class StoreSdk
	{
		internal static void Call(string method, object[] args)
		{
			Debug.Log("Android " + method + "(" + string.Join(", ", args) + ")");
		}
	}
}
