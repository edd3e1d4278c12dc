/*
 * Draws the pressure-volume curve of one hydropneumatic tank. ExecuteImpl marks feature use and
 * finds the active scenario's physical alternative. It reads five of the tank's values from that
 * alternative through a local lambda and hands them to the numerical engine's curve generator. If
 * the calculation throws, its message is shown as a warning and the action returns false.
 * Otherwise the generator's volume and pressure arrays go into a HydropneumaticTankCurveForm
 * titled with the tank's label, and the action returns true.
 */
using System;
using Syrofen.Calculations.Pressure.Domain;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Water.Forms.Forms.Components.Curves;

namespace Syrofen.Water.Forms.Support.Actions.Graphing
{
	/// <summary>
	/// Shows a hydropneumatic tank's pressure against its liquid volume (the core's
	/// PressureHeadVolumeCurve command): the water engine's gas-law curve of the tank's size, base
	/// elevation, initial hydraulic grade and liquid volume and the atmospheric pressure head, in the
	/// active scenario's physical alternative. Tank data the gas law cannot take is reported as the
	/// engine words it.
	/// </summary>
	public class OpenHydropneumaticTankCurveAction : FeatureTrackingActionBase<bool, IQueryApplicationState>
	{
		/// <summary>
		/// The tank id is kept for ExecuteImpl, which reads every field value and the label by it.
		/// </summary>
		public OpenHydropneumaticTankCurveAction(IQueryApplicationState queryApplicationState, int tankID)
			: base("OpenHydropneumaticTankCurveAction", queryApplicationState)
		{
			TankID = tankID;
		}

		private int TankID { get; set; }

		protected override Guid FeatureTrackingMark
		{
			get { return FeatureTrackingGUIDs.HydroTankPressureVolumeGraph; }
		}

		protected override bool ExecuteImpl(IQueryApplicationState queryApplicationState)
		{
			IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
			IDomainDataSet dataSet = queryApplicationState.QueryCurrentProject<IDomainProject>().DomainDataSet;
			applicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingMark);

			// Fields are read in the active scenario's physical alternative, so the curve follows
			// the physical data that scenario currently uses.
			IScenario scenario = (IScenario)dataSet.ScenarioManager.Element(dataSet.ScenarioManager.ActiveScenarioID);
			int physicalAlternativeID = scenario.AlternativeID((int)AlternativeType.PhysicalAlternative);
			// Each call sets the field's working unit before reading, so the engine gets volumes
			// in cubic feet and lengths in feet whatever unit the field held before.
			Func<string, UnitConversionManager.UnitIndex, double> physical = (fieldName, unit) =>
			{
				IUnitizedField field = (IUnitizedField)dataSet.FieldManager.AlternativeField(fieldName, (int)AlternativeType.PhysicalAlternative,
					(int)DomainElementType.HydropneumaticTankElementManager, physicalAlternativeID);
				field.WorkingUnitIndex = unit;
				return field.GetDoubleValue(TankID);
			};

			// The cast sits outside the try, so only exceptions from the calculation itself become
			// warnings.
			IHydropneumaticTankCurveGenerator generator = (IHydropneumaticTankCurveGenerator)dataSet.NumericalEngine("EpaNetEngine");
			try
			{
				generator.CalculatePressureVersusVolumeCurve(
					physical("Physical_HydroTankVolume", UnitConversionManager.UnitIndex.CubicFeet),
					physical("Physical_HydroTankInitialLiquidVolume", UnitConversionManager.UnitIndex.CubicFeet),
					physical("Physical_NodeElevation", UnitConversionManager.UnitIndex.Feet),
					physical("Physical_HydroTankInitialHydraulicGrade", UnitConversionManager.UnitIndex.Feet),
					physical("GasLawModelType_AtmosphericPressureHead", UnitConversionManager.UnitIndex.Feet));
			}
			catch (Exception e)
			{
				MessageBoxLibrary.ShowWarning(e.Message, applicationModel.Description.Label);
				return false;
			}

			// The generator's value arrays are read only after a successful calculation; the label
			// names the tank in the form.
			string label = dataSet.DomainElementManager((int)DomainElementType.HydropneumaticTankElementManager).Element(TankID).Label;
			FormLibrary.Show(new HydropneumaticTankCurveForm(label, generator.GetVolumeValues(), generator.GetPressureValues()), applicationModel.UserInterface.OwnerWindow);
			return true;
		}
	}
}
