/*
 * Provides a sticker picker built like the colour picker. Init binds each sticker enum value
 * except NONE to a child button in order, and Show pauses RepairsThird and grows the buttons on a
 * timer. A click passes the sticker to the current car's active tool and then hides, which
 * unpauses RepairsThird and collapses the buttons.
 */
using UnityEngine;
using System;
using UnityEngine.Assertions;
using System.Collections.Generic;
using UnityEngine.UI;

namespace DraleNor
{
    public class StikerPopup : IUiElement
    {
        private readonly Transform _canvasTransform;

        private Transform _page;
        private GameObject _prefabs;
        private Transform _groupButtonStiker;
        private List<Transform> _buttonStiker;

        public StikerPopup(GameObject canvas)
        {
            _canvasTransform = canvas.transform;
            _buttonStiker = new List<Transform>();
        }

        public GameObject Prefabs
        {
            get
            {
                return _prefabs ?? (_prefabs = GetResources("UI/Popup/Sticker_Popup"));
            }
        }

        public void Init()
        {
            _page = UnityEngine.Object.Instantiate(Prefabs).transform;
            _page.SetParent(_canvasTransform, false);
            int i = 0;

            _groupButtonStiker = _page.Find("Sticker_Popup");
            foreach (Enumerators.Stiker c in Enum.GetValues(typeof(Enumerators.Stiker)))
            {
                // NONE gets no button and does not consume a child, so the first real sticker maps
                // to child 0.
                if (c == Enumerators.Stiker.NONE)
                {
                    continue;
                }
                var b = _groupButtonStiker.GetChild(i).gameObject.GetComponent<Button>();
                b.onClick.AddListener(new ButtonStiker(c, this).SetStiker);
                i++;
                _buttonStiker.Add(b.transform);
            }
            foreach (Transform t in _buttonStiker)
            {
                // Starting scale for the first Show.
                t.localScale = new Vector3(0.1f, 0.1f, 0.1f);
            }
            _page.gameObject.SetActive(false);
            _groupButtonStiker.gameObject.SetActive(false);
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
            AppManager.GameManager.GetGameCarActiv().RepairsThird.IsPause = true;
            _groupButtonStiker.gameObject.SetActive(true);
            AppManager.TimerManager.AddTimer(ShowScale, new object[0], 0.001f, true);
        }

        private void ShowScale(object[] p)
        {
            // Same growth as the colour popup: 0.05 per tick on every button, judged by the first
            // one.
            if (_buttonStiker[0].localScale.x < 1)
            {
                foreach (Transform t in _buttonStiker)
                {
                    t.localScale += new Vector3(0.05f, 0.05f, 0.05f);
                }
            }
            else
            {
                AppManager.TimerManager.StopTimer(ShowScale);
            }
        }

        public void Hide()
        {
            AppManager.GameManager.GetGameCarActiv().RepairsThird.IsPause = false;
            foreach (Transform t in _buttonStiker)
            {
                // Zero scale means the next Show grows the buttons from 0; the group is also
                // deactivated here, and Show reactivates it.
                t.localScale = new Vector3(0, 0, 0);
            }
            _page.gameObject.SetActive(false);
            _groupButtonStiker.gameObject.SetActive(false);

        }
    }

    public class ButtonStiker
    {
        /// <summary>
        /// Init never creates one of these for NONE.
        /// </summary>
        private Enumerators.Stiker _stik;
        private StikerPopup _stikerPopup;

        public ButtonStiker(Enumerators.Stiker stik, StikerPopup stikerPopup)
        {
            _stik = stik;
            _stikerPopup = stikerPopup;
        }

        public void SetStiker()
        {
            AppManager.SoundManager.PlaySound(Enumerators.SoundCode.CLICK_2, false, 0.5f);
            // The tool receives the sticker before the popup hides and RepairsThird is unpaused.
            AppManager.GameManager.GetGameCarActiv().RepairsThird.ActiveTool.SelectContent(_stik);
            _stikerPopup.Hide();

        }
    }
}
