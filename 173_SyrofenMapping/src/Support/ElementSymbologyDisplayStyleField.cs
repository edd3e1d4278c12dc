/*
 * Shows each element's DisplayStyle as an integer edit field that reports
 * SymbolStyle.ColorWithText as its default. GetValue returns the element's SymbolStyle as stored.
 * SetValue casts the incoming object straight back to SymbolStyle, so it must hold a value that
 * casts to that enum.
 */
using Syrofen.Framework.Manager;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Mapping.Support
{
	public class ElementSymbologyDisplayStyleField : ElementListManagerEditFieldBase
	{
		#region Constructors

			public ElementSymbologyDisplayStyleField(IElementListManager manager) 
				: base(manager)
			{}

		#endregion

		public override FieldDataType FieldDataType
		{
			get { return FieldDataType.Integer; }
		}

		public override string Name
		{
			get { return "DisplayStyle"; }
		}

		public override object DefaultValue
		{
			get { return SymbolStyle.ColorWithText; }
		}

		public override object GetValue(int position)
		{
			ElementSymbologyElementType elem = (ElementSymbologyElementType)Manager.ElementAt(position);
			return elem.DisplayStyle;
		}

		public override void SetValue(int position, object value)
		{
			ElementSymbologyElementType elem = (ElementSymbologyElementType)Manager.ElementAt(position);
			elem.DisplayStyle = (SymbolStyle)value;
		}

	}
}
