/// <summary>
/// IsAdSupport is fixed at true, whatever the device.
/// </summary>
public static class iOSUtils
{
	public static bool IsAdSupport
	{
		get { return true; }
	}
}
