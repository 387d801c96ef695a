/*
 * Measures named spans of wall-clock time in milliseconds, using DateTime.Now ticks. TickTimer
 * keeps one InternalTimer per string identifier, created only by StartTimer; the pause, resume,
 * stop and read calls reach a timer only if it already exists. Each InternalTimer stores its
 * closed running segments and sums them when read. The read succeeds only after Stop or Pause, and
 * only once, so the expected order is Start, optional Pause/Resume pairs, Stop, then GetTime.
 */
using System;
using System.Collections.Generic;
namespace Client.Core
{
    public class TickTimer
    {
        private class InternalTimer
        {
            private bool _isActive;
            /// <summary>
            /// -1 marks a timer that was never started, and Collect returns -1 for it.
            /// </summary>
            private long _startTime = -1;
            private bool _isTimeCollected;
            /// <summary>
            /// Holds each closed segment, keyed by the tick at which it started, with its length in
            /// ticks as the value; GetIntervalSum adds up the values.
            /// </summary>
            private Dictionary<long, long> _intervals = new Dictionary<long, long>();

            public InternalTimer()
            {

            }

            public void Start(bool force)
            {
                // Without force, a running timer keeps its open segment. With force, all recorded
                // segments are dropped and timing restarts from now.
                if (!_isActive || force)
                {
                    _startTime = DateTime.Now.Ticks;
                    _intervals.Clear();
                    _isActive = true;
                    _isTimeCollected = false;
                }
            }

            public void Pause()
            {
                if (_isActive)
                {
                    // Closes the open segment; for example, a start at tick 1000 and a pause at
                    // tick 6000 store the entry 1000 → 5000.
                    _intervals.Add(_startTime, DateTime.Now.Ticks - _startTime);
                    _isActive = false;
                }
            }

            public void Resume()
            {
                // Resuming needs at least one closed segment, so a timer whose result was already
                // collected (its intervals cleared) can be reopened only by Start.
                if (!_isActive && _intervals.Count > 0)
                {
                    _startTime = DateTime.Now.Ticks;
                    _isActive = true;
                }
            }

            public void Stop()
            {
                if (_isActive)
                {
                    _intervals.Add(_startTime, DateTime.Now.Ticks - _startTime);
                    _isActive = false;
                }
            }

            /// <summary>
            /// Example: segments of 50,000 and 30,000 ticks give 80,000 / 10,000 ticks per
            /// millisecond = 8 ms. A second call returns -1 until Start runs again.
            /// </summary>
            public int Collect(bool forceOnWorking = false)
            {
                if (_startTime == -1)
                {
                    return -1;
                }
                long sum = GetIntervalSum();
                if (_isActive)
                {
                    if (forceOnWorking)
                    {
                        // Adds the open segment to the total without closing it or marking the
                        // time as collected, so a later normal Collect still works.
                        return (int)((DateTime.Now.Ticks - _startTime + sum) / TimeSpan.TicksPerMillisecond);
                    }
                    return -1;
                }
                else if (_isTimeCollected)
                {
                    return -1;
                }
                // Setting the flag and clearing the segments makes each measured result readable
                // only once.
                _isTimeCollected = true;
                _intervals.Clear();
                return (int)(sum / TimeSpan.TicksPerMillisecond);
            }

            private long GetIntervalSum()
            {
                long sum = 0;
                foreach (var el in _intervals)
                {
                    sum += el.Value;
                }
                return sum;
            }
        }

        public enum TimerType
        {
            AppLoading = 1,
            BattleLoading = 2,
        }

        private Dictionary<string, InternalTimer> _timers = new Dictionary<string, InternalTimer>();

        public TickTimer()
        {

        }

        /// <summary>
        /// A value not listed in the switch yields an empty identifier, which every public method
        /// below ignores (GetTime returns -1).
        /// </summary>
        public static string GetIdentifierForType(TimerType type)
        {
            string result = string.Empty;
            switch (type)
            {
                case TimerType.AppLoading:
                    result = "AppLoading";
                    break;
                case TimerType.BattleLoading:
                    result = "BattleLoading";
                    break;
            }
            return result;
        }

        public void StartTimer(string identifier, bool force = false)
        {
            if (string.IsNullOrEmpty(identifier))
            {
                return;
            }
            if (!_timers.ContainsKey(identifier))
            {
                _timers.Add(identifier, new InternalTimer());
            }
            _timers[identifier].Start(force);
        }

        public void PauseTimer(string identifier)
        {
            if (string.IsNullOrEmpty(identifier))
            {
                return;
            }

            if (_timers.ContainsKey(identifier))
            {
                _timers[identifier].Pause();
            }
        }

        public void ResumeTimer(string identifier)
        {
            if (string.IsNullOrEmpty(identifier))
            {
                return;
            }

            if (_timers.ContainsKey(identifier))
            {
                _timers[identifier].Resume();
            }
        }

        public void StopTimer(string identifier)
        {
            if (string.IsNullOrEmpty(identifier))
            {
                return;
            }
            InternalTimer timer = new InternalTimer();
            // An unknown identifier leaves this call without effect.
            if (_timers.TryGetValue(identifier, out timer))
            {
                timer.Stop();
            }
        }

        /// <summary>
        /// Calls Collect without force, so it returns -1 for an unknown, still running or already
        /// read timer.
        /// </summary>
        public int GetTime(string identifier)
        {
            int time = -1;
            if (string.IsNullOrEmpty(identifier))
            {
                return time;
            }
            InternalTimer timer = new InternalTimer();
            if (_timers.TryGetValue(identifier, out timer))
            {
                time = timer.Collect(); 
            }
            return time;
        }
    }
}
