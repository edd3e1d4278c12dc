/*
 * Provides results for storage nodes without adding behaviour of its own. GetValue only forwards
 * to the base implementation, and the constructor hands both the connection and the second broker
 * to the base class.
 */
using System.Data;
using Syrofen.Calculations.Dynamic;
using Syrofen.Calculations.StormSewer;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Support.Support;

namespace Syrofen.CivilStorm.Calculations
{
    public sealed class CSDStorageNodeRecordDataBroker : CSDResultRecordDataBrokerBase
    {
        #region IResultRecordDataBroker Members

        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            return base.GetValue(elementID, scenarioID, fieldTypeName, timeStep);
        }

        #endregion

        /// <summary>
        /// Both the connection and fldResultRecordDataBroker are passed through unchanged, so
        /// lookups depend entirely on the base class.
        /// </summary>
        public CSDStorageNodeRecordDataBroker(IResultDataConnection resultDataConnection, IResultRecordDataBroker fldResultRecordDataBroker) : base(resultDataConnection, fldResultRecordDataBroker)
        {}
    }
}
