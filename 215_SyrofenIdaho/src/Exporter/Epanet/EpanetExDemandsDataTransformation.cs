/*
 * Relies wholly on the EPANET collection base: it declares no fields and overrides nothing, so
 * demands export as that base handles collections.
 */
using System.Collections;
using Syrofen.Domain.DataExchange;
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.Idaho.Exporter.Epanet
{
	public class EpanetExDemandsDataTransformation: EpanetExCollectionDataTransformation
	{

		public EpanetExDemandsDataTransformation(IField field, IDictionary fieldAttributes, DataExchangeBase importer)
			: base(field, fieldAttributes, importer)
		{}
		

	}
}
