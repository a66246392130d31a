/*
 * Non-generic list: Initialize spawns one buttonPrefab per SelectableInfo under scrollablePanel,
 * pairs item i with actions[i], and marks the list initialized. UpdateSelection later shows only
 * items whose ID appears in a status array and applies each status to the item with that ID.
 * OnEnable raises onEnabled only once Initialize has run.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Serializable so a click event can be set per item in the Inspector.
/// </summary>
[System.Serializable]
public class InspectorButtonsEvent
{
    public Button.ButtonClickedEvent action;
}

public class SelectablePanelData
{
    public SelectableInfo[] info;
}

public class ScrollableSelection : MonoBehaviour
{
    public Action<ScrollableSelection> onEnabled;
    public SnapToScrollable scrollablePanel;
    public GameObject buttonPrefab;
    public InspectorButtonsEvent[] actions;

    protected bool initialized = false;
    public ModalSelectablePanel[] instantiatedItems;

    /// <summary>
    /// actions needs at least data.info.Length entries, and buttonPrefab must carry a
    /// ModalSelectablePanel.
    /// </summary>
    public void Initialize(SelectablePanelData data)
    {
        instantiatedItems = new ModalSelectablePanel[data.info.Length];
        for (int i = 0; i < data.info.Length; i++)
        {
            var details = new SelectableDetails();

            details.info = data.info[i];
            details.action = actions[i].action;

            GameObject instantiatedItem = Instantiate(buttonPrefab);
            instantiatedItem.transform.SetParent(scrollablePanel.transform, false);
            instantiatedItems[i] = instantiatedItem.GetComponent<ModalSelectablePanel>();
            instantiatedItems[i].Initialize(details);
        }
        initialized = true;
    }

    void OnEnable()
    {
        if (!this.initialized)
        {
            return;
        }
        if (this.onEnabled != null)
        {
            this.onEnabled(this);
        }
    }

    /// <summary>
    /// Items whose ID no status carries are hidden; the array must not be null.
    /// </summary>
    public void UpdateSelection(SelectableStatus[] selectableStatus, int targetObjectOnEnable = 0)
    {
        scrollablePanel.TargetObjectOnEnable = targetObjectOnEnable;
        for (int i = 0; i < instantiatedItems.Length; i++)
        {
            string id = instantiatedItems[i].ID;
            instantiatedItems[i].gameObject.SetActive(Array.Exists(selectableStatus, x => x.ID == id));
            // i only caps how many statuses are applied; each is routed by its own ID, so every
            // status ID must match an item, as UpdateItem uses GetPanel's result unchecked.
            if (i < selectableStatus.Length)
            {
                this.UpdateItem(selectableStatus[i]);
            }
        }
    }

    protected void UpdateItem(SelectableStatus status)
    {
        ModalSelectablePanel panel = GetPanel(status.ID);
        panel.UpdatePanel(status);
    }

    public ModalSelectablePanel GetPanel(string ID)
    {
        // Returns the first item with that ID, or null when none matches.
        return Array.Find(instantiatedItems, x => x.ID == ID);
    }
}
