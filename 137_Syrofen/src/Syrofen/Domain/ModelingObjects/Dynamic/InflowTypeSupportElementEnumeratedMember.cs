/*
 * Enumerated member for inflow types whose fields come from support elements: NewField asks the
 * stored field manager for a support element field by attribute name, scoped to the element type
 * id kept by the base.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class InflowTypeSupportElementEnumeratedMember : EnumeratedMemberBase
	{
		private IFieldManager attributeManager;

		public InflowTypeSupportElementEnumeratedMember(IEnumeratedTypeMember enumeratedTypeMember, IField parentAttribute, int elementTypeId, IFieldManager fieldManager) : base(enumeratedTypeMember, parentAttribute, elementTypeId)
		{
			attributeManager = fieldManager;
		}

		protected override IField NewField(string attributeTypeName)
		{
			return FieldManager.SupportElementField(attributeTypeName, base.ElementTypeID);
		}
		private IFieldManager FieldManager 
		{
			get
			{
				return attributeManager;
			}
		}
	}
}
