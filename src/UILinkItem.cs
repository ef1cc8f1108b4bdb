/*
 * One link tile. Start fills in the title and sprite, attaches a click-analytics component, and
 * removes the bonus-coins badge if this link was already clicked. OnClick opens the link and pays
 * 100 coins on the first click only, which GSApp.ClickGame records.
 */
using System;
using P31.Extensions;
using UnityEngine;

public class UILinkItem : MonoBehaviour {
	public  LinkInfo info;
	public  UILabel  title;
  public UISlicedSprite image;
	public Material   material;
  public GameObject plusCoins;
  public UILabel plusCoinsLabel;

  public bool IsFromFreeShop = false;

  protected void Start()
  {
    plusCoins.SetActive(true);
    if (GSApp.GameClicked(info))
    {
      Destroy(plusCoins.gameObject);
    }
    title.text = info.title;
    image.spriteName = info.spriteName;

    GAClick click = gameObject.AddComponent<GAClick>();
    click.Action = IsFromFreeShop ? GALocal.Actions.FreeShopLinkClick : GALocal.Actions.MoreGamesLinkClick;
    click.Label = info.title;
  }
  
  protected void OnClick()
	{
    AdMobFENNEREL.SkipNextFocusCount = true;
    Application.OpenURL(info.url);

    
    if (!GSApp.GameClicked(info))
    {
      GSApp.Moneys += 100;

      GSApp.ClickGame(info);
      Destroy(plusCoins.gameObject);
    }
	}
}
