namespace DraleNor
{
    /// <summary>
    /// Инструмент третьего этапа (покраска, наклейки): получает выбранный цвет или наклейку.
    /// </summary>
    public interface IObjectScenThird
    {
        void SelectContent(object param);
        void Update();
        void FixedUpdate();
    }
}
