// Stand-in for DragonBones (UnitySlot, WorldClock, named only) and the AssetBundles manager (reads the Resources data files).
using System;
using UnityEngine;

namespace DragonBones
{
    /// <summary>Named by CombineMeshInfo only.</summary>
    public class UnitySlot
    {
    }

    /// <summary>Named by IAnimatable only.</summary>
    public class WorldClock
    {
    }
}

namespace AssetBundles
{
    /// <summary>
    /// Bundles are the folders under Resources: bundle "data/config.unity3d" + asset "X" is Resources "data/config/X".
    /// </summary>
    public static class AssetBundleManager
    {
        public static AssetBundleLoadAssetOperation LoadAssetAsync(string assetBundleName, string assetName, Type type)
        {
            return new AssetBundleLoadAssetOperation(assetBundleName.Replace(".unity3d", "") + "/" + assetName);
        }
    }

    /// <summary>
    /// Finished at once; the asset is the data file as a TextAsset (null when missing).
    /// </summary>
    public class AssetBundleLoadAssetOperation
    {
        private readonly string path;

        internal AssetBundleLoadAssetOperation(string path)
        {
            this.path = path;
        }

        public T GetAsset<T>() where T : UnityEngine.Object
        {
            return Resources.Load<TextAsset>(path) as T;
        }
    }
}
