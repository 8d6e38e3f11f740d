using System;
using System.Threading.Tasks;
using UnityEngine;

namespace GameFramework
{
    /// <summary>
    /// One playing sound: Play loads and starts it (OnPlay), Stop ends it (OnStop), and Dispose
    /// releases it and takes it off the AudioManager.
    /// </summary>
    public abstract class AudioActionBase
    {
        private static int s_LastGuid;

        protected GameObject s_AudioRoot;
        protected VoiceType s_VoiceType = VoiceType.Sound;
        /// <summary>Row volume (0..1); the played volume is s_Vol times the setting volume.</summary>
        protected float s_Vol = 1;
        protected AudioSource s_audioSource;

        private readonly int m_Guid;

        /// <summary>
        /// AudioManager passes no start or end call, so audioId and the calls are not kept.
        /// </summary>
        protected AudioActionBase(GameObject root, int audioId, Action<int> startCall, Action<int> endCall)
        {
            s_AudioRoot = root;
            m_Guid = ++s_LastGuid;
            OnAwake();
        }

        public async Task Play(AudioData audioConfig)
        {
            s_VoiceType = audioConfig.VoiceType;
            s_Vol = audioConfig.Vol <= 0 ? 1 : audioConfig.Vol;
            s_audioSource = await OnPlay(audioConfig);
        }

        public void Update()
        {
            OnUpdate();
        }

        public void Stop()
        {
            OnStop();
        }

        public void Dispose()
        {
            OnDispose();
            AudioManager.Instance.Remove(this);
        }

        public void SetVolume(VoiceType voiceType, float vol)
        {
            RefreshAudioVolume(voiceType, vol);
        }

        protected int GetAudioGuid()
        {
            return m_Guid;
        }

        /// <summary>
        /// The player's volume setting for this sound's voice type.
        /// </summary>
        protected float GetSettingVolume()
        {
            return s_VoiceType == VoiceType.Music ? GlobalData.MusicGameVolume : GlobalData.SoundGameVolume;
        }

        protected void OnEndCall()
        {
        }

        protected virtual void OnAwake()
        {
        }

        protected abstract void OnDispose();

        protected virtual void OnPause(bool isPause)
        {
        }

        protected abstract Task<AudioSource> OnPlay(AudioData audioConfig);

        protected abstract void OnStop();

        protected abstract void OnUpdate();

        protected virtual void RefreshAudioVolume(VoiceType voiceType, float vol)
        {
            if (voiceType == s_VoiceType && s_audioSource != null)
            {
                s_audioSource.volume = s_Vol * vol;
            }
        }
    }

    /// <summary>
    /// Plays a clip once (ends and disposes itself when the clip or EndTime is over) or in a loop.
    /// </summary>
    public class AudioPlayAction : AudioActionBase
    {
        private float m_EndTime;

        public AudioPlayAction(GameObject root)
            : base(root, 0, null, null)
        {
        }

        protected override async Task<AudioSource> OnPlay(AudioData audioConfig)
        {
            AudioClip clip = await AudioTools.LoadAudioClip(audioConfig.ResPath);
            AudioSource source = AudioTools.CreateAudioSource(s_AudioRoot, $"audio_{GetAudioGuid()}");
            source.playOnAwake = false;
            source.clip = clip;
            source.loop = audioConfig.Ptype == (int)AudioActionType.Loop;
            source.volume = s_Vol * GetSettingVolume();
            source.time = audioConfig.StartTime;
            m_EndTime = audioConfig.EndTime > 0 ? audioConfig.EndTime : clip.length;
            source.Play();
            return source;
        }

        protected override void OnUpdate()
        {
            if (!s_audioSource.loop && (!s_audioSource.isPlaying || s_audioSource.time >= m_EndTime))
            {
                Stop();
            }
        }

        protected override void OnStop()
        {
            Dispose();
        }

        protected override void OnDispose()
        {
            AudioTools.DestroyAudioSource(s_audioSource);
            s_audioSource = null;
        }
    }
}
