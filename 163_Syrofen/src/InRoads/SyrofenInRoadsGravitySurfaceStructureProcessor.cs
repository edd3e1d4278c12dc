/*
 * Two field-map processors for the InRoads import: one for gravity surface structures, and a
 * subclass of it for headwalls. Each overrides the element type that the base processor uses for
 * its label, notes and active-topology fields. Each also extends InitializeFields to register
 * alternative fields bound to the alternatives of the active scenario. The headwall processor
 * registers the surface-structure fields first, then adds its own and keeps two of them in fields
 * for direct use. The base constructor calls InitializeFields, so all of this runs while the
 * object is still being built.
 */
using Syrofen.Drawing.Domain;
using Syrofen.Domain;
using Syrofen.StormSewer.Support.InRoads;
using Syrofen.Support.Units;
using Syrofen.Support.Support;

namespace Syrofen.InRoads {
	public class SyrofenInRoadsGravitySurfaceStructureProcessor : SyrofenInRoadsGravityNodeProcessor {
        public SyrofenInRoadsGravitySurfaceStructureProcessor(Syrofen.Domain.IDomainDataSet dataSet, Syrofen.StormSewer.Support.InRoads.InRoadsUnits units)
            : base(dataSet, units)
        {
        }

		protected override int DomainElementRefType() {
			return (int)DomainElementType.GravitySurfaceStructureElementManager;
		}
		protected override void InitializeFields(bool useUdx) {
			base.InitializeFields(useUdx);

			// The physical alternative id comes from the scenario that is active at construction,
			// so a later change of scenario does not rebind these fields.
			int physId = this.GetAlternativeId(AlternativeType.PhysicalAlternative);

			// The rim fields come from the StormDesignPublicInfrastructure element type rather
			// than this processor's own type, so the headwall subclass inherits them unchanged.
			AddAlternativeField("Physical_RimElevation", AlternativeType.PhysicalAlternative,
				DomainElementType.StormDesignPublicInfrastructure, physId,
				Units.LengthUnit);

			AddAlternativeField("Physical_SetRimToGroundElevation",
				AlternativeType.PhysicalAlternative, DomainElementType.StormDesignPublicInfrastructure,
				physId);


			// This is set before the headwall subclass adds its fields, so Initialized is already
			// true while HeadwallProcessor.InitializeFields is still running.
			Initialized = true;
		}
	}

	public class SyrofenHeadwallProcessor : SyrofenInRoadsGravitySurfaceStructureProcessor {
		// InRoadsImporter.HeadwallProcessor builds this one
		// with the data set and the project's units.
		public SyrofenHeadwallProcessor(IDomainDataSet dataSet, InRoadsUnits units)
			: base(dataSet, units)
		{
		}

		public IField InvertHeadwallField {
			get {
				return m_invertHeadwallField;
			}
			set {
				m_invertHeadwallField = value;
			}
		}
		public IField ReferencedCulvertField {
			get {
				return m_referencedCulvertField;
			}
			set {
				m_referencedCulvertField = value;
			}
		}

		protected override int DomainElementRefType() {
			return (int)DomainElementType.Headwall;
		}
		protected override void InitializeFields(bool useUdx) {
			base.InitializeFields(useUdx);

			int designId = this.GetAlternativeId(AlternativeType.DesignAlternative);
			int physId = this.GetAlternativeId(AlternativeType.PhysicalAlternative);
			int topologyId = this.GetAlternativeId(AlternativeType.HMIDataSetTopologyAlternative);

			AddAlternativeField("Design_DesignStructureElevation", AlternativeType.DesignAlternative,
				DomainElementType.Headwall, designId);

			AddAlternativeField("Physical_InvertElevation", AlternativeType.PhysicalAlternative,
				DomainElementType.Headwall, physId,
				Units.LengthUnit);
			AddAlternativeField("Physical_GroundElevation", AlternativeType.PhysicalAlternative,
				DomainElementType.Headwall, physId,
				Units.LengthUnit);
			// The length-type channel fields get the project length unit, while the two side
			// slopes, ManningsN, Material and the culvert reference are registered with no unit.
			AddAlternativeField("TrapizoidalCxType_CxChannelDepth",
				AlternativeType.PhysicalAlternative, DomainElementType.Headwall, physId,
				Units.LengthUnit);
			AddAlternativeField("TrapizoidalCxType_CxRightSideSlope",
				AlternativeType.PhysicalAlternative, DomainElementType.Headwall, physId);
			AddAlternativeField("TrapizoidalCxType_CxLeftSideSlope",
				AlternativeType.PhysicalAlternative, DomainElementType.Headwall, physId);
			AddAlternativeField("TrapizoidalCxType_CxBottomWidth",
				AlternativeType.PhysicalAlternative, DomainElementType.Headwall, physId,
				Units.LengthUnit);
			// This drops any entry already registered under this label before the Headwall-typed
			// field is added; a missing label is simply ignored by the dictionary.
			RemoveField("Physical_ManningsN");
			AddAlternativeField("Physical_ManningsN", AlternativeType.PhysicalAlternative,
				DomainElementType.Headwall, physId);

			AddAlternativeField("Physical_Material", AlternativeType.PhysicalAlternative,
				DomainElementType.Headwall, physId);

			AddAlternativeField("HMIDataSetTopology_ReferencedCulvert",
				AlternativeType.HMIDataSetTopologyAlternative, DomainElementType.Headwall,
				topologyId);

			// This reads the entry added a few lines above, so it must stay after the
			// Physical_InvertElevation registration, and it carries the length unit set there.
			m_invertHeadwallField = ElementFieldMap["Physical_InvertElevation"];
			// This field is fetched as a domain-element field from the field manager, not taken
			// from the alternative field registered under the same label just above.
			m_referencedCulvertField = DomainDataSet.FieldManager.DomainElementField
				("HMIDataSetTopology_ReferencedCulvert", 2, (int)DomainElementType.Headwall);
		}
		public IField m_invertHeadwallField;
		public IField m_referencedCulvertField;

	}
}
