/*
 * Plays the game without a screen for the tests. Start rebuilds the scene roots that AppManager
 * needs and runs one frame. The other helpers turn a player's taps, drags and holds into Host
 * pointer calls, each followed by simulated time at a fixed step. The stage helpers chain from
 * ToFirst up to ToThird, so a test can begin at any stage with the earlier ones played through.
 * Test parallelization is off because the game and the store classes keep static state that Start
 * resets.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DraleNor.Tests
{
    /// <summary>
    /// The game started as the host starts it (the scene's roots and the AppManager), and a player's moves.
    /// </summary>
    public static class Game
    {
        /// <summary>
        /// Each simulated frame advances 1/30 s, so one second of Run is 30 frames.
        /// </summary>
        private const float Step = 1 / 30f;

        public static GameCar Car => AppManager.GameManager.GetGameCarActiv();
        public static GamePage Page => AppManager.UiManager.Get(Enumerators.Page.GAME_PAGE) as GamePage;
        public static Transform Canvas => AppManager.UiManager.Canvas.transform;

        public static void Start()
        {
            Host.Reset();
            YPurchaseBridge.Pays = false;
            YPurchaseBridge.Asked = 0;
            YManager.Interstitials = 0;
            // On the 1280x720 screen the tests assume, both canvases are centred at (640, 360).
            var center = new Vector3(Screen.width / 2f, Screen.height / 2f);
            new GameObject("Canvas").AddComponent<Canvas>().transform.position = center;
            var canvasGame = new GameObject("CanvasGame");
            canvasGame.AddComponent<Canvas>();
            canvasGame.AddComponent<CanvasScaler>();
            canvasGame.transform.position = center;
            new GameObject("Cursor");
            new GameObject("Smoke").AddComponent<ParticleSystem>();
            new GameObject("AppManager").AddComponent<AppManager>();
            Host.Frame(Step);
        }

        public static void Run(float seconds) => Host.Run(seconds, Step);

        public static void RunUntil(Func<bool> done)
        {
            // It gives up after 30 simulated seconds, which is 900 frames, and the final assertion
            // then fails the test instead of looping on.
            for (var t = 0f; t < 30 && !done(); t += Step) Host.Frame(Step);
            Assert.True(done());
        }

        public static void ChooseCar(int number)
        {
            Host.Click(Canvas.Find("StartPage/Car_" + number).gameObject);
            // 0.6 s covers the delay of about 0.55 s between a free car's tap and the START state.
            Run(0.6f);
        }

        public static void ToFirst()
        {
            Start();
            ChooseCar(1);
            // After the car reaches its first repair stage, 0.1 s more runs before any tool is
            // used.
            RunUntil(() => Car.StateRepair == Enumerators.StateRepair.First);
            Run(0.1f);
        }

        public static void Next()
        {
            Host.Click(Page.PageTransform.Find("Button_Next").gameObject);
            // 1.6 s covers the switch to the next repair stage.
            Run(1.6f);
        }

        public static CarHandle[] FirstHandles =>
            GameCar.mh_CanvasGameCar.transform.Find("FirstRepair").GetComponentsInChildren<CarHandle>(true);

        public static CarDnoHandle[] SecondHandles => Car.RepairSecond.GetComponentsInChildren<CarDnoHandle>(true);

        public static ClickPoint First(Enumerators.Tools tool) => AppManager.AnimationManager.ClickPointsFirst[tool];
        public static ClickTool Second(Enumerators.ToolsSecond tool) => AppManager.AnimationManager.ClickPointsSecond[tool];

        /// <summary>Takes the tool, drags it onto the spot, holds it there, lets go, and lets it glide home.</summary>
        public static void Use(Component tool, Component spot, float hold)
        {
            Take(tool);
            Host.Enter(spot.gameObject);
            Run(hold);
            Host.Release();
            // 1.5 s gives the released tool time to glide back to its slot.
            Run(1.5f);
        }

        private static void Take(Component tool)
        {
            Host.Press(tool.gameObject);
            // A press followed by a small (10, 10) move off the tool's position, as a finger makes
            // when it picks the tool up.
            Host.Move(tool.transform.position + new Vector3(10, 10));
        }

        public static void PlayFirst(Func<CarHandle, bool> which = null)
        {
            foreach (var handle in FirstHandles)
            {
                if (which != null && !which(handle)) continue;
                // PUMP and GAS are held 10 s, and StageFirstTests shows that 4 s is too short;
                // every other tool is held 1.2 s.
                var gauge = handle.Tool == Enumerators.Tools.PUMP || handle.Tool == Enumerators.Tools.GAS;
                Use(First(handle.Tool), handle, gauge ? 10 : 1.2f);
            }
        }

        /// <summary>The wrench is put on the bolt and swept round it, 30 degrees a move.</summary>
        public static void Turn(CarDnoHandle bolt, int degrees)
        {
            Take(Second(Enumerators.ToolsSecond.WRENCH));
            Host.Enter(bolt.gameObject);
            // With 390 degrees the loop sends 14 pointer moves, at 0, 30, up to 390 degrees, on a
            // circle of radius 50 round the bolt: a full turn and one step more.
            for (var a = 0; a <= degrees; a += 30)
            {
                Host.Move(bolt.transform.position + new Vector3(50 * (float)Math.Cos(a * Math.PI / 180), 50 * (float)Math.Sin(a * Math.PI / 180)));
            }
            Host.Release();
            Run(1.5f);
        }

        /// <summary>The scanner is held on its spot and let go; the popup's wire ends are pressed.</summary>
        public static void Scan(CarDnoHandle spot, int ends)
        {
            Take(Second(Enumerators.ToolsSecond.WIRE));
            Host.Enter(spot.gameObject);
            Host.Release();
            Run(1);
            // After 1 s the scan popup is up. The first `ends` TuchWire children are clicked in
            // hierarchy order, and six give a full repair.
            var tuch = Canvas.GetComponentsInChildren<TuchWire>();
            for (var i = 0; i < ends; i++) Host.Click(tuch[i].gameObject);
            Run(2.5f);
        }

        public static void PlaySecond()
        {
            foreach (var handle in SecondHandles)
            {
                switch (handle.Tool)
                {
                    case Enumerators.ToolsSecond.WRENCH:
                        // 390 degrees and all six wire ends repair their spots; StageSecondTests
                        // shows that 330 degrees or a single end do not.
                        Turn(handle, 390);
                        break;
                    case Enumerators.ToolsSecond.WIRE:
                        Scan(handle, 6);
                        break;
                    default:
                        Use(Second(handle.Tool), handle, 1.2f);
                        break;
                }
            }
        }

        public static void ToThird()
        {
            ToFirst();
            PlayFirst();
            Next();
            PlaySecond();
            Next();
        }

        public static void ChooseColor(Enumerators.Colors color)
        {
            // The PAINT tool opens the colours popup, and the colour button is found by the enum's
            // name.
            Host.Click(Page.PageTransform.Find("Tools_Third/PAINT").gameObject);
            Run(1);
            Host.Click(Canvas.Find("Colors_Popup/Colors_Popup/" + color).gameObject);
            Host.Frame(Step);
        }

        /// <summary>A finger pressed at one screen point and dragged through the others.</summary>
        public static void Paint(params Vector2[] points)
        {
            // The press lands on the main canvas at the first point. A frame runs after the press
            // and after each move, so every point gets its own update.
            Host.Press(Canvas.gameObject, points[0]);
            Host.Frame(Step);
            for (var i = 1; i < points.Length; i++)
            {
                Host.Move(points[i]);
                Host.Frame(Step);
            }
            Host.Release();
            Host.Frame(Step);
        }

        /// <summary>
        /// This is the body texture painted in the third stage; tests read it pixel by pixel.
        /// </summary>
        public static Texture2D Body =>
            GameCar.mh_CanvasGameCar.transform.Find("ThirdRepair/Tire/Back").GetComponent<Image>().sprite.texture;
    }
}
