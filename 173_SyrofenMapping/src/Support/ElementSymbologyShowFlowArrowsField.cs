/*
 * Shows each link element type's ShowFlowArrows setting as a Boolean edit field that defaults to
 * true. Reads and writes go straight to the element's property, which stores the value in the
 * current symbology definition. The element at each position must be an
 * ElementSymbologyLinkElementType, or the cast fails.
 */
using System;
using Syrofen.Framework.Manager;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Mapping.Support
{
	public class ElementSymbologyShowFlowArrowsField : ElementListManagerEditFieldBase
	{
		#region Constructors

			public ElementSymbologyShowFlowArrowsField(IElementListManager manager) 
				: base(manager)
			{}

		#endregion


		public override FieldDataType FieldDataType
		{
			get { return FieldDataType.Boolean; }
		}

		public override string Name
		{
			get { return "ShowFlowArrows"; }
		}

		public override object DefaultValue
		{
			get { return true; }
		}

		public override object GetValue(int position)
		{
			return ((ElementSymbologyLinkElementType)this.Manager.ElementAt(position)).ShowFlowArrows;
		}

		public override void SetValue(int position, object value)
		{
			((ElementSymbologyLinkElementType)this.Manager.ElementAt(position)).ShowFlowArrows = (bool)value;
		}
	}
}
