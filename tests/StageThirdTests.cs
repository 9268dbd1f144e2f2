/*
 * Checks the third stage's paint and stickers. A stroke dragged across the body colours the body
 * texture along its path, and a press off the body changes nothing. Drawing.PaintLine is also
 * checked directly on a fresh texture.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace DraleNor.Tests
{
    public class StageThirdTests
    {
        // The 400x200 body is shown centred on the 1280x720 screen: texture pixel (x, y) is screen (440 + x, 260 + y).
        [Fact]
        public void AColourPaintsTheStrokeAndAStickerShows()
        {
            Game.ToThird();
            var white = Game.Body.GetPixel(200, 100);

            Game.ChooseColor(Enumerators.Colors.COLOR_6);
            // By the mapping above, the stroke covers body pixels 200 to 320 on row 100. The
            // asserts sample it every 10 pixels and check that two points off the stroke keep
            // their colour.
            Game.Paint(new Vector2(640, 360), new Vector2(700, 360), new Vector2(760, 360));

            var color = (AppManager.UiManager.Get(Enumerators.Popup.COLORS_POPUP) as PalitraColor).GeColor(Enumerators.Colors.COLOR_6);
            for (var x = 200; x <= 320; x += 10) Assert.Equal(color, Game.Body.GetPixel(x, 100));
            Assert.Equal(white, Game.Body.GetPixel(100, 100));
            Assert.Equal(white, Game.Body.GetPixel(260, 180));

            Host.Click(Game.Page.PageTransform.Find("Tools_Third/STIKERS").gameObject);
            Game.Run(1);
            Host.Click(Game.Canvas.Find("Sticker_Popup/Sticker_Popup/STIKER_2").gameObject);

            var back = GameCar.mh_CanvasGameCar.transform.Find("ThirdRepair/Tire/Back");
            Assert.True(back.Find("STIKER_2").GetComponent<Image>().enabled);
            Assert.False(back.Find("STIKER_1").GetComponent<Image>().enabled);
        }

        [Fact]
        public void APressOutsideTheBodyPaintsNothing()
        {
            Game.ToThird();
            Game.ChooseColor(Enumerators.Colors.COLOR_1);
            var before = Game.Body.GetPixels(0, 0, 400, 200);

            // Screen x 1000 maps to texture x 560, which is past the 400-pixel width, so no pixel
            // may change.
            Game.Paint(new Vector2(1000, 360), new Vector2(1100, 360));

            Assert.Equal(before, Game.Body.GetPixels(0, 0, 400, 200));
        }

        [Fact]
        public void PaintLineCoversARoundStrokeOfItsWidthAndNothingElse()
        {
            var tex = new Texture2D(100, 50);
            Vector2 from = new Vector2(20, 20), to = new Vector2(60, 20);

            // A line from (20, 20) to (60, 20) with width 10 must colour every pixel within 5 of
            // the segment, a band with round ends. The test expects the new texture to stay white
            // everywhere else.
            Drawing.PaintLine(0, from, to, 10, Color.red, 1, tex);

            for (var y = 0; y < 50; y++)
            {
                for (var x = 0; x < 100; x++)
                {
                    // The nearest point on the horizontal segment has x clamped to the range 20 to
                    // 60. For example, pixel (65, 24) is about 6.4 from (60, 20), so it must stay
                    // white.
                    var nearest = new Vector2(Mathf.Clamp(x, 20, 60), 20);
                    var inside = Vector2.Distance(new Vector2(x, y), nearest) <= 5;
                    Assert.Equal(inside ? Color.red : Color.white, tex.GetPixel(x, y));
                }
            }
        }
    }
}
