using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace DraleNor
{
    /// <summary>
    /// The wrench on a bolt: its image (the first child) turns with the pointer round the bolt, and a full turn
    /// repairs the bolt's handle.
    /// </summary>
    public class UIFixedWrench : MonoBehaviour
    {
        private Image _image;
        private ClickTool _tool;
        private float _angle;

        private void Awake()
        {
            _image = transform.GetChild(0).GetComponent<Image>();
        }

        /// <summary>
        /// The wrench in hand is put on the bolt: its image is hidden and this one shown, and its drags come here.
        /// </summary>
        public void OnFixed()
        {
            _tool = AppManager.AnimationManager.Get().ClickPointsSecond[Enumerators.ToolsSecond.WRENCH];
            _tool.Wrench = this;
            _tool.Image.enabled = false;
            _image.enabled = true;
            _angle = 0;
        }

        public void OnDrag(PointerEventData eventData)
        {
            Vector2 bolt = transform.position;
            var angle = Vector2.SignedAngle(eventData.position - eventData.delta - bolt, eventData.position - bolt);
            _image.transform.Rotate(0, 0, angle);
            _angle += angle;
            if (Mathf.Abs(_angle) >= 360)
            {
                GetComponent<CarDnoHandle>().ComplictWrench();
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            _image.enabled = false;
            _tool.OnEndDragWrench();
        }
    }
}
