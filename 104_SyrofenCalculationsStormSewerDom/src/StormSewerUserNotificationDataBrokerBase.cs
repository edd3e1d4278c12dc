/*
 * Derives per-time-step hydraulic notices for a scenario from a gravity output reader. A conduit
 * is reported when its surcharged flag is 1, and a manhole, catch basin or outfall when its
 * overflowing flag is 1. Bolted manholes and elements the reader does not treat as valid are
 * skipped. GetTimeStepSummaryUserNotifications gives at most one notice per kind for the whole
 * network, while GetSubNotifications checks a single element. Both first translate the requested
 * step through an overridable hook and return nothing when it yields a negative index.
 */
using System.Collections.Generic;
using System.Linq;

using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Library;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.StormSewer.Domain
{
    public abstract class StormSewerUserNotificationDataBrokerBase
    {
        private GravityResultDataConnectionBase _DataConnection = null;

        public StormSewerUserNotificationDataBrokerBase(GravityResultDataConnectionBase dataConnection)
        {
            _DataConnection = dataConnection;
        }

        #region public methods

        /// <summary>
        /// Each Any stops at the first hit, so the summary does not say how many elements are
        /// affected. Summary notices carry no element and keep the requested, untranslated step
        /// index.
        /// </summary>
        public IUserNotification[] GetTimeStepSummaryUserNotifications(int scenarioID, int timeStepIndex)
        {
            GravityOutputReaderBase outputReader = GetOutputReaderForScenario(scenarioID);
            int hydraulicTimeStepIndex = GetTranslatedTimeStepIndex(scenarioID, timeStepIndex);
            if (hydraulicTimeStepIndex < 0) { return new IUserNotification[0]; }

            List<IUserNotification> returnNotifications = new List<IUserNotification>(10);

            if (ConduitIDs().Where(conduitId => outputReader.IsConduitValid(conduitId)).Any(conduitId => ConduitIsSurchargedAtTime(outputReader, conduitId, hydraulicTimeStepIndex)))
            {
                returnNotifications.Add(GetNewNotif(MessageKeys.DWEngineIsSurchargedTimeStepSummary, scenarioID, timeStepIndex));
            }

            if (GravityNodeIDs().Where(nodeID => IsValidUnBoltedGravityNode(outputReader, nodeID, scenarioID)).Any(nodeID => NodeIsFloodedAtTime(outputReader, nodeID, hydraulicTimeStepIndex)))
            {
                returnNotifications.Add(GetNewNotif(MessageKeys.DWEngineIsFloodedTimeStepSummary, scenarioID, timeStepIndex));
            }

            return returnNotifications.ToArray();
        }

        public IUserNotification[] GetSubNotifications(int elementID, int scenarioID, int timeStepIndex)
        {
            GravityOutputReaderBase outputReader = GetOutputReaderForScenario(scenarioID);
            int hydraulicTimeStepIndex = GetTranslatedTimeStepIndex(scenarioID, timeStepIndex);
            if (hydraulicTimeStepIndex < 0) { return new IUserNotification[0]; }

            List<IUserNotification> returnNotifications = new List<IUserNotification>(10);

            // An ID goes through the conduit and node tests independently, so one element can get
            // up to two notices. The flooded notice takes the element's own domain type rather
            // than a fixed node type.
            if (outputReader.IsConduitValid(elementID) && ConduitIsSurchargedAtTime(outputReader, elementID, hydraulicTimeStepIndex))
            {
                returnNotifications.Add(GetNewNotif(MessageKeys.DWEngineIsSurcharged, scenarioID, timeStepIndex, elementID, (int)DomainElementType.ConduitElementManager));
            }
            if (IsValidUnBoltedGravityNode(outputReader, elementID, scenarioID) && NodeIsFloodedAtTime(outputReader, elementID, hydraulicTimeStepIndex))
            {
                int domainElementTypeID = _DataConnection.DomainDataSet.DomainElementTypeID(elementID);
                returnNotifications.Add(GetNewNotif(MessageKeys.DWEngineIsFlooded, scenarioID, timeStepIndex, elementID, domainElementTypeID));
            }

            return returnNotifications.ToArray();
        }

        #endregion

        #region protected virtual

        /// <summary>
        /// Identity by default. Subclasses map a reporting step to the reader's step, and any
        /// negative result suppresses all notices for that step.
        /// </summary>
        protected virtual int GetTranslatedTimeStepIndex(int scenarioID, int timeStepIndex)
        {
            return timeStepIndex;
        }

        #endregion

        #region private methods

        /// <summary>
        /// Two-level lookup: the connection's per-scenario reader must be an
        /// IGravityOutputReaderWrapper, which is asked again for the scenario's
        /// GravityOutputReaderBase.
        /// </summary>
        private GravityOutputReaderBase GetOutputReaderForScenario(int scenarioID)
        {
            IGravityOutputReaderWrapper storageManager = (IGravityOutputReaderWrapper)_DataConnection.GetOutputReaderFor(scenarioID);
            GravityOutputReaderBase outputReader = storageManager.GetOutputReaderFor(scenarioID);
            return outputReader;
        }

        /// <summary>
        /// Builds an information-level notice from source HydraulicResults with no message
        /// arguments or units. The -1 defaults leave it unattached to any element.
        /// </summary>
        protected IUserNotification GetNewNotif(MessageKeys messageKey, int scenarioId, int timeStep, int elementId = -1, int elementType = -1)
        {
            return new CalculationUserNotification(elementType, NotificationLevel.Information, messageKey.ToString(), "HydraulicResults", elementId, "", scenarioId, new object[] { }, new Unit[] { }, new string[] { }, timeStep);
        }

        protected int[] ConduitIDs()
        {
            return _DataConnection.DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager).ElementIDs().ToArray();
        }

        protected IEnumerable<int> GravityNodeIDs()
        {
            // Concatenates the IDs of the three node managers in order. The sequence is lazy, so
            // the managers are read again each time it is enumerated.
            return this.GetElementIDsForDomainElementTypes(DomainElementType.ManholeElementManager, DomainElementType.CatchBasinElementManager, DomainElementType.OutfallElementManager);
        }

        protected IEnumerable<int> GetElementIDsForDomainElementTypes(params DomainElementType[] domTypes)
        {
            return domTypes.SelectMany((DomainElementType domType) => _DataConnection.DomainDataSet.DomainElementManager((int)domType).ElementIDs().ToArray());
        }

        protected bool ConduitIsSurchargedAtTime(GravityOutputReaderBase reader, int conduitId, int timeStep)
        {
            // Any stored value other than 1 counts as not surcharged.
            return reader.GetInt32Result(timeStep, ElementResultType.Conduit, conduitId, "BasicSurchargedResults_IsSurcharged") == 1;
        }

        protected bool NodeIsFloodedAtTime(GravityOutputReaderBase reader, int nodeId, int timeStep)
        {
            return reader.GetInt32Result(timeStep, ElementResultType.GravityNode, nodeId, "BasicOverflowingResults_IsOverflowing") == 1;
        }

        protected bool IsValidUnBoltedGravityNode(GravityOutputReaderBase outputReader, int elementID, int scenarioID)
        {
            // Validity is checked first, so the bolted lookup runs only for nodes the reader
            // knows.
            return outputReader.IsGravityNodeValid(elementID) && IsUnbolted(elementID, scenarioID);
        }

        private bool IsUnbolted(int elementID, int scenarioID)
        {
            DomainElementType domElementType = (DomainElementType)_DataConnection.DomainDataSet.DomainElementTypeID(elementID);

            if (domElementType == DomainElementType.ManholeElementManager)
            {
                // Only manholes consult Physical_IsBolted, read in the scenario's first physical
                // alternative. Catch basins, outfalls and any other type count as unbolted.
                int altID = StormSewerHelperLibrary.GetAlternativeIDsForScenario(_DataConnection.DomainDataSet, scenarioID, AlternativeType.PhysicalAlternative)[0];
                bool isBolted = (bool)_DataConnection.DomainDataSet.FieldManager.AlternativeField("Physical_IsBolted", (int)AlternativeType.PhysicalAlternative, (int)domElementType, altID).GetValue(elementID);
                return !isBolted;
            }
            else return true;
        }

        #endregion

        protected GravityResultDataConnectionBase ResultDataConnection { get { return _DataConnection; } }
    }
}
