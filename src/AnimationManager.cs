using System.Collections.Generic;

namespace DraleNor
{
    /// <summary>
    /// The tools of the first and second stages, registered by their Start, so the car's handles can reach the
    /// tool in hand.
    /// </summary>
    public class AnimationManager
    {
        public AnimationManager()
        {
            ClickPointsFirst = new Dictionary<Enumerators.Tools, ClickPoint>();
            ClickPointsSecond = new Dictionary<Enumerators.ToolsSecond, ClickTool>();
        }

        public Dictionary<Enumerators.Tools, ClickPoint> ClickPointsFirst { get; private set; }

        public Dictionary<Enumerators.ToolsSecond, ClickTool> ClickPointsSecond { get; private set; }

        public AnimationManager Get()
        {
            return this;
        }
    }
}
