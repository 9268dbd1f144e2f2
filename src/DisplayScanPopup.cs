/*
 * Runs an engine-scan minigame popup. Init loads the prefab, picks one of three display variants
 * and leaves the page hidden. Show picks a variant again, marks the quest manager as working and
 * grows the display through the timer-driven ShowScale. The RedWire, GreenWire and BlueWire flags
 * are set from outside, and once all three are true the attached Handle is told the wiring is
 * complete. Closing, either from the back button or from a delayed Hide, shrinks the display
 * through HideScale, which at the end hides the page, clears the flags, restores the wire images
 * and clears the working flag.
 */
using UnityEngine;
using System;
using UnityEngine.Assertions;
using UnityEngine.UI;

namespace DraleNor
{
    public class DisplayScanPopup : IUiElement
    {
        private readonly Transform _canvasTransform;
        private Transform _page;
        private Transform _display; // Картинка станции сканирование
        private Transform _buttonBack;
        private GameObject _prefabs;
        /// <summary>
        /// Receives ComplictWire once all three wires are set; it may stay null, in which case
        /// completion is ignored.
        /// </summary>
        public CarDnoHandle Handle;
        private Button _back;
        private bool _isRed;
        private bool _isGreen;
        private bool _isBlue;
        /// <summary>
        /// Six touch targets in red, red, green, green, blue, blue order; HideScale reactivates all
        /// of them on close.
        /// </summary>
        private GameObject[] _tuchObject;
        /// <summary>
        /// Wire images in blue, green, red order; all are disabled on close.
        /// </summary>
        private Image[] _wire;
        /// <summary>
        /// Defect overlays: indices 0–2 are blue, green and red, and 3–5 are their "(1)" duplicates
        /// in the same order; all are re-enabled on close.
        /// </summary>
        private Image[] _defectWire;
        /// <summary>
        /// Holds the display's position as captured in Init right after the first variant is
        /// chosen; it is the start point of the show lerp and the end point of the hide lerp.
        /// </summary>
        private Vector3 _ofPos;
        private Vector3 _atPos;

        /// <summary>
        /// Reset to 0 each time a display variant is chosen.
        /// </summary>
        public int Countt;

        public DisplayScanPopup(GameObject canvas)
        {
            _canvasTransform = canvas.transform;

            _isRed = false;
            _isGreen = false;
            _isBlue = false;

            _atPos = new Vector3(0, 0, 0.0f);
            _ofPos = new Vector3(0, 0, 0);

        }

        /// <summary>
        /// Красная проволока
        /// </summary>
        public bool RedWire
        {
            get
            {
                return _isRed;
            }
            set
            {
                _isRed = value;
                // Each assignment rechecks completion, so setting any flag while all three are
                // true calls ComplictWire again.
                ChekComplict();
            }
        }

        /// <summary>
        /// Зеленая проволока
        /// </summary>
        public bool GreenWire
        {
            get
            {
                return _isGreen;
            }
            set
            {
                _isGreen = value;
                ChekComplict();
            }
        }

        /// <summary>
        /// Синяя проволока
        /// </summary>
        public bool BlueWire
        {
            get
            {
                return _isBlue;
            }
            set
            {
                _isBlue = value;
                ChekComplict();
            }
        }

        public GameObject Prefabs
        {
            get
            {
                return _prefabs ?? (_prefabs = GetResources("UI/Popup/ScanDisplay_Popup"));
            }
        }

        /// <summary>
        /// Fires only when all three flags are true and a Handle is attached; otherwise it returns
        /// without effect.
        /// </summary>
        private void ChekComplict()
        {
            if (_isBlue && _isRed && _isGreen)
            {
                if (Handle == null)
                {
                    return;
                }
                Handle.ComplictWire();
            }
        }

        public void Init()
        {
            _page = UnityEngine.Object.Instantiate(Prefabs).transform;
            _page.SetParent(_canvasTransform, false);
            // Must run before _ofPos is read, because it is what sets _display.
            GetCustumWire();
            _ofPos = _display.position;
            // The page starts hidden; Show activates it.
            _page.gameObject.SetActive(false);
        }

        /// <summary>
        /// Получаем случайный геометрический дизайн окна станции сканирования для того, чтобы провести диагностику двигателя.
        /// </summary>
        private void GetCustumWire()
        {
            // Hides the previously chosen variant, so only the newly picked one is visible when
            // Show re-picks.
            if (_display != null)
            {
                _display.gameObject.SetActive(false);
            }
            // Random.Range with int bounds excludes the maximum, so this finds ScanDisplay_1,
            // ScanDisplay_2 or ScanDisplay_3.
            _display = _page.Find("ScanDisplay_" + UnityEngine.Random.Range(1, 4));
            _buttonBack = _display.Find("Back_Button/Back_Button");
            _back = _buttonBack.GetComponent<Button>();
            // Clearing first keeps OnBack from being attached twice when the same variant is
            // picked again.
            _back.onClick.RemoveAllListeners();
            _back.onClick.AddListener(OnBack);


            _tuchObject = new GameObject[6]
            {
            _display.Find("Red_1/Image").gameObject,
            _display.Find("Red_2/Image").gameObject,
            _display.Find("Green_1/Image").gameObject,
            _display.Find("Green_2/Image").gameObject,
            _display.Find("Blu_1/Image").gameObject,
            _display.Find("Blu_2/Image").gameObject
            };
            _wire = new Image[3] {
            _display.Find("Blu_Wire").GetComponent<Image>(),
            _display.Find("Green_Wire").GetComponent<Image>(),
            _display.Find("Red_Wire").GetComponent<Image>()
            };

            _defectWire = new Image[6] {
            _display.Find("Blu_Wire/Blu_Wire_defect").GetComponent<Image>(),
            _display.Find("Green_Wire/Green_Wire_defect").GetComponent<Image>(),
            _display.Find("Red_Wire/Red_Wire_defect").GetComponent<Image>(),
            _display.Find("Blu_Wire/Blu_Wire_defect (1)").GetComponent<Image>(),
            _display.Find("Green_Wire/Green_Wire_defect (1)").GetComponent<Image>(),
            _display.Find("Red_Wire/Red_Wire_defect (1)").GetComponent<Image>()
            };

         

            // The scale starts at 0.1 because both ShowScale and HideScale use 0.1 as their limit.
            // The back button grows with the display, so it starts at 0.1 too and ends at 1.
            _display.localScale = new Vector3(0.1f, 0.1f, 0.1f);
            _buttonBack.localScale = new Vector3(0.1f, 0.1f, 0.1f);
            // The back button stays hidden until ShowScale reaches full size.
            _buttonBack.gameObject.SetActive(false);

            Countt = 0;
        }

        private void OnBack()
        {
            // Starts shrinking right away, unlike Hide, which waits one second.
            AppManager.TimerManager.AddTimer(HideScale, new object[0], 0.001f, true);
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

        /// <summary>
        /// Пропишите позицию у картинка станции сканирования
        /// </summary>
        public void SetAtPos(Vector3 pos)
        {
            // Init must have run so that _display exists; _atPos is the end point of the show
            // lerp, and the display is also moved there immediately.
            _atPos = pos;
            _display.position = _atPos;
        }

        /// <summary>
        /// Показ окна станции сканирования
        /// </summary>
        public void Show()
        {
            // Picks a fresh variant and rebinds its back button before the page appears; _ofPos
            // keeps the value captured in Init.
            GetCustumWire();
            _display.gameObject.SetActive(true);
            _page.gameObject.SetActive(true);
            // Cleared again only at the end of HideScale.
            AppManager.QuestManager.isWorking = true;
            AppManager.TimerManager.AddTimer(ShowScale, new object[0], 0.001f, true);
        }

        /// <summary>
        /// Скрыть окно станции сканирования
        /// </summary>
        public void Hide()
        {
            // Waits one second on a non-repeating timer, then TimeHide starts the shrink.
            AppManager.TimerManager.AddTimer(TimeHide, new object[0], 1, false);
        }

        private void TimeHide(object[] p)
        {
            AppManager.TimerManager.AddTimer(HideScale, new object[0], 0.001f, true);
        }


        /// <summary>
        /// Начинает постепенно показывать окно диагностики двигателя. В окне увеличивается размер окна и кнопки закрыть.
        /// </summary>
        private void ShowScale(object[] p)
        {
            // x and y grow by 1.44 × deltaTime per tick, so at 60 fps (deltaTime ≈ 0.0167) that is
            // about 0.024 per tick, or roughly 38 ticks to go from 0.1 to 1; z grows by a fixed
            // 0.025 per tick.
            if (_display.localScale.x < 1)
            {
                _display.localScale += new Vector3(Time.deltaTime * 1.44f, Time.deltaTime * 1.44f, 0.025f);
                _buttonBack.localScale += new Vector3(Time.deltaTime * 1.44f, Time.deltaTime * 1.44f, 0.025f);
                // Lerp with t = 0.001 places the display 0.1% of the way from _ofPos to _atPos,
                // and the same point is set on every tick rather than accumulated.
                _display.position = Vector3.Lerp(_ofPos, _atPos, 0.001f);
            }
            else
            {
                // Ends its own timer; only now does the back button become clickable.
                AppManager.TimerManager.StopTimer(ShowScale);
                _buttonBack.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Начинает постепенно закрывать окно диагностики двигателя. В окне уменьшается размер окна и кнопки закрыть.
        /// </summary>
        private void HideScale(object[] p)
        {
            // Mirrors ShowScale, shrinking by the same per-tick amounts until x is at or below
            // 0.1, which is also the scale GetCustumWire sets for the next show.
            if (_display.localScale.x > 0.1f)
            {
                _display.localScale -= new Vector3(Time.deltaTime * 1.44f, Time.deltaTime * 1.44f, 0.025f);
                _buttonBack.localScale -= new Vector3(Time.deltaTime * 1.44f, Time.deltaTime * 1.44f, 0.025f);
                // The button is hidden on the first shrink tick so it cannot be clicked while the
                // animation runs.
                _buttonBack.gameObject.SetActive(false);
                _display.position = Vector3.Lerp(_atPos, _ofPos, 0.001f);
            }
            else
            {
                AppManager.TimerManager.StopTimer(HideScale);
                _page.gameObject.SetActive(false);
                // The fields are written directly instead of through the setters, so clearing them
                // does not run ChekComplict.
                _isRed = false;
                _isGreen = false;
                _isBlue = false;
                foreach (GameObject g in _tuchObject)
                {
                    g.SetActive(true);
                }
                for (int x = 0; x < _defectWire.Length; x++)
                {
                    _defectWire[x].enabled = true;
                }
                foreach (Image img in _wire)
                {
                    img.enabled = false;
                }
                AppManager.QuestManager.isWorking = false;
            }
        }
    }
}
