// Stand-in for UnityEngine.Audio: a mixer that keeps its groups (by path) and its exposed
// parameters; nothing is heard. Plain, not Unity.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { }

    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
        private readonly AudioMixerGroup[] groups;

        /// <summary>Host feed: the mixer's groups by path, such as "Master/Music".</summary>
        public AudioMixer(params string[] groupPaths)
        {
            groups = groupPaths.Select(path => new AudioMixerGroup { name = path }).ToArray();
        }

        public AudioMixerGroup[] FindMatchingGroups(string subPath)
        {
            return groups.Where(g => g.name == subPath || g.name.StartsWith(subPath + "/")).ToArray();
        }

        public bool SetFloat(string name, float value) { parameters[name] = value; return true; }
        public bool GetFloat(string name, out float value) { return parameters.TryGetValue(name, out value); }
    }
}
