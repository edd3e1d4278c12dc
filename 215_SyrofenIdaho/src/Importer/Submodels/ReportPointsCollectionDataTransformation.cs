/*
 * Adds nothing to the domain-to-domain collection transformation; its constructor only forwards
 * the field, its attributes and the importer to that base.
 */
using System.Collections;
using Syrofen.Domain.DataExchange.Submodels;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;

namespace Syrofen.Idaho.Importer.Submodels
{
	public class ReportPointsCollectionDataTransformation : DomainToDomainCollectionDataTransformation
	{
		#region Constructors
		public ReportPointsCollectionDataTransformation(IField field, IDictionary fieldAttributes, DataExchangeBase importer)
			: base(field, fieldAttributes, importer)
		{
		}//End Constructor
		#endregion

	}//End Class
}
