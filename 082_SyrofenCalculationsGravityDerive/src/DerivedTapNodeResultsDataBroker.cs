/*
 * Returns the tap elevation stored for a tap node in the scenario's derived-results file, or NaN
 * when the file is not open or holds no result for that tap. The field name and time step do not
 * change the result.
 */
using Syrofen.Calculations.GravityDerived.Support.ResultsPersistence;

namespace Syrofen.Calculations.GravityDerived
{
    public class DerivedTapNodeResultsDataBroker : GravityDerivedResultRecordDataBrokerBase
    {
        public DerivedTapNodeResultsDataBroker(GravityDerivedResultDataConnection resultDataConnection)
            : base(resultDataConnection, "TapNodeDerivedResults") { }

        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            GravityDerivedResultsFileReader reader = DerivedResultsDataConnection.ResultReader(scenarioID);

            // Both checks come before the read, so GetTapElevationForID is only called for taps
            // the open file has a result for.
            if (reader.IsOpen() && reader.ResultExistForTap(elementID))
            {
                return reader.GetTapElevationForID(elementID);
            }

            return double.NaN;
        }
    }
}
