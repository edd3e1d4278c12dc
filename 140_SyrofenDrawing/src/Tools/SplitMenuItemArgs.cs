/*
 * Bundles a drawing control, a node drawing object and three ElementIdentifier values, named link,
 * start and stop, into one object. All five values are set once in the constructor and read back
 * through matching read-only properties, with no other behaviour.
 */
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Tools
{
	internal class SplitMenuItemArgs
	{
		#region Internal Variables
		private IDrawingControl m_drawingControl;
		private INodeDrawingObject m_nodeDrawingObject;
		/// <summary>
		/// The three identifiers share one type, so only their position in the constructor call
		/// tells them apart.
		/// </summary>
		private ElementIdentifier m_linkIdentifier;
		private ElementIdentifier m_startIdentifier;
		private ElementIdentifier m_stopIdentifier;
		#endregion

		#region Constructors
		/// <summary>
		/// Stores each argument as given with no checks. Because start and stop are both
		/// ElementIdentifier, passing them in swapped order still compiles and silently exchanges
		/// StartIdentifier and StopIdentifier.
		/// </summary>
		internal SplitMenuItemArgs(
			IDrawingControl drawingControl, 
			INodeDrawingObject nodeDrawingObject, 
			ElementIdentifier linkIdentifier,
			ElementIdentifier startIdentifier,
			ElementIdentifier stopIdentifier)
		//==============================================================
		{
			// Assignments follow parameter order; none of these fields is written anywhere else in
			// the class.
			m_drawingControl = drawingControl;
			m_nodeDrawingObject = nodeDrawingObject;
			m_linkIdentifier = linkIdentifier;
			m_startIdentifier = startIdentifier;
			m_stopIdentifier = stopIdentifier;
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
		public INodeDrawingObject NodeDrawingObject
		//--------------------------------------------------------------
		{
			get{return m_nodeDrawingObject;}
		}
		//==============================================================

		//==============================================================
		public ElementIdentifier LinkIdentifier
		//--------------------------------------------------------------
		{
			get{return m_linkIdentifier;}
		}
		//==============================================================

		//==============================================================
		public ElementIdentifier StartIdentifier
		//--------------------------------------------------------------
		{
			get{return m_startIdentifier;}
		}
		//==============================================================

		//==============================================================
		public ElementIdentifier StopIdentifier
		//--------------------------------------------------------------
		{
			get{return m_stopIdentifier;}
		}
		//==============================================================
		#endregion
	}
}
