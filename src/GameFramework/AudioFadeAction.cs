/*
 * Plays one sound with a one-second volume fade in and fade out, driven by a countdown timer from
 * the time module. OnPlay loads the clip, starts it silent at the configured start time and fades
 * it up. OnUpdate calls Stop once playback nears the end time or the clip's end. OnStop then fades
 * down, runs the end callback and disposes. m_FadeTimeId holds the single active fade timer.
 */
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace GameFramework
{
    public class AudioFadeAction : AudioActionBase
    {
        /// <summary>
        /// Volume a fade rises to or falls from; both timer callbacks read it live, so changing it
        /// alters a running fade.
        /// </summary>
        private float m_MaxVolume;
        private float m_ClipLenght;
        /// <summary>
        /// True from the start of a fade-out until its end callback, which keeps OnUpdate from
        /// calling Stop again.
        /// </summary>
        private bool m_IsFadeEnding;

        /// <summary>
        /// Fade length in milliseconds; OnUpdate divides by 1000 to compare it with AudioSource
        /// time in seconds.
        /// </summary>
        private int m_FadeTime = 1000;
        private float m_StartTime;
        private float m_EndTime;
        private int m_FadeTimeId;

        public AudioFadeAction(GameObject root, int audioId, Action<int> startCall, Action<int> endCall)
            : base(root, audioId, startCall, endCall)
        {
        }

        protected override void OnAwake()
        {
        }

        protected override void OnDispose()
        {
            // Cancel any pending fade so its callbacks cannot act on the source after it is
            // destroyed.
            if (m_FadeTimeId != 0)
            {
                GameFrameEntry.GetModule<TimeModule>().RemoveTime(m_FadeTimeId);
            }
            AudioTools.DestroyAudioSource(s_audioSource);
            s_audioSource = null;
        }

        protected override void OnPause(bool isPause)
        {
        }

        protected override async Task<AudioSource> OnPlay(AudioData audioConfig)
        {
            if (audioConfig != null)
            {
                var resPath = audioConfig.ResPath;
                int start_time = audioConfig.StartTime;
                int end_time = audioConfig.EndTime;
                AudioMode atype = (AudioMode)audioConfig.Atype;
                // A volume of zero or below means full volume.
                float vol = (audioConfig.Vol <= 0) ? 1 : audioConfig.Vol;
                float audioSystemVolume = GetSettingVolume();

                string audioUuid = $"fade_{GetAudioGuid()}";

                m_StartTime = start_time;
                m_EndTime = end_time;
                // The target is the sound's volume scaled by the setting volume, e.g. 0.5 × 0.8
                // gives 0.4.
                m_MaxVolume = vol * audioSystemVolume;
                var clip = await AudioTools.LoadAudioClip(resPath);
                if (clip != null)
                {
                    AudioSource audioSource = AudioTools.CreateAudioSource(s_AudioRoot, audioUuid);
                    audioSource.playOnAwake = false;
                    audioSource.spatialBlend = atype == AudioMode.A2D ? 0 : 1;
                    if (atype == AudioMode.A3D)
                    {
                        audioSource.dopplerLevel = 0;
                    }
                    audioSource.clip = clip;
                    // Starts silent so the fade-in ramps up from zero.
                    audioSource.volume = 0;
                    audioSource.time = start_time;
                    audioSource.loop = false;
                    audioSource.Play();

                    m_ClipLenght = clip.length;
                    this.OnFade(audioSource, true);
                    m_IsFadeEnding = false;
                    return audioSource;
                }
            }
            else
            {
                // Without a config nothing is played; the action is stopped and null is returned.
                this.Stop();
            }

            return null;
        }

        protected override void OnStop()
        {
            // The first Stop starts a fade-out; a Stop while that fade is running disposes at
            // once.
            if (!m_IsFadeEnding)
            {
                Action onFadeOutEnd = () =>
                {
                    if (s_audioSource != null)
                    {
                        s_audioSource.Stop();
                    }
                    this.OnEndCall();
                    this.Dispose();
                    m_IsFadeEnding = false;
                };
                m_IsFadeEnding = true;
                if (s_audioSource != null)
                {
                    // The source's volume already carries the setting volume.
                    m_MaxVolume = s_audioSource.volume;
                }
                this.OnFade(s_audioSource, false, onFadeOutEnd);
            }
            else
            {
                this.Dispose();
            }
        }

        protected override void RefreshAudioVolume(VoiceType voiceType, float vol)
        {
            // Only a change for this action's voice type retargets the fade.
            if (s_VoiceType == voiceType)
            {
                m_MaxVolume = vol * s_Vol;
            }
            base.RefreshAudioVolume(voiceType, vol);
        }

        private void OnFade(AudioSource audio, bool isHigh, Action onFadeEnd = null)
        {
            if (audio != null)
            {
                TimeModule.CompleteHandler compleHandle = (id) =>
                {
                    GameFrameEntry.GetModule<TimeModule>().RemoveTime(id);

                    // Unity's overloaded null check also catches a destroyed source.
                    if (audio == null)
                    {
                        return;
                    }

                    // On completion the volume is set exactly to the fade's end value, and a
                    // fade-out then runs its callback.
                    if (isHigh)
                    {
                        audio.volume = m_MaxVolume;
                    }
                    else
                    {
                        audio.volume = 0;
                        if (onFadeEnd != null)
                        {
                            onFadeEnd();
                        }
                    }
                };

                TimeModule.EveryHandle everyHandle = (id, time) =>
                {
                    if (audio == null)
                    {
                        return;
                    }

                    float volume = 0;
                    if (isHigh)
                    {
                        // With m_FadeTime 1000 and time 250, fade-in gives 0.75 of m_MaxVolume and
                        // fade-out gives 0.25; at time 0 fade-in is full and fade-out silent.
                        volume = m_MaxVolume * ((float)(m_FadeTime - time) / m_FadeTime);
                    }
                    else
                    {
                        volume = m_MaxVolume * ((float)time / m_FadeTime);
                    }
                    audio.volume = volume;
                };

                // Only one fade runs at a time, so a fade-out replaces an unfinished fade-in.
                if (m_FadeTimeId != 0)
                {
                    GameFrameEntry.GetModule<TimeModule>().RemoveTime(m_FadeTimeId);
                }
                m_FadeTimeId = GameFrameEntry.GetModule<TimeModule>().SetCountDownByMillisecond(m_FadeTime, compleHandle, everyHandle);
            }
        }

        protected override void OnUpdate()
        {
            if (s_audioSource != null)
            {
                // With no end time, the fade-out starts one fade length before the clip's end,
                // e.g. at 9.0 s of a 10 s clip, so it finishes as the clip does.
                if (m_EndTime <= 0)
                {
                    bool isPlaing = s_audioSource.isPlaying;
                    float curTime = s_audioSource.time;
                    float leftTime = m_ClipLenght - (m_FadeTime / 1000.0f);
                    if (isPlaing && curTime >= leftTime && !m_IsFadeEnding)
                    {
                        this.Stop();
                    }
                }
                else
                {
                    float curTime = s_audioSource.time;
                    // With an end time of, say, 20, the fade-out starts at 19.0 s of playback.
                    if (curTime >= m_EndTime - (m_FadeTime / 1000.0f) && !m_IsFadeEnding)
                    {
                        this.Stop();
                    }
                }
            }
        }
    }
}
