/*
 * Drives the game's user interface as a scene-spanning singleton. Initialize subscribes to
 * string-keyed messenger events, and OnDestroy removes them along with the panel events that
 * GenerateGUI adds. Start builds every selection panel once from assets under Resources, and each
 * scene load re-applies HUD and menu visibility for the current GameManager state. Dialogs for
 * rating, purchases, missions and results all go through the one modal panel, and button actions
 * play a click before forwarding to GameManager, ShopManager or AudioManager. The only menu
 * position is menuScheme.currentScreen, which ShowMenuScreen changes only after the screen
 * activates.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using TORRORIX.UI;
using TORRORIX.Data;
using TORRORIX.InApp;
using TORRORIX.Utility;

/// <summary>
/// Overrides Initialize and Reset from the Singleton base; the rest of the class reaches other
/// systems through their own singleton Instance properties.
/// </summary>
public class GUIManager : Singleton<GUIManager>
{
    /// <summary>
    /// winClip and failClip hold the clip plus volume, pitch, spatial blend and loop values that
    /// CR_WinPanel and CR_FailPanel pass straight to AudioManager.PlayMusic.
    /// </summary>
    public AudioClipSettings winClip, failClip, buttonClip;

    [Header("GAME MAIN ELEMENTS")]
    public GameObject HUD, menu, overlays;
    /// <summary>
    /// overlayPause is opened by LoadPause and closed by ResumeGame, overlaySettings is opened by
    /// SettingsButton, and overlayInApp is closed by ButtonCloseInApp.
    /// </summary>
    public Overlay overlayPause, overlaySettings, overlayInApp;
    /// <summary>
    /// Every question, warning and congratulation dialog in this class is shown through this one
    /// panel's Choice method.
    /// </summary>
    public ModalPanel modalPanel;
    /// <summary>
    /// The selection panels are filled once in GenerateGUI and then refreshed with live status each
    /// time their onEnabled event fires.
    /// </summary>
    public ScrollableLevels levelSelection;
    public StorySelection storySelection;
    public InAppSelection inAppSelection;
    public ShopSelection shopSelection;
    public CreditsSelection creditsSelection;
    public PausePanel pausePanel;
    /// <summary>
    /// Serves both the win and the fail result; its buttons stay hidden after activation until an
    /// ad is closed or cannot be shown.
    /// </summary>
    public WinPanel winFailPanel;
    public VolumePanel volumePanel;

    [Header("PLAYER STATS")]
    public PlayerStatsPanel playerStatsPanel;
    /// <summary>
    /// scoreText is written directly by UpdateScore, while timer and weapon values go through
    /// playerStatsPanel instead.
    /// </summary>
    public Text scoreText, timerText, weaponText;

    [Header("BOT STATS")]
    public Image botAvatar;
    /// <summary>
    /// Filled from the health values carried by each RIVAL_CHANGE_HEALTH message.
    /// </summary>
    public UIFilledBar botHealth;

    [Header("MENU MAIN SCHEME")]
    public ScreenOrderSystem menuScheme;

    [Header("TUTORIAL")]
    public TutorialPanel tutorialPanel;
    /// <summary>
    /// Its values array is indexed by each TutorialContainer's order, so every order in the scene
    /// must be a valid index into it.
    /// </summary>
    public TutorialData tutorialData;

    [Header("SPRITES")]
    public Sprite menuIcon;
    public Sprite restartIcon, nextLevelIcon, moneyIcon, weakpointIcon, timeIcon, weaponIcon;

    [Header("SETTINGS")]
    public float failWindowDelay = 1f;
    public float winWindoyDelay = 1f;

    /// <summary>
    /// Taken from the same GameObject in Initialize; button-driven actions call its
    /// OnClickButtonEvents before doing their work.
    /// </summary>
    private ButtonClickEvents buttonClickEvents;

    /// <summary>
    /// Listeners are added here and removed in RemoveListeners from OnDestroy, so every
    /// subscription lives exactly as long as this object.
    /// </summary>
    protected override void Initialize()
    {
        AddListeners();
        buttonClickEvents = GetComponent<ButtonClickEvents>();
    }

    public override void Reset()
    {
    }

    /// <summary>
    /// GenerateGUI runs only here, so the panels are built once, while OnEveryScene also runs on
    /// later scene loads.
    /// </summary>
    void Start()
    {
        OnEveryScene();
        GenerateGUI();
    }

    /// <summary>
    /// Refreshes visibility, score and stats for each newly loaded scene without rebuilding the
    /// panels.
    /// </summary>
    void OnLevelWasLoaded(int level)
    {
        OnEveryScene();
    }

    /// <summary>
    /// The onEnabled and onDataNotInitialized handlers removed here are the ones GenerateGUI
    /// subscribed.
    /// </summary>
    void OnDestroy()
    {
        RemoveListeners();
        storySelection.onEnabled -= UpdateStorySelection;
        levelSelection.onEnabled -= UpdateLevelSelection;
        inAppSelection.onEnabled -= UpdateInAppSelection;
        inAppSelection.onDataNotInitialized -= OnInAppDataNotInitialized;
        shopSelection.onEnabled -= UpdateShopSelection;
    }

    /// <summary>
    /// Two-step prompt: Yes opens the store page, and No chains into FeedbackQuestion rather than
    /// closing.
    /// </summary>
    public void RateUs()
    {
        ModalPanelDetails _details = new ModalPanelDetails();
        _details.question = "Do you like Primal Hunter?";
        _details.eventButton1Details = new EventButtonDetails() { action = LinkGooglePlay, text = "Yes" };
        _details.eventButton2Details = new EventButtonDetails() { action = FeedbackQuestion, text = "No" };
        modalPanel.Choice(_details);
    }

    private void FeedbackQuestion()
    {
        ModalPanelDetails _details = new ModalPanelDetails();
        _details.question = "We would greatly appreciate it if you kindly give us some feedback on our game";
        _details.eventButton1Details = new EventButtonDetails() { action = FeedbackMail, text = "Yes" };
        // The No button carries only text and no action.
        _details.eventButton2Details = new EventButtonDetails() { text = "No"};
        modalPanel.Choice(_details);
    }

    public void LinkGooglePlay()
    {
        // Builds a market URL from the running app's bundle identifier, so it always points at
        // this build's own store entry.
        Application.OpenURL("market://details?id=" + Application.bundleIdentifier);
    }

    public void FeedbackMail()
    {
        string _email = "feedback@game-studio.example";
        // The subject is escaped so the product name survives inside the mailto query string; the
        // body is escaped from an empty string.
        string _subject = MyEscapeURL("Feedback: " + Application.productName);
        string _body = MyEscapeURL("");
        Application.OpenURL("mailto:" + _email + "?subject=" + _subject + "&body=" + _body);
    }

    protected string MyEscapeURL(string url)
    {
        return WWW.EscapeURL(url).Replace("+", "%20");
    }

    /// <summary>
    /// Used as the OK action of the dialog raised when in-app data is not initialized, so
    /// dismissing it also closes the in-app overlay.
    /// </summary>
    void ButtonCloseInApp()
    {
        buttonClickEvents.OnClickButtonEvents();
        CloseInApp();
    }

    void CloseInApp()
    {
        overlayInApp.Close();
    }

    /// <summary>
    /// Collects every TutorialContainer in the scene and stores its transform in the text,
    /// background or icon slot of the tutorialData entry named by its order, then starts the
    /// tutorial. Two containers with the same order and type overwrite each other, and other part
    /// types are ignored.
    /// </summary>
    public void Tutorial()
    {
        TutorialContainer[] parts = FindObjectsOfType<TutorialContainer>();
        for (int i = 0; i < parts.Length; i++)
        {
			switch (parts [i].type) {
			case TutorialPartType.Text:
				tutorialData.values [parts [i].order].place.text = parts [i].transform;
				break;
			case TutorialPartType.Background:
				tutorialData.values [parts [i].order].place.background = parts [i].transform;
				break;
			case TutorialPartType.Icon:
				tutorialData.values [parts [i].order].place.icon = parts [i].transform;
				break;
			default:
				break;
			}
        }
        tutorialPanel.Activate(tutorialData);
    }

    void OnEveryScene()
    {
        // HUD and menu visibility is set first, then the score text is refreshed and the player
        // stats are reset for the new scene.
        ShowInterface();
        UpdateScore();
        playerStatsPanel.Reset();
    }

    void GenerateGUI()
    {
        // All three assets must exist at these Resources paths with these types; otherwise the as
        // casts give null and the loops below throw.
        ShopInfo _shopInfo = Resources.Load("Shop/Shop Info") as ShopInfo;

        Content _generalContent = Resources.Load("Content/Content") as Content;


        InitialUserData _initialUserData = Resources.Load("Content/Initial User Data") as InitialUserData;

        // Shop generation
        ShopUIData[] _shopItemsData = new ShopUIData[ShopManager.Instance.items.Length];
        // Builds one entry per item in the shop asset, combining per-item icon, title, damage and
        // cost with the shared colors and icons; the array is sized by ShopManager's item count,
        // so the asset may not list more items than that.
        for (int i = 0; i < _shopInfo.items.Length; i++)
        {
            _shopItemsData[i] = new ShopUIData();
            _shopItemsData[i].ID = _shopInfo.items[i].ID;
            _shopItemsData[i].itemIcon = _shopInfo.items[i].icon;
            _shopItemsData[i].itemIconBackground = _shopInfo.items[i].background;
            _shopItemsData[i].itemBackgroundColor = _shopInfo.items[i].backgroundColor;
            _shopItemsData[i].itemDescription = _shopInfo.items[i].title;
            _shopItemsData[i].itemDescriptionColor = _shopInfo.descriptionColor;
            _shopItemsData[i].checkedIcon = _shopInfo.checkedIcon;
            _shopItemsData[i].checkedColor = _shopInfo.checkedColor;
            _shopItemsData[i].damageIcon = _shopInfo.damageIcon;
            _shopItemsData[i].damageColor = _shopInfo.damageColor;
            _shopItemsData[i].damageAmount = _shopInfo.items[i].damage.ToString();
            _shopItemsData[i].costAmount = _shopInfo.items[i].cost.ToString();
            _shopItemsData[i].costIcon = _shopInfo.costIcon;
            _shopItemsData[i].costColor = _shopInfo.costColor;
        }
        shopSelection.Initialize(_shopItemsData);
        shopSelection.onEnabled += UpdateShopSelection;

        // In-App generation
        InAppData[] _inAppData = new InAppData[ShopManager.Instance.bonuses.Length];
        // One entry per ShopManager bonus, read from the shop asset's bonuses at the same index,
        // so that list must be at least as long.
        for(int i = 0; i < ShopManager.Instance.bonuses.Length; i ++)
        {
            _inAppData[i] = new InAppData();
            _inAppData[i].itemIcon = _shopInfo.bonuses[i].icon;
            _inAppData[i].itemDescription = _shopInfo.bonuses[i].title;
            _inAppData[i].itemDescriptionIcon = _shopInfo.addIconInApp;
            _inAppData[i].itemDescriptionColor = _shopInfo.descriptionColorInApp;
            _inAppData[i].cost = _shopInfo.bonuses[i].cost.ToString();
            _inAppData[i].costIcon = _shopInfo.costBackgroundIconInApp;
            _inAppData[i].costColor = _shopInfo.costColorInApp;
            _inAppData[i].ID = _shopInfo.bonuses[i].ID;
        }

        // Story generation
        StoryUIData[] _storyData = new StoryUIData[GameManager.Instance.gameProgress.Length];
        // One story entry per game progress mode, read from storyInfo by the same index.
        for (int i = 0; i < GameManager.Instance.gameProgress.Length; i++)
        {
            _storyData[i] = new StoryUIData();
            _storyData[i].ID = _generalContent.storyInfo[i].ID;
            _storyData[i].descriptionTop = _generalContent.storyInfo[i].descriptionTop;
            _storyData[i].descriptionBottom = _generalContent.storyInfo[i].descriptionBottom;
            _storyData[i].descriptionLockedColor = _generalContent.storyLockedColor;
            _storyData[i].descriptionUnlockedColor = _generalContent.storyUnlockedColor;
            _storyData[i].backGroundColor = _generalContent.storyInfo[i].backgroundColor;
            _storyData[i].mainIcon = _generalContent.storyInfo[i].iconMain;
            _storyData[i].lockIcon = _generalContent.storyLockIcon;
        }

        // Get the largest amount of levels for every game mode
        int[] _numberOfLevels = _initialUserData.gameProgress
                .Select(modeData => modeData.levels.Length).ToArray();
        // The level panel is built once for every mode, so it gets as many entries as the longest
        // mode; for modes with 5, 10 and 8 levels it builds 10. Max throws on an empty sequence,
        // so at least one mode must exist, and levelInfo needs at least that many entries.
        int _maxLevelAmount = _numberOfLevels.Max();

        // Level generation
        LevelUIData[] _levelData = new LevelUIData[_maxLevelAmount];
        for (int i = 0; i < _maxLevelAmount; i++)
        {
            _levelData[i] = new LevelUIData();
            _levelData[i].ID = _generalContent.levelInfo[i].ID;
            _levelData[i].description = _generalContent.levelInfo[i].description;
            _levelData[i].descriptionLockedColor = _generalContent.levelLockedColor;
            _levelData[i].descriptionUnlockedColor = _generalContent.levelOpenedColor;
            _levelData[i].lockIcon = _shopInfo.lockIconLevel;
            _levelData[i].lockColor = _generalContent.lockColor;
        }

        // Credits generation
        CreditsUIPanelData _creditsData = new CreditsUIPanelData();
        _creditsData.panels = new CreditsUIData[_generalContent.creditsInfo.Length];
        for (int i = 0; i < _creditsData.panels.Length; i++)
        {
            // These panel-wide colors are set again on each pass with the same values; if there
            // are no credit entries they are never assigned.
            _creditsData.backgroundColor = _generalContent.creditsBackgroundColor;
            _creditsData.exitButtonColor = _generalContent.creditsExitButtonColor;
            _creditsData.regularTextColor = _generalContent.creditsRegularTextColor;
            _creditsData.panels[i] = new CreditsUIData();
            _creditsData.panels[i].authority = _generalContent.creditsInfo[i].authority;
            _creditsData.panels[i].licenceType = _generalContent.creditsInfo[i].licenseType;
            _creditsData.panels[i].textColor = _generalContent.creditsRegularTextColor;
        }
        // Each panel is initialized before its handlers are attached, so building the panels does
        // not trigger an update.
        creditsSelection.Initialize(_creditsData);

        storySelection.Initialize(_storyData);
        storySelection.onEnabled += UpdateStorySelection;

        levelSelection.Initialize(_levelData);
        levelSelection.onEnabled += UpdateLevelSelection;

        inAppSelection.Initialize(_inAppData);
        inAppSelection.onEnabled += UpdateInAppSelection;
        inAppSelection.onDataNotInitialized += OnInAppDataNotInitialized;
    }

    /// <summary>
    /// Its OK button closes the in-app overlay as well as the dialog.
    /// </summary>
    void OnInAppDataNotInitialized()
    {
        ModalPanelDetails _details = new ModalPanelDetails();
        _details.question = string.Format("In-App items have not been initialized! Please, try again later!");
        _details.eventButton1Details = new EventButtonDetails() { text = "OK", action = ButtonCloseInApp };
        modalPanel.Choice(_details);
    }

    void UpdateShopSelection()
    {
        // Pushes each item's current status and the selected item index from ShopManager into the
        // shop panel.
        shopSelection.UpdateSelection(ShopManager.Instance.ItemsStatus, ShopManager.Instance.SelectedIndex);
    }

    void UpdateInAppSelection()
    {
        inAppSelection.UpdateSelection(ShopManager.Instance.InAppStatus, 0);
    }

    /// <summary>
    /// The parameter hides the field of the same name; the update goes to the instance that raised
    /// the event.
    /// </summary>
    void UpdateStorySelection(StorySelection storySelection)
    {
        storySelection.UpdateSelection(GameManager.Instance.GetModesInfo, 0);
    }

    void UpdateLevelSelection(ScrollableLevels scrollableLevels)
    {
        // The starting index is 0 when GetMaxLevel equals 10 and GetMaxLevel minus 1 otherwise; a
        // max level of 4 starts at index 3.
        scrollableLevels.UpdateSelection(GameManager.Instance.GetLevelsInfo, GameManager.Instance.GetMaxLevel == 10 ? 0 : GameManager.Instance.GetMaxLevel - 1);
    }

    /// <summary>
    /// Pause only hides the HUD and leaves the menu alone; any state other than Play, Pause and
    /// Menu changes nothing.
    /// </summary>
    void ShowInterface()
    {
        switch (GameManager.Instance.State)
        {
            case GameState.Play:
                ActivateHUD();
                DeactivateMenu();
                break;
            case GameState.Pause:
                DeactivateHUD();
                break;
            case GameState.Menu:
                DeactivateHUD();
                ActivateMenu();
                // DeactivateMenu turned every screen off, so the screen saved in currentScreen is
                // reopened here.
                ShowMenuScreen(menuScheme.currentScreen);
                break;
            default:
                break;
        }
    }

    void ButtonShowMissionMessage()
    {
        buttonClickEvents.OnClickButtonEvents();
        // Dismissing the mission briefing is what starts play.
        GameManager.Instance.Play();
    }

    /// <summary>
    /// Builds the mission briefing: the amount is shown only when non-empty, time uses the second
    /// icon, and weapon and weakpoint share the first icon, so weakpoint wins when both flags are
    /// true.
    /// </summary>
    public void ShowMissionMessage(string message, string amount, bool weapon, bool time, bool weakpoint)
    {
        ModalPanelDetails _details = new ModalPanelDetails();
        _details.question = message;
        if (!string.IsNullOrEmpty(amount))
        {
            _details.altText = amount;
        }
        if (weapon)
        {
            _details.icon1 = weaponIcon;
            _details.icon1Color = new Color(0.2421875f, 0.125f, 0.203125f, 1);
        }
        if (time)
        {
            _details.icon2 = timeIcon;
            _details.icon2Color = new Color(0.2421875f, 0.125f, 0.203125f, 1);
        }
        if (weakpoint)
        {
            _details.icon1 = weakpointIcon;
            _details.icon1Color = new Color(1f, 0.03903625f, 0.3903625f, 255f);
        }
        _details.eventButton1Details = new EventButtonDetails() { text = "OK", action = ButtonShowMissionMessage };
        modalPanel.Choice(_details);
    }

    /// <summary>
    /// Keys and payload types must match the senders exactly, and every listener added here has a
    /// twin in RemoveListeners; a new subscription needs an entry in both.
    /// </summary>
    void AddListeners()
    {
        // Game stats
        Messenger<float>.AddListener("REST_TIME", OnRestTime);
        Messenger.AddListener("TIME_IS_UP", OnTimeIsUp);
        Messenger.AddListener("SCORE_CHANGED", OnScoreChanged);
        Messenger.AddListener("WEAPON_IS_UP", OnWeaponIsUp);
        Messenger<int>.AddListener("WEAPON_REST", OnRestWeapon);

        // Rival stats
        Messenger<RivalCachedComponents>.AddListener("RIVAL_CHANGE_HEALTH", OnRivalChangeHealth);

        // User actions
        Messenger<int>.AddListener("MONEY_NOT_ENOUGH", OnNotEnoughMoney);
        Messenger<PurchasableItem>.AddListener("SUGGEST_PURCHASE", OnSuggestPurchase);
        Messenger<CongratulationsData>.AddListener("CONGRATULATIONS_REQUESTED", OnCongratulationsRequested);

        // Mission related events
        Messenger<Mission>.AddListener("MISSION_FAILED", OnMissionFailed);
        Messenger<Mission>.AddListener("MISSION_OBJECTIVE_COMPLETED", OnMissionObjectiveCompleted);

        Messenger<Sprite>.AddListener("RIVAL_ACTIVATED", OnRivalActivated);

        // Advertisement
        Messenger.AddListener("AD_REMOVED", OnAdRemoved);
        Messenger.AddListener("AD_CANT_BE_SHOWN", OnADCantBeShown);
        Messenger.AddListener("AD_WAS_CLOSED", OnADWasClosed);

        // Volume
        Messenger<float>.AddListener("MUSIC_VOLUME_CHANGED", OnMusicVolumeChanged);
        Messenger<float>.AddListener("SOUND_VOLUME_CHANGED", OnSoundVolumeChanged);
    }

    void RemoveListeners()
    {
        Messenger<float>.RemoveListener("REST_TIME", OnRestTime);
        Messenger.RemoveListener("TIME_IS_UP", OnTimeIsUp);
        Messenger.RemoveListener("SCORE_CHANGED", OnScoreChanged);
        Messenger.RemoveListener("WEAPON_IS_UP", OnWeaponIsUp);
        Messenger<int>.RemoveListener("WEAPON_REST", OnRestWeapon);

        Messenger<RivalCachedComponents>.RemoveListener("RIVAL_CHANGE_HEALTH", OnRivalChangeHealth);

        Messenger<int>.RemoveListener("MONEY_NOT_ENOUGH", OnNotEnoughMoney);
        Messenger<PurchasableItem>.RemoveListener("SUGGEST_PURCHASE", OnSuggestPurchase);
        Messenger<CongratulationsData>.RemoveListener("CONGRATULATIONS_REQUESTED", OnCongratulationsRequested);

        Messenger<Mission>.RemoveListener("MISSION_FAILED", OnMissionFailed);
        Messenger<Mission>.RemoveListener("MISSION_OBJECTIVE_COMPLETED", OnMissionObjectiveCompleted);

        Messenger<Sprite>.RemoveListener("RIVAL_ACTIVATED", OnRivalActivated);

        Messenger.RemoveListener("AD_REMOVED", OnAdRemoved);
        Messenger.RemoveListener("AD_CANT_BE_SHOWN", OnADCantBeShown);
        Messenger.RemoveListener("AD_WAS_CLOSED", OnADWasClosed);

        Messenger<float>.RemoveListener("MUSIC_VOLUME_CHANGED", OnMusicVolumeChanged);
        Messenger<float>.RemoveListener("SOUND_VOLUME_CHANGED", OnSoundVolumeChanged);
    }

    void OnMusicVolumeChanged(float volume)
    {
        volumePanel.Music(volume);
    }

    void OnSoundVolumeChanged(float volume)
    {
        volumePanel.Sound(volume);
    }

    /// <summary>
    /// Either ad outcome brings back the result panel buttons that CR_WinPanel and CR_FailPanel
    /// hid.
    /// </summary>
    void OnADCantBeShown()
    {
        winFailPanel.ShowButtons();
    }

    void OnADWasClosed()
    {
        winFailPanel.ShowButtons();
    }

    void OnAdRemoved()
    {
        // Runs once the ad-removal purchase is reported, updating the pause panel's ad option.
        pausePanel.RemoveAdOff();
    }

    void OnRivalActivated(Sprite avatar)
    {
        botAvatar.sprite = avatar;
    }

    void OnMissionObjectiveCompleted(Mission mission)
    {
        // The HUD is hidden at once, and the mission's reward is passed on for the win panel to
        // show after its delay.
        DeactivateHUD();
        StartCoroutine(CR_WinPanel(mission.Reward));
    }

    void OnMissionFailed(Mission mission)
    {
        DeactivateHUD();
        StartCoroutine(CR_FailPanel());
    }

    void OnCongratulationsRequested(CongratulationsData conData)
    {
        ModalPanelDetails _details = new ModalPanelDetails();
        _details.question = conData.message;
        _details.icon1 = conData.image;
        // The OK button only plays the click; closing is left to the modal panel.
        _details.eventButton1Details = new EventButtonDetails() { text = string.Format("OK"), action = buttonClickEvents.OnClickButtonEvents };
        modalPanel.Choice(_details);
    }

    void OnNotEnoughMoney(int shortage)
    {
        ModalPanelDetails _details = new ModalPanelDetails();
        // The shortage is shown as sent, so a shortage of 250 reads "Need 250 more tusks".
        _details.question = string.Format("Need {0} more tusks", shortage);
        _details.eventButton1Details = new EventButtonDetails() { text = string.Format("OK"), action = buttonClickEvents.OnClickButtonEvents };
        modalPanel.Choice(_details);
    }

    void OnSuggestPurchase(PurchasableItem purchasableItem)
    {
        ModalPanelDetails _details = new ModalPanelDetails();
        _details.question = string.Format("Do you want to buy {0} for {1} tusks?", purchasableItem.data.title, purchasableItem.data.cost);
        _details.eventButton1Details = new EventButtonDetails();
        _details.eventButton1Details.text = string.Format("Yes");
        // Yes plays the click, buys the item and refreshes the shop panel so the new ownership
        // shows at once; Cancel only plays the click.
        _details.eventButton1Details.action = () =>
        {
            buttonClickEvents.OnClickButtonEvents();
            ShopManager.Instance.Purchase(purchasableItem);
            UpdateShopSelection();
        };
        _details.eventButton2Details = new EventButtonDetails() { text = string.Format("Cancel"), action = buttonClickEvents.OnClickButtonEvents };
        modalPanel.Choice(_details);
    }

    void OnRestTime(float rest)
    {
        UpdateTimer(rest);
    }

    void OnTimeIsUp()
    {
        // Time running out is shown as a timer of 0 rather than whatever was last sent.
        UpdateTimer(0f);
    }

    void OnScoreChanged()
    {
        UpdateScore();
    }

    void OnWeaponIsUp()
    {
        // Running out of weapon shows 0 through the same path as a normal weapon update.
        UpdateWeapon(0);
    }

    void OnRestWeapon(int rest)
    {
        UpdateWeapon(rest);
    }

    void OnRivalChangeHealth(RivalCachedComponents rival)
    {
        UpdateBotStats(rival.healthController.CurrentHealth, rival.healthController.MaxHealth);
    }

    /// <summary>
    /// After the win delay all audio stops and the win clip plays as music. If another level
    /// exists, a three-button win panel with the reward appears; otherwise a final dialog sends the
    /// player to the menu. An interstitial is requested in both cases.
    /// </summary>
    IEnumerator CR_WinPanel(int score)
    {
        yield return new WaitForSeconds(winWindoyDelay);

        AudioManager.Instance.StopAudioAll();
        AudioKey _key = new AudioKey() { clip = winClip.clip, owner = null };
        AudioManager.Instance.PlayMusic(_key, winClip.volume, winClip.pitch, winClip.spatialBlend, winClip.loop);

        if (GameManager.Instance.FindNextLevel() != null)
        {
            WinPanelDetails _details = new WinPanelDetails();
            _details.mainText = string.Format("win");
            _details.button1Details = new WinButtonDetails() { action = ButtonLoadMenu, icon = menuIcon };
            _details.button2Details = new WinButtonDetails() { action = ButtonRestartGame, icon = restartIcon };
            _details.button3Details = new WinButtonDetails() { action = ButtonNextLevel, icon = nextLevelIcon };
            _details.additionalText1 = string.Format("reward");
            _details.additionalText2 = score.ToString();
            _details.additionalIcon = moneyIcon;

            winFailPanel.Activate(_details);
            // Buttons are hidden right after activation and come back only through OnADCantBeShown
            // or OnADWasClosed.
            winFailPanel.HideButtons();
        }
        else
        {
            ModalPanelDetails _gameEndDetails = new ModalPanelDetails();
            _gameEndDetails.question = string.Format("Congratulations!\nYou have vanquished all rivals, but your hunt is not over. Soon new animals will be added!");
            _gameEndDetails.eventButton1Details = new EventButtonDetails() { text = "OK", action = ButtonLoadMenu };
            modalPanel.Choice(_gameEndDetails);
        }
        AdsManager.Instance.ShowInterstitial(1f);
    }

    /// <summary>
    /// Same flow as the win coroutine but always shows the result panel, with only menu and restart
    /// buttons and no reward.
    /// </summary>
    IEnumerator CR_FailPanel()
    {
        yield return new WaitForSeconds(failWindowDelay);

        AudioManager.Instance.StopAudioAll();
        AudioKey _key = new AudioKey() { clip = failClip.clip, owner = null };
        AudioManager.Instance.PlayMusic(_key, failClip.volume, failClip.pitch, failClip.spatialBlend, failClip.loop);

        WinPanelDetails _details = new WinPanelDetails();
        _details.mainText = string.Format("fail");
        _details.button1Details = new WinButtonDetails() { action = ButtonLoadMenu, icon = menuIcon };
        _details.button2Details = new WinButtonDetails() { action = ButtonRestartGame, icon = restartIcon };
        _details.additionalText1 = string.Format("try again!");

        winFailPanel.Activate(_details);
        winFailPanel.HideButtons();
        AdsManager.Instance.ShowInterstitial(1f);
    }

    /// <summary>
    /// Only writes the current advertisement flag to the log.
    /// </summary>
    public void CheckAds()
    {
        Debug.Log(string.Format("Ad is {0}", AdsManager.Instance.advertisementOn ? "on" : "off"));
    }

    /// <summary>
    /// Tusk packs go through the unrestorable path, whose warning message shows no store price.
    /// </summary>
    public void SuggestInAppTusk5000()
    {
        SuggestUnRestorableInAppPurchase(ShopManager.Instance.GetInAppManager.tusk5000);
    }

    public void SuggestInAppTusk15000()
    {
        SuggestUnRestorableInAppPurchase(ShopManager.Instance.GetInAppManager.tusk15000);
    }

    public void SuggestInAppTusk30000()
    {
        SuggestUnRestorableInAppPurchase(ShopManager.Instance.GetInAppManager.tusk30000);
    }

    public void SuggestInAppRemoveADs()
    {
        // Ads already being off means removal was bought, so this returns before checking the
        // in-app manager.
        if (AdsManager.Instance.advertisementOn == false)
        {
            ModalPanelDetails _dItemAlreadyPurchased = new ModalPanelDetails();
            _dItemAlreadyPurchased.question = string.Format("You have already purchased this item!");
            _dItemAlreadyPurchased.eventButton1Details = new EventButtonDetails() { action = buttonClickEvents.OnClickButtonEvents, text = "OK" };
            modalPanel.Choice(_dItemAlreadyPurchased);
            return;
        }

        // This check runs before SuggestRestorableInAppPurchase, which reads the price through the
        // in-app manager's controller.
        if (ShopManager.Instance.GetInAppManager.state != ManagerState.Initialized)
        {
            ModalPanelDetails _dNE = new ModalPanelDetails();
            _dNE.question = string.Format("In-App items have not been initialized! Please, try again later!");
            _dNE.eventButton1Details = new EventButtonDetails() { action = buttonClickEvents.OnClickButtonEvents, text = "OK" };
            modalPanel.Choice(_dNE);
            return;
        }

        SuggestRestorableInAppPurchase(ShopManager.Instance.GetInAppManager.removeAd);
    }

    void SuggestRestorableInAppPurchase(InAppItemInfo inAppItem)
    {
        // The price comes from the store product metadata's localized price string for the item's
        // ID; the title is wrapped in rich-text bold tags.
        SuggestInAppPurchase(inAppItem, string.Format("Do you want to purchase <b>{0}</b> for {1}?", inAppItem.title, ShopManager.Instance.GetInAppManager.GetController.products.WithID(inAppItem.ID).metadata.localizedPriceString));
    }

    void SuggestUnRestorableInAppPurchase(InAppItemInfo inAppItem)
    {
        SuggestInAppPurchase(inAppItem, string.Format("Information about purchases made is linked to this instance of the game. We can't restore purchased tusk amount if you reinstall the game or install it on new device. Accept and Continue?"));
    }

    /// <summary>
    /// Shared purchase dialog: Yes plays the click, buys the item by ID and refreshes the score
    /// text; Cancel only plays the click.
    /// </summary>
    void SuggestInAppPurchase(InAppItemInfo inAppItem, string message)
    {
        ModalPanelDetails _details = new ModalPanelDetails();
        _details.question = message;
        _details.icon1 = inAppItem.icon;
        _details.eventButton1Details = new EventButtonDetails();
        _details.eventButton1Details.text = string.Format("Yes");
        _details.eventButton1Details.action = () =>
            {
                buttonClickEvents.OnClickButtonEvents();
                ShopManager.Instance.PurchaseInApp(inAppItem.ID);
                // The score text shows ShopManager.Score as it stands right after PurchaseInApp
                // returns.
                UpdateScore();
            };
        _details.eventButton2Details = new EventButtonDetails();
        _details.eventButton2Details.action = buttonClickEvents.OnClickButtonEvents;
        _details.eventButton2Details.text = string.Format("Cancel");
        modalPanel.Choice(_details);
    }

    void ActivateHUD()
    {
        HUD.SetActive(true);
    }

    void DeactivateHUD()
    {
        HUD.SetActive(false);
    }

    void ActivateMenu()
    {
        menu.SetActive(true);
    }

    void DeactivateMenu()
    {
        menu.SetActive(false);
        // Every screen is switched off, but currentScreen is kept so ShowInterface can reopen the
        // same screen in the Menu state.
        menuScheme.DeactivateAllScreens();
    }

    public void ShowNextMenuScreen()
    {
        // No bounds check here: ShowMenuScreen keeps currentScreen unchanged unless ActivateScreen
        // accepts the new index.
        int _nextIndex = menuScheme.currentScreen + 1;
        ShowMenuScreen(_nextIndex);
    }

    public void ShowPreviousMenuScreen()
    {
        // From screen 0 this asks for -1, and currentScreen stays 0 unless ActivateScreen returns
        // true.
        int _prevIndex = menuScheme.currentScreen - 1;
        ShowMenuScreen(_prevIndex);
    }

    public void ShowMenuScreen(int screenIndex)
    {
        // The stored index moves only after activation succeeds, so a rejected index never becomes
        // the current screen.
        if (menuScheme.ActivateScreen(screenIndex))
        {
            menuScheme.currentScreen = screenIndex;
        }
    }

    public void HideMenuCurrentScreen()
    {
        HideMenuScreen(menuScheme.currentScreen);
    }

    public void HideMenuScreen(int screenIndex)
    {
        // Out-of-range indexes return silently.
        if (screenIndex < 0 || screenIndex >= menuScheme.screens.Length) return;
        menuScheme.DeactivateScreen(screenIndex);
    }

    public void SetIndexOfMenuScreen(int newIndex)
    {
        // Only moves the stored index; it shows or hides no screen.
        if (newIndex < 0 || newIndex >= menuScheme.screens.Length) return;
        menuScheme.currentScreen = newIndex;
    }

    /// <summary>
    /// The Button variants are the dialog actions and play the click first; the public versions do
    /// the same work without the click.
    /// </summary>
    void ButtonLoadGame()
    {
        buttonClickEvents.OnClickButtonEvents();
        LoadGame();
    }

    public void LoadGame()
    {
        GameManager.Instance.PlayMode();
    }

    void ButtonLoadMenu()
    {
        buttonClickEvents.OnClickButtonEvents();
        LoadMenu();
    }

    public void LoadMenu()
    {
        GameManager.Instance.MenuMode();
    }

    /// <summary>
    /// Pauses the game, then all sounds, hides the HUD and opens the pause overlay; ResumeGame
    /// undoes these steps in the same order.
    /// </summary>
    public void LoadPause()
    {
        GameManager.Instance.Pause();
        AudioManager.Instance.PauseSoundAll();
        DeactivateHUD();
        overlayPause.Open();
    }

    public void ResumeGame()
    {
        GameManager.Instance.Play();
        AudioManager.Instance.UnPauseSoundAll();
        ActivateHUD();
        overlayPause.Close();
    }

    void ButtonRestartGame()
    {
        buttonClickEvents.OnClickButtonEvents();
        RestartGame();
    }

    public void RestartGame()
    {
        GameManager.Instance.Restart();
    }

    void ButtonNextLevel()
    {
        buttonClickEvents.OnClickButtonEvents();
        NextLevel();
    }

    public void NextLevel()
    {
        GameManager.Instance.NextLevel();
    }

    /// <summary>
    /// The mode string is passed to GameManager as is.
    /// </summary>
    public void SetMode(string mode)
    {
        GameManager.Instance.CurrentMode = mode;
    }

    public void SetLevel(int level)
    {
        // Writes the level onto GameManager's currently chosen mode.
        GameManager.Instance.chosenMode.level = level;
    }

    public void SettingsButton()
    {
        buttonClickEvents.OnClickButtonEvents();
        overlaySettings.Open();
    }

    /// <summary>
    /// Only logs the title; the weapon choice itself goes through SelectItem.
    /// </summary>
    public void SetWeapon(string title)
    {
        Debug.Log(string.Format("Weapon {0} is checked", title));
    }

    void UpdateScore()
    {
        // With the format "{0}" the score's string appears unchanged.
        UpdateText(scoreText, "{0}", ShopManager.Instance.Score.ToString());
    }

    void UpdateWeapon(int newValue)
    {
        playerStatsPanel.Weapon(newValue.ToString());
    }

    void UpdateTimer(float newValue)
    {
        // The float uses default ToString formatting, so 12.5 shows as 12.5 and fractions are not
        // rounded here.
        playerStatsPanel.Timer(newValue.ToString());
    }

    void UpdateText(Text text, string format, string newText)
    {
        text.text = string.Format(format, newText);
    }

    void UpdateBotStats(int currentHealth, int maxHealth)
    {
        botHealth.UpdateStats(currentHealth, maxHealth);
    }

    /// <summary>
    /// Selects through ShopManager, then refreshes the shop panel so the new selection shows.
    /// </summary>
    public void SelectItem(string itemID)
    {
        ShopManager.Instance.Select(itemID);
        UpdateShopSelection();
    }

    public void AddScore(int amount)
    {
        // Adds money through ShopManager; the score text is not refreshed here.
        ShopManager.Instance.PurchaseMoney(amount);
    }

    public void VolumeMusic(float volume)
    {
        // The volume panel is updated separately, by the MUSIC_VOLUME_CHANGED and
        // SOUND_VOLUME_CHANGED handlers above.
        AudioManager.Instance.OnMusicVolumeChanged(volume);
    }

    public void VolumeSound(float volume)
    {
        AudioManager.Instance.OnSoundVolumeChanged(volume);
    }
}
