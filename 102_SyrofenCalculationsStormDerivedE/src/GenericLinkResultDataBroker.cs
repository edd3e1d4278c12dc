/*
 * Abstract base for brokers that read link results from the domain data set. At construction it
 * looks up the link fields (lengths, node IDs, geometry, inverts) and the data set's
 * round-to-nearest setting. InitializeAlternativeIDs then records the physical, geometry and
 * topology alternative IDs of a scenario and pushes the first two into the field manager.
 * GetUnifiedLength reads each field under those IDs. Conduits flagged as user-defined return their
 * user length. Everything else returns the scaled geometry length rounded to the data set's step.
 * Length queries depend on InitializeAlternativeIDs having run for the scenario; before that,
 * every alternative ID is 0.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Montana;
using System;
using DH = Syrofen.Support.Support;
using UC = Syrofen.Support.Units.UnitConversionManager;

namespace Syrofen.Calculations.StormDerivedEngine
{
    /// <summary>
    /// Base record data broker used to pull out Generic Link results
    /// </summary>
    public abstract class GenericLinkResultDataBroker : GravityDerivedResultRecordDataBrokerBase
    {
        /// <summary>
        /// InitializeLinkFields is virtual and called from this constructor. An override therefore
        /// runs before a derived class's constructor body and cannot depend on fields that body
        /// sets.
        /// </summary>
        public GenericLinkResultDataBroker(IResultDataConnection resultDataConnection, string resultRecordTypeName)
            : base(resultDataConnection, resultRecordTypeName)
        {
            InitializeLinkFields();
            InitializeFields();
        }

        /// <summary>
        /// Initializes all the link fields used in the result data broker 
        /// </summary>
        protected virtual void InitializeLinkFields()
        {
            // The link element type comes from the derived engine library for this data set. Every
            // field is fetched with alternative ID 0. The alternative actually read is chosen
            // later by setting ActiveAlternativeID on the field.
            DomainElementType linkElementType = Syrofen.Calculations.StormDerivedEngine.Support.DerivedEngineLibrary.Instance(ResultDataConnection.DomainDataSet).BaseLinkElementType;
            m_fieldScaledLength = ResultDataConnection.DomainDataSet.FieldManager.AlternativeField("HMIGeometryScaledLength", (int)AlternativeType.HmiDataSetGeometryAlternative, (int)linkElementType, 0) as IUnitizedField;
            m_fieldIsUserDefined = ResultDataConnection.DomainDataSet.FieldManager.AlternativeField("Physical_IsUserDefinedLength", (int)AlternativeType.PhysicalAlternative, (int)linkElementType, 0);
            m_fieldUserDefinedLength = ResultDataConnection.DomainDataSet.FieldManager.AlternativeField("Physical_UserDefinedLength", (int)AlternativeType.PhysicalAlternative, (int)linkElementType, 0) as IUnitizedField;
            m_fieldStartNodeID = ResultDataConnection.DomainDataSet.FieldManager.AlternativeField("HMITopologyStartNodeID", (int)AlternativeType.HMIDataSetTopologyAlternative, (int)linkElementType, 0);
            m_fieldStopNodeID = ResultDataConnection.DomainDataSet.FieldManager.AlternativeField("HMITopologyStopNodeID", (int)AlternativeType.HMIDataSetTopologyAlternative, (int)linkElementType, 0);
            m_fieldGeometryField = ResultDataConnection.DomainDataSet.FieldManager.AlternativeField("HMIGeometry", (int)AlternativeType.HmiDataSetGeometryAlternative, (int)linkElementType, 0);
            m_fieldUpstreamInvert = ResultDataConnection.DomainDataSet.FieldManager.AlternativeField("Physical_UpstreamInvert", (int)AlternativeType.PhysicalAlternative, (int)linkElementType, 0) as IUnitizedField;
            m_fieldDownstreamInvert = ResultDataConnection.DomainDataSet.FieldManager.AlternativeField("Physical_DownstreamInvert", (int)AlternativeType.PhysicalAlternative, (int)linkElementType, 0) as IUnitizedField;
        }

        /// <summary>
        /// Initializes all missing fields used in the result data broker
        /// </summary>
        protected void InitializeFields()
        {
            // A data-set-level setting rather than an alternative field. GetUnifiedLength reads it
            // with the data set's own Id as the key.
            m_fieldRoundLengthToNearest = ResultDataConnection.DomainDataSet.FieldManager.DomainDataSetField("HmRoundToNearest") as IUnitizedField;
        }

        /// <summary>
        /// Initializes all result data broker alternative IDs used in result queries
        /// </summary>
        protected void InitializeAlternativeIDs(int scenarioID)
        {
            IScenario scenario = (IScenario)ResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);
            m_intPhysicalAlternativeID = scenario.AlternativeID((int)AlternativeType.PhysicalAlternative);
            m_intGeometryAlternativeID = scenario.AlternativeID((int)AlternativeType.HmiDataSetGeometryAlternative);
            // The field manager must be a MontanaFieldManager, otherwise the casts in
            // SetFieldManagerAlternativeIds throw InvalidCastException. The topology ID is stored
            // only on this broker, not pushed to the field manager.
            SetFieldManagerAlternativeIds(scenario.Manager.DomainDataSet, PhysicalAlternativeID, GeometryAlternativeID);
            m_intTopologyAlternativeID = scenario.AlternativeID((int)AlternativeType.HMIDataSetTopologyAlternative);
        }

        /// <summary>
        /// Sets the geometry and physical alternative IDs in the FieldManager
        /// </summary>
        /// <param name="domainDataSet">Domain data set</param>
        /// <param name="physicalAlternativeId">Physical alternative ID</param>
        /// <param name="geometryAlternativeId">Geometry alternative ID</param>
        protected void SetFieldManagerAlternativeIds(IDomainDataSet domainDataSet, int physicalAlternativeId, int geometryAlternativeId)
        {
            ((MontanaFieldManager)domainDataSet.FieldManager).PhysicalAlternativeId = physicalAlternativeId;
            ((MontanaFieldManager)domainDataSet.FieldManager).GeometryAlternativeId = geometryAlternativeId;
        }

        /// <summary>
        /// Gets the unified length of an element
        /// </summary>
        /// <param name="elementID">Element ID</param>
        /// <returns>Unified length of element</returns>
        protected double GetUnifiedLength(int elementID)
        {
            // Only conduits consult the user-defined flag. Every other link type keeps
            // isUserDefined false and falls through to the scaled length.
            DomainElementType elementType = (DomainElementType)ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);
            bool isUserDefined = false;
            if (elementType == DomainElementType.ConduitElementManager)
            {
                ((IAlternativeField)IsUserDefinedField).ActiveAlternativeID = PhysicalAlternativeID;
                isUserDefined = (bool)IsUserDefinedField.GetValue(elementID);
            }

            // The shared field objects were created for alternative 0, so ActiveAlternativeID is
            // set before each read. This makes the read follow the scenario's physical or geometry
            // alternative.
            if (isUserDefined)
            {
                ((IAlternativeField)UserDefinedLength).ActiveAlternativeID = PhysicalAlternativeID;
                return UserDefinedLength.GetDoubleValue(elementID);
            }

            ((IAlternativeField)ScaledLengthField).ActiveAlternativeID = GeometryAlternativeID;
            double scaledLength = ScaledLengthField.GetDoubleValue(elementID);

            // The rounding step is read in meters.
            RoundLengthToNearestField.WorkingUnitIndex = UC.UnitIndex.Meters;
            double roundLengthToNearest = RoundLengthToNearestField.GetDoubleValue(ResultDataConnection.DomainDataSet.Id);
            
            // A step of zero means no rounding; returning here also avoids dividing by zero.
            if (roundLengthToNearest == 0)
            {
                return scaledLength;
            }

            // Rounds to the nearest multiple of the step. For example, 123.4 with a step of 5
            // gives 24.68, which becomes 25, so the length is 125. Convert.ToInt32 rounds exact
            // halves to even, so 62.5 with a step of 5 gives 12.5, which becomes 12, so the length
            // is 60. A quotient outside the int range throws OverflowException.
            double length = scaledLength / roundLengthToNearest;
            int roundedLength = Convert.ToInt32(length);
            return roundedLength * roundLengthToNearest;
        }

        /// <summary>
        /// Gets the 3D length of an element
        /// </summary>
        /// <param name="elementID">Element ID</param>
        /// <returns>3D length of element</returns>
        protected double Get3dLength(int elementID)
        {
            return double.NaN;
        }

        #region Properties

        protected IUnitizedField ScaledLengthField
        {
            get { return m_fieldScaledLength; }
        }

        private DH.IField IsUserDefinedField
        {
            get { return m_fieldIsUserDefined; }
        }

        private IUnitizedField UserDefinedLength
        {
            get { return m_fieldUserDefinedLength; }
        }

        private IUnitizedField RoundLengthToNearestField
        {
            get { return m_fieldRoundLengthToNearest; }
        }

        private DH.IField StartNodeIDField
        {
            get { return m_fieldStartNodeID; }
        }

        private DH.IField StopNodeIDField
        {
            get { return m_fieldStopNodeID; }
        }

        private IUnitizedField UpstreamInvertField
        {
            get { return m_fieldUpstreamInvert; }
        }

        private IUnitizedField DownstreamInvertField
        {
            get { return m_fieldDownstreamInvert; }
        }

        /// <summary>
        /// The alternative ID of the geometry alternative.
        /// </summary>
        protected int GeometryAlternativeID
        {
            get
            {
                return m_intGeometryAlternativeID;
            }
        }

        /// <summary>
        /// Set by InitializeAlternativeIDs along with the other two IDs. It is not passed to the
        /// field manager.
        /// </summary>
        protected int TopologyAlternativeID
        {
            get
            {
                return m_intTopologyAlternativeID;
            }
        }

        /// <summary>
        /// The alternative ID of the physical alternative
        /// </summary>
        protected int PhysicalAlternativeID
        {
            get
            {
                return m_intPhysicalAlternativeID;
            }
        }

        private DH.IField GeometryField
        {
            get
            {
                return m_fieldGeometryField;
            }
        }
        #endregion Properties

        #region Fields

        /// <summary>
        /// These hold 0 until InitializeAlternativeIDs is called for a scenario, and they keep the
        /// last scenario's values after that.
        /// </summary>
        private int m_intGeometryAlternativeID;
        private int m_intTopologyAlternativeID;
        private int m_intPhysicalAlternativeID;

        /// <summary>
        /// Fields used in result data broker
        /// </summary>
        private IUnitizedField m_fieldScaledLength;
        /// <summary>
        /// Fetched once in InitializeLinkFields. The alternative each one reads is switched per
        /// query through its ActiveAlternativeID.
        /// </summary>
        private DH.IField m_fieldIsUserDefined;
        private IUnitizedField m_fieldUserDefinedLength;
        private DH.IField m_fieldStartNodeID;
        private DH.IField m_fieldStopNodeID;
        private DH.IField m_fieldGeometryField;
        private IUnitizedField m_fieldUpstreamInvert;
        private IUnitizedField m_fieldDownstreamInvert;
        /// <summary>
        /// Data-set-level round-to-nearest step, in meters as read by GetUnifiedLength; zero turns
        /// rounding off.
        /// </summary>
        private IUnitizedField m_fieldRoundLengthToNearest;

        #endregion
    }
}
