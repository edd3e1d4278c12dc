/*
 * Exposes a node element type's Symbol as an integer edit field with a default of -1. It reads and
 * writes the element at the given manager position, which must be an
 * ElementSymbologyNodeElementType, or the cast throws.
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
	/// Summary description for ElementSymbologySymbolField.
	/// </summary>
	public class ElementSymbologySymbolField
		:
		ElementListManagerEditFieldBase
	{
		#region Constructor
		public ElementSymbologySymbolField(IElementListManager manager)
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
				return "Symbol";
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
			return ((ElementSymbologyNodeElementType)Manager.ElementAt(position)).Symbol;
		}
		
		/// <summary>
		/// Expects a boxed int. Any other boxed numeric type makes the unboxing throw.
		/// </summary>
		public override void SetValue(int position, object value)
		{
			((ElementSymbologyNodeElementType)Manager.ElementAt(position)).Symbol = (int)value;
		}
		#endregion Public Properties
	}
}
