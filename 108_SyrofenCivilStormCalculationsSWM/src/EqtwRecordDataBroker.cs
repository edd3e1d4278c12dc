/*
 * Serves no values: every GetValue returns NaN whatever its arguments, GetValuesOverTime always
 * throws NotSupportedException, and the constructor binds the broker to the EqtwResults record
 * name.
 */
using System;
using Syrofen.Calculations.SWMMResultReader;

namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{
    public sealed class EqtwRecordDataBroker : SWMMResultRecordDataBrokerBase
    {
        #region Computed results.

        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            return double.NaN;
        }

        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            throw new NotSupportedException();
        }

        #endregion

        public EqtwRecordDataBroker(SWMMResultDataConnection resultDataConnection) : 
            base(resultDataConnection, "EqtwResults"){ }
    }
}
