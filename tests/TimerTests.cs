/*
 * Checks the game's timers over 1 s of 0.05 s frames, which is 20 frames. It counts how often
 * one-shot and looping timers fire, and what happens when a handler stops or adds timers mid-run.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace DraleNor.Tests
{
    public class TimerTests
    {
        [Fact]
        public void OneShotFiresOnceAndLoopingAtMostOnceAFrame()
        {
            Game.Start();
            int once = 0, loop = 0;
            AppManager.TimerManager.AddTimer(p => once++, new object[0], 0.1f, false);
            AppManager.TimerManager.AddTimer(p => loop++, new object[0], 0.001f, true);

            Host.Run(1, 0.05f);

            Assert.Equal(1, once);
            // A 0.001 s loop falls due many times in each frame but fires only once per frame,
            // giving 20 calls.
            Assert.Equal(20, loop);
        }

        [Fact]
        public void HandlerThatStopsAllOrAddsOneWhileTimersRun()
        {
            Game.Start();
            var fired = new List<string>();
            AppManager.TimerManager.AddTimer(p =>
            {
                fired.Add("stop all");
                AppManager.TimerManager.StopTimerAll();
                AppManager.TimerManager.AddTimer(q => fired.Add("added"), new object[0], 0.1f, false);
            }, new object[0], 0.1f, false);
            AppManager.TimerManager.AddTimer(p => fired.Add("stopped"), new object[0], 0.1f, true);

            Host.Run(1, 0.05f);

            Assert.Equal(new[] { "stop all", "added" }, fired);
        }
    }
}
