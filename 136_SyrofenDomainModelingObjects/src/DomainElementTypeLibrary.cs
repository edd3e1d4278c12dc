/*
 * Finds the nearest type in an element type's parent chain that directly supports a field type,
 * and falls back to the starting type when none does; the by-name variant first resolves the field
 * name through an alternative type.
 */
namespace Syrofen.Domain.ModelingObjects
{
	public sealed class DomainElementTypeLibrary
	{
		/// <summary>
		/// Example: for C with parent B and grandparent A, a field on B returns B; a field on none
		/// of them returns C.
		/// </summary>
		public static int GetBaseDomainElementTypeIDOwningFieldType(IDomainDataSetType domainDataSetType, int domainElementTypeID, int fieldTypeID)
		{
			int baseDomainElementTypeID = domainElementTypeID;
			while(baseDomainElementTypeID != 0 && !domainDataSetType.DomainElementType(baseDomainElementTypeID).SupportsFieldType(fieldTypeID))
			{
				baseDomainElementTypeID = domainDataSetType.DomainElementType(baseDomainElementTypeID).ParentID;
			}
			if(baseDomainElementTypeID == 0)
			{
				baseDomainElementTypeID = domainElementTypeID;
			}
			return baseDomainElementTypeID;
		}

		public static int GetBaseDomainElementTypeIDOwningField(IDomainDataSetType domainDataSetType, int domainElementTypeID, int alternativeTypeID, string fieldName)
		{
			return GetBaseDomainElementTypeIDOwningFieldType(domainDataSetType, domainElementTypeID, domainDataSetType.AlternativeType(alternativeTypeID).FieldType(fieldName).Id);
		}
	}
}
