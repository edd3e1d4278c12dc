/*
 * Exposes a polygon element type's Style as an integer edit field with a default of -1. It reads
 * and writes the element at the given manager position, which must be an
 * ElementSymbologyPolygonElementType, or the cast throws.
 */
using System.Windows.Forms;

using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

using Syrofen.Framework.Manager;
using Syrofen.Domain;

namespace Syrofen.Mapping.Support
{
	/// <summary>
	/// Summary description for ElementSymbologyStyleField.
	/// </summary>
	public class ElementSymbologyStyleField
		:
		ElementListManagerEditFieldBase
	{
		#region Constructor
		public ElementSymbologyStyleField(IElementListManager manager)
			:
			base(manager)
		{
		}
		#endregion Constructor

		#region Public Methods
		#endregion Public Methods

		#region Public Properties
		public override FieldDataType FieldDataType
		{
			get
			{
				return FieldDataType.Integer;
			}
		}
		
		public override string Name
		{
			get
			{
				return "Style";
			}
		}
		
		public override object DefaultValue
		{
			get
			{
				return -1;
			}
		}
		
		public override object GetValue(int position)
		{
			return ((ElementSymbologyPolygonElementType)Manager.ElementAt(position)).Style;
		}
		
		/// <summary>
		/// Expects a boxed int. A boxed long or double makes the unboxing throw.
		/// </summary>
		public override void SetValue(int position, object value)
		{
			((ElementSymbologyPolygonElementType)Manager.ElementAt(position)).Style = (int)value;
		}
		#endregion Public Properties
	}
}
