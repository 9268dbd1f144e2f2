/*
 * Wraps a car-selection PointButton. The constructor subscribes to the button's OnCkick event,
 * sets its lock image for the car index and records it in the static array. A press runs
 * PlayingLevel once, which plays a sound and schedules PlayLevel after 0.5 seconds to switch the
 * app to START and start this car's level. The animation methods set the "back" and "run" Animator
 * flags, and OnStopAnimation clears both.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DraleNor
{
    public class CarButton
    {
        private Enumerators.Level _level;
        private Animator _animator;
        public PointButton ButtonHandle;
        private bool _isActiv;

        /// <summary>
        /// Static and shared across instances. It holds the button of every car, by its index.
        /// </summary>
        public static PointButton[] mmh_PointButton = new PointButton[7];
     

        public CarButton(PointButton button, Enumerators.Level level, int _indexCar)
        {
            _level = level;
            _animator = button.gameObject.GetComponent<Animator>();
            button.OnCkick += PlayingLevel;
            ButtonHandle = button;
            ButtonHandle.f_SetLock(_indexCar);
            // Writing by index means _indexCar must lie in 0 to 6, and a later car with the same
            // index replaces the earlier entry.
            mmh_PointButton[_indexCar] = ButtonHandle;
            _isActiv = false;
        }

        public bool IsActiv
        {
            get => _isActiv;
            set => _isActiv = value;
        }
        
        

        public void OnAnimationBack()
        {
            _animator.SetBool("back", true);
        }
        
        public void OnAnimationRun()
        {
            _animator.SetBool("run", true);
        }

        public void OnStopAnimation()
        {
            _animator.SetBool("back", false);
            _animator.SetBool("run", false);
        }
        
        private void PlayingLevel()
        {
            // Repeated presses during the 0.5-second delay do nothing. Nothing in this class sets
            // the flag back to false, so the IsActiv setter is the only way to allow another
            // press.
            if (_isActiv)
            {
                return;
            }
            _isActiv = true;

            AppManager.SoundManager.PlaySound(Enumerators.SoundCode.SELECT_CAR, false, 0.8f);
            AppManager.TimerManager.AddTimer(PlayLevel,  new object[]{}, 0.5f, false);
            
            Time.timeScale = 1f;
        }

        private void PlayLevel(object[] p)
        {
            AppManager.StateManager.ChangeApplicationState(Enumerators.AppState.START);
            AppManager.GameManager.Get().PlayGame(_level);
        }
    }
}
