/*
 * Serializable set of AdMob unit ID strings, one for each platform and banner kind.
 */
using System;
[Serializable]
public class AdMobIdsContainer
{
	public string iPhone;

	public string iPad;

	public string iOSSmart;

	public string iOSFullscreen;

	public string AndroidHandlets;

	public string AndroidTablets;

	public string AndroidSmart;

	public string AndroidFullscreen;
}
