/*
 * Caches the importer's data source as a GemsImporterDataSource at construction. The cast throws
 * if the importer holds another kind of source.
 */
using System.Collections;

using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Domain.DaoInterop;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Idaho.Importer.Gems
{
	/// <summary>
	/// Summary description for GemsMinorLossDataTransformation.
	/// </summary>
	public class GemsMinorLossDataTransformation : DataTransformationBase
	{
		private GemsImporterDataSource  m_importerDataSource;

		public GemsMinorLossDataTransformation( IField field, IDictionary fieldAttributes, DataExchangeBase importer ) : base( field, fieldAttributes, importer )
		{
			m_importerDataSource = (GemsImporterDataSource)importer.ImporterDataSource;

		}

	
	}
}
