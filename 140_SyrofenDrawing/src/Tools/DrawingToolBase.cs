using System;
using System.Windows.Forms;

using Syrofen.GraphicsLibrary;
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Support.Support;


namespace Syrofen.Drawing.Tools
{
	/// <summary>
	/// A tool used for creating and selecting shapes in a StudioDrawing instance.
	/// </summary>
	public abstract class DrawingToolBase : IDrawingTool
	{
		#region Fields (2)

		/// <summary>
		/// The name can be changed later through Name. The application label is fixed at
		/// construction.
		/// </summary>
		private string m_name;
		private string m_applicationLabel;

		#endregion

		#region Events (1) 

		/// <summary>
		/// Occurs when [cursor changed].
		/// </summary>
		public event CursorChangedEventHandler CursorChanged;

		#endregion Events 

        #region Constructors (1)

        /// <summary>
		/// Initializes a new instance of the <see cref="DrawingToolBase"/> class.
		/// </summary>
		/// <param name="name">The name.</param>
		public DrawingToolBase(string name) : this(name, String.Empty) {}

		/// <summary>
		/// Initializes a new instance of the <see cref="DrawingToolBase"/> class.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="applicationLabel">The application label.</param>
		public DrawingToolBase(string name, string applicationLabel)
		{
			// Neither value is checked for null. The single-argument constructor passes an empty
			// label.
			m_name = name;
			m_applicationLabel = applicationLabel;
		}

        #endregion

		#region Methods (16) 

		// Public Methods (11) 

		/// <summary>
		/// Gets the cursor.
		/// </summary>
		/// <value>The cursor.</value>
		public abstract System.Windows.Forms.Cursor Cursor { get; }

		/// <summary>
		/// Activates the tool.
		/// </summary>
		public virtual void Activate() {}

		/// <summary>
		/// Deactivates the tool.
		/// </summary>
		public virtual void Deactivate() {}

		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>The name.</value>
		public string Name
		{
            get { return m_name; }
            set { m_name = value; }
		}

		/// <summary>
		/// Gets a value indicating whether [clear selection on finish].
		/// </summary>
		/// <value>
		/// 	<c>true</c> if [clear selection on finish]; otherwise, <c>false</c>.
		/// </value>
		public virtual bool ClearSelectionOnFinish
		{
			// By default the selection is cleared when the tool finishes; a subclass overrides
			// this to keep it.
			get { return true; }
		}

		/// <summary>
		/// Gets the application label.
		/// </summary>
		/// <value>The application label.</value>
		protected virtual string ApplicationLabel
		{
			get
			{
				return m_applicationLabel;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this tool is a navigational tool.
		/// Examples of navigational tools include Zoom and Pan tools.
		/// </summary>
		/// <value><c>true</c> if this instance is navigation; otherwise, <c>false</c>.</value>
		public virtual bool IsNavigation
		{
			// By default a tool is not navigational; Zoom and Pan style tools override this.
			get { return false; }
		}

		/// <summary>
		/// Handles the key down.
		/// </summary>
		/// <param name="drawingControl">The drawing control.</param>
		/// <param name="e">The <see cref="KeyEventArgs"/> instance containing the event data.</param>
		public virtual void HandleKeyDown(IDrawingControl drawingControl, KeyEventArgs e) 
		{
			// Only the Delete key is handled here. Subclasses that override this method must call
			// the base to keep Delete removing the selection.
			Keys keyCode = e.KeyCode;

			switch(keyCode)
			{
				case Keys.Delete:
					// Deletion is routed through RemoveSelection, so each subclass decides what
					// removing means. The base version does nothing.
					this.RemoveSelection(drawingControl, drawingControl.Drawing);
					break;
			}
		}

		/// <summary>
		/// Handles the mouse down.
		/// </summary>
		/// <param name="drawingControl">The drawing control.</param>
		/// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
		/// <param name="modifierKeys">The modifier keys.</param>
		public virtual void HandleMouseDown(IDrawingControl drawingControl, MouseEventArgs e, Keys modifierKeys)
		{
			switch(e.Button)
			{
				case MouseButtons.Left:

					break;

				case MouseButtons.Right:

					break;
			}
		}
		/// <summary>
		/// Handles the mouse move.
		/// </summary>
		/// <param name="drawingControl">The drawing control.</param>
		/// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
		/// <param name="modifierKeys">The modifier keys.</param>
		public virtual void HandleMouseMove(IDrawingControl drawingControl, MouseEventArgs e, Keys modifierKeys)
		{
		}

		/// <summary>
		/// Handles the menu request.
		/// </summary>
		/// <param name="drawingControl">The drawing control.</param>
		/// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
		public void HandleMenuRequest(IDrawingControl drawingControl, MouseEventArgs e)
		{
			// The menu comes through GetContextMenuWithProperties, so subclasses can add items to
			// what GetContextMenu returns.
			ContextMenu menu = this.GetContextMenuWithProperties(drawingControl, e);

			((Control)drawingControl).ContextMenu = menu;
		}

		/// <summary>
		/// Gets the context menu
		/// </summary>
		/// <param name="drawingControl">The drawing control.</param>
		/// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
		/// <returns></returns>
		public virtual ContextMenu GetContextMenu(IDrawingControl drawingControl, MouseEventArgs e)
		{
			// Null means the tool has no menu. When HandleMenuRequest assigns it, any menu already
			// set on the control is removed.
			return null;
		}

		/// <summary>
		/// Cancels the interaction.
		/// </summary>
		/// <param name="drawingControl">The drawing control.</param>
		public virtual void CancelInteraction(IDrawingControl drawingControl) {}

		/// <summary>
		/// Handles the mouse up.
		/// </summary>
		/// <param name="drawingControl">The drawing control.</param>
		/// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
		/// <param name="modifierKeys">The modifier keys.</param>
		public virtual void HandleMouseUp(IDrawingControl drawingControl, MouseEventArgs e, Keys modifierKeys)
		{
			switch(e.Button)
			{
				case MouseButtons.Left:

					break;

				case MouseButtons.Right:

					break;
			}
		}

		/// <summary>
		/// Handles the drawing offset changed.
		/// </summary>
		/// <param name="drawing">The drawing.</param>
		/// <param name="e">The <see cref="DrawingOffsetChangedEventArgs"/> instance containing the event data.</param>
		public virtual void HandleDrawingOffsetChanged(IDrawing drawing, DrawingOffsetChangedEventArgs e) {}

		// Protected Methods (5) 

		protected void ImplementedBySubclass()
		{
		}

		/// <summary>
		/// Removes the selection.
		/// </summary>
		/// <param name="drawingControl">The drawing control.</param>
		/// <param name="drawing">The drawing.</param>
		protected virtual void RemoveSelection(IDrawingControl drawingControl, IDrawing drawing)
		{
		}

		/// <summary>
		/// Raises the cursor changed event.
		/// </summary>
		protected virtual void OnCursorChanged()
		{
			// Without the null check, raising the event with no subscribers would throw
			// NullReferenceException.
			if(this.CursorChanged!=null)
			{
				// The event args carry the current Cursor, so a subclass must update whatever
				// Cursor returns before calling this.
				this.CursorChanged(this, new CursorChangedEventArgs(this.Cursor));
			}
		}

		/// <summary>
		/// Gets the context menu with properties.
		/// </summary>
		/// <param name="drawingControl">The drawing control.</param>
		/// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
		/// <returns></returns>
		protected virtual ContextMenu GetContextMenuWithProperties(IDrawingControl drawingControl, MouseEventArgs e)
		{
			// By default no properties are added and the menu from GetContextMenu is returned as
			// is, including null.
			ContextMenu menu = this.GetContextMenu(drawingControl, e);
			return menu;
		}

		/// <summary>
		/// Updates the coordinate to new drawing offset.
		/// </summary>
		/// <param name="point">The point.</param>
		/// <param name="drawing">The drawing.</param>
		/// <param name="oldDrawingOffset">The old drawing offset.</param>
		/// <param name="newDrawingOffset">The new drawing offset.</param>
		/// <returns></returns>
		protected GeometryPoint UpdateCoordinateToNewDrawingOffset(GeometryPoint point, IDrawing drawing, GeometryPoint oldDrawingOffset, GeometryPoint newDrawingOffset)
		{
			// With no drawing the offsets cannot be applied, so the point is returned unchanged.
			if(drawing==null)
			{
				return point;
			}

			// Convert to physical coordinates
			point = drawing.ConvertWorldToPhysicalCoordinate(point, oldDrawingOffset);

			// Then, to appropriate world coordinates
			point = drawing.ConvertPhysicalToWorldCoordinate(point, newDrawingOffset);

			// The point is mapped to screen position using the old offset, then back to world
			// using the new one. This keeps it at the same place on screen. Reversing the two
			// steps would apply the offsets the wrong way.
			return point;
		}

		/// <summary>
		/// Updates the coordinates to new drawing offset.
		/// </summary>
		/// <param name="points">The points.</param>
		/// <param name="drawing">The drawing.</param>
		/// <param name="oldDrawingOffset">The old drawing offset.</param>
		/// <param name="newDrawingOffset">The new drawing offset.</param>
		/// <returns></returns>
		protected GeometryPoint[] UpdateCoordinatesToNewDrawingOffset(GeometryPoint[] points, IDrawing drawing, GeometryPoint oldDrawingOffset, GeometryPoint newDrawingOffset)
		{
			// A null array passes through as null, so callers can hand over optional point lists
			// without checking them.
			if(points==null)
			{
				return null;
			}

			if(drawing==null)
			{
				// With no drawing the points are returned unchanged; they are not converted.
				return points;
			}

			// Convert to physical coordinates
			points = drawing.ConvertWorldToPhysicalCoordinates(points, oldDrawingOffset);

			// Then, to appropriate world coordinates
			points = drawing.ConvertPhysicalToWorldCoordinates(points, newDrawingOffset);

			// This uses the same old-offset-to-physical, then physical-to-new-offset order as the
			// single-point version.
			return points;
		}

		#endregion Methods 	
	}
}
