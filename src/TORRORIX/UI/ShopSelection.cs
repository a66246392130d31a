/*
 * Shop list that raises onEnabled each time it is enabled after Initialize. Its UpdateSelection
 * applies status i to the panel with that status's ID for every item, hiding none, so status needs
 * at least as many entries as there are items.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TORRORIX.UI
{
    public class ShopSelection : ScrollableSelection<ShopUIData, ShopUIStatus>
    {
        public Action onEnabled;

        void OnEnable()
        {

            if (!this.initialized)
            {
                return;
            }
            if (this.onEnabled != null)
            {
                this.onEnabled();
            }
        }
        public override void UpdateSelection(ShopUIStatus[] status, int targetObjectOnEnable = 0)
        {
            scrollablePanel.TargetObjectOnEnable = targetObjectOnEnable;
            for (int i = 0; i < instantiatedItems.Length; i++)
            {
                UpdateItem(status[i]);
                // this.gameObject is the list itself, so each pass activates the list rather than
                // an item.
                this.gameObject.SetActive(true);
            }
        }
    }
}
