/*
 * Wraps named domain fields for one element type so callers can read and edit wet well data
 * through typed properties. Each field property looks up its field once by name and category
 * through DomainElementField, then keeps it in a private backing field. Each dictionary accessor
 * reads the matching property and returns that field's GetValues result. The manager also builds
 * WetWellElement objects and picks dedicated cross-element list managers for the "InflowList" and
 * "SanitaryLoads" field types, leaving every other type to the base class.
 */
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Support.User;

using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Units;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	/// <summary>
	/// Adds no state of its own beyond the lazily filled field references; the data set, element
	/// type ID and data broker are all held by DomainElementManagerBase.
	/// </summary>
	public class WetWellElementManager : DomainElementManagerBase
	{
		/// <summary>
		/// The three arguments go to the base constructor first. AssignFields runs afterwards but
		/// has an empty body, so no field is resolved here; each one is looked up on its first
		/// property access.
		/// </summary>
		public WetWellElementManager(IDomainDataSet domainDataSet, int domainElementTypeID, IDomainElementManagerDataBroker domainElementManagerDataBroker) : base(domainDataSet, domainElementTypeID, domainElementManagerDataBroker) { AssignFields(); }

		#region Dictionary Property Accessors

		#region ReadWrite Fields

		/// <summary>
		/// Each accessor calls GetValues again on every call and keeps no copy of the dictionary.
		/// The first call also triggers the lazy field lookup of its property.
		/// </summary>
		public IDictionary CircularTankSectionType_TankDiameters() { return CircularTankSectionType_TankDiameterField.GetValues(); }
		/// <summary>
		/// Reads the read-only count field. The curve itself (DepthRatioVolumeRatioCurveField) has
		/// no dictionary accessor in this class.
		/// </summary>
		public IDictionary DepthRatioVolumeRatioCurveCounts() { return DepthRatioVolumeRatioCurveCountField.GetValues(); }
		/// <summary>
		/// Resolved under the "HMIActiveTopology" category, not "Physical" like most tank values.
		/// </summary>
		public IDictionary HMIActiveTopologyIsActives() { return HMIActiveTopologyIsActiveField.GetValues(); }
		/// <summary>
		/// Reads the field looked up as "HMIGeometry" in "HmiDataSetGeometry". No field named
		/// "Geometry" is involved, despite the method name.
		/// </summary>
		public IDictionary Geometrys() { return GeometryField.GetValues(); }
		public IDictionary HMIGeometryOpenNumberModifieds() { return HMIGeometryOpenNumberModifiedField.GetValues(); }
		/// <summary>
		/// Only the list counts are exposed as dictionaries; InflowHydrographListField and
		/// InflowListField are reached through their properties alone.
		/// </summary>
		public IDictionary InflowHydrographListCounts() { return InflowHydrographListCountField.GetValues(); }
		public IDictionary InflowListCounts() { return InflowListCountField.GetValues(); }
		/// <summary>
		/// The initial elevation and initial level are two separate fields, both in the
		/// "InitialSettings" category.
		/// </summary>
		public IDictionary InitialSettings_TankInitialElevations() { return InitialSettings_TankInitialElevationField.GetValues(); }
		public IDictionary InitialSettings_TankInitialLevels() { return InitialSettings_TankInitialLevelField.GetValues(); }
		public IDictionary NonCircularTankSectionType_TankAverageAreas() { return NonCircularTankSectionType_TankAverageAreaField.GetValues(); }
		public IDictionary OperatingRangeTypes() { return OperatingRangeTypeField.GetValues(); }
		public IDictionary Physical_GroundElevations() { return Physical_GroundElevationField.GetValues(); }
		public IDictionary Physical_InactiveVolumes() { return Physical_InactiveVolumeField.GetValues(); }
		public IDictionary Physical_TankBaseElevations() { return Physical_TankBaseElevationField.GetValues(); }
		public IDictionary Physical_TankMaximumElevations() { return Physical_TankMaximumElevationField.GetValues(); }
		public IDictionary Physical_TankMaximumLevels() { return Physical_TankMaximumLevelField.GetValues(); }
		public IDictionary Physical_TankMinimumElevations() { return Physical_TankMinimumElevationField.GetValues(); }
		public IDictionary Physical_TankMinimumLevels() { return Physical_TankMinimumLevelField.GetValues(); }
		public IDictionary Physical_WetWellPondedAreas() { return Physical_WetWellPondedAreaField.GetValues(); }
		/// <summary>
		/// Pollutograph and treatment counts both come from the "WaterQuality" category, as does
		/// ApplyTreatment.
		/// </summary>
		public IDictionary PollutographCollectionCounts() { return PollutographCollectionCountField.GetValues(); }
		/// <summary>
		/// The evaporation factor is the only field taken from the "RainfallRunoff" category.
		/// </summary>
		public IDictionary RainfallRunoff_EvapFactors() { return RainfallRunoff_EvapFactorField.GetValues(); }
		public IDictionary TankSections() { return TankSectionField.GetValues(); }
		public IDictionary TreatmentCollectionCounts() { return TreatmentCollectionCountField.GetValues(); }
		public IDictionary VariableAreaTankSectionType_TotalActiveVolumes() { return VariableAreaTankSectionType_TotalActiveVolumeField.GetValues(); }
		public IDictionary WaterQuality_ApplyTreatments() { return WaterQuality_ApplyTreatmentField.GetValues(); }
		#endregion ReadWrite Fields
			
		#region ReadOnly Fields
		/// <summary>
		/// The count is read-only, while the curve behind it (TankDepthAreaCurveField) is editable
		/// and has a setter.
		/// </summary>
		public IDictionary TankDepthAreaCurveCounts() { return TankDepthAreaCurveCountField.GetValues(); }
		#endregion ReadOnly Fields

		#endregion Dictionary Property Accessors

		#region Field Property Accessors

		#region ReadWrite Fields
		/// <summary>
		/// Lazy lookup pattern shared by every property below. A null backing field triggers
		/// DomainElementField(name, category), and the result is cached. The hard cast to
		/// IEditField throws InvalidCastException if the resolved field is not editable. The setter
		/// replaces the cache, and setting null makes the next get look the field up again.
		/// </summary>
		public IEditField CircularTankSectionType_TankDiameterField { get { if(circulartanksectiontype_tankdiameterfield == null) circulartanksectiontype_tankdiameterfield = (IEditField)DomainElementField("CircularTankSectionType_TankDiameter", "Physical"); return circulartanksectiontype_tankdiameterfield; } set { circulartanksectiontype_tankdiameterfield = value; } }
		private IEditField circulartanksectiontype_tankdiameterfield;
		/// <summary>
		/// Count fields are typed as IField, with no cast and no setter, so callers cannot swap
		/// them out.
		/// </summary>
		public IField DepthRatioVolumeRatioCurveCountField { get { if(depthratiovolumeratiocurvecountfield == null) depthratiovolumeratiocurvecountfield = DomainElementField("DepthRatioVolumeRatioCurveCount", "Physical"); return depthratiovolumeratiocurvecountfield; } }
		private IField depthratiovolumeratiocurvecountfield;
		/// <summary>
		/// Editable curve paired with the count above, in the same "Physical" category.
		/// </summary>
		public IEditField DepthRatioVolumeRatioCurveField { get { if(depthratiovolumeratiocurvefield == null) depthratiovolumeratiocurvefield = (IEditField)DomainElementField("DepthRatioVolumeRatioCurve", "Physical"); return depthratiovolumeratiocurvefield; } set { depthratiovolumeratiocurvefield = value; } }
		private IEditField depthratiovolumeratiocurvefield;
		/// <summary>
		/// Cast to IGeometryPointField with a getter only. A field of any other kind under
		/// "HMIGeometry" makes the first get throw.
		/// </summary>
		public IGeometryPointField GeometryField { get { if(geometryfield == null) geometryfield = (IGeometryPointField)DomainElementField("HMIGeometry", "HmiDataSetGeometry"); return geometryfield; } }
		private IGeometryPointField geometryfield;
		public IEditField HMIActiveTopologyIsActiveField { get { if(hmiactivetopologyisactivefield == null) hmiactivetopologyisactivefield = (IEditField)DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology"); return hmiactivetopologyisactivefield; } set { hmiactivetopologyisactivefield = value; } }
		private IEditField hmiactivetopologyisactivefield;
		/// <summary>
		/// Shares the "HmiDataSetGeometry" category with GeometryField but stays a plain IField.
		/// </summary>
		public IField HMIGeometryOpenNumberModifiedField { get { if(hmigeometryopennumbermodifiedfield == null) hmigeometryopennumbermodifiedfield = DomainElementField("HMIGeometryOpenNumberModified", "HmiDataSetGeometry"); return hmigeometryopennumbermodifiedfield; } }
		private IField hmigeometryopennumbermodifiedfield;
		/// <summary>
		/// Count for the hydrograph list that follows, in the "InfiltrationAndInflow" category.
		/// </summary>
		public IField InflowHydrographListCountField { get { if(inflowhydrographlistcountfield == null) inflowhydrographlistcountfield = DomainElementField("InflowHydrographListCount", "InfiltrationAndInflow"); return inflowhydrographlistcountfield; } }
		private IField inflowhydrographlistcountfield;
		public IEditField InflowHydrographListField { get { if(inflowhydrographlistfield == null) inflowhydrographlistfield = (IEditField)DomainElementField("InflowHydrographList", "InfiltrationAndInflow"); return inflowhydrographlistfield; } set { inflowhydrographlistfield = value; } }
		private IEditField inflowhydrographlistfield;
		/// <summary>
		/// Count for InflowListField, in the same category.
		/// </summary>
		public IField InflowListCountField { get { if(inflowlistcountfield == null) inflowlistcountfield = DomainElementField("InflowListCount", "InfiltrationAndInflow"); return inflowlistcountfield; } }
		private IField inflowlistcountfield;
		/// <summary>
		/// Looks up the name "InflowList", the same string that NewCrossElementFieldListManager
		/// matches on field type name.
		/// </summary>
		public IEditField InflowListField { get { if(inflowlistfield == null) inflowlistfield = (IEditField)DomainElementField("InflowList", "InfiltrationAndInflow"); return inflowlistfield; } set { inflowlistfield = value; } }
		private IEditField inflowlistfield;
		/// <summary>
		/// The elevation and level initial settings are distinct fields; this class keeps no link
		/// between their values.
		/// </summary>
		public IEditField InitialSettings_TankInitialElevationField { get { if(initialsettings_tankinitialelevationfield == null) initialsettings_tankinitialelevationfield = (IEditField)DomainElementField("InitialSettings_TankInitialElevation", "InitialSettings"); return initialsettings_tankinitialelevationfield; } set { initialsettings_tankinitialelevationfield = value; } }
		private IEditField initialsettings_tankinitialelevationfield;
		public IEditField InitialSettings_TankInitialLevelField { get { if(initialsettings_tankinitiallevelfield == null) initialsettings_tankinitiallevelfield = (IEditField)DomainElementField("InitialSettings_TankInitialLevel", "InitialSettings"); return initialsettings_tankinitiallevelfield; } set { initialsettings_tankinitiallevelfield = value; } }
		private IEditField initialsettings_tankinitiallevelfield;
		/// <summary>
		/// Non-circular sections use an average area, and circular sections use the diameter field
		/// above. Both sit in "Physical" next to TankSectionField.
		/// </summary>
		public IEditField NonCircularTankSectionType_TankAverageAreaField { get { if(noncirculartanksectiontype_tankaverageareafield == null) noncirculartanksectiontype_tankaverageareafield = (IEditField)DomainElementField("NonCircularTankSectionType_TankAverageArea", "Physical"); return noncirculartanksectiontype_tankaverageareafield; } set { noncirculartanksectiontype_tankaverageareafield = value; } }
		private IEditField noncirculartanksectiontype_tankaverageareafield;
		/// <summary>
		/// Editable, in the "Physical" category.
		/// </summary>
		public IEditField OperatingRangeTypeField { get { if(operatingrangetypefield == null) operatingrangetypefield = (IEditField)DomainElementField("OperatingRangeType", "Physical"); return operatingrangetypefield; } set { operatingrangetypefield = value; } }
		private IEditField operatingrangetypefield;
		/// <summary>
		/// The ground elevation, inactive volume and the tank base, maximum and minimum fields
		/// below all resolve in "Physical" with the same lazy IEditField pattern.
		/// </summary>
		public IEditField Physical_GroundElevationField { get { if(physical_groundelevationfield == null) physical_groundelevationfield = (IEditField)DomainElementField("Physical_GroundElevation", "Physical"); return physical_groundelevationfield; } set { physical_groundelevationfield = value; } }
		private IEditField physical_groundelevationfield;
		public IEditField Physical_InactiveVolumeField { get { if(physical_inactivevolumefield == null) physical_inactivevolumefield = (IEditField)DomainElementField("Physical_InactiveVolume", "Physical"); return physical_inactivevolumefield; } set { physical_inactivevolumefield = value; } }
		private IEditField physical_inactivevolumefield;
		public IEditField Physical_TankBaseElevationField { get { if(physical_tankbaseelevationfield == null) physical_tankbaseelevationfield = (IEditField)DomainElementField("Physical_TankBaseElevation", "Physical"); return physical_tankbaseelevationfield; } set { physical_tankbaseelevationfield = value; } }
		private IEditField physical_tankbaseelevationfield;
		/// <summary>
		/// The maximum elevation and maximum level are separate fields, each with its own cache.
		/// </summary>
		public IEditField Physical_TankMaximumElevationField { get { if(physical_tankmaximumelevationfield == null) physical_tankmaximumelevationfield = (IEditField)DomainElementField("Physical_TankMaximumElevation", "Physical"); return physical_tankmaximumelevationfield; } set { physical_tankmaximumelevationfield = value; } }
		private IEditField physical_tankmaximumelevationfield;
		public IEditField Physical_TankMaximumLevelField { get { if(physical_tankmaximumlevelfield == null) physical_tankmaximumlevelfield = (IEditField)DomainElementField("Physical_TankMaximumLevel", "Physical"); return physical_tankmaximumlevelfield; } set { physical_tankmaximumlevelfield = value; } }
		private IEditField physical_tankmaximumlevelfield;
		/// <summary>
		/// The minimum elevation and minimum level are likewise resolved and cached independently.
		/// </summary>
		public IEditField Physical_TankMinimumElevationField { get { if(physical_tankminimumelevationfield == null) physical_tankminimumelevationfield = (IEditField)DomainElementField("Physical_TankMinimumElevation", "Physical"); return physical_tankminimumelevationfield; } set { physical_tankminimumelevationfield = value; } }
		private IEditField physical_tankminimumelevationfield;
		public IEditField Physical_TankMinimumLevelField { get { if(physical_tankminimumlevelfield == null) physical_tankminimumlevelfield = (IEditField)DomainElementField("Physical_TankMinimumLevel", "Physical"); return physical_tankminimumlevelfield; } set { physical_tankminimumlevelfield = value; } }
		private IEditField physical_tankminimumlevelfield;
		/// <summary>
		/// Ponded area resolves under "Physical" like the other tank geometry values.
		/// </summary>
		public IEditField Physical_WetWellPondedAreaField { get { if(physical_wetwellpondedareafield == null) physical_wetwellpondedareafield = (IEditField)DomainElementField("Physical_WetWellPondedArea", "Physical"); return physical_wetwellpondedareafield; } set { physical_wetwellpondedareafield = value; } }
		private IEditField physical_wetwellpondedareafield;
		/// <summary>
		/// Read-only count paired with PollutographCollectionField below.
		/// </summary>
		public IField PollutographCollectionCountField { get { if(pollutographcollectioncountfield == null) pollutographcollectioncountfield = DomainElementField("PollutographCollectionCount", "WaterQuality"); return pollutographcollectioncountfield; } }
		private IField pollutographcollectioncountfield;
		public IEditField PollutographCollectionField { get { if(pollutographcollectionfield == null) pollutographcollectionfield = (IEditField)DomainElementField("PollutographCollection", "WaterQuality"); return pollutographcollectionfield; } set { pollutographcollectionfield = value; } }
		private IEditField pollutographcollectionfield;
		public IEditField RainfallRunoff_EvapFactorField { get { if(rainfallrunoff_evapfactorfield == null) rainfallrunoff_evapfactorfield = (IEditField)DomainElementField("RainfallRunoff_EvapFactor", "RainfallRunoff"); return rainfallrunoff_evapfactorfield; } set { rainfallrunoff_evapfactorfield = value; } }
		private IEditField rainfallrunoff_evapfactorfield;
		/// <summary>
		/// The section field sits beside the circular, non-circular and variable-area section
		/// values, all resolved in "Physical".
		/// </summary>
		public IEditField TankSectionField { get { if(tanksectionfield == null) tanksectionfield = (IEditField)DomainElementField("TankSection", "Physical"); return tanksectionfield; } set { tanksectionfield = value; } }
		private IEditField tanksectionfield;
		/// <summary>
		/// Read-only count paired with TreatmentCollectionField below.
		/// </summary>
		public IField TreatmentCollectionCountField { get { if(treatmentcollectioncountfield == null) treatmentcollectioncountfield = DomainElementField("TreatmentCollectionCount", "WaterQuality"); return treatmentcollectioncountfield; } }
		private IField treatmentcollectioncountfield;
		public IEditField TreatmentCollectionField { get { if(treatmentcollectionfield == null) treatmentcollectionfield = (IEditField)DomainElementField("TreatmentCollection", "WaterQuality"); return treatmentcollectionfield; } set { treatmentcollectionfield = value; } }
		private IEditField treatmentcollectionfield;
		/// <summary>
		/// Total active volume for variable-area sections, cached like the other section-type
		/// fields.
		/// </summary>
		public IEditField VariableAreaTankSectionType_TotalActiveVolumeField { get { if(variableareatanksectiontype_totalactivevolumefield == null) variableareatanksectiontype_totalactivevolumefield = (IEditField)DomainElementField("VariableAreaTankSectionType_TotalActiveVolume", "Physical"); return variableareatanksectiontype_totalactivevolumefield; } set { variableareatanksectiontype_totalactivevolumefield = value; } }
		private IEditField variableareatanksectiontype_totalactivevolumefield;
		/// <summary>
		/// Editable, in "WaterQuality" together with the pollutograph and treatment collections.
		/// </summary>
		public IEditField WaterQuality_ApplyTreatmentField { get { if(waterquality_applytreatmentfield == null) waterquality_applytreatmentfield = (IEditField)DomainElementField("WaterQuality_ApplyTreatment", "WaterQuality"); return waterquality_applytreatmentfield; } set { waterquality_applytreatmentfield = value; } }
		private IEditField waterquality_applytreatmentfield;
		#endregion ReadWrite Fields

		#region ReadOnly Fields
		/// <summary>
		/// Exposed as IField with a getter only. Its dictionary accessor is the sole entry in the
		/// read-only dictionary region.
		/// </summary>
		public IField TankDepthAreaCurveCountField { get { if(tankdepthareacurvecountfield == null) tankdepthareacurvecountfield = DomainElementField("TankDepthAreaCurveCount", "Physical"); return tankdepthareacurvecountfield; } }
		private IField tankdepthareacurvecountfield;
		#endregion ReadOnly Fields

		#region Edit Fields
		/// <summary>
		/// Placed under "Edit Fields" rather than "ReadWrite Fields", yet it follows the same lazy,
		/// settable pattern and has no dictionary accessor.
		/// </summary>
		public IEditField TankDepthAreaCurveField { get { if(tankdepthareacurvefield == null) tankdepthareacurvefield = (IEditField)DomainElementField("TankDepthAreaCurve", "Physical"); return tankdepthareacurvefield; } set { tankdepthareacurvefield = value; } }
		private IEditField tankdepthareacurvefield;
		#endregion Edit Fields
		#endregion Field Property Accessors

		#region Implementation
		
		/// <summary>
		/// Base-class hook that creates the element object for a given aid. It passes this manager
		/// and the shared data broker, so the element reads through the same broker as the manager.
		/// </summary>
		protected override IModelingElement NewModelingElement(int aid) { return new WetWellElement(aid, this, DomainElementManagerDataBroker); }
		/// <summary>
		/// Chooses a list manager by exact, case-sensitive match on fieldType.Name. For example,
		/// "SanitaryLoads" yields a SanitaryLoadsCrossElementFieldListManager, while
		/// "TreatmentCollection" falls through to the base implementation.
		/// </summary>
		protected override ICrossElementFieldListManager NewCrossElementFieldListManager(IFieldType fieldType, ICrossElementFieldListManagerDataBroker broker)
		{
			switch(fieldType.Name)
			{
				case "InflowList":
					// The key field type comes from the "ElementID" modeling field looked up with
					// ModelingElementType.All and 0. It is cast to IDomainField, and that cast
					// throws if the returned field is of another kind.
					return new InflowListCrossElementFieldListManager(DomainDataSet, fieldType, ((IDomainField)DomainDataSet.FieldManager.ModelingElementField("ElementID", ModelingElementType.All, 0)).FieldType, broker, ElementTypeID);
				case "SanitaryLoads":
					// Built from the same "ElementID" key field type and ElementTypeID as the
					// InflowList case; only the manager class differs.
					return new SanitaryLoadsCrossElementFieldListManager(DomainDataSet, fieldType, ((IDomainField)DomainDataSet.FieldManager.ModelingElementField("ElementID", ModelingElementType.All, 0)).FieldType, broker, ElementTypeID);
				default:
					// Any name other than the two cases above gets whatever manager the base class
					// creates.
					return base.NewCrossElementFieldListManager(fieldType, broker);
			}
		}

		/// <summary>
		/// Called by the constructor but empty, so all field setup happens lazily in the property
		/// getters.
		/// </summary>
		private void AssignFields() {}
		#endregion Implementation
	}
}
