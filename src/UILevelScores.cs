/*
 * Runs the opponent-selection screen for one level. It fetches a score list from Server (near the
 * player, global, or friends), clones one row view per score into an NGUI grid, and lets the
 * player race one of those shadows, a random shadow, their own best run, or nobody. Every load
 * takes the same path: an isLoading guard, PrepareGrid, a timed request, then OnLoadScoresComplete
 * or ClearProgressLabelOnRequestError, and both of those clear isLoading. Activate must run before
 * any load, because it creates the stopwatch that StartWatch and StopWatch use. The shared isSkip
 * flag stops load times from being reported once the player has left.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.WP8;
using P31.Extensions;
using UnityEngine;

public class UILevelScores : MonoBehaviour {
  /// <summary>
  /// The rank is shown as a leading # and the number with group separators and no decimals, so rank
  /// 1234 gives "#1,234" under an English culture.
  /// </summary>
  private const string _playerRankFormat = "#{0:#,##0}";

  public LevelInfo    level;
  public UILevelScoreView viewSource;
  public UILevelScoreInviteView inviteViewSource;
  public Transform      meSource;
  public Transform      randomSource;
  public Transform        inviteSource;
  public UIGrid       grid;
  public UIDraggablePanel gridPanel;
  public UIPanel        clip;
  public Transform      temp;
  public UILabel        progressLabel;
  public UILabel      playerRankLabel;
  public GameObject   back;
  /// <summary>
  /// Awake saves the clip panel's position and clip range. Activate and every finished load restore
  /// them, so the list starts from the top rather than where it was last scrolled.
  /// </summary>
  private Vector3     clipPos;
  private Vector4     clipRange;
  public UIButton NearButton, GlobalButton, FriendsButton;
  
  /// <summary>
  /// initialize sets this false for the first automatic load, so a failure there goes straight to
  /// ClearProgressLabelOnRequestError. It is true for later loads, which show the internet warning
  /// dialog first.
  /// </summary>
  private bool    needInternetWarning = false;
  /// <summary>
  /// True from the start of a score request until OnLoadScoresComplete or
  /// ClearProgressLabelOnRequestError. The three Load methods return at once while it is set, so
  /// only one request runs at a time.
  /// </summary>
  private bool    isLoading = false;
  /// <summary>
  /// True while Fight waits for a shadow download; Alone and Skip use it to choose which skip event
  /// to log.
  /// </summary>
  private bool  isLoadingFight = false;

  private bool disablePositionInGrid = false;

  private UIButton[] stateButtons;

  private System.Diagnostics.Stopwatch watch;

  /// <summary>
  /// Set by Alone and Skip and cleared by Activate. A score response that arrives after the player
  /// leaves stops the watch without reporting a load time.
  /// </summary>
  private bool isSkip = false;

  public UIButton SkipButton;

  public UILabel friendLabel;
  
  protected void Awake() {
    clipPos   = clip.transform.position;
    clipRange = clip.clipRange;
  }
  
  private void Activate() {
    GALocal.lastEvent = "Select opponent page";

    isSkip = false;
    // The stopwatch is created only here, so StartWatch and StopWatch need Activate to have run
    // first.
    watch = System.Diagnostics.Stopwatch.StartNew();
    gridPanel.ResetPosition();

    stateButtons = new UIButton[] { NearButton, GlobalButton, FriendsButton };
    
    clip.transform.position = clipPos;
    clip.clipRange          = clipRange; 

    grid.gameObject.SetActive(true);
    hideSkipButton(2);

    initialize();
  }

  /// <summary>
  /// Clones buttonSource under the grid and inserts it into list at pos. A list shorter than pos is
  /// first padded with empty GameObjects; for example, three items and pos 5 add two blanks so the
  /// clone lands at index 5. Pointing the clone's UIButtonMessage at this object routes its clicks
  /// here.
  /// </summary>
  private void insertAt(List<GameObject> list, Transform buttonSource, int pos) {
    while (list.Count < pos) {
      GameObject blank = new GameObject();
      blank.transform.parent = grid.transform;
      list.Add(blank);
    }
    
    Transform t = buttonSource.Clone();
    t.parent = grid.transform;
    // Resets the local transform so the clone takes no offset or scale from the source; the grid
    // places it later.
    t.localPosition = Vector3.zero;
    t.localRotation = Quaternion.identity;
    t.localScale    = Vector3.one;
    
    UIButtonMessage m = t.GetComponentInChildren<UIButtonMessage>();
    if(m != null)
      m.target = gameObject;
    
    list.Insert(pos, t.gameObject);
  }
  
  /// <summary>
  /// Adds the invite row at index 0 only for friend lists, and only when logged in and the network
  /// is reachable. Then it renames every entry by its index and lays out the grid.
  /// </summary>
  private void finalize(List<GameObject> list, bool isFriendScores) {
    if(isFriendScores && Social.IsLoggedIn && Application.internetReachability != NetworkReachability.NotReachable) {
      insertAt(list, inviteSource, 0);
    }
    
    int i = 0;
    foreach(GameObject go in list) {
      // Names are the zero-padded index, so 7 becomes "007". Ordering by name then matches list
      // order for indexes below 1000.
      go.name = string.Format("{0,3:000}", i++);
    }
    
    // Reposition runs first so that ResetPosition scrolls relative to the new layout.
    grid.Reposition();
    gridPanel.ResetPosition();
  }
  
  private void initialize() {
    needInternetWarning = false; 
    LoadNearScores();
    needInternetWarning = true; 
  }
  
  private void PrepareGrid() {
    // Clears the rank, shows the loading text and removes old rows before a request starts.
    playerRankLabel.text = string.Empty;
    progressLabel.text = Localizator.Get(LocalizatorStrings.LoadingScores); 
    
    grid.transform.Clear();
  }
  
  private void SetButtonsState(UIButton button) {
    foreach (UIButton stateButton in stateButtons)
    {
      if (stateButton == button)
      {
        continue;
      }
    }
  }

  /// <summary>
  /// Requests the scores around the player's own position. The two branches differ only on failure:
  /// with needInternetWarning, the warning dialog appears and ClearProgressLabelOnRequestError runs
  /// from its callback; without it, the error handler runs directly.
  /// </summary>
  private void LoadNearScores()
  {
    if (isLoading) return;

    hideSkipButton(2);
    isLoading = true;
    disablePositionInGrid = true;
    PrepareGrid();

    if (needInternetWarning)
    {
      StartWatch();
      Server.GetNearScores(level.scene, (levelScore) => {
        OnLoadScoresComplete(levelScore);
        SetButtonsState(NearButton);
      }, () => {
        UI.instance.ShowInternetWarning(() => ClearProgressLabelOnRequestError());
      });
    }
    else
    {
      StartWatch();
      Server.GetNearScores(level.scene, (levelScore) =>
      {
        OnLoadScoresComplete(levelScore);
        SetButtonsState(NearButton);
      }, ClearProgressLabelOnRequestError);
    }
  }
  
  /// <summary>
  /// Same flow as LoadNearScores, but calls Server.GetScores with a null id list.
  /// </summary>
  private void LoadWorldScores()
  {
    if (isLoading) return;

    hideSkipButton(2);
    isLoading = true;
    disablePositionInGrid = false;
    PrepareGrid();

    if (needInternetWarning)
    {
      StartWatch();
      Server.GetScores(level.scene, null, (levelScore) => {
        OnLoadScoresComplete(levelScore);
        SetButtonsState(GlobalButton);
      }, () =>
      {
        UI.instance.ShowInternetWarning(() => ClearProgressLabelOnRequestError());
      });
    }
    else
    {
      StartWatch();
      Server.GetScores(level.scene, null, (levelScore) => {
        OnLoadScoresComplete(levelScore);
        SetButtonsState(GlobalButton);
      },
      ClearProgressLabelOnRequestError);
    }
  }
  
  /// <summary>
  /// Needs a logged-in social or game account. When logged in, it fetches the friend ids, then the
  /// scores for those ids, and builds the list in friend mode. Otherwise it starts a login and
  /// retries from OnFriendsReceived; isLoading is not set on that path.
  /// </summary>
  private void LoadFriendsScores()
  {
    if (isLoading) return;

    if (Social.IsLoggedIn || Social.IsGameLoggedIn)
    {
      hideSkipButton(2);
      isLoading = true;
      disablePositionInGrid = false;
      PrepareGrid();
      if (needInternetWarning)
      {
        StartWatch();
        Social.GetFriendsIds((ids) =>
        {
          Server.GetScores(level.scene, ids,
            (levelScore) =>
            {
              OnLoadScoresComplete(levelScore, true);
              SetButtonsState(FriendsButton);
            }, () =>
            {
              UI.instance.ShowInternetWarning(() =>
                ClearProgressLabelOnRequestError());
            });
        });
      }
      else
      {
        StartWatch();
        Social.GetFriendsIds((ids) =>
        {
          Server.GetScores(
            level.scene,
            ids,
            (levelScore) =>
            {
              OnLoadScoresComplete(levelScore, true);
              SetButtonsState(FriendsButton);
            },
            ClearProgressLabelOnRequestError);
        });
      }
    }
    else
    {
      // The friends button stays disabled, with a loading label, until the FriendsLoaded event
      // fires.
      FriendsButton.isEnabled = false;
      friendLabel.text = "Loading";
      Viber.FriendsLoaded += OnFriendsReceived;
      Social.Login();
    }
  }

  /// <summary>
  /// Unsubscribes first so one event leads to a single retry. It then restores the button and label
  /// and calls LoadFriendsScores, which checks the login state again.
  /// </summary>
  private void OnFriendsReceived()
  {
    Viber.FriendsLoaded -= OnFriendsReceived;
    friendLabel.text = "Friends";
    FriendsButton.isEnabled = true;
    LoadFriendsScores();
  }
  
  /// <summary>
  /// Builds the list from a server response. It stops the load timer (reporting only if the player
  /// has not skipped), clears old rows, restores the clip, clones viewSource once per score, then
  /// runs finalize, updates the rank label and frees isLoading. isFriendScores reaches each row's
  /// UpdateItem and finalize.
  /// </summary>
  private void OnLoadScoresComplete(LevelScoreContainer levelScoreContainer, bool isFriendScores = false) {
    print("############ OnLoadScoresComplete");

    if(isSkip)
      StopWatch(false, false);
    else
      StopWatch(true, false);
      
    grid.transform.Clear();
    clip.transform.position = clipPos;
    clip.clipRange          = clipRange; 
    
    List<GameObject> gos = new List<GameObject>();
    foreach (ScoreInfo score in levelScoreContainer.Scores)
    {
      UILevelScoreView scoreView = viewSource.Clone();
      scoreView.info            = score;
      scoreView.transform.parent        = grid.transform;
      scoreView.transform.localPosition = Vector3.zero;
      scoreView.transform.localScale    = Vector3.one;
      scoreView.transform.localRotation = Quaternion.identity;
      scoreView.UpdateItem(isFriendScores);

      if(gos != null&&scoreView != null)
        gos.Add(scoreView.gameObject);
    }
    if(gos != null)
      finalize(gos, isFriendScores);

    progressLabel.text = string.Empty;
    UpdatePlayerRank(levelScoreContainer);
    isLoading = false; 
  }
  
  /// <summary>
  /// Hides the list, shows the loading text, and once Server.LoadRandomShadow returns a score,
  /// makes it the opponent and loads the level. No failure callback is passed.
  /// </summary>
  public void Random()
  {
    GALocal.GameModeClick(level.package.title, "random");
    
    GSApp.isPlayingAgainstShadow = true;
    print("Random fight");
    
    grid.gameObject.SetActive(false);
    
    progressLabel.text = Localizator.Get(LocalizatorStrings.LoadingShadow); 
    progressLabel.gameObject.SetActive(true);
    
    Server.LoadRandomShadow(level, (score) => { 
      level.OpponentScore = score;
      progressLabel.text = Localizator.Get(LocalizatorStrings.LoadingLevel);
      UI.instance.LoadLevel(level);
    });
  }
  
  /// <summary>
  /// Starts the level with no opponent. It stops the watch unreported and sets isSkip. It logs a
  /// fight-skip event if a shadow was loading, otherwise a skip event that records whether scores
  /// were still loading.
  /// </summary>
  public void Alone()
  {
    isSkip = true;
    StopWatch(false, false);

    GALocal.GameModeClick(level.package.title, "alone");
    
    GSApp.isPlayingAgainstShadow = false;
    
    if(isLoadingFight) {
      
      GALocal.GameModeSkipFight(level.package.title);
    }
    else {
      GALocal.GameModeSkip(level.package.title, isLoading);
    }
    
    level.OpponentScore = null;
    UI.instance.LoadLevel(level);
  }

  /// <summary>
  /// Same bookkeeping as Alone, but the opponent is built from the player's stored best run
  /// (points, time, shadow, bike, character) under the localized "You" name, with a null user id.
  /// </summary>
  public void Skip()
  {
    isSkip = true;
    StopWatch(false, false);

    GALocal.GameModeClick(level.package.title, "alone");

    GSApp.isPlayingAgainstShadow = false;

    if (isLoadingFight)
    {

      GALocal.GameModeSkipFight(level.package.title);
    }
    else
    {
      GALocal.GameModeSkip(level.package.title, isLoading);
    }

    var score = new ScoreInfo();
    score.userId = null;
    score.userName = Localizator.Get(LocalizatorStrings.You);
    score.points = level.BestPoints;
    score.time = level.BestTime;
    score.shadow = level.Shadow; 
    score.bike = level.Bike; 
    score.character = level.Character;

    level.OpponentScore = score;
    
    UI.instance.LoadLevel(level);
  }
  
  /// <summary>
  /// Stops the score timer unreported, then restarts it to time the shadow download.
  /// Server.LoadShadow's callback reports that time as a shadow load. The skip button returns after
  /// four seconds.
  /// </summary>
  public void Fight(ScoreInfo score) {
    hideSkipButton(4);

    StopWatch(false, false);

    isLoadingFight = true;
    
    GALocal.GameModeClick(level.package.title, "multi player");
    
    GSApp.isPlayingAgainstShadow = true;
    print("Fight vs " + score.userName);
    
    grid.gameObject.SetActive(false);
    
    progressLabel.text = Localizator.Get(LocalizatorStrings.LoadingShadow);
    progressLabel.gameObject.SetActive(true);
    
    StartWatch();
    
    Server.LoadShadow(score, () => {
      StopWatch(true, true);
      isLoadingFight = false;
      
      level.OpponentScore = score;
      progressLabel.text = Localizator.Get(LocalizatorStrings.LoadingLevel);
      UI.instance.LoadLevel(level);
    });
  }
    
  public void Invite() {
    Social.Invite();
  }
  
  public void Back() {
    UI.instance.BackFromLevelScores();
  }
  
  /// <summary>
  /// A Position of -1 clears the label. Any other value, such as 42, shows the localized "YouAre"
  /// text followed by "#42".
  /// </summary>
  private void UpdatePlayerRank(LevelScoreContainer levelScoreContainer)
  {
    var rank = levelScoreContainer.Position;
    if (rank == -1)
    {
      playerRankLabel.text = string.Empty;
    }
    else
    {
      playerRankLabel.text = string.Format("{0} {1}", Localizator.Get(LocalizatorStrings.YouAre), (string.Format(_playerRankFormat, rank)));
    }
  }

  /// <summary>
  /// Puts any given text after the localized prefix; the offline error path uses it.
  /// </summary>
  private void UpdatePlayerRank(string rankString)
  {
    playerRankLabel.text = string.Format("{0} {1}", Localizator.Get(LocalizatorStrings.YouAre), rankString);
  }

  /// <summary>
  /// Failure path for every score load. It empties the grid, shows the lowercased offline text as
  /// the rank, runs finalize on an empty list to reset the layout, and frees isLoading. If the
  /// level is not passed yet, it starts a solo run through Alone.
  /// </summary>
  private void ClearProgressLabelOnRequestError()
  {
    grid.transform.Clear();
    progressLabel.text = string.Empty;
    UpdatePlayerRank(Localizator.Get(LocalizatorStrings.Offline).ToLower());
    finalize(new List<GameObject>(), false);
    grid.repositionNow = true;
    isLoading = false;

    if (!level.IsPassed)
    {
      Alone();
    }
  }

  /// <summary>
  /// Stops, resets and restarts the shared stopwatch, so each measurement starts from zero.
  /// </summary>
  private void StartWatch()
  {
    if (watch.IsRunning) watch.Stop();
    watch.Reset();
    watch.Start();
  }

  /// <summary>
  /// Stops the watch in every case. With isReport set, it sends the elapsed milliseconds to
  /// analytics as a shadow-load or score-load time, chosen by isShadow.
  /// </summary>
  private void StopWatch(bool isReport, bool isShadow)
  {
    if (watch.IsRunning) watch.Stop();
    if (isReport)
    {
      if (isShadow)
      {
        GALocal.LoadShadowTimer(level.package.title, watch.ElapsedMilliseconds);
        print("######## time for loadShadow is " + watch.ElapsedMilliseconds);
      }
      else
      {
        GALocal.LoadScoreTimer(level.package.title, watch.ElapsedMilliseconds);
        print("######## time for loadScores is " + watch.ElapsedMilliseconds);
      }
    }
  }

  private IEnumerator C_Delay2SecondsShowingButtons()
  {
    yield return new WaitForSeconds(2f);
    SkipButton.gameObject.SetActive(true);
  }

  private IEnumerator C_Delay4SecondsShowingButtons()
  {
    yield return new WaitForSeconds(4f);
    SkipButton.gameObject.SetActive(true);
  }

  /// <summary>
  /// Hides the skip button and shows it again after two seconds when delay is 2, or four seconds
  /// for any other value. Earlier coroutines are not stopped, so each one re-shows the button when
  /// its own delay ends.
  /// </summary>
  private void hideSkipButton(int delay)
  {
    SkipButton.gameObject.SetActive(false);
    if (delay == 2)
    {
      this.StartCoroutine(C_Delay2SecondsShowingButtons());
    }
    else
    {
      this.StartCoroutine(C_Delay4SecondsShowingButtons());
    }
  }
}
