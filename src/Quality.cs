/*
 * At startup, Start picks a quality tier from screen and hardware checks. ApplyQualityOption
 * applies the tier by setting the global shader LOD, swapping the NGUI atlas and font
 * replacements, and setting Unity's quality level. ChangeQuality cycles the tier Bad, Normal, Good
 * and back to Bad, returning the new tier's name. Awake publishes the component as Instance.
 * Japanese and Korean languages override the tier's font.
 */
using System;
using UnityEngine;
[Serializable]
public class AdditionQualitySettings
{
	public int QualitySettingIndex;
	public UIAtlas UIAtlasRef;
	public UIAtlas GameAtlasRef;
	public UIFont FontRef;
	/// <summary>
	/// This default of 200 applies unless the inspector sets another value.
	/// </summary>
	public int ShaderLOD = 200;
}
public class Quality : MonoBehaviour
{
	/// <summary>
	/// Start overwrites this initial value.
	/// </summary>
	public static QualityLevels Level = QualityLevels.Good;
	public static Quality Instance;
	public UIAtlas UIAtlasInstance;
	public UIAtlas GameAtlasInstance;
	public UIFont FontInstance;
	public AdditionQualitySettings BadAdditionQualitySettings;
	public AdditionQualitySettings NormalAdditionQualitySettings;
	public AdditionQualitySettings GoodAdditionQualitySettings;
	public UIFont JapanesFont;
	public UIFont KoreanFont;
	private void Awake()
	{
		Instance=this;
	}
	private void Start()
	{
		Level=QualityLevels.Normal;
		// A wide tablet (width 1000 or more) is dropped to Bad.
		if(Screen.currentResolution.width>=1000&&AndroidUtils.IsTablet)
			Level=QualityLevels.Bad;
		// A device that passes all four hardware checks returns to Normal even if it is a wide
		// tablet, so Good is never chosen at start. For example, a 1200-wide tablet with 4 cores,
		// 2000 MB RAM, a gyroscope and 512 MB of graphics memory ends up Normal.
		if(SystemInfo.processorCount>=2&&SystemInfo.systemMemorySize>1000&&SystemInfo.supportsGyroscope&&SystemInfo.graphicsMemorySize>256)
			Level=QualityLevels.Normal;
		switch(Level)
		{
			case QualityLevels.Bad:
				ApplyQualityOption(BadAdditionQualitySettings);
				break;
			case QualityLevels.Normal:
				ApplyQualityOption(NormalAdditionQualitySettings);
				break;
			case QualityLevels.Good:
				ApplyQualityOption(GoodAdditionQualitySettings);
				break;
		}
	}
	private void ApplyQualityOption(AdditionQualitySettings aqo)
	{
		Shader.globalMaximumLOD=aqo.ShaderLOD;
		// Setting the replacement redirects every widget that uses the shared atlas instance, so
		// all of them switch at once.
		UIAtlasInstance.replacement=aqo.UIAtlasRef;
		GameAtlasInstance.replacement=aqo.GameAtlasRef;
		// Language-specific fonts take precedence over the tier's FontRef.
		if(Localizator.CurrentLanguage==LocalizatorLanguages.JP)
			ForceJappanFont();
		else
		if(Localizator.CurrentLanguage==LocalizatorLanguages.KR)
			ForceKoreanFont();
		else
			FontInstance.replacement=aqo.FontRef;
		// Passing true also applies expensive changes such as anti-aliasing.
		QualitySettings.SetQualityLevel(aqo.QualitySettingIndex, true);
	}
	public string ChangeQuality()
	{
		// Each case applies the next tier before storing it; "error" is returned only if Level
		// holds a value outside the three tiers.
		switch(Level)
		{
			case QualityLevels.Bad:
				ApplyQualityOption(NormalAdditionQualitySettings);
				Level=QualityLevels.Normal;
				return"Normal";
			case QualityLevels.Normal:
				ApplyQualityOption(GoodAdditionQualitySettings);
				Level=QualityLevels.Good;
				return"Good";
			case QualityLevels.Good:
				ApplyQualityOption(BadAdditionQualitySettings);
				Level=QualityLevels.Bad;
				return"Bad";
			default:
				return"error";
		}
	}
	public void ForceJappanFont()
	{
		FontInstance.replacement=JapanesFont;
	}
	public void ForceKoreanFont()
	{
		FontInstance.replacement=KoreanFont;
	}
}
