/*
 * Extends the water model's pump definition manager so that a dynamic model's pump definitions
 * become IdahoPumpDefinitionElement objects of this namespace, and exposes the pump definition
 * fields by name. Every field property goes through Field, which looks the field up via
 * SupportElementField on first use and keeps it in a per-manager table, so repeated reads cost one
 * table lookup. The plural methods read a whole field at once as an IDictionary from the field's
 * GetValues, the form the element input classes of this namespace take in Initialize.
 */
using System.Collections;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	/// <summary>
	/// The pump definitions of a dynamic model: the water model's pump definition manager, whose
	/// elements are this part's IdahoPumpDefinitionElement, with the fields that the element, its
	/// type objects and the engine input read. Each field is looked up by name on first use and kept.
	/// </summary>
	public class IdahoPumpDefinitionElementManager : Syrofen.Domain.ModelingObjects.Water.IdahoPumpDefinitionElementManager
	{
		/// <summary>
		/// Cache of looked-up fields keyed by field name; it lives as long as this manager and is
		/// never cleared, so a field found once is reused for every later call.
		/// </summary>
		private readonly Hashtable fields = new Hashtable();

		public IdahoPumpDefinitionElementManager(IDomainDataSet domainDataSet, ISupportElementManagerDataBroker supportElementManagerDataBroker)
			: base(domainDataSet, supportElementManagerDataBroker)
		{
		}

		/// <summary>
		/// Replaces the base element, so each pump definition is the dynamic variant, built with
		/// this manager and the broker from SupportElementManagerDataBroker.
		/// </summary>
		protected override IModelingElement NewModelingElement(int aid)
		{
			return new IdahoPumpDefinitionElement(aid, this, SupportElementManagerDataBroker);
		}

		/// <summary>
		/// Each property names one field of the pump definition type; the string must match that
		/// field's name exactly, because Field passes it on unchanged.
		/// </summary>
		public IEditField DesignDischargeField { get { return Field("DesignDischarge"); } }
		public IEditField DesignHeadField { get { return Field("DesignHead"); } }
		public IEditField MaxOperatingDischargeField { get { return Field("MaxOperatingDischarge"); } }
		public IEditField MaxOperatingHeadField { get { return Field("MaxOperatingHead"); } }
		public IEditField ShutoffHeadField { get { return Field("ShutoffHead"); } }
		public IEditField PumpEfficiencyTypeField { get { return Field("PumpEfficiencyType"); } }
		public IEditField IdahoPumpDefinition_FullSpeedField { get { return Field("IdahoPumpDefinition_FullSpeed"); } }
		public IEditField IdahoPumpDefinition_HasUserDefinedBestEfficiencyMaxFlowField { get { return Field("IdahoPumpDefinition_HasUserDefinedBestEfficiencyMaxFlow"); } }
		public IEditField IdahoPumpDefinition_IsVariableSpeedDriveField { get { return Field("IdahoPumpDefinition_IsVariableSpeedDrive"); } }
		public IEditField IdahoPumpDefinition_MotorEfficiencyField { get { return Field("IdahoPumpDefinition_MotorEfficiency"); } }
		public IEditField IdahoPumpDefinition_PumpAndMotorInertiaField { get { return Field("IdahoPumpDefinition_PumpAndMotorInertia"); } }
		public IEditField IdahoPumpDefinition_ReverseSpinAllowedField { get { return Field("IdahoPumpDefinition_ReverseSpinAllowed"); } }
		public IEditField IdahoPumpDefinition_SpecificSpeedField { get { return Field("IdahoPumpDefinition_SpecificSpeed"); } }
		public IEditField IdahoPumpDefinition_UserDefinedBestEfficiencyMaxFlowField { get { return Field("IdahoPumpDefinition_UserDefinedBestEfficiencyMaxFlow"); } }
		/// <summary>
		/// The curve fields have no matching dictionary method below; only the three curve count
		/// fields are read in bulk.
		/// </summary>
		public IEditField PumpCurveField { get { return Field("PumpCurve"); } }
		public IEditField DischargeEfficiencyCurveField { get { return Field("DischargeEfficiencyCurve"); } }
		public IEditField PumpFlowDepthCurveField { get { return Field("PumpFlowDepthCurve"); } }
		public IEditField PumpFlowDepthCurveCountField { get { return Field("PumpFlowDepthCurveCount"); } }
		public IEditField PumpFlowVolumeCurveField { get { return Field("PumpFlowVolumeCurve"); } }
		public IEditField PumpFlowVolumeCurveCountField { get { return Field("PumpFlowVolumeCurveCount"); } }
		public IEditField SpeedEfficiencyCurveField { get { return Field("SpeedEfficiencyCurve"); } }
		public IEditField SpeedEfficiencyCurveCountField { get { return Field("SpeedEfficiencyCurveCount"); } }

		/// <summary>
		/// Each call returns whatever the field's GetValues gives at that moment; nothing is cached
		/// at this level, so two calls can reflect different stored values.
		/// </summary>
		public IDictionary DesignDischarges() { return DesignDischargeField.GetValues(); }
		public IDictionary DesignHeads() { return DesignHeadField.GetValues(); }
		public IDictionary MaxOperatingDischarges() { return MaxOperatingDischargeField.GetValues(); }
		public IDictionary MaxOperatingHeads() { return MaxOperatingHeadField.GetValues(); }
		public IDictionary ShutoffHeads() { return ShutoffHeadField.GetValues(); }
		public IDictionary PumpEfficiencyTypes() { return PumpEfficiencyTypeField.GetValues(); }
		public IDictionary IdahoPumpDefinition_FullSpeeds() { return IdahoPumpDefinition_FullSpeedField.GetValues(); }
		public IDictionary IdahoPumpDefinition_HasUserDefinedBestEfficiencyMaxFlows() { return IdahoPumpDefinition_HasUserDefinedBestEfficiencyMaxFlowField.GetValues(); }
		public IDictionary IdahoPumpDefinition_IsVariableSpeedDrives() { return IdahoPumpDefinition_IsVariableSpeedDriveField.GetValues(); }
		public IDictionary IdahoPumpDefinition_MotorEfficiencys() { return IdahoPumpDefinition_MotorEfficiencyField.GetValues(); }
		public IDictionary IdahoPumpDefinition_PumpAndMotorInertias() { return IdahoPumpDefinition_PumpAndMotorInertiaField.GetValues(); }
		public IDictionary IdahoPumpDefinition_ReverseSpinAlloweds() { return IdahoPumpDefinition_ReverseSpinAllowedField.GetValues(); }
		public IDictionary IdahoPumpDefinition_SpecificSpeeds() { return IdahoPumpDefinition_SpecificSpeedField.GetValues(); }
		public IDictionary IdahoPumpDefinition_UserDefinedBestEfficiencyMaxFlows() { return IdahoPumpDefinition_UserDefinedBestEfficiencyMaxFlowField.GetValues(); }
		public IDictionary PumpFlowDepthCurveCounts() { return PumpFlowDepthCurveCountField.GetValues(); }
		public IDictionary PumpFlowVolumeCurveCounts() { return PumpFlowVolumeCurveCountField.GetValues(); }
		public IDictionary SpeedEfficiencyCurveCounts() { return SpeedEfficiencyCurveCountField.GetValues(); }

		/// <summary>
		/// On a miss, the field comes from SupportElementField and is stored even when it is null.
		/// A null entry reads as a miss next time, so the lookup is repeated. A field that is not
		/// an IEditField makes the cast throw InvalidCastException.
		/// </summary>
		private IEditField Field(string name)
		{
			IEditField field = (IEditField)fields[name];
			if (field == null)
			{
				field = (IEditField)SupportElementField(name);
				fields[name] = field;
			}
			return field;
		}
	}
}
