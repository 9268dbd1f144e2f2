/*
 * Wraps two Animator parameters as properties; every get and set fetches the Animator on this
 * object anew, so nothing is cached.
 */
using UnityEngine;

namespace DraleNor
{
    /// <summary>
    /// The animated car: hands the drive's values to its Animator.
    /// </summary>
    public class AnimationControllCar : MonoBehaviour
    {
        public bool StartStop
        {
            get { return GetComponent<Animator>().GetBool("StartStop"); }
            set { GetComponent<Animator>().SetBool("StartStop", value); }
        }

        public Enumerators.AnimationCar StatAnimation
        {
            // The enum is stored as its integer value and cast back on read.
            get { return (Enumerators.AnimationCar)GetComponent<Animator>().GetInteger("StatAnimation"); }
            set { GetComponent<Animator>().SetInteger("StatAnimation", (int)value); }
        }
    }
}
