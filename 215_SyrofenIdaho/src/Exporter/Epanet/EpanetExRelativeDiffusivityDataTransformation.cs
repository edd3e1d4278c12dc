using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Idaho.Exporter.Epanet
{
    /// <summary>
    /// Overrides the target unit from the conversion manager 
    /// with square feet per second.
    /// </summary>
	public sealed class EpanetExRelativeDiffusivityDataTransformation : EpanetExUnitizedDataTransformation
	{
		public EpanetExRelativeDiffusivityDataTransformation(IField field, IDictionary fieldAttributes, 
			DataExchangeBase dataExchange) : base(field, fieldAttributes, dataExchange)
		{
			// This replaces whatever target unit the base constructor picked, including one set by
			// unit attributes.
			m_toUnit = Unit.SquareFeetPerSecond;
		}
	}
}
