using System;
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
        private static AudioManager s_Instance;

        public static AudioManager Instance => s_Instance ?? (s_Instance = new AudioManager());

        private readonly Dictionary<int, AudioData> m_Data = new Dictionary<int, AudioData>();
        private readonly List<AudioActionBase> m_Actions = new List<AudioActionBase>();
        private GameObject m_Root;

        public void InitAudioManager(List<AudioData> list)
        {
            m_Data.Clear();
            foreach (AudioData data in list)
            {
                m_Data[data.id] = data;
            }
            if (m_Root == null)
            {
                m_Root = new GameObject("AudioRoot");
                UnityEngine.Object.DontDestroyOnLoad(m_Root);
                // Removed first so a second start (after the scene was cleared) does not listen twice.
                MsgDispatcher.RemoveEventListener("GlobalVolumeChange", OnVolumeChange);
                MsgDispatcher.AddEventListener("GlobalVolumeChange", OnVolumeChange);
                UpdateManager.RemoveHandle(Update);
                UpdateManager.AddHandle(Update);
            }
        }

        /// <summary>
        /// Starts the sound of audio id; an unknown id plays nothing and returns null.
        /// </summary>
        public AudioActionBase Play(int audioId, Action<int> startCall = null, Action<int> endCall = null)
        {
            if (m_Root == null || !m_Data.TryGetValue(audioId, out AudioData data))
            {
                Debug.LogWarning("No audio " + audioId);
                return null;
            }
            AudioActionBase action;
            if (data.Ptype == (int)AudioActionType.Fade || data.Ptype == (int)AudioActionType.LoopFade)
            {
                action = new AudioFadeAction(m_Root, audioId, startCall, endCall);
            }
            else
            {
                action = new AudioPlayAction(m_Root, audioId, startCall, endCall);
            }
            m_Actions.Add(action);
            _ = action.Play(data);
            return action;
        }

        public void Remove(AudioActionBase action)
        {
            m_Actions.Remove(action);
        }

        /// <summary>
        /// Stops and releases every sound; InitAudioManager starts it again.
        /// </summary>
        public void Destroy()
        {
            foreach (AudioActionBase action in m_Actions.ToArray())
            {
                action.Dispose();
            }
            m_Actions.Clear();
            MsgDispatcher.RemoveEventListener("GlobalVolumeChange", OnVolumeChange);
            UpdateManager.RemoveHandle(Update);
            GlobalUnityEngineAPI.Destroy(m_Root);
            m_Root = null;
        }

        private void Update()
        {
            foreach (AudioActionBase action in m_Actions.ToArray())
            {
                action.Update();
            }
        }

        private void OnVolumeChange(params object[] args)
        {
            foreach (AudioActionBase action in m_Actions.ToArray())
            {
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
            foreach (int id in audioIds)
            {
                AudioManager.Instance.Play(id);
            }
        }
    }
}
