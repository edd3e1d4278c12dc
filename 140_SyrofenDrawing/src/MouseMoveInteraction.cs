using System;
using System.Windows.Forms;
using Syrofen.Support.Support;
using Syrofen.Mapping.Support;
using Syrofen.Drawing.Resources;

namespace Syrofen.Drawing
{
	/// <summary>
	/// Passes cursor positions, converted to physical coordinates, to an IMouseMove listener until
	/// that listener ends the mode. Clicks are ignored.
	/// </summary>
	public class MouseMoveInteraction : DrawingInteractionBase
	{
		#region Fields
        
		private IMouseMove m_mouseMove = null;
        
		#endregion

		#region Constructors
        
		/// <summary>
		/// The MouseMoveInteraction constructor
		/// </summary>
		/// <param name="mouseMove"></param>
		/// <param name="drawingControl"></param>
		/// <param name="startPoint"></param>
		public MouseMoveInteraction(IMouseMove mouseMove, IDrawingControl drawingControl, System.Drawing.Point startPoint) : 
            base(drawingControl, startPoint, false, true)
		{
			// Hook up the event handler, so if this mode is canceled elsewhere we stop drawing the interaction.
			m_mouseMove = mouseMove;
            // Both subscriptions are removed in HandleMouseMoveEnded; leaving either hooked would
            // keep this object alive and still reporting positions.
            m_mouseMove.MouseMoveEnded += new EventHandler(HandleMouseMoveEnded);
            m_drawingControl.CursorPositionChanged += new CursorPositionChangedEventHandler(HandleCursorPositionChanged);
		}

		#endregion

		#region Event Handlers

		/// <summary>
		/// Handle mouse move ended event.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
        private void HandleMouseMoveEnded(object sender, System.EventArgs e)
        {
            // Unhooks before completing so no position is reported after the listener has ended
            // the mode.
            m_mouseMove.MouseMoveEnded -= new EventHandler(HandleMouseMoveEnded);
            m_drawingControl.CursorPositionChanged -= new CursorPositionChangedEventHandler(HandleCursorPositionChanged);
            HandleInteractionCompleted(m_drawingControl,
                new MouseEventArgs(MouseButtons.Right, 1, 0, 0, 0));
        }

		/// <summary>
		/// Handle cursor position changed event.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
        private void HandleCursorPositionChanged(object sender, CursorPositionChangedEventArgs e)
        {
            // Event coordinates are in world units and are converted before reaching the listener.
            GeometryPoint physicalCoordinate = m_drawingControl.Drawing.ConvertWorldToPhysicalCoordinate(
                new GeometryPoint(e.X, e.Y));
            m_mouseMove.SetLocation(physicalCoordinate.X, physicalCoordinate.Y);
        }

        #endregion

        #region DrawingInteractionBase Members

        public override Cursor Cursor
        {
            get
            {
                return (new CursorFactory()).Cross;
            }
        }

        public override string Name
		{
			get
			{
				return "Mouse Move Interaction";
			}
		}

        /// <summary>
        /// Handles interaction drawing.
        /// </summary>
        /// <param name="drawingControl"></param>
        /// <param name="startPoint"></param>
        /// <param name="stopPoint"></param>
        protected override void DrawInteraction(IDrawingControl drawingControl, System.Drawing.Point startPoint, 
            System.Drawing.Point stopPoint)
        {
            // do nothing since we don't want to draw anything
        }

        /// <summary>
        /// Handles mouse down event.
        /// </summary>
        /// <param name="drawingControl"></param>
        /// <param name="e"></param>
        /// <param name="modifierKeys"></param>
        public override void HandleMouseDown(IDrawingControl drawingControl, System.Windows.Forms.MouseEventArgs e, 
            System.Windows.Forms.Keys modifierKeys)
        {
            // do nothing because we don't care about mouse clicks, just mouse moves
        }        

        #endregion
    }
}
