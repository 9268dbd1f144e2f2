using UnityEngine;

namespace DraleNor
{
    /// <summary>
    /// Игра: the active car's repair, the first-stage tool in hand, and the scene objects that the game uses.
    /// </summary>
    public class GameManager
    {
        private GameCar _gameCar;

        public GameManager()
        {
            CanvasGame = GameObject.Find("CanvasGame");
            StartPage = AppManager.UiManager.Get(Enumerators.Page.START_PAGE) as StartPage;
            Smoke = GameObject.Find("Smoke").GetComponent<ParticleSystem>();
        }

        public GameObject CanvasGame { get; private set; }

        public StartPage StartPage { get; private set; }

        public ParticleSystem Smoke { get; private set; }

        /// <summary>
        /// The first-stage tool in hand; NONE when no tool is held.
        /// </summary>
        public Enumerators.Tools Tool { get; private set; }

        public GameManager Get()
        {
            return this;
        }

        public GameCar GetGameCarActiv()
        {
            return _gameCar;
        }

        public void SelectingTool(Enumerators.Tools tool)
        {
            Tool = tool;
        }

        /// <summary>
        /// The UI elements are reset first (the gauges back to 180°), then a new car is built under CanvasGame.
        /// </summary>
        public void PlayGame(Enumerators.Level level)
        {
            AppManager.UiManager.Reset();
            _gameCar = new GameCar(CanvasGame.transform);
            _gameCar.Init();
            _gameCar.PlayGame(level);
            // The engine starts each tool once; the tools already started look up the new car's parts again.
            foreach (var tool in AppManager.AnimationManager.Get().ClickPointsSecond.Values)
            {
                tool.Start();
            }
        }

        public void DistroyGame()
        {
            _gameCar.DistroyGame();
            _gameCar = null;
        }

        public void Update()
        {
            if (_gameCar != null)
            {
                _gameCar.Update();
            }
        }

        public void FixedUpdate()
        {
            if (_gameCar != null)
            {
                _gameCar.FixedUpdate();
            }
        }
    }
}
