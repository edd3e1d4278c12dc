/*
 * Shows each link element type's Styles list as a Collection edit field. GetValue returns the
 * element's own ArrayList reference, which is null until something assigns it. SetValue replaces
 * that reference with the given object, which must be an ArrayList or null.
 */
using Syrofen.Framework.Manager;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Mapping.Support
{
	public class ElementSymbologyStylesField : ElementListManagerEditFieldBase
	{
		#region Constructors

			public ElementSymbologyStylesField(IElementListManager manager) 
				: base(manager)
			{}

		#endregion

		public override FieldDataType FieldDataType
		{
			get { return FieldDataType.Collection; }
		}

		public override string Name
		{
			get { return "Styles"; }
		}

		public override object DefaultValue
		{
			get { return -1; }
		}

		public override object GetValue(int position)
		{
			ElementSymbologyLinkElementType elem = (ElementSymbologyLinkElementType)Manager.ElementAt(position);
			return elem.Styles;
		}

		public override void SetValue(int position, object value)
		{
			ElementSymbologyLinkElementType elem = (ElementSymbologyLinkElementType)Manager.ElementAt(position);
			elem.Styles = (System.Collections.ArrayList)value;
		}


	}
}
