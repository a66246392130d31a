/*
 * Keeps game-wide progress and flow: lock state for every mode and its levels, the current mode
 * and level selection, and a first-run flag. Initialize builds the progress from two Resources
 * assets, and saved data can later replace it through UpdateData and UpdateAppData. PlayMode,
 * Restart, NextLevel and MenuMode switch between the Game and Menu scenes and set Time.timeScale,
 * and tutorial events pause and resume time. The selection is held twice, as a mode ID in
 * chosenMode and as its array index in indMode. Level navigation reads indMode, while the UI
 * lookups search by chosenMode.mode.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

// Serializable data for saving
[System.Serializable]
public class ModeStatus
{
    /// <summary>
    /// mode holds the ID of an entry in gameProgress, and level is a zero-based index into that
    /// mode's levels array.
    /// </summary>
    public string mode;
    public int level;
}

public class GameManager : Singleton<GameManager>
{
    #region Properties
    /// <summary>
    /// Holds one entry per mode, in the order of the content's storyInfo, and each entry carries
    /// its own lock flag and its levels.
    /// </summary>
    public ModeData[] gameProgress;

    public ModeStatus chosenMode;
    public ModeStatus nextMode;

    /// <summary>
    /// Index into gameProgress that MoveNextLevel, FindNextLevel and FindNextMode read instead of
    /// looking up chosenMode.mode, so it has to point at the same mode.
    /// </summary>
    public int indMode;

    /// <summary>
    /// Set to 1 by Initialize, set to 0 by FirstRunEnded, and overwritten with whatever
    /// UpdateAppData receives.
    /// </summary>
    private int firstRun;
    #endregion

    #region Inspector Variables
    [SerializeField] private int targetFrameRate = 30;
    #endregion

    #region Fields
    private GameState _state;
    #endregion

    #region Accessors
    public GameState State
    {
        get
        {
            return _state;
        }
        // Menu pauses time here just as Pause does. PlayMode, PauseMode and MenuMode write _state
        // directly and skip this setter, so MenuMode leaves time running.
        private set
        {
            _state = value;
            switch (_state)
            {
                case GameState.Play:
                    Play();
                    break;

                case GameState.Pause:
                    Pause();
                    break;

                case GameState.Menu:
                    Pause();
                    break;

                default:
                    break;
            }
        }
    }
    public string CurrentMode
    {   
        get
        {
            return chosenMode.mode;
        }

        set
        {
            // ModeIndex returns -1 for an unknown ID, which then leaves indMode at -1.
            chosenMode.mode = value;
            indMode = ModeIndex(chosenMode.mode);
        }
    }

    public TORRORIX.UI.LevelUIStatus[] GetLevelsInfo
    {
        get
        {
            // chosenMode.mode must match an ID in gameProgress, because otherwise Find returns
            // null and reading levels throws.
            var levels = System.Array.Find(gameProgress, x => x.ID == chosenMode.mode).levels;

            var levelsInfo = new TORRORIX.UI.LevelUIStatus[levels.Length];

            for (int i = 0; i < levelsInfo.Length; i++)
            {
                levelsInfo[i] = new TORRORIX.UI.LevelUIStatus();
                levelsInfo[i].ID = levels[i].ID;
                levelsInfo[i].locked = levels[i].locked;
            }

            return levelsInfo;
        }
    }

    public int GetMaxLevel
    {
        get
        {
            var levels = System.Array.Find(gameProgress, x => x.ID == chosenMode.mode).levels;
            // The first locked level marks the limit. For example, lock flags [false, false, true]
            // give 2, and if no level is locked the result is levels.Length.
            int levelInd = System.Array.FindIndex(levels, x => x.locked);
            levelInd = levelInd == -1 ? levels.Length : levelInd;

            return levelInd;
        }
    }

    public TORRORIX.UI.StoryUIStatus[] GetModesInfo
    {
        get
        {
            var modesInfo = new TORRORIX.UI.StoryUIStatus[gameProgress.Length];

            for (int i = 0; i < modesInfo.Length; i++)
            {
                modesInfo[i] = new TORRORIX.UI.StoryUIStatus();
                modesInfo[i].ID = gameProgress[i].ID;
                modesInfo[i].locked = gameProgress[i].locked;
            }

            return modesInfo;
        }
    }

    public int FirstRun
    {
        get { return firstRun; }
    }

    private ModeData Levels
    {
        get
        {
            return System.Array.Find(gameProgress, x => x.ID == chosenMode.mode);
        }
    }
    #endregion

    #region Methods
    private void OnDestroy()
    {
        RemoveListeners();
    }

    public override void Reset()
    {
        
    }

    protected override void Initialize()
    {
        Application.targetFrameRate = targetFrameRate;

        firstRun = 1;
        indMode = 1;
        // Every level starts locked, and level IDs come from content.levelInfo by position, so all
        // modes share the same level IDs. The initial user data must have at least as many modes
        // as storyInfo, and each mode at least as many entries as its level count.
        chosenMode.mode = "2";
        chosenMode.level = 0;

        _state = GameState.Menu;

        var content = Resources.Load("Content/Content") as Content;
        var gameInit = Resources.Load("Content/Initial User Data") as InitialUserData;

        gameProgress = new ModeData[content.storyInfo.Length];

        for (int i = 0; i < gameProgress.Length; i++)
        {
            gameProgress[i] = new ModeData();
            gameProgress[i].ID = content.storyInfo[i].ID;
            gameProgress[i].locked = gameInit.gameProgress[i].locked;
            gameProgress[i].levels = new LevelData[gameInit.gameProgress[i].levels.Length];

            for (int j = 0; j < gameProgress[i].levels.Length; j++)
            {
                gameProgress[i].levels[j] = new LevelData();
                gameProgress[i].levels[j].ID = content.levelInfo[j].ID;
                gameProgress[i].levels[j].locked = true;
            }
        }

        AddListeners();
    }

    private void AddListeners()
    {
        Messenger.AddListener(Events.TUTORIAL_ENTERED, OnTutorialEntered);
        Messenger.AddListener(Events.TUTORIAL_COMPLETED, OnTutorialCompleted);
    }

    private void RemoveListeners()
    {
        Messenger.RemoveListener(Events.TUTORIAL_ENTERED, OnTutorialEntered);
        Messenger.RemoveListener(Events.TUTORIAL_COMPLETED, OnTutorialCompleted);
    }
    /// <summary>
    /// Time stops while the tutorial is shown and resumes when it completes.
    /// </summary>
    private void OnTutorialEntered() { Pause(); }
    private void OnTutorialCompleted() { Play(); }

    public void Play()
    {
        Time.timeScale = 1f;
    }

    public void Pause()
    {
        // A timeScale of 0 also holds coroutines that wait on WaitForSeconds, since those count
        // scaled time.
        Time.timeScale = 0f;
    }

    public void LoadScene(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }

    public void Restart()
    {
        PlayMode();
    }

    public void NextLevel()
    {
        MoveNextLevel();
        // When MoveNextLevel returns false the selection stays the same, so the Game scene reloads
        // the current level.
        PlayMode();
    }

    public void PlayMode()
    {
        _state = GameState.Play;
        Play();
        LoadScene("Game");
    }

    public void PauseMode()
    {
        _state = GameState.Pause;
        Pause();
    }

    public void MenuMode()
    {
        _state = GameState.Menu;
        // Time is restored to normal speed before the menu loads, and the GUI is told to open on
        // the Story screen.
        Play();
        GUIManager.Instance.SetIndexOfMenuScreen((int)MenuElement.Story);
        LoadScene("Menu");
    }

    public void UpdateData(ModeData[] gameProgress, int selectedMode)
    {
        // Keeps the array that was passed in and sets indMode without changing chosenMode.mode.
        this.gameProgress = gameProgress;
        indMode = selectedMode;
    }

    public void UpdateAppData(int firstRun)
    {
        this.firstRun = firstRun;
    }

    public void FirstRunEnded()
    {
        firstRun = 0;
    }

    /// <summary>
    /// Unlocks the level that follows the current one, together with the mode that holds it. It
    /// returns false only at the last level of the last mode.
    /// </summary>
    public bool UnlockNextLevel()
    {
        var nextLevel = FindNextLevel();

        if (nextLevel == null)
            return false;

        FindNextMode().locked = false;
        nextLevel.locked = false;

        return true;
    }

    public bool MoveNextLevel()
    {
        // For example, with 5 levels per mode, mode 0 at level 4 gives levelInd 5, which moves to
        // mode 1 at level 0. At the last level of the last mode it returns false and changes
        // nothing.
        int levelInd = chosenMode.level + 1;
        int modeInd = indMode;

        if (levelInd >= gameProgress[indMode].levels.Length)
        {
            if (++modeInd >= gameProgress.Length)
            {
                return false;
            }

            levelInd = 0;
        }

        indMode = modeInd;
        chosenMode.mode = gameProgress[indMode].ID;
        chosenMode.level = levelInd;

        return true;
    }

    /// <summary>
    /// Walks the same way as MoveNextLevel but changes no state.
    /// </summary>
    public LevelData FindNextLevel()
    {
        int levelInd = chosenMode.level + 1;
        int modeInd = indMode;

        if (levelInd >= gameProgress[indMode].levels.Length)
        {
            if (++modeInd >= gameProgress.Length)
                return null;

            levelInd = 0;
        }

        return gameProgress[modeInd].levels[levelInd];
    }

    /// <summary>
    /// Returns the current mode when the next level lies inside it, the following mode when it
    /// doesn't, and null past the last mode.
    /// </summary>
    public ModeData FindNextMode()
    {
        int levelInd = chosenMode.level + 1;
        int modeInd = indMode;

        if (levelInd >= gameProgress[indMode].levels.Length)
        {
            if (++modeInd >= gameProgress.Length)
                return null;
        }

        return gameProgress[modeInd];
    }

    private LevelData LevelInfo(ModeStatus selectedMode)
    {
        int modeInd = ModeIndex(selectedMode.mode);

        return gameProgress[modeInd].levels[selectedMode.level];
    }

    /// <summary>
    /// Returns -1 when no mode has this ID.
    /// </summary>
    private int ModeIndex(string modeName)
    {
        return System.Array.FindIndex(gameProgress, x => x.ID == modeName);
    }

    private ModeData ModeInfo(string modeName)
    {
        return System.Array.Find(gameProgress, x => x.ID == modeName);
    }
    #endregion
}
