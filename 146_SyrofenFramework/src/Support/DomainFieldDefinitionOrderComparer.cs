using System.Collections;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;

namespace Syrofen.Framework.Support
{
	/// <summary>
	/// Orders domain field definitions by the order index of their field's type, as
	/// FieldFieldOrderComparer orders the fields themselves; a definition without a domain field
	/// counts as order index 0.
	/// </summary>
	public class DomainFieldDefinitionOrderComparer : IComparer
	{
		public int Compare(object x, object y)
		{
			return OrderIndex(x).CompareTo(OrderIndex(y));
		}

		private static int OrderIndex(object fieldDefinition)
		{
			DomainFieldDefinition definition = fieldDefinition as DomainFieldDefinition;
			IDomainField field = definition == null ? null : definition.GetAttribute() as IDomainField;
			return field == null ? 0 : field.FieldType.OrderIndex;
		}
	}
}
