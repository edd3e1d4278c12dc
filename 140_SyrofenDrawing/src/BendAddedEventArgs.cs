using System;
using Syrofen.Support.Support;

namespace Syrofen.Drawing
{
	/// <summary>
	/// EventArgs for GraphicModel_BendAdded.
	/// </summary>
	public class BendAddedEventArgs : EventArgs
	{
		private IDrawingControl m_drawingControl;
		private GeometryPoint m_worldPoint;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="drawingControl">DrawingControl of the element manager with the element 
		/// being edited by the tool.</param>
		/// <param name="worldPoint">World point coordinates where the mouse was being clicked.</param>
		public BendAddedEventArgs(IDrawingControl drawingControl, GeometryPoint worldPoint)
		{
			// Both values are stored as given, and there is no null check on the control.
			m_drawingControl = drawingControl;
			m_worldPoint = worldPoint;
		}

		/// <summary>
		/// Gets the IDrawingControl of the element manager containing the element being edited 
		/// by the tool.
		/// </summary>
		public IDrawingControl DrawingControl
		{
			get
			{
				return m_drawingControl;
			}
		}

		/// <summary>
		/// Gets the world coordinates where the mouse was being clicked.
		/// </summary>
		public GeometryPoint WorldPoint
		{
			// The point is in world coordinates, not screen pixels.
			get
			{
				return m_worldPoint;
			}
		}
	}
}
