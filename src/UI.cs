/*
 * Holds the single persistent UI root and switches between its panels, the child objects that
 * carry UIPanel. ShowPanel hides every other panel, shows the target and sends it Activate, which
 * is where panels refresh themselves. Overlays such as the message, question, coin shop,
 * customization and invite panels first record the panel they cover, so they can return to it.
 * Level choices go through CheckLevel, which opens the scores, a package purchase or an unlock
 * question.
 */
using System;
using UnityEngine;

/// <summary>
/// The UI root: one field per panel; shows one panel at a time.
/// </summary>
public class UI : MonoBehaviour
{
	public static UI instance;

	public UIMenu menu;
	public UIPackages packages;
	public UILevels levels;
	public UILevelScores levelScores;
	public UIGame game;
	public UIFail fail;
	public UIFinish finish;
	public UIPause pause;
	public UIMessage message;
	public UIQuest quest;
	public UIInapp inapp;
	public UIFreeShop freeShop;
	public UICustomize customize;
	public UICustomize bikeCustomize;
	public UIUpgrade upgrade;
	public UILinks links;
	public UIOptions options;
	public UIInfo info;
	public UIUpdate update;
	public UINoVideo noVideo;
	public UINotifications notifications;
	public UIViberConnect viberConnect;
	public UIViberInvite viberInvite;
	public UIGarredexAd garredexADPanel;

	private GameObject beforeInvite;
	private bool adsStarted;

	private void Awake()
	{
		// Only the first UI survives scene loads; a copy arriving with a reloaded scene removes
		// itself at once.
		if(!instance)
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else
			DestroyImmediate(gameObject);
	}

	/// <summary>
	/// The active panel, or null.
	/// </summary>
	public GameObject Current
	{
		get
		{
			// Gives the first active UIPanel child in hierarchy order; ShowPanel keeps only one
			// active, so that child is the shown panel.
			foreach(Transform t in transform)
			{
				if(t.gameObject.activeSelf && t.GetComponent<UIPanel>())
					return t.gameObject;
			}
			return null;
		}
	}

	public void ShowPanel(Component panel)
	{
		ShowPanel(panel.gameObject);
	}

	public void ShowPanel(GameObject panel)
	{
		foreach(Transform t in transform)
		{
			// The target is skipped, so a panel that is already shown is not switched off and on
			// again; children without UIPanel are left untouched.
			if(t.gameObject != panel && t.GetComponent<UIPanel>())
				t.gameObject.SetActive(false);
		}
		panel.SetActive(true);
		// Reaches every Activate method on the panel's components on each call, even when the
		// panel was already shown.
		panel.SendMessage("Activate", SendMessageOptions.DontRequireReceiver);
		if(panel == menu.gameObject)
		{
			AdMobFENNEREL.ShowBanner();
			// The banner shows on every visit to the menu, but GarredexAds starts only once per
			// run, and only if its instance exists by then.
			if(!adsStarted && GarredexAds.instance)
			{
				adsStarted = true;
				GarredexAds.instance.startGarredexAds();
			}
		}
	}

	public void Message(string title, string text)
	{
		Message(title, text, null);
	}

	public void Message(string title, string text, Action handler)
	{
		message.title.text = title;
		message.text.text = text;
		message.handler = handler;
		GameObject current = Current;
		// Opening a message over itself keeps the earlier prev, so HideMessagePanel still returns
		// past it.
		if(current != message.gameObject)
			message.prev = current.GetComponent<UIPanel>();
		ShowPanel(message);
	}

	public void HideMessagePanel()
	{
		ShowPanel(message.prev);
	}

	public void Quest(string title, string text, Action<bool> handler, bool handlerReturns = false)
	{
		quest.title.text = title;
		quest.text.text = text;
		quest.handler = handler;
		quest.handlerReturns = handlerReturns;
		GameObject current = Current;
		if(current != quest.gameObject)
			quest.prev = current;
		ShowPanel(quest);
	}

	public void Quest(string title, string text, Action handler, bool handlerReturns)
	{
		// Runs handler only when the answer is yes.
		Quest(title, text, answer => {
			if(answer)
				handler();
		}, handlerReturns);
	}

	public void ShowInternetWarning(Action handler)
	{
		Message(string.Empty, Localizator.Get(LocalizatorStrings.NoInternet), handler);
	}

	public void GetMoreCoins()
	{
		GameObject current = Current;
		if(current != inapp.gameObject)
			inapp.back = current;
		ShowPanel(inapp);
	}

	public void ShowCustomization(bool backToUpgrade)
	{
		ShowCustomize(customize, backToUpgrade);
	}

	public void ShowBikeCustomization(bool backToUpgrade)
	{
		ShowCustomize(bikeCustomize, backToUpgrade);
	}

	private void ShowCustomize(UICustomize panel, bool backToUpgrade)
	{
		GameObject current = Current;
		if(current != panel.gameObject)
			panel.back = current;
		panel.backToUpgrade = backToUpgrade;
		ShowPanel(panel);
	}

	public void ShowInvite()
	{
		GameObject current = Current;
		// HideInvite returns to this panel; reopening the invite over itself keeps the earlier
		// one.
		if(current != viberInvite.gameObject)
			beforeInvite = current;
		ShowPanel(viberInvite);
	}

	public void HideInvite()
	{
		ShowPanel(beforeInvite);
	}

	public void ShowPackages()
	{
		ShowPanel(packages);
	}

	/// <summary>
	/// A playable level opens its scores; a level of a package not bought offers the package; a
	/// locked level asks for coins.
	/// </summary>
	public void CheckLevel(LevelInfo level)
	{
		// Bought and playable opens the scores. The unbought test comes next, so a bought level
		// that cannot be played falls through to the unlock question.
		if(level.IsBought && level.CanPlay)
		{
			levelScores.level = level;
			ShowPanel(levelScores);
		}
		else if(!level.IsBought)
		{
			level.package.unlock.Purchase();
		}
		else
		{
			// The price is read once and captured for the answer. With a price of 300, holding 250
			// coins opens the coin shop and unlocks nothing, while holding 300 unlocks the level,
			// leaves 0 and returns to the level list.
			int price = level.GetUnlockPrice();
			Quest(Localizator.Get(LocalizatorStrings.UnlockLevel), string.Format(Localizator.Get(LocalizatorStrings.UnlockLevelRequest), price), () => {
				if(GSApp.Moneys >= price)
				{
					LevelInfo.Unlock(level);
					GSApp.Moneys -= price;
					ShowPanel(levels);
				}
				else
					GetMoreCoins();
			}, false);
		}
	}

	public void LoadLevel(LevelInfo level)
	{
		Application.LoadLevel(level.scene);
		ShowPanel(game);
	}

	public void ReloadLevel()
	{
		Application.LoadLevel(Application.loadedLevelName);
		ShowPanel(game);
	}

	public void BackFromLevelScores()
	{
		ShowPanel(levels);
	}

	public void ShowGMG()
	{
		ShowPanel(links);
	}

	public void ShowScores()
	{
		Social.OpenLeaderboard();
	}

	public void ShowUpgrade()
	{
		ShowPanel(upgrade);
	}

	public void ShowNotifications()
	{
		ShowPanel(notifications);
	}

	public void ShowViberLogin()
	{
		ShowPanel(viberConnect);
	}
}
