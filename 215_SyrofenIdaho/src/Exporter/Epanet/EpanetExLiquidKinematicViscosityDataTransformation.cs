using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Idaho.Exporter.Epanet
{
    /// <summary>
    /// Gets the EPANET model's kinematic viscosity and 
    /// simply converts it to square feet per second (the desired IDAHOs unit) 
    /// </summary>
   public sealed class EpanetExLiquidKinematicViscosityDataTransformation : EpanetExUnitizedDataTransformation
    {
        public EpanetExLiquidKinematicViscosityDataTransformation(IField field,
          IDictionary fieldAttributes,
            DataExchangeBase dataExchange)
            : base(field, fieldAttributes, dataExchange)
        {
            // This replaces the base class's target unit, so the attributes and target dimension
            // no longer decide it.
            m_toUnit = Unit.SquareFeetPerSecond;
        }
    }
}
