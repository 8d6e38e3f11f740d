/*
 * Keeps the audio table keyed by id and a list of playing sounds, and must be initialised by
 * InitAudioManager before Play, since that fills the table and makes the root object every sound
 * source is created under. Play picks an action type from the row's Ptype, adds it to the list and
 * starts it without waiting for the clip to load. The frame update and the volume message reach
 * every action in the list. Actions take themselves out of the list through Remove when disposed,
 * which is why every loop walks a copy.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameFramework
{
    /// <summary>
    /// Holds the audio table and the playing sounds (under one root object), updates them every
    /// frame and applies "GlobalVolumeChange"(VoiceType, float) to them.
    /// </summary>
    public class AudioManager
    {
        public static AudioManager Instance { get; } = new AudioManager();

        private readonly Dictionary<int, AudioData> m_Data = new Dictionary<int, AudioData>();
        private readonly List<AudioActionBase> m_Actions = new List<AudioActionBase>();
        private GameObject m_Root;

        public void InitAudioManager(List<AudioData> list)
        {
            foreach (AudioData data in list)
            {
                // A repeated id keeps the row read last.
                m_Data[data.id] = data;
            }
            m_Root = new GameObject("AudioRoot");
            // The root and its sources survive scene loads until Destroy removes them.
            UnityEngine.Object.DontDestroyOnLoad(m_Root);
            MsgDispatcher.AddEventListener("GlobalVolumeChange", OnVolumeChange);
            UpdateManager.AddHandle(Update);
        }

        public void Play(int audioId)
        {
            // An id missing from the table throws here, before any action is made.
            AudioData data = m_Data[audioId];
            AudioActionBase action;
            if (data.Ptype == (int)AudioActionType.Fade || data.Ptype == (int)AudioActionType.LoopFade)
            {
                action = new AudioFadeAction(m_Root, audioId, null, null);
            }
            else
            {
                action = new AudioPlayAction(m_Root);
            }
            m_Actions.Add(action);
            // The task is discarded, so the action is already listed while its clip is still
            // loading.
            _ = action.Play(data);
        }

        public void Remove(AudioActionBase action)
        {
            m_Actions.Remove(action);
        }

        /// <summary>
        /// Stops and releases every sound.
        /// </summary>
        public void Destroy()
        {
            // Dispose calls Remove, which edits m_Actions, so the loop walks a copy.
            foreach (AudioActionBase action in m_Actions.ToArray())
            {
                action.Dispose();
            }
            UpdateManager.RemoveHandle(Update);
            GlobalUnityEngineAPI.Destroy(m_Root);
            m_Root = null;
        }

        private void Update()
        {
            // A copy again, since a one-shot sound that has finished disposes itself during its
            // Update.
            foreach (AudioActionBase action in m_Actions.ToArray())
            {
                action.Update();
            }
        }

        private void OnVolumeChange(params object[] args)
        {
            foreach (AudioActionBase action in m_Actions.ToArray())
            {
                // The message carries the voice type first and the setting volume second; each
                // action changes its volume only if the type matches its own.
                action.SetVolume((VoiceType)args[0], (float)args[1]);
            }
        }
    }

    /// <summary>
    /// Plays UI sounds by audio id; every composite type starts all the given ids at once.
    /// </summary>
    public class UIAudioManager
    {
        public static UIAudioManager Instance { get; } = new UIAudioManager();

        public void Play(AudioCompositeType type, params int[] audioIds)
        {
            // The composite type is not read; each id is played at once through AudioManager.
            foreach (int id in audioIds)
            {
                AudioManager.Instance.Play(id);
            }
        }
    }
}
