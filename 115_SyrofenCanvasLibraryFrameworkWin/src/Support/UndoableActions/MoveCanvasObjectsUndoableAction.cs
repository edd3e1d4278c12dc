/*
 * Undoable action that shifts a group of canvas objects by one offset in world coordinates. Do and
 * redo move every object by the offset and undo moves them by its negation. The objects return to
 * their starting place only if nothing else moved them in between.
 */
using System.Globalization;
using System.Windows.Forms;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Support.UndoableActions
{
    public class MoveCanvasObjectsUndoableAction : UndoableActionBase 
    {
        #region Constructors

        public MoveCanvasObjectsUndoableAction(ICanvasDrawingControl canvasDrawingControl, ICanvasObject[] canvasObjects, GeometryPoint offset)
        {
            m_canvasDrawingControl = canvasDrawingControl;
            m_canvasObjects = canvasObjects;
            m_offset = offset;
        }

        #endregion

        #region Properties

        /// <summary>
        /// <see cref="UndoableActionBase.Label"/>
        /// </summary>
        public override string Label
        {
            // The object count is formatted in the current culture and passed as the argument of
            // the localized label text.
            get { return TextManager.Current["MoveCanvasObjectsUndoableAction_Label", m_canvasObjects.Length.ToString(CultureInfo.CurrentCulture)]; }
        }

        protected ICanvasDrawingControl CanvasDrawingControl
        {
            get { return m_canvasDrawingControl; }
        }

        protected ICanvasObject[] CanvasObjects
        {
            get { return m_canvasObjects; }
        }

        /// <summary>
        /// The offset in world coordinates.
        /// </summary>
        protected GeometryPoint Offset
        {
            get { return m_offset; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Moves the objects one at a time in array order; an empty array moves nothing.
        /// </summary>
        protected void MoveCanvasObjects(GeometryPoint offset)
        {
            for (int i = 0; i < CanvasObjects.Length; i++)
            {
                CanvasObjects[i].MoveBy(offset);
            }
        }

        protected override void DoActionBasic()
        {
            MoveCanvasObjects(Offset);
        }

        protected override void UndoActionBasic()
        {
            // Undo negates each component: an offset of (3, -2) becomes (-3, 2).
            MoveCanvasObjects(new GeometryPoint(-Offset.X, -Offset.Y));
        }

        protected override void RedoActionBasic()
        {
            MoveCanvasObjects(Offset);
        }

        protected override void DoSucceeded()
        {
            base.DoSucceeded();

            if (CanvasDrawingControl != null)
            {
                CanvasDrawingControl.Redraw();
            }
        }

        #endregion

        #region Fields

        private readonly ICanvasDrawingControl m_canvasDrawingControl;
        private readonly ICanvasObject[] m_canvasObjects;
        private readonly GeometryPoint m_offset;

        #endregion
    }
}
