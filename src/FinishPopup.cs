/*
 * Shows the end-of-level popup. Tapping the car plays one of two car sounds chosen by level. The
 * back button plays the car's finish animation, fades a black foreground in, then tears down the
 * game and returns to car selection. Hide restores the button and the foreground so the popup can
 * be shown again.
 */
using UnityEngine;
using System;
using UnityEngine.Assertions;
using UnityEngine.UI;

namespace DraleNor
{
    public class FinishPopup : IUiElement
    {
        private readonly Transform _canvasTransform;
        private Transform _page;
        private GameObject _prefabs;
        private Button _back;


        private PointButton _pointButton;

        // Фон который позволяет уйти, после установки новой резины и замены масла
        private Image _frontground;

        public FinishPopup(GameObject canvas)
        {
            _canvasTransform = canvas.transform;
        }

        public GameObject Prefabs
        {
            get
            {
                return _prefabs ?? (_prefabs = GetResources("UI/Popup/FinishPopup"));
            }
        }

        public void Init()
        {
            _page = UnityEngine.Object.Instantiate(Prefabs).transform;
            _page.SetParent(_canvasTransform, false);
            _back = _page.Find("Button_Back/Button_Back").GetComponent<Button>();
            _frontground = _page.Find("Frontground").GetComponent<Image>();

            // Lets clicks pass through the transparent foreground until OnBack.
            _frontground.raycastTarget = false;

            _back.onClick.AddListener(OnBack);

            _pointButton = _page.Find("TuchButton").GetComponent<PointButton>();
            // The car's touch button plays the car sound for the current level.
            _pointButton.OnCkick += CarFuFu;

            Hide();
        }

        /// <summary>
        /// Функция, которая включает звук машины при нажатии на машину. Звук зависит от машины (2 варианта звука).
        /// </summary>
        private void CarFuFu() 
        {
            // Levels 1, 3 and 5 use FUFU_1, and levels 2, 4, 6 and 7 use FUFU_2; any other level
            // plays nothing.
            switch (AppManager.GameManager.Get().GetGameCarActiv().Level)
            {
                case Enumerators.Level.CAR_1:
                case Enumerators.Level.CAR_3:
                case Enumerators.Level.CAR_5:
                    AppManager.SoundManager.PlaySound(Enumerators.SoundCode.FUFU_1, false, 1f);
                    break;
                case Enumerators.Level.CAR_2:
                case Enumerators.Level.CAR_4:
                case Enumerators.Level.CAR_6:
                case Enumerators.Level.CAR_7:
                    AppManager.SoundManager.PlaySound(Enumerators.SoundCode.FUFU_2, false, 1f);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Функция, которая запускает финишную анимацию машины и затем возвращает к выбору машины при нажатии кнопки "Продолжить".
        /// </summary>
        private void OnBack()
        {
            AppManager.SoundManager.PlaySound(Enumerators.SoundCode.CLICK_1, false, 0.5f);
            AppManager.GameManager.Get().GetGameCarActiv().AnimationControllCar.StatAnimation = Enumerators.AnimationCar.FINISH;
            // The fade begins 1.2 s after the click and the return to car selection fires at 2.5
            // s, which leaves time for the fade to finish.
            AppManager.TimerManager.AddTimer(goUseFrontGround, new object[0], 1.2f, false);
            AppManager.TimerManager.AddTimer(OnGarag, new object[0], 2.5f, false);
            // Disabling the button and making the foreground block raycasts keeps repeat clicks
            // from queuing the sequence again.
            _back.interactable = false;
            _frontground.raycastTarget = true;
        }
        private void goUseFrontGround(object[] p)
        {
            // Ticks every 0.025 s; adding 0.1 alpha per tick reaches full black in about ten
            // ticks, roughly 0.25 s.
            AppManager.TimerManager.AddTimer(UseFrontGround, new object[0], 0.025f, true);
        }
        
        private void UseFrontGround(object[] p)
        {
            // Stops its own timer once the foreground is opaque.
            if (_frontground.color.a >= 1)
            {
                AppManager.TimerManager.StopTimer(UseFrontGround);
                return;
            }
            _frontground.color = new Color(0, 0, 0, _frontground.color.a + 0.1f);
        }

        private void OnGarag(object[] parameters)
        {
            // Textures are reset while the active car still exists, before DistroyGame runs.
            AppManager.GameManager.Get().GetGameCarActiv().SetDefoldTextur();
            AppManager.GameManager.Get().DistroyGame();
            AppManager.StateManager.ChangeApplicationState(Enumerators.AppState.CHOOSE_CAR);
            AppManager.SoundManager.PlaySound(Enumerators.SoundCode.BACKGROUND_1, true, 0.3f);
            // Resets the button and the foreground for the next time the popup appears.
            Hide();
        }

        public GameObject GetResources(string path)
        {
            return Resources.Load(path) as GameObject;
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
            _back.interactable = true;
            // Fully transparent black, ready for UseFrontGround to fade it in again.
            _frontground.color = new Color(0, 0, 0, 0);
            _frontground.raycastTarget = false;
        }
    }
}
