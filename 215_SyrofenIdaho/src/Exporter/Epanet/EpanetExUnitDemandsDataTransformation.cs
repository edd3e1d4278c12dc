/*
 * Exports unit demands through the collection transformation unchanged: the constructor only
 * forwards its arguments, so every row and field write follows the base.
 */
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.Exporter.Epanet
{
	/// <summary>
	/// Summary description for EpanetExUnitDemandsDataTransformation.
	/// </summary>
	public class EpanetExUnitDemandsDataTransformation : EpanetExCollectionDataTransformation
	{
		public EpanetExUnitDemandsDataTransformation(IField field, IDictionary fieldAttributes, 
			DataExchangeBase importer) : base(field, fieldAttributes, importer)
		{
		}
	}
}
