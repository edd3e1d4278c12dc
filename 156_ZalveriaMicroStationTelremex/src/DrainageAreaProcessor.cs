/*
 * Base for processors of catchment (area) elements: InitializeFields first lets the base bind the
 * common label, notes and active-topology fields, then looks up the geometry, scaled-area and
 * hydrologic field handles for the alternatives of the active scenario and sets their working
 * units. When useUdx is true it also binds the element-reference and base C value fields from the
 * TELREMEX alternative type, and it finally marks the processor as initialized. The protected
 * properties expose these handles to subclasses, and all lookups use the catchment element type
 * from DomainElementRefType.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Zalveria.MicroStation.Telremex
{
	/// <summary>
	/// This class contains the common member variables and operations
	/// for processing drainage area elements.
	/// </summary>
	public abstract class DrainageAreaProcessor : DrainageElementProcessor
	{
		protected DrainageAreaProcessor(DrainageProjectBase pProj) : 
			base(pProj)
		{
		}

		protected override int DomainElementRefType()
		{
			// Every field lookup in InitializeFields passes this value, so all handles below
			// belong to catchment elements.
			return((int)Syrofen.Domain.DomainElementType.CatchmentElementManager);
		}

		protected override void InitializeFields(bool useUdx)
		{
			// The base call must run first because it binds the label, notes and active-topology
			// handles that subclasses also rely on.
			base.InitializeFields(useUdx);

			// Alternative ids are read once here from the active scenario, so the stored handles
			// stay tied to the scenario that was active when this method ran.
			int areaAltId = GetAlternativeId(AlternativeType.HmiDataSetGeometryAlternative);
			m_linkGeometryField = ProjectData.DomainDataSet.FieldManager.AlternativeField("HMIGeometry", (int)AlternativeType.HmiDataSetGeometryAlternative, DomainElementRefType(), areaAltId);
			// SetUnits casts to IUnitizedField, so each field passed to it must be a unitized
			// field; geometry is read in length units and the scaled area in area units.
			SetUnits(m_linkGeometryField, ProjectData.Units.LengthUnit);

			m_ScaledAreaField = ProjectData.DomainDataSet.FieldManager.AlternativeField("HMIGeometryScaledArea", (int)AlternativeType.HmiDataSetGeometryAlternative, DomainElementRefType(), areaAltId);
			SetUnits(m_ScaledAreaField, ProjectData.Units.AreaUnit);

			// One hydrologic alternative id is shared by the outflow node, scaled-area flag, area,
			// runoff method, C coefficient, time of concentration, subarea collection and area
			// definition fields.
			int tstAlt = GetAlternativeId(AlternativeType.HydrologicAlternative);

			m_OutflowNodeField = ProjectData.DomainDataSet.FieldManager.AlternativeField("Hydrologic_OutflowNode", (int)AlternativeType.HydrologicAlternative, DomainElementRefType(), tstAlt);
			m_UseScaledAreaField = ProjectData.DomainDataSet.FieldManager.AlternativeField("Hydrologic_UseScaledArea", (int)AlternativeType.HydrologicAlternative, DomainElementRefType(), tstAlt);
			m_UserDefinedAreaField = ProjectData.DomainDataSet.FieldManager.AlternativeField("Hydrologic_Area", (int)AlternativeType.HydrologicAlternative, DomainElementRefType(), tstAlt);
			// Only the user-defined area gets an explicit working unit; the other hydrologic
			// fields keep whatever working unit the field already has.
			SetUnits(m_UserDefinedAreaField, ProjectData.Units.AreaUnit);

			m_RunoffMethodField = ProjectData.DomainDataSet.FieldManager.AlternativeField("RunoffMethodType", (int)AlternativeType.HydrologicAlternative, DomainElementRefType(), tstAlt);

			m_CValueField = ProjectData.DomainDataSet.FieldManager.AlternativeField("RationalMethodType_RationalCCoefficient", (int)AlternativeType.HydrologicAlternative, DomainElementRefType(), tstAlt);

			m_TOCField = ProjectData.DomainDataSet.FieldManager.AlternativeField("Hydrologic_TimeOfConcentration", (int)AlternativeType.HydrologicAlternative, DomainElementRefType(), tstAlt);

			m_RationalCollectionField = ProjectData.DomainDataSet.FieldManager.AlternativeField("SubareaCollection", (int)AlternativeType.HydrologicAlternative, DomainElementRefType(), tstAlt);

			m_AreaDefinitionTypeField = ProjectData.DomainDataSet.FieldManager.AlternativeField("AreaDefinitionType", (int)AlternativeType.HydrologicAlternative, DomainElementRefType(), tstAlt);

			// The TELREMEX alternative type id is cast to AlternativeType to look up the matching
			// alternative of the active scenario.
			int telremexAltId = GetAlternativeId((AlternativeType)(ProjectData.TelremexAlternativeTypeId));
			// With useUdx false these three handles are not assigned and remain null on a first
			// call.
			if (useUdx)
			{
				IsMSElementField = ProjectData.DomainDataSet.FieldManager.AlternativeField(ProjectData.Udx.FieldName(ProjectData.Udx.IsMSElementIndex), ProjectData.TelremexAlternativeTypeId, DomainElementRefType(), telremexAltId);

				MSElementField = ProjectData.DomainDataSet.FieldManager.AlternativeField(ProjectData.Udx.FieldName(ProjectData.Udx.ElementRefIndex), ProjectData.TelremexAlternativeTypeId, DomainElementRefType(), telremexAltId);

				m_BaseCValueField = ProjectData.DomainDataSet.FieldManager.AlternativeField(ProjectData.Udx.FieldName(ProjectData.Udx.BaseCValueIndex), ProjectData.TelremexAlternativeTypeId, DomainElementRefType(), telremexAltId);
			}

			// Set whether or not the UDX fields were bound, so callers cannot tell from this flag
			// alone which handles exist.
			Initialized = true;
		}

		/// <summary>
		/// This is the field which contains the MicroStation element reference.
		/// </summary>
		protected IField LinkGeometryField
		{
			get
			{
				return m_linkGeometryField;
			}
			set
			{
				m_linkGeometryField = value;
			}
		}

		protected IField UseScaledAreaField
		{
			get
			{
				return m_UseScaledAreaField;
			}
			set
			{
				m_UseScaledAreaField = value;
			}
		}

		protected IField UserDefinedAreaField
		{
			get
			{
				return m_UserDefinedAreaField;
			}
			set
			{
				m_UserDefinedAreaField = value;
			}
		}

		protected IField OutflowNodeField
		{
			get
			{
				return m_OutflowNodeField;
			}
			set
			{
				m_OutflowNodeField = value;
			}
		}

		protected IField TOCField
		{
			get
			{
				return m_TOCField;
			}
			set
			{
				m_TOCField = value;
			}
		}

		protected IField CValueField
		{
			get
			{
				return m_CValueField;
			}
			set
			{
				m_CValueField = value;
			}
		}

		protected IField BaseCValueField
		{
			get
			{
				return m_BaseCValueField;
			}
			set
			{
				m_BaseCValueField = value;
			}
		}

		protected IField RationalCollectionField
		{
			get
			{
				return m_RationalCollectionField;
			}
			set
			{
				m_RationalCollectionField = value;
			}
		}

		/// <summary>
		/// InitializeFields does not assign this handle, nor CollectionPercentAreaField; both stay
		/// null until a subclass or caller sets them.
		/// </summary>
		protected IField CollectionCField
		{
			get
			{
				return m_CollectionCField;
			}
			set
			{
				m_CollectionCField = value;
			}
		}

		protected IField CollectionPercentAreaField
		{
			get
			{
				return m_CollectionPercentAreaField;
			}
			set
			{
				m_CollectionPercentAreaField = value;
			}
		}

		protected IField ScaledAreaField
		{
			get
			{
				return m_ScaledAreaField;
			}
			set
			{
				m_ScaledAreaField = value;
			}
		}

		protected IField RunoffMethodField
		{
			get
			{
				return m_RunoffMethodField;
			}
			set
			{
				m_RunoffMethodField = value;
			}
		}

		/// <summary>
		/// Backed by the handle bound to the AreaDefinitionType field of the hydrologic
		/// alternative.
		/// </summary>
		protected IField AreaDefinitionField
		{
			get
			{
				return m_AreaDefinitionTypeField;
			}
			set
			{
				m_AreaDefinitionTypeField = value;
			}
		}

		// Fields
		private IField m_linkGeometryField;
		/// <summary>
		/// Each handle stays null until InitializeFields or a property setter assigns it.
		/// </summary>
		private IField m_UseScaledAreaField;
		private IField m_UserDefinedAreaField;
		private IField m_OutflowNodeField;
		private IField m_TOCField;
		private IField m_CValueField;
		private IField m_ScaledAreaField;
		private IField m_RunoffMethodField;
		private IField m_AreaDefinitionTypeField;
		private IField m_RationalCollectionField;
		private IField m_CollectionCField;
		private IField m_CollectionPercentAreaField;
		private IField m_BaseCValueField;
	}
}
