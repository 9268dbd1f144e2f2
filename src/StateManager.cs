/*
 * Records the app state and shows or hides the start and game pages to match it. START only runs
 * the start page's animation and leaves both pages as they are.
 */
namespace DraleNor
{
    /// <summary>
    /// Состояние приложения: выбор машины, вступление, игра.
    /// </summary>
    public class StateManager
    {
        public Enumerators.AppState AppState { get; private set; }

        public void ChangeApplicationState(Enumerators.AppState state)
        {
            // The state is stored before any page changes, so code reached from Show, Hide or the
            // animation already reads the new state.
            AppState = state;
            var startPage = AppManager.UiManager.Get(Enumerators.Page.START_PAGE) as StartPage;
            var gamePage = AppManager.UiManager.Get(Enumerators.Page.GAME_PAGE);
            switch (state)
            {
                case Enumerators.AppState.CHOOSE_CAR:
                    startPage.Show();
                    gamePage.Hide();
                    break;
                case Enumerators.AppState.START:
                    startPage.AnimationRun();
                    break;
                case Enumerators.AppState.GAME:
                    startPage.Hide();
                    gamePage.Show();
                    break;
            }
        }
    }
}
