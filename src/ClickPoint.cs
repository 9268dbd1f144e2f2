/*
 * Makes a first-stage repair tool draggable. A press reparents the tool under the shared "Cursor"
 * object, offsets and enlarges it, and turns on raycasts for the active car's touch zones for this
 * Tool. While dragging, the cursor follows the pointer in canvas space. On release, the tool's
 * popup is closed if it has one, the selected tool is cleared and isActive is set. Update then
 * lerps the tool back to its start position. On arrival it reparents the tool home, restores the
 * tool panel and the back button, and asks QuestManager to check the first-stage quest for this
 * tool.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Linq;
using DarkTonic.MasterAudio;
using UnityEngine.EventSystems;

namespace DraleNor
{
    public class ClickPoint : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerDownHandler, IPointerUpHandler
    {
        /// <summary>
        /// Original parent, captured in Start before any reparenting. Update returns the tool here,
        /// and the release code compares names with it to tell whether the tool is still home.
        /// </summary>
        private Transform _transform;
        /// <summary>
        /// World position of the home slot, read only in Start. The tool always glides back to
        /// where it was when Start ran.
        /// </summary>
        private Vector3 _pos;
        public Enumerators.Tools Tool;
        private Transform Cursor;
        private Animator _animator;
        private Canvas Canvas;
        public Image Image;
        private ControllTools _controllTools;

        /// <summary>
        /// Child "Image" shown in place of the main image while PUMP or GAS is carried. It is
        /// assigned only for those two tools.
        /// </summary>
        private Image _pumpIcon;

        public bool IsStopCursor { get; set; }

        /// <summary>
        /// True while the tool glides home. It is set on release and cleared by Update on arrival.
        /// </summary>
        private bool isActive;
        /// <summary>
        /// Set after a press has already begun the drag, so the EventSystem's own OnBeginDrag
        /// returns early. It is cleared on release.
        /// </summary>
        private bool _isActivDrag;

        public void Start()
        {
            IsStopCursor = false;
            switch (Tool)
            {
                case Enumerators.Tools.PUMP:
                    _pumpIcon = transform.Find("Image").GetComponent<Image>();
                    _pumpIcon.enabled = false;
                    break;
                case Enumerators.Tools.GAS:
                    _pumpIcon = transform.Find("Image").GetComponent<Image>();
                    _pumpIcon.enabled = false;
                    _pumpIcon.transform.GetChild(0).gameObject.SetActive(false);
                    break;
             
            }

            Cursor = GameObject.Find("Cursor").transform;
            _transform = gameObject.transform.parent;
            _pos = transform.position;
            Image = gameObject.GetComponent<Image>();
            _animator = GetComponent<Animator>();
            
            // Registers this instance under its Tool so other code can reach it by tool kind.
            AppManager.AnimationManager.Get().ClickPointsFirst.Add(Tool, this);
            Canvas = AppManager.UiManager.Canvas.GetComponent<Canvas>();
            isActive = false;
            
            // The tool panel controller comes from the game page. It is switched off at drag start
            // and back on once the tool is home.
            var gp = AppManager.UiManager.Get(Enumerators.Page.GAME_PAGE) as GamePage;
            if (gp != null)
            {
                _controllTools = gp.PageTransform.GetComponent<ControllTools>();
            }
        }

        public void UseTool()
        {
            if (Tool == Enumerators.Tools.MOLOTOK)
            {
                AppManager.SoundManager.PlaySound(Enumerators.SoundCode.USE_MOLOTOK, false, 0.8f);
            }
        }

        /// <summary>
        /// Returns quietly when there is no Animator. The default argument clears the "IsRepair"
        /// flag.
        /// </summary>
        public void IsPlayAnimation(bool isActiv = false)
        {
            if (_animator == null)
            {
                return;
            }

            _animator.SetBool("IsRepair", isActiv);
        }


        public void OnBeginDrag(PointerEventData eventData)
        {
            if (_isActivDrag)
            {
                return;
            }
            // SetParent with false keeps local values, so each localPosition below is an offset
            // from the cursor. For example, GPL hangs 90 units left of and 90 units above the
            // pointer.
            transform.SetParent(Cursor, false);
            
            _controllTools.OffRaycastTarget();

            switch (Tool)
            {
                case Enumerators.Tools.GPL:
                    gameObject.transform.localPosition = new Vector3(-90f, 90f, 0f);
                    break;
                case Enumerators.Tools.MOLOTOK:
                    gameObject.transform.localPosition = new Vector3(-5f, 5f, 0f);
                    break;
                case Enumerators.Tools.RAG:
                    gameObject.transform.localPosition = new Vector3(-10f, 65f, 0f);
                    break;
                case Enumerators.Tools.PUMP:
                    gameObject.transform.localPosition = new Vector3(-120f, 0f, 0f);
                    // PUMP and GAS hide the main image and show the child icon instead. OnEndDrag
                    // swaps them back.
                    Image.enabled = false;
                    _pumpIcon.enabled = true;
                    break;
                case Enumerators.Tools.GAS:
                    gameObject.transform.localPosition = new Vector3(-200f, 100f, 0f);
                    Image.enabled = false;
                    _pumpIcon.enabled = true;
                    break;
            }
            
            gameObject.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            AppManager.SoundManager.PlaySound(Enumerators.SoundCode.GET_TOOL, false, 0.8f);
            Debug.Log("Enumerators.SoundCode.GET_TOOL");

            AppManager.QuestManager.ShowArrow(Enumerators.StateRepair.First, Tool.ToString());
            // Lets the active car's touch-zone images for this Tool receive pointer events while
            // the tool is carried. Update turns them off again once the tool is home.
            SetActivRaycastTarget(true);
        }

        /// <summary>
        /// Sets raycastTarget on every image listed for this Tool in the active car's TuchZoneTool.
        /// The default argument turns them off.
        /// </summary>
        private void SetActivRaycastTarget(bool isActiv = false)
        {
            foreach (var image in AppManager.GameManager.GetGameCarActiv().TuchZoneTool[Tool])
            {
                image.raycastTarget = isActiv;
            }
        }

        

        public void OnDrag(PointerEventData eventData)
        {
            // IsStopCursor freezes the cursor where it is. Update sets it back to false when the
            // tool arrives home.
            if (IsStopCursor)
            {
                return;
            }
            
            // Reads Input.mousePosition, not eventData. It converts that position to a
            // canvas-local point with the canvas camera, then back to world space for the cursor.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(
                Canvas.transform as RectTransform,
                Input.mousePosition, Canvas.worldCamera, out var pos);
            Vector3 mousePosition = Canvas.transform.TransformPoint(pos);
            Cursor.position = mousePosition;
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            _isActivDrag = false;
            
            switch (Tool)
            {
                case Enumerators.Tools.PUMP:
                    // The popup's IsPump is cleared before hiding, and only if the popup is a
                    // PSIpopup.
                    if (AppManager.UiManager.Get(Enumerators.Popup.PSI_POPUP) as PSIpopup != null)
                    {
                        (AppManager.UiManager.Get(Enumerators.Popup.PSI_POPUP) as PSIpopup).IsPump = false;
                    }
                    
                    AppManager.UiManager.HidePopup(Enumerators.Popup.PSI_POPUP);
                    AppManager.GameManager.Get().SelectingTool(Enumerators.Tools.NONE);
                    Image.enabled = true;
                    _pumpIcon.enabled = false;
                    IsPlayAnimation(false);
                    isActive = true;
                    AppManager.QuestManager.HideArrow(Enumerators.StateRepair.First, Tool.ToString());
                    break;
                case Enumerators.Tools.GAS:
                    if (AppManager.UiManager.Get(Enumerators.Popup.GAS_POPUP) as GasPopup != null)
                    {
                        (AppManager.UiManager.Get(Enumerators.Popup.GAS_POPUP) as GasPopup).IsPump = false;
                    }
                    
                    AppManager.UiManager.HidePopup(Enumerators.Popup.GAS_POPUP);
                    AppManager.GameManager.Get().SelectingTool(Enumerators.Tools.NONE);
                    Image.enabled = true;
                    _pumpIcon.enabled = false;
                    IsPlayAnimation(false);
                    isActive = true;
                    _pumpIcon.transform.GetChild(0).gameObject.SetActive(false);
                    AppManager.QuestManager.HideArrow(Enumerators.StateRepair.First, Tool.ToString());
                    break;
                case Enumerators.Tools.MOLOTOK:
                case Enumerators.Tools.RAG:
                    AppManager.GameManager.Get().SelectingTool(Enumerators.Tools.NONE);
                    IsPlayAnimation(false);
                    isActive = true;
                    AppManager.QuestManager.HideArrow(Enumerators.StateRepair.First, Tool.ToString());
                    break;
                case Enumerators.Tools.GPL:
                    // GPL finishes here only while its main image is visible. Otherwise nothing is
                    // released and isActive stays false until OnEndDragGPL is called.
                    if (Image.enabled)
                    {
                        OnEndDragGPL();
                    }
                    break;
            }

            
            // The check compares names, not references. After a normal release the parent is still
            // the cursor, so scale goes back from 1.5 to 1 while Update glides the tool home.
            if (_transform.name == gameObject.transform.parent.name)
            {
                return;
            }
            
            gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
        }
        
        

        public void OnEndDragGPL()
        {
            AppManager.GameManager.Get().SelectingTool(Enumerators.Tools.NONE);
            IsPlayAnimation(false);
            Image.enabled = true;
            isActive = true;
            AppManager.QuestManager.HideArrow(Enumerators.StateRepair.First, Tool.ToString());
            if (_transform.name == gameObject.transform.parent.name)
            {
                return;
            }
            
            gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
        }

        public void Update()
        {
            if (isActive)
            {   
                // Arrival threshold is 0.1 world units. Until then, LerpPos moves the tool a
                // fraction of the remaining distance each frame.
                if (Vector3.Distance(transform.position, _pos) < 0.1f)
                {
                    // Keeping the world position avoids a jump on reparenting. Sibling index 0
                    // puts the tool first among its siblings, so it is drawn behind them.
                    transform.SetParent(_transform, true);
                    transform.SetSiblingIndex(0);
                    isActive = false;
                    IsStopCursor = false;
                    SetActivRaycastTarget(false);
                    _controllTools.OnRaycastTarget();
                    
                    var gp = AppManager.UiManager.Get(Enumerators.Page.GAME_PAGE) as GamePage;
                    if (gp != null) gp._back.interactable = true;
                    
                    // The quest check runs only after the tool is back in its slot, not at
                    // release.
                    AppManager.QuestManager.CheckComplictQuest(Enumerators.StateRepair.First, Tool.ToString());
                    return;
                }
                LerpPos();
            }
        }

        /// <summary>
        /// Each frame covers 10 × deltaTime of the remaining gap, about 17% at 60 fps. When
        /// deltaTime exceeds 0.1, Lerp clamps t to 1 and the tool snaps home.
        /// </summary>
        public void LerpPos()
        {
            transform.position = Vector3.Lerp(transform.position, _pos, 10 * Time.deltaTime);
        }

        /// <summary>
        /// A press alone picks up the tool without any movement. It selects the tool, disables the
        /// back button, runs the begin-drag and drag steps, and only then sets _isActivDrag so the
        /// EventSystem's later begin-drag is skipped.
        /// </summary>
        public void OnPointerDown(PointerEventData eventData)
        {
            AppManager.GameManager.Get().SelectingTool(Tool);
            var gp = AppManager.UiManager.Get(Enumerators.Page.GAME_PAGE) as GamePage;
            if (gp != null) gp._back.interactable = false;
            OnBeginDrag(eventData);
            OnDrag(eventData);
            _isActivDrag = true;
        }

        /// <summary>
        /// Release runs the end-drag steps even without movement. After a real drag the EventSystem
        /// also calls OnEndDrag, so these steps then run twice.
        /// </summary>
        public void OnPointerUp(PointerEventData eventData)
        {
            OnEndDrag(eventData);
        }
    }
}
