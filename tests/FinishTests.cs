/*
 * Covers the end of a game. Moving on from the painted third stage shows the finish popup, and its
 * back button tears the game down and returns to the car choice. A back press in the first stage
 * does the same early. Both tests start from Game's stage helpers, so the whole repair flow runs
 * before the assertions.
 */
using UnityEngine;
using Xunit;

namespace DraleNor.Tests
{
    public class FinishTests
    {
        [Fact]
        public void TheFinishedCarHonksAndContinueReturnsToTheCarChoice()
        {
            Game.ToThird();
            Game.ChooseColor(Enumerators.Colors.COLOR_6);
            // Screen points (640, 360) to (700, 360) map to body pixels 200 to 260 on row 100, so
            // pixel (230, 100) lies on the stroke.
            Game.Paint(new Vector2(640, 360), new Vector2(700, 360));
            var painted = Game.Body.GetPixel(230, 100);
            var car = Game.Car;
            var background = car.AnimationControllCar.transform.Find("Background").GetComponent<SpriteRenderer>().sprite.texture;
            var unpainted = background.GetPixel(230, 100);

            Game.Next();

            // Finishing copies the painted body into the car's Background sprite; the test read
            // that sprite before Next so it can compare.
            Assert.Equal(Enumerators.StateRepair.Finish, car.StateRepair);
            Assert.Equal(painted, background.GetPixel(230, 100));
            Assert.NotEqual(unpainted, painted);
            var popup = Game.Canvas.Find("FinishPopup");
            Assert.True(popup.gameObject.activeSelf);

            Host.Click(popup.Find("TuchButton").gameObject);
            Assert.True(AppManager.SoundManager.IsPlaySound(Enumerators.SoundCode.FUFU_1));

            Host.Click(popup.Find("Button_Back/Button_Back").gameObject);
            // After 2.4 s the state is still GAME, and the extra 0.2 s crosses the return to
            // CHOOSE_CAR. After that the game canvas is empty and the Background pixel is back to
            // its unpainted colour.
            Game.Run(2.4f);
            Assert.Equal(Enumerators.AppState.GAME, AppManager.StateManager.AppState);
            Game.Run(0.2f);

            Assert.Equal(Enumerators.AppState.CHOOSE_CAR, AppManager.StateManager.AppState);
            Assert.Null(Game.Car);
            Assert.Equal(0, AppManager.GameManager.CanvasGame.transform.childCount);
            Assert.Equal(unpainted, background.GetPixel(230, 100));
            Assert.True(AppManager.SoundManager.IsPlaySound(Enumerators.SoundCode.BACKGROUND_1));
            Assert.False(popup.gameObject.activeSelf);

            Game.ChooseCar(2);

            Assert.Equal(Enumerators.Level.CAR_2, Game.Car.Level);
            Game.RunUntil(() => Game.Car.StateRepair == Enumerators.StateRepair.First);
        }

        [Fact]
        public void BackInStageFirstReturnsToTheCarChoiceAndStopsTheTimers()
        {
            Game.ToFirst();
            var fired = false;
            // This one-shot timer is due in 0.5 s. It must not fire in the following second,
            // because leaving the game stops every timer.
            AppManager.TimerManager.AddTimer(p => fired = true, new object[0], 0.5f, false);

            Host.Click(Game.Page._back.gameObject);
            Game.Run(1);

            Assert.False(fired);
            Assert.Equal(Enumerators.AppState.CHOOSE_CAR, AppManager.StateManager.AppState);
            Assert.Null(Game.Car);
            Assert.Equal(0, AppManager.GameManager.CanvasGame.transform.childCount);
            Assert.False(Game.Page.PageTransform.gameObject.activeSelf);
            Assert.True(Game.Canvas.Find("StartPage").gameObject.activeSelf);
        }
    }
}
