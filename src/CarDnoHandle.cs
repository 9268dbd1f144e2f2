using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace DraleNor
{
    /// <summary>
    /// A spot of the underside. Its touch zone is a raycast target only while its own tool is in hand, so an enter
    /// means that tool: the brush repairs it at once, the spray after a second, the wrench after a full turn of the
    /// bolt, and the wire scanner once the scan popup's three wires are joined.
    /// </summary>
    public class CarDnoHandle : MonoBehaviour, IPointerEnterHandler
    {
        public Enumerators.ToolsSecond Tool;

        public bool IsRepair { get; private set; }

        public void OnPointerEnter(PointerEventData eventData)
        {
            if (IsRepair)
            {
                return;
            }
            var tool = AppManager.AnimationManager.Get().ClickPointsSecond[Tool];
            switch (Tool)
            {
                case Enumerators.ToolsSecond.METAL_BRUSH:
                    if (!AppManager.SoundManager.IsPlaySound(Enumerators.SoundCode.USE_METAL_BRUSH))
                    {
                        AppManager.SoundManager.PlaySound(Enumerators.SoundCode.USE_METAL_BRUSH, true, 0.8f);
                    }
                    Repair();
                    break;
                case Enumerators.ToolsSecond.SPRAY_WITH_OIL:
                    // Releasing the spray stops all timers, so an early release leaves the spot as it was.
                    tool.OnPshik();
                    AppManager.SoundManager.PlaySound(Enumerators.SoundCode.USE_SPRAY_WITH_OIL, false, 0.8f);
                    AppManager.TimerManager.AddTimer(OnRepairSpray, new object[0], 1f, false);
                    break;
                case Enumerators.ToolsSecond.WRENCH:
                    GetComponent<UIFixedWrench>().OnFixed();
                    break;
                case Enumerators.ToolsSecond.WIRE:
                    var popup = AppManager.UiManager.Get(Enumerators.Popup.SCAN_DISPLAY_POPUP) as DisplayScanPopup;
                    popup.Handle = this;
                    popup.SetAtPos(transform.position);
                    AppManager.UiManager.ShowPopup(Enumerators.Popup.SCAN_DISPLAY_POPUP);
                    tool.IsStopCursor = true;
                    tool.FixPos(transform.position);
                    break;
            }
        }

        private void OnRepairSpray(object[] p)
        {
            Repair();
        }

        public void ComplictWrench()
        {
            Repair();
        }

        public void ComplictWire()
        {
            Repair();
            AppManager.UiManager.HidePopup(Enumerators.Popup.SCAN_DISPLAY_POPUP);
            AppManager.AnimationManager.Get().ClickPointsSecond[Enumerators.ToolsSecond.WIRE].OnEndDragWirte();
        }

        private void Repair()
        {
            GetComponent<Image>().enabled = false;
            IsRepair = true;
        }
    }
}
