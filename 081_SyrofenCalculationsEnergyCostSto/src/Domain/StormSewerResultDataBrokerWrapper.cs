/*
 * Wraps a source result broker so that a single-step read is remapped to the source's hydrologic
 * time step index before delegating, while whole-series reads pass straight through. The
 * energy-cost connection passed in supplies the index translation.
 */
using System;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Calculations.EnergyCost.StormSewer.Domain
{
    public class StormSewerResultDataBrokerWrapper : ResultRecordDataBrokerBase
    {
        private IResultRecordDataBroker _SourceBroker;

        public StormSewerResultDataBrokerWrapper(StormSewerEnergyCostResultDataConnection resultDataConnection, IResultRecordDataBroker sourceBroker)
            : base(resultDataConnection, sourceBroker.ResultRecordTypeName)
        {
            _SourceBroker = sourceBroker;
        }

        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            var sourceTimeStep = StormSewerResultDataConnection.GetTranslatedHydrologicTimeStepIndex(scenarioID, timeStep);
            // -1 means the requested step has no counterpart in the source, so NaN is returned
            // instead of asking the source for an invalid index.
            if (sourceTimeStep == -1)
            {
                return double.NaN;
            }
            return _SourceBroker.GetValue(elementID, scenarioID, fieldTypeName, sourceTimeStep);
        }

        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            // Not translated: the full source series comes back on the source's own time steps.
            return _SourceBroker.GetValuesOverTime(elementID, scenarioID, fieldTypeName);
        }

        private StormSewerEnergyCostResultDataConnection StormSewerResultDataConnection
        {
            get
            {
                return (StormSewerEnergyCostResultDataConnection)ResultDataConnection;
            }
        }
    }
}
