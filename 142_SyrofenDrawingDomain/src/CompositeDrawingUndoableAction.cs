/*
 * Wraps a composite undoable action so that the drawing control, when one is given, has drawing
 * suspended while the base class does, undoes or redoes the grouped actions. Drawing is resumed in
 * a finally block, so it is resumed even if that step throws. The refresh flag chosen at
 * construction is passed to every resume. The two constructors differ only in the batch event
 * channel handed to Initialize; the first passes null.
 */
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Domain
{
    public class CompositeDrawingUndoableAction : CompositeUndoableAction
    {
        private IDrawingControl m_drawingControl = null;
        /// <summary>
        /// Passed to ResumeDrawing after each do, undo or redo, and fixed for the life of the
        /// action.
        /// </summary>
        private bool m_doRefresh = false;

        internal CompositeDrawingUndoableAction(string label, IDrawingControl drawingControl, bool doRefresh)
        {
            Initialize(label, null);
            m_drawingControl = drawingControl;
            m_doRefresh = doRefresh;
        }

        internal CompositeDrawingUndoableAction(string label, CompositeDomainElementEventChannel batchEventChannel, IDrawingControl drawingControl, bool doRefresh)
        {
            Initialize(label, batchEventChannel);
            m_drawingControl = drawingControl;
            m_doRefresh = doRefresh;
        }

        /// <summary>
        /// Returns the base result unchanged. A null drawing control skips both the suspend and the
        /// resume, so the two calls always stay paired.
        /// </summary>
        public override bool DoAction(IUndoableActionManager aundoableActionManager)
        {
            bool result = false;
            if (DrawingControl != null)
                DrawingControl.SuspendDrawing();

            try
            {
                result = base.DoAction(aundoableActionManager);
            }
            finally
            {
                if (DrawingControl != null)
                    DrawingControl.ResumeDrawing(DoRefresh);
            }
            return result;
        }

        public override bool UndoAction()
        {
            bool result = false;
            if (DrawingControl != null)
                DrawingControl.SuspendDrawing();

            try
            {
                result = base.UndoAction();
            }
            finally
            {
                if (DrawingControl != null)
                    DrawingControl.ResumeDrawing(DoRefresh);
            }
            return result;
        }

        public override bool RedoAction()
        {
            bool result = false;
            if (DrawingControl != null)
                DrawingControl.SuspendDrawing();

            try
            {
                result = base.RedoAction();
            }
            finally
            {
                if (DrawingControl != null)
                    DrawingControl.ResumeDrawing(DoRefresh);
            }
            return result;
        }

        private IDrawingControl DrawingControl
        {
            get { return m_drawingControl; }
        }

        private bool DoRefresh
        {
            get { return m_doRefresh; }
        }
    }
}
