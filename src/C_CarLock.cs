using UnityEngine;
using UnityEngine.UI;

namespace DraleNor
{
    /// <summary>
    /// Замок на кнопке машины: its own Image is shown while the car is locked.
    /// </summary>
    public class C_CarLock : MonoBehaviour
    {
        public Image mh_imageLock;

        private void Awake()
        {
            mh_imageLock = GetComponent<Image>();
        }
    }
}
