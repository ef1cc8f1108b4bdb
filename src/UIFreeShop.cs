using UnityEngine;

/// <summary>
/// Free coins: the linked games not yet clicked, each paying its bonus on the first click.
/// </summary>
public class UIFreeShop : MonoBehaviour
{
	public UILinkItem item;
	public UIGrid grid;

	public bool HasItems()
	{
		foreach(LinkInfo link in ProductInfo.Instance.links)
		{
			if(!GSApp.GameClicked(link))
				return true;
		}
		return false;
	}

	private void Activate()
	{
		foreach(UILinkItem t in grid.GetComponentsInChildren<UILinkItem>())
			DestroyImmediate(t.gameObject);

		int i = 0;
		foreach(LinkInfo link in ProductInfo.Instance.links)
		{
			if(GSApp.GameClicked(link))
				continue;
			UILinkItem t = item.Clone();
			t.info = link;
			t.IsFromFreeShop = true;
			t.name = string.Format("{0,2:00}", i++);
			t.transform.parent = grid.transform;
			t.transform.localPosition = Vector3.zero;
			t.transform.localScale = Vector3.one;
		}

		grid.Reposition();
	}

	private void Back()
	{
		UI.instance.ShowPanel(UI.instance.inapp);
	}
}
