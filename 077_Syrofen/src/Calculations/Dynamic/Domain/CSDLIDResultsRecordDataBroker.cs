/*
 * Gives the LID results broker its output reader: the result data connection is cast to the
 * CivilStorm CSD connection base, and that connection's hydrograph reader for the scenario is
 * used.
 */
using Syrofen.Calculations.StormSewer;

namespace Syrofen.Calculations.Dynamic.Domain
{
    public class CSDLIDResultsRecordDataBroker : Syrofen.CivilStorm.Calculations.SWMM5.Domain.LIDResultsRecordDataBroker
    {
        public CSDLIDResultsRecordDataBroker(ILIDResultsDataConnection resultDataConnection) 
            : base(resultDataConnection)
        {
        }

        protected override ILIDOutputReader GetLIDOutputReader(int scenarioID)
        {
            // The cast throws InvalidCastException if the connection passed to the constructor is
            // not a CSDResultDataConnectionBase.
            return ((Syrofen.CivilStorm.Calculations.CSDResultDataConnectionBase)ResultDataConnection).DMWHydrographOutputReader(scenarioID);
        } 
    }
}
