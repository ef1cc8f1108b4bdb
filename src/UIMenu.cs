/*
 * Main menu controller. It keeps the coin label, notification badge and social and game-network
 * buttons in step with app state, and forwards each button to a UI screen or Social call. OnEnable
 * and OnDisable pair up the money-change listener, the login and connection-failure handlers and
 * the checkButtons polling, so these run only while the menu is enabled. Activate refreshes the
 * money, schedules a notification check and removes the game-center button.
 */
using System.Collections;
using P31.Extensions;
using UnityEngine;

public class UIMenu : MonoBehaviour 
{
  public GameObject viberLogin;
  public GameObject viberInvite;
  public UIButton     scores;
  public UIButton     facebook;
  public UIButton     facebookLike;
  public UIButton     facebookInvite;
  
  public UILabel    moneys;
  
  public GameObject NotificationCounting;
  public UIButton NotificationButton;
  public UILabel NotificationsCount;

  public UIButton      exitButton;
  public UIButton      GMGButton;
  
  public UIButton gameCenter;

  public UIButton playServicesSignIn;
  public UIButton playServices;
  public UIButton playServicesLeaderboard;
  public UIButton playServicesAchievements;

  public GameObject facebookMoney;
  public GameObject gameNetworkMoney;
  public GameObject facebookLikeMoney;
  public GameObject facebookInviteMoney;

  /// <summary>
  /// Drawer state toggled by PlayServiceDrawer; while true, the leaderboard and achievements
  /// buttons are shown.
  /// </summary>
  private bool isPlayServiceOpen;

  public UIGrid TopRightBarGrid;

  private void Activate() {
    UpdateMoney();
    StartCoroutine(CheckNotifications());
    if (viberLogin != null) viberLogin.SetActive(!Social.IsLoggedIn);
    if (viberInvite != null) viberInvite.SetActive(Social.IsLoggedIn);
    if (gameCenter)
    {
      Destroy(gameCenter.gameObject);
      gameCenter = null;
    }
  }
  
  /// <summary>
  /// Waits two seconds, then asks NotificationController for an update. If there are notifications,
  /// the button appears; the counter badge shows NewCount when it is above zero, and is otherwise
  /// hidden with empty text.
  /// </summary>
  private IEnumerator CheckNotifications()
  {
    yield return new WaitForSeconds(2);
    NotificationController.CheckUpdate(() => {
      if (NotificationController.Notifications.Count > 0 && NotificationButton != null) {
        NotificationButton.gameObject.SetActive(true);
        if (NotificationController.NewCount > 0 && NotificationCounting != null && NotificationsCount != null) {
          NotificationCounting.SetActive(true);
          NotificationsCount.text = NotificationController.NewCount.ToString();
        } else {
          NotificationCounting.SetActive(false);
          NotificationsCount.text = string.Empty;
        }
      }
    });      
  }
  
  void OnEnable()
  {
    TopRightBarGrid.Reposition();
    Messenger.AddListener("MoneysChanged", UpdateMoney);
    Social.Network.OnLoginSuccess += OnFacebookConnect;
    SocialMonoBehaviour.OnConnectionCheckFail += NoInternetConnection;
    // Started by name so that StopCoroutine("checkButtons") in OnDisable can stop it.
    StartCoroutine("checkButtons");
  }
  
  void OnDisable()
  {
    Messenger.RemoveListener("MoneysChanged", UpdateMoney);
    Social.Network.OnLoginSuccess     -= OnFacebookConnect;
    SocialMonoBehaviour.OnConnectionCheckFail -= NoInternetConnection;
    StopCoroutine("checkButtons");
  }
  
  private void NoInternetConnection() {
    UI.instance.Message(string.Empty, Localizator.Get(LocalizatorStrings.NoInternet));
  }

  void GetMoreCoins()
  {
    GALocal.setIAPLocation(GALocal.Shops.MainMenu);
    UI.instance.GetMoreCoins();
  }
  
  void Upgrade()
  {
    GALocal.CharacterShopFromMenu = true;
    UI.instance.ShowCustomization(false);
  }

  void ShowVideo()
  {
    VidoeCheck.showVideo();
  }
  
  void UpgradeBike()
  {
    GALocal.BikeShopFromMenu = true;
    UI.instance.ShowBikeCustomization(false);
  }
  
  void OnFacebookConnect()
  {
    viberLogin.SetActive(!Social.IsLoggedIn);
    viberInvite.SetActive(Social.IsLoggedIn);
  }

  /// <summary>
  /// When signed in, shows the services button instead of sign-in. The drawer items follow
  /// isPlayServiceOpen, and the bar is laid out again.
  /// </summary>
  private void OnGooglePlayConnect()
  {
    var isLoggedIn = Social.IsGameLoggedIn;
    playServicesSignIn.gameObject.SetActive(!isLoggedIn);
    playServices.gameObject.SetActive(isLoggedIn);
    playServicesLeaderboard.gameObject.SetActive(isPlayServiceOpen);
    playServicesAchievements.gameObject.SetActive(isPlayServiceOpen);
    TopRightBarGrid.Reposition();
  }
  
  /// <summary>
  /// Polls every half second. Login and invite buttons follow the login state, each reward badge
  /// stays visible until its one-time action (social login, like, invite, game-network login) has
  /// happened, and the GMG button follows GMGButtonCheck.
  /// </summary>
  IEnumerator checkButtons()
  {
    while(true)
    {
      if(viberLogin != null) viberLogin.SetActive(!Social.IsLoggedIn);
      if(viberInvite != null) viberInvite.SetActive(Social.IsLoggedIn);
      if(facebookMoney != null) facebookMoney.SetActive(!GSApp.HasEverLoggedInFb);

      if (facebookLikeMoney != null) facebookLikeMoney.SetActive(!GSApp.HasEverLiked);
      if (facebookInviteMoney != null) facebookInviteMoney.SetActive(!GSApp.HasEverInvitedFriend);
      if (gameNetworkMoney != null) gameNetworkMoney.SetActive(!GSApp.HasEverLoggedInGameNetwork);
      GMGButton.gameObject.SetActive(GMGButtonCheck.shouldShowGMGButton);

      yield return new WaitForSeconds(0.5F);
    }
  }
  
  void GameNetworkLogin()
  {
    // Set before the external sign-in UI opens; PlayServiceAchievements does the same.
    AdMobFENNEREL.SkipNextFocusCount = true;
    Social.LoginGame();
  }

  private void PlayServiceAchievements()
  {
    AdMobFENNEREL.SkipNextFocusCount = true;
    Social.ShowAchievements();
  }

  /// <summary>
  /// Toggles the drawer and lays out the top-right bar again, since the set of visible buttons
  /// changes.
  /// </summary>
  private void PlayServiceDrawer()
  {
    isPlayServiceOpen = !isPlayServiceOpen;
    playServicesLeaderboard.gameObject.SetActive(isPlayServiceOpen);
    playServicesAchievements.gameObject.SetActive(isPlayServiceOpen);
    TopRightBarGrid.Reposition();
  }
  
  void GMGOpen()
  {
    UI.instance.ShowGMG();
  }
  
  void ShowScores()
  {
    UI.instance.ShowScores();
  }
  
  /// <summary>
  /// Marks both the bike and character shop visits as coming from the menu before showing the
  /// upgrade screen.
  /// </summary>
  void ShowUpgrade()
  {
    GALocal.BikeShopFromMenu = true;
    GALocal.CharacterShopFromMenu = true;
    UI.instance.ShowUpgrade();
  }
  
  void ShowNotifications() {
    UI.instance.ShowNotifications();
  }
  
  void Play()
  {
    UI.instance.ShowPackages();
  }
  
  /// <summary>
  /// Yes quits the app; No returns to the panel recorded as the quest dialog's previous one.
  /// </summary>
  void ShowExitDialog()
  {
    UI.instance.Quest(Localizator.Get(LocalizatorStrings.Exit), Localizator.Get(LocalizatorStrings.ExitRequest), answer => {
      if(answer)
        Application.Quit();
      else
        UI.instance.ShowPanel(UI.instance.quest.prev);
    }, true);
  }
  
  /// <summary>
  /// Also serves as the "MoneysChanged" message handler.
  /// </summary>
  public void UpdateMoney()
  {
    moneys.text = GSApp.Moneys.ToString();
  }

  private void ViberLogin()
  {
    Social.Login();
  }

  private void ViberInvite()
  {
    Social.Invite();
  }
  
  private void Like()
  {
    Social.Like();
  }
  
  private void Invite()
  {
    Social.Invite();
  }
}
