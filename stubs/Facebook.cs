// Stand-in for the Facebook SDK, not the real one: login answers at once and a feed post is printed, not sent.
using System;

public class FBResult {
	public string Error;
}

public static class FB {
	/// <summary>Set by tests only: the next logins answer with an error.</summary>
	public static bool loginFails;
	public static bool IsLoggedIn { get; private set; }

	public static void Init(Action onInitComplete) { onInitComplete(); }

	public static void Login(string scope, Action<FBResult> callback) {
		FBResult result = new FBResult();
		if (loginFails) result.Error = "login refused";
		else IsLoggedIn = true;
		callback(result);
	}

	public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription,
		string picture, string mediaSource, string actionName, string actionLink, string reference) {
		UnityEngine.Engine.output("facebook post: " + linkName + " | " + linkCaption + " | " + linkDescription);
	}
}

namespace Facebook.MiniJSON {
	/// <summary>Placeholder: the scripts only import this namespace.</summary>
	public static class Json {
	}
}
