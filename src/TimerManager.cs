using System;
using System.Collections.Generic;
using UnityEngine;

namespace DraleNor
{
    /// <summary>
    /// Таймеры игры. A one-shot timer fires once its time has passed; a looping one fires at most once a frame and
    /// then waits its interval again. Handlers may add and stop timers, all of them even, while the timers run.
    /// </summary>
    public class TimerManager
    {
        private class Timer
        {
            public Action<object[]> Handler;
            public object[] Parameters;
            public float Interval;
            public float Left;
            public bool Loop;
            public bool Stopped;
        }

        private readonly List<Timer> _timers = new List<Timer>();

        public void AddTimer(Action<object[]> handler, object[] parameters, float seconds, bool loop)
        {
            _timers.Add(new Timer { Handler = handler, Parameters = parameters, Interval = seconds, Left = seconds, Loop = loop });
        }

        public void StopTimer(Action<object[]> handler)
        {
            foreach (var timer in _timers.FindAll(t => t.Handler.Equals(handler)))
            {
                Stop(timer);
            }
        }

        public void StopTimerAll()
        {
            foreach (var timer in _timers.ToArray())
            {
                Stop(timer);
            }
        }

        public void Update()
        {
            // A timer added by a handler waits for the next frame; one stopped by a handler does not fire.
            foreach (var timer in _timers.ToArray())
            {
                if (timer.Stopped)
                {
                    continue;
                }
                timer.Left -= Time.deltaTime;
                if (timer.Left > 0)
                {
                    continue;
                }
                if (timer.Loop)
                {
                    timer.Left = timer.Interval;
                }
                else
                {
                    Stop(timer);
                }
                timer.Handler(timer.Parameters);
            }
        }

        private void Stop(Timer timer)
        {
            timer.Stopped = true;
            _timers.Remove(timer);
        }
    }
}
