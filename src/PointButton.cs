/*
 * Reports a press on a car or tool button. While isActiv is false the button acts as a car slot: a
 * shown C_CarLock lock image starts a purchase for m_indexCar through YPurchaseBridge, and
 * otherwise OnCkick is raised. While isActiv is true, OnClick is raised with ToolsThird.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DarkTonic.MasterAudio;
using UnityEngine.EventSystems;
using DraleNor;

namespace DraleNor
{
    public class PointButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public Enumerators.ToolsThird ToolsThird;
        public bool isActiv;

        public event OnbuttonClicks OnClick;

        public delegate void OnbuttonClicks(Enumerators.ToolsThird tool);

        public event OnbuttonClick OnCkick;

        public delegate void OnbuttonClick();

        
        /// <summary>
        /// Assigned by f_SetLock. Until then a purchase would use index 0.
        /// </summary>
        int m_indexCar = 0;

        public void OnPointerDown(PointerEventData eventData)
        {   
            if (!isActiv)
            {
                Debug.LogError("Buy index = " + m_indexCar);
                // The lock image's enabled flag alone decides between buying and selecting.
                // GetComponentInChildren needs a C_CarLock on this object or a child.
                if (GetComponentInChildren<C_CarLock>().mh_imageLock.enabled)
                {
                    YPurchaseBridge.BuyNonConsumable(m_indexCar); 
                }
                else
                {
                    if (OnCkick != null)
                    {
                        OnCkick();
                    }
                }
            }
            else if (OnClick != null)
            {
                OnClick(ToolsThird);
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
           
        }

        public void f_SetLock(int _indexCar)
        {
            m_indexCar = _indexCar;
            // Shows the lock when C_Carsdb reports the car as locked. f_LockDisabled hides it, so
            // later presses raise OnCkick instead of buying.
            GetComponentInChildren<C_CarLock>().mh_imageLock.enabled = DraleNor.C_Carsdb.f_CarIsLock(_indexCar);
        }

        public void f_LockDisabled()
        {
            GetComponentInChildren<C_CarLock>().mh_imageLock.enabled = false;
        }
    }
}
