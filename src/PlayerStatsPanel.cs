using UnityEngine;
using TORRORIX.UI;

/// <summary>
/// The HUD's weapon count and timer; each shows once the mission reports it.
/// </summary>
public class PlayerStatsPanel : MonoBehaviour
{
    public StatsNumberPanel weaponPanel;
    public StatsNumberPanel timerPanel;

    public void Reset()
    {
        weaponPanel.gameObject.SetActive(false);
        timerPanel.gameObject.SetActive(false);
    }

    public void Weapon(string text)
    {
        Show(weaponPanel, text);
    }

    public void Timer(string text)
    {
        Show(timerPanel, text);
    }

    private void Show(StatsNumberPanel panel, string text)
    {
        panel.numberStat.text = text;
        panel.gameObject.SetActive(true);
    }
}
