/*
 * In-app list whose OnEnable, once Initialize has run, calls onDataNotInitialized while the shop's
 * in-app manager is not initialized and onEnabled once it is. Its UpdateSelection shows every item
 * and applies status i to the panel matching status[i].ID, so status needs at least as many
 * entries as there are items.
 */
using System;
using TORRORIX.InApp;
using UnityEngine;

namespace TORRORIX.UI
{
    public class InAppSelection : ScrollableSelection<InAppData, InAppStatus>
    {
        public Action onEnabled;
        public Action onDataNotInitialized;
        void OnEnable()
        {
            if (!this.initialized)
            {
                return;
            }
            if (ShopManager.Instance.GetInAppManager.state != ManagerState.Initialized)
            {
                if (onDataNotInitialized != null)
                    this.onDataNotInitialized();
            }
            else
            {
                if (onEnabled != null)
                    this.onEnabled();
            }
        }

        public override void UpdateSelection(InAppStatus[] status, int targetObjectOnEnable = 0)
        {
            scrollablePanel.TargetObjectOnEnable = targetObjectOnEnable;
            for (int i = 0; i < instantiatedItems.Length; i++)
            {
                instantiatedItems[i].SetActive(true);
                this.UpdateItem(status[i]);
            }
        }
    }
}
