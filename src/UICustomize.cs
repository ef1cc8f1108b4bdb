using UnityEngine;

/// <summary>
/// Rider shop, or bike shop as UI.bikeCustomize: one view per part, worn on the preview when
/// bought.
/// </summary>
public class UICustomize : MonoBehaviour
{
	public GSCharacter character;
	public UIItemView item;
	public UIGrid grid;
	public UILabel moneys;
	public GameObject back;

	public bool backToUpgrade;

	private bool IsBike
	{
		get { return UI.instance.bikeCustomize == this; }
	}

	/// <summary>
	/// The views are made once; later activations refresh them.
	/// </summary>
	private void Activate()
	{
		character.Config = GSApp.Character;
		if(grid.transform.childCount == 0)
		{
			foreach(GSRiderPart part in Resources.LoadAll(IsBike ? "Bikes" : "Meshes", typeof(GSRiderPart)))
			{
				UIItemView view = item.Clone();
				view.item = part;
				view.name = part.name;
				view.transform.parent = grid.transform;
				view.transform.localPosition = Vector3.zero;
				view.transform.localScale = Vector3.one;
			}
			grid.Reposition();
		}
		ItemChanged();
	}

	private void ItemChanged()
	{
		moneys.text = GSApp.Moneys.ToString();
		grid.BroadcastMessage("UpdateView", SendMessageOptions.DontRequireReceiver);
	}

	public void ItemSelected(GSRiderPart part)
	{
		if(!part.IsBought)
			return;
		if(IsBike)
			GSApp.Bike = part.name;
		else
		{
			character.AddPart(part);
			GSApp.Character = character.Config;
		}
	}

	private void Back()
	{
		UI.instance.ShowPanel(backToUpgrade ? UI.instance.upgrade.gameObject : back);
	}
}
