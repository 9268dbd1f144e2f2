/*
 * Sets the raycast target on the Image of each ClickPoint and ClickTool under this object, so that
 * one call lets all tools of the first two stages take pointer hits or ignores them all.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DraleNor
{
    /// <summary>
    /// Блокировка инструментов: switches the raycast target of the game page's tools' images.
    /// </summary>
    public class ControllTools : MonoBehaviour
    {
        public void OffRaycastTarget()
        {
            SetRaycastTarget(false);
        }

        public void OnRaycastTarget()
        {
            SetRaycastTarget(true);
        }

        private void SetRaycastTarget(bool isActiv)
        {
            // Passing true also reaches tools on inactive children, so a hidden stage panel keeps
            // the setting when shown.
            foreach (var tool in GetComponentsInChildren<ClickPoint>(true))
            {
                tool.GetComponent<Image>().raycastTarget = isActiv;
            }
            foreach (var tool in GetComponentsInChildren<ClickTool>(true))
            {
                tool.GetComponent<Image>().raycastTarget = isActiv;
            }
        }
    }
}
