/*
 * Holds the state of one loaded asset: its path, the AssetBundle and object it came from, and a
 * load status that Dispose resets for reuse.
 */
using UnityEngine;

namespace Engine
{
    public class AssetLoadData 
    {

        public string m_strAssetPath = string.Empty;

        public AssetBundle m_assetBundle;

        public Object m_assetObject;

        public  AssetStatus m_loadedStatus ;

        public void Dispose()
        {
            m_strAssetPath = string.Empty;
            m_assetObject = null;

            m_loadedStatus = AssetStatus.NotReady;
        }
    }

}
