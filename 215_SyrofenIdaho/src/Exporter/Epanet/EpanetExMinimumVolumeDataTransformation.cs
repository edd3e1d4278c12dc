/*
 * A unitized export transformation that also fetches the TankSection field, at alternative index
 * 0, for the bound field's own element type; it overrides no value handling.
 */
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.Exporter.Epanet
{
	public sealed class EpanetExMinimumVolumeDataTransformation : EpanetExUnitizedDataTransformation
	{
		private IField m_tankSectionFld;
		public EpanetExMinimumVolumeDataTransformation(IField field, IDictionary fieldAttributes, DataExchangeBase dataExchange)
			: base(field, fieldAttributes, dataExchange)
		{
			m_tankSectionFld = m_importer.DomainDataSet.FieldManager.AlternativeField("TankSection", "Physical"
				, ((IDomainElementField)field).DomainElementType.Name, 0);
		}
	}
}
