/// <summary>
/// Device categories, with retina and tablet variants kept apart per platform.
/// </summary>
public enum DeviceType
{
	Unknown,
	iOS,
	iOSRetina,
	iOSTablet,
	Android,
	AndroidTablet
}
