using Syrofen.Domain;

namespace Syrofen.Calculations.Pressure.Domain
{
    #region Class NullRecordDataBroker

    /// <summary>
    /// A broker can be used as a placeholder to indicate that a column in the Scenario Manager
    /// has no defined value, but to show that the element is valid.  An example of this would be
    /// if you are viewing maximum hour junction pressures, and maximum day junction pressures,
    /// The graphical view of the network must account for the maximum hour data being shown for
    /// an element that does not exist in the maximum day data.  The Broker should be loaded last,
    /// and will return double.NaN for all values and all time periods.
    /// </summary>
    public sealed class NullRecordDataBroker
        :WaterResultRecordDataBrokerBase
    {
        #region Constructor

        public NullRecordDataBroker(IResultDataConnection resultDataConnection, string resultRecordName)
            : base(resultDataConnection, resultRecordName)
        {
        }

        #endregion Constructor

        /// <summary>
        /// Every element and time step reads NaN, so the element shows as valid with no value.
        /// </summary>
        public sealed override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            return double.NaN;
        }

        public sealed override System.Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            // Only single values are supplied; asking for a time series always throws.
            throw new System.NotSupportedException();
        }
    }

    #endregion Class NullRecordDataBroker
}
