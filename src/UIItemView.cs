/*
 * Shop row for one rider part. It shows title, price and icon, toggles the buy and sell buttons
 * from the item's own checks, and asks parents to refresh through an ItemChanged message after a
 * change.
 */
using UnityEngine;

public class UIItemView : MonoBehaviour {
	public GSRiderPart item;
	
	public UIAtlas atlas;
	public UILabel title;
	public UILabel price;
	public UISprite icon;
	public UIButton buy;
	public UIButton sell;
	
	void Start()
	{
		useGUILayout = false;
		
		UpdateView();
	}
	
	private void UpdateView()
	{
		if(item)
		{
			title.text = item.title;
			int int_price = item.price;
			if(item.IsBought)
			{
				// Owned parts show half the price with integer division, e.g. 301 becomes 150; a
				// result of 0 leaves the label empty.
				int_price = item.price/2;
			}
			if(int_price > 0)
			{
				price.text = int_price.ToString();
			}
			else
			{
				price.text = string.Empty;
			}
			
			icon.atlas = atlas;
			icon.spriteName = item.gameObject.name;
			
			sell.gameObject.SetActive(item.CanSell());
			buy.gameObject.SetActive(item.CanBuy());			
		}
	}
	
	private void Sell()
	{
		if(item.CanSell())
			UI.instance.Quest(string.Empty, Localizator.Get(LocalizatorStrings.SellItemRequest), () => {
				
				GSApp.Moneys += item.BackPrice;
				item.IsBought = false;
				
				SendMessageUpwards("ItemChanged", SendMessageOptions.DontRequireReceiver);
			}, false);
	}
	
	private void Buy()
	{
		if(item.CanBuy())
		{
			if(GSApp.Moneys <= item.price)
				UI.instance.Quest(string.Empty, Localizator.Get(LocalizatorStrings.BuyMoreCoinsRequest), ()=>{
					UI.instance.GetMoreCoins();
				}, false);
			else
			{
				GSApp.Moneys -= item.BackPrice;
				item.IsBought = true;
			}
			
			// This is sent even when only the confirmation dialog was opened, so parents refresh
			// before any answer is given.
			SendMessageUpwards("ItemChanged", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	private void Wear()
	{
		ComponentUtils.GetParentComponent<UICustomize>(this).ItemSelected(item);
	}
}
