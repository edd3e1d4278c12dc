using System.Collections;

namespace Syrofen.Domain.DataExchange.Submodels
{
	/// <summary>
	/// When trying to export the lateral table from IDAHO shouldReferenceFlowLinks to SWMM it is desired to only export the valid
	/// lateral links.  A valid reference flow link is one that is reference flow link and one that will be exported to the SWMM
	/// submodel file.  The IDs are always mapped, however, this DataTransformationGroup filters invalid mappings so that they are not
	/// exported to the submodel.  This DataTransformationGroup also remaps the flow link IDs to be contiguous (i.e. In a submodel 
	/// if you have two links in your lateral table to reference location A and link 1 is referenceLink 100 and link to link is referenceLink 400
    /// 400 will be renamed 101.) 
	/// </summary>
	public class DomainToSubmodelReferencedIDDataTransformation : DataTransformationBase
	{
		/// <summary>
		/// The constructor only forwards to the base. The filtering and renumbering described above
		/// are not performed in this class.
		/// </summary>
		public DomainToSubmodelReferencedIDDataTransformation(Support.Support.IField field, IDictionary fieldAttributes, DataExchangeBase importer)
			: base(field, fieldAttributes, importer)
		{
		}
	}
}
