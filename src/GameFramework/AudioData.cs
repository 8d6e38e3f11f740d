/*
 * Holds one sound's settings read by the fade action: clip path, start and end times, volume and
 * playback mode.
 */
using UnityEngine;

namespace GameFramework
{
    public class AudioData
    {
        public int id { get; set; }

        public int Atype { get; set; }

        public int Ptype { get; set; }

        public int StartTime { get; set; }

        public int EndTime { get; set; }

        public float Vol { get; set; }

        public VoiceType VoiceType = VoiceType.Sound;

        public string ResPath { get; set; }
    };
}
