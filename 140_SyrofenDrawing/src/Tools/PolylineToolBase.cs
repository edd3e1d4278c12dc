/*
 * Polyline tools do not produce a result on a click. A left click asks the subclass for a new
 * interaction that starts at that point and subscribes the completion handler to it, so the result
 * comes only when that interaction raises InteractionCompleted.
 */
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Drawing.Resources;

namespace Syrofen.Drawing.Tools
{
	/// <summary>
	/// Base class for multiple segment polyline tools.  Tools that collect multiple sequential inputs from the user by clicking the mouse.
	/// </summary>
	public abstract class PolylineToolBase : DrawingToolBase
	{
		#region Abstract Methods
		protected abstract void Handle_InteractionCompleted(object sender, DrawingInteractionEventArgs e);
		protected abstract IDrawingInteraction NewDrawingInteraction(IDrawingControl drawingControl, Point point);
		#endregion

		#region Constructors
		/// <summary>
		/// Constructor.
		/// </summary>
		public PolylineToolBase(string name) : this(name, string.Empty) { }
		public PolylineToolBase(string name, string applicationLabel) : base(name, applicationLabel) { }
		#endregion

		#region Public Methods

		#region Event Handlers
		public override void HandleMouseDown(IDrawingControl drawingControl, MouseEventArgs e, Keys modifierKeys)
		{
			switch (e.Button)
			{
				case MouseButtons.Left:
					// The point stays in device pixels here, and converting it is left to the
					// subclass's interaction.
					IDrawingInteraction newDrawingInteraction = NewDrawingInteraction(drawingControl, new Point(e.X, e.Y));

					// Each left click creates a new interaction with its own subscription, so
					// several clicks can leave several handlers waiting.
					newDrawingInteraction.InteractionCompleted += Handle_InteractionCompleted;

					break;
				case MouseButtons.Right:
					// do nothing
					break;
				default:
					break;
			}
		}
		#endregion

		#endregion

		#region Public Properties
		public override Cursor Cursor
		{
			get { return new CursorFactory().Cross; }
		}
		#endregion
	}
}
