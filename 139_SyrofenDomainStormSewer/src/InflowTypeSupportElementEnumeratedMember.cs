/*
 * Enumerated inflow-type member whose dependent fields are built as support-element fields, using
 * the field manager given at construction.
 */
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.StormSewer
{
	public class InflowTypeSupportElementEnumeratedMember : EnumeratedMemberBase
	{
		private IFieldManager attributeManager;

		public InflowTypeSupportElementEnumeratedMember(IEnumeratedTypeMember enumeratedTypeMember, IField parentAttribute, int elementTypeId, IFieldManager fieldManager):base(enumeratedTypeMember, parentAttribute, elementTypeId)
		{
            attributeManager = fieldManager;
        }

		/// <summary>
		/// The base calls this to create a field by type name. The lookup uses this member's
		/// ElementTypeID, which the cross-element field passes as 0.
		/// </summary>
		protected override IField NewField(string attributeTypeName)
		{
            return FieldManager.SupportElementField(attributeTypeName, this.ElementTypeID);
		}

        private IFieldManager FieldManager
        {
            get { return attributeManager; }
        }
	}
}
