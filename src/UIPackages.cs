/*
 * On every showing the grid is emptied, refilled with one clone of item per package with locked
 * packages marked, and then laid out.
 */
using UnityEngine;

/// <summary>
/// Package picker: rebuilds one item per package each time it is shown.
/// </summary>
public class UIPackages : MonoBehaviour
{
	public UIPackageItem item;
	public UIGrid grid;
	public GameObject back;

	private void Activate()
	{
		// DestroyImmediate, because Destroy would keep the old items until the frame ends and
		// Reposition would still count them.
		foreach(UIPackageItem t in grid.GetComponentsInChildren<UIPackageItem>())
			DestroyImmediate(t.gameObject);

		int i = 0;
		foreach(PackageInfo info in ProductInfo.Instance.packages)
		{
			UIPackageItem t = item.Clone();
			t.package = info;
			// Two-digit names (00, 01, …) keep name order equal to package order for up to 100
			// packages.
			t.name = string.Format("{0,2:00}", i++);
			t.title.text = info.title;
			t.sprite.spriteName = info.spriteName;
			t.locked.SetActive(!info.IsBought);
			t.transform.parent = grid.transform;
			t.transform.localPosition = Vector3.zero;
			t.transform.localScale = Vector3.one;
		}

		grid.Reposition();
	}

	private void Back()
	{
		UI.instance.ShowPanel(back);
	}
}
