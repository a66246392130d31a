/*
 * A scrollable story list that passes itself to onEnabled on each enable once the base class has
 * finished initializing.
 */
using System;

namespace TORRORIX.UI
{
public class StorySelection : ScrollableSelection<StoryUIData,StoryUIStatus>
    {
		public Action<StorySelection> onEnabled;

        private void OnEnable()
        {
                if (!initialized)
                    return;

                onEnabled?.Invoke(this);
        }
    }
}
