/*
 * Supplies pressure-head and pressure results for pressure junctions and air valves from a
 * scenario's dynamic output. Each request reads node heads from the scenario's DWOutputReader and
 * subtracts the element's elevation from the scenario's physical alternative. Pressure is then
 * that difference times 62.4 divided by 144. A closed reader or an invalid node yields NaN, or a
 * NaN array for a time series. The elevation fields are cached and reloaded only when the
 * scenario's physical alternative changes.
 */
using System;
using Syrofen.Calculations.Dynamic.OutputReader;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;

namespace Syrofen.Calculations.Dynamic.Domain
{
    #region FLDPressureJunctionResultsRecordDataBroker    
    public sealed class FLDPressureJunctionResultsRecordDataBroker : FLDResultRecordDataBrokerBase
    {
        public FLDPressureJunctionResultsRecordDataBroker(FLDResultDataConnection resultDataConnection)
            : base(resultDataConnection, "PressureJunctionResults")
        {
        }
        #region IMultipleValueResultRecordDataBroker Members

        /// <summary>
        /// Single-time-step value; the node-pressure and junction-pressure names share one
        /// calculation, and any other field name throws IndexOutOfRangeException.
        /// </summary>
        public override object GetValue(int elementID, int scenarioID,
            string fieldTypeName, int timeStep)
        {
            DWOutputReader reader = FLDResultDataConnection.OutputReader(scenarioID);
            if (reader.IsOpen() && reader.IsNodeValid(elementID))
            {
                switch (fieldTypeName)
                {
                    case FLDRecordDataBrokerTypeNames.PressureJunctionResults_PressureHead:
                        return GetPressureHead(elementID, scenarioID, timeStep, reader);
                    case FLDRecordDataBrokerTypeNames.PressureNodeResults_NodePressure:
                    case FLDRecordDataBrokerTypeNames.PressureJunctionResults_Pressure:
                        return GetPressure(elementID, scenarioID, timeStep, reader);
                    default:
                        throw new IndexOutOfRangeException();
                }

            }
            else
            {
                return double.NaN;
            }
        }

        /// <summary>
        /// Whole time series for one element; falls back to a NaN array when the reader is closed
        /// or the node is not in the output.
        /// </summary>
        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            DWOutputReader reader = FLDResultDataConnection.OutputReader(scenarioID);
            if (reader.IsOpen() && reader.IsNodeValid(elementID))
            {
                switch (fieldTypeName)
                {
                    case FLDRecordDataBrokerTypeNames.PressureJunctionResults_PressureHead:
                        return GetPressureHeads(elementID, scenarioID, reader);
                    case FLDRecordDataBrokerTypeNames.PressureNodeResults_NodePressure:
                    case FLDRecordDataBrokerTypeNames.PressureJunctionResults_Pressure:
                        return GetPressures(elementID, scenarioID, reader);
                    default:
                        throw new IndexOutOfRangeException();
                }
            }

            return NaNDoubleArray(scenarioID);
        }

        /// <summary>
        /// Example: head 110 at elevation 100 gives 10, and 10 * 62.4 / 144 = 4.333.
        /// </summary>
        private double[] GetPressures(int elementID, int scenarioID, DWOutputReader reader)
        {

            double[] pressures = EmptyDoubleArray(scenarioID);

            double[] heads = reader.NodeResults.GetDoubleNodeResultOverTime(elementID, SectionResultFields.Head);
            Syrofen.Domain.IScenario scen = (Syrofen.Domain.IScenario)FLDResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);
            // Must run before GetElevation so the fields match this scenario's physical
            // alternative.
            InitializeFields(scen);
            double elev = GetElevation( elementID );
            double head = 0;
            for (int i = 0; i < heads.Length; i++)
            {
                head = heads[i] - elev;
                pressures[i] = head * 62.4 / 144;
            }

            return pressures;
        }

        /// <summary>
        /// Each time step's head minus the fixed elevation, e.g. heads 105 and 107 at elevation 100
        /// give 5 and 7.
        /// </summary>
        private double[] GetPressureHeads(int elementID, int scenarioID, DWOutputReader reader)
        {
            double[] values = EmptyDoubleArray(scenarioID);
            double[] elevs = null;
            elevs = reader.NodeResults.GetDoubleNodeResultOverTime(elementID, SectionResultFields.Head);

            Syrofen.Domain.IScenario scen = (Syrofen.Domain.IScenario)FLDResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);
            InitializeFields(scen);
            double elev = GetElevation( elementID );
            for (int j = 0; j < elevs.Length; j++)
            {
                values[j] = elevs[j] - elev;
            }
            return values;
        }

        private double GetPressureHead(int elementID, int scenarioID, int timeIndex, DWOutputReader reader)
        {
            Syrofen.Domain.IScenario scen = (Syrofen.Domain.IScenario)FLDResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);
            InitializeFields(scen);

            double elev = GetElevation(elementID);

            double result = (double)reader.NodeResults.GetDoubleNodeResult(timeIndex, elementID,
                SectionResultFields.Head);
            // The same subtraction as GetPressureHeads, for one time index.
            return result - elev;
        }

        private double GetElevation(int elementID)
        {
            // Air valves take their elevation from their own field; every other element type uses
            // the pressure junction elevation field.
            if (FLDResultDataConnection.DomainDataSet.DomainElementTypeID(elementID) == (int)DomainElementType.AirValveElementManager)
                return ((IUnitizedField)m_AirValveElevationField).GetDoubleValue(elementID);
            else
                return ((IUnitizedField)m_NodeElevationField).GetDoubleValue(elementID);
        }

        private double GetPressure(int elementID, int scenarioID, int timeIndex,
            DWOutputReader reader)
        {
            double head = GetPressureHead(elementID, scenarioID, timeIndex, reader);
            // Same conversion as GetPressures: a pressure head of 20 gives 20 * 62.4 / 144 =
            // 8.667.
            double val = head * 62.4;
            return val / 144;
        }

        /// <summary>
        /// Physical alternative whose fields are cached; starts at -1, so the first call with any
        /// other ID loads them.
        /// </summary>
        int m_intPhysAltID = -1;

        Syrofen.Domain.IAlternativeField m_NodeElevationField = null;

        Syrofen.Domain.IAlternativeField m_AirValveElevationField = null;

        private void InitializeFields( Syrofen.Domain.IScenario scen )
        {
            //The physical alt of scenario1 and scenario2 maybe different
            int altID = scen.AlternativeID((int)AlternativeType.PhysicalAlternative);
            // Reloads both fields only when the alternative changes, so repeated calls for one
            // scenario reuse them.
            if ( altID != m_intPhysAltID )
            {
                m_intPhysAltID = altID;

                m_NodeElevationField = (IAlternativeField)FLDResultDataConnection.DomainDataSet.FieldManager.AlternativeField("Physical_PressureJunctionElevation", 
                    (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.PressureJunctionElementManager, m_intPhysAltID);

                m_AirValveElevationField = (IAlternativeField)FLDResultDataConnection.DomainDataSet.FieldManager.AlternativeField("Physical_AirValveElevation",
    (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.AirValveElementManager, m_intPhysAltID);
            }
        }
        #endregion
    }
    #endregion FLDPressureJunctionResultsRecordDataBroker
}
