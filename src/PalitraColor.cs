/*
 * Provides a colour picker. A fixed table maps each colour enum value to RGBA, and Init binds each
 * enum value, in order, to a child button. A click hands that colour to the active tool of the
 * current car's RepairsThird and closes the popup. Show pauses RepairsThird and grows the buttons
 * on a timer, and Hide unpauses it and collapses them.
 */
using UnityEngine;
using System;
using UnityEngine.Assertions;
using System.Collections.Generic;
using UnityEngine.UI;

namespace DraleNor
{
    public class PalitraColor : IUiElement
    {
        private readonly Transform _canvasTransform;

        private Transform _page;
        private GameObject _prefabs;
        private Transform _groupButtonColor;
        private List<Transform> _buttonsColor;
        /// <summary>
        /// Ten entries; their 0–255 components convert to 0–1 floats when returned as Color.
        /// </summary>
        private Dictionary<Enumerators.Colors, Color32> _color32s;


        public PalitraColor(GameObject canvas)
        {
            _canvasTransform = canvas.transform;
            _buttonsColor = new List<Transform>();
            _color32s = new Dictionary<Enumerators.Colors, Color32>()
            {
                {Enumerators.Colors.COLOR_1, new Color32(240, 20, 20, 255)},
                {Enumerators.Colors.COLOR_2, new Color32(147, 232, 0, 255)},
                {Enumerators.Colors.COLOR_3, new Color32(255, 148, 230, 255)},
                {Enumerators.Colors.COLOR_4, new Color32(255, 30, 138, 255)},
                {Enumerators.Colors.COLOR_5, new Color32(255, 255, 255, 255)},
                {Enumerators.Colors.COLOR_6, new Color32(0, 162, 255, 255)},
                {Enumerators.Colors.COLOR_7, new Color32(255, 219, 0, 255)},
                {Enumerators.Colors.COLOR_8, new Color32(177, 217, 248, 255)},
                {Enumerators.Colors.COLOR_9, new Color32(255, 62, 0, 255)},
                {Enumerators.Colors.COLOR_10, new Color32(197, 107, 255, 255)},
            };
        }

        public GameObject Prefabs
        {
            get
            {
                return _prefabs ?? (_prefabs = GetResources("UI/Popup/Colors_Popup"));
            }
        }

        /// <summary>
        /// Falls back to white for any enum value without an entry.
        /// </summary>
        public Color GeColor(Enumerators.Colors color)
        {
            if (_color32s.ContainsKey(color))
            {
                return _color32s[color];
            }
            return Color.white;
        }

        public void Init()
        {
            _page = UnityEngine.Object.Instantiate(Prefabs).transform;
            _page.SetParent(_canvasTransform, false);
            int i = 0;

            _groupButtonColor = _page.Find("Colors_Popup");
            // The n-th enum value is bound to the n-th child of Colors_Popup, so the group needs
            // at least as many children as there are enum values; extra children get no listener.
            foreach (Enumerators.Colors c in Enum.GetValues(typeof(Enumerators.Colors)))
            {
                var b = _groupButtonColor.GetChild(i).gameObject.GetComponent<Button>();
                // Each button gets its own ButtonColor, which holds the colour resolved at this
                // point.
                b.onClick.AddListener(new ButtonColor(c, this).SetColor);
                i++;
                _buttonsColor.Add(b.transform);
            }
            foreach (Transform t in _buttonsColor)
            {
                // The first Show grows the buttons from 0.1, not from 0.
                t.localScale = new Vector3(0.1f, 0.1f, 0.1f);
            }
            _page.gameObject.SetActive(false);
            _groupButtonColor.gameObject.SetActive(false);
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
            _groupButtonColor.gameObject.SetActive(true);
            AppManager.TimerManager.AddTimer(ShowScale, new object[0], 0.001f, true);
        }

        private void ShowScale(object[] p)
        {
            // Only the first button is checked, and all buttons grow together by 0.05 per tick:
            // about 18 ticks from 0.1 to 1, or about 20 from 0 after a Hide.
            if (_buttonsColor[0].localScale.x < 1)
            {
                foreach (Transform t in _buttonsColor)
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
            // Unpauses before the buttons collapse; setting them to zero scale means the next Show
            // grows them from 0.
            AppManager.GameManager.GetGameCarActiv().RepairsThird.IsPause = false;
            foreach (Transform t in _buttonsColor)
            {
                t.localScale = new Vector3(0, 0, 0);
            }
            _page.gameObject.SetActive(false);
        }
    }

    public class ButtonColor
    {
        /// <summary>
        /// The colour is resolved once, in the constructor.
        /// </summary>
        private Color _color;
        private PalitraColor _palitraColor;

        public ButtonColor(Enumerators.Colors colors, PalitraColor palitraColor)
        {
            _color = palitraColor.GeColor(colors);
            _palitraColor = palitraColor;
        }

        public void SetColor()
        {
            AppManager.SoundManager.PlaySound(Enumerators.SoundCode.CLICK_2, false, 0.5f);
            // Hides first, so RepairsThird is unpaused before the tool receives the colour.
            _palitraColor.Hide();
            AppManager.GameManager.GetGameCarActiv().RepairsThird.ActiveTool.SelectContent(_color);

        }
    }
}
