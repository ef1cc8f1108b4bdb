/*
 * Builds the coin shop. Each activation refreshes the balance labels, discards previously built
 * rows and clones one view per visible in-app item into the grid, tagging each row with analytics
 * click components. The balance label also updates on every MoneysChanged message while the panel
 * is enabled.
 */
using UnityEngine;

public class UIInapp : MonoBehaviour {
    public UIInappView viewSource;
	public Transform freeButtonSource;
	public UIGrid grid;	
	public UILabel moneysLabel;
	public GameObject back;
	public GameObject earnForFree;
	public UIFreeShop freeShop;
	
	private void OnEnable()
	{
		Messenger.AddListener("MoneysChanged", moneysChanged);
	}
	
	private void OnDisable()
	{
		Messenger.RemoveListener("MoneysChanged", moneysChanged);
	}
	
	private void moneysChanged()
	{
		UpdateView();
	}
	
	private void Activate()
	{
		gameObject.BroadcastMessage("UpdateView");
		
		foreach(var view in grid.GetComponentsInChildren<UIInappView>())
		{
			// DestroyImmediate removes the old rows at once, so grid.Reposition below lays out
			// only the new ones.
			DestroyImmediate(view.gameObject);
		}
		
		int count = 0;
		foreach(var item in ProductInfo.Instance.inappItems) 
		{
			if (item.hideInShop)
				continue;
			
			count++;
			
			var view = ComponentUtils.Clone(viewSource);
			
			var clk = view.gameObject.AddComponent<GAClick>();
			clk.Action = GALocal.Actions.GetMoreCoins;
			clk.Label = item.title;
			
			var clkFlurry = view.gameObject.AddComponent<GAFlurryClick>();
			clkFlurry.Action = GALocal.Actions.GetMoreCoins;
			clkFlurry.Label = "click " + item.title;
			view.item = item;
			// Hidden items do not advance count, and the zero-padded prefix keeps names in shop
			// order; e.g. the third visible row is named "03" followed by the source name.
			view.name = string.Format("{0,2:00} {1}", count, view.name);
			view.transform.parent = grid.transform;
			view.transform.localScale = Vector3.one;
			view.transform.localPosition = Vector3.zero;
			view.transform.localRotation = Quaternion.identity;
		}
		
		grid.Reposition();
	}
	
	private void UpdateView()
	{
		moneysLabel.text = GSApp.Moneys.ToString();
	}
	
	private void Back()
	{
		GALocal.clearIAPLocation();
		UI.instance.ShowPanel(back);
	}
		
	protected void EarnForFree()
	{
		if(freeShop.HasItems())
			UI.instance.ShowPanel(freeShop);
	}
		
	private void GetMoreCoins()
	{
		UI.instance.GetMoreCoins();
	}
}
