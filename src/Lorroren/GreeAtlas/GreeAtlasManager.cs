using UnityEngine;

namespace Lorroren.GreeAtlas
{
    /// <summary>
    /// Stand-in for the manager of the Atlas analytics SDK, which is not part of this build: it
    /// only logs what it is given.
    /// </summary>
    public class GreeAtlasManager
    {
        public void Initialize(string appId, string appKey)
        {
            Debug.Log(string.Format("[GreeAtlasManager] Initialize appId={0}, appKey={1}", appId, appKey));
        }
    }
}
