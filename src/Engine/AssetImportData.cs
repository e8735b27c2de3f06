/*
 * Data holders describing an asset import: a version string, encrypt and compress flags, and
 * per-asset name, path, extension and code entries.
 */
namespace Engine
{
    public class AssetImportData
    {
        public string m_assetsVersion = string.Empty;

        public bool m_bEncrypt;

        public bool m_bCompress;

        public AssetBaseData[] m_assetBaseData;

    }

    public class AssetBaseData
    {
        public string m_strAssetName;

        public string m_strAssetPath;

        public string m_assetExtension;

        public string m_strCode = string.Empty;

    }

}
