/*
 * Contract for reading a field's value for one element id as a double.
 */
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain.ModelingObjects.Water
{
    public interface IAlertCriterionValueUnitiedField
    {
        double GetDoubleValue(int id);
    }
}
