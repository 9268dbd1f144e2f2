using UnityEngine;
using UnityEngine.UI;

namespace DraleNor
{
    /// <summary>
    /// Наклейки: the chosen sticker's image on the car body (ThirdRepair/Tire/Back/&lt;STIKER_n&gt;) is shown.
    /// </summary>
    public class StikerCar : IObjectScenThird
    {
        private readonly Transform _back;

        public StikerCar(Transform obj)
        {
            _back = obj.Find("Tire/Back");
        }

        public void SelectContent(object param)
        {
            _back.Find(((Enumerators.Stiker)param).ToString()).GetComponent<Image>().enabled = true;
        }

        public void Update()
        {
        }

        public void FixedUpdate()
        {
        }
    }
}
