/*
 * Provides the shared lifecycle for mouse-driven canvas interactions that track a start and stop
 * point and produce a geometry of the type argument. The constructor pushes the instance onto the
 * drawing control and subscribes to its redraw and view-change events. After that, each mouse move
 * updates StopPoint and calls the subclass's DrawInteraction. A subclass ends the interaction by
 * calling HandleInteractionCompleted, or it ends through Escape or CancelInteraction. Both exits
 * run the subclass hook, unsubscribe, pop the interaction, run cleanup, raise the matching event
 * with Geometry and set IsDone. Subclasses therefore have to store their result in Geometry before
 * the event is raised.
 */
using System.Windows.Forms;
using System.Drawing;
using Syrofen.Support.Support;
using Syrofen.CanvasLibrary.Framework.Windows.Forms.Resources.Cursors;
using Syrofen.CanvasLibrary.Framework.Windows.Forms.Tools;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Interactions
{
    /// <summary>
    /// A mouse driven canvase interaction with explicit start and stop points, and a geometry.
    /// </summary>
    /// <typeparam name="GeometryType">The geometry the interaction results in, 
    /// such as a rectangle, circle, polyline, or Domain object.</typeparam>
    public abstract class CanvasInteractionBase<GeometryType> : CanvasToolBase, ICanvasInteraction<GeometryType>
    {
        
        #region Fields

        private Point m_startPoint = new Point();
        private Point m_stopPoint = new Point();
        /// <summary>
        /// Result handed to InteractionCompleted and InteractionCancelled subscribers; it holds the
        /// type's default value until a derived constructor assigns it.
        /// </summary>
        private GeometryType m_geometry;
        private ICanvasDrawingControl m_canvasDrawingControl;
        /// <summary>
        /// Flag given to PushInteraction at construction and passed unchanged to PopInteraction on
        /// both completion and cancellation.
        /// </summary>
        private bool m_currentInteractionRestorable;
        /// <summary>
        /// Set only as the very last step of completion or cancellation, so event handlers running
        /// during those steps still read false.
        /// </summary>
        private bool m_isDone = false;

        #endregion
        
        #region Abstract Methods

        //This is THE method that must be overwritten to perform an interaction.
        protected abstract void DrawInteraction(
            ICanvasDrawingControl canvasDrawingControl, Point startPoint, Point stopPoint);

        #endregion Abstract Methods
        
        #region Events

        public event CanvasInteractionEventHandler<GeometryType> InteractionCompleted;

        public event CanvasInteractionEventHandler<GeometryType> InteractionCancelled;

        #endregion Events

        #region Constructors

        public CanvasInteractionBase(
            string name, ICanvasDrawingControl canvasDrawingControl, 
            Point startPoint, bool makeCurrentInteractionRestorable, bool cancelCurrentInteraction)
            : base(name)
        {
            // The base constructor body runs before any derived constructor body, so Geometry
            // still holds its default value when the interaction is pushed and subscribed below.
            StartPoint = startPoint;
            // StopPoint starts as Point.Empty; PanCanvasInteraction relies on this to recognise
            // the first mouse move.
            ResetStopPoint();

            m_canvasDrawingControl = canvasDrawingControl;
            m_currentInteractionRestorable = makeCurrentInteractionRestorable;

            canvasDrawingControl.PushInteraction(this, makeCurrentInteractionRestorable, cancelCurrentInteraction);
            
            // Subscribed after the push; ReleaseEvents removes these handlers on either exit path.
            InitializeEvents(canvasDrawingControl);
        }

        #endregion Constructors

        #region Properties

        public bool IsDone
        {
            get { return m_isDone; }
        }

        public Point StartPoint
        {
            get { return m_startPoint; }
            protected set { m_startPoint = value; }
        }

        public Point StopPoint
        {
            get { return m_stopPoint; }
            protected set { m_stopPoint = value; }
        }

        #endregion Properties
        
        #region Methods
        
        #region Overrides

        public override void HandleKeyDown(ICanvasDrawingControl canvasDrawingControl, KeyEventArgs keyArgs)
        {
            base.HandleKeyDown(canvasDrawingControl, keyArgs);

            // Only Escape is handled here; all other keys are left to the base tool.
            switch (keyArgs.KeyCode)
            {
                case Keys.Escape:
                    CancelInteraction(canvasDrawingControl);
                    break;
            }
        }

        public override void CancelInteraction(ICanvasDrawingControl canvasDrawingControl)
        {
            // The base tool's cancel logic runs first, then this class's full cancellation
            // sequence.
            base.CancelInteraction(canvasDrawingControl);
            HandleInteractionCancelled(canvasDrawingControl);
        }

        public override void HandleMouseMove(ICanvasDrawingControl canvasDrawingControl, MouseEventArgs mouseArgs, Keys modifierKeys)
        {
            base.HandleMouseMove(canvasDrawingControl, mouseArgs, modifierKeys);

            Point newStopPoint = new Point(mouseArgs.X, mouseArgs.Y);
            // StartPoint stays fixed here, so each draw covers the whole drag from the press
            // point; a move to the same pixel is skipped without redrawing.
            if (StopPoint != newStopPoint)
            {
                StopPoint = newStopPoint;
                DrawInteraction(canvasDrawingControl, StartPoint, StopPoint);
            }
        }

        #endregion Overrides

        //This is THE method (per canvas) where an interaction geometry must be stored.
        protected GeometryType Geometry
        {
            get { return m_geometry; }
            set { m_geometry = value; }
        }

        //This is used to set the stop point while keeping this interaction on the stack
        //Useful when handling a double click and does not allow Rubber-banding, and , thus, sometimes a problem...
        //See CanvasToolManager for different uses/solutions...
        protected void ResetStopPoint()
        {
            StopPoint = Point.Empty;
        }

        protected virtual void HandleInteractionCompletedCore(ICanvasDrawingControl canvasDrawingControl, MouseEventArgs mouseArgs)
        {
        }

        protected virtual void HandleInteractionCancelledCore(ICanvasDrawingControl canvasDrawingControl)
        {
        }

        protected virtual void CleanupInteraction(ICanvasDrawingControl canvasDrawingControl)
        {
        }

        //This is the interaction clean up method that will be called at the completion of an interaction.
        protected void HandleInteractionCompleted(ICanvasDrawingControl canvasDrawingControl, MouseEventArgs mouseArgs)
        {
            // StopPoint is taken from the mouse args first, because subclass hooks compute their
            // final geometry from it.
            StopPoint = new Point(mouseArgs.X, mouseArgs.Y);

            // The subclass hook runs while events are still attached and before the pop, so it can
            // still erase its preview on the control.
            HandleInteractionCompletedCore(canvasDrawingControl, mouseArgs);
            ReleaseEvents(canvasDrawingControl);
            canvasDrawingControl.PopInteraction(m_currentInteractionRestorable);
            CleanupInteraction(canvasDrawingControl);
            // Subscribers are notified only after the pop and cleanup, and they receive whatever
            // Geometry the hook left.
            OnInteractionCompleted(canvasDrawingControl);
            m_isDone = true;
        }

        //This is the interaction clean up method that will be called when an interaction is cancelled.
        protected void HandleInteractionCancelled(ICanvasDrawingControl canvasDrawingControl)
        {
            // Same order as completion, but StopPoint is left untouched; Geometry keeps its last
            // value and is still passed to InteractionCancelled.
            HandleInteractionCancelledCore(canvasDrawingControl);
            ReleaseEvents(canvasDrawingControl);
            canvasDrawingControl.PopInteraction(m_currentInteractionRestorable);
            CleanupInteraction(canvasDrawingControl);
            OnInteractionCancelled(canvasDrawingControl);
            m_isDone = true;
        }

        protected void OnInteractionCompleted(ICanvasDrawingControl canvasDrawingControl)
        {
            // Null when nothing has subscribed.
            if (InteractionCompleted != null)
                InteractionCompleted(this, canvasDrawingControl, Geometry);
        }

        protected void OnInteractionCancelled(ICanvasDrawingControl canvasDrawingControl)
        {
            if (InteractionCancelled != null)
                InteractionCancelled(this, canvasDrawingControl, Geometry);
        }

        protected ICanvasDrawingControl CanvasDrawingControl
        {
            get 
            {
                return m_canvasDrawingControl; 
            }
        }

        protected virtual void HandleCanvasDrawingControlRedrawn(ICanvasDrawingControl canvasDrawingControl)
        {
        }

        protected virtual void HandleCanvasDrawingControlViewChanged(ICanvasDrawingControl canvasDrawingControl)
        {
        }
        
        #region Helper Members

        private void InitializeEvents(ICanvasDrawingControl canvasDrawingControl)
        {
            canvasDrawingControl.ControlRedrawn += new CanvasDrawingControlEventHandler(HandleCanvasDrawingControlRedrawn);
            canvasDrawingControl.ViewChanged += new CanvasDrawingControlEventHandler(HandleCanvasDrawingControlViewChanged);
        }

        private void ReleaseEvents(ICanvasDrawingControl canvasDrawingControl)
        {
            // A new delegate built from the same instance and method compares equal to the one
            // added in InitializeEvents, so this removes that handler.
            canvasDrawingControl.ControlRedrawn -= new CanvasDrawingControlEventHandler(HandleCanvasDrawingControlRedrawn);
            canvasDrawingControl.ViewChanged -= new CanvasDrawingControlEventHandler(HandleCanvasDrawingControlViewChanged);
        }
        
        #endregion Helper Members

        #endregion Methods
    }
}
