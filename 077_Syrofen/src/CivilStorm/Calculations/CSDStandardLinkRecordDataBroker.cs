/*
 * Looks up result values for standard links. A request for the constructed-slope field is sent to
 * GetValuesBase instead of the base class's GetValues override. Every other field name goes to
 * base.GetValues.
 */
using System.Collections;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.CivilStorm.Calculations
{
    public class CSDStandardLinkRecordDataBroker : CSDResultRecordDataBrokerBase
    {
        #region IResultRecordDataBroker Members

        public override IDictionary GetValues(HmIDCollection domainElementTypeIDs, int scenarioID, string resultFieldTypeName, int timeStep)
        {
            // The match is exact and case-sensitive, so any other spelling falls through to
            // base.GetValues.
            if (resultFieldTypeName == "StandardLinkResults_ConstructedSlope")
            {
                return GetValuesBase(domainElementTypeIDs, scenarioID, resultFieldTypeName, timeStep);
            }
            return base.GetValues(domainElementTypeIDs, scenarioID, resultFieldTypeName, timeStep);
        }

        #endregion

        /// <summary>
        /// Both arguments are only forwarded to the base constructor, and this class holds no state
        /// of its own.
        /// </summary>
        public CSDStandardLinkRecordDataBroker(IResultDataConnection resultDataConnection, IResultRecordDataBroker fldResultRecordDataBroker) : base(resultDataConnection, fldResultRecordDataBroker)
        {}
    }
}
