/*
 * Builds the ribbon buttons for select-by-element-type. Each button wraps a
 * SelectByElementTypeCommand that receives ParentFormUIModel, DrawingControlDelegate, the command
 * GetUICommand returns for "PaletteSelect", one DomainElementType and one FeatureTrackingGUIDs
 * value. That inner command is then wrapped in a RibbonUICommand. Its arguments are a resource key
 * given three times, a tooltip key, and a short image name followed by either that name plus "32"
 * or string.Empty. Most methods use fixed values. The pressure junction and pressure pipe methods
 * instead choose the element type when the button is built, from the application's HmiProduct. The
 * "PaletteSelect" lookup runs once per build, not each time the button is pressed.
 */
using Syrofen.Domain;
using Syrofen.Drawing.UI.Integration.Support.Commands.Drawing;
using Syrofen.Framework.Application;
using Syrofen.Framework.UI.Integration;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.UI.Integration.Support.Commands
{
	partial class RibbonUICommandFactoryBase
	{
		#region SelectByElementTypeCommands



		private IRibbonUICommand CreateSBEHeadwallCommand()
		{
			// Headwall passes the plain DomainElementType.Headwall value rather than an
			// ...ElementManager value; both kinds are members of the same enum and go through the
			// same constructor parameter.
			var command = new SelectByElementTypeCommand(ParentFormUIModel, DrawingControlDelegate, GetUICommand("PaletteSelect"), DomainElementType.Headwall, FeatureTrackingGUIDs.EditSelectElHeadwall);
			return new RibbonUICommand(command, "SBEPaletteHeadwall", "SBEPaletteHeadwall", "SBEPaletteHeadwall", "SBEPaletteHeadwallExtTooltip", "headwall", string.Empty);
		}

		private IRibbonUICommand CreateSBEHydrantCommand()
		{
			// The element type, resource key and tracking id are separate arguments. Here
			// IdahoHydrantElementManager pairs with "SBEPaletteHydrant" and EditSelectElHydrant,
			// so changing one of them does not change the other two.
			var command = new SelectByElementTypeCommand(ParentFormUIModel, DrawingControlDelegate, GetUICommand("PaletteSelect"), DomainElementType.IdahoHydrantElementManager, FeatureTrackingGUIDs.EditSelectElHydrant);
			return new RibbonUICommand(command, "SBEPaletteHydrant", "SBEPaletteHydrant", "SBEPaletteHydrant", "SBEPaletteHydrantExtTooltip", "hydrant", string.Empty);
		}

		private IRibbonUICommand CreateSBEHydroTankCommand()
		{
			var command = new SelectByElementTypeCommand(ParentFormUIModel, DrawingControlDelegate, GetUICommand("PaletteSelect"), DomainElementType.HydropneumaticTankElementManager, FeatureTrackingGUIDs.EditSelectElHydroTank);
			// Hydropneumatic tank is one of the seven buttons in this group given a second image
			// name ("hydrotank32"). The others are lateral, manhole, pressure junction, pressure
			// pipe, SCADA element and surge tank.
			return new RibbonUICommand(command, "SBEPaletteHydropneumaticTank", "SBEPaletteHydropneumaticTank", "SBEPaletteHydropneumaticTank", "SBEPaletteHydropneumaticTankExtTooltip", "hydrotank", "hydrotank32");
		}

		private IRibbonUICommand CreateSBEIsolationValveCommand()
		{
			// The isolation valve button targets PressureIsolationValveElementManager and is
			// tracked as EditSelectElIsoValve.
			var command = new SelectByElementTypeCommand(ParentFormUIModel, DrawingControlDelegate, GetUICommand("PaletteSelect"), DomainElementType.PressureIsolationValveElementManager, FeatureTrackingGUIDs.EditSelectElIsoValve);
			return new RibbonUICommand(command, "SBEPaletteIsolationValve", "SBEPaletteIsolationValve", "SBEPaletteIsolationValve", "SBEPaletteIsolationValveExtTooltip", "isolationvalve", string.Empty);
		}

		private IRibbonUICommand CreateSBETransitionCommand()
		{
			// The selection targets DomainElementType.Transition, while the resource key, tooltip
			// key and image name all use the "JunctionChamber" names. Renaming those strings
			// changes only the label and image lookups, not what gets selected.
			var command = new SelectByElementTypeCommand(ParentFormUIModel, DrawingControlDelegate, GetUICommand("PaletteSelect"), DomainElementType.Transition, FeatureTrackingGUIDs.EditSelectElTransition);
			return new RibbonUICommand(command, "SBEPaletteJunctionChamber", "SBEPaletteJunctionChamber", "SBEPaletteJunctionChamber", "SBEPaletteJunctionChamberExtTooltip", "junctionchamber", string.Empty);
		}

		private IRibbonUICommand CreateSBELateralCommand()
		{
			// The lateral button selects LateralLinkElementManager and uses the image names
			// "lateralpipe" and "lateralpipe32".
			var command = new SelectByElementTypeCommand(ParentFormUIModel, DrawingControlDelegate, GetUICommand("PaletteSelect"), DomainElementType.LateralLinkElementManager, FeatureTrackingGUIDs.EditSelectElLateral);
			return new RibbonUICommand(command, "SBEPaletteLateralLink", "SBEPaletteLateralLink", "SBEPaletteLateralLink", "SBEPaletteLateralLinkExtTooltip", "lateralpipe", "lateralpipe32");
		}

		private IRibbonUICommand CreateSBELIDCommand()
		{
			// LID maps to LIDElementManager and is tracked as EditSelectElLIDC.
			var command = new SelectByElementTypeCommand(ParentFormUIModel, DrawingControlDelegate, GetUICommand("PaletteSelect"), DomainElementType.LIDElementManager, FeatureTrackingGUIDs.EditSelectElLIDC);
			return new RibbonUICommand(command, "SBEPaletteLID", "SBEPaletteLID", "SBEPaletteLID", "SBEPaletteLIDExtTooltip", "lid", string.Empty);
		}

		private IRibbonUICommand CreateSBEManholeCommand()
		{
			var command = new SelectByElementTypeCommand(ParentFormUIModel, DrawingControlDelegate, GetUICommand("PaletteSelect"), DomainElementType.ManholeElementManager, FeatureTrackingGUIDs.EditSelectElManhole);
			return new RibbonUICommand(command, "SBEPaletteManhole", "SBEPaletteManhole", "SBEPaletteManhole", "SBEPaletteManholeExtTooltip", "manhole", "manhole32");
		}

		private IRibbonUICommand CreateSBEOrificeBetweenPipesCommand()
		{
			// The element type is OrificeBetweenTwoPipes, while the key and tracking id use the
			// shorter "OrificeBetweenPipes" form.
			var command = new SelectByElementTypeCommand(ParentFormUIModel, DrawingControlDelegate, GetUICommand("PaletteSelect"), DomainElementType.OrificeBetweenTwoPipes, FeatureTrackingGUIDs.EditSelectElOrificeBetweenPipes);
			return new RibbonUICommand(command, "SBEPaletteOrificeBetweenPipes", "SBEPaletteOrificeBetweenPipes", "SBEPaletteOrificeBetweenPipes", "SBEPaletteOrificeBetweenPipesExtTooltip", "orificebetweenpipes", string.Empty);
		}

		private IRibbonUICommand CreateSBEOutfallCommand()
		{
			var command = new SelectByElementTypeCommand(ParentFormUIModel, DrawingControlDelegate, GetUICommand("PaletteSelect"), DomainElementType.OutfallElementManager, FeatureTrackingGUIDs.EditSelectElOutfall);
			return new RibbonUICommand(command, "SBEPaletteOutfall", "SBEPaletteOutfall", "SBEPaletteOutfall", "SBEPaletteOutfallExtTooltip", "outfall", string.Empty);
		}

		private IRibbonUICommand CreateSBEPeriodicHeadFlowCommand()
		{
			var command = new SelectByElementTypeCommand(ParentFormUIModel, DrawingControlDelegate, GetUICommand("PaletteSelect"), DomainElementType.PeriodicHeadFlow, FeatureTrackingGUIDs.EditSelectElPeriodicHeadFlow);
			return new RibbonUICommand(command, "SBEPalettePeriodic", "SBEPalettePeriodic", "SBEPalettePeriodic", "SBAPalettePeriodicExtTooltip", "periodicheadflow", string.Empty);
		}

		private IRibbonUICommand CreateSBEPondCommand()
		{
			// Pond and pond outlet structure are separate buttons with separate element managers,
			// so each selects only its own kind.
			var command = new SelectByElementTypeCommand(ParentFormUIModel, DrawingControlDelegate, GetUICommand("PaletteSelect"), DomainElementType.PondElementManager, FeatureTrackingGUIDs.EditSelectElPond);
			return new RibbonUICommand(command, "SBEPalettePond", "SBEPalettePond", "SBEPalettePond", "SBEPalettePondExtTooltip", "pond", string.Empty);
		}

		private IRibbonUICommand CreateSBEPondOutletStructureCommand()
		{
			var command = new SelectByElementTypeCommand(ParentFormUIModel, DrawingControlDelegate, GetUICommand("PaletteSelect"), DomainElementType.PondOutletStructureElementManager, FeatureTrackingGUIDs.EditSelectElPondOutletStructure);
			// The pond outlet structure button uses the image name "pondoutletlink".
			return new RibbonUICommand(command, "SBEPalettePondOutletStructure", "SBEPalettePondOutletStructure", "SBEPalettePondOutletStructure", "SBEPalettePondOutletStructureExtTooltip", "pondoutletlink", string.Empty);
		}

		private IRibbonUICommand CreateSBEPBVCommand()
		{
			// PBV, PRV, PSV and TCV each bind their own ...ElementManager value, and each button's
			// key spells out the valve name in full.
			var command = new SelectByElementTypeCommand(ParentFormUIModel, DrawingControlDelegate, GetUICommand("PaletteSelect"), DomainElementType.PBVElementManager, FeatureTrackingGUIDs.EditSelectElPBV);
			return new RibbonUICommand(command, "SBEPalettePressureBreakerValve", "SBEPalettePressureBreakerValve", "SBEPalettePressureBreakerValve", "SBEPalettePressureBreakerValveExtTooltip", "pbv", string.Empty);
		}

		private IRibbonUICommand CreateSBEPressureJunctionCommand()
		{
			// The product is read from ParentFormUIModel.ApplicationModel.Description and cast to
			// HmiProductBeta. The element type is chosen from it once, when this button is built,
			// and then fixed into the command.
			var hmiProduct = (HmiProductBeta)ParentFormUIModel.ApplicationModel.Description.HmiProduct;
			DomainElementType elementType;

			var uiCommandName = "SBEPalettePressureJunction";
			// The three values FpWater, FpWastewater and FpWaterOld map to ForebayProperty; every
			// other product value falls to PressureJunctionElementManager. For example,
			// FpWastewater gives ForebayProperty.
			switch (hmiProduct)
			{
				case HmiProductBeta.FpWater:
				case HmiProductBeta.FpWastewater:
				case HmiProductBeta.FpWaterOld:
					elementType = DomainElementType.ForebayProperty;
					break;
				default:
					elementType = DomainElementType.PressureJunctionElementManager;
					break;
			}

			// The key, images and tracking id EditSelectElPJ are the same on both branches; only
			// the element type that gets selected differs.
			var command = new SelectByElementTypeCommand(ParentFormUIModel, DrawingControlDelegate, GetUICommand("PaletteSelect"), elementType, FeatureTrackingGUIDs.EditSelectElPJ);
			// The tooltip key is built by concatenation, so uiCommandName
			// "SBEPalettePressureJunction" gives "SBEPalettePressureJunctionExtTooltip".
			return new RibbonUICommand(command, uiCommandName, uiCommandName, uiCommandName, uiCommandName + "ExtTooltip", "pressurejunction", "pressurejunction32");
		}

		private IRibbonUICommand CreateSBEPressurePipeCommand()
		{
			var hmiProduct = (HmiProductBeta)ParentFormUIModel.ApplicationModel.Description.HmiProduct;
			DomainElementType elementType;

			var uiCommandName = "SBEPalettePressurePipe";
			// This uses the same product split as the pressure junction button: the three Fp
			// products get AqueductProperty, and all other products get
			// PressurePipeElementManager.
			switch (hmiProduct)
			{
				case HmiProductBeta.FpWater:
				case HmiProductBeta.FpWastewater:
				case HmiProductBeta.FpWaterOld:
					elementType = DomainElementType.AqueductProperty;
					break;
				default:
					elementType = DomainElementType.PressurePipeElementManager;
					break;
			}

			// As with the junction button, tracking id EditSelectElPressurePipe and the image
			// names "pressurepipe"/"pressurepipe32" do not depend on which branch was taken.
			var command = new SelectByElementTypeCommand(ParentFormUIModel, DrawingControlDelegate, GetUICommand("PaletteSelect"), elementType, FeatureTrackingGUIDs.EditSelectElPressurePipe);
			return new RibbonUICommand(command, uiCommandName, uiCommandName, uiCommandName, uiCommandName + "ExtTooltip", "pressurepipe", "pressurepipe32");
		}

		private IRibbonUICommand CreateSBEPRVCommand()
		{
			var command = new SelectByElementTypeCommand(ParentFormUIModel, DrawingControlDelegate, GetUICommand("PaletteSelect"), DomainElementType.PRVElementManager, FeatureTrackingGUIDs.EditSelectElPRV);
			return new RibbonUICommand(command, "SBEPalettePressureReducingValve", "SBEPalettePressureReducingValve", "SBEPalettePressureReducingValve", "SBEPalettePressureReducingValveExtTooltip", "prv", string.Empty);
		}

		private IRibbonUICommand CreateSBEPSVCommand()
		{
			var command = new SelectByElementTypeCommand(ParentFormUIModel, DrawingControlDelegate, GetUICommand("PaletteSelect"), DomainElementType.PSVElementManager, FeatureTrackingGUIDs.EditSelectElPSV);
			return new RibbonUICommand(command, "SBEPalettePressureSustainingValve", "SBEPalettePressureSustainingValve", "SBEPalettePressureSustainingValve", "SBEPalettePressureSustainingValveExtTooltip", "psv", string.Empty);
		}

		private IRibbonUICommand CreateSBEPropertyConnectionCommand()
		{
			// Property connection targets PropertyConnectionElementManager, tracked as
			// EditSelectElPC.
			var command = new SelectByElementTypeCommand(ParentFormUIModel, DrawingControlDelegate, GetUICommand("PaletteSelect"), DomainElementType.PropertyConnectionElementManager, FeatureTrackingGUIDs.EditSelectElPC);
			// The property connection button uses the image name "customer", the same name the
			// select-by-attribute customer button passes.
			return new RibbonUICommand(command, "SBEPalettePropertyConnection", "SBEPalettePropertyConnection", "SBEPalettePropertyConnection", "SBEPalettePropertyConnectionExtTooltip", "customer", string.Empty);
		}

		private IRibbonUICommand CreateSBEPumpCommand()
		{
			var command = new SelectByElementTypeCommand(ParentFormUIModel, DrawingControlDelegate, GetUICommand("PaletteSelect"), DomainElementType.PumpElementManager, FeatureTrackingGUIDs.EditSelectElPump);
			return new RibbonUICommand(command, "SBEPalettePump", "SBEPalettePump", "SBEPalettePump", "SBEPalettePumpExtTooltip", "pump", string.Empty);
		}

		private IRibbonUICommand CreateSBEPumpStationCommand()
		{
			// The pump station button selects PumpStationElementManager and uses the image name
			// "idahopumpstation".
			var command = new SelectByElementTypeCommand(ParentFormUIModel, DrawingControlDelegate, GetUICommand("PaletteSelect"), DomainElementType.PumpStationElementManager, FeatureTrackingGUIDs.EditSelectElPumpStation);
			return new RibbonUICommand(command, "SBEPalettePumpStation", "SBEPalettePumpStation", "SBEPalettePumpStation", "SBEPalettePumpStation", "idahopumpstation", string.Empty);
		}

		private IRibbonUICommand CreateSBEReservoirCommand()
		{
			// The reservoir, spot elevation and tank buttons, like the hydrant, bind
			// Idaho-prefixed element manager values.
			var command = new SelectByElementTypeCommand(ParentFormUIModel, DrawingControlDelegate, GetUICommand("PaletteSelect"), DomainElementType.IdahoReservoirElementManager, FeatureTrackingGUIDs.EditSelectElReservoir);
			return new RibbonUICommand(command, "SBEPaletteReservoir", "SBEPaletteReservoir", "SBEPaletteReservoir", "SBEPaletteReservoirExtTooltip", "reservoir", string.Empty);
		}

		private IRibbonUICommand CreateSBERuptureDiskCommand()
		{
			// Rupture disk, surge tank and valve with linear area change, like headwall, pass
			// plain DomainElementType values rather than ...ElementManager ones.
			var command = new SelectByElementTypeCommand(ParentFormUIModel, DrawingControlDelegate, GetUICommand("PaletteSelect"), DomainElementType.RuptureDisk, FeatureTrackingGUIDs.EditSelectElRuptureDisk);
			return new RibbonUICommand(command, "SBEPaletteRuptureDisk", "SBEPaletteRuptureDisk", "SBEPaletteRuptureDisk", "SBEPaletteRuptureDiskExtTooltip", "rupturedisk", string.Empty);
		}

		private IRibbonUICommand CreateSBESurgeValveCommand()
		{
			// The surge valve button targets SavSrvElementManager with key "SBEPaletteSavSrv"; the
			// image name "surgevalve" comes from a separate argument.
			var command = new SelectByElementTypeCommand(ParentFormUIModel, DrawingControlDelegate, GetUICommand("PaletteSelect"), DomainElementType.SavSrvElementManager, FeatureTrackingGUIDs.EditSelectElSurgeValve);
			return new RibbonUICommand(command, "SBEPaletteSavSrv", "SBEPaletteSavSrv", "SBEPaletteSavSrv", "SBEPaletteSavSrvExtTooltip", "surgevalve", string.Empty);
		}

		private IRibbonUICommand CreateSBESCADAElementCommand()
		{
			// The SCADA element button targets ScadaElementManager and passes both "scadaelement"
			// and "scadaelement32".
			var command = new SelectByElementTypeCommand(ParentFormUIModel, DrawingControlDelegate, GetUICommand("PaletteSelect"), DomainElementType.ScadaElementManager, FeatureTrackingGUIDs.EditSelectElScadaElement);
			return new RibbonUICommand(command, "SBEPaletteScadaElement", "SBEPaletteScadaElement", "SBEPaletteScadaElement", "SBEPaletteScadaElementExtTooltip", "scadaelement", "scadaelement32");
		}

		private IRibbonUICommand CreateSBESpotElevationCommand()
		{
			var command = new SelectByElementTypeCommand(ParentFormUIModel, DrawingControlDelegate, GetUICommand("PaletteSelect"), DomainElementType.IdahoSpotElevationElementManager, FeatureTrackingGUIDs.EditSelectElSpotElev);
			return new RibbonUICommand(command, "SBEPaletteSpotElevation", "SBEPaletteSpotElevation", "SBEPaletteSpotElevation", "SBEPaletteSpotElevationExtTooltip", "spotelevation", string.Empty);
		}

		private IRibbonUICommand CreateSBESurgeTankCommand()
		{
			var command = new SelectByElementTypeCommand(ParentFormUIModel, DrawingControlDelegate, GetUICommand("PaletteSelect"), DomainElementType.SurgeTank, FeatureTrackingGUIDs.EditSelectElSurgeTank);
			return new RibbonUICommand(command, "SBEPaletteSurgeTank", "SBEPaletteSurgeTank", "SBEPaletteSurgeTank", "SBEPaletteSurgeTankExtTooltip", "surgetank", "surgetank32");
		}

		private IRibbonUICommand CreateSBETankCommand()
		{
			var command = new SelectByElementTypeCommand(ParentFormUIModel, DrawingControlDelegate, GetUICommand("PaletteSelect"), DomainElementType.IdahoTankElementManager, FeatureTrackingGUIDs.EditSelectElTank);
			return new RibbonUICommand(command, "SBEPaletteTank", "SBEPaletteTank", "SBEPaletteTank", "SBEPaletteTankExtTooltip", "tank", string.Empty);
		}

		private IRibbonUICommand CreateSBETapCommand()
		{
			// The tap node button selects DomainElementType.IdahoJunctionElementManager, so every junction on the
			// drawing is selected, not only taps.
			var command = new SelectByElementTypeCommand(ParentFormUIModel, DrawingControlDelegate, GetUICommand("PaletteSelect"), DomainElementType.IdahoJunctionElementManager, FeatureTrackingGUIDs.EditSelectElTap);
			// Although the selection covers all junctions, the key "SBEPaletteTapNode", the image
			// "tapnode" and tracking id EditSelectElTap still label the button as the tap button.
			return new RibbonUICommand(command, "SBEPaletteTapNode", "SBEPaletteTapNode", "SBEPaletteTapNode", "SBEPaletteTapNodeExtTooltip", "tapnode", string.Empty);
		}

		private IRibbonUICommand CreateSBETCVCommand()
		{
			var command = new SelectByElementTypeCommand(ParentFormUIModel, DrawingControlDelegate, GetUICommand("PaletteSelect"), DomainElementType.TCVElementManager, FeatureTrackingGUIDs.EditSelectElTCV);
			return new RibbonUICommand(command, "SBEPaletteThrottleControlValve", "SBEPaletteThrottleControlValve", "SBEPaletteThrottleControlValve", "SBEPaletteThrottleControlValveExtTooltip", "tcv", string.Empty);
		}

		private IRibbonUICommand CreateSBETurbineCommand()
		{
			// The turbine button selects TurbineElementManager and is tracked as
			// EditSelectElTurbine.
			var command = new SelectByElementTypeCommand(ParentFormUIModel, DrawingControlDelegate, GetUICommand("PaletteSelect"), DomainElementType.TurbineElementManager, FeatureTrackingGUIDs.EditSelectElTurbine);
			return new RibbonUICommand(command, "SBEPaletteTurbine", "SBEPaletteTurbine", "SBEPaletteTurbine", "SBEPaletteTurbineExtTooltip", "turbine", string.Empty);
		}

		private IRibbonUICommand CreateSBEValveWithLinearAreaChangeCommand()
		{
			var command = new SelectByElementTypeCommand(ParentFormUIModel, DrawingControlDelegate, GetUICommand("PaletteSelect"), DomainElementType.ValveWithLinearAreaChange, FeatureTrackingGUIDs.EditSelectElValveLinearAreaChange);
			return new RibbonUICommand(command, "SBEPaletteValveWithLinearAreaChange", "SBEPaletteValveWithLinearAreaChange", "SBEPaletteValveWithLinearAreaChange", "SBEPaletteValveWithLinearAreaChangeExtTooltip", "linearareavalve", string.Empty);
		}

		private IRibbonUICommand CreateSBEVSPBCommand()
		{
			// VSPB maps to VariableSpeedPumpBatteryElementManager; the key spells this out as
			// "SBEPaletteVariableSpeedPumpBattery".
			var command = new SelectByElementTypeCommand(ParentFormUIModel, DrawingControlDelegate, GetUICommand("PaletteSelect"), DomainElementType.VariableSpeedPumpBatteryElementManager, FeatureTrackingGUIDs.EditSelectElVSPB);
			return new RibbonUICommand(command, "SBEPaletteVariableSpeedPumpBattery", "SBEPaletteVariableSpeedPumpBattery", "SBEPaletteVariableSpeedPumpBattery", "SBEPaletteVariableSpeedPumpBatteryExtTooltip", "variablespeedpumpbattery", string.Empty);
		}

		private IRibbonUICommand CreateSBEWetWellCommand()
		{
			// The wet well button follows the fixed-value pattern: WetWellElementManager,
			// EditSelectElWetWell, and a single image name "wetwell".
			var command = new SelectByElementTypeCommand(ParentFormUIModel, DrawingControlDelegate, GetUICommand("PaletteSelect"), DomainElementType.WetWellElementManager, FeatureTrackingGUIDs.EditSelectElWetWell);
			return new RibbonUICommand(command, "SBEPaletteWetWell", "SBEPaletteWetWell", "SBEPaletteWetWell", "SBEPaletteWetWellExtTooltip", "wetwell", string.Empty);
		}

		#endregion
	}
}
