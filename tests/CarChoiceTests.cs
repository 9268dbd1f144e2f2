/*
 * Drives the start page's car buttons through the Game helper and checks how a tap becomes a
 * level: a free car starts after a short delay, while a locked car goes to YPurchaseBridge and
 * starts only once bought. Game.Start also clears YPurchaseBridge's counter and payment flag, so
 * each test starts unpaid.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace DraleNor.Tests
{
    public class CarChoiceTests
    {
        /// <summary>
        /// Each car button has a Lock image child, and its enabled flag shows whether that car is
        /// locked.
        /// </summary>
        private static Image Lock(int number) =>
            Game.Canvas.Find("StartPage/Car_" + number + "/Lock").GetComponent<Image>();

        [Fact]
        public void TappingAFreeCarStartsItsLevel()
        {
            Game.Start();
            Host.Click(Game.Canvas.Find("StartPage/Car_1").gameObject);

            Assert.True(AppManager.SoundManager.IsPlaySound(Enumerators.SoundCode.SELECT_CAR));
            Assert.Equal(Enumerators.AppState.CHOOSE_CAR, AppManager.StateManager.AppState);

            // Right after the tap the state is still CHOOSE_CAR; 0.55 s at 1/30 s a frame is about
            // 17 frames, enough for the switch to START.
            Game.Run(0.55f);

            Assert.Equal(Enumerators.AppState.START, AppManager.StateManager.AppState);
            Assert.Equal(Enumerators.Level.CAR_1, Game.Car.Level);
            Assert.Same(AppManager.GameManager.CanvasGame.transform, GameCar.mh_CanvasGameCar.transform.parent);
        }

        [Fact]
        public void ACarPlayedAgainWithAnotherLevelLoadsThatLevel()
        {
            Game.Start();
            Game.ChooseCar(1);
            var car = Game.Car;
            car.DistroyGame();

            car.PlayGame(Enumerators.Level.CAR_2);

            Assert.Equal("CAR_2", GameCar.mh_CanvasGameCar.name);
        }

        [Fact]
        public void ALockedCarAsksTheStoreAndStaysLockedUnpaid()
        {
            Game.Start();
            Assert.False(Lock(2).enabled);
            Assert.True(Lock(3).enabled);

            Game.ChooseCar(3);
            Game.Run(1);

            Assert.Equal(1, YPurchaseBridge.Asked);
            Assert.True(Lock(3).enabled);
            Assert.Null(Game.Car);
            Assert.Equal(Enumerators.AppState.CHOOSE_CAR, AppManager.StateManager.AppState);
        }

        [Fact]
        public void ABoughtCarIsUnlockedAndStartsOnTheNextTap()
        {
            Game.Start();
            YPurchaseBridge.Pays = true;

            // With Pays set, YPurchaseBridge reports the purchase at once, so this first tap only
            // unlocks car 6, which C_Carsdb indexes as 5. The second tap then starts it.
            Game.ChooseCar(6);

            Assert.False(Lock(6).enabled);
            Assert.False(C_Carsdb.f_CarIsLock(5));
            Assert.Null(Game.Car);

            Game.ChooseCar(6);

            Assert.Equal(Enumerators.Level.CAR_6, Game.Car.Level);
        }
    }
}
