/*
 * Undoable action that switches a polyline between open and closed. The target value is fixed in
 * the constructor. Do and redo always set that value and undo always sets its opposite, instead of
 * flipping whatever state the polyline is in at the time.
 */
using System.Windows.Forms;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Support.UndoableActions
{
    public class ToggleIsClosedForPolylineUndoableAction : UndoableActionBase 
    {
        #region Constructors

        public ToggleIsClosedForPolylineUndoableAction(ICanvasDrawingControl canvasDrawingControl, IPolylineCanvasObject polylineCanvasObject)
        {
            m_canvasDrawingControl = canvasDrawingControl;
            m_polylineCanvasObject = polylineCanvasObject;

            // Read once here: for an open polyline this is true, so do closes it and undo reopens
            // it.
            m_newIsClosed = !polylineCanvasObject.IsClosed;
        }

        #endregion

        #region Properties

        /// <summary>
        /// <see cref="UndoableActionBase.Label"/>
        /// </summary>
        public override string Label
        {
            get { return TextManager.Current["ToggleIsClosedForPolylineUndoableAction_Label"]; }
        }

        protected ICanvasDrawingControl CanvasDrawingControl
        {
            get { return m_canvasDrawingControl; }
        }

        protected IPolylineCanvasObject PolylineCanvasObject
        {
            get { return m_polylineCanvasObject; }
        }

        protected bool NewIsClosed
        {
            get { return m_newIsClosed; }
        }

        #endregion

        #region Methods

        protected override void DoActionBasic()
        {
            SetIsClosedForPolyline(NewIsClosed);
        }

        protected override void UndoActionBasic()
        {
            // The negation equals the IsClosed value read at construction.
            SetIsClosedForPolyline(!NewIsClosed);
        }

        protected override void RedoActionBasic()
        {
            SetIsClosedForPolyline(NewIsClosed);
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

        #region Implementation

        /// <summary>
        /// Every step passes an absolute value to UpdateIsClosed, so running redo twice leaves the
        /// same state.
        /// </summary>
        private void SetIsClosedForPolyline(bool isClosed)
        {
            PolylineCanvasObject.UpdateIsClosed(isClosed);
        }

        #endregion

        #region Fields

        private readonly ICanvasDrawingControl m_canvasDrawingControl;
        private readonly IPolylineCanvasObject m_polylineCanvasObject;
        readonly bool m_newIsClosed;

        #endregion
    }
}
