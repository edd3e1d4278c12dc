/*
 * Derives pressure junction results from a node's hydraulic grade at the requested time step and
 * its physical elevation from the domain data set. Pressure head is the grade above that
 * elevation, floored at zero, and pressure scales the head by a fixed factor. An elevation is
 * found only for the pressure junction and air valve element types; any other type gives NaN,
 * which carries through to both results.
 */
using System;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.Melrevik.Domain
{
    public class StormPressureJunctionResultsRecordDataBroker : StormSewerResultRecordDataBrokerBase
    {
        /// <summary>
        /// Domain element type IDs compared with DomainElementTypeID to choose which physical
        /// elevation field to read.
        /// </summary>
        private const int PressureJunctionElementTypeID = 13;
        private const int AirValveElementTypeID = 301;

        public StormPressureJunctionResultsRecordDataBroker(MelrevikResultDataConnection resultDataConnection)
            : base(resultDataConnection, "PressureJunctionResults")
        {
        }

        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            IGravityOutputReaderWrapper owner = (IGravityOutputReaderWrapper)base.StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
            GravityOutputReaderBase reader = owner.GetOutputReaderFor(scenarioID);
            if (reader.IsOpen() && reader.IsGravityNodeValid(elementID))
            {
                // Grade and elevation are fetched before the field switch, so even unhandled field
                // names incur these lookups.
                IResultRecordDataBroker hgRecordBroker = base.ResultDataConnection.ResultRecordDataBroker("BasicHydraulicGradeResults");
                double hydraulicGrade = (double)hgRecordBroker.GetValue(elementID, scenarioID, "BasicHydraulicGradeResults_HydraulicGrade", timeStep);
                double invertElev = GetInvertElevation(elementID);
                // Example: a grade of 110 over an elevation of 100 gives a head of 10, while a
                // grade of 95 gives 0 after the floor. A NaN elevation makes the difference NaN,
                // and Math.Max returns NaN when either argument is NaN.
                double pressureHead = Math.Max(hydraulicGrade - invertElev, 0);

                switch (fieldTypeName)
                {
                    case "PressureJunctionResults_PressureHead":
                        return pressureHead;
                    case "PressureJunctionResults_Pressure":
                        // Example: a head of 10 gives 4.32781.
                        double currPressure = pressureHead * 0.432781;
                        return currPressure;
                    //other cases (which shouldn't be here)
                    default:
                        return double.NaN;
                }
            }
            return double.NaN;
        }
        
        /// <summary>
        /// Picks the elevation field by the element's domain type and reads its double value; any
        /// other type returns NaN.
        /// </summary>
        private double GetInvertElevation(int domainElementID)
        {
            IUnitizedField field = null;
            switch (base.ResultDataConnection.DomainDataSet.DomainElementTypeID(domainElementID))
            {
                case PressureJunctionElementTypeID:
                    field = (IUnitizedField)base.ResultDataConnection.DomainDataSet.DomainElementManager(PressureJunctionElementTypeID).DomainElementField("Physical_PressureJunctionElevation", "Physical");
                    break;
                case AirValveElementTypeID:
                    field = (IUnitizedField)base.ResultDataConnection.DomainDataSet.DomainElementManager(AirValveElementTypeID).DomainElementField("Physical_AirValveElevation", "Physical");
                    break;
                default:
                    field = null;
                    break;
            }

            if (field != null)
            {
                return field.GetDoubleValue(domainElementID);
            }
            return double.NaN;
        }
    }
}
