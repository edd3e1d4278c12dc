/*
 * Computes the slope of a pipe or channel link as (start invert - stop invert) / length.
 * Subclasses supply both inverts and the length. The constructor registers field IDs with
 * FieldCache. GetResults sets the element, refreshes alternative IDs and cache alternatives only
 * when the scenario changes, then runs InitializeValues and Solve in that order. The rise from the
 * last solve stays readable through CurrentRise.
 */
using Syrofen.Garvivik.Tools.SwmmInputBuilder;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Domain.StormSewer;


namespace Syrofen.Calculations.Support
{
    /// <summary>
    /// Base class for channels and pipes
    /// </summary>
    public abstract class CalculatedSlopeResult : GarvivikResultBase
    {
        /// <summary>
        /// Alternative IDs of the last scenario seen, refreshed only when GetResults gets a
        /// different scenario.
        /// </summary>
        private int m_intPhysAltID, m_intTopAltID, m_intGeomID;
        private DomainElementType m_LinkType;

        // IDs for the IAlternativeFields we need access to. We use
        // the FieldCache to get the appropriate field instance for
        // this run, using the supplied information
        private readonly int IS_USER_DEFINED_LENGTH_FLD;
        private readonly int USER_DEFINED_LENGTH_FLD;
        private readonly int SCALED_LENGTH_FLD;
        private readonly int START_NODE_ID_FLD;
        private readonly int STOP_NODE_ID_FLD;
        private readonly int CHANNEL_TYPE_FLD;
        private readonly int TRAP_INVERT_FLD;
        private readonly int CHANNEL_DATA_FLD;
        private readonly int GROUND_ELEVATION_FLD;
        private readonly int OUTFALL_INVERT_FLD;

        /// <summary>
        /// Inverts and length come from the last InitializeValues; the rise comes from the last
        /// Solve.
        /// </summary>
        private double m_doubleStartInvert = 0.0, m_doubleStopInvert = 0.0, m_doubleLength = 0.0;
        private double m_doubleCurrentRise = 0.0;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="project">project, domain data set</param>
        /// <param name="linkType">pipe or channel element type</param>
        public CalculatedSlopeResult(IDomainDataSet project, DomainElementType linkType)
            : base(project)
        {
            m_LinkType = linkType;

            // Only the returned IDs are kept; the field instance for the current alternatives is
            // looked up from FieldCache when an accessor is read.
            IS_USER_DEFINED_LENGTH_FLD = FieldCache.AddField("Physical_IsUserDefinedLength", AlternativeType.PhysicalAlternative, linkType);
            USER_DEFINED_LENGTH_FLD = FieldCache.AddField("Physical_UserDefinedLength", AlternativeType.PhysicalAlternative, linkType);
            SCALED_LENGTH_FLD = FieldCache.AddField("HMIGeometryScaledLength", AlternativeType.HmiDataSetGeometryAlternative, linkType);
            START_NODE_ID_FLD = FieldCache.AddField("HMITopologyStartNodeID", AlternativeType.HMIDataSetTopologyAlternative, linkType);
            STOP_NODE_ID_FLD = FieldCache.AddField("HMITopologyStopNodeID", AlternativeType.HMIDataSetTopologyAlternative, linkType);
            // Channel and outfall fields are registered against their own element types, not
            // linkType, so any subclass can read channel cross-sections and outfall elevations.
            CHANNEL_TYPE_FLD = FieldCache.AddField("CxDataType", AlternativeType.PhysicalAlternative, DomainElementType.ChannelElementManager);
            TRAP_INVERT_FLD = FieldCache.AddField("Physical_InvertElevation", AlternativeType.PhysicalAlternative, DomainElementType.ChannelElementManager);
            CHANNEL_DATA_FLD = FieldCache.AddField("IrregularChannelCollection", AlternativeType.PhysicalAlternative, DomainElementType.ChannelElementManager);
            GROUND_ELEVATION_FLD = FieldCache.AddField("Physical_GroundElevation", AlternativeType.PhysicalAlternative, DomainElementType.OutfallElementManager);
            OUTFALL_INVERT_FLD = FieldCache.AddField("Physical_InvertElevation", AlternativeType.PhysicalAlternative, DomainElementType.OutfallElementManager);
        }

        /// <summary>
        /// Gets the current rise
        /// </summary>
        public double CurrentRise
        {
            get { return m_doubleCurrentRise; }
        }

        /// <summary>
        /// Gets the current length of pipe or channel
        /// </summary>
        public double CurrentLength
        {
            get { return m_doubleLength; }
        }

        /// <summary>
        /// Solves for the slope
        /// </summary>
        protected override object Solve()
        {
            // Rise is positive when the start is higher, e.g. start 105, stop 103 and length 200
            // give rise 2 and slope 0.01. A zero length gives infinity or NaN, since this is
            // double division.
            m_doubleCurrentRise = StartInvert - StopInvert;
            return m_doubleCurrentRise / Length;
        }

        /// <summary>
        /// Initializes data and gets the results
        /// </summary>
        public override object GetResults(int elementID, int scenarioID)
        {
            // ElementID is set on every call, while alternative lookups run only on a scenario
            // change, so repeated calls within one scenario skip them.
            ElementID = elementID;

            if (ScenarioID != scenarioID)
            {
                ScenarioID = scenarioID;
                Syrofen.Domain.IScenario scenario =
                    (Syrofen.Domain.IScenario)IDomainDataSet.ScenarioManager.Element(scenarioID);
                this.m_intPhysAltID = scenario.AlternativeID((int)AlternativeType.PhysicalAlternative);
                this.m_intTopAltID = scenario.AlternativeID((int)AlternativeType.HMIDataSetTopologyAlternative);
                this.m_intGeomID = scenario.AlternativeID((int)AlternativeType.HmiDataSetGeometryAlternative);
                // Must follow the alternative-ID reads, because InitializeFields pushes those IDs
                // into FieldCache.
                InitializeFields();
            }

            // Values are loaded before Solve because Solve uses only the stored inverts and
            // length.
            InitializeValues();
            return Solve();
        }

        /// <summary>
        /// Initializes stuff we need. The start/stop inverts are determined in a subclass, as is
        /// the link length.
        /// </summary>
        protected override void InitializeValues()
        {
            // Length is read for the element ID; the invert getters take no argument, so
            // subclasses must rely on ElementID.
            Length = GetLinkLength(ElementID);

            StartInvert = GetUpstreamInvert();
            StopInvert = GetDownstreamInvert();
        }

        /// <summary>
        /// Gets the cross-section invert value for the specified ID.
        /// </summary>
        /// <param name="id">element ID</param>
        /// <returns>Invert elevation as a double.</returns>
        protected double GetCrossSectionInvert(int id)
        {
            // Trapezoidal channels use their stored invert, generic cross-sections use the lowest
            // elevation of the irregular curve, and any other type gives 0.0.
            switch ((CxDataTypeEnum)ChannelTypeField.GetValue(id))
            {
                case CxDataTypeEnum.TrapizoidalCxType:
                    object result = TrapInvertField.GetValue(id);
                    return (double)result;

                case CxDataTypeEnum.GenericCxType:
                    double min, max;
                    ICollectionFieldListManager xSection = (ICollectionFieldListManager)ChannelDataField.GetValue(id);
                    Syrofen.Garvivik.Tools.SwmmInputBuilder.SwmmInputCalculator.GetTopAndBottomOfCurve(xSection, "IrregularChannelCollection_Elevation", out min, out max);
                    return min;
            }
            return 0.0;
       }

        /// <summary>
        /// Initializes field managers based on type
        /// </summary>
        protected override void InitializeFields()
        {
            // Points the cache at the current scenario's alternatives so the field accessors below
            // resolve against them.
            FieldCache.SetCurrentAlternativeID(AlternativeType.PhysicalAlternative, m_intPhysAltID);
            FieldCache.SetCurrentAlternativeID(AlternativeType.HmiDataSetGeometryAlternative, m_intGeomID);
            FieldCache.SetCurrentAlternativeID(AlternativeType.HMIDataSetTopologyAlternative, m_intTopAltID);
        }

        // ------------------
        // Public Properties
        // ------------------

        public double StartInvert
        {
            get { return m_doubleStartInvert; }
            set { m_doubleStartInvert = value; }
        }

        public double StopInvert
        {
            get { return m_doubleStopInvert; }
            set { m_doubleStopInvert = value; }
        }

        protected double Length
        {
            get { return m_doubleLength; }
            set { m_doubleLength = value; }
        }

        protected DomainElementType LinkType
        {
            get { return m_LinkType; }
        }

        // ---------------------------
        // Access to the cached fields
        // ---------------------------
        protected IAlternativeField IsUserDefinedField
        {
            // Each accessor indexes FieldCache with the ID registered in the constructor, so it
            // reflects whichever alternatives InitializeFields last set.
            get { return FieldCache[IS_USER_DEFINED_LENGTH_FLD]; }
        }

        protected IAlternativeField UserDefinedLength
        {
            get { return FieldCache[USER_DEFINED_LENGTH_FLD]; }
        }

        protected IAlternativeField ScaledLength
        {
            get { return FieldCache[SCALED_LENGTH_FLD]; }
        }

        protected IAlternativeField StartNodeField
        {
            get { return FieldCache[START_NODE_ID_FLD]; }
        }

        protected IAlternativeField StopNodeField
        {
            get { return FieldCache[STOP_NODE_ID_FLD]; }
        }

        protected IAlternativeField ChannelTypeField
        {
            get { return FieldCache[CHANNEL_TYPE_FLD]; }
        }

        protected IAlternativeField ChannelDataField
        {
            get { return FieldCache[CHANNEL_DATA_FLD]; }
        }

        protected IAlternativeField TrapInvertField
        {
            get { return FieldCache[TRAP_INVERT_FLD]; }
        }

        protected IAlternativeField GroundElevationField
        {
            get { return FieldCache[GROUND_ELEVATION_FLD]; }
        }

        protected IAlternativeField OutfallInvertField
        {
            get { return FieldCache[OUTFALL_INVERT_FLD]; }
        }

        protected int PhysAltId
        {
            // Physical alternative ID of the last scenario seen in GetResults.
            get { return m_intPhysAltID; }
        }

        // -------------------------
        // Methods to be subclassed
        // -------------------------

        /// <summary>
        /// Gets the upstream invert elevation.
        /// </summary>
        /// <returns>The upstream invert elevation.</returns>
        protected abstract double GetUpstreamInvert();

        /// <summary>
        /// Gets the downstream invert elevation.
        /// </summary>
        /// <returns>The downstream invert elevation.</returns>
        protected abstract double GetDownstreamInvert();

        /// <summary>
        /// Get the length for the specified link id.
        /// </summary>
        /// <param name="linkID">Link ID.</param>
        /// <returns>Returns the length.</returns>
        protected abstract double GetLinkLength(int linkID);

    }
}
