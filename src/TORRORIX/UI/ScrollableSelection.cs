/*
 * Generic list that builds one panel per data entry and updates panels from status records matched
 * by ID. Initialize instantiates buttonPrefab under scrollablePanel, passes entry i and
 * inspectorButton[i]'s event to the prefab's IInteractablePanel<T, U>, then sets initialized for
 * the subclasses' OnEnable handlers. UpdateSelection shows items whose ID appears in the status
 * array and hands each status to the panel with that ID through GetPanel, which finds panels by
 * IIdentificatorComponent and returns their Self.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TORRORIX.UI
{
    public abstract class ScrollableSelection<T, U> : MonoBehaviour where T : IIdentificated where U : IIdentificated
    {
        public SnapToScrollable scrollablePanel;
        public GameObject buttonPrefab;
        public InspectorButtonsEvent[] inspectorButton;

        protected GameObject[] instantiatedItems;
        protected bool initialized = false;

        public void Initialize(T[] data)
        {
            instantiatedItems = new GameObject[data.Length];
            for (int i = 0; i < instantiatedItems.Length; i++)
            {
                instantiatedItems[i] = Instantiate(this.buttonPrefab);
                instantiatedItems[i].transform.SetParent(scrollablePanel.transform, false);
                // The prefab must carry a component implementing IInteractablePanel<T, U>, and
                // inspectorButton needs at least data.Length entries.
                instantiatedItems[i].GetComponent<IInteractablePanel<T, U>>().Initialize(data[i], this.inspectorButton[i].action);
            }
            initialized = true;
        }

        /// <summary>
        /// A null status only sets the snap target; items whose ID no status carries are hidden.
        /// </summary>
        public virtual void UpdateSelection(U[] status, int targetObjectOnEnable = 0)
        {
            scrollablePanel.TargetObjectOnEnable = targetObjectOnEnable;
            if (status == null)
            {
                return;
            }
            for (int i = 0; i < instantiatedItems.Length; i++)
            {
                string id = instantiatedItems[i].GetComponent<IIdentificatorComponent>().ID;
                instantiatedItems[i].SetActive(Array.Exists(status, x => x.ID == id));
                // i only limits how many statuses are applied; each goes to the panel with its own
                // ID, so status order need not match item order.
                if (i < status.Length)
                {
                    this.UpdateItem(status[i]);
                }
            }
        }

        protected void UpdateItem(U status)
        {
            // Self is cast back to the panel interface; the panels shown return the component
            // itself.
            IInteractablePanel<T, U> panel = GetPanel(status.ID) as IInteractablePanel<T, U>;
            panel.UpdatePanel(status);
        }

        public Component GetPanel(string ID)
        {
            IIdentificatorComponent[] components = new IIdentificatorComponent[instantiatedItems.Length];
            for (int i = 0; i < instantiatedItems.Length; i++)
            {
                components[i] = instantiatedItems[i].GetComponent<IIdentificatorComponent>();
            }
            // Array.Find yields null when no ID matches, so every ID looked up must belong to an
            // item.
            return Array.Find(components, x => x.ID == ID).Self;
        }
    }
}
