using System.Threading.Tasks;
using UnityEngine;

namespace GameFramework
{
    /// <summary>
    /// Asset loading through Resources. LoadAsset returns the asset (a prefab template for GameObject);
    /// LoadPrefab and LoadModelPrefab return a new instance. A missing path gives null, or fails on instantiation.
    /// </summary>
    public static class LoadHelper
    {
        public static Task<T> LoadAsset<T>(string path) where T : Object
        {
            return Task.FromResult(Resources.Load<T>(path));
        }

        public static async Task<GameObject> LoadPrefab(string path)
        {
            return Object.Instantiate(await LoadAsset<GameObject>(path));
        }

        /// <summary>
        /// Model prefabs come from asset bundles: the instance arrives on a later frame than the one that asked for it.
        /// </summary>
        public static async Task<GameObject> LoadModelPrefab(string path)
        {
            int frame = Time.frameCount;
            await new WaitUntil(() => Time.frameCount > frame + 1);
            return await LoadPrefab(path);
        }

        public static Task<AudioClip> LoadSound(string path)
        {
            return LoadAsset<AudioClip>(path);
        }

        public static Task<Texture2D> LoadTexture2DForAtlas(string atlasName, string spriteName)
        {
            return LoadAsset<Texture2D>(atlasName + "/" + spriteName);
        }
    }
}
