/*
 * Extends the inherited GEMS unitized transformation. At construction it fetches the
 * HMIUnitCostFunction table from the GEMS data source and holds it in m_unitCostFunctionTable for
 * the instance's lifetime.
 */
using System.Collections;

using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Domain.DaoInterop;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Idaho.Importer.Gems
{
	/// <summary>
	/// Summary description for GemsCapitalCostTabularUnitizedDataTransformation.
	/// </summary>
	public class GemsCapitalCostTabularUnitizedDataTransformation : Syrofen.Domain.DataExchange.Gems.GemsUnitizedDataTransformation
	{
		private DaoRecordset m_unitCostFunctionTable;

		public GemsCapitalCostTabularUnitizedDataTransformation( IField field, IDictionary fieldAttributes, DataExchangeBase importer ):
			base( field, fieldAttributes, importer )
		{
			// The importer's data source must be a GemsImporterDataSource, or this cast throws.
			GemsImporterDataSource importerDataSource = (GemsImporterDataSource)m_importer.ImporterDataSource;
			m_unitCostFunctionTable = importerDataSource.GetTable( "HMIUnitCostFunction" );
		}
	}
}
