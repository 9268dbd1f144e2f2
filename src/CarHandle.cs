using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace DraleNor
{
    /// <summary>
    /// A damaged spot of the first stage. Entered while its own tool is in hand, it is repaired: at once (MOLOTOK,
    /// RAG), a second later (GPL), or once the pump or fuel gauge is full (PUMP, GAS).
    /// </summary>
    public class CarHandle : MonoBehaviour, IPointerEnterHandler
    {
        public Enumerators.Tools Tool;

        /// <summary>
        /// The tyre pair that a PUMP handle inflates: 0 or 1.
        /// </summary>
        public int indexTire;

        public bool IsRepair { get; private set; }

        public void OnPointerEnter(PointerEventData eventData)
        {
            if (IsRepair || AppManager.GameManager.Get().Tool != Tool)
            {
                return;
            }
            var tool = AppManager.AnimationManager.Get().ClickPointsFirst[Tool];
            switch (Tool)
            {
                case Enumerators.Tools.PUMP:
                    AppManager.UiManager.ShowPopup(Enumerators.Popup.PSI_POPUP);
                    (AppManager.UiManager.Get(Enumerators.Popup.PSI_POPUP) as PSIpopup).setPump(this);
                    break;
                case Enumerators.Tools.GAS:
                    AppManager.UiManager.ShowPopup(Enumerators.Popup.GAS_POPUP);
                    (AppManager.UiManager.Get(Enumerators.Popup.GAS_POPUP) as GasPopup).setPump(this);
                    break;
                case Enumerators.Tools.GPL:
                    // The tool stays on the spot for a second, then the spot is repaired and the tool goes home.
                    tool.Image.enabled = false;
                    tool.IsStopCursor = true;
                    AppManager.TimerManager.AddTimer(OnRepairGPL, new object[0], 1f, false);
                    break;
                case Enumerators.Tools.MOLOTOK:
                    tool.UseTool();
                    Repair();
                    break;
                case Enumerators.Tools.RAG:
                    Repair();
                    break;
            }
        }

        private void OnRepairGPL(object[] p)
        {
            Repair();
            AppManager.AnimationManager.Get().ClickPointsFirst[Tool].OnEndDragGPL();
        }

        public void ComplictPump()
        {
            Repair();
        }

        public void ComplictGas()
        {
            Repair();
        }

        private void Repair()
        {
            GetComponent<Image>().enabled = false;
            IsRepair = true;
            AppManager.AnimationManager.Get().ClickPointsFirst[Tool].IsPlayAnimation(true);
        }
    }
}
