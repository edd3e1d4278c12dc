/*
 * Bundles a drawing control, a link drawing object and a world point into one object. The values
 * are set once in the constructor and exposed through read-only properties.
 */
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Tools
{
	internal class ReconnectMenuItemArgs
	{
		#region Internal Variables
		/// <summary>
		/// The three fields are assigned only in the constructor, so an instance never changes
		/// after it is built.
		/// </summary>
		private IDrawingControl m_drawingControl;
		private ILinkDrawingObject m_linkDrawingObject;
		private GeometryPoint m_worldPoint;
		#endregion

		#region Constructors
		/// <summary>
		/// Stores each argument exactly as given, with no checks, so null references pass straight
		/// through to the properties.
		/// </summary>
		internal ReconnectMenuItemArgs(IDrawingControl drawingControl, 
			ILinkDrawingObject linkDrawingObject, 
			GeometryPoint worldPoint)
		//==============================================================
		{
			m_drawingControl = drawingControl;
			m_linkDrawingObject = linkDrawingObject;
			m_worldPoint = worldPoint;
		}
		//==============================================================
		#endregion

		#region Public Methods
		//==============================================================
		public IDrawingControl DrawingControl
		//--------------------------------------------------------------
		{
			get{return m_drawingControl;}
		}
		//==============================================================

		//==============================================================
		public ILinkDrawingObject LinkDrawingObject
		//--------------------------------------------------------------
		{
			get{return m_linkDrawingObject;}
		}
		//==============================================================

		//==============================================================
		public GeometryPoint WorldPoint
		//--------------------------------------------------------------
		{
			get{return m_worldPoint;}
		}
		//==============================================================
		#endregion
	}
}
