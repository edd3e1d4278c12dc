/*
 * Holds a version number and three flags describing an AutoCAD drawing file as plain get/set
 * properties with no logic, so callers set and read this state directly.
 */
namespace Syrofen.Drawing.Domain
{
	using Syrofen.Support.Storage;
	using Syrofen.Support.Support;

	public class AutoCADDrawingFile
	{
		#region Class Data

		private bool			m_newDrawing;
		private bool			m_importDatabase;
		private int				m_version;
		/// <summary>
		/// Not assigned in the constructor, so it starts as false, the default for a bool field.
		/// </summary>
		private bool			m_elementTypeIDsWereChanged;

		#endregion

		#region Constructors

		public AutoCADDrawingFile()
		{
			m_newDrawing				= false;
			m_importDatabase			= false;
			m_version					= -1; // Default to a value that is lower than those supplied by AutoCAD.
		}

		#endregion

		#region Properties

		/// <summary>
		/// Any int is accepted, and nothing checks it against the -1 default.
		/// </summary>
		public int Version
		{
			get { return m_version; }
			set { m_version = value; }
		}

		public bool NewDrawing
		{
			get { return m_newDrawing; }
			set { m_newDrawing = value; }
		}

		public bool ImportDatabase
		{
			get { return m_importDatabase; }
			set { m_importDatabase = value; }
		}

		public bool ElementTypeIDsWereChanged
		{
			get { return m_elementTypeIDsWereChanged; }
			set { m_elementTypeIDsWereChanged = value; }
		}

		#endregion
	}
}
