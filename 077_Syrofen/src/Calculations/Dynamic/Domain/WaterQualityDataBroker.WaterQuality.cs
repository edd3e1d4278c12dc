using System;
using Syrofen.Calculations.Dynamic.OutputReader;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
namespace Syrofen.Calculations.Dynamic.Domain
{
    /// <summary>
    /// Summary description for WaterQualityDataBroker.
    /// </summary>
    public class WaterQualityDataBroker : FLDResultRecordDataBrokerBase
    {
        #region Constructor...
        public WaterQualityDataBroker(FLDResultDataConnection resultDataConnection)
            : base(resultDataConnection, "WaterQualityResults")
        {
        }
        #endregion //...Constructor

        #region Overrides...
        /// <summary>
        /// Gets a value array of the specified FieldType.
        /// </summary>
        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            // No pollutant time series exists, so callers get null rather than an array.
            return null;
        }

        /// <summary>
        /// WaterQualityDataBroker currently works only with some catchment elements, but does not have any actual values.
        /// </summary>
        /// <param name="elementID">ElementID.</param>
        /// <param name="scenarioID">Scenario id.</param>
        /// <param name="fieldTypeName">FieldType name as string.</param>
        /// <returns>The requested value.</returns>
        public object GetValue(int elementID, int scenarioID, string fieldTypeName)
        {
            // Water quality values do not vary with time, so time step 0 stands in for any step.
            return GetValue(elementID, scenarioID, fieldTypeName, 0);
        }


        /// <summary>
        /// WaterQualityDataBroker currently works only with some catchment elements, but does not have any actual values.
        /// </summary>
        /// <param name="elementID">ElementID.</param>
        /// <param name="scenarioID">Scenario id.</param>
        /// <param name="fieldTypeName">FieldType name as string.</param>
        /// <param name="timeStep">Timestep.</param>
        /// <returns>The requested value.</returns>
        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            switch (fieldTypeName)
            {
                // The pollutant list is always returned empty and unfiltered. Its field type is
                // looked up through the record type given to the base constructor.
                case "PollutantsCollection":
                    System.Data.DataTable table;
                    IResultFieldType fieldType = (IResultFieldType)FLDResultDataConnection.DomainDataSet.DomainDataSetType().ResultRecordType(ResultRecordTypeName).FieldType("PollutantsCollection");
                    return NewEmptyCollectionFieldListManager(fieldType, CollectionFieldListManagerBase.NullFilterID, out table);
                // Kept at zero to agree with the empty collection above.
                case "PollutantsCollectionCount":
                    return 0;
                default:
                    // Any other field name is treated as a request error and throws.
                    throw new IndexOutOfRangeException(fieldTypeName+ " not found.");
            }
        }
        #endregion //...Overrides
    }
}
