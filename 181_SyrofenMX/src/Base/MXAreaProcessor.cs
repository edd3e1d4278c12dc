/*
 * Binds a catchment processor to the catchment fields of the project's domain data set.
 * InitializeFields asks the field manager for each handle by field name, alternative type,
 * catchment element type and the alternative id the active scenario uses for that type. It then
 * sets working units on the geometry, scaled-area and user-defined-area fields. Derived classes
 * reach the handles through the protected properties and pass them, with an element id, to the
 * base class's GetValue and SetValue. The handles are null until InitializeFields has run, so it
 * must be called before any read or write; it ends by marking the processor Initialized.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.MX.Support;
using System.Windows.Forms;

namespace Syrofen.MX.Base
{
    /// <summary>
    /// Abstract: derived classes supply the rest of the catchment handling, and
    /// DomainElementRefType pins the element type to CatchmentElementManager for the lookups made
    /// here and in the base class.
    /// </summary>
    public abstract class MXAreaProcessor : MXElementProcessor
    {
        /// <summary>
        /// Handles filled by InitializeFields: the geometry and scaled-area fields come from the
        /// geometry alternative, and the others except m_BaseCValueField, which is not looked up
        /// here, come from the hydrologic alternative.
        /// </summary>
        private IField m_linkGeometryField;
        private IField m_UseScaledAreaField;
        private IField m_ScaledAreaField;
        private IField m_UserDefinedAreaField;
        private IField m_OutflowNodeField;
        private IField m_AreaDefinitionType;
        private IField m_RunoffMethodTypeField;
        private IField m_TimeAreaMethodTypeField;
        private IField m_LossMethodTypeField;
        private IField m_TcComputeTypeField;
        private IField m_TimeOfConcentrationField;
        private IField m_TcMethodTypeField;
        private IField m_TcMethodType_AdditionalTimeField;
        private IField m_TcMethodType_HydraulicLengthField;
        private IField m_TcMethodType_SlopeField;
        private IField m_SubareaCollectionField;
        private IField m_SubareaRoutingField;
        private IField m_TcDataListCollectionField;
        private IField m_BaseCValueField;

        /// <summary>
        /// Only stores the project through the base constructor, which also clears Initialized; no
        /// field is looked up until InitializeFields runs.
        /// </summary>
        public MXAreaProcessor(MXProjectBase pProj)
            : base(pProj)
        {
        }

        public override void InitializeFields(bool useUdx)
        {
            // Runs first so the Label, Notes and active-topology handles shared by all element
            // processors are set too.
            base.InitializeFields(useUdx);
            // The alternative id comes from the scenario active at this moment, so the handles
            // stay bound to it; after the active scenario changes, calling this again is what
            // rebinds them.
            int Alternative = GetAlternativeId(AlternativeType.HmiDataSetGeometryAlternative);
            m_linkGeometryField = DomainDataSet.FieldManager.AlternativeField("HMIGeometry", (int)AlternativeType.HmiDataSetGeometryAlternative, (int)DomainElementType.CatchmentElementManager, Alternative);
            
            // SetUnits casts to IUnitizedField and sets its working unit to the project's length
            // unit, so the geometry field must be a unitized field or the call throws.
            SetUnits(m_linkGeometryField, ProjectData.Units.LengthUnit);
            // Assigned through the ScaledAreaField property, which writes the same backing field
            // m_ScaledAreaField.
            ScaledAreaField = DomainDataSet.FieldManager.AlternativeField("HMIGeometryScaledArea", (int)AlternativeType.HmiDataSetGeometryAlternative, (int)DomainElementType.CatchmentElementManager, Alternative);
            SetUnits(ScaledAreaField, ProjectData.Units.AreaUnit);

            // Looked up separately because the hydrologic fields belong to a different alternative
            // type than the geometry ones, and the scenario is asked for the alternative of each
            // type on its own.
            int HydrologicID = GetAlternativeId(AlternativeType.HydrologicAlternative);
            m_OutflowNodeField = DomainDataSet.FieldManager.AlternativeField("Hydrologic_OutflowNode", (int)AlternativeType.HydrologicAlternative, (int)DomainElementType.CatchmentElementManager, HydrologicID);
            m_UseScaledAreaField = DomainDataSet.FieldManager.AlternativeField("Hydrologic_UseScaledArea", (int)AlternativeType.HydrologicAlternative, (int)DomainElementType.CatchmentElementManager, HydrologicID);

            m_UserDefinedAreaField = DomainDataSet.FieldManager.AlternativeField("Hydrologic_Area", (int)AlternativeType.HydrologicAlternative, (int)DomainElementType.CatchmentElementManager, HydrologicID);
            // Only this area field gets a working unit among the hydrologic ones; time of
            // concentration, hydraulic length, slope and the rest keep whatever unit the field
            // already has.
            SetUnits(m_UserDefinedAreaField, ProjectData.Units.AreaUnit);
            m_RunoffMethodTypeField = DomainDataSet.FieldManager.AlternativeField("RunoffMethodType", (int)AlternativeType.HydrologicAlternative, (int)DomainElementType.CatchmentElementManager, HydrologicID);
            m_TimeAreaMethodTypeField = DomainDataSet.FieldManager.AlternativeField("TimeAreaMethodType", (int)AlternativeType.HydrologicAlternative, (int)DomainElementType.CatchmentElementManager, HydrologicID);
            m_LossMethodTypeField = DomainDataSet.FieldManager.AlternativeField("LossMethodType", (int)AlternativeType.HydrologicAlternative, (int)DomainElementType.CatchmentElementManager, HydrologicID);
            m_TcComputeTypeField = DomainDataSet.FieldManager.AlternativeField("TcComputeType", (int)AlternativeType.HydrologicAlternative, (int)DomainElementType.CatchmentElementManager, HydrologicID);
            m_TimeOfConcentrationField = DomainDataSet.FieldManager.AlternativeField("Hydrologic_TimeOfConcentration", (int)AlternativeType.HydrologicAlternative, (int)DomainElementType.CatchmentElementManager, HydrologicID);
            m_TcMethodTypeField = DomainDataSet.FieldManager.AlternativeField("TcMethodType", (int)AlternativeType.HydrologicAlternative, (int)DomainElementType.CatchmentElementManager, HydrologicID);
            m_TcMethodType_AdditionalTimeField = DomainDataSet.FieldManager.AlternativeField("TcMethodType_AdditionalTime", (int)AlternativeType.HydrologicAlternative, (int)DomainElementType.CatchmentElementManager, HydrologicID);
            m_TcMethodType_HydraulicLengthField = DomainDataSet.FieldManager.AlternativeField("TcMethodType_HydraulicLength", (int)AlternativeType.HydrologicAlternative, (int)DomainElementType.CatchmentElementManager, HydrologicID);
            m_TcMethodType_SlopeField = DomainDataSet.FieldManager.AlternativeField("TcMethodType_Slope", (int)AlternativeType.HydrologicAlternative, (int)DomainElementType.CatchmentElementManager, HydrologicID);
            m_AreaDefinitionType = DomainDataSet.FieldManager.AlternativeField("AreaDefinitionType", (int)AlternativeType.HydrologicAlternative, (int)DomainElementType.CatchmentElementManager, HydrologicID);
            m_SubareaRoutingField = DomainDataSet.FieldManager.AlternativeField("SubareaRouting", (int)AlternativeType.HydrologicAlternative, (int)DomainElementType.CatchmentElementManager, HydrologicID);            
            m_SubareaCollectionField = DomainDataSet.FieldManager.AlternativeField("SubareaCollection", (int)AlternativeType.HydrologicAlternative, (int)DomainElementType.CatchmentElementManager, HydrologicID);
            m_TcDataListCollectionField = DomainDataSet.FieldManager.AlternativeField("TcDataList", (int)AlternativeType.HydrologicAlternative, (int)DomainElementType.CatchmentElementManager, HydrologicID);

            // A domain-element field, not an alternative field, so no alternative id is passed.
            m_featureDefinitionField = DomainDataSet.FieldManager.DomainElementField("FeatureDefinition", (int)DomainElementType.CatchmentElementManager);

            GetAlternativeId((AlternativeType)ProjectData.MXAlternativeTypeId);
            
            // Set only after every lookup above; if one throws, Initialized stays false.
            Initialized = true;


        }

        /// <summary>
        /// Read by the base class when it looks up the Label, Notes and active-topology fields.
        /// </summary>
        public override int DomainElementRefType()
        {
            return (int)DomainElementType.CatchmentElementManager;
        }

        /// <summary>
        /// AreaDefinitionType lacks the Field suffix of the other properties but is a field handle
        /// like them; each property here exposes its backing field to derived classes, and a setter
        /// replaces the handle InitializeFields looked up.
        /// </summary>
        protected IField AreaDefinitionType
        {
            get { return m_AreaDefinitionType; }
            set { m_AreaDefinitionType = value; }
        }

        protected IField LinkGeometryField
        {
            get { return m_linkGeometryField; }
            set { m_linkGeometryField = value; }
        }

        protected IField UseScaledAreaField
        {
            get { return m_UseScaledAreaField; }
            set { m_UseScaledAreaField = value; }
        }

        protected IField UserDefinedAreaField
        {
            get { return m_UserDefinedAreaField; }
            set { m_UserDefinedAreaField = value; }
        }

        protected IField OutflowNodeField
        {
            get { return m_OutflowNodeField; }
            set { m_OutflowNodeField = value; }
        }

        /// <summary>
        /// Not assigned by InitializeFields, so it stays null until a derived class sets it.
        /// </summary>
        protected IField BaseCValueField
        {
            get { return m_BaseCValueField; }
            set { m_BaseCValueField = value; }
        }

        protected IField SubareaCollectionField
        {
            get { return m_SubareaCollectionField; }
            set { m_SubareaCollectionField = value; }
        }

        protected IField TcDataListCollectionField
        {
            get { return m_TcDataListCollectionField; }
            set { m_TcDataListCollectionField = value; }
        }

        protected IField SubareaRoutingField
        {
            get { return m_SubareaRoutingField; }
            set { m_SubareaRoutingField = value; }
        }

        protected IField ScaledAreaField
        {
            get { return m_ScaledAreaField; }
            set { m_ScaledAreaField = value; }

        }

        protected IField TcComputeTypeField
        {
            get { return m_TcComputeTypeField; }
            set { m_TcComputeTypeField = value; }
        }

        protected IField TcMethodTypeField
        {
            get { return m_TcMethodTypeField; }
            set { m_TcMethodTypeField = value; }
        }

        protected IField TcMethodType_AdditionalTimeField
        {
            get { return m_TcMethodType_AdditionalTimeField; }
            set { m_TcMethodType_AdditionalTimeField = value; }
        }

        protected IField TcMethodType_HydraulicLengthField
        {
            get { return m_TcMethodType_HydraulicLengthField; }
            set { m_TcMethodType_HydraulicLengthField = value; }
        }

        protected IField TcMethodType_SlopeField
        {
            get { return m_TcMethodType_SlopeField; }
            set { m_TcMethodType_SlopeField = value; }
        }

        protected IField RunoffMethodTypeField
        {
            get { return m_RunoffMethodTypeField; }
            set { m_RunoffMethodTypeField = value; }
        }

        protected IField TimeAreaMethodTypeField
        {
            get { return m_TimeAreaMethodTypeField; }
            set { m_TimeAreaMethodTypeField = value; }
        }

        protected IField LossMethodTypeField
        {
            get { return m_LossMethodTypeField; }
            set { m_LossMethodTypeField = value; }
        }

        /// <summary>
        /// Holds the hydrologic time-of-concentration field; no working unit is set on it here.
        /// </summary>
        protected IField TimeOfConcentrationField
        {
            get { return m_TimeOfConcentrationField; }
            set { m_TimeOfConcentrationField = value; }
        }
    }
}
