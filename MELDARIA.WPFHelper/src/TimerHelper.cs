using System;
using System.Collections.Generic;
using System.Windows.Threading;

namespace MELDARIA.WPFHelper
{
    /// <summary>
    /// A set of keyed, repeating DispatcherTimers. Each key has one timer and one handler; the
    /// handler gets the DispatcherTimer as sender, whose Tag is the key.
    /// </summary>
    public class TimerHelper
    {
        private Dictionary<object, DispatcherTimer> _Timers = new Dictionary<object, DispatcherTimer>();

        /// <summary>Registers (or replaces) the timer of the key</summary>
        public void RegisterTimer(object key, EventHandler handler)
        {
            Stop(key);
            DispatcherTimer timer = new DispatcherTimer();
            timer.Tag = key;
            timer.Tick += handler;
            _Timers[key] = timer;
        }

        /// <summary>Starts the key's timer, restarting the countdown if it is running</summary>
        public void Start(object key, int nIntervalMs)
        {
            DispatcherTimer timer;
            if (_Timers.TryGetValue(key, out timer))
            {
                timer.Stop();
                timer.Interval = TimeSpan.FromMilliseconds(nIntervalMs);
                timer.Start();
            }
        }

        /// <summary>Stops the key's timer</summary>
        public void Stop(object key)
        {
            DispatcherTimer timer;
            if (_Timers.TryGetValue(key, out timer))
            {
                timer.Stop();
            }
        }

        /// <summary>Whether the key's timer is running</summary>
        public bool IsEnabled(object key)
        {
            DispatcherTimer timer;
            return _Timers.TryGetValue(key, out timer) && timer.IsEnabled;
        }

        /// <summary>Stops every timer</summary>
        public void StopAll()
        {
            foreach (DispatcherTimer timer in _Timers.Values)
            {
                timer.Stop();
            }
        }

        /// <summary>Stops and releases every timer</summary>
        public void Close()
        {
            StopAll();
            _Timers.Clear();
        }
    }
}
