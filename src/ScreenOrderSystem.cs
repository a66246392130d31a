/*
 * Shows one screen at a time from an array of screens, each a set of GameObjects toggled together.
 * ActivateScreen hides every screen before showing the chosen one.
 */
using UnityEngine;

[System.Serializable]
public class ScreenUI
{
    public GameObject[] elements;

    public void Activate()
    {
        Enable(true);
    }

    public void Deactivate()
    {
        Enable(false);
    }

    void Enable(bool active)
    {
        for (int i = 0; i < elements.Length; i++)
        {
            elements[i].SetActive(active);
        }
    }
}

[System.Serializable]
public class ScreenOrderSystem
{
    /// <summary>
    /// The methods here never set this field.
    /// </summary>
    public int currentScreen;
    public ScreenUI[] screens;

    public bool ActivateScreen(int screenIndex)
    {
        // An out-of-range index changes nothing and returns false.
        if (screenIndex >= screens.Length || screenIndex < 0)
        {
            return false;
        }

        DeactivateAllScreens();
        // The chosen screen is activated last, so any elements it shares with other screens end up
        // active.
        screens[screenIndex].Activate();
        return true;
    }

    public bool DeactivateScreen(int screenIndex)
    {
        if (screenIndex >= screens.Length || screenIndex < 0)
        {
            return false;
        }
        screens[screenIndex].Deactivate();
        return true;
    }

    public void DeactivateAllScreens()
    {
        for (int i = 0; i < screens.Length; i++)
            DeactivateScreen(i);
    }
}
