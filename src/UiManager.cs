/*
 * Builds every page and popup once, in the constructor, handing each the object found under the
 * name "Canvas", and keeps them in two tables keyed by their enum values. Init, Update and Reset
 * pass the call on to each element, the pages before the popups. Get, ShowPopup and HidePopup look
 * one element up by its key, so a key not entered in the constructor throws KeyNotFoundException.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DraleNor
{
    /// <summary>
    /// Страницы и окна интерфейса, созданные на сцене "Canvas".
    /// </summary>
    public class UiManager
    {
        private readonly Dictionary<Enumerators.Page, IUiElement> _pages;
        private readonly Dictionary<Enumerators.Popup, IUiElement> _popups;

        public UiManager()
        {
            // Canvas is set before the tables are built because every element constructor below
            // receives it; Find gives null when no active object has that name.
            Canvas = GameObject.Find("Canvas");
            _pages = new Dictionary<Enumerators.Page, IUiElement>
            {
                {Enumerators.Page.START_PAGE, new StartPage(Canvas)},
                {Enumerators.Page.GAME_PAGE, new GamePage(Canvas)}
            };
            _popups = new Dictionary<Enumerators.Popup, IUiElement>
            {
                {Enumerators.Popup.PSI_POPUP, new PSIpopup(Canvas)},
                {Enumerators.Popup.GAS_POPUP, new GasPopup(Canvas)},
                {Enumerators.Popup.SCAN_DISPLAY_POPUP, new DisplayScanPopup(Canvas)},
                {Enumerators.Popup.COLORS_POPUP, new PalitraColor(Canvas)},
                {Enumerators.Popup.STIKER_POPUP, new StikerPopup(Canvas)},
                {Enumerators.Popup.FINISH_POPUP, new FinishPopup(Canvas)}
            };
        }

        public GameObject Canvas { get; private set; }

        private IEnumerable<IUiElement> Elements
        {
            // Concatenated anew on each read, so it yields both pages first and then the popups.
            get { return _pages.Values.Concat(_popups.Values); }
        }

        public void Init()
        {
            foreach (var element in Elements)
            {
                element.Init();
            }
        }

        public IUiElement Get(Enumerators.Page page)
        {
            return _pages[page];
        }

        public IUiElement Get(Enumerators.Popup popup)
        {
            return _popups[popup];
        }

        public void ShowPopup(Enumerators.Popup popup)
        {
            _popups[popup].Show();
        }

        public void HidePopup(Enumerators.Popup popup)
        {
            _popups[popup].Hide();
        }

        public void Update()
        {
            foreach (var element in Elements)
            {
                element.Update();
            }
        }

        public void Reset()
        {
            foreach (var element in Elements)
            {
                element.Reset();
            }
        }
    }
}
