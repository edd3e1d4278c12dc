/*
 * Gives gutter-link result brokers cached field lookups and per-scenario helpers. Each field
 * property finds its field on first read, through the domain data set's FieldManager or
 * calculation options, and reuses it after that. To read the gutter type, the helper finds the
 * scenario's physical alternative and makes it the field's active alternative before reading. The
 * routing method is read differently: the scenario's engine calculation options record is used as
 * the key.
 */
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Domain.StormSewer.Library;
using Syrofen.Support.User;

namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{
    /// <summary>
    /// Base class for result broker classes that apply to links that have a GutterLink
    /// associated element. Doesn't aim to implement any result TYPE-specific
    /// logic, just supplies utility methods to the concrete implementations.
    /// </summary>
    public abstract class SwmmGutterLinkResultRecordDataBrokerBase : SWMMResultRecordDataBrokerBase
    {
        #region Fields
       
        /// <summary>
        /// Cached topology fields that hold a link's start and stop node IDs; each stays null until
        /// its property is first read.
        /// </summary>
        IAlternativeField _StartNodeField;
        IAlternativeField _StopNodeField;
        /// <summary>
        /// Cached physical-alternative field that holds the gutter type of gutter link elements.
        /// </summary>
        IAlternativeField _GutterTypeField;

        /// <summary>
        /// Cached calculation-options field that holds the SWMM routing method.
        /// </summary>
        IField _SwmmRoutingField;
        #endregion Fields
        #region Constructor

        public SwmmGutterLinkResultRecordDataBrokerBase(SWMMResultDataConnection resultDataConnection, string resultRecordName)
            : base(resultDataConnection, resultRecordName)
        {
        }

        #endregion Constructor
        #region Properties

        protected int GetTopAltID(int scenarioID)
        {
            // Only the topology alternative type is requested for the scenario.
            int[] topAltIDs = StormSewerHelperLibrary.GetAlternativeIDsForScenario(ResultDataConnection.DomainDataSet, scenarioID, new AlternativeType[] { AlternativeType.HMIDataSetTopologyAlternative });
            // Only the first ID is used; if the scenario returns no topology alternative, indexing
            // [0] throws IndexOutOfRangeException.
            return topAltIDs[0];
        }

        protected IAlternativeField StartNodeField
        {
            get
            {
                if (_StartNodeField == null)
                {
                    // The field is looked up by name on base link elements under the topology
                    // alternative type, and the cast assumes FieldManager returns an
                    // IAlternativeField.
                    _StartNodeField = (IAlternativeField)ResultDataConnection.DomainDataSet.FieldManager.AlternativeField("HMITopologyStartNodeID",
                                                                                                                           (int)AlternativeType.HMIDataSetTopologyAlternative,
                                                                                                                           (int)DomainElementType.BaseLinkElementManager);
                }
                return _StartNodeField;
            }
        }

        protected IAlternativeField StopNodeField
        {
            get
            {
                if (_StopNodeField == null)
                {
                    _StopNodeField = (IAlternativeField)ResultDataConnection.DomainDataSet.FieldManager.AlternativeField("HMITopologyStopNodeID",
                                                                                                                         (int)AlternativeType.HMIDataSetTopologyAlternative,
                                                                                                                         (int)DomainElementType.BaseLinkElementManager);
                }
                return _StopNodeField;
            }
        }

        protected IAlternativeField GutterTypeField
        {
            get
            {
                if (_GutterTypeField == null)
                {
                    // The gutter type is stored on gutter link elements under the physical
                    // alternative, unlike the topology fields above.
                    _GutterTypeField = (IAlternativeField)ResultDataConnection.DomainDataSet.FieldManager.AlternativeField("GutterLinkGutterType",
                                                                                                                           (int)AlternativeType.PhysicalAlternative,
                                                                                                                           (int)DomainElementType.GutterLinkElementManager);
                }
                return _GutterTypeField;
            }
        }

        protected IField SwmmRoutingField
        {
            get
            {
                if (_SwmmRoutingField == null)
                {
                    // This field belongs to the "IxsalioProductEngine" calculation options manager
                    // rather than to elements, so it is keyed by an options record ID.
                    _SwmmRoutingField = ResultDataConnection.DomainDataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine").CalculationOptionsField("SwmmRoutingMethod");
                }
                return _SwmmRoutingField;
            }
        }
        #endregion Properties

        #region Protected Methods

        protected GutterLinkGutterType GetGutterType(int scenarioID, int gutterID)
        {
            int[] catchAltIDs = StormSewerHelperLibrary.GetAlternativeIDsForScenario(ResultDataConnection.DomainDataSet, scenarioID, new AlternativeType[] { AlternativeType.PhysicalAlternative });
            // This sets the active alternative on the shared cached field, so the next GetValue
            // reads from the scenario's physical alternative. Any later reader of GutterTypeField
            // also sees this alternative until it is changed again.
            GutterTypeField.ActiveAlternativeID = catchAltIDs[0];
            // The stored value is cast straight to GutterLinkGutterType with no range check.
            return (GutterLinkGutterType)GutterTypeField.GetValue(gutterID);
        }

        protected CivilStormDynamicEngine_SwmmRoutingMethodEnum GetRoutingMethodForScenario(int scenarioID)
        {
            IScenario scenario = (IScenario)ResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);
            // The scenario refers to its calculation options record for the engine; that record ID
            // is what SwmmRoutingField is read by.
            int routingMethodID = scenario.CalculationOptionsID("IxsalioProductEngine");
            return (CivilStormDynamicEngine_SwmmRoutingMethodEnum)SwmmRoutingField.GetValue(routingMethodID);
        }

        #endregion Protected methods

    }
}
