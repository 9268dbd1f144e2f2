/*
 * Checks the second repair stage, reached by playing the first one through. The full wrench turn,
 * all six wire ends and each other tool's hold repair their spots and show Next, while shorter
 * versions do not. Two more tests check that a tool pressed again in mid-flight still returns to
 * its slot, and that a second game's scanner uses the new car's window.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace DraleNor.Tests
{
    public class StageSecondTests
    {
        private static void ToSecond()
        {
            Game.ToFirst();
            Game.PlayFirst();
            Game.Next();
        }

        [Fact]
        public void EveryToolOnItsSpotsShowsNextWhichLeadsToStageThird()
        {
            ToSecond();

            Game.PlaySecond();

            Assert.All(Game.SecondHandles, h => Assert.True(h.IsRepair));
            Assert.False(AppManager.QuestManager.isWorking);
            Assert.True(Game.Page.ButtonActiv());

            Game.Next();

            Assert.Equal(Enumerators.StateRepair.Third, Game.Car.StateRepair);
        }

        [Fact]
        public void AShortSprayAShortTurnAndOneWireEndRepairNothing()
        {
            ToSecond();
            var handles = Game.SecondHandles;

            var oil = handles.First(h => h.Tool == Enumerators.ToolsSecond.SPRAY_WITH_OIL);
            // Half a second of spray leaves the oil spot unrepaired, even with 2 s more to finish.
            Game.Use(Game.Second(Enumerators.ToolsSecond.SPRAY_WITH_OIL), oil, 0.5f);
            Game.Run(2);
            Assert.False(oil.IsRepair);

            var bolt = handles.First(h => h.Tool == Enumerators.ToolsSecond.WRENCH);
            // 330 degrees makes 12 moves, one step short of the full-turn angle, and the bolt is
            // not repaired.
            Game.Turn(bolt, 330);
            Assert.False(bolt.IsRepair);

            var wire = handles.Single(h => h.Tool == Enumerators.ToolsSecond.WIRE);
            // One wire end out of six neither sets the popup's red wire nor shows its Red_Wire
            // image.
            Game.Scan(wire, 1);
            var popup = AppManager.UiManager.Get(Enumerators.Popup.SCAN_DISPLAY_POPUP) as DisplayScanPopup;
            Assert.False(popup.RedWire);
            Assert.DoesNotContain(Game.Canvas.GetComponentsInChildren<Image>(), i => i.name == "Red_Wire" && i.enabled);
            Assert.False(wire.IsRepair);
            Assert.False(Game.Page.ButtonActiv());
        }

        [Fact]
        public void AToolPressedAgainWhileGlidingHomeStillReturnsToItsSlot()
        {
            ToSecond();
            var brush = Game.Second(Enumerators.ToolsSecond.METAL_BRUSH);
            var slot = brush.transform.parent;
            var home = brush.transform.position;

            Host.Press(brush.gameObject);
            // The brush is dropped (300, 200) away from its slot and grabbed again 0.1 s into its
            // glide home. After 1.5 s it must be back under the same parent, within 0.1 units of
            // where it started.
            Host.Move(home + new Vector3(300, 200));
            Host.Release();
            Game.Run(0.1f);
            Host.Press(brush.gameObject);
            Host.Release();
            Game.Run(1.5f);

            Assert.Same(slot, brush.transform.parent);
            Assert.True(Vector3.Distance(home, brush.transform.position) < 0.1f);
        }

        [Fact]
        public void ASecondGamesScannerCarriesItsOwnCarsWindow()
        {
            ToSecond();
            // The back button ends the first game, so car 2 starts a fresh one with its own
            // RepairSecond.
            Host.Click(Game.Page._back.gameObject);
            Game.ChooseCar(2);
            Game.RunUntil(() => Game.Car.StateRepair == Enumerators.StateRepair.First);
            Game.Run(0.1f);
            Game.PlayFirst();
            Game.Next();

            var scanner = Game.Second(Enumerators.ToolsSecond.WIRE);
            var window = Game.Car.RepairSecond.Find("Window_Scan");
            Assert.Same(window, scanner.ObjectCursorScan);
            Assert.False(window.gameObject.activeSelf);

            Host.Press(scanner.gameObject);
            Host.Move(new Vector2(320, 220));

            Assert.True(window.gameObject.activeSelf);
            // In this case the window sits at an offset of (-40, 30) from the pointer at (320,
            // 220).
            Assert.Equal(new Vector3(280, 250), window.position);
        }
    }
}
