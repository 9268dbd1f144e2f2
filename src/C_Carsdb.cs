using UnityEngine;

namespace DraleNor
{
    /// <summary>
    /// Какие машины открыты: the first two are free, any other is locked until it is bought.
    /// </summary>
    public static class C_Carsdb
    {
        private const int mh_FreeCars = 2;

        public static bool f_CarIsLock(int _indexCar)
        {
            return _indexCar >= mh_FreeCars && PlayerPrefs.GetInt("car_bought_" + _indexCar, 0) == 0;
        }

        /// <summary>
        /// The store's purchase report: the car is recorded as bought, and its button is unlocked at once.
        /// </summary>
        public static void f_CarBought(int _indexCar)
        {
            PlayerPrefs.SetInt("car_bought_" + _indexCar, 1);
            CarButton.mmh_PointButton[_indexCar].f_LockDisabled();
        }
    }
}
