/*
 * Turns an INP link ID into the domain element type ID of the element the importer created for
 * that link, then lets the enumerated base class transform that type ID.
 */
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.Support;
using Syrofen.Support.User;


namespace Syrofen.Idaho.Importer.Epanet
{
/// <summary>	This transformation performs the following:
	/// Converts the source link ID into the domain element type of the imported link.
	/// </summary>
public class EpanetLinkDomainElementTypeDataTransformation : GenericEnumeratedDataTransformation
{
	public EpanetLinkDomainElementTypeDataTransformation( Support.Support.IField field, IDictionary fieldAttributes,
		DataExchangeBase importer )
		: base(field, fieldAttributes, importer)
	{}

	protected override object TransformValueImpl( DataTransformationContext context, object sourceValue )
	{
		int srcValueInt =
			((EpanetImporterDataSource) m_importer.ImporterDataSource).GetLinkID( (string) sourceValue );

		// A GetLinkID result of 0 is treated as no link, so 0 is returned without going through
		// the base.
		if( srcValueInt != 0 )
		{
			// The source link ID is mapped to its assigned element ID before that element's type
			// is looked up.
			int linkID = m_importer.GetAssignedIDForSourceID( srcValueInt );
			int domainElementTypeID = m_importer.DomainDataSet.DomainElementTypeID( linkID );

			return base.TransformValueImpl( context, domainElementTypeID ); 
		}
			
		return 0;
	}
}
}
