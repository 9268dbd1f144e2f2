/*
 * Shows a fuel gauge popup at the mouse position. setPump attaches a car handle and starts the
 * arrow turning, and Update, called from outside, turns it until it reaches zero, then reports the
 * refuel to the handle and hides. The looping tool sound starts in Show and stops in Hide.
 */
using UnityEngine;
using System;
using UnityEngine.Assertions;

namespace DraleNor
{
    public class GasPopup : IUiElement
    {
        private readonly Transform _canvasTransform;
        private Transform _page;
        private GameObject _prefabs;
        private RectTransform _arrow;
        /// <summary>
        /// Stored arrow angle: setPump and Reset apply it to the arrow, and Update lowers it while
        /// pumping.
        /// </summary>
        private Vector3 _rotarrow;
        private Transform _displayTransform;
        private Canvas _canvas;
        /// <summary>
        /// Starts at 1 and grows with each accepted setPump, so the per-frame decrement of
        /// _rotarrow shrinks: 0.3 after the first call and 0.2 after the second.
        /// </summary>
        private int index;
        private bool _isPump;
        private CarHandle _handle;

        public GasPopup(GameObject canvas)
        {
            _canvasTransform = canvas.transform;

        }

        /// <summary>
        /// Закачивание бензна в бак
        /// </summary>
        public bool IsPump
        {
            get
            {
                return _isPump;
            }
            set
            {
                _isPump = value;
            }
        }

        public GameObject Prefabs
        {
            get
            {
                return _prefabs ?? (_prefabs = GetResources("UI/Popup/GAS_Popup"));
            }
        }

        public void Init()
        {
            _page = UnityEngine.Object.Instantiate(Prefabs).transform;
            _page.SetParent(_canvasTransform, false);
            _arrow = _page.Find("Display/Arrow") as RectTransform;
            _displayTransform = _page.Find("Display");

            if (_arrow != null)
            {
                _rotarrow = new Vector3(0, 0, 180);
            }

            index = 1;

            _canvas = AppManager.UiManager.Canvas.GetComponent<Canvas>();

            Hide();
        }

        public void Reset()
        {
            _rotarrow = new Vector3(0, 0, 180);
            _arrow.rotation = Quaternion.Euler(_rotarrow);
        }

        public GameObject GetResources(string path)
        {
            return Resources.Load(path) as GameObject;
        }

        public void setPump(CarHandle handle)
        {
            // A handle already marked IsRepair is ignored.
            if (handle.IsRepair)
            {
                return;
            }

            _arrow.rotation = Quaternion.Euler(_rotarrow);
            _handle = handle;
            _isPump = true;
            index++;
        }

        public void Update()
        {
            // For a pure z rotation the quaternion's z equals sin(angle/2): it is 1 at 180° and
            // falls to 0 as the arrow reaches 0°, which takes about 8.6 s at 21° per second.
            if (_arrow.rotation.z > 0)
            {
                if (IsPump)
                {
                    _rotarrow = new Vector3(0, 0, _rotarrow.z - (0.6f / index));

                    _arrow.Rotate(0, 0, -Time.deltaTime * 21);

                }
            }
            else if (_handle != null)
            {
                // Completion requires pumping to still be on and the handle not yet repaired;
                // ComplictGas is then called once and the handle is dropped.
                if (!IsPump)
                {
                    return;
                }

                if (!_handle.IsRepair)
                {
                    _handle.ComplictGas();
                    Hide();
                    _handle = null;
                    IsPump = false;
                }
            }
        }

        public void Show()
        {
            Vector2 movePos;

            // Converts the mouse position into canvas-local space and then back to world space, so
            // the display appears near the mouse.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(_canvas.GetComponent<Transform>() as RectTransform, Input.mousePosition, _canvas.worldCamera, out movePos);

            var posEffect = _canvas.transform.TransformPoint(movePos);

            // Subtracting a negative y places the display 55 units above the mouse.
            _displayTransform.position = posEffect - new Vector3(0, -55, 0);

            AppManager.SoundManager.PlaySound(Enumerators.SoundCode.USE_TOOL_GAS, true, 0.8f);

            _page.gameObject.SetActive(true);
        }

        public void Hide()
        {
            AppManager.SoundManager.StopLoopSound(Enumerators.SoundCode.USE_TOOL_GAS);
            _page.gameObject.SetActive(false);
        }
    }
}
