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
            string folder = assetBundleName.EndsWith(".unity3d") ? assetBundleName.Substring(0, assetBundleName.Length - ".unity3d".Length) : assetBundleName;
            return new AssetBundleLoadAssetOperation(folder + "/" + assetName);
        }
    }

    /// <summary>
    /// Finished at once; the asset is the data file as a TextAsset (null when missing).
    /// </summary>
    public class AssetBundleLoadAssetOperation
    {
        private readonly string path;

        public AssetBundleLoadAssetOperation(string path)
        {
            this.path = path;
        }

        public T GetAsset<T>() where T : UnityEngine.Object
        {
            return Resources.Load<TextAsset>(path) as T;
        }
    }
}
