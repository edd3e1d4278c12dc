using System.Collections;
using Bentley.Ogc;

namespace Bentley.Geospatial
{
    public partial class CQuantityType
    {
        /// <summary>
        /// Determines if the parameterType is compatible with a supplied parameterType: their unit
        /// types are equal, or either is not yet known. The difference is reported in pio_pErrors
        /// when a list is given.
        /// </summary>
        protected bool IsCompatibleWithQuantityType(IOgcQuantityType pi_rParameterType, ArrayList pio_pErrors)
        {
            IOgcUnit.OgcUnitType otherUnitType = pi_rParameterType.GetUnitType();
            bool compatible = m_UnitType == otherUnitType
                || m_UnitType == IOgcUnit.OgcUnitType.OGC_UNIT_Invalid
                || otherUnitType == IOgcUnit.OgcUnitType.OGC_UNIT_Invalid;
            if (!compatible && pio_pErrors != null)
            {
                pio_pErrors.Add(new OgcError(OgcError.ErrorType.DifferentPropertyValue, OgcError.Severity.SEVERITYA_ERROR,
                    (int)OgcErrorBaseTypeNameProvider.ComponentType.QuantityType, GetKey(),
                    (int)OgcErrorBaseTypeNameProvider.ComponentType.QuantityType, pi_rParameterType.GetKey(), "UnitType"));
            }
            return compatible;
        }
    }
}
