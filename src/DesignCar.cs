using UnityEngine;

namespace DraleNor
{
    /// <summary>
    /// Дизайн машины (третий этап): the paint and the sticker tools, one of them active.
    /// </summary>
    public class DesignCar
    {
        private readonly Transform _object;
        private PaintCar _paintCar;
        private StikerCar _stikerCar;

        public DesignCar(Transform obj, GameCar gameCar)
        {
            _object = obj;
        }

        public IObjectScenThird ActiveTool { get; private set; }

        /// <summary>
        /// True while a picker is open: the active tool does not run.
        /// </summary>
        public bool IsPause { get; set; }

        /// <summary>
        /// True once the design has a tool.
        /// </summary>
        public bool IsRepair { get; private set; }

        /// <summary>
        /// Each tool is made once; the paint's texture is made before it first paints.
        /// </summary>
        public void ChangeStateTool(Enumerators.ToolsThird tool)
        {
            switch (tool)
            {
                case Enumerators.ToolsThird.PAINT_STICKERS:
                    if (_paintCar == null)
                    {
                        _paintCar = new PaintCar(_object, this);
                        _paintCar.CreatingTexture();
                    }
                    ActiveTool = _paintCar;
                    break;
                case Enumerators.ToolsThird.STIKERS:
                    ActiveTool = _stikerCar ?? (_stikerCar = new StikerCar(_object));
                    break;
            }
            IsRepair = true;
        }

        public void Update()
        {
            if (!IsPause && ActiveTool != null)
            {
                ActiveTool.Update();
            }
        }

        public void FixedUpdate()
        {
            if (ActiveTool != null)
            {
                ActiveTool.FixedUpdate();
            }
        }
    }
}
