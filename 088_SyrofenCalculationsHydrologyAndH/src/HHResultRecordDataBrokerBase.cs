/*
 * Gives hydrology and hydraulics result brokers a shared statistics path and a broker that serves
 * no fields. GetStatisticValues asks PreProcessStatistics whether simple min/max statistics are
 * wanted. If they are, it takes them from GetMinMaxValues, which subclasses override; otherwise it
 * defers to the base broker. HHNullResultRecordDataBroker throws for every field lookup.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Support.Support;
using Syrofen.Calculations.Support;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Domain
{
    #region HHResultRecordDataBrokerBase
    /// <summary>
    /// Helper class that is used to retrieve results information.
    /// </summary>
    public abstract class HHResultRecordDataBrokerBase : ResultRecordDataBrokerBase
    {
        #region Constructors

        public HHResultRecordDataBrokerBase(IResultDataConnection resultDataConnection, string resultRecordTypeName)
            :base(resultDataConnection, resultRecordTypeName)
        {

        }

        #endregion

        #region Properties

        /// <summary>
        /// Is null when the connection passed to the constructor is not an HHResultDataConnection,
        /// so the reader helpers below rely on that type.
        /// </summary>
        protected HHResultDataConnection HHResultDataConnection
        {
            get { return ResultDataConnection as HHResultDataConnection; }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Returns an empty double array rather than null, so callers get a zero-length series.
        /// </summary>
        public override System.Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            // No implementation required in this class.
            return new double[0];
        }

        public override double[] GetStatisticEstimateValues(int scenarioID, HmIDCollection domainElementTypeIDs, string fieldTypeName, StatisticType[] statTypes, int timeStepIndex, FilterContextCollection filterContexts)
        {
            return GetStatisticValues(scenarioID, domainElementTypeIDs, fieldTypeName, statTypes, timeStepIndex, filterContexts);
        }

        /// <summary>
        /// A scenario with no results still counts as handled, so max and min stay 0 and
        /// BuildMinMaxValues gets 0, 0. When GetMinMaxValues returns false, as it does by default,
        /// the base computation runs instead.
        /// </summary>
        public override double[] GetStatisticValues(int scenarioID, HmIDCollection domainElementTypeIDs, string fieldTypeName, StatisticType[] statTypes, int timeStepIndex, FilterContextCollection filterContexts)
        {
            bool bMinMaxProcessingComplete = false;
            double max = 0;
            double min = 0;

            if (PreProcessStatistics(domainElementTypeIDs, statTypes, scenarioID))
            {
                if (!ResultDataConnection.HasResults(scenarioID))
                {
                    bMinMaxProcessingComplete = true;
                }
                else
                {
                    // Only the first element type in the collection is passed, so min/max come
                    // from domainElementTypeIDs[0] alone.
                    bMinMaxProcessingComplete = GetMinMaxValues(scenarioID, domainElementTypeIDs[0], fieldTypeName, ref max, ref min);
                }
            }

            if (!bMinMaxProcessingComplete)
                return base.GetStatisticValues(scenarioID, domainElementTypeIDs, fieldTypeName, statTypes, timeStepIndex, filterContexts);
            else
                return BuildMinMaxValues(statTypes, max, min);
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Opens the scenario on the shared connection only if it is not already active, then
        /// returns that scenario's output reader. Repeated calls reuse the open scenario.
        /// </summary>
        protected virtual IHHResultsFileReader GetOpenedResultsFileReaderFor(int scenarioID)
        {
            if (!HHResultDataConnection.IsActive(scenarioID))
            {
                this.HHResultDataConnection.Open(scenarioID);
            }
            return HHResultDataConnection.OutputReader(scenarioID);
        }

        /// <summary>
        /// Behaves the same as the scenario-only overload; elementID is not used here, but
        /// subclasses can override this one separately.
        /// </summary>
        protected virtual IHHResultsFileReader GetOpenedResultsFileReaderFor(int elementID, int scenarioID)
        {
            if (!HHResultDataConnection.IsActive(scenarioID))
            {
                this.HHResultDataConnection.Open(scenarioID);
            }
            return HHResultDataConnection.OutputReader(scenarioID);
        }

        /// <summary>
        /// scenarioID is not used in this check; the answer depends only on the element types and
        /// the requested statistic types.
        /// </summary>
        protected bool PreProcessStatistics(HmIDCollection domainElementTypes, StatisticType[] statTypes, int scenarioID)
        {
            return AreMinMaxSimpleStatisticsRequested(domainElementTypes, statTypes);
        }

        /// <summary>
        /// Returning true means max and min were filled and statistics can be built from them; the
        /// default false sends the request to the base computation.
        /// </summary>
        protected virtual bool GetMinMaxValues(int scenarioID, int elementTypeID, string fieldTypeName, ref double max, ref double min)
        {
            return false;
        }


        #endregion
    }
    #endregion

    #region HHNullResultRecordDataBroker
    /// <summary>
    /// The value lookups overridden here throw FieldNotHandledException naming the field.
    /// GetStatisticValues is inherited unchanged from the class above.
    /// </summary>
    public class HHNullResultRecordDataBroker : HHResultRecordDataBrokerBase
    {
        #region Constructors
        
        public HHNullResultRecordDataBroker(IResultDataConnection resultDataConnection, string resultRecordTypeName)
            : base(resultDataConnection, resultRecordTypeName)
        {

        }
        #endregion

        #region Public methods
        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            throw new FieldNotHandledException(fieldTypeName);
        }

        public override System.Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            throw new FieldNotHandledException(fieldTypeName);
        }

        public override System.Collections.IDictionary GetValues(HmIDCollection domainElementTypeIDs, int scenarioID, string fieldTypeName, int timeStep)
        {
            throw new FieldNotHandledException(fieldTypeName);
        }

        public override System.Collections.IDictionary GetValuesForElementIDs(HmIDCollection elementIDs, int scenarioID, string fieldTypeName, int timeStep)
        {
            throw new FieldNotHandledException(fieldTypeName);
        }
        #endregion
    }
    #endregion
}
