// Stand-in for the Facebook sign-in SDK: initialising succeeds; logging in never does here.
using System;

public class FBResult
{
	public string Error;
	public string Text = "";
}

public static class FB
{
	public static bool IsInitialized { get; private set; }
	public static bool IsLoggedIn { get { return false; } }
	public static void Init(Action onInitComplete)
	{
		IsInitialized = true;
		if (onInitComplete != null) onInitComplete();
	}
	public static void Login(string scope, Action<FBResult> callback)
	{
		if (callback != null) callback(new FBResult { Error = IsInitialized ? "sign-in is not available here" : "FB.Init has not been called" });
	}
}
