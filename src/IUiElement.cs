namespace DraleNor
{
    /// <summary>
    /// Страница или окно интерфейса, которыми управляет UiManager.
    /// </summary>
    public interface IUiElement
    {
        void Init();
        void Update();
        void Reset();
        void Show();
        void Hide();
    }
}
