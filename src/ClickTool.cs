/*
 * Gives second-stage repair tools, keyed by ToolsSecond, the same pick-up, carry and glide-home
 * cycle as ClickPoint. Update checks the second-stage quest on arrival. WIRE also shows a scan
 * window from the active car's RepairSecond. The window follows the pointer at a fixed offset
 * while an inner mask image is held at its starting world position. SPRAY_WITH_OIL drives a child
 * Animator through OnPshik and OffPshik. When Wrench is set, it receives the drag and end-drag
 * events and is cleared after release. Some releases are finished later through the public
 * OnEndDragWrench and OnEndDragWirte.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DarkTonic.MasterAudio;
using UnityEngine.EventSystems;

namespace DraleNor
{
    public class ClickTool : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerUpHandler, IPointerDownHandler
    {
        public Enumerators.ToolsSecond ToolsSecond;
        private Transform _transform;
        private Vector3 _pos;
        private Transform Cursor;
        private Animator _animatorSprayer;
        private Canvas Canvas;
        public Image Image;
        private ControllTools _controllTools;
        public GameObject ReGameObject;
        
        /// <summary>
        /// "Window_Scan" under the active car's RepairSecond. It is found only for WIRE.
        /// </summary>
        private Transform _objectCursorScan;
        /// <summary>
        /// World position of the mask image, stored at each drag start so OnDrag can hold the image
        /// there.
        /// </summary>
        private Vector3 _posState;
        private Transform _objectState;
        /// <summary>
        /// World-space offset of the scan window from the pointer.
        /// </summary>
        private Vector3 _statPosScan;
        
        public Transform ObjectCursorScan => _objectCursorScan;
        
        /// <summary>
        /// Public and set from outside. When present it gets OnDrag and OnEndDrag, and it is set to
        /// null after each release.
        /// </summary>
        public UIFixedWrench Wrench;
        
        public bool IsStopCursor { get; set; }

        private bool isActive;
        private bool _isActivDrag;
        
        public void Start()
        {
            Cursor = GameObject.Find("Cursor").transform;
            _transform = gameObject.transform.parent;
            _pos = transform.position;
            
            // Only the first instance for each ToolsSecond is registered. Later ones with the same
            // key are left out.
            if (!AppManager.AnimationManager.Get().ClickPointsSecond.ContainsKey(ToolsSecond))
            {
                AppManager.AnimationManager.Get().ClickPointsSecond.Add(ToolsSecond, this);    
            }
            
            Canvas = AppManager.UiManager.Canvas.GetComponent<Canvas>();
            Image = gameObject.GetComponent<Image>();

            var gp = AppManager.UiManager.Get(Enumerators.Page.GAME_PAGE) as GamePage;
            if (gp != null)
            {
                _controllTools = gp.PageTransform.GetComponent<ControllTools>();
            }

            switch (ToolsSecond)
            {
                case Enumerators.ToolsSecond.SPRAY_WITH_OIL:
                    _animatorSprayer = gameObject.transform.GetChild(0).GetComponent<Animator>();
                    break;
                case Enumerators.ToolsSecond.WIRE:
                    // WIRE needs "Window_Scan" and its "Mask_Window/Image_Scan_mask" child on the
                    // active car when Start runs. The window starts hidden.
                    _objectCursorScan = AppManager.GameManager.GetGameCarActiv().RepairSecond.transform.Find("Window_Scan");
                    _objectState = _objectCursorScan.Find("Mask_Window/Image_Scan_mask");
                    _objectCursorScan.gameObject.SetActive(false);
                    _statPosScan = new Vector3(-40f, 30f, 0f);
                    break;
            }
        }

        /// <summary>
        /// _animatorSprayer is assigned only for SPRAY_WITH_OIL, so OnPshik and OffPshik are meant
        /// for that tool.
        /// </summary>
        public void OnPshik()
        {
            _animatorSprayer.SetBool("Pshik", true);
        }

        public void OffPshik()
        {
            _animatorSprayer.SetBool("Pshik", false);
            AppManager.SoundManager.StopSound(Enumerators.SoundCode.USE_SPRAY_WITH_OIL);
        }
        
        public void OnBeginDrag(PointerEventData eventData)
        {
            // Unlike ClickPoint, the early return also clears the flag. After a press, the first
            // EventSystem begin-drag is skipped, but a later one runs in full.
            if (_isActivDrag)
            {
                _isActivDrag = false;
                return;
            }
            switch (ToolsSecond)
            {
                case Enumerators.ToolsSecond.METAL_BRUSH:
                    gameObject.transform.localPosition = new Vector3(-70f, 15f, 0f);
                    break;
                case Enumerators.ToolsSecond.SPRAY_WITH_OIL:
                    gameObject.transform.localPosition = new Vector3(-95f, 0f, 0f);
                    break;
                case Enumerators.ToolsSecond.WRENCH:
                    gameObject.transform.localPosition = new Vector3(-180f, 100f, 0f);
                    break;
                case Enumerators.ToolsSecond.WIRE:
                    // WIRE hides the main image, shows the scan window and stores the mask's
                    // position so OnDrag can pin it there.
                    Image.enabled = false;
                    _objectCursorScan.gameObject.SetActive(true);
                    _posState = _objectState.position;
                    break;
            }

            // SetParent with false keeps local values, so the offsets set above are relative to
            // the cursor. Carried second-stage tools use scale 1.
            transform.SetParent(Cursor, false);
            // Keeps the carried tool's own image from catching raycasts meant for the touch zones
            // under the pointer. It is set back at the end of OnEndDrag.
            Image.raycastTarget = false;
            _controllTools.OffRaycastTarget();
            gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
            AppManager.SoundManager.PlaySound(Enumerators.SoundCode.GET_TOOL, false, 0.8f);
            
            AppManager.QuestManager.ShowArrow(Enumerators.StateRepair.Second, ToolsSecond.ToString());
            SetActivRaycastTarget(true);
        }
        
        public void OnDrag(PointerEventData eventData)
        {
            if (IsStopCursor)
            {
                return;
            }
            
            RectTransformUtility.ScreenPointToLocalPointInRectangle(
                Canvas.transform as RectTransform,
                Input.mousePosition, Canvas.worldCamera, out var pos);
            Vector3 mousePosition = Canvas.transform.TransformPoint(pos);
            Cursor.position = mousePosition;

            // The window goes to the pointer plus (-40, 30) world units. The mask is then put back
            // at its stored world position, so it stays fixed while the window moves over it.
            if (ToolsSecond == Enumerators.ToolsSecond.WIRE)
            {
                _objectCursorScan.position = mousePosition + _statPosScan;
                _objectState.position = _posState;
            }

            if (Wrench == null)
            {
                return;
            }
            
            Wrench.OnDrag(eventData);
        }

        private void SetActivRaycastTarget(bool isActiv = false)
        {
            foreach (var image in AppManager.GameManager.GetGameCarActiv().TuchZoneTool2[ToolsSecond])
            {
                image.raycastTarget = isActiv;
            }
        }

        /// <summary>
        /// Lets other code pin the scan window at a given world position while keeping the mask
        /// image in place.
        /// </summary>
        public void FixPos(Vector3 pos)
        {
            _objectCursorScan.position = pos;
            _objectState.position = _posState;
        }
        
        public void OnEndDrag(PointerEventData eventData)
        {
            _isActivDrag = false;
            
            switch (ToolsSecond)
            {
                // When the tool is away from home, the 0.4 scale set inside OnEndDragWrench is
                // replaced by 1 here.
                case Enumerators.ToolsSecond.WRENCH:
                    if (Image.enabled)
                    {
                        OnEndDragWrench();
                    }
                    if (_transform.name == gameObject.transform.parent.name)
                    {
                        break;
                    }
                    gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
                    break;
                // The brush and the spray hide their arrow, stop their looping sound if it plays,
                // shrink to 0.4 and start the glide home. They do not reset the selected tool.
                case Enumerators.ToolsSecond.METAL_BRUSH:
                    AppManager.QuestManager.HideArrow(Enumerators.StateRepair.Second, ToolsSecond.ToString());
                    if (AppManager.SoundManager.IsPlaySound(Enumerators.SoundCode.USE_METAL_BRUSH))
                    {
                        AppManager.SoundManager.StopSound(Enumerators.SoundCode.USE_METAL_BRUSH);
                    }
                    gameObject.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
                    
                    isActive = true;
                    break;
                case Enumerators.ToolsSecond.SPRAY_WITH_OIL:
                    AppManager.QuestManager.HideArrow(Enumerators.StateRepair.Second, ToolsSecond.ToString());
                    
                    OffPshik();
                    if (AppManager.SoundManager.IsPlaySound(Enumerators.SoundCode.USE_SPRAY_WITH_OIL))
                    {
                        AppManager.SoundManager.StopSound(Enumerators.SoundCode.USE_SPRAY_WITH_OIL);
                    }
                    gameObject.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
                    
                    isActive = true;
                    AppManager.TimerManager.StopTimerAll();
                    break;
                case Enumerators.ToolsSecond.WIRE:
                    // While QuestManager.isWorking is true, release returns before everything
                    // below, including the raycast restore and Wrench forwarding. The tool stays
                    // under the cursor with the window shown until OnEndDragWirte is called.
                    if (AppManager.QuestManager.isWorking)
                    {
                        return;
                    }
                    
                    gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
                    _objectCursorScan.gameObject.SetActive(false);
                    Image.enabled = true;
                    isActive = true;
                    break;
            }
            
            // Every release that gets this far makes the tool's own image clickable again.
            Image.raycastTarget = true; 
            
            if (Wrench == null)
            {
                return;
            }
            
            Wrench.OnEndDrag(eventData);
            Wrench = null;
        }

        /// <summary>
        /// Deferred finish for WIRE: it hides the window, shows the image and starts the glide home
        /// at scale 0.8.
        /// </summary>
        public void OnEndDragWirte()
        {
            gameObject.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            _objectCursorScan.gameObject.SetActive(false);
            Image.enabled = true;
            isActive = true;
        }
        
        /// <summary>
        /// Clears the first-stage selection with Tools.NONE and starts the glide home. Scale
        /// becomes 0.4 only when the tool is away from home.
        /// </summary>
        public void OnEndDragWrench()
        {
            AppManager.GameManager.Get().SelectingTool(Enumerators.Tools.NONE);
            Image.enabled = true;
            isActive = true;
            
            AppManager.QuestManager.HideArrow(Enumerators.StateRepair.Second, ToolsSecond.ToString());
            if (_transform.name == gameObject.transform.parent.name)
            {
                return;
            }
            gameObject.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
        }

        public void Update()
        {
            if (isActive)
            {   
                if (Vector3.Distance(transform.position, _pos) < 0.1f)
                {
                    transform.SetParent(_transform, true);
                    
                    transform.SetSiblingIndex(0);
                    isActive = false;
                    _controllTools.OnRaycastTarget();
                    IsStopCursor = false;
                    SetActivRaycastTarget(false);

                    // isWorking is reset on arrival for every tool except WIRE, which leaves it as
                    // it is.
                    if (ToolsSecond != Enumerators.ToolsSecond.WIRE)
                    {
                        AppManager.QuestManager.isWorking = false;
                    }
                    
                    var gp = AppManager.UiManager.Get(Enumerators.Page.GAME_PAGE) as GamePage;
                    if (gp != null) gp._back.interactable = true;
                    
                    AppManager.QuestManager.CheckComplictQuest(Enumerators.StateRepair.Second, ToolsSecond.ToString());
                    return;
                }
                LerpPos();
            }
        }

        public void LerpPos()
        {
            transform.position = Vector3.Lerp(transform.position, _pos, 10 * Time.deltaTime);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            OnEndDrag(eventData);
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            // Re-reads home on each press, unlike ClickPoint, so the return target follows
            // wherever the slot currently is. A press while the tool glides back keeps its home.
            if (!isActive)
            {
                _pos = transform.position;
            }
            var gp = AppManager.UiManager.Get(Enumerators.Page.GAME_PAGE) as GamePage;
            if (gp != null) gp._back.interactable = false;
            OnBeginDrag(eventData);
            OnDrag(eventData);
            _isActivDrag = true;
        }
    }
}
