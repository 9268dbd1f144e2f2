/*
 * Groups the game's enumerations, and several of their names are also read as text elsewhere, so
 * renaming a value changes which resource, child object or parsed tool it reaches.
 */
namespace DraleNor
{
    /// <summary>
    /// Перечисления игры: машины, звуки, состояния приложения и ремонта, инструменты, цвета, наклейки, страницы и окна.
    /// </summary>
    public static class Enumerators
    {
        /// <summary>
        /// Car index i is CAR_(i+1).
        /// </summary>
        public enum Level
        {
            CAR_1,
            CAR_2,
            CAR_3,
            CAR_4,
            CAR_5,
            CAR_6,
            CAR_7
        }

        /// <summary>
        /// Each name is also the clip's path: SoundManager loads Resources Sounds/ plus the code's
        /// text, so renaming a value without renaming its clip leaves its source without a clip.
        /// </summary>
        public enum SoundCode
        {
            BACKGROUND_1,
            SELECT_CAR,
            CRASH_CAR,
            GET_TOOL,
            USE_MOLOTOK,
            USE_TOOL_PUMP,
            USE_TOOL_GAS,
            USE_METAL_BRUSH,
            USE_SPRAY_WITH_OIL,
            USE_PAINTING,
            CLICK_1,
            CLICK_2,
            FUFU_1,
            FUFU_2
        }

        public enum AppState
        {
            CHOOSE_CAR,
            START,
            GAME
        }

        /// <summary>
        /// Program runs frames until the active car reaches First, and GamePage opens the finish
        /// popup once NextState leaves the car on Finish.
        /// </summary>
        public enum StateRepair
        {
            START,
            First,
            Second,
            Third,
            Finish
        }

        /// <summary>
        /// NONE is what GameManager holds while no tool is in hand, and QuestManager parses tool
        /// names with Enum.Parse, so the names must match the strings it gets.
        /// </summary>
        public enum Tools
        {
            NONE,
            GPL,
            MOLOTOK,
            RAG,
            PUMP,
            GAS
        }

        public enum ToolsSecond
        {
            NONE,
            METAL_BRUSH,
            SPRAY_WITH_OIL,
            WRENCH,
            WIRE
        }

        public enum ToolsThird
        {
            PAINT_STICKERS,
            STIKERS
        }

        public enum Colors
        {
            COLOR_1,
            COLOR_2,
            COLOR_3,
            COLOR_4,
            COLOR_5,
            COLOR_6,
            COLOR_7,
            COLOR_8,
            COLOR_9,
            COLOR_10
        }

        /// <summary>
        /// StikerCar finds the sticker's image by this value's text under Tire/Back, so each name
        /// it is given must match a child there.
        /// </summary>
        public enum Stiker
        {
            NONE,
            STIKER_1,
            STIKER_2,
            STIKER_3,
            STIKER_4
        }

        public enum AnimationCar
        {
            IDLE,
            START,
            FINISH
        }

        public enum Page
        {
            START_PAGE,
            GAME_PAGE
        }

        public enum Popup
        {
            PSI_POPUP,
            GAS_POPUP,
            SCAN_DISPLAY_POPUP,
            COLORS_POPUP,
            STIKER_POPUP,
            FINISH_POPUP
        }
    }
}
