/*
 * Holds the text, horizontal and vertical justification, and rotation of a text primitive. The
 * justifications are stored as enums but read and written as integers. The DEFAULT_ constants
 * equal the fields' initial values.
 */
using Syrofen.Support.Storage;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Domain
{
    public class CanvasTextPrimitivePropertiesElement
    {
		public const string DEFAULT_TEXT = "";
		/// <summary>
		/// `default` of an enum is its zero value, so these defaults match the zero that an unset
		/// justification field already holds.
		/// </summary>
		public const HorizontalJustification DEFAULT_HORIZONTAL_JUSTIFICATION = default(HorizontalJustification);
		public const VerticalJustification DEFAULT_VERTICAL_JUSTIFICATION = default(VerticalJustification);
		public const double DEFAULT_ROTATION = 0.0;

		#region Fields

		private string m_text = "";
		private HorizontalJustification m_horizontalJustification;
		private VerticalJustification m_verticalJustification;
		private double m_rotation;

		#endregion Fields


		#region Constructors

		public CanvasTextPrimitivePropertiesElement()
		{
		}
		#endregion Constructors

		#region Properties

		public string Text
		{
			get { return m_text; }
			set { m_text = value; }
		}
		/// <summary>
		/// Casting an int to an enum does not check the range, so any integer is stored and
		/// returned unchanged even if the enum does not name it.
		/// </summary>
		public int HorizontalJustification
		{
			get { return (int)m_horizontalJustification; }
			set { m_horizontalJustification = (HorizontalJustification)value; }
		}
		public int VerticalJustification
		{
			get { return (int)m_verticalJustification; }
			set { m_verticalJustification = (VerticalJustification)value; }
		}
		public double Rotation
		{
			get { return m_rotation; }
			set { m_rotation = value; }
		}
		#endregion Properties
	}
}
