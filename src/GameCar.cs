/*
 * Runs one car-repair round. PlayGame instantiates the level prefab picked by Enumerators.Level
 * and a separate animated car. It collects the first- and second-stage repair handles and touch
 * images, then starts a timer chain that plays the intro and enters the first stage. NextState
 * moves START → First → Second → Third → Finish, advancing only when the matching Is…Repair flag
 * is true; ChackFinalFirstStat, ChackFinalSecondStat and DesignCar.IsRepair set those flags. At
 * Finish the third stage's tire texture and disc sprite are copied onto the animated car, and
 * DistroyGame destroys both instances and all pending timers. PaintCar, built with a DesignCar,
 * paints pointer drags onto its own copy of a texture.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Object = UnityEngine.Object;
using System;
using DraleNor;

namespace DraleNor
{
    /// <summary>
    /// Игровой Авто сценарии
    /// </summary>
	public class GameCar : IGameService
    {
        #region Private

        /// <summary>
        /// Set once by the constructor; PlayGame parents each new level object under it without
        /// keeping world position.
        /// </summary>
        private Transform _parentTransform;
        /// <summary>
        /// Lazy caches for the current _level; PlayGame clears both when the level changes, so
        /// replaying the same level reuses the loaded prefabs.
        /// </summary>
        private GameObject _prefabs;
        private GameObject _prefabsAnim;
        private Enumerators.Level _level;
        private Transform _objectLevel;
        private Enumerators.StateRepair _stateRepair;
        private GamePage _page;		

        #endregion

        #region Statick

        /// <summary>
        /// Holds the level object from the latest PlayGame; each call replaces it.
        /// </summary>
        public static GameObject mh_CanvasGameCar;

        #endregion

        #region Events

        #endregion

        #region Delegates

        #endregion
        public Enumerators.Level Level
        {
            get { return _level; }
        }

        public Enumerators.StateRepair StateRepair
        {
            get { return _stateRepair; }
        }

        #region Reference

        #endregion

        #region Fields

        /// <summary>
        /// Filled by PlayGame, one list per Tools value except NONE, holding the CarHandle of each
        /// child of FirstRepair/&lt;tool&gt;; FinalStat reads IsRepair on every entry.
        /// </summary>
        Dictionary<Enumerators.Tools, List<CarHandle>> _repairsFirst;

        /// <summary>
        /// Same as the first-stage map, but taken from the SecondRepair_N variant that PlayGame
        /// picked at random.
        /// </summary>
        Dictionary<Enumerators.ToolsSecond, List<CarDnoHandle>> _repairsSecond;

        private DesignCar _repairsThird;

        public DesignCar RepairsThird
        {
            get { return _repairsThird; }
        }

        #region protected

        private SpriteRenderer _carSpriteRenderer;
        private SpriteRenderer _disc1;
        private SpriteRenderer _disc2;

        /// <summary>
        /// Pixels of the third stage's Tire/Back sprite, read in PlayGame before any stage runs;
        /// SetDefoldTextur writes them back over the animated car's texture.
        /// </summary>
        private Color[] _pixelsBack;

        private Transform _repairFirst;

        private Transform _repairSecond;

        private Transform _repairThird;

        private Image _defectTireFront1;
        private Image _defectTireFront2;

        private Image _defectTireBack3;
        private Image _defectTireBack4;

        public AnimationControllCar AnimationControllCar;
        private GameObject _animationCar;

        /// <summary>
        /// Per tool, the touch images whose raycastTarget PlayGame found on and switched off, kept
        /// here so they can be found again by tool.
        /// </summary>
        public Dictionary<Enumerators.Tools, List<Image>> TuchZoneTool;

        public Dictionary<Enumerators.ToolsSecond, List<Image>> TuchZoneTool2;

        private Image TireFront1;
        private Image TireFront2;
        private Image TireBack3;
        private Image TireBack4;

        #endregion

        #endregion

        #region Constructors


        /// <summary>
        /// Only stores the parent and resets stage and flags; nothing is loaded until PlayGame.
        /// </summary>
        public GameCar(Transform parent)
        {
            _parentTransform = parent;
            _stateRepair = Enumerators.StateRepair.START;
            IsFirstRepair = false;
            IsSecondRepair = false;
            IsThirdRepair = false;
        }
        #endregion

        #region Properties

        public bool IsFirstRepair
        {
            get;
            private set;
        }

        public bool IsSecondRepair
        {
            get;
            private set;
        }
        public bool IsThirdRepair
        {
            get;
            private set;
        }

        #endregion

        #region Get()

        public GameObject Prefabs
        {
            // The level enum's name completes the Resources path; the result is null when nothing
            // of type GameObject sits there, and Instantiate in PlayGame then fails.
            get { return _prefabs ?? (_prefabs = GetResources("Object/Car/" + _level)); }
        }

        public GameObject PrefabsAnim
        {
            get { return _prefabsAnim ?? (_prefabsAnim = GetResources("Object/Car_Animation/" + _level)); }
        }

        /// <summary>
        /// The `as` cast yields null instead of throwing when the loaded asset is not a GameObject.
        /// </summary>
        public GameObject GetResources(string path)
        {
            return Resources.Load(path) as GameObject;
        }

        #endregion

        #region Methods

        #region public

        /// <summary>
        /// Scales the game canvas against a 720-pixel reference height, e.g. a 1080-pixel screen
        /// gives 1080 / 720 = 1.5.
        /// </summary>
        public void Init()
        {
            AppManager.GameManager.Get().CanvasGame.GetComponent<CanvasScaler>().scaleFactor = Screen.height / 720f;     
			
        }	   

        /// <summary>
        /// Per-frame work runs only during the third stage; the other stages have nothing to update
        /// here.
        /// </summary>
        public void Update()
        {
            if (_stateRepair == Enumerators.StateRepair.Third)
            {
                if (_repairsThird != null)
                {
                    _repairsThird.Update();
                }
            }
        }

        /// <summary>
        /// FinalStat checks whatever stage is current, so this gives true only while _stateRepair
        /// is First and every first-stage handle is repaired.
        /// </summary>
        public void ChackFinalFirstStat()
        {
            IsFirstRepair = FinalStat(_stateRepair);
        }
        public void ChackFinalSecondStat()
        {
            IsSecondRepair = FinalStat(_stateRepair);
        }
        /// <summary>
        /// Walks every handle of the current stage and returns false at the first one not repaired.
        /// An empty map counts as done. Before returning true, it enables the next button if it is
        /// off.
        /// </summary>
        private bool FinalStat(Enumerators.StateRepair repair)
        {

            switch (repair)
            {
                case Enumerators.StateRepair.First:
                    foreach (var tool in _repairsFirst.Keys)
                    {
                        foreach (var c in _repairsFirst[tool])
                        {
                            if (!c.IsRepair)
                            {
                                IsFirstRepair = false;
                                return false;
                            }
                        }
                    }
                    if (!_page.ButtonActiv())
                    {
                        _page.OnActivButtonNext(true);
                    }
                    return true;

                case Enumerators.StateRepair.Second:
                    foreach (var tool in _repairsSecond.Keys)
                    {
                        foreach (var c in _repairsSecond[tool])
                        {
                            if (!c.IsRepair)
                            {
                                IsSecondRepair = false;
                                return false;
                            }
                        }
                    }
                    if (!_page.ButtonActiv())
                    {
                        _page.OnActivButtonNext(true);
                    }
                    return true;
            }
            // START, Third and Finish have no handle lists, so they always report not done.
            return false;
        }

        /// <summary>
        /// Unlike Update, this forwards in every stage once PlayGame has created the DesignCar.
        /// </summary>
        public void FixedUpdate()
        {
            if (_repairsThird != null)
            {
                _repairsThird.FixedUpdate();
            }

        }

        /// <summary>
        /// Stage machine. AnimatoinStartFinish enters First, and later calls come back to the
        /// current stage. A stage moves on only when its flag is true; it then sets the next stage
        /// and calls itself once, so the new stage's checks run at once.
        /// </summary>
        public void NextState()
        {
            switch (_stateRepair)
            {
                case Enumerators.StateRepair.START:
                    break;

                case Enumerators.StateRepair.First:

                    // The First case runs on every call in that stage, so the layout and animation
                    // reset each time before the flag is checked.
                    AppManager.StateManager.ChangeApplicationState(Enumerators.AppState.GAME);
                    _repairThird.gameObject.SetActive(true);
                    _repairSecond.gameObject.SetActive(false);
                    _repairFirst.gameObject.SetActive(true);

                    // Hides the four tire images of the first stage; complictPump shows them again
                    // per pair.
                    this.TireFront1.enabled = false;
                    this.TireFront2.enabled = false;
                    this.TireBack3.enabled = false;
                    this.TireBack4.enabled = false;
                   
                    OnAnimatoinRepairFirst();                  

                    if (_page != null)
                    {
                        
                        _page.SetActiveTools(_stateRepair);
                    }
                    this.AnimationControllCar.StatAnimation = Enumerators.AnimationCar.IDLE;

                    // While the first stage is unfinished, an interstitial is shown and the stage
                    // stays First.
                    if (!IsFirstRepair)
                    {
                        YManager.InterstitialShow();
                        break;
                    }
                    else
                    {
                        _stateRepair = Enumerators.StateRepair.Second;
                        _animator.SetBool("NextState", false);
                        _animator.SetBool("Start", true);
                        // The recursive call runs the Second case, which breaks at once while
                        // IsSecondRepair is still false (PlayGame reset it). The lines after it
                        // then switch the visible stage.
                        NextState();
                        _repairFirst.gameObject.SetActive(false);
                        _repairSecond.gameObject.SetActive(true);
                        _repairThird.gameObject.SetActive(false);
                        
                        if (_page != null)
                        {
                            _page.SetActiveTools(_stateRepair);
                            _page.OnActivButtonNext(false);
                        }

                        // Tool touches are blocked for 1.5 s so the stage change is not tapped
                        // through; UnBlockTool turns raycasts back on.
                        GamePage gamePage = AppManager.UiManager.Get(Enumerators.Page.GAME_PAGE) as GamePage;
                        if (gamePage != null)
                        {
                            gamePage.PageTransform.GetComponent<ControllTools>().OffRaycastTarget();
                        }
                        AppManager.TimerManager.AddTimer(UnBlockTool, new object[0], 1.5f, false);
                    }
                    break;
                case Enumerators.StateRepair.Second:
                    // Waits for ChackFinalSecondStat to set IsSecondRepair; until then repeated
                    // calls do nothing.
                    if (!IsSecondRepair)
                    {
                        break;
                    }
                    _stateRepair = Enumerators.StateRepair.Third;
                    // Both tire layers of the third stage are shown again before the third stage
                    // becomes visible.
                    _repairThird.Find("Tire/Back").gameObject.SetActive(true);
                    _repairThird.Find("Tire/Front").gameObject.SetActive(true);
                    _animator.SetBool("NextState", false);
                    _animator.SetBool("Start", true);
                    NextState();
                    _repairFirst.gameObject.SetActive(false);
                    _repairSecond.gameObject.SetActive(false);
                    _repairThird.gameObject.SetActive(true);
                    // The third stage enables the next button straight away, unlike the first two,
                    // which wait for FinalStat.
                    if (!_page.ButtonActiv())
                    {
                        _page.OnActivButtonNext(true);
                    }
                    // The third stage always opens with the sticker-painting tool selected.
                    _repairsThird.ChangeStateTool(Enumerators.ToolsThird.PAINT_STICKERS);
                    if (_page != null)
                    {
                        _page.SetActiveTools(_stateRepair);
                    }
                    
                    
                    break;
                case Enumerators.StateRepair.Third:
                    // Stops the animated car each time the third stage is checked, whether or not
                    // it is finished.
                    if(this.AnimationControllCar != null)
                    {
                        this.AnimationControllCar.StartStop = false;
                        this.AnimationControllCar.StatAnimation = Enumerators.AnimationCar.IDLE;
                    }

                    // DesignCar.IsRepair is taken first, so the call that finds the design done
                    // moves to Finish at once.
                    IsThirdRepair = _repairsThird.IsRepair;
                    if (!IsThirdRepair)
                    {
                        break;
                    }
                    else
                    {
                        _stateRepair = Enumerators.StateRepair.Finish;
                        // The recursion runs the Finish case, which copies the texture and disc
                        // and schedules the finish animation, before the stage objects below are
                        // arranged.
                        NextState();
                        _repairFirst.gameObject.SetActive(false);
                        _repairSecond.gameObject.SetActive(false);
                        _repairThird.gameObject.SetActive(true);
                        if (_page != null)
                        {
                            _page.SetActiveTools(_stateRepair);
                        }
                    }
                    break;
                case Enumerators.StateRepair.Finish:

                    // Finish has no way out; the round stays here until DistroyGame.
                    SetCarSpriteRenderer();
                    SetSpritedisc();
                    AppManager.TimerManager.AddTimer(AnimatoinFinishs, new object[0], 0.5f, false);

                    break;
            }
        }

        /// <summary>
        /// Timer callback paired with the raycast block in the First case; the argument array is
        /// not used.
        /// </summary>
        private void UnBlockTool(object[] p)
        {

            GamePage gamePage = AppManager.UiManager.Get(Enumerators.Page.GAME_PAGE) as GamePage;
            if (gamePage != null)
            {
                gamePage.PageTransform.GetComponent<ControllTools>().OnRaycastTarget();
            }
        }

        /// <summary>
        /// Copies every pixel of the Tire/Back sprite's texture into the animated car's background
        /// texture. Both textures must have the same size, since the array covers the whole target.
        /// Apply uploads the change.
        /// </summary>
        public void SetCarSpriteRenderer()
        {
            var br = _repairThird.Find("Tire/Back").GetComponent<Image>().sprite;
            var pixels = br.texture.GetPixels(
                              0,
                              0,
                              br.texture.width,
                              br.texture.height);

            var tex = _carSpriteRenderer.sprite.texture;
            tex.SetPixels(0, 0, tex.width, tex.height, pixels);
            tex.Apply();
        }

        /// <summary>
        /// Both front wheels of the animated car take the disc sprite from tire_front_1 only.
        /// </summary>
        public void SetSpritedisc()
        {
            var disc_1 = _repairThird.Find("Tire/tire_front_1/disk").GetComponent<Image>().sprite;

            _disc1.sprite = disc_1;
            _disc2.sprite = disc_1;
        }
        #endregion

        #region protected
        public Transform RepairSecond
        {
            get { return _repairSecond; }
        }

        /// <summary>
        /// Builds a round: loads and instantiates the level and the animated car, picks one of the
        /// second-stage variants, and fills the handle and touch-zone maps. It sets the third
        /// stage's objects visible and schedules the intro. Every Find path used here must exist in
        /// the prefab, or a null reference stops setup partway.
        /// </summary>
        public void PlayGame(Enumerators.Level level)
        {
            // The cached prefabs are of the previous level; another level loads its own.
            if (_level != level)
            {
                _prefabs = null;
                _prefabsAnim = null;
            }
            _level = level;
            TuchZoneTool = new Dictionary<Enumerators.Tools, List<Image>>();
            TuchZoneTool2 = new Dictionary<Enumerators.ToolsSecond, List<Image>>();
            // Prefabs loads lazily here, after the level check above has cleared a stale cache.
            _objectLevel = Object.Instantiate(Prefabs).transform;
            mh_CanvasGameCar = _objectLevel.gameObject;
            _objectLevel.SetParent(_parentTransform, false);

            #region  Animation Car           

            // The animated car is created without a parent, apart from the level object.
            this._animationCar = Object.Instantiate(PrefabsAnim);

            this.AnimationControllCar = this._animationCar.GetComponent<AnimationControllCar>();
            this._carSpriteRenderer = this._animationCar.transform.Find("Background").GetComponent<SpriteRenderer>();

            _disc1 = _animationCar.transform.Find("trie_Front_1/vehicle_disk_0").GetComponent<SpriteRenderer>();
            _disc2 = _animationCar.transform.Find("trie_Front_2/vehicle_disk_0").GetComponent<SpriteRenderer>();

            #endregion

            _stateRepair = Enumerators.StateRepair.START;

            // Range with int arguments excludes the upper bound, so rand is 1, 2 or 3 and picks
            // SecondRepair_1 to SecondRepair_3.
            int rand = UnityEngine.Random.Range(1, 4);
            _repairFirst = _objectLevel.Find("FirstRepair");
            _repairSecond = _objectLevel.Find("SecondRepair_" + rand);
            _repairThird = _objectLevel.Find("ThirdRepair");

            _page = AppManager.UiManager.Get(Enumerators.Page.GAME_PAGE) as GamePage;

            _repairsFirst = new Dictionary<Enumerators.Tools, List<CarHandle>>();
            _repairsSecond = new Dictionary<Enumerators.ToolsSecond, List<CarDnoHandle>>();

            _repairsThird = new DesignCar(_repairThird, this);

            // Read before the third stage runs, so SetDefoldTextur can later restore this state.
            var br = _repairThird.Find("Tire/Back").GetComponent<Image>().sprite;
            _pixelsBack = br.texture.GetPixels(0, 0,
                                                  br.texture.width,
                                                  br.texture.height);

            #region ProtekText
            _defectTireFront1 = _repairThird.Find("Tire/tire_front_1/tire_defect").GetComponent<Image>();
            _defectTireFront2 = _repairThird.Find("Tire/tire_front_2/tire_defect").GetComponent<Image>();
            _defectTireBack3 = _repairThird.Find("Tire/tire_back_1/tire_defect").GetComponent<Image>();
            _defectTireBack4 = _repairThird.Find("Tire/tire_back_2/tire_defect").GetComponent<Image>();
            #endregion

            // Defects stay hidden during the intro; AnimatoinStartNext shows them.
            this._defectTireFront1.enabled = false;
            this._defectTireFront2.enabled = false;
            this._defectTireBack3.enabled = false;
            this._defectTireBack4.enabled = false;

            TireFront1 = _repairFirst.Find("tire_front_1").GetComponent<Image>();
            TireFront2 = _repairFirst.Find("tire_front_2").GetComponent<Image>();
            TireBack3 = _repairFirst.Find("tire_back_1").GetComponent<Image>();
            TireBack4 = _repairFirst.Find("tire_back_2").GetComponent<Image>();

            // Each non-NONE Tools value must name a child of FirstRepair. Each of that child's
            // children must carry a CarHandle, or FinalStat meets a null entry.
            foreach (Enumerators.Tools control in Enum.GetValues(typeof(Enumerators.Tools)))
            {
                if (control == Enumerators.Tools.NONE) continue;

                var trans = _objectLevel.Find("FirstRepair/" + control);

                var list = new List<CarHandle>();

                for (var k = 0; k < trans.childCount; k++)
                {
                    list.Add(trans.GetChild(k).GetComponent<CarHandle>());
                }
                // Touch images start with raycasts off; only those that had them on are recorded,
                // so images that were never touchable stay out of the list.
                Image[] arr = trans.GetComponentsInChildren<Image>();
                var tuch = new List<Image>();
                foreach (Image item in arr)
                {
                    if (item.raycastTarget == true)
                    {
                        item.raycastTarget = false;
                        tuch.Add(item);
                    }
                }
                TuchZoneTool.Add(control, tuch);

                _repairsFirst.Add(control, list);
            }

            // WIRE sits directly under the chosen SecondRepair_N; WRENCH and every other tool are
            // looked up under its Bottom_Machine child.
            foreach (Enumerators.ToolsSecond control in Enum.GetValues(typeof(Enumerators.ToolsSecond)))
            {
                if (control == Enumerators.ToolsSecond.NONE) continue;
                Transform trans;

                switch (control)
                {
                    case Enumerators.ToolsSecond.WRENCH:
                        trans = _objectLevel.Find("SecondRepair_" + rand + "/Bottom_Machine/" + control);
                        break;
                    case Enumerators.ToolsSecond.WIRE:
                        trans = _objectLevel.Find("SecondRepair_" + rand + "/" + control);
                        break;
                    default:
                        trans = _objectLevel.Find("SecondRepair_" + rand + "/Bottom_Machine/" + control);
                        break;
                }
                var list = new List<CarDnoHandle>();

                for (var k = 0; k < trans.childCount; k++)
                {
                    list.Add(trans.GetChild(k).GetComponent<CarDnoHandle>());
                }

                Image[] arr = trans.GetComponentsInChildren<Image>();
                var tuch = new List<Image>();
                foreach (Image item in arr)
                {
                    if (item.raycastTarget == true)
                    {
                        item.raycastTarget = false;
                        tuch.Add(item);
                    }
                }

                TuchZoneTool2.Add(control, tuch);
                _repairsSecond.Add(control, list);
            }
            // The animator must be on the level root; NextState and the animation methods use it
            // only after this point.
            _animator = _objectLevel.GetComponent<Animator>();

            // During the intro only the third stage's objects are visible; AnimatoinStartNext
            // hides it again.
            _repairThird.gameObject.SetActive(true);
            _repairSecond.gameObject.SetActive(false);
            _repairFirst.gameObject.SetActive(false);
            IsFirstRepair = false;
            IsSecondRepair = false;
            IsThirdRepair = false;

            // Intro chain: AnimatoinStart after 0.5 s, which schedules AnimatoinStartNext 2.9 s
            // later, which schedules AnimatoinStartFinish 3 s after that. The delays add up to 6.4
            // s before the first stage opens. The crash sound is scheduled at 0.8 s.
            AppManager.TimerManager.AddTimer(AnimatoinStart, new object[0], 0.5f, false);
            AppManager.TimerManager.AddTimer(PlaySoundCrash, new object[0], 0.8f, false);

        }

        /// <summary>
        /// Index 0 finishes the front-1/back-1 pair and index 1 the front-2/back-2 pair; other
        /// values change nothing. The defect images are hidden and zero-scaled, and the tire images
        /// are shown at 1.05.
        /// </summary>
        public void complictPump(int index)
        {
            switch (index)
            {
                case 0:
                    this._defectTireFront1.transform.localScale = new Vector3(0, 0, 0);
                    this._defectTireBack3.transform.localScale = new Vector3(0, 0, 0);
                    this._defectTireFront1.enabled = false;
                    this._defectTireBack3.enabled = false;
                    this.TireFront1.enabled = true;
                    this.TireBack3.enabled = true;
                    this.TireFront1.transform.localScale = new Vector3(1.05f, 1.05f, 1.05f);
                    this.TireBack3.transform.localScale = new Vector3(1.05f, 1.05f, 1.05f);

                    break;

                case 1:
                    this._defectTireFront2.transform.localScale = new Vector3(0, 0, 0);
                    this._defectTireBack4.transform.localScale = new Vector3(0, 0, 0);
                    this._defectTireFront2.enabled = false;
                    this._defectTireBack4.enabled = false;
                    this.TireFront2.enabled = true;
                    this.TireBack4.enabled = true;
                    this.TireFront2.transform.localScale = new Vector3(1.05f, 1.05f, 1.05f);
                    this.TireBack4.transform.localScale = new Vector3(1.05f, 1.05f, 1.05f);
                    break;
            }
        }

        /// <summary>
        /// Grows the defect image of a pair by deltaTime / 110 per call, so growing from 0 to 1.05
        /// takes about 115.5 s of summed frame time. Growth stops just below 1.05, and nothing
        /// happens once the defect is disabled. Any index other than 0 acts on the second pair.
        /// </summary>
        public void RepairTire(int index)
        {
            if (index == 0)
            {
                if (!this._defectTireFront1.enabled)
                {
                    return;
                }

                Vector3 vol = new Vector3(this._defectTireFront1.transform.localScale.x + Time.deltaTime / 110,
                                              this._defectTireFront1.transform.localScale.y + Time.deltaTime / 110,
                                              this._defectTireFront1.transform.localScale.z + Time.deltaTime / 110);
                if (vol.x >= 1.05f)
                {
                    return;
                }
                this._defectTireFront1.transform.localScale = vol;
                // The back defect copies the front one's scale, so both tires of a pair always
                // match.
                this._defectTireBack3.transform.localScale = vol;
            }
            else
            {
                if (!this._defectTireFront2.enabled)
                {
                    return;
                }
                Vector3 vol = new Vector3(this._defectTireFront2.transform.localScale.x + Time.deltaTime / 110,
                                              this._defectTireFront2.transform.localScale.y + Time.deltaTime / 110,
                                              this._defectTireFront2.transform.localScale.z + Time.deltaTime / 110);
                if (vol.x >= 1.05f)
                {
                    return;
                }
                this._defectTireFront2.transform.localScale = vol;
                this._defectTireBack4.transform.localScale = vol;
            }
        }

        #region Animation

        private void PlaySoundCrash(object[] p)
        {
            // Timer callback from PlayGame; the argument array is not used.
            AppManager.SoundManager.PlaySound(Enumerators.SoundCode.CRASH_CAR, false, 1f);
        }

        /// <summary>
        /// Starts the car's intro animation if the component exists, and always schedules the next
        /// intro step.
        /// </summary>
        private void AnimatoinStart(object[] p)
        {
            if(this.AnimationControllCar != null)
            {
                this.AnimationControllCar.StartStop = true;
                this.AnimationControllCar.StatAnimation = Enumerators.AnimationCar.START;
            }
            

            AppManager.TimerManager.AddTimer(AnimatoinStartNext, new object[0], 2.9f, false);
        }

        /// <summary>
        /// Timer callback from the Finish stage; it plays the START animation with StartStop off,
        /// unlike the intro.
        /// </summary>
        private void AnimatoinFinishs(object[] p)
        {
            if (this.AnimationControllCar != null)
            {
                this.AnimationControllCar.StartStop = false;
                this.AnimationControllCar.StatAnimation = Enumerators.AnimationCar.START;
            }
           
        }

        /// <summary>
        /// Second intro step: hides all stages and the start discs, shows the tire defects, stops
        /// the start page animation, plays smoke, then schedules the move into the first stage.
        /// </summary>
        private void AnimatoinStartNext(object[] p)
        {
            _repairThird.gameObject.SetActive(false);
            _repairSecond.gameObject.SetActive(false);
            _repairFirst.gameObject.SetActive(false);

            _repairThird.Find("Tire/tire_front_1/disk/disk_Start").gameObject.SetActive(false);
            _repairThird.Find("Tire/tire_front_2/disk/disk_Start").gameObject.SetActive(false);

            this._defectTireFront1.enabled = true;
            this._defectTireFront2.enabled = true;
            this._defectTireBack3.enabled = true;
            this._defectTireBack4.enabled = true;

            AppManager.GameManager.Get().StartPage.AnimationStop();

            AppManager.GameManager.Get().Smoke.Play();

            AppManager.TimerManager.AddTimer(AnimatoinStartFinish, new object[0], 3f, false);
        }
        /// <summary>
        /// Setting First before NextState makes the First case run its layout and show the
        /// interstitial, since IsFirstRepair is still false.
        /// </summary>
        private void AnimatoinStartFinish(object[] p)
        {
            _stateRepair = Enumerators.StateRepair.First;
            NextState();
        }


        /// <summary>
        /// Hides the loose tires of the first stage and shows the third stage's tire layers. The
        /// SetSiblingIndex call makes ThirdRepair its parent's first child, so the UI draws it
        /// before, and so beneath, the other stages.
        /// </summary>
        private void OnAnimatoinRepairFirst()
        {
            _repairFirst.Find("tire_front_1").gameObject.SetActive(false);
            _repairFirst.Find("tire_front_2").gameObject.SetActive(false);
            _repairFirst.Find("tire_back_1").gameObject.SetActive(false);
            _repairFirst.Find("tire_back_2").gameObject.SetActive(false);

            _repairThird.Find("Tire/Back").gameObject.SetActive(true);
            _repairThird.Find("Tire/Front").gameObject.SetActive(true);

            _repairThird.SetSiblingIndex(0);
            _animator.SetBool("NextState", false);
            _animator.SetBool("Start", true);

        }
        /// <summary>
        /// Reverses the animator flags set by OnAnimatoinRepairFirst.
        /// </summary>
        public void OffAnimatoinRepairFirst()
        {
            _animator.SetBool("Start", false);
            _animator.SetBool("NextState", true);
        }
        /// <summary>
        /// Like OffAnimatoinRepairFirst, but also clears MoveStateDisk.
        /// </summary>
        public void FinishAnimation()
        {
            _animator.SetBool("Start", false);
            _animator.SetBool("MoveStateDisk", false);
            _animator.SetBool("NextState", true);
        }
        /// <summary>
        /// Writes the Tire/Back pixels saved in PlayGame back into the car texture; as in
        /// SetCarSpriteRenderer, both must be the same size.
        /// </summary>
        public void SetDefoldTextur()
        {
            var tex = _carSpriteRenderer.sprite.texture;
            tex.SetPixels(0, 0, tex.width, tex.height, _pixelsBack);
            tex.Apply();
        }
        private Animator _animator;

        #endregion
        /// <summary>
        /// Stopping all timers keeps pending intro or finish callbacks from touching the destroyed
        /// objects. The prefab caches and _level are kept for the next PlayGame.
        /// </summary>
        public void DistroyGame()
        {
            Object.Destroy(_objectLevel.gameObject);
            Object.Destroy(_animationCar);
            IsFirstRepair = false;
            IsSecondRepair = false;
            IsThirdRepair = false;
            AppManager.TimerManager.StopTimerAll();

            AppManager.QuestManager.DistroyObject();

            _page.OnActivButtonNext(false);
        }
        #endregion
        #endregion

    }

	#region Paint

    /// <summary>
    /// Paints pointer strokes onto a copy of the Tire/Back texture under the given transform.
    /// CreatingTexture must run before Update does anything, since Update returns while no copy
    /// exists.
    /// </summary>
    public class PaintCar : IObjectScenThird
    {

        private Transform _object;

        private Image _imageCar;

        private Texture2D _texBackground;

        private float _zoom;

        private CanvasScaler _canvasTransform;

        private Rect _imgRect;

        private Vector2 _preDrag;

        private Vector2 _dragStart;
        private Vector2 _dragEnd;

        private BrushTool _brush;

        public Color _col;
        /// <summary>
        /// The canvas is found by the name CanvasGame; the DesignCar argument is not stored.
        /// </summary>
        public PaintCar(Transform obj, DesignCar designCar)
        {
            _object = obj;
            IsRepair = false;
            _imageCar = _object.Find("Tire/Back").GetComponent<Image>();
            _canvasTransform = GameObject.Find("CanvasGame").GetComponent<CanvasScaler>();
            _brush = new BrushTool();

            _zoom = Screen.height / 720f;

            _col = Color.red;
        }
        public bool IsRepair
        {
            get;
            private set;
        }
        public Texture2D Mask
        {
            get;
            set;
        }

        /// <summary>
        /// Painting goes to an instantiated copy of the texture, shown through a new sprite with
        /// the old pivot and pixels-per-unit, so the source texture is left as it was.
        /// </summary>
        public void CreatingTexture()
        {
            Texture2D dub = Object.Instantiate(_imageCar.sprite.texture);

            _texBackground = dub;
            _imageCar.sprite = Sprite.Create(dub, new Rect(0, 0, dub.width, dub.height), _imageCar.sprite.pivot,
                                                               _imageCar.sprite.pixelsPerUnit);

            _zoom = Screen.height / 720f;
            _canvasTransform.scaleFactor = _zoom;
            // The rect assumes the image is drawn at native size times zoom, centred on screen.
            // For example, a 1920×1080 screen with zoom 1.5 and an 800×400 texture gives a
            // 1200×600 rect at (360, 240).
            _imgRect = new Rect((Screen.width - _texBackground.width * _zoom) / 2,
                                    (Screen.height - _texBackground.height * _zoom) / 2,
                                    _texBackground.width * _zoom,
                                    _texBackground.height * _zoom);
        }

        public void SelectContent(object param)
        {
            _col = (Color)param;
        }

        /// <summary>
        /// Turns pointer positions into texture pixels and paints a segment from the last painted
        /// point each time the pointer has moved far enough.
        /// </summary>
        public void Update()
        {

            if (_texBackground == null)
            {
                return;
            }

            Vector2 mousePos = Input.mousePosition;
            // Flips y to a top-left origin; the rect's y below is measured from the top the same
            // way.
            mousePos.y = Screen.height - mousePos.y;


            // GetKeyDown and GetKey are both true on the press frame, so the block below also
            // paints on that frame. Worked example with the rect above: a press at (960, 540)
            // becomes (600, 300) inside the rect, y is flipped to 300, and dividing by 1.5 gives
            // pixel (400, 200), the texture centre.
            if (Input.GetKeyDown("mouse 0"))
            {

                // A press outside the image gives a start of (0,0), which counts as "no drag" in the
                // GetKey branch below, so it paints nothing at the clamped edge.
                _dragStart = mousePos - new Vector2(_imgRect.x, _imgRect.y);
                _dragStart.y = _imgRect.height - _dragStart.y;
                _dragStart.x = Mathf.Round(_dragStart.x / (_zoom));
                _dragStart.y = Mathf.Round(_dragStart.y / (_zoom));
                if (!_imgRect.Contains(mousePos)) _dragStart = Vector2.zero;
                _dragEnd = mousePos - new Vector2(_imgRect.x, _imgRect.y);
                // The end point is clamped into the image, so a drag that leaves the image keeps
                // painting along its edge.
                _dragEnd.x = Mathf.Clamp(_dragEnd.x, 0, _imgRect.width);
                _dragEnd.y = _imgRect.height - Mathf.Clamp(_dragEnd.y, 0, _imgRect.height);
                _dragEnd.x = Mathf.Round(_dragEnd.x / (_zoom));
                _dragEnd.y = Mathf.Round(_dragEnd.y / (_zoom));
            }
            if (Input.GetKey("mouse 0"))
            {
                // A stroke started outside the image paints nothing until the button is released
                // and pressed again inside.
                if (_dragStart == Vector2.zero)
                {
                    return;
                }
                _dragEnd = mousePos - new Vector2(_imgRect.x, _imgRect.y);
                _dragEnd.x = Mathf.Clamp(_dragEnd.x, 0, _imgRect.width);
                _dragEnd.y = _imgRect.height - Mathf.Clamp(_dragEnd.y, 0, _imgRect.height);
                _dragEnd.x = Mathf.Round(_dragEnd.x / (_zoom));
                _dragEnd.y = Mathf.Round(_dragEnd.y / (_zoom));

                // Segments shorter than 4 × zoom texture pixels are skipped, e.g. 6 pixels at zoom
                // 1.5, so slow drags paint in steps rather than on every frame.
                if (Vector2.Distance(_dragEnd, _preDrag) < 4 * _zoom)
                {
                    return;
                }

                Brush(_dragEnd, _preDrag);

                // The painted end point becomes the next segment's start, which keeps the stroke
                // connected.
                _preDrag = _dragEnd;
            }
            if (Input.GetKeyUp("mouse 0"))
            {
                // Resetting to zero makes the next stroke start fresh instead of joining the last
                // one.
                _dragStart = Vector2.zero;
                _dragEnd = Vector2.zero;
                _preDrag = Vector2.zero;
            }

        }
        /// <summary>
        /// A zero preDrag marks the first segment of a stroke, which is painted from the end point
        /// to itself.
        /// </summary>
        private void Brush(Vector2 dragEnd, Vector2 preDrag)
        {

            if (preDrag == Vector2.zero)
            {
                preDrag = dragEnd;
            }
            SetBrush(dragEnd, preDrag, _texBackground);
        }



        /// <summary>
        /// Apply uploads the pixel changes after each segment. The painting sound starts only for
        /// segments of 6 pixels or more and only when it is not already playing.
        /// </summary>
        private void SetBrush(Vector2 p1, Vector2 p2, Texture2D tex)
        {
            Drawing.PaintLine(0, (p1), (p2),
                             _brush.Width, _col,
                             _brush.Hardness, tex);
            tex.Apply();
            if (Vector2.Distance(p1, p2) < 6)
            {
                return;
            }
            if (!AppManager.SoundManager.IsPlaySound(Enumerators.SoundCode.USE_PAINTING))
                AppManager.SoundManager.PlaySound(Enumerators.SoundCode.USE_PAINTING, false, 0.8f);
        }



        public void FixedUpdate()
        {
        }


        

        /// <summary>
        /// Brush settings scale with screen height against 720 pixels.
        /// </summary>
        public class BrushTool
        {
            public float Width;
            public float Hardness;
            public float Spacing;


            public BrushTool()
            {
                // Scales up to 1.5 use 56 pixels per unit of scale and larger ones 41. So 720
                // gives 56, 1080 gives 84, and 1440 gives 82.
                if (Screen.height / 720f <= 1.5)
                {
                    Width = 56 * (Screen.height / 720f);
                }
                else
                {
                    Width = 41 * (Screen.height / 720f);
                }
                Hardness = 1f;
                Spacing = 15f;
            }
        }
    }
    #endregion

}
