using System;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Drawing;
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework.Application;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Drawing.Domain;
using Syrofen.Mapping.Support;

namespace Syrofen.StormSewerProduct.Drawing
{
    /// <summary>
    /// Interaction for picking points on the drawing from which a water drop trace is run downstream.
    /// </summary>
    public class WaterDropTraceSelectPointInteraction : DrawingInteractionBase
    {
        /// <summary>
        /// Receives the downstream trace for each clicked point and raises SelectionEnded when
        /// picking is over, which completes this interaction.
        /// </summary>
        IDTMTraceMultiplePick m_multiplePick;

        /// <summary>
        /// Used to tell the application when this interaction starts and ends, so the view can
        /// refresh and later restore itself.
        /// </summary>
        ApplicationEventChannel m_eventChannel;

        /// <summary>
        /// Initializes a new instance of the WaterDropTraceSelectPointInteraction class.
        /// </summary>
        /// <param name="drawingControl">Drawing Control where interaction is occurring</param>
        public WaterDropTraceSelectPointInteraction(IDTMTraceMultiplePick dtmTraceMultiplePick, IDrawingControl drawingControl, ApplicationEventChannel eventChannel)
            : base(drawingControl, new Point(0, 0), false, true)
        {
            m_multiplePick = dtmTraceMultiplePick;
            m_eventChannel = eventChannel;

            // The SelectionEnded handler is attached before anything else happens, so the
            // interaction can be completed from the picker's side.
            InitializeEvents();

            // Tells listeners the application view changed as the interaction starts; the
            // completion and cancel paths send Restored to match it.
            m_eventChannel.NotifyApplicationChanged(this, ApplicationChangeType.InteractiveModeStarted);
        }

        #region DrawingInteractionBase Methods

        /// <summary>
        /// A left click starts a trace; a right click is ignored here and ends nothing, since
        /// completion comes only from SelectionEnded.
        /// </summary>
        public override void HandleMouseDown(IDrawingControl drawingControl, System.Windows.Forms.MouseEventArgs e, System.Windows.Forms.Keys modifierKeys)
        {
            switch (e.Button)
            {
                case MouseButtons.Left:
                    GeometryPoint devicePoint = new GeometryPoint(e.X, e.Y);
                    // The trace works in world coordinates, so the mouse position in device pixels
                    // is converted first.
                    GeometryPoint worldPoint = drawingControl.DeviceToWorld(devicePoint);

                    // Every left click runs a separate trace, so several points can be picked
                    // before the selection ends.
                    m_multiplePick.TraceDownstreamFromPoint(worldPoint);
                    break;
                case MouseButtons.Right:
                    break;
            }
        }

        /// <summary>
        /// Tells the handled interaction to perform some additional work before
        /// calling the HandleInteractionCancelled() method.
        /// </summary>
        /// <remarks>Template pattern method</remarks>
        protected override void HandleInteractionCompletedCore(IDrawingControl drawingControl, MouseEventArgs e)
        {
            // Undoes the InteractiveModeStarted notice sent from the constructor.
            m_eventChannel.NotifyApplicationChanged(this, ApplicationChangeType.InteractiveModeEnded);
        }

        /// <summary>
        /// Tells the handled interaction to perform some additional work before
        /// actually cancelling itself.
        /// </summary>
        /// <remarks>Template pattern method</remarks>
        protected override void HandleInteractionCancelledCore(IDrawingControl drawingControl)
        {
            // A cancel also sends InteractiveModeEnded, so the view is put back whether the interaction
            // completes or is cancelled.
            m_eventChannel.NotifyApplicationChanged(this, ApplicationChangeType.InteractiveModeEnded);
        }

        /// <summary>
        /// Gets the cursor to use for this drawing interaction.
        /// </summary>
        public override Cursor Cursor
        {
            get { return Cursors.Cross; }
        }

        /// <summary>
        /// Gets the name for the interaction
        /// </summary>
        public override string Name
        {
            get { return "WaterDropTraceSelectPointInteraction"; }
        }

        /// <summary>
        /// Draws the interaction.
        /// </summary>
        protected override void DrawInteraction(IDrawingControl drawingControl, Point startPoint, Point stopPoint)
        { }

        #endregion //DrawingInteractionBase Methods

        #region Private Methods

        private void InitializeEvents()
        {
            m_multiplePick.SelectionEnded += HandleSelectionEnded;
        }

        private void DisposeEvents()
        {
            m_multiplePick.SelectionEnded -= HandleSelectionEnded;
        }

        private void HandleSelectionEnded(object ob, EventArgs e)
        {
            // A synthetic right-button event at 0,0 is passed, because completion needs mouse
            // arguments and no real click goes with it.
            base.HandleInteractionCompleted(m_drawingControl, new MouseEventArgs(MouseButtons.Right, 0, 0, 0, 0));
            // Detached after completing, so a later SelectionEnded cannot complete this
            // interaction a second time.
            DisposeEvents();
        }
        #endregion //Private Methods
    }
}
