/*
 * Writes one constant for every element: the EPANET engine's calculation type. It is read once, at
 * construction, from the calculation options the active scenario uses.
 */
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Support.Support;
using System;
using System.Collections;

namespace Syrofen.Idaho.Exporter.Epanet
{
	public sealed class EpanetExWQTypeDataTransformation : DataTransformationBase
	{
		private Object m_wqAnalysisType;

		//==================================================
		public EpanetExWQTypeDataTransformation( IField field, IDictionary fieldAttributes, DataExchangeBase dataExchange )
			: base( field, fieldAttributes, dataExchange )
		{
			Syrofen.Support.Support.IField wqTypeFld = this.m_importer.DomainDataSet.ScenarioManager.CalculationOptionsManager( "EpaNetEngine" ).CalculationOptionsField( "CalculationType" );
			// The active scenario names its own calculation-options record for the engine, and
			// that record's ID is the key the field is read at.
			int wqOptionsId = ( (IScenario) this.m_importer.DomainDataSet.ScenarioManager.Element( this.m_importer.DomainDataSet.ScenarioManager.ActiveScenarioID ) ).CalculationOptionsID( "EpaNetEngine" );
			this.m_wqAnalysisType = wqTypeFld.GetValue( wqOptionsId );
		}

		//==================================================
		protected sealed override object TransformValueImpl( DataTransformationContext context, object sourceValue )
		{
			// Context and source value are ignored, so a scenario change after construction is not
			// reflected.
			return this.m_wqAnalysisType;
		}
	}
}
