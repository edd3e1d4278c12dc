/*
 * Point tools take one mouse click as input: a left click becomes a world-space point that goes to
 * the subclass's completion handler, and then the subclass restores the drawing. Escape asks the
 * subclass to finish the tool, other keys go to the base class, and right or other buttons do
 * nothing.
 */
using System.Windows.Forms;

using Syrofen.Drawing.Resources;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Tools
{
	/// <summary>
	/// Base class for point tools.  Tools that collect a single input from the user by clicking the mouse.
	/// </summary>
	public abstract class PointToolBase : DrawingToolBase
	{
		#region Abstract Methods
		protected abstract void Handle_InteractionCompleted(object sender, DrawingInteractionEventArgs e);
		protected abstract void RestoreDrawing(IDrawingControl drawingControl);
		protected abstract void OnToolCompleted(IDrawingControl drawingControl);
		#endregion

		#region Constructors
		/// <summary>
		/// Constructor.
		/// </summary>
		public PointToolBase(string name) : this(name, string.Empty) { }
		public PointToolBase(string name, string applicationLabel)
			: base(name, applicationLabel)
		{
		}
		#endregion

		#region Public Methods

		#region Event Handlers
		public override void HandleMouseDown(IDrawingControl drawingControl, MouseEventArgs e, Keys modifierKeys)
		{
			switch (e.Button)
			{
				case MouseButtons.Left:
					GeometryPoint point = new GeometryPoint(e.X, e.Y);
					// Converts pixel coordinates to world coordinates so the handler never works
					// in screen units.
					point = drawingControl.DeviceToWorld(point);
					Handle_InteractionCompleted(this, new DrawingInteractionEventArgs(drawingControl, point));
					// Runs after the handler on every left click, so it sees whatever the handler
					// changed.
					RestoreDrawing(drawingControl);
					break;
				case MouseButtons.Right:
					// do nothing
					break;
				default:
					break;
			}
		}

		public override void HandleKeyDown(IDrawingControl drawingControl, KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Escape:
					// Escape is not passed on to the base handler.
					OnToolCompleted(drawingControl);
					break;
				default:
					base.HandleKeyDown(drawingControl, e);
					break;
			}
		}
		#endregion

		#endregion

		#region Public Properties
		public override Cursor Cursor
		{
			// Builds a new factory on every read of the property.
			get { return new CursorFactory().Cross; }
		}
		#endregion
	}
}
