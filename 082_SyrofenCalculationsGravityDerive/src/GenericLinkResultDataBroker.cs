/*
 * Abstract base for link result brokers that need link length and invert elevations. The
 * constructor caches field objects for lengths, topology, geometry and inverts, all fetched with
 * alternative ID 0. InitializeAlternativeIDs stores the scenario's physical, geometry, topology
 * and design alternatives, and each read then sets the matching alternative on a field just before
 * using it. So InitializeAlternativeIDs must run for a scenario before GetUnifiedLength,
 * Get3dLength or GetInvertValue are called for it.
 */
using System;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.Library;
using Syrofen.Calculations.GravityDerived.Support;

namespace Syrofen.Calculations.GravityDerived
{
    public abstract class GenericLinkResultDataBroker : GravityDerivedResultRecordDataBrokerBase
    {
        #region Private Fields

        private const int InvertLinkElementTypeID = 201;

        /// <summary>
        /// Alternative IDs of the current scenario; they stay 0 until InitializeAlternativeIDs
        /// runs.
        /// </summary>
        private int m_intPhysAltID;
        private int m_intGeomAltID;
        private int m_intTopolgyAltID;
        private int m_intDesignAltID;

        /// <summary>
        /// Cached field handles; alternative fields among them get their active alternative set at
        /// the point of each read, not here.
        /// </summary>
        private IUnitizedField m_scaledLengthField;
        private IField m_isUserDefinedField;
        private IUnitizedField m_userDefinedLengthField;
        private IField m_use3DLengthField;
        private IUnitizedField m_roundLengthToNearestField;

        private IField m_startNodeField;
        private IField m_stopNodeField;

        private IField m_geometryField;

        private IField m_SetInvertToUpstreamField;
        private IField m_SetInverToDownstreamField;
        private IUnitizedField m_UpstreamInvertField;
        private IUnitizedField m_DownstreamInvertField;

        private IUnitizedField m_groundElevationField;
        private IUnitizedField m_invertElevationField;
        #endregion

        #region Constructor

        /// <summary>
        /// Both initializers are virtual and run inside this constructor, so a derived override
        /// executes before the derived constructor body and cannot rely on fields that body sets.
        /// </summary>
        public GenericLinkResultDataBroker(GravityDerivedResultDataConnection resultDataConnection, string resultrecordname)
            : base(resultDataConnection, resultrecordname)
        {
            InitializeLinkFields();
            InitializeFields();
        } 

        #endregion

        #region Protected Properties

        protected int GeometryAltID
        {
            get { return m_intGeomAltID; }
        }

        protected int TopologyAltID
        {
            get { return m_intTopolgyAltID; }
        }

        protected int PhysicalAltID
        {
            get { return m_intPhysAltID; }
        }

        protected int DesignAltID
        {
            get { return m_intDesignAltID; }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// The user-defined length fields use the element type supplied by DerivedEngineLibrary for
        /// the data set, while scaled length, topology and geometry use the base link type.
        /// </summary>
        protected virtual void InitializeLinkFields()
        {
            DomainElementType BaseLinkType = DerivedEngineLibrary.Instance(ResultDataConnection.DomainDataSet).BaseLink;

            m_scaledLengthField = (IUnitizedField)ResultDataConnection.DomainDataSet.FieldManager.AlternativeField(
                "HMIGeometryScaledLength", (int)AlternativeType.HmiDataSetGeometryAlternative, (int)DomainElementType.BaseLinkElementManager, 0);

            m_isUserDefinedField = ResultDataConnection.DomainDataSet.FieldManager.AlternativeField(
                "Physical_IsUserDefinedLength", (int)AlternativeType.PhysicalAlternative, (int)BaseLinkType, 0);

            m_userDefinedLengthField = (IUnitizedField)ResultDataConnection.DomainDataSet.FieldManager.AlternativeField(
                "Physical_UserDefinedLength", (int)AlternativeType.PhysicalAlternative, (int)BaseLinkType, 0);

            m_startNodeField = ResultDataConnection.DomainDataSet.FieldManager.AlternativeField(
                "HMITopologyStartNodeID", (int)AlternativeType.HMIDataSetTopologyAlternative, (int)DomainElementType.BaseLinkElementManager, 0);

            m_stopNodeField = ResultDataConnection.DomainDataSet.FieldManager.AlternativeField(
                "HMITopologyStopNodeID", (int)AlternativeType.HMIDataSetTopologyAlternative, (int)DomainElementType.BaseLinkElementManager, 0);

            m_geometryField = ResultDataConnection.DomainDataSet.FieldManager.AlternativeField(
                "HMIGeometry", (int)AlternativeType.HmiDataSetGeometryAlternative, (int)DomainElementType.BaseLinkElementManager, 0);

            m_SetInvertToUpstreamField = ResultDataConnection.DomainDataSet.FieldManager.AlternativeField(
                "Physical_SetInvertToUpstream", (int)AlternativeType.PhysicalAlternative, InvertLinkElementTypeID, 0);

            m_SetInverToDownstreamField = ResultDataConnection.DomainDataSet.FieldManager.AlternativeField(
                "Physical_SetInvertToDownstream", (int)AlternativeType.PhysicalAlternative, InvertLinkElementTypeID, 0);

            m_UpstreamInvertField= (IUnitizedField)ResultDataConnection.DomainDataSet.FieldManager.AlternativeField(
                "Physical_UpstreamInvert", (int)AlternativeType.PhysicalAlternative, InvertLinkElementTypeID, 0);

            m_DownstreamInvertField = (IUnitizedField)ResultDataConnection.DomainDataSet.FieldManager.AlternativeField(
                "Physical_DownstreamInvert", (int)AlternativeType.PhysicalAlternative, InvertLinkElementTypeID, 0);
        }

        /// <summary>
        /// These are data-set-wide settings, read later with the data set's own ID as the element
        /// ID.
        /// </summary>
        protected virtual void InitializeFields()
        {
            m_roundLengthToNearestField = (IUnitizedField)ResultDataConnection.DomainDataSet.FieldManager.DomainDataSetField(
                "HmRoundToNearest");

            m_use3DLengthField = ResultDataConnection.DomainDataSet.FieldManager.DomainDataSetField(
                "HmUse3DLength");
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// The scenario is cast with as, so an ID that is not a scenario leaves a null here and the
        /// next line fails.
        /// </summary>
        protected void InitializeAlternativeIDs(int scenarioID)
        {
            IScenario scenario = ResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID) as IScenario;
            m_intPhysAltID = scenario.AlternativeID((int)AlternativeType.PhysicalAlternative);
            m_intGeomAltID = scenario.AlternativeID((int)AlternativeType.HmiDataSetGeometryAlternative);
            m_intTopolgyAltID = scenario.AlternativeID((int)AlternativeType.HMIDataSetTopologyAlternative);
            m_intDesignAltID = scenario.AlternativeID((int)AlternativeType.DesignAlternative);
        }

        /// <summary>
        /// Returns the user-entered length when a conduit or pipe is flagged as user defined;
        /// otherwise the 3D or scaled 2D length, rounded to the data set's rounding step.
        /// </summary>
        protected double GetUnifiedLength(int elementID)
        {
            DomainElementType elementType = (DomainElementType)ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);

            bool isUserDefined = false;

            // Other link types never read the flag, so their length is always computed from
            // geometry.
            if (elementType == DomainElementType.ConduitElementManager || elementType == DomainElementType.IdahoPipeElementManager)
            {
                ((IAlternativeField)m_isUserDefinedField).ActiveAlternativeID = m_intPhysAltID;
                isUserDefined = (bool)m_isUserDefinedField.GetValue(elementID);
            }

            if (isUserDefined)
            {
                ((IAlternativeField)m_userDefinedLengthField).ActiveAlternativeID = m_intPhysAltID;
                return m_userDefinedLengthField.GetDoubleValue(elementID);
            }
            else
            {
                double length = 0.0;
                // The data-set setting picks between a 3D length from the polyline and invert
                // difference, and the scaled 2D length of the geometry alternative.
                bool use3DLength = (bool)m_use3DLengthField.GetValue(ResultDataConnection.DomainDataSet.Id);
                if (use3DLength)
                {
                    length = Get3dLength(elementID);
                }
                else
                {
                    ((IAlternativeField)m_scaledLengthField).ActiveAlternativeID = m_intGeomAltID;
                    length = m_scaledLengthField.GetDoubleValue(elementID);
                }

                // this needs to be in working units
                m_roundLengthToNearestField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

                double roundValue = m_roundLengthToNearestField.GetDoubleValue(ResultDataConnection.DomainDataSet.Id);

                // A rounding step of zero turns rounding off and returns the length unchanged.
                if (roundValue == 0.0) { return length; }

                double converted = length / roundValue;

                // Convert.ToInt32 rounds to the nearest integer, with halves going to the even
                // one, so length 127 with step 5 gives 25.4, then 25, then 125.
                int truncated = Convert.ToInt32(converted);

                return truncated * roundValue;
            }
        }

        protected double GetInvertValue(int linkID, NodePositionEnum nodepos)
        {
            switch (nodepos)
            {
                case NodePositionEnum.Start:
                    return GetInvertValue(linkID, SetInvertToUpstreamField, UpstreamInvertField, StartNodeField, InvertElevationField);
                case NodePositionEnum.Stop:
                    return GetInvertValue(linkID, SetInvertToDownstreamField, DownstreamInvertField, StopNodeField, InvertElevationField);
                default:
                    return double.NaN;
            }
        }

        /// <summary>
        /// Sets the physical alternative on invertField and returns that field's value for the
        /// link.
        /// </summary>
        protected double GetInvertValue(int elementID, IField setInvertField, IUnitizedField invertField, IField nodeIDField, IUnitizedField nodeElevationField)
        {
            ((IAlternativeField)invertField).ActiveAlternativeID = CurrentPhysicalAlternativeID;
            return invertField.GetDoubleValue(elementID);
        }

        protected IUnitizedField GroundElevationField
        {
            get
            {
                return m_groundElevationField;
            }
        }

        protected IUnitizedField InvertElevationField
        {
            get
            {
                return m_invertElevationField;
            }
        }

        protected IField SetInvertToUpstreamField
        {
            get
            {
                return m_SetInvertToUpstreamField;
            }
        }

        protected IField SetInvertToDownstreamField
        {
            get
            {
                return m_SetInverToDownstreamField;
            }
        }

        protected IUnitizedField UpstreamInvertField
        {
            get
            {
                return m_UpstreamInvertField;
            }
        }

        protected IUnitizedField DownstreamInvertField
        {
            get
            {
                return m_DownstreamInvertField;
            }
        }

        /// <summary>
        /// Combines the horizontal polyline length with the drop between start and stop inverts, as
        /// the hypotenuse of a right triangle.
        /// </summary>
        protected double Get3dLength(int elementID)
        {
            ((IAlternativeField)m_geometryField).ActiveAlternativeID = m_intGeomAltID;

            GeometryPoint[] points = (GeometryPoint[])m_geometryField.GetValue(elementID);

            double twoDimLength = MathLibrary.CalculatePolylineLength(points);

            IUnitizedField nodeElevationField = m_invertElevationField;

            double invertElevationStart = GetInvertValue(elementID, m_SetInvertToUpstreamField, m_UpstreamInvertField, m_startNodeField, nodeElevationField);
            double invertElevationStop = GetInvertValue(elementID, m_SetInverToDownstreamField, m_DownstreamInvertField, m_stopNodeField, nodeElevationField);

            // For example, a horizontal length of 40 and an invert drop of 30 give √(1600 + 900) =
            // 50.
            return Math.Pow(Math.Pow(twoDimLength, 2) + Math.Pow(invertElevationStop - invertElevationStart, 2), (double)1 / 2);
        }

        /// <summary>
        /// Loads the manhole ground and invert elevation fields behind GroundElevationField and
        /// InvertElevationField; the constructor does not call this, so those properties stay null
        /// until it runs.
        /// </summary>
        protected virtual void InitializeNodeFields()
        {
            m_groundElevationField = (IUnitizedField)ResultDataConnection.DomainDataSet.FieldManager.AlternativeField(
                        "Physical_GroundElevation", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.ManholeElementManager, 0);

            m_invertElevationField = (IUnitizedField)ResultDataConnection.DomainDataSet.FieldManager.AlternativeField(
                "Physical_InvertElevation", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.ManholeElementManager, 0);
        }

        protected int CurrentPhysicalAlternativeID
        {
            get
            {
                return m_intPhysAltID;
            }
        }

        protected int CurrentDesignAlternativeID
        {
            get
            {
                return m_intDesignAltID;
            }
        }

        protected int CurrentTopologyAlternativeID
        {
            get
            {
                return m_intTopolgyAltID;
            }
        }

        protected int CurrentGeometryAlternativeID
        {
            get
            {
                return m_intGeomAltID;
            }
        }

        protected IField StartNodeField
        {
            get
            {
                return m_startNodeField;
            }
        }

        protected IField StopNodeField
        {
            get
            {
                return m_stopNodeField;
            }
        }

        #endregion

    }
}
