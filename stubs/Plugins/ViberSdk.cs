// Stand-in for the Viber app SDK: the app's account is STUBS_VIBER_TOKEN; unset, the Viber app is missing.
using System;

public static class ViberWrapper
{
	public static void Login()
	{
		string token = Environment.GetEnvironmentVariable("STUBS_VIBER_TOKEN");
		if (string.IsNullOrEmpty(token))
			ViberEvents.RaiseViberMissing();
		else
			ViberEvents.RaiseLoginSuccess(token);
	}
}

public static class ViberEvents
{
	public static event Action<string> OnLoginSuccess;
	public static event Action OnLoginFail;
	public static event Action OnViberMissing;

	internal static void RaiseLoginSuccess(string token)
	{
		if (OnLoginSuccess != null)
			OnLoginSuccess(token);
	}

	internal static void RaiseViberMissing()
	{
		if (OnViberMissing != null)
			OnViberMissing();
	}

	public static void RaiseLoginFail()
	{
		if (OnLoginFail != null)
			OnLoginFail();
	}
}
