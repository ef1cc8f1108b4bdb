using UnityEngine;

/// <summary>
/// The full-screen ad of the ad host: a click opens its link; either way the panel it covered
/// comes back.
/// </summary>
public class UIGarredexAd : MonoBehaviour
{
	public string link;
	public GameObject prev;

	public void Init(string link)
	{
		this.link = link;
	}

	public void InitAndShow(string link)
	{
		Init(link);
		Show();
	}

	public void Show()
	{
		GameObject current = UI.instance.Current;
		if(current != gameObject)
			prev = current;
		UI.instance.ShowPanel(this);
	}

	private void OnClick()
	{
		AdMobFENNEREL.SkipNextFocusCount = true;
		Application.OpenURL(link);
		Close();
	}

	private void Close()
	{
		UI.instance.ShowPanel(prev);
	}
}
