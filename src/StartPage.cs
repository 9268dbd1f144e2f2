/*
 * Builds the car-choice page from a prefab under the given canvas and wraps each PointButton found
 * in it, inactive ones included, as a CarButton whose level and index are its position in that
 * list. Init must run once before Show or Hide, which use the page it creates. Show also brings
 * back and clears any chosen car, and AnimationRun drives off only the chosen one.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DraleNor
{
    /// <summary>
    /// Выбор машины: one CarButton for each of the page's seven buttons (button i: Level i, index i).
    /// </summary>
    public class StartPage : IUiElement
    {
        private readonly Transform _canvasTransform;
        private Transform _page;
        private GameObject _prefabs;
        private readonly List<CarButton> _carButtons;

        public StartPage(GameObject canvas)
        {
            _canvasTransform = canvas.transform;
            _carButtons = new List<CarButton>();
        }

        public GameObject Prefabs
        {
            get
            {
                // The prefab is loaded on first use and kept; a null load leaves the field null,
                // so the next access loads again.
                return _prefabs ?? (_prefabs = GetResources("UI/Page/StartPage"));
            }
        }

        public void Init()
        {
            _page = UnityEngine.Object.Instantiate(Prefabs).transform;
            _page.SetParent(_canvasTransform, false);
            // Passing true includes inactive buttons; the order found sets each one's number, e.g.
            // the third button gets Level 2 and index 2.
            var buttons = _page.GetComponentsInChildren<PointButton>(true);
            for (var i = 0; i < buttons.Length; i++)
            {
                _carButtons.Add(new CarButton(buttons[i], (Enumerators.Level)i, i));
            }
            // The page starts hidden until Show is called.
            Hide();
        }

        public GameObject GetResources(string path)
        {
            return Resources.Load(path) as GameObject;
        }

        /// <summary>
        /// The chosen car drives off.
        /// </summary>
        public void AnimationRun()
        {
            foreach (var carButton in _carButtons)
            {
                if (carButton.IsActiv)
                {
                    carButton.OnAnimationRun();
                }
            }
        }

        public void AnimationStop()
        {
            foreach (var carButton in _carButtons)
            {
                carButton.OnStopAnimation();
            }
        }

        public void Update()
        {

        }

        public void Reset()
        {

        }

        /// <summary>
        /// The car that was chosen comes back and is cleared, so a car can be chosen again.
        /// </summary>
        public void Show()
        {
            foreach (var carButton in _carButtons)
            {
                if (carButton.IsActiv)
                {
                    carButton.OnAnimationBack();
                    // Cleared after the back animation so the next Show does not replay it.
                    carButton.IsActiv = false;
                }
            }
            _page.gameObject.SetActive(true);
        }

        public void Hide()
        {
            _page.gameObject.SetActive(false);
        }
    }
}
