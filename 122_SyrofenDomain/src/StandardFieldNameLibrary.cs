/*
 * Finds the result field for a link's unified length or slope. It probes the data set type for
 * known result record types in a fixed order, then asks the element manager for the matching
 * field. The first record type found decides which field is used. When none exists the result is
 * null, so callers must handle a missing field.
 */
namespace Syrofen.Domain
{
	public struct StandardFieldNameLibrary
	{
		/// <summary>
		/// Gets the UnitizedField that represents the unified length in DomainDataSetType.  If
		/// none are present, returns null.
		/// </summary>
		/// <param name="domainDataSet"></param>
		/// <param name="linkElementId"></param>
		/// <returns></returns>
		public static IUnitizedField GetUnifiedLengthField ( IDomainDataSet domainDataSet, int linkElementId ) {
			// Resolves the link's element type ID first and then calls the type-based overload, so
			// both overloads return the same field for the same type.
			int domainElementType = domainDataSet.DomainElementTypeID(linkElementId);
			return GetUnifiedLengthField(domainElementType, domainDataSet);
		} 


		public static IUnitizedField GetUnifiedLengthField(int domainElementType, IDomainDataSet domainDataSet)
		{
			IDomainElementManager domainManager = domainDataSet.DomainElementManager(domainElementType);

			// Order matters: a data set type that has both BaseLinkResults and DerivedLinkResults
			// always uses BaseLinkResults. The field name is the record name plus
			// "_UnifiedLength", except for the Idaho pipe and gas records, which use
			// "_PipeUnifiedLength".
			if ( domainDataSet.DomainDataSetType().ResultRecordTypeExists("BaseLinkResults") ) {
				return (IUnitizedField)domainManager.ResultField("BaseLinkResults_UnifiedLength", "BaseLinkResults");
			} else if ( domainDataSet.DomainDataSetType().ResultRecordTypeExists("DerivedLinkResults") ) {
				return (IUnitizedField)domainManager.ResultField("DerivedLinkResults_UnifiedLength", "DerivedLinkResults");
			} else if ( domainDataSet.DomainDataSetType().ResultRecordTypeExists("GravityDerivedGravityLinkResults") ) {
				return (IUnitizedField)domainManager.ResultField("GravityDerivedGravityLinkResults_UnifiedLength", "GravityDerivedGravityLinkResults");
			} else if ( domainDataSet.DomainDataSetType().ResultRecordTypeExists("IdahoPipeLengthResults") ) {
				return (IUnitizedField)domainManager.ResultField("IdahoPipeLengthResults_PipeUnifiedLength", "IdahoPipeLengthResults");
			} else if ( domainDataSet.DomainDataSetType().ResultRecordTypeExists("GasPipeResults") ) {
				return (IUnitizedField)domainManager.ResultField("GasPipeResults_PipeUnifiedLength", "GasPipeResults");
			} 
			
			return null;
		}


		/// <summary>
		/// Gets the IUnitizedField that represents the unified slope. If there is none present then returns null.
		/// </summary>
		/// <param name="domainElementType"></param>
		/// <param name="domainDataSet"></param>
		public static IUnitizedField GetSlopeField(int domainElementType, IDomainDataSet domainDataSet) {
			IDomainElementManager domainManager = domainDataSet.DomainElementManager(domainElementType);
			// DerivedLinkResults takes precedence. StandardLinkResults is only a fallback, and it
			// supplies its constructed-slope field rather than one named Slope.
			if ( domainDataSet.DomainDataSetType().ResultRecordTypeExists("DerivedLinkResults") ) {
				return (IUnitizedField)domainManager.ResultField("DerivedLinkResults_Slope", "DerivedLinkResults");
			} else if ( domainDataSet.DomainDataSetType().ResultRecordTypeExists("StandardLinkResults") ) {
				return (IUnitizedField)domainManager.ResultField("StandardLinkResults_ConstructedSlope", "StandardLinkResults");
			}
			return null;
		}
	}
}
