/// <summary>
/// Named conditions under which a full-screen ad show is requested.
/// </summary>
public enum AdMobFullscreenShowConditions
{
	ForceShow,
	GotFocus,
	LevelFinish,
	GarredexAdsFail
}
