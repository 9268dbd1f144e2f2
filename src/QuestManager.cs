using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DraleNor
{
    /// <summary>
    /// Подсказки и проверка этапов: one hint arrow on the held tool's touch zone, and the stage's completion check
    /// once a tool is home.
    /// </summary>
    public class QuestManager
    {
        private GameObject _arrow;

        /// <summary>
        /// True while the scan popup is open.
        /// </summary>
        public bool isWorking;

        /// <summary>
        /// The arrow stands on the first touch zone of that tool in the active car. It is made on first use.
        /// </summary>
        public void ShowArrow(Enumerators.StateRepair stage, string tool)
        {
            var car = AppManager.GameManager.GetGameCarActiv();
            List<Image> zones = stage == Enumerators.StateRepair.First
                ? car.TuchZoneTool[Enum.Parse<Enumerators.Tools>(tool)]
                : car.TuchZoneTool2[Enum.Parse<Enumerators.ToolsSecond>(tool)];
            if (zones.Count == 0)
            {
                return;
            }
            if (_arrow == null)
            {
                _arrow = UnityEngine.Object.Instantiate(Resources.Load("Object/Arrow") as GameObject);
                _arrow.transform.SetParent(AppManager.GameManager.CanvasGame.transform, false);
            }
            _arrow.transform.position = zones[0].transform.position;
            _arrow.SetActive(true);
        }

        public void HideArrow(Enumerators.StateRepair stage, string tool)
        {
            if (_arrow != null)
            {
                _arrow.SetActive(false);
            }
        }

        public void CheckComplictQuest(Enumerators.StateRepair stage, string tool)
        {
            switch (stage)
            {
                case Enumerators.StateRepair.First:
                    AppManager.GameManager.GetGameCarActiv().ChackFinalFirstStat();
                    break;
                case Enumerators.StateRepair.Second:
                    AppManager.GameManager.GetGameCarActiv().ChackFinalSecondStat();
                    break;
            }
        }

        public void DistroyObject()
        {
            if (_arrow != null)
            {
                UnityEngine.Object.Destroy(_arrow);
                _arrow = null;
            }
        }
    }
}
