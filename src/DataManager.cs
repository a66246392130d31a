/*
 * Persists game state in two stores. Volumes and a first-run value go to PlayerPrefs, while game
 * progress, current mode, shop items, score and an advertisement flag go to a binary dictionary
 * file under the persistent data path. Initialize loads the prefs and then the file, handing the
 * values to GameManager, AudioManager, AdsManager and ShopManager. If the file cannot be loaded,
 * defaults taken from userData are applied and written at once. Both stores are saved together
 * when the app is paused or quits.
 */
using UnityEngine;
using System.Collections.Generic;

public class DataManager : Singleton<DataManager>
{
    public InitialUserData userData;

    string fileNameForSavings = "Data.dat";

    public override void Reset()
    {
    }

    protected override void Initialize()
    {
        LoadPlayerPrefs();
        LoadPlayerSavings();
    }

    #region Auto saving logic

    public void AutoSave()
    {
        SavePlayerData();
        SavePlayerPrefs();
    }

    void ExitEvents()
    {
        AutoSave();
    }

    #endregion

    #region Playerpref logic

    /// <summary>
    /// Loads the player preferences.
    /// </summary>
    void LoadPlayerPrefs()
    {
        // The FirstRun key serves as the marker that prefs were saved before. Without it nothing
        // is loaded here, and no manager is updated.
        if (PlayerPrefs.HasKey("FirstRun"))
        {
            GameManager.Instance.UpdateAppData(PlayerPrefs.GetInt("FirstRun"));

            float volumeSound = PlayerPrefs.GetFloat("Volume Sound");
            float volumeMusic = PlayerPrefs.GetFloat("Volume Music");
            AudioManager.Instance.UpdateData(volumeMusic, volumeSound);

            // Only the key's presence matters, not its value, and it is checked only when FirstRun
            // exists.
            if (PlayerPrefs.HasKey("Remove Advertisement"))
            {
                AdsManager.Instance.RemoveAds();
            }
        }
    }

    /// <summary>
    /// Saves the player preferences.
    /// </summary>
    void SavePlayerPrefs()
    {
        PlayerPrefs.SetInt("FirstRun", GameManager.Instance.FirstRun);
        PlayerPrefs.SetFloat("Volume Sound", AudioManager.Instance.VolumeSound);
        PlayerPrefs.SetFloat("Volume Music", AudioManager.Instance.VolumeMusic);

        PlayerPrefs.Save();
    }

    #endregion

    #region Savings logic

    void LoadPlayerSavings()
    {
        try
        {
            Dictionary<string, object> dictData;

            string filePath = System.IO.Path.Combine(Application.persistentDataPath, fileNameForSavings);

            // The keys and casts here must match what SavePlayerData writes. A missing key, a
            // wrong type or an unreadable file throws and falls through to the catch.
            dictData = DataSerializer.ReadBinaryFile<Dictionary<string, object>>(filePath);

            GameManager.Instance.UpdateData((ModeData[])dictData["Game Progress"], (int)dictData["Current Mode"]);
            ShopManager.Instance.UpdateData((SavePurchasableItem[])dictData["Weapon Info"], (int)dictData["Score"]);
            AdsManager.Instance.UpdateData((bool)dictData["Advertisement Play"]);
        }
        catch (System.Exception)
        {
            // An existing file that could not be read is kept beside the defaults, not written over.
            string filePath = System.IO.Path.Combine(Application.persistentDataPath, fileNameForSavings);
            if (System.IO.File.Exists(filePath))
                System.IO.File.Copy(filePath, filePath + ".bak", true);

            // Calls made before the throw may already have applied part of the file; the defaults
            // then replace those game and shop values.
            CreateInitialPlayerData();
            SavePlayerData();
        }
    }


    void SavePlayerData()
    {
        Dictionary<string, object> dictData = new Dictionary<string, object>();
        dictData.Add("Game Progress", GameManager.Instance.gameProgress);
        dictData.Add("Current Mode", GameManager.Instance.indMode);
        dictData.Add("Weapon Info", ShopManager.Instance.ItemsData);
        dictData.Add("Score", ShopManager.Instance.Score);
        dictData.Add("Advertisement Play", AdsManager.Instance.advertisementOn);
   
        string filePath = System.IO.Path.Combine(Application.persistentDataPath, fileNameForSavings);

        DataSerializer.WriteBinaryFile(dictData, filePath);
    }

    void CreateInitialPlayerData()
    {
        int currentMode = 1;
        ModeData[] gameProgress = new ModeData[userData.gameProgress.Length];
        for (int i = 0; i < gameProgress.Length; i++) {
            // Each entry is replaced by its Clone() result instead of sharing the userData object.
            gameProgress[i] = userData.gameProgress[i].Clone();
        }

        SavePurchasableItem[] weaponInfo = new SavePurchasableItem[userData.weaponInfo.Length];
        for (int i = 0; i < weaponInfo.Length; i++) {
            weaponInfo[i] = userData.weaponInfo[i].Clone();
        }

        // Only game progress and shop data are set here. AdsManager keeps its current flag, which
        // SavePlayerData then writes.
        int score = userData.score;

        GameManager.Instance.UpdateData(gameProgress, currentMode);
        ShopManager.Instance.UpdateData(weaponInfo, score);
    }

    #endregion

    #region Easy data delete

    [ContextMenu("Clear Prefs")]
    public void ClearPlayerPrefs()
    {
        PlayerPrefs.DeleteAll();
    }

    [ContextMenu("Delete Player Data File")]
    public void DeletePlayerDataFile()
    {
        string filePath = System.IO.Path.Combine(Application.persistentDataPath, fileNameForSavings);
        // File.Delete does not throw when the file does not exist. The PlayerPrefs keys are left
        // untouched.
        System.IO.File.Delete(filePath);
    }

    [ContextMenu("Clear Savings&Prefs")]
    public void ClearAllSavings()
    {
        ClearPlayerPrefs();
        DeletePlayerDataFile();
    }

    #endregion

    #region
    /// <summary>
    /// Saving on pause matters on mobile, where a paused app may be closed without
    /// OnApplicationQuit being called.
    /// </summary>
    void OnApplicationPause(bool state)
    {
        if (state)
        {
            ExitEvents();
        }
    }

    void OnApplicationQuit()
    {
        ExitEvents();
    }

    #endregion
}
