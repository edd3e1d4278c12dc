using System.Windows.Forms;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Support.UndoableActions
{
    /// <summary>
    /// MoveCanvasObjectHandleUndoableAction moves a CanvasObjectHandle using the MoveBy method
    /// defined in the ICanvasObjectHandle. MoveBy is not reversible, so the opposite motion is 
    /// accomplished by taking the negative of the offset vector. 
    /// </summary>
    public class MoveCanvasObjectHandleUndoableAction : UndoableActionBase 
    {
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public MoveCanvasObjectHandleUndoableAction(ICanvasDrawingControl canvasDrawingControl, ICanvasObjectHandle canvasObjectHandle, GeometryPoint offset, bool moveHostCanvasObject)
        {
            m_canvasDrawingControl = canvasDrawingControl;
            m_canvasObjectHandle = canvasObjectHandle;
            m_offset = offset;
            // Passed on to every MoveBy call, so do, undo and redo all move the host object, or
            // all leave it, in the same way.
            m_moveHostCanvasObject = moveHostCanvasObject;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The label shown in the Undo and Redo menu in the main UI. 
        /// </summary>
        public override string Label
        {
            get { return TextManager.Current["MoveCanvasObjectHandleUndoableAction_Label"]; }
        }

        protected ICanvasDrawingControl CanvasDrawingControl
        {
            get { return m_canvasDrawingControl; }
        }

        protected ICanvasObjectHandle CanvasObjectHandle
        {
            get { return m_canvasObjectHandle; }
        }

        protected GeometryPoint Offset
        {
            get { return m_offset; }
        }

        protected bool MoveHostCanvasObject
        {
            get { return m_moveHostCanvasObject; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The single point through which do, undo and redo apply a movement, so they all share the
        /// same host-move flag.
        /// </summary>
        protected void MoveCanvasObjectHandle(GeometryPoint offset)
        {
            CanvasObjectHandle.MoveBy(offset, MoveHostCanvasObject);
        }

        protected override void DoActionBasic()
        {
            MoveCanvasObjectHandle(Offset);
        }

        /// <summary>
        /// MoveBy is not undoable, so the opposite of the last direction is performed instead.
        /// </summary>
        protected override void UndoActionBasic()
        {
            // For an offset of (5, -3) undo moves by (-5, 3). It reverses the move only if nothing
            // else moved the handle in between.
            MoveCanvasObjectHandle(new GeometryPoint(-Offset.X, -Offset.Y));
        }

        /// <summary>
        /// This is the same action as the DoActionBasic action.
        /// </summary>
        protected override void RedoActionBasic()
        {
            MoveCanvasObjectHandle(Offset);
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
        private readonly ICanvasObjectHandle m_canvasObjectHandle;
        private readonly GeometryPoint m_offset;
        private readonly bool m_moveHostCanvasObject;

        #endregion
    }
}
