/*
 * Undoable action that creates a line primitive from a stored point list and an open or closed
 * flag, through the line primitive manager. Do creates the object once and keeps it. Undo removes
 * that object from its layer and redo restores it, so undo and redo need do to have run first.
 */
using System.Windows.Forms;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Support.UndoableActions
{
    public class CreateLinePrimitiveUndoableAction : UndoableActionBase 
    {
        #region Constructors

        /// <summary>
        /// The constructor from this class.
        /// </summary>
        public CreateLinePrimitiveUndoableAction(ICanvasDrawingControl canvasDrawingControl, ICanvasLinePrimitiveManager canvasLinePrimitiveManager, GeometryPoint[] points, bool isClosed)
        {
            m_canvasDrawingControl = canvasDrawingControl;
            m_canvasLinePrimitiveManager = canvasLinePrimitiveManager;
            // The caller's array is stored by reference, not copied, so any change the caller
            // makes to it before do runs reaches the created primitive.
            m_points = points;
            m_isClosed = isClosed;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The label shown in the Undo and Redo menu in the main UI. 
        /// </summary>
        public override string Label
        {
            get { return TextManager.Current["CreateLinePrimitiveUndoableAction_Label"]; }
        }

        protected ICanvasDrawingControl CanvasDrawingControl
        {
            get { return m_canvasDrawingControl; }
        }

        protected ICanvasLinePrimitiveManager CanvasLinePrimitiveManager
        {
            get { return m_canvasLinePrimitiveManager; }
        }

        protected GeometryPoint[] Points
        {
            get { return m_points; }
        }

        protected bool IsClosed
        {
            get { return m_isClosed; }
        }

        protected IPolylineCanvasObject LinePrimitiveObject
        {
            get { return m_linePrimitiveObject; }
            set { m_linePrimitiveObject = value; }
        }

        #endregion

        #region Methods

        protected override void DoActionBasic()
        {
            // Points and IsClosed are read only here; redo reuses the object and does not read
            // them again.
            LinePrimitiveObject = CanvasLinePrimitiveManager.CreateLinePrimitive(Points, IsClosed);
        }

        protected override void UndoActionBasic()
        {
            LinePrimitiveObject.RemoveFromLayer(true);
        }

        protected override void RedoActionBasic()
        {
            // Reuses the object created by do rather than creating a second one.
            LinePrimitiveObject.RestoreToLayer();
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
        private readonly ICanvasLinePrimitiveManager m_canvasLinePrimitiveManager;
        private readonly GeometryPoint[] m_points;
        private readonly bool m_isClosed;
        /// <summary>
        /// Stays null until DoActionBasic stores the object returned by the manager.
        /// </summary>
        private IPolylineCanvasObject m_linePrimitiveObject;

        #endregion
    }
}
