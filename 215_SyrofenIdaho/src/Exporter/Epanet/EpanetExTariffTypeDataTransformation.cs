/*
 * Looks up a tariff type support field for the exported pump energy cost definition class in its
 * constructor. No transformation step is overridden, so DataTransformationBase alone decides each
 * value.
 */
#region Imports
using System.Collections;

using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;

using Syrofen.Framework;
using Syrofen.Support.Support;
#endregion

namespace Syrofen.Idaho.Exporter.Epanet
{
	/// <summary>
	/// Summary description for EpanetExTariffTypeDataTransformation.
	/// </summary>
	public  sealed class EpanetExTariffTypeDataTransformation : DataTransformationBase
	{
		private IField        m_tariffTypeField;
		public EpanetExTariffTypeDataTransformation(IField field, 
			IDictionary fieldAttributes, DataExchangeBase dataExchange) 
			: base(field, fieldAttributes, dataExchange)
		{
			m_tariffTypeField = m_importer.DomainDataSet.FieldManager.SupportElementField(
				"TariffType", (int)ExportedBaseWaterElementClass.ExportedPumpEnergyCostDefinition);
		}
	}
}
