/*
 * Shows one purchasable coin pack and starts its purchase when Buy is invoked.
 */
using UnityEngine;

public class UIInappView : MonoBehaviour {
	public GSInappItem item;
	public UILabel title;
	public UILabel price;
	public UISprite icon;
	public GameObject badge;
	
	void Start()
	{
		UpdateView();
	}
	
	private void UpdateView()
	{
		if(item)
		{
			title.text = string.Format("{0:#,##0}", item.amount);
			// The format treats the dollar sign as a literal, so 1.5 shows "$1.50".
			price.text = item.price.ToString("$0.00");
			
			icon.spriteName = item.spritename;
			
			badge.SetActive(item.isBestseller);
		}
	}
	
	private void Buy()
	{
		item.Purchase(null);
	}
}
