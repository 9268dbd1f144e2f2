using UnityEngine;

namespace DraleNor
{
    /// <summary>
    /// The start: sits on the scene's manager object, creates the managers that the game calls through its
    /// static properties, and runs them each frame.
    /// </summary>
    public class AppManager : MonoBehaviour
    {
        public static SoundManager SoundManager { get; private set; }
        public static TimerManager TimerManager { get; private set; }
        public static StateManager StateManager { get; private set; }
        public static GameManager GameManager { get; private set; }
        public static UiManager UiManager { get; private set; }
        public static AnimationManager AnimationManager { get; private set; }
        public static QuestManager QuestManager { get; private set; }

        private void Awake()
        {
            SoundManager = new SoundManager(gameObject);
            TimerManager = new TimerManager();
            StateManager = new StateManager();
            AnimationManager = new AnimationManager();
            QuestManager = new QuestManager();
            // The elements' Init read AppManager.UiManager.Canvas, so the manager is set before they run.
            UiManager = new UiManager();
            UiManager.Init();
            GameManager = new GameManager();

            YPurchaseBridge.OnPurchased = C_Carsdb.f_CarBought;

            StateManager.ChangeApplicationState(Enumerators.AppState.CHOOSE_CAR);
        }

        private void Update()
        {
            TimerManager.Update();
            UiManager.Update();
            GameManager.Update();
        }

        private void FixedUpdate()
        {
            GameManager.FixedUpdate();
        }
    }
}
