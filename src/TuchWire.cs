/*
 * Handles a press on one wire end in the scan popup: the end hides itself, and once the other end
 * of the same colour is hidden too, the joined wire is shown, its two defect images hidden, and
 * the popup's flag for that colour set.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace DraleNor
{
    /// <summary>
    /// One end of a broken wire in the scan popup (ScanDisplay_N/&lt;Red|Green|Blu&gt;_&lt;1|2&gt;/Image). Pressed, it
    /// hides; once both ends of its colour are hidden the wire is joined.
    /// </summary>
    public class TuchWire : MonoBehaviour, IPointerDownHandler
    {
        public void OnPointerDown(PointerEventData eventData)
        {
            gameObject.SetActive(false);
            var display = transform.parent.parent;
            // The colour is the parent's name before its first underscore, e.g. "Green_2" gives
            // "Green".
            var color = transform.parent.name.Split('_')[0];
            if (display.Find(color + "_1/Image").gameObject.activeSelf || display.Find(color + "_2/Image").gameObject.activeSelf)
            {
                return;
            }
            var wire = display.Find(color + "_Wire");
            wire.GetComponent<Image>().enabled = true;
            wire.Find(color + "_Wire_defect").GetComponent<Image>().enabled = false;
            wire.Find(color + "_Wire_defect (1)").GetComponent<Image>().enabled = false;

            var popup = AppManager.UiManager.Get(Enumerators.Popup.SCAN_DISPLAY_POPUP) as DisplayScanPopup;
            switch (color)
            {
                case "Red":
                    popup.RedWire = true;
                    break;
                case "Green":
                    popup.GreenWire = true;
                    break;
                // Any colour other than Red or Green counts as blue.
                default:
                    popup.BlueWire = true;
                    break;
            }
        }
    }
}
