/*
 * Returns an array of one field's values over hydrologic time for one element in a scenario.
 */
using System;

namespace Syrofen.Calculations.StormSewer.Domain
{
    public interface IHydrologicResultsDataBroker
    {
        Array GetValuesOverHydrologicTime(Int32 elementID, Int32 scenarioID, String fieldTypeName);
    }
}
