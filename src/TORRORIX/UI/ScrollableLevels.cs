/*
 * Level list that raises onEnabled with itself each time it is enabled after Initialize has run;
 * building and updating come from the generic ScrollableSelection.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TORRORIX.UI
{
    public class ScrollableLevels : ScrollableSelection<LevelUIData, LevelUIStatus>
    {
        public Action<ScrollableLevels> onEnabled;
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
    }
}
