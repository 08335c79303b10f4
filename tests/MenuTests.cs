/*
 * Xunit tests for the menu scene and the services around it. Play.Menu builds the menu, and Click
 * presses a button found by object name. The tests cover the music, the coin text, level lock
 * buttons, free cash, the ad handlers, popups and the stats, item and level values kept in
 * PlayerPrefs. Time moves through Host.Frame and Play.Seconds, and outcomes are read from objects,
 * statics and the text log.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests {
  /// <summary>
  /// Throws a NullReferenceException if no object has that name or the object has no Button.
  /// </summary>
  static void Click(string name) { GameObject.Find(name).GetComponent<Button>().onClick.Invoke(); }
  static int Unlocked { get { return UHLevelManager.instance.unlockedLevelForMode(LevelMode.Parking); } }
  /// <summary>
  /// FindObjectOfType skips inactive objects, so a manager on an inactive object does not count as
  /// being in a level.
  /// </summary>
  static bool InLevel { get { return Object.FindObjectOfType<UHGameplayManager>() != null; } }

  [Fact]
  public void MenuAndLevelPlayTheirMusic() {
    Play.Menu();
    AudioSource music = UHAudioManager.instance.musicSource;
    Assert.True(music.clip.name == "Menu" && music.loop && music.isPlaying);
    Host.Load(1);
    Host.Frame(Play.Dt);
    // The same AudioSource is used after the scene load; only its clip changes, from "Menu" to
    // "Level".
    Assert.Equal("Level", music.clip.name);
  }

  [Fact]
  public void CoinsTextFollowsCoins() {
    Play.Menu();
    UserStatsManger.coins = 42;
    // The coin text is refreshed on a frame, not when coins is set, so a frame runs before the
    // check.
    Host.Frame(Play.Dt);
    Assert.Equal("42", GameObject.Find("Coins").GetComponent<Text>().text);
  }

  [Fact]
  public void LevelButtonsPlayUnlockOrStayLocked() {
    Play.Menu(scene => {
      if (scene != 0) return;
      // Index 2 is locked and -1 is outside the level list; both hide when locked, with a child
      // lock icon.
      foreach (int index in new[] { 2, -1 }) {
        UHLevelLockButton button = Scenes.Make("Hidden" + index, null, typeof(Image), typeof(Button), typeof(UHLevelLockButton)).GetComponent<UHLevelLockButton>();
        button.levelIndex = index;
        button.hideIfLocked = true;
        button.lockImage = Scenes.Make("Icon" + index, button.transform, typeof(Image)).GetComponent<Image>();
      }
    });
    Assert.False(GameObject.Find("Level0").GetComponent<UHLevelLockButton>().lockImage.gameObject.activeSelf);
    // Level 1 shows the "Video" sprite, a level unlocked by watching a video, while level 2 shows
    // "Lock".
    Assert.Equal("Video", GameObject.Find("Level1").GetComponent<UHLevelLockButton>().lockImage.sprite.name);
    Assert.Equal("Lock", GameObject.Find("Level2").GetComponent<UHLevelLockButton>().lockImage.sprite.name);
    Assert.Null(GameObject.Find("Hidden2"));
    // The Hidden-1 image follows selectedLevelItem: it is disabled at 2 and enabled at 1, and its
    // icon stays findable throughout.
    Object.FindObjectOfType<UHLevelSelectionManager>().selectedLevelItem = 2;
    Host.Frame(Play.Dt);
    Assert.False(GameObject.Find("Hidden-1").GetComponent<Image>().enabled);
    Assert.NotNull(GameObject.Find("Icon-1"));
    Object.FindObjectOfType<UHLevelSelectionManager>().selectedLevelItem = 1;
    Host.Frame(Play.Dt);
    Assert.True(GameObject.Find("Hidden-1").GetComponent<Image>().enabled);

    // Clicking a locked level leaves the menu as it was.
    Click("Level2");
    Host.Frame(Play.Dt);
    Assert.False(InLevel);

    // Clicking the video level unlocks it and enters it, and coins stay at 0.
    Click("Level1");
    Host.Frame(Play.Dt);
    Assert.True(InLevel && Unlocked == 1 && UHLevelManager.instance.selectedLevelIndex == 1);
    Assert.Equal(0, UserStatsManger.coins);

    SceneManager.LoadScene(0);
    // SceneManager.LoadScene only takes effect at the end of a frame, so two frames run before the
    // menu is used again.
    Play.Seconds(2 * Play.Dt);
    UHGlobalCanvasManager.instance.showPopup(3);
    Click("Level0");
    Host.Frame(Play.Dt);
    Assert.True(InLevel && UHLevelManager.instance.selectedLevelIndex == 0);
    // Entering a level from the menu closes the open popup's parent.
    Assert.False(UHGlobalCanvasManager.instance.popupParent.activeSelf);
  }

  [Fact]
  public void FreeCashPaysOncePerFinishedVideo() {
    Play.Menu();
    Click("FreeCash");
    Host.Frame(Play.Dt);
    // A finished free-cash video pays 100 coins without unlocking a level or leaving the menu.
    Assert.Equal(100, UserStatsManger.coins);
    Assert.Equal(0, Unlocked);
    Assert.False(InLevel);

    Host.Clear();
    Host.Load(0);
    // Plugins are marked uninitialised after the fresh load and before its first frame, so the
    // second click pays nothing.
    LAPluginsInitialization.isPluginInitialized = false;
    Host.Frame(Play.Dt);
    Click("FreeCash");
    Assert.Equal(0, UserStatsManger.coins);
  }

  [Fact]
  public void InterstitialShowsAfterRealTimeUnlessRemovedOrUninitialised() {
    // The pause sets timeScale to 0, yet the interstitial still appears between 0.2 and 0.4 s,
    // logged with sceneIndex 4.
    Play.Playing().pause();
    GameObject ads = Play.Inactive("Ads", typeof(UHConsoliAdsHandler));
    ads.GetComponent<UHConsoliAdsHandler>().sceneIndex = 4;
    ads.SetActive(true);
    Play.Seconds(0.2f);
    Assert.Equal(0, Play.Count("interstitial"));
    Play.Seconds(0.2f);
    Assert.Equal(1, Play.Count("ConsoliAds: interstitial 4"));

    UserStatsManger.adsRemoved = true;
    // Deactivating and reactivating re-runs the handler's activation. Neither the adsRemoved run
    // nor the uninitialised run adds an interstitial; the second logs "consoli not initialized.".
    ads.SetActive(false);
    ads.SetActive(true);
    UserStatsManger.adsRemoved = false;
    LAPluginsInitialization.isPluginInitialized = false;
    ads.SetActive(false);
    ads.SetActive(true);
    Play.Seconds(0.5f);
    Assert.Equal(1, Play.Count("interstitial"));
    Assert.Contains("consoli not initialized.", Play.Log.ToString());
  }

  [Fact]
  public void BannerShowsAfterOneSecond() {
    Play.Menu();
    GameObject banner = Play.Inactive("Banner", typeof(UHConsoliBanner));
    banner.GetComponent<UHConsoliBanner>().sceneIndex = 2;
    banner.SetActive(true);
    // The banner is absent at 0.5 s and logged with sceneIndex 2 by 1.1 s.
    Play.Seconds(0.5f);
    Assert.Equal(0, Play.Count("banner"));
    Play.Seconds(0.6f);
    Assert.Contains("ConsoliAds: banner 2", Play.Log.ToString());
  }

  [Fact]
  public void RemoveAdsAndUnlockAllHideTheirButtons() {
    Play.Menu();
    UserStatsManger.adsRemoved = true;
    GameObject go = Play.Inactive("RemoveAds", typeof(HR_RemoveAds), typeof(HR_UnlockAllVehicles));
    HR_RemoveAds removeAds = go.GetComponent<HR_RemoveAds>();
    Button[] buttons = new Button[4];
    for (int i = 0; i < buttons.Length; i++) buttons[i] = new GameObject("Button" + i, typeof(Button)).GetComponent<Button>();
    removeAds.RemoveAdsLComplete = buttons[0];
    removeAds.RemoveAdsLFailed = buttons[1];
    removeAds.RemoveAdsMainMenu = buttons[2];
    go.GetComponent<HR_UnlockAllVehicles>().UnlockAllButton = buttons[3];
    go.SetActive(true);
    // With adsRemoved set, both calls after the first frame must leave all four buttons inactive.
    Host.Frame(Play.Dt);
    go.GetComponent<HR_UnlockAllVehicles>().UnlockAllVehicles();
    removeAds.RemoveAdsDummy();
    Assert.All(buttons, button => Assert.False(button.gameObject.activeSelf));
    Assert.Contains("Ads Has been Removed", Play.Log.ToString());
  }

  [Fact]
  public void PopupsShowWithSoundCloseAndLoad() {
    Play.Menu();
    UHGlobalCanvasManager canvas = UHGlobalCanvasManager.instance;
    canvas.showPopup(3);
    Assert.True(canvas.popupParent.activeSelf && canvas.popups[3].gameObject.activeSelf);
    // The first popup plays no sound, and the second plays the "Popup" clip.
    Assert.Null(UHAudioManager.instance.sfxSource.lastOneShot);
    canvas.showPopup(4);
    Assert.Equal("Popup", UHAudioManager.instance.sfxSource.lastOneShot.name);

    Host.Frame(Play.Dt);
    // The close button hides popup 4 and popupParent even though popup 3 is still active, which
    // hidePopup(3) then closes.
    canvas.popups[4].transform.Find("CloseButton").GetComponent<Button>().onClick.Invoke();
    Assert.False(canvas.popups[4].gameObject.activeSelf || canvas.popupParent.activeSelf);
    canvas.hidePopup(3);
    Assert.False(canvas.popups[3].gameObject.activeSelf);

    canvas.showPopup(6);
    // loadScene hides the open popup and its parent at once, and the level exists after one frame.
    canvas.loadScene(1, true);
    Assert.False(canvas.popups[6].gameObject.activeSelf || canvas.popupParent.activeSelf);
    Host.Frame(Play.Dt);
    Assert.True(InLevel);
  }

  [Fact]
  public void LevelsItemsAndStatsAreKeptInPlayerPrefs() {
    Play.Menu();
    UHLevelManager.instance.levels[1].bestTime = 33;
    Level sameIndex = new Level();
    // A new Level given the same private index reads bestTime 33, so the value is stored per index
    // rather than per object.
    typeof(Level).GetField("index", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(sameIndex, 1);
    Assert.Equal(33, sameIndex.bestTime);

    InGameItem car = new InGameItem { itemName = "Car", itemPrice = 100 };
    Assert.False(car.purchased);
    // Purchase state is keyed by itemName, so another instance named "Car" marks this one as
    // bought. An item with price 0 reads as purchased even when set false.
    new InGameItem { itemName = "Car", itemPrice = 100 }.purchased = true;
    Assert.True(car.purchased);
    Assert.True(new InGameItem { itemName = "Free", itemPrice = 0, purchased = false }.purchased);

    UserStatsManger.coins = 7;
    UserStatsManger.adsRemoved = true;
    // adsRemoved is stored as the int 1 under its own key, next to the coins.
    Assert.Equal(new[] { 7, 1 }, new[] { PlayerPrefs.GetInt("UHSWBASE_COINS"), PlayerPrefs.GetInt("UHSWBASE_ADS_REMOVED") });
  }
}
