/*
 * Builds the ribbon commands for placing layout elements on the drawing and for opening view
 * panes. Each layout method first creates a DrawingToolCommand from the form model, a palette key,
 * a feature tracking GUID and DrawingControlDelegate. It then hands that same instance to a
 * DrawingToolToggleButtonRibbonUICommand, together with the layout controller's
 * DrawingToolManager, LayoutCommands and a set of resource strings. The view methods other than
 * the docking-views entry wrap an OpenDockingViewCommand for one DockingManagerType in a
 * RibbonUICommand with resource keys, mnemonics keys and a hotkey. The layout methods all require
 * ParentFormUIModel to be a GraphicalParentFormUIModelBase.
 */
using Syrofen.Drawing.UI.Integration.Support.Commands.Drawing;
using Syrofen.Drawing.UI.Integration.Support.Commands.View;
using Syrofen.Framework.UI.Integration;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using DrawingControl = Syrofen.Drawing.Control;

namespace Syrofen.Drawing.UI.Integration.Support.Commands
{
    /// <summary>
    /// Creates ribbon commands and their corresponding UI elements based on the given tool name and type of ribbon
    /// ui element (e.g. ribbon button, split button, etc.).
    /// </summary>
    public abstract partial class RibbonUICommandFactoryBase : IRibbonUICommandFactory
    {
        #region Drawing Tools

        /// <summary>
        /// Builds the tap node placement toggle. The palette key "PaletteTapNode" is both the
        /// DrawingToolCommand's name and the toggle button's first string, and every layout method
        /// here keeps those two identical.
        /// </summary>
        private IRibbonUICommand CreateTapLayoutCommand()
        {
            // The tool command is created before the button because the button takes this same
            // instance. The tool command carries the feature tracking GUID and
            // DrawingControlDelegate, while the button adds the shared DrawingToolManager and
            // LayoutCommands.
            var tapTool = new DrawingToolCommand(ParentFormUIModel, "PaletteTapNode",
                FeatureTrackingGUIDs.ToolsLayoutTap, DrawingControlDelegate);

            // The as cast yields null when ParentFormUIModel is not a
            // GraphicalParentFormUIModelBase, so reading LayoutController would then throw a
            // NullReferenceException. Every layout method repeats this cast, so all of them depend
            // on a graphical form model. Here three identical "TapNode" strings follow the palette
            // key, then a single lowercase key.
            return new DrawingToolToggleButtonRibbonUICommand((ParentFormUIModel as
                                                         DrawingControl.Application.GraphicalParentFormUIModelBase).LayoutController.DrawingToolManager,
                                                         LayoutCommands, tapTool, "PaletteTapNode", "TapNode",
                                                         "TapNode", "TapNode", "tapnode");

        }
        /// <summary>
        /// Builds the air valve placement toggle with the same two-step pattern as the tap node.
        /// </summary>
        private IRibbonUICommand CreateAirValveLayoutCommand()
        {
            var airValveTool = new DrawingToolCommand(ParentFormUIModel, "PaletteAirValve",
                FeatureTrackingGUIDs.ToolsLayoutAirValve, DrawingControlDelegate);

            // Unlike the tap node call, this passes a second lowercase key with a "32" suffix
            // ("airvalve32"). Only the air valve, SCADA element, hydropneumatic tank and surge
            // tank methods in this file add such a trailing key.
            return new DrawingToolToggleButtonRibbonUICommand((ParentFormUIModel as
                                                         DrawingControl.Application.GraphicalParentFormUIModelBase).LayoutController.DrawingToolManager,
                                                         LayoutCommands, airValveTool, "PaletteAirValve", "AirValve",
                                                         "AirValve", "AirValve", "airvalve", "airvalve32");
        }
        /// <summary>
        /// Builds the pump placement toggle; the resource strings all use "StandardPump", while the
        /// palette key is "PalettePump".
        /// </summary>
        private IRibbonUICommand CreatePumpLayoutCommand()
        {
             var pumpTool = new DrawingToolCommand(ParentFormUIModel, "PalettePump",
                 FeatureTrackingGUIDs.ToolsLayoutPump,
                DrawingControlDelegate);

             // The lowercase key "pump" is passed without a "32" counterpart.
             return new DrawingToolToggleButtonRibbonUICommand((ParentFormUIModel as
                                                         DrawingControl.Application.GraphicalParentFormUIModelBase).LayoutController.DrawingToolManager,
                                                         LayoutCommands, pumpTool, "PalettePump", "StandardPump",
                                                         "StandardPump", "StandardPump", "pump");
        }
        /// <summary>
        /// Builds the pump station toggle; the three resource strings use "IdahoPumpStation" as it
        /// stands, and the lowercase key is "idahopumpstation".
        /// </summary>
        private IRibbonUICommand CreatePumpStationCommand()
        {
             var pumpStationTool = new DrawingToolCommand(ParentFormUIModel, "PalettePumpStation",
                 FeatureTrackingGUIDs.ToolsLayoutPumpStation,
                DrawingControlDelegate);

            return new DrawingToolToggleButtonRibbonUICommand((ParentFormUIModel as
                                                         DrawingControl.Application.GraphicalParentFormUIModelBase).LayoutController.DrawingToolManager,
                                                         LayoutCommands, pumpStationTool, "PalettePumpStation", "IdahoPumpStation",
                                                         "IdahoPumpStation", "IdahoPumpStation", "idahopumpstation");
        }
        /// <summary>
        /// Builds the variable speed pump battery toggle, tracked under
        /// FeatureTrackingGUIDs.ToolsLayoutVSPB.
        /// </summary>
        private IRibbonUICommand CreateVSPBLayoutCommand()
        {
             var vspbTool = new DrawingToolCommand(ParentFormUIModel, "PaletteVariableSpeedPumpBattery",
                 FeatureTrackingGUIDs.ToolsLayoutVSPB,
                DrawingControlDelegate);

             // This is the only layout call where the second string differs from the third: it
             // passes "MenuItemPaletteVariableSpeedPumpBattery", followed by
             // "VariableSpeedPumpBattery" twice.
             return new DrawingToolToggleButtonRibbonUICommand((ParentFormUIModel as
                                                         DrawingControl.Application.GraphicalParentFormUIModelBase).LayoutController.DrawingToolManager,
                                                         LayoutCommands, vspbTool, "PaletteVariableSpeedPumpBattery", "MenuItemPaletteVariableSpeedPumpBattery",
                                                         "VariableSpeedPumpBattery", "VariableSpeedPumpBattery", "variablespeedpumpbattery");
        }
        /// <summary>
        /// Builds the SCADA element toggle; the palette key is spelled "PaletteScadaElement", and
        /// the same casing is used in the resource strings.
        /// </summary>
        private IRibbonUICommand CreateSCADALayoutCommand()
        {
             var scadaTool = new DrawingToolCommand(ParentFormUIModel, "PaletteScadaElement",
                FeatureTrackingGUIDs.ToolsLayoutScadaElement,
                DrawingControlDelegate);

             // This is one of the four calls that also pass a "32" lowercase key, here
             // "scadaelement32".
             return new DrawingToolToggleButtonRibbonUICommand((ParentFormUIModel as
                                                         DrawingControl.Application.GraphicalParentFormUIModelBase).LayoutController.DrawingToolManager,
                                                         LayoutCommands, scadaTool, "PaletteScadaElement", "ScadaElement",
                                                         "ScadaElement", "ScadaElement", "scadaelement", "scadaelement32");
        }
        /// <summary>
        /// Builds the customer node toggle. Its lowercase key is "customer", not a lowercased copy
        /// of "CustomerNode" as most other methods use.
        /// </summary>
        private IRibbonUICommand CreateLayoutCustomerCommand()
        {
             var customerTool = new DrawingToolCommand(ParentFormUIModel, "PaletteCustomerNode",
                 FeatureTrackingGUIDs.ToolsLayoutCustomer,
                DrawingControlDelegate);

             return new DrawingToolToggleButtonRibbonUICommand((ParentFormUIModel as
                 DrawingControl.Application.GraphicalParentFormUIModelBase).LayoutController.DrawingToolManager,
                 LayoutCommands, customerTool, "PaletteCustomerNode", "CustomerNode",
                 "CustomerNode", "CustomerNode", "customer"); 
        }
        /// <summary>
        /// Builds the discharge to atmosphere toggle, tracked under
        /// FeatureTrackingGUIDs.ToolsLayoutDischarge2Atmosphere.
        /// </summary>
        private IRibbonUICommand CreateLayoutDischargeToAtmosphereCommand()
        {
             var d2aTool = new DrawingToolCommand(ParentFormUIModel,  "PaletteDischargeToAtmosphere",
                 FeatureTrackingGUIDs.ToolsLayoutDischarge2Atmosphere,
                DrawingControlDelegate);

             // The lowercase key is passed exactly as written; nothing derives it from the
             // resource strings, so it must match whatever key the button resolves.
             return new DrawingToolToggleButtonRibbonUICommand((ParentFormUIModel as
                                                         DrawingControl.Application.GraphicalParentFormUIModelBase).LayoutController.DrawingToolManager,
                                                         LayoutCommands, d2aTool, "PaletteDischargeToAtmosphere", "DischargeToAtmosphere",
                                                         "DischargeToAtmosphere", "DischargeToAtmosphere", "dischargetoatomsphere");
        }
        /// <summary>
        /// Builds the check valve toggle. The palette key is "PaletteHammerCheckValve", while the
        /// three resource strings are plain "CheckValve".
        /// </summary>
        private IRibbonUICommand CreateLayoutCheckValveCommand()
        {
             var checkvalveTool = new DrawingToolCommand(ParentFormUIModel, "PaletteHammerCheckValve",
                 FeatureTrackingGUIDs.ToolsLayoutCheckValve,
                DrawingControlDelegate);

             return new DrawingToolToggleButtonRibbonUICommand((ParentFormUIModel as
                                                         DrawingControl.Application.GraphicalParentFormUIModelBase).LayoutController.DrawingToolManager,
                                                         LayoutCommands, checkvalveTool, "PaletteHammerCheckValve", "CheckValve",
                                                         "CheckValve", "CheckValve", "checkvalve");
        }

        /// <summary>
        /// Builds the flow control valve toggle; the resource strings use the abbreviation "FCV".
        /// </summary>
        private IRibbonUICommand CreateLayoutFCVCommand()
        {
             var flowControlTool = new DrawingToolCommand(ParentFormUIModel, "PaletteFlowControlValve",
                 FeatureTrackingGUIDs.ToolsLayoutFCV,
                DrawingControlDelegate);

             // The fourth string here is "FCVLong" rather than a third "FCV". The GPV, PRV, PSV,
             // PBV and TCV methods follow the same abbreviation-plus-"Long" pattern.
             return new DrawingToolToggleButtonRibbonUICommand((ParentFormUIModel as
                                                         DrawingControl.Application.GraphicalParentFormUIModelBase).LayoutController.DrawingToolManager,
                                                         LayoutCommands, flowControlTool, "PaletteFlowControlValve", "FCV",
                                                         "FCV", "FCVLong", "fcv");
        }

        /// <summary>
        /// Builds the general purpose valve toggle with "GPV", "GPV" and "GPVLong" as resource
        /// strings and "gpv" as the lowercase key.
        /// </summary>
        private IRibbonUICommand CreateLayoutGPVCommand()
        {
             var gpvTool = new DrawingToolCommand(ParentFormUIModel, "PaletteGeneralPurposeValve", 
                 FeatureTrackingGUIDs.ToolsLayoutGPV, DrawingControlDelegate);

             return new DrawingToolToggleButtonRibbonUICommand((ParentFormUIModel as
                                                         DrawingControl.Application.GraphicalParentFormUIModelBase).LayoutController.DrawingToolManager,
                                                         LayoutCommands, gpvTool, "PaletteGeneralPurposeValve", "GPV",
                                                         "GPV", "GPVLong", "gpv");
        }
        /// <summary>
        /// Builds the hydrant toggle; the resource strings use "IdahoHydrant", while the lowercase
        /// key is just "hydrant".
        /// </summary>
        private IRibbonUICommand CreateLayoutHydrantCommand()
        {
             var hydrantTool = new DrawingToolCommand(ParentFormUIModel, "PaletteHydrant",
                 FeatureTrackingGUIDs.ToolsLayoutHydrant, DrawingControlDelegate);

             return new DrawingToolToggleButtonRibbonUICommand((ParentFormUIModel as
                                                         DrawingControl.Application.GraphicalParentFormUIModelBase).LayoutController.DrawingToolManager,
                                                         LayoutCommands, hydrantTool, "PaletteHydrant", "IdahoHydrant",
                                                         "IdahoHydrant", "IdahoHydrant", "hydrant");
        }

        /// <summary>
        /// Builds the hydropneumatic tank toggle; the lowercase keys "hydrotank" and "hydrotank32"
        /// are shorter than the resource name "HydropneumaticTank".
        /// </summary>
        private IRibbonUICommand CreateLayoutHydroTankCommand()
        {
             var hydrotankTool = new DrawingToolCommand(ParentFormUIModel, "PaletteHydropneumaticTank",
                 FeatureTrackingGUIDs.ToolsLayoutHydrant,
                DrawingControlDelegate);

             return new DrawingToolToggleButtonRibbonUICommand((ParentFormUIModel as
                                                         DrawingControl.Application.GraphicalParentFormUIModelBase).LayoutController.DrawingToolManager,
                                                         LayoutCommands, hydrotankTool, "PaletteHydropneumaticTank", "HydropneumaticTank",
                                                         "HydropneumaticTank", "HydropneumaticTank", "hydrotank", "hydrotank32");
        }
        /// <summary>
        /// Builds the isolation valve toggle. The palette key is "PaletteIsolationValve", but the
        /// resource strings are "PressureIsolationValve".
        /// </summary>
        private IRibbonUICommand CreateLayoutIsolationValveCommand()
        {
             var isolationvalveTool = new DrawingToolCommand(ParentFormUIModel, "PaletteIsolationValve",
                 FeatureTrackingGUIDs.ToolsLayoutIsoValve,
                DrawingControlDelegate);

             return new DrawingToolToggleButtonRibbonUICommand((ParentFormUIModel as
                                                         DrawingControl.Application.GraphicalParentFormUIModelBase).LayoutController.DrawingToolManager,
                                                         LayoutCommands, isolationvalveTool, "PaletteIsolationValve", "PressureIsolationValve",
                                                         "PressureIsolationValve", "PressureIsolationValve", "isolationvalve");
        }
        /// <summary>
        /// Builds the orifice toggle. The palette key ends in "BetweenPipes", while the resource
        /// strings use "OrificeBetweenTwoPipes".
        /// </summary>
        private IRibbonUICommand CreateLayoutOrificeBetweenPipesCommand()
        {
             var orificeTool = new DrawingToolCommand(ParentFormUIModel, "PaletteOrificeBetweenPipes",
                 FeatureTrackingGUIDs.ToolsLayoutOrificeBetweenPipes, DrawingControlDelegate);

             return new DrawingToolToggleButtonRibbonUICommand((ParentFormUIModel as
                                                         DrawingControl.Application.GraphicalParentFormUIModelBase).LayoutController.DrawingToolManager,
                                                         LayoutCommands, orificeTool, "PaletteOrificeBetweenPipes", "OrificeBetweenTwoPipes",
                                                         "OrificeBetweenTwoPipes", "OrificeBetweenTwoPipes", "orificebetweenpipes");
        }
        /// <summary>
        /// Builds the periodic head/flow toggle. The palette key "PalettePeriodic" is shorter than
        /// the resource strings "PeriodicHeadFlow".
        /// </summary>
        private IRibbonUICommand CreateLayoutPeriodicCommand()
        {
             var periodicHeadFlowTool = new DrawingToolCommand(ParentFormUIModel, "PalettePeriodic",
                 FeatureTrackingGUIDs.ToolsLayoutPeriodicHeadFlow, DrawingControlDelegate);

             return new DrawingToolToggleButtonRibbonUICommand((ParentFormUIModel as
                                                         DrawingControl.Application.GraphicalParentFormUIModelBase).LayoutController.DrawingToolManager,
                                                         LayoutCommands, periodicHeadFlowTool, "PalettePeriodic", "PeriodicHeadFlow",
                                                         "PeriodicHeadFlow", "PeriodicHeadFlow", "periodicheadflow");
        }
        /// <summary>
        /// Builds the pressure reducing valve toggle with "PRV", "PRV" and "PRVLong" as resource
        /// strings and "prv" as the lowercase key.
        /// </summary>
        private IRibbonUICommand CreateLayoutPRVCommand()
        {
             var prvTool = new DrawingToolCommand(ParentFormUIModel, "PalettePressureReducingValve",
                 FeatureTrackingGUIDs.ToolsLayoutPRV, DrawingControlDelegate);

             return new DrawingToolToggleButtonRibbonUICommand((ParentFormUIModel as
                                                         DrawingControl.Application.GraphicalParentFormUIModelBase).LayoutController.DrawingToolManager,
                                                         LayoutCommands, prvTool, "PalettePressureReducingValve", "PRV",
                                                         "PRV", "PRVLong", "prv");
        }
        /// <summary>
        /// Builds the pressure sustaining valve toggle with "PSV", "PSV" and "PSVLong" as resource
        /// strings and "psv" as the lowercase key.
        /// </summary>
        private IRibbonUICommand CreateLayoutPSVCommand()
        {
             var psvTool = new DrawingToolCommand(ParentFormUIModel, "PalettePressureSustainingValve",
                 FeatureTrackingGUIDs.ToolsLayoutPSV,
                DrawingControlDelegate);

             return new DrawingToolToggleButtonRibbonUICommand((ParentFormUIModel as
                                                         DrawingControl.Application.GraphicalParentFormUIModelBase).LayoutController.DrawingToolManager,
                                                         LayoutCommands, psvTool, "PalettePressureSustainingValve", "PSV",
                                                         "PSV", "PSVLong", "psv");
        }
        /// <summary>
        /// Builds the pressure breaker valve toggle with "PBV", "PBV" and "PBVLong" as resource
        /// strings and "pbv" as the lowercase key.
        /// </summary>
        private IRibbonUICommand CreateLayoutPBVCommand()
        {
             var pbvTool = new DrawingToolCommand(ParentFormUIModel, "PalettePressureBreakerValve",
                 FeatureTrackingGUIDs.ToolsLayoutPBV,
                DrawingControlDelegate);

             return new DrawingToolToggleButtonRibbonUICommand((ParentFormUIModel as
                                                         DrawingControl.Application.GraphicalParentFormUIModelBase).LayoutController.DrawingToolManager,
                                                         LayoutCommands, pbvTool, "PalettePressureBreakerValve", "PBV",
                                                         "PBV", "PBVLong", "pbv");
        }
        /// <summary>
        /// Builds the reservoir toggle; the resource strings use "IdahoReservoir", while the
        /// lowercase key is "reservoir".
        /// </summary>
        private IRibbonUICommand CreateLayoutReservoirCommand()
        {

            var reservoirTool = new DrawingToolCommand(ParentFormUIModel, "PaletteReservoir",
                FeatureTrackingGUIDs.ToolsLayoutReservoir,
                DrawingControlDelegate);

            return new DrawingToolToggleButtonRibbonUICommand((ParentFormUIModel as
                                                         DrawingControl.Application.GraphicalParentFormUIModelBase).LayoutController.DrawingToolManager,
                                                         LayoutCommands, reservoirTool, "PaletteReservoir", "IdahoReservoir",
                                                         "IdahoReservoir", "IdahoReservoir", "reservoir");
        }
        /// <summary>
        /// Builds the rupture disk toggle; the palette key, resource strings and lowercase key all
        /// share the "RuptureDisk" stem.
        /// </summary>
        private IRibbonUICommand CreateLayoutRuptureDiskCommand()
        {

             var ruptureDiskTool = new DrawingToolCommand(ParentFormUIModel, "PaletteRuptureDisk",
                 FeatureTrackingGUIDs.ToolsLayoutRuptureDisk, DrawingControlDelegate);

             return new DrawingToolToggleButtonRibbonUICommand((ParentFormUIModel as
                                                         DrawingControl.Application.GraphicalParentFormUIModelBase).LayoutController.DrawingToolManager,
                                                         LayoutCommands, ruptureDiskTool, "PaletteRuptureDisk", "RuptureDisk",
                                                         "RuptureDisk", "RuptureDisk", "rupturedisk");
        }
        /// <summary>
        /// Builds the surge valve toggle. The palette key and resource strings use "SavSrv" as it
        /// stands, but the lowercase key is "surgevalve".
        /// </summary>
        private IRibbonUICommand CreateLayoutSurgeValveCommand()
        {

             var surgeValveTool = new DrawingToolCommand(ParentFormUIModel, "PaletteSavSrv",
                 FeatureTrackingGUIDs.ToolsLayoutSurgeValve,
                DrawingControlDelegate);

             return new DrawingToolToggleButtonRibbonUICommand((ParentFormUIModel as
                                                         DrawingControl.Application.GraphicalParentFormUIModelBase).LayoutController.DrawingToolManager,
                                                         LayoutCommands, surgeValveTool, "PaletteSavSrv", "SavSrv",
                                                         "SavSrv", "SavSrv", "surgevalve");
        }
        /// <summary>
        /// Builds the spot elevation toggle, tracked under
        /// FeatureTrackingGUIDs.ToolsLayoutSpotElev, with "IdahoSpotElevation" as the resource
        /// strings.
        /// </summary>
        private IRibbonUICommand CreateLayoutSpotElevationCommand()
        {

             var spotElevationTool = new DrawingToolCommand(ParentFormUIModel,  "PaletteSpotElevation",
                 FeatureTrackingGUIDs.ToolsLayoutSpotElev,
                DrawingControlDelegate);

             return new DrawingToolToggleButtonRibbonUICommand((ParentFormUIModel as
                                                         DrawingControl.Application.GraphicalParentFormUIModelBase).LayoutController.DrawingToolManager,
                                                         LayoutCommands, spotElevationTool, "PaletteSpotElevation", "IdahoSpotElevation",
                                                         "IdahoSpotElevation", "IdahoSpotElevation", "spotelevation");
        }
        /// <summary>
        /// Builds the surge tank toggle; it is the last of the four calls that pass a "32"
        /// lowercase key ("surgetank32").
        /// </summary>
        private IRibbonUICommand CreateLayoutSurgeTankCommand()
        {
             var surgeTankTool = new DrawingToolCommand(ParentFormUIModel,  "PaletteSurgeTank",
                 FeatureTrackingGUIDs.ToolsLayoutSurgeTank, DrawingControlDelegate);

             return new DrawingToolToggleButtonRibbonUICommand((ParentFormUIModel as
                                                         DrawingControl.Application.GraphicalParentFormUIModelBase).LayoutController.DrawingToolManager,
                                                         LayoutCommands, surgeTankTool, "PaletteSurgeTank", "SurgeTank",
                                                         "SurgeTank", "SurgeTank", "surgetank", "surgetank32");
        }
        /// <summary>
        /// Builds the tank toggle; the resource strings use "IdahoTank", while the lowercase key is
        /// "tank".
        /// </summary>
        private IRibbonUICommand CreateLayoutTankCommand()
        {
            var tankTool = new DrawingToolCommand(ParentFormUIModel,  "PaletteTank",
                FeatureTrackingGUIDs.ToolsLayoutTank,
                DrawingControlDelegate);

            return new DrawingToolToggleButtonRibbonUICommand((ParentFormUIModel as
                                                         DrawingControl.Application.GraphicalParentFormUIModelBase).LayoutController.DrawingToolManager,
                                                         LayoutCommands, tankTool, "PaletteTank", "IdahoTank",
                                                         "IdahoTank", "IdahoTank", "tank");
        }
        /// <summary>
        /// Builds the throttle control valve toggle with "TCV", "TCV" and "TCVLong" as resource
        /// strings and "tcv" as the lowercase key.
        /// </summary>
        private IRibbonUICommand CreateLayoutTCVCommand()
        {
             var tcvTool = new DrawingToolCommand(ParentFormUIModel, "PaletteThrottleControlValve",
                 FeatureTrackingGUIDs.ToolsLayoutTCV,
                DrawingControlDelegate);

             return new DrawingToolToggleButtonRibbonUICommand((ParentFormUIModel as
                                                         DrawingControl.Application.GraphicalParentFormUIModelBase).LayoutController.DrawingToolManager,
                                                         LayoutCommands, tcvTool, "PaletteThrottleControlValve", "TCV",
                                                         "TCV", "TCVLong", "tcv");
        }
        /// <summary>
        /// Builds the turbine toggle; the palette key, resource strings and lowercase key all share
        /// the "Turbine" stem.
        /// </summary>
        private IRibbonUICommand CreateLayoutTurbineCommand()
        {
             var turbineTool = new DrawingToolCommand(ParentFormUIModel,  "PaletteTurbine",
                 FeatureTrackingGUIDs.ToolsLayoutTurbine,
                DrawingControlDelegate);

             return new DrawingToolToggleButtonRibbonUICommand((ParentFormUIModel as
                                                         DrawingControl.Application.GraphicalParentFormUIModelBase).LayoutController.DrawingToolManager,
                                                         LayoutCommands, turbineTool, "PaletteTurbine", "Turbine",
                                                         "Turbine", "Turbine", "turbine");
        }

        /// <summary>
        /// Builds the valve with linear area change toggle. The lowercase key "linearareavalve"
        /// reorders the words of the resource name, so it cannot be derived from that name.
        /// </summary>
        private IRibbonUICommand CreateLayoutValveWithLinearChangeCommand()
        {
             var lavTool = new DrawingToolCommand(ParentFormUIModel,  "PaletteValveWithLinearAreaChange",
                 FeatureTrackingGUIDs.ToolsLayoutValveWithLinearAreaChange,
                DrawingControlDelegate);

            return new DrawingToolToggleButtonRibbonUICommand((ParentFormUIModel as
                                                         DrawingControl.Application.GraphicalParentFormUIModelBase).LayoutController.DrawingToolManager,
                                                         LayoutCommands, lavTool, "PaletteValveWithLinearAreaChange", "ValveWithLinearAreaChange",
                                                         "ValveWithLinearAreaChange", "ValveWithLinearAreaChange", "linearareavalve");
        }
        #endregion

        #region VIEW RIBBON COMMANDS

        /// <summary>
        /// Creates the Docking Views ribbon command.
        /// </summary>
        protected virtual IRibbonUICommand CreateDockingViewsCommand()
        {
            // The drop-down command receives only the form model and the "ViewDockingWindows" key.
            // Unlike every OpenDockingViewCommand below, it has no feature tracking GUID and no
            // DockingManagerType.
            var command = new RibbonDropDownOnlyCommand(ParentFormUIModel,"ViewDockingWindows");
            // The first mnemonics position is string.Empty and the second is "dockingviews32". No
            // hotkey is passed, which makes this the only view command here without one. Because
            // the method is protected virtual, a subclass can replace this entry, while the other
            // view methods are private.
            return new RibbonUICommand(command, "ViewDockingWindows", "ViewDockingWindows",
                "ViewDockingWindows", "View_DockingWindowsExtTooltip", string.Empty, "dockingviews32");
        }

        /// <summary>
        /// Opens the element symbology pane, a DockingManagerType.ElementSymbology docking view,
        /// tracked under FeatureTrackingGUIDs.ViewElementSymbology.
        /// </summary>
        private IRibbonUICommand CreateElementSymbologyCommand()
        {
            var elementSymbologyCommand = new OpenDockingViewCommand(ParentFormUIModel,
                DockingManagerType.ElementSymbology,
                FeatureTrackingGUIDs.ViewElementSymbology);
            // Ctrl1 starts the hotkey sequence that runs Ctrl1 through Ctrl9 and then Ctrl0 across
            // the docking-view methods. The second mnemonics key is string.Empty, so only
            // "elementsymbology" is supplied.
            return new RibbonUICommand(elementSymbologyCommand, "ViewElementSymbology", "ViewElementSymbology",
               "ViewElementSymbology", "View_ElementSymbologyExtTooltip", "elementsymbology", string.Empty, RibbonHotKey.Ctrl1);
        }

        /// <summary>
        /// Opens the background layers pane through DockingManagerType.BackgroundLayers.
        /// </summary>
        private IRibbonUICommand CreateBackgroundLayersCommand()
        {
            var backgroundCommand = new OpenDockingViewCommand(ParentFormUIModel,
                DockingManagerType.BackgroundLayers,
                FeatureTrackingGUIDs.ViewBackgroundLayers);
            // Bound to Ctrl2. Like element symbology and contours, it passes string.Empty for the
            // second mnemonics key.
            return new RibbonUICommand(backgroundCommand, "ViewBackgroundLayers", "ViewBackgroundLayers",
               "ViewBackgroundLayers", "View_BackgroundLayersExtTooltip", "backgroundlayers", string.Empty, RibbonHotKey.Ctrl2);
        }

        /// <summary>
        /// Opens the DockingManagerType.DrawingNavigator pane, while the ribbon strings and
        /// tracking GUID use the name "NetworkNavigator".
        /// </summary>
        private IRibbonUICommand CreateNetworkNavigatorCommand()
        {
            var navigatorCommand = new OpenDockingViewCommand(ParentFormUIModel, DockingManagerType.DrawingNavigator,
                FeatureTrackingGUIDs.ViewNetworkNavigator);
            // Bound to Ctrl3. Its mnemonics keys follow the pane type ("drawingnavigator",
            // "drawingnavigator32"), not the ribbon key.
            return new RibbonUICommand(navigatorCommand, "ViewNetworkNavigator", "ViewNetworkNavigator",
               "ViewNetworkNavigator", "View_NetworkNavigatorExtTooltip", 
                "drawingnavigator", "drawingnavigator32", RibbonHotKey.Ctrl3);
        }

        /// <summary>
        /// Opens the selection sets pane and binds it to Ctrl4, with "selectionsets" and
        /// "selectionsets32" as mnemonics keys.
        /// </summary>
        private IRibbonUICommand CreateSelectionSetsCommand()
        {
            var selectionSetCommand = new OpenDockingViewCommand(ParentFormUIModel, DockingManagerType.SelectionSets,
                FeatureTrackingGUIDs.ViewSelectionSets);
            return new RibbonUICommand(selectionSetCommand, "ViewSelectionSets", "ViewSelectionSets",
                "ViewSelectionSets", "View_SelectionSetsExtTooltip",
                "selectionsets", "selectionsets32", RibbonHotKey.Ctrl4);
        }

        /// <summary>
        /// Opens the queries pane through DockingManagerType.Queries.
        /// </summary>
        private IRibbonUICommand CreateQueriesCommand()
        {
            var createQueryCommand = new OpenDockingViewCommand(ParentFormUIModel, DockingManagerType.Queries,
                FeatureTrackingGUIDs.ViewQueries);
            // Bound to Ctrl5. The two mnemonics keys have different stems: "queries" and
            // "query32".
            return new RibbonUICommand(createQueryCommand, "ViewQueries", "ViewQueries",
                "ViewQueries", "View_QueriesExtTooltip",
                "queries", "query32", RibbonHotKey.Ctrl5);
        }

        /// <summary>
        /// Opens the prototypes pane and binds it to Ctrl6, with matching "prototypes" and
        /// "prototypes32" keys.
        /// </summary>
        private IRibbonUICommand CreatePrototypesCommand()
        {
            var prototypesCommand = new OpenDockingViewCommand(ParentFormUIModel, DockingManagerType.Prototypes,
                FeatureTrackingGUIDs.ViewPrototypes);

            return new RibbonUICommand(prototypesCommand, "ViewPrototypes",
                "ViewPrototypes", "ViewPrototypes", "View_PrototypesExtTooltip",
                "prototypes", "prototypes32", RibbonHotKey.Ctrl6);
        }

        /// <summary>
        /// Opens the flex tables pane, tracked under FeatureTrackingGUIDs.ViewFlextables.
        /// </summary>
        private IRibbonUICommand CreateFlexTablesCommand()
        {
            var flexTablesCommand = new OpenDockingViewCommand(ParentFormUIModel, DockingManagerType.FlexTables,
                FeatureTrackingGUIDs.ViewFlextables);

            // Bound to Ctrl7. The mnemonics keys differ in number: "flextables" and "flextable32".
            return new RibbonUICommand(flexTablesCommand, "ViewFlexTables",
                "ViewFlexTables", "ViewFlexTables", "View_FlexTablesExtTooltip",
                "flextables", "flextable32", RibbonHotKey.Ctrl7);
        }

        /// <summary>
        /// Opens the graphs pane through DockingManagerType.Graphs.
        /// </summary>
        private IRibbonUICommand CreateGraphsCommand()
        {
            var graphCommand = new OpenDockingViewCommand(ParentFormUIModel, DockingManagerType.Graphs,
                FeatureTrackingGUIDs.ViewGraphs);

            // Bound to Ctrl8. The mnemonics keys are "graph" and "graphs32".
            return new RibbonUICommand(graphCommand, "ViewGraphs",
                "ViewGraphs", "ViewGraphs", "View_GraphsExtTooltip",
                "graph", "graphs32", RibbonHotKey.Ctrl8);
        }

        /// <summary>
        /// Opens the quick graph pane, a separate DockingManagerType.QuickGraph view, even though
        /// the local variable is named graphCommand as in the method above.
        /// </summary>
        private IRibbonUICommand CreateQuickGraphCommand()
        {
            var graphCommand = new OpenDockingViewCommand(ParentFormUIModel, DockingManagerType.QuickGraph,
                FeatureTrackingGUIDs.ViewQuickGraph);

            // CtrlShift8 shares the digit with the graphs command's Ctrl8, and the added Shift
            // keeps the two bindings distinct.
            return new RibbonUICommand(graphCommand, "ViewQuickGraph",
                "ViewQuickGraph", "ViewQuickGraph", "View_QuickGraphExtTooltip",
                "quickgraph", "quickgraph32", RibbonHotKey.CtrlShift8);
        }

        /// <summary>
        /// Opens the profiles pane. Its mnemonics keys depend on the running product, and it is the
        /// only view method here with a branch.
        /// </summary>
        private IRibbonUICommand CreateProfilesCommand()
        {
            // The default keys "profile" and "profile32" apply to every product not listed in the
            // condition below.
            string mnemonicsKey = "profile";
            string mnemonicsKey32 = "profile32";
            // HmiProduct is cast to HmiProductBeta and compared three times. For example,
            // HammerStudio, SewerCad or WaterGEMS switch the keys to "profilepressure" and
            // "profilepressure32", while any other value keeps "profile" and "profile32".
            if ((HmiProductBeta)ParentFormUIModel.ApplicationModel.Description.HmiProduct ==  HmiProductBeta.HammerStudio ||
                ((HmiProductBeta)ParentFormUIModel.ApplicationModel.Description.HmiProduct ==  HmiProductBeta.SewerCad) ||
                ((HmiProductBeta)ParentFormUIModel.ApplicationModel.Description.HmiProduct ==  HmiProductBeta.WaterGEMS))
            {
                mnemonicsKey = "profilepressure";
                mnemonicsKey32 = "profilepressure32";
            }

            // The pane type and tracking GUID are the same in both branches; only the mnemonics
            // keys passed below change.
            var profileCommand = new OpenDockingViewCommand(ParentFormUIModel, DockingManagerType.Profiles,
                FeatureTrackingGUIDs.ViewProfiles);
            // Bound to Ctrl9. The two mnemonics keys chosen above fill the positions that the
            // other view methods fill with literals.
            return new RibbonUICommand(profileCommand, "ViewProfiles",
                "ViewProfiles", "ViewProfiles", "View_ProfilesExtTooltip",
                mnemonicsKey, mnemonicsKey32, RibbonHotKey.Ctrl9);
        }

        /// <summary>
        /// Opens the contours pane through DockingManagerType.Contour, tracked under
        /// FeatureTrackingGUIDs.ViewContours.
        /// </summary>
        private IRibbonUICommand CreateContoursCommand()
        {
            var contoursCommand = new OpenDockingViewCommand(ParentFormUIModel, DockingManagerType.Contour,
                FeatureTrackingGUIDs.ViewContours);
            // Bound to Ctrl0, which ends the Ctrl1 to Ctrl0 sequence. Only "contours" is supplied
            // as a mnemonics key, and the second is string.Empty.
            return new RibbonUICommand(contoursCommand, "ViewContours",
                "ViewContours", "ViewContours", "View_ContoursExtTooltip",
                "contours", string.Empty, RibbonHotKey.Ctrl0);
        }

        #endregion

    }
}
