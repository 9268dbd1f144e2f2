/*
 * Builds the game page from its prefab under the canvas, shows one stage's tool panel at a time
 * and moves the active car between stages. Init wires the Back, Next and third-stage buttons and
 * leaves the page hidden with Next off, and StateManager shows it later. Next ends the first
 * stage's animation and advances the car, and at Finish it plays the finish animation and opens
 * the finish popup. Back tears down the car and returns to car choice.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DraleNor
{
    /// <summary>
    /// Игровая страница: the tool panel of each stage, the Next button and the back button.
    /// </summary>
    public class GamePage : IUiElement
    {
        private readonly Transform _canvasTransform;
        private Transform _page;
        private GameObject _prefabs;
        private Button _next;
        private Transform _toolsFirst;
        private Transform _toolsSecond;
        private Transform _toolsThird;

        public Button _back;

        public GamePage(GameObject canvas)
        {
            _canvasTransform = canvas.transform;
        }

        public Transform PageTransform
        {
            get { return _page; }
        }

        public GameObject Prefabs
        {
            get
            {
                // The prefab is loaded from Resources on first read and the same object is reused
                // after that.
                return _prefabs ?? (_prefabs = GetResources("UI/Page/GamePage"));
            }
        }

        public void Init()
        {
            _page = UnityEngine.Object.Instantiate(Prefabs).transform;
            _page.SetParent(_canvasTransform, false);
            _back = _page.Find("Button_Back").GetComponent<Button>();
            _back.onClick.AddListener(OnBack);
            _next = _page.Find("Button_Next").GetComponent<Button>();
            _next.onClick.AddListener(OnNext);
            _toolsFirst = _page.Find("Tools_First");
            _toolsSecond = _page.Find("Tools_Second");
            _toolsThird = _page.Find("Tools_Third");
            // Passing true includes buttons on inactive children, so the third-stage buttons are
            // wired even while their panel is hidden.
            foreach (var button in _toolsThird.GetComponentsInChildren<PointButton>(true))
            {
                button.OnClick += OnClickThird;
            }
            OnActivButtonNext(false);
            Hide();
        }

        public GameObject GetResources(string path)
        {
            return Resources.Load(path) as GameObject;
        }

        public bool ButtonActiv()
        {
            return _next.gameObject.activeSelf;
        }

        public void OnActivButtonNext(bool isActiv)
        {
            _next.gameObject.SetActive(isActiv);
        }

        /// <summary>
        /// Only the tool panel of the given stage is shown.
        /// </summary>
        public void SetActiveTools(Enumerators.StateRepair stateRepair)
        {
            // Any other stage, START or Finish, hides all three panels.
            _toolsFirst.gameObject.SetActive(stateRepair == Enumerators.StateRepair.First);
            _toolsSecond.gameObject.SetActive(stateRepair == Enumerators.StateRepair.Second);
            _toolsThird.gameObject.SetActive(stateRepair == Enumerators.StateRepair.Third);
        }

        private void OnNext()
        {
            var car = AppManager.GameManager.Get().GetGameCarActiv();
            car.OffAnimatoinRepairFirst();
            car.NextState();
            // The stage is read after NextState, so the finish popup opens on the press that lands
            // the car on Finish.
            if (car.StateRepair == Enumerators.StateRepair.Finish)
            {
                car.FinishAnimation();
                AppManager.UiManager.ShowPopup(Enumerators.Popup.FINISH_POPUP);
            }
        }

        private void OnBack()
        {
            // The car is removed first, and then the state change shows the start page and hides
            // this one.
            AppManager.GameManager.Get().DistroyGame();
            AppManager.StateManager.ChangeApplicationState(Enumerators.AppState.CHOOSE_CAR);
        }

        /// <summary>
        /// The paint or the sticker button of the third stage: the design changes to that tool and its picker opens.
        /// </summary>
        private void OnClickThird(Enumerators.ToolsThird tool)
        {
            // ChangeStateTool marks the design as having a tool and, for paint, makes its texture
            // before the colour picker opens.
            AppManager.GameManager.Get().GetGameCarActiv().RepairsThird.ChangeStateTool(tool);
            AppManager.UiManager.ShowPopup(tool == Enumerators.ToolsThird.PAINT_STICKERS
                ? Enumerators.Popup.COLORS_POPUP
                : Enumerators.Popup.STIKER_POPUP);
        }

        public void Update()
        {

        }

        public void Reset()
        {

        }

        public void Show()
        {
            _page.gameObject.SetActive(true);
        }

        public void Hide()
        {
            _page.gameObject.SetActive(false);
        }
    }
}
