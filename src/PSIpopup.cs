/*
 * Shows a pressure gauge popup that works like the gas popup but per tire. setPump attaches a
 * handle and sets the arrow to 180°, and Update turns the arrow while repairing the active car's
 * tire at the handle's tire index on each frame. When the arrow passes the end, it calls
 * ComplictPump on both the handle and the car, hides, and drops the handle.
 */
using UnityEngine;
using System;
using UnityEngine.Assertions;
using System.Collections.Generic;
namespace DraleNor
{
    public class PSIpopup : IUiElement
    {
        private readonly Transform _canvasTransform;
        private Transform _page;
        private GameObject _prefabs;
        private RectTransform _arrow;
        /// <summary>
        /// Two stored angles, one per tire index; Update lowers the entry at _handle.indexTire, so
        /// that index must be 0 or 1.
        /// </summary>
        private List<Vector3> _rotArrow;
        private Transform _displayTransform;
        private bool _isPump;
        private Canvas _canvas;
        private CarHandle _handle;
        /// <summary>
        /// Static, so every PSIpopup instance shares one lock.
        /// </summary>
        static object _sync = new object();
        /// <summary>
        /// Starts at 0; the first accepted setPump makes it 1, which gives a 0.5 per-frame
        /// decrement of the stored angle, and 0.25 after the second call.
        /// </summary>
        private int index = 0;

        public PSIpopup(GameObject canvas)
        {
            _canvasTransform = canvas.transform;
            _isPump = false;
            _rotArrow = new List<Vector3>();
        }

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
                return _prefabs ?? (_prefabs = GetResources("UI/Popup/PSI_Popup"));
            }
        }

        public void Init()
        {
            _page = UnityEngine.Object.Instantiate(Prefabs).transform;
            _page.SetParent(_canvasTransform, false);
            _arrow = _page.Find("Display/Arrow") as RectTransform;
            _displayTransform = _page.Find("Display");
            if(_arrow != null)
            {
                _rotArrow.Add(new Vector3(0, 0, 180));
                _rotArrow.Add(new Vector3(0, 0, 180));
            }

            _canvas = AppManager.UiManager.Canvas.GetComponent<Canvas>();
            Hide();
        }

        public void Reset()
        {
            // Replaces the list and refills it with two 180° entries, but only when the arrow was
            // found.
            _rotArrow = new List<Vector3>();
            if (_arrow != null)
            {
                _rotArrow.Add(new Vector3(0, 0, 180));
                _rotArrow.Add(new Vector3(0, 0, 180));
            }
        }

        public GameObject GetResources(string path)
        {
            return Resources.Load(path) as GameObject;
        }

        public void setPump( CarHandle handle)
        {
            if (handle.IsRepair)
            {
                return;
            }

            // Always restarts from 180°, not from the stored list values.
            _arrow.rotation = Quaternion.Euler(0, 0, 180);
            _handle = handle;
            _isPump = true;
            index++;
        }

        public void Update()
        {
            lock(_sync)
            {
                // The Euler z falls from 180° toward 0° as the arrow turns and wraps to just under
                // 360° past zero, which is ≥ 333, so the turn ends after about 180° of travel,
                // roughly 8.6 s at 21° per second.
                if (_arrow.rotation.eulerAngles.z < 333)
                {
                    if (IsPump)
                    {
                        // A handle must be attached while IsPump is true, since its indexTire is
                        // read here.
                        _rotArrow[_handle.indexTire] = new Vector3(0, 0, _rotArrow[_handle.indexTire].z - (0.5f / index));

                        _arrow.Rotate(0, 0, -Time.deltaTime * 21);
                        if (_handle != null)
                        {
                            // Repairs the tire on every frame of the turn, not only at the end.
                            AppManager.GameManager.Get().GetGameCarActiv().RepairTire(_handle.indexTire);
                        }
                    }
                }
                else 
                {
                    if (_handle != null && !_handle.IsRepair)
                    {

                        // Both the handle and the car are told that this tire is done.
                        _handle.ComplictPump();
                        AppManager.GameManager.Get().GetGameCarActiv().complictPump(_handle.indexTire);
                        Hide();
                        _handle = null;
                        IsPump = false;

                    }
                }
            }
           
        }

        public void Show()
        {
            Vector2 movePos;

            RectTransformUtility.ScreenPointToLocalPointInRectangle(_canvas.GetComponent<Transform>() as RectTransform, Input.mousePosition, _canvas.worldCamera , out movePos);
 
            var posEffect = _canvas.transform.TransformPoint (movePos);

            // Places the display 55 units above the mouse in world space.
            _displayTransform.position = posEffect - new Vector3(0, -55, 0);

            AppManager.SoundManager.PlaySound(Enumerators.SoundCode.USE_TOOL_PUMP, true, 0.8f);


            _page.gameObject.SetActive(true);
        }

        public void Hide()
        {
            AppManager.SoundManager.StopLoopSound(Enumerators.SoundCode.USE_TOOL_PUMP);
            _page.gameObject.SetActive(false);
        }
    }
}
