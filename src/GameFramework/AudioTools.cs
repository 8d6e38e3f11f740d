/*
 * Static helpers for audio actions: build an AudioSource on a new GameObject made from a root and
 * a name, destroy a source together with its GameObject, and load clips asynchronously.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

namespace GameFramework
{
    public static class AudioTools
    {
        public static int RandomId(int min, int max, List<int> arise_lst)
        {
            return Utils.RandomId(min, max, arise_lst);
        }

        public static AudioSource CreateAudioSource(GameObject root, string name)
        {
            if (root != null)
            {
                return Utils.NewGameObject(root, name).AddComponent<AudioSource>();
            }
            // A null root yields null, so callers get no source.
            return null;
        }

        public static void DestroyAudioSource(AudioSource audioSource)
        {
            if (audioSource != null)
            {
                // Removes the whole host object, not only the component.
                GlobalUnityEngineAPI.Destroy(audioSource.gameObject);
            }
        }

        public static async Task<AudioClip> LoadAudioClip(string resPath)
        {
            return await LoadHelper.LoadSound(resPath);
        }
    }
}
