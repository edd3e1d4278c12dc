/*
 * Supplies per-element-type lists of EPS result fields for the results form. GetEPSResultFields
 * looks up the element manager for the type ID and switches on it. Ten case labels map storm sewer
 * types to a fixed list built by a private helper, and every other ID falls back to the base
 * class. Each helper creates a new FieldCollection and adds fields through the manager's
 * ResultField, with every call naming IxsalioProductEngine as the second argument. The order of
 * the Add calls is the order of the fields in the collection.
 */
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Application.Components;

namespace Syrofen.StormSewerProduct.Application.Components
{
	public class StormSewerEPSResultsFormModel : EPSResultsFormModel
    {
		public StormSewerEPSResultsFormModel(IApplicationModel applicationModel, int elementId, int elementTypeId) : base(applicationModel, elementId, elementTypeId)
		{
		}
	
		/// <summary>
		/// Each storm sewer branch returns a newly built collection on every call, so a caller can
		/// modify it without affecting later calls.
		/// </summary>
		protected override FieldCollection GetEPSResultFields(int elementTypeID)
		{
			// The manager is fetched before the switch, so it is looked up even for IDs that end
			// in the default branch. That branch ignores it and passes the raw ID to the base
			// class.
			IDomainElementManager manager = this.DomainDataSet.DomainElementManager(elementTypeID);
			// The int is cast straight to DomainElementType. Any value without a matching case,
			// including one that names no enum member, reaches default.
			switch ((DomainElementType)elementTypeID)
			{
				case DomainElementType.ConduitElementManager:
					return GetConduitEPSResultFields(manager);
				case DomainElementType.PressurePipeElementManager:
					return GetPressurePipeEPSResultFields(manager);
				case DomainElementType.ManholeElementManager:
					return GetManholeEPSResultFields(manager);
				case DomainElementType.JunctionChamberElementManager:
					return GetJunctionChamberEPSResultFields(manager);
				case DomainElementType.WetWellElementManager:
					return GetWetWellEPSResultFields(manager);
				case DomainElementType.OutfallElementManager:
					return GetOutfallEPSResultFields(manager);
				case DomainElementType.PressureJunctionElementManager:
					return GetPressureJunctionEPSResultFields(manager);
				case DomainElementType.PumpElementManager:
					return GetPumpEPSResultFields(manager);
				case DomainElementType.VariableSpeedPumpBatteryElementManager:
					return GetVSPBEPSResultFields(manager);
				// VSPBPressurePipe shares the battery list, so both IDs get the same ten pump and
				// battery fields.
				case DomainElementType.VSPBPressurePipe:
					return GetVSPBEPSResultFields(manager);
				default:
					return base.GetEPSResultFields(elementTypeID);
			}
		}

		/// <summary>
		/// Builds ten fields: the flow field first, then In, Middle and Out values for hydraulic
		/// grade, velocity and energy grade. For each field, the third argument equals the part of
		/// the field name before the underscore.
		/// </summary>
		private FieldCollection GetConduitEPSResultFields(IDomainElementManager domainElementManager)
		{
			FieldCollection collection = new FieldCollection();
			collection.Add(domainElementManager.ResultField("BasicFlowResults_Flow", "IxsalioProductEngine", "BasicFlowResults"));
			collection.Add(domainElementManager.ResultField("BoundingHydraulicGradeResults_HydraulicGradeLineIn", "IxsalioProductEngine", "BoundingHydraulicGradeResults"));
			collection.Add(domainElementManager.ResultField("MiddleHydraulicGradeResults_HydraulicGradeMiddle", "IxsalioProductEngine", "MiddleHydraulicGradeResults"));
			collection.Add(domainElementManager.ResultField("BoundingHydraulicGradeResults_HydraulicGradeLineOut", "IxsalioProductEngine", "BoundingHydraulicGradeResults"));
			collection.Add(domainElementManager.ResultField("BoundingVelocityResults_VelocityIn", "IxsalioProductEngine", "BoundingVelocityResults"));
			collection.Add(domainElementManager.ResultField("MiddleVelocityResults_VelocityMiddle", "IxsalioProductEngine", "MiddleVelocityResults"));
			collection.Add(domainElementManager.ResultField("BoundingVelocityResults_VelocityOut", "IxsalioProductEngine", "BoundingVelocityResults"));
			collection.Add(domainElementManager.ResultField("BoundingEnergyGradeLineResults_EnergyGradeLineIn", "IxsalioProductEngine", "BoundingEnergyGradeLineResults"));
			collection.Add(domainElementManager.ResultField("MiddleEnergyGradeResults_EnergyGradeLineMiddle", "IxsalioProductEngine", "MiddleEnergyGradeResults"));
			collection.Add(domainElementManager.ResultField("BoundingEnergyGradeLineResults_EnergyGradeLineOut", "IxsalioProductEngine", "BoundingEnergyGradeLineResults"));
			return collection;
		}

		private FieldCollection GetPressurePipeEPSResultFields(IDomainElementManager domainElementManager)
		{
			FieldCollection collection = new FieldCollection();
			// Builds seven fields. The control status field breaks the naming pattern: its name
			// has no prefix and its third argument is IdahoPipeResults.
			collection.Add(domainElementManager.ResultField("PipeResultControlStatus", "IxsalioProductEngine", "IdahoPipeResults"));
			collection.Add(domainElementManager.ResultField("BasicFlowResults_Flow", "IxsalioProductEngine", "BasicFlowResults"));
			collection.Add(domainElementManager.ResultField("BasicVelocityResults_Velocity", "IxsalioProductEngine", "BasicVelocityResults"));
			collection.Add(domainElementManager.ResultField("BasicHeadlossResults_Headloss", "IxsalioProductEngine", "BasicHeadlossResults"));
			collection.Add(domainElementManager.ResultField("IdahoPipeResults_PipeHeadlossGradient", "IxsalioProductEngine", "IdahoPipeResults"));
			collection.Add(domainElementManager.ResultField("IdahoPipeResults_PipeFrictionHeadloss", "IxsalioProductEngine", "IdahoPipeResults"));
			collection.Add(domainElementManager.ResultField("IdahoPipeResults_PipeMinorHeadloss", "IxsalioProductEngine", "IdahoPipeResults"));
			return collection;
		}

		private FieldCollection GetManholeEPSResultFields(IDomainElementManager domainElementManager)
		{
			FieldCollection collection = new FieldCollection();
			// Builds seven fields: total and diverted outflow, In and Out hydraulic grade,
			// headloss, and In and Out energy grade.
			collection.Add(domainElementManager.ResultField("FlowOutResults_TotalFlowOut", "IxsalioProductEngine", "FlowOutResults"));
			collection.Add(domainElementManager.ResultField("GVFDivertedFlowResultsOut_DivertedFlowOut", "IxsalioProductEngine", "GVFDivertedFlowResultsOut"));
			collection.Add(domainElementManager.ResultField("BoundingHydraulicGradeResults_HydraulicGradeLineIn", "IxsalioProductEngine", "BoundingHydraulicGradeResults"));
			collection.Add(domainElementManager.ResultField("BoundingHydraulicGradeResults_HydraulicGradeLineOut", "IxsalioProductEngine", "BoundingHydraulicGradeResults"));
			collection.Add(domainElementManager.ResultField("BasicHeadlossResults_Headloss", "IxsalioProductEngine", "BasicHeadlossResults"));
			collection.Add(domainElementManager.ResultField("BoundingEnergyGradeLineResults_EnergyGradeLineIn", "IxsalioProductEngine", "BoundingEnergyGradeLineResults"));
			collection.Add(domainElementManager.ResultField("BoundingEnergyGradeLineResults_EnergyGradeLineOut", "IxsalioProductEngine", "BoundingEnergyGradeLineResults"));
			return collection;
		}

		private FieldCollection GetJunctionChamberEPSResultFields(IDomainElementManager domainElementManager)
		{
			FieldCollection collection = new FieldCollection();
			// Same as the manhole list without the GVFDivertedFlowResultsOut field, giving six
			// fields.
			collection.Add(domainElementManager.ResultField("FlowOutResults_TotalFlowOut", "IxsalioProductEngine", "FlowOutResults"));
			collection.Add(domainElementManager.ResultField("BoundingHydraulicGradeResults_HydraulicGradeLineIn", "IxsalioProductEngine", "BoundingHydraulicGradeResults"));
			collection.Add(domainElementManager.ResultField("BoundingHydraulicGradeResults_HydraulicGradeLineOut", "IxsalioProductEngine", "BoundingHydraulicGradeResults"));
			collection.Add(domainElementManager.ResultField("BasicHeadlossResults_Headloss", "IxsalioProductEngine", "BasicHeadlossResults"));
			collection.Add(domainElementManager.ResultField("BoundingEnergyGradeLineResults_EnergyGradeLineIn", "IxsalioProductEngine", "BoundingEnergyGradeLineResults"));
			collection.Add(domainElementManager.ResultField("BoundingEnergyGradeLineResults_EnergyGradeLineOut", "IxsalioProductEngine", "BoundingEnergyGradeLineResults"));
			return collection;
		}

		private FieldCollection GetWetWellEPSResultFields(IDomainElementManager domainElementManager)
		{
			FieldCollection collection = new FieldCollection();
			// Builds four fields. Wet wells use a single BasicHydraulicGradeResults value instead
			// of In and Out grades, and they add percent full and the pressure system load.
			collection.Add(domainElementManager.ResultField("FlowOutResults_TotalFlowOut", "IxsalioProductEngine", "FlowOutResults"));
			collection.Add(domainElementManager.ResultField("BasicHydraulicGradeResults_HydraulicGrade", "IxsalioProductEngine", "BasicHydraulicGradeResults"));
			collection.Add(domainElementManager.ResultField("WetWellResults_CalculatedPercentFull", "IxsalioProductEngine", "WetWellResults"));
			collection.Add(domainElementManager.ResultField("PressureSystemLoadableNodeResults_CalculatedLoad", "IxsalioProductEngine", "PressureSystemLoadableNodeResults"));
			return collection;
		}

		private FieldCollection GetOutfallEPSResultFields(IDomainElementManager domainElementManager)
		{
			FieldCollection collection = new FieldCollection();
			// Builds only two fields: total outflow and hydraulic grade.
			collection.Add(domainElementManager.ResultField("FlowOutResults_TotalFlowOut", "IxsalioProductEngine", "FlowOutResults"));
			collection.Add(domainElementManager.ResultField("BasicHydraulicGradeResults_HydraulicGrade", "IxsalioProductEngine", "BasicHydraulicGradeResults"));
			return collection;
		}

		private FieldCollection GetPressureJunctionEPSResultFields(IDomainElementManager domainElementManager)
		{
			FieldCollection collection = new FieldCollection();
			// Builds four fields from the pressure system node and junction results: load,
			// hydraulic grade, pressure and pressure head.
			collection.Add(domainElementManager.ResultField("PressureSystemLoadableNodeResults_CalculatedLoad", "IxsalioProductEngine", "PressureSystemLoadableNodeResults"));
			collection.Add(domainElementManager.ResultField("PressureSystemNodeResults_CalculatedHydraulicGrade", "IxsalioProductEngine", "PressureSystemNodeResults"));
			collection.Add(domainElementManager.ResultField("PressureJunctionResults_Pressure", "IxsalioProductEngine", "PressureJunctionResults"));
			collection.Add(domainElementManager.ResultField("PressureJunctionResults_PressureHead", "IxsalioProductEngine", "PressureJunctionResults"));
			return collection;
		}

		private FieldCollection GetPumpEPSResultFields(IDomainElementManager domainElementManager)
		{
			// The capacity of 8 matches the eight Add calls below. As with the pressure pipe, the
			// control status field has no prefix and is paired with IdahoPumpResults.
			FieldCollection collection = new FieldCollection(8);
			collection.Add(domainElementManager.ResultField("PumpResultControlStatus", "IxsalioProductEngine", "IdahoPumpResults"));
			collection.Add(domainElementManager.ResultField("PumpResults_UpstreamHead", "IxsalioProductEngine", "PumpResults"));
			collection.Add(domainElementManager.ResultField("PumpResults_DownstreamHead", "IxsalioProductEngine", "PumpResults"));
			collection.Add(domainElementManager.ResultField("IdahoPumpResults_IntakePressure", "IxsalioProductEngine", "IdahoPumpResults"));
			collection.Add(domainElementManager.ResultField("IdahoPumpResults_DischargePressure", "IxsalioProductEngine", "IdahoPumpResults"));
			collection.Add(domainElementManager.ResultField("PumpResults_PumpDischarge", "IxsalioProductEngine", "PumpResults"));
			collection.Add(domainElementManager.ResultField("PumpResults_PumpHead", "IxsalioProductEngine", "PumpResults"));
			collection.Add(domainElementManager.ResultField("IdahoPumpResults_ResultRelativeSpeed", "IxsalioProductEngine", "IdahoPumpResults"));
			return collection;
		}

		private FieldCollection GetVSPBEPSResultFields(IDomainElementManager domainElementManager)
		{
			// Starts from the eight pump fields and appends the two battery fields, so a battery
			// or VSPBPressurePipe ID yields ten fields with the pump fields first. The pump helper
			// returns a fresh collection, so these appends do not alter the list returned for
			// plain pumps.
			FieldCollection collection = GetPumpEPSResultFields(domainElementManager);
			collection.Add(domainElementManager.ResultField("IdahoBatteryResults_LeadPumpFlow", "IxsalioProductEngine", "IdahoBatteryResults"));
			collection.Add(domainElementManager.ResultField("IdahoBatteryResults_NumberOfRunningLagPumps", "IxsalioProductEngine", "IdahoBatteryResults"));
			return collection;
		}

		private FieldCollection AirValveResultFields(IDomainElementManager domainElementManager)
		{
			FieldCollection collection = new FieldCollection();
			collection.Add(domainElementManager.ResultField("BasicHydraulicGradeResults_HydraulicGrade", "IxsalioProductEngine", "BasicHydraulicGradeResults"));
			collection.Add(domainElementManager.ResultField("PressureJunctionResults_Pressure", "IxsalioProductEngine", "PressureJunctionResults"));
			collection.Add(domainElementManager.ResultField("PressureJunctionResults_PressureHead", "IxsalioProductEngine", "PressureJunctionResults"));
			return collection;
		}
	}
}
