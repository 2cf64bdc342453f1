// Stand-in for the store SDKs' Android side (sign-in and billing), which is not rebuilt. The game's
// calls through UnityPlayer.currentActivity come here, and the answers go back as the Android side
// sends them, by UnitySendMessage to the listener object of the store the build is for: the
// account is made from the device id, a switch of account (the store's own user center) gives the
// next one, the version check passes ("S"), a logout is told back, and a payment is not paid: it
// ends cancelled. Only a test's own call may set Paid.
namespace UnityEngine
{
	public static class StoreSdk
	{
		/// <summary>The listener object of the store this build is for.</summary>
		public static string Listener = "BaiduEventListener";
		/// <summary>Set by a test only: payments are paid.</summary>
		public static bool Paid;
		static int switches, orders;

		/// <summary>A new device: no account has been switched to yet.</summary>
		public static void Forget() { switches = 0; }

		static string Account { get { return SystemInfo.deviceUniqueIdentifier + (switches > 0 ? "-" + switches : ""); } }

		internal static void Call(string method, object[] args)
		{
			Debug.Log("Android " + method + "(" + string.Join(", ", args) + ")");
			switch (method)
			{
				case "BaiduUpdate": case "TestNdAppVersionUpdate":
					Send("recvCheckVersion", "S"); break;
				case "EnterPlatform": case "NDSwitchAccount": case "NDChangeAccountLogin":
					switches++; Send("recvLogin", "N;session;" + Account); break;
				case "BaiduLogin": case "NdLogin": case "NdGuestLogin":
					Send("recvLogin", "N;session;" + Account); break;
				case "Login":
					Send("RecvLoginData", Account + ";" + Account + ";" + Account + ";token"); break;
				case "login":
					if ((bool)args[0]) switches++;
					Send("RecvLoginData", Account + ";N"); break;
				case "Logout":
					if (Listener == "BaiduEventListener") Send("DuokuLogoutResult", ""); break;
				case "BaiduPayment": Pay(args[1].ToString(), args[2].ToString()); break;
				case "NDRequestPayment": Pay(args[2].ToString(), args[0].ToString()); break;
				case "Payment": Pay(args[1].ToString(), "order-" + (++orders)); break;
			}
		}

		// The order (the server's key for Baidu and 91, the store's own number for the others) is
		// told first where the listener keeps it, then it is paid or cancelled.
		static void Pay(string product, string order)
		{
			if (Listener == "BaiduEventListener" || Listener == "API91COMEventListener") Send("recvSaveItemOrderNumber", order);
			if (Paid) Send("recvItemBuySuccess", Listener == "BaiduEventListener" || Listener == "API91COMEventListener" ? order : product + ";" + order);
			else Send("recvItemBuyCancel", Listener == "DownJoyEventListener" ? product + ";" + order + ";103" : order);
		}

		static void Send(string method, string argument)
		{
			GameObject listener = GameObject.Find(Listener);
			if (listener != null) listener.SendMessage(method, argument);
		}
	}
}
