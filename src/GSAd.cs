using UnityEngine;
using System;
using System.IO;
using System.Linq;
using PathologicalGames;
using System.Collections.Generic;

public static class GSAd
{
	private const string _imageUrl = "/ads/get_image/";
	
	private const string _delimiter = "|";
	
	private const string _adsUpdateAtName = "ads_updated_at";
	private const string _adsIdsName = "ads_ids";
	
	private static Material sourceMaterial = null;
	
	private static List<Renderer> renderers = null;
	
	private static string countryCode = string.Empty;
	private static int day;
	private static DeviceType deviceType = DeviceType.Unknown;
	
	private static string[] ids = null;
	public static void SetRandomAds(Renderer rend)
	{
		rend.material = getSourceMaterial();
		
		if(iOSUtils.IsAdSupport)
		{
			day = PlayerPrefs.GetInt(_adsUpdateAtName);
			
			if(renderers != null)
			{
				if(rend)
				{
					renderers.Add(rend);
				}
			}
			else if(ids == null)
			{
				renderers = new List<Renderer>();
				if(rend)
				{
					renderers.Add(rend);
				}
				
				getIds(delegate(string[] newIds) {
					ids = newIds;
					foreach(Renderer adRenderer in renderers)
					{
						if(adRenderer)
						{
							string url = "http://api-tx3.gamehost.example" + _imageUrl + ArrayUtils.RandomItem<string>(ids);
							Server.GetMaterial(adRenderer, url, true);
						}
					}
					renderers = null;
				});
			}
			else
			{
				if(rend != null)
				{
					string url = "http://api-tx3.gamehost.example" + _imageUrl + ArrayUtils.RandomItem<string>(ids);
					rend.material = getSourceMaterial();
					
					Server.GetMaterial(rend, url, true);
				}
			}
		}
	}
	
	
	
	private static Material getSourceMaterial()
	{
		if(!sourceMaterial)
		{
			Shader shader = Shader.Find( "Mobile/Diffuse" );
			sourceMaterial = new Material(shader);
			sourceMaterial.mainTexture = Resources.Load("DefaultAd", typeof(Texture)) as Texture;
		}
		
		return sourceMaterial;
	}
	
	private static void getIds(Action<string[]> completed)
	{
		
		if(countryCode == string.Empty)
		{
			countryCode = CountryCode.Get();	
		}
		
		if(day != DateTime.Now.DayOfYear || !PlayerPrefs.HasKey(_adsIdsName))
		{
		
		Server.GetAdsIds(countryCode, delegate(string[] ids) {
			
			if(ids.Length > 0)
			{
				removeOldTextures(ids);
				
				completed(ids);
			}
			
			PlayerPrefs.SetInt(_adsUpdateAtName, DateTime.Now.DayOfYear);
			PlayerPrefs.SetString(_adsIdsName, string.Join(_delimiter, ids));
			PlayerPrefs.Save();
			
		});
		}
		
		else
		{
		string[] ids = PlayerPrefs.GetString(_adsIdsName).Split(_delimiter.ToCharArray());
		
		if(ids.Length > 0)
			{
		completed(ids);
			}
		}
	}
	
	private static void removeOldTextures(string[] ids)
	{
		string path = getAdsPath();
		Directory.CreateDirectory(path);
		
		var files = Directory.GetFiles(path, "*.png");
		foreach(var file in files)
		{
			if(Array.IndexOf(ids, Path.GetFileNameWithoutExtension(file)) == -1)
			{
				string fullPath = Path.Combine(path, file);
				File.Delete(fullPath);
			}
		}
	}
	
	private static string getAdsPath()
	{
		return Path.Combine(Application.persistentDataPath, "ads");
	}
	
	public static DeviceType GetDeviceType()
	{
		var type = DeviceType.Unknown;
		
		#if UNITY_IOS
		if(iOSUtils.IsTablet)
		{
			if(iOSUtils.DeviceGen >= iOSUtils.iPhone5S)
				type = DeviceType.iOSTablet;
			else
				type = DeviceType.iOSTablet;
		}
		else
		{
			if(iOSUtils.DeviceGen >= iOSUtils.iPhone5S)
				type = DeviceType.iOSRetina;
			else
				type = DeviceType.iOS;
		}
		#elif UNITY_ANDROID
		{
			if(AndroidUtils.IsTablet)
				type = DeviceType.AndroidTablet;
			else
				type = DeviceType.Android;
		}
		#endif
		
		return type;
		
	}
}
