/*
 * Returns an element's values over time for one scenario and field type name, as an untyped Array.
 */
using System;

namespace Syrofen.Domain.ModelingObjects.Water
{
    public interface IScadaResultRecordDataBroker
    {
        Array GetValuesOverTime(int elementId, int scenarioId, string fieldTypeName);
    }
}
