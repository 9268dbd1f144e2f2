namespace DraleNor
{
    /// <summary>
    /// Игровой сценарий, который GameManager ведёт каждый кадр.
    /// </summary>
    public interface IGameService
    {
        void Init();
        void Update();
        void FixedUpdate();
    }
}
