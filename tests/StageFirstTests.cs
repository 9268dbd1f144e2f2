/*
 * Checks the first repair stage. The Next button appears only after every spot has been treated
 * with its own tool, and PUMP and GAS count only when held long enough.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace DraleNor.Tests
{
    public class StageFirstTests
    {
        [Fact]
        public void EveryToolOnItsSpotsShowsNextWhichLeadsToStageSecond()
        {
            Game.Start();
            Game.ChooseCar(1);
            // Seven seconds after the car is chosen, the first stage is running: smoke plays, one
            // interstitial has been asked for, and Next is hidden.
            Game.Run(7);

            Assert.Equal(Enumerators.StateRepair.First, Game.Car.StateRepair);
            Assert.Equal(Enumerators.AppState.GAME, AppManager.StateManager.AppState);
            Assert.True(AppManager.GameManager.Smoke.isPlaying);
            Assert.Equal(1, YManager.Interstitials);
            Assert.False(Game.Page.ButtonActiv());

            Game.PlayFirst();

            Assert.All(Game.FirstHandles, h => Assert.True(h.IsRepair));
            Assert.True(Game.Page.ButtonActiv());

            Game.Next();

            Assert.Equal(Enumerators.StateRepair.Second, Game.Car.StateRepair);
            Assert.False(Game.Page.ButtonActiv());
            Assert.True(Game.Car.RepairSecond.gameObject.activeSelf);
        }

        [Fact]
        public void TheWrongToolOrAGaugeLetGoEarlyLeavesASpotAndNextStaysHidden()
        {
            Game.ToFirst();
            // Last takes the final PUMP spot if there are several, while Single requires exactly
            // one GAS spot.
            var pump = Game.FirstHandles.Last(h => h.Tool == Enumerators.Tools.PUMP);
            var gas = Game.FirstHandles.Single(h => h.Tool == Enumerators.Tools.GAS);

            Game.Use(Game.First(Enumerators.Tools.RAG), pump, 1.2f);
            Assert.False(pump.IsRepair);

            Game.PlayFirst(h => h != pump && h != gas);
            Game.Use(Game.First(Enumerators.Tools.PUMP), pump, 4);
            Game.Use(Game.First(Enumerators.Tools.GAS), gas, 4);
            // Held for 4 s and then given 10 s more, neither gauge is repaired, so the repair
            // depends on the hold and not on elapsed time. The 10 s holds below do repair them.
            Game.Run(10);

            Assert.False(pump.IsRepair);
            Assert.False(gas.IsRepair);
            Assert.False(Game.Page.ButtonActiv());

            Game.Use(Game.First(Enumerators.Tools.PUMP), pump, 10);
            Game.Use(Game.First(Enumerators.Tools.GAS), gas, 10);

            Assert.True(Game.Page.ButtonActiv());
        }
    }
}
