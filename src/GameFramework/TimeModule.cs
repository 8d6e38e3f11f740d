using System;
using System.Collections.Generic;

namespace GameFramework
{
    /// <summary>
    /// Timers driven by the module update with game time. Ids start at 1, so 0 is never a timer.
    /// </summary>
    public class TimeModule : GameModuleBase
    {
        public delegate void CompleteHandler(int id);

        /// <summary>
        /// time = milliseconds left.
        /// </summary>
        public delegate void EveryHandle(int id, int time);

        private sealed class Timer
        {
            public int Id;
            public float Time;
            public bool Loop;
            public double Elapsed;
            public int Seconds;
            public Action Complete;
            public Action<float> Update;
            public Action EverySecond;
            public CompleteHandler CountComplete;
            public EveryHandle CountEvery;
        }

        private readonly Dictionary<int, Timer> m_Timers = new Dictionary<int, Timer>();
        private readonly List<Timer> m_Order = new List<Timer>();
        private int m_NextId = 1;

        /// <summary>
        /// Each frame: update(seconds elapsed in the current run), then everySecond once per whole
        /// second passed, then complete when time is reached. A loop timer then starts over.
        /// </summary>
        public int AddUnityTimer(float time, bool isLoop, Action complete, Action<float> update, Action everySecond)
        {
            return Add(new Timer { Time = time, Loop = isLoop, Complete = complete, Update = update, EverySecond = everySecond });
        }

        public void RemoveUnityTimer(int id)
        {
            m_Timers.Remove(id);
        }

        /// <summary>
        /// Every frame calls every(id, milliseconds left), and complete(id) once the time is up.
        /// </summary>
        public int SetCountDownByMillisecond(int millisecond, CompleteHandler complete, EveryHandle every)
        {
            return Add(new Timer { Time = millisecond / 1000f, CountComplete = complete, CountEvery = every });
        }

        public void RemoveTime(int id)
        {
            m_Timers.Remove(id);
        }

        /// <summary>
        /// The real clock in Unix seconds, so time away from the game counts.
        /// </summary>
        public int GetNowTimeInt()
        {
            return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        public override void Update(float elapseSeconds, float realElapseSeconds)
        {
            foreach (Timer timer in m_Order.ToArray())
            {
                if (IsLive(timer))
                {
                    Tick(timer, elapseSeconds);
                }
            }
            m_Order.RemoveAll(t => !IsLive(t));
        }

        private int Add(Timer timer)
        {
            timer.Id = m_NextId++;
            m_Timers.Add(timer.Id, timer);
            m_Order.Add(timer);
            return timer.Id;
        }

        private bool IsLive(Timer timer)
        {
            Timer live;
            return m_Timers.TryGetValue(timer.Id, out live) && live == timer;
        }

        private void Tick(Timer timer, float elapseSeconds)
        {
            timer.Elapsed += elapseSeconds;
            if (timer.CountEvery != null || timer.CountComplete != null)
            {
                int left = Math.Max(0, (int)Math.Ceiling((timer.Time - timer.Elapsed) * 1000));
                timer.CountEvery?.Invoke(timer.Id, left);
                if (left <= 0 && IsLive(timer))
                {
                    m_Timers.Remove(timer.Id);
                    timer.CountComplete?.Invoke(timer.Id);
                }
                return;
            }
            while (IsLive(timer))
            {
                timer.Update?.Invoke((float)Math.Min(timer.Elapsed, timer.Time));
                while (IsLive(timer) && timer.Seconds + 1 <= timer.Elapsed && timer.Seconds + 1 <= timer.Time)
                {
                    timer.Seconds++;
                    timer.EverySecond?.Invoke();
                }
                if (!IsLive(timer) || timer.Elapsed < timer.Time)
                {
                    return;
                }
                if (!timer.Loop)
                {
                    m_Timers.Remove(timer.Id);
                }
                timer.Complete?.Invoke();
                timer.Elapsed -= timer.Time;
                timer.Seconds = 0;
            }
        }
    }
}
