using System.ComponentModel;
using System.Security;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml.Serialization;

using Syrofen.Drawing.Domain;
using Syrofen.Domain;
using Syrofen.Drawing.UI.Integration.Support.Commands.CONNECT;
using Syrofen.Drawing.UI.Integration.Support.Commands.Drawing;
using Syrofen.Drawing.UI.Integration.Support.Commands.Help;
using Syrofen.Drawing.UI.Integration.Support.Commands.View;
using Syrofen.Framework;
using Syrofen.Framework.Application;
using Syrofen.Framework.UI.Integration;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Drawing;
using Syrofen.Drawing.Control.Application;
using Syrofen.Framework.Windows.Forms;
using Syrofen.ProjectWiseFacade;
#if ADM
using Syrofen.Framework.Application.Security;
using Syrofen.Framework.Windows.Forms.Security;
#else
#endif


namespace Syrofen.Drawing.UI.Integration.Support.Commands
{
  public abstract partial class RibbonUICommandFactoryBase : IRibbonUICommandFactory
  {

    #region Drawing Commands

    IRibbonUICommand CreateSBADischargeToAtmosphereCommand()
    {
      SelectByAttributeCommand dischargeToAtmosphereCmd = new SelectByAttributeCommand(ParentFormUIModel,
                                                                                       DrawingControlDelegate, DomainElementType.DischargeToAtmosphere);
      string dischargeToAtmosphereString = "SBAPaletteDischargeToAtmosphere";
      RibbonUICommand ribbonUICmd = new RibbonUICommand(dischargeToAtmosphereCmd, dischargeToAtmosphereString,
        dischargeToAtmosphereString, dischargeToAtmosphereString, dischargeToAtmosphereString + "ExtTooltip", "dischargetoatomsphere");
      return ribbonUICmd;
    }

    IRibbonUICommand CreateSBAFCVCommand()
    {
      SelectByAttributeCommand fcvCmd = new SelectByAttributeCommand(ParentFormUIModel, DrawingControlDelegate, DomainElementType.FCVElementManager);
      string fcvString = "SBAPaletteFlowControlValve";
      RibbonUICommand ribbonUICmd = new RibbonUICommand(fcvCmd, fcvString, fcvString, fcvString, fcvString + "ExtTooltip", "fcv");
      return ribbonUICmd;
    }

    IRibbonUICommand CreateSBAGPVCommand()
    {
      SelectByAttributeCommand gpvCmd = new SelectByAttributeCommand(ParentFormUIModel, DrawingControlDelegate,
        DomainElementType.GPVElementManager);
      string gpvString = "SBAPaletteGeneralPurposeValve";
      RibbonUICommand ribbonUICmd = new RibbonUICommand(gpvCmd, gpvString, gpvString, gpvString, gpvString + "ExtTooltip", "gpv");
      return ribbonUICmd;
    }

    IRibbonUICommand CreateSBAGutterCommand()
    {
      SelectByAttributeCommand gutterCmd = new SelectByAttributeCommand(ParentFormUIModel, DrawingControlDelegate, DomainElementType.GutterLinkElementManager);
      string gutterString = "SBAPaletteGutter";
      RibbonUICommand ribbonUICmd = new RibbonUICommand(gutterCmd, gutterString, gutterString, gutterString,
        gutterString + "ExtTooltip", "gutter", "gutter32");
      return ribbonUICmd;
    }

    IRibbonUICommand CreateSBACheckValveCommand()
    {
      SelectByAttributeCommand hammerCheckValveCmd = new SelectByAttributeCommand(ParentFormUIModel, DrawingControlDelegate, DomainElementType.CheckValve);
      string hammerCheckValveString = "SBAPaletteHammerCheckValve";
      RibbonUICommand ribbonUICmd = new RibbonUICommand(hammerCheckValveCmd, hammerCheckValveString, hammerCheckValveString, hammerCheckValveString, hammerCheckValveString + "ExtTooltip", "checkvalve");
      return ribbonUICmd;
    }

    IRibbonUICommand CreateSBAHeadwallCommand()
    {
      SelectByAttributeCommand headwallCmd = new SelectByAttributeCommand(ParentFormUIModel, DrawingControlDelegate, DomainElementType.Headwall);
      string headwallString = "SBAPaletteHeadwall";
      RibbonUICommand ribbonUICmd = new RibbonUICommand(headwallCmd, headwallString, headwallString, headwallString, headwallString + "ExtTooltip", "headwall");
      return ribbonUICmd;
    }

    IRibbonUICommand CreateSBAHydrantCommand()
    {
      SelectByAttributeCommand hydrantCmd = new SelectByAttributeCommand(ParentFormUIModel, DrawingControlDelegate, DomainElementType.IdahoHydrantElementManager);
      string hydrantString = "SBAPaletteHydrant";
      RibbonUICommand ribbonUICmd = new RibbonUICommand(hydrantCmd, hydrantString, hydrantString, hydrantString, hydrantString + "ExtTooltip", "hydrant");
      return ribbonUICmd;
    }

    IRibbonUICommand CreateSBAHydroTankCommand()
    {
      SelectByAttributeCommand hydroTankCmd = new SelectByAttributeCommand(ParentFormUIModel, DrawingControlDelegate, DomainElementType.HydropneumaticTankElementManager);
      string hydroTankString = "SBAPaletteHydropneumaticTank";
      RibbonUICommand ribbonUICmd = new RibbonUICommand(hydroTankCmd, hydroTankString, hydroTankString, hydroTankString, hydroTankString + "ExtTooltip", "hydrotank", "hydrotank32");
      return ribbonUICmd;
    }

    IRibbonUICommand CreateSBAIsolationValveCommand()
    {
      SelectByAttributeCommand isValveCmd = new SelectByAttributeCommand(ParentFormUIModel, DrawingControlDelegate, DomainElementType.PressureIsolationValveElementManager);
      string isValveString = "SBAPaletteIsolationValve";
      RibbonUICommand ribbonUICmd = new RibbonUICommand(isValveCmd, isValveString, isValveString, isValveString, isValveString + "ExtTooltip", "isolationvalve");
      return ribbonUICmd;
    }

    IRibbonUICommand CreateSBATransitionCommand()
    {
      SelectByAttributeCommand transitionCmd = new SelectByAttributeCommand(ParentFormUIModel, DrawingControlDelegate, DomainElementType.Transition);
      string transitionString = "SBAPaletteJunctionChamber";
      RibbonUICommand ribbonUICmd = new RibbonUICommand(transitionCmd, transitionString, transitionString, transitionString, transitionString + "ExtTooltip", "junctionchamber");
      return ribbonUICmd;
    }

    IRibbonUICommand CreateSBALateralCommand()
    {
      SelectByAttributeCommand lateralCmd = new SelectByAttributeCommand(ParentFormUIModel, DrawingControlDelegate,
        DomainElementType.LateralLinkElementManager);
      string lateralString = "SBAPaletteLateralLink";
      RibbonUICommand ribbonUICmd = new RibbonUICommand(lateralCmd, lateralString, lateralString, lateralString,
        lateralString + "ExtTooltip", "lateralpipe", "lateralpipe32");
      return ribbonUICmd;
    }

    IRibbonUICommand CreateSBALIDCommand()
    {
      SelectByAttributeCommand lidCmd = new SelectByAttributeCommand(ParentFormUIModel, DrawingControlDelegate, DomainElementType.LIDElementManager);
      string lidString = "SBAPaletteLID";
      RibbonUICommand ribbonUICmd = new RibbonUICommand(lidCmd, lidString, lidString, lidString, lidString + "ExtTooltip", "lid");
      return ribbonUICmd;
    }

    IRibbonUICommand CreateSBAManholeCommand()
    {

      SelectByAttributeCommand manholeCmd = new SelectByAttributeCommand(ParentFormUIModel, DrawingControlDelegate,
        DomainElementType.ManholeElementManager);
      string manholeString = "SBAPaletteManhole";
      RibbonUICommand ribbonUICmd = new RibbonUICommand(manholeCmd, manholeString, manholeString, manholeString,
        manholeString + "ExtTooltip", "manhole", "manhole32");
      return ribbonUICmd;
    }

    IRibbonUICommand CreateSBAOrificeBetweenPipesCommand()
    {
      SelectByAttributeCommand orificeBetweenPipesCmd = new SelectByAttributeCommand(ParentFormUIModel, DrawingControlDelegate,
        DomainElementType.OrificeBetweenTwoPipes);
      string orificeBetweenPipesString = "SBAPaletteOrificeBetweenPipes";
      RibbonUICommand ribbonUICmd = new RibbonUICommand(orificeBetweenPipesCmd, orificeBetweenPipesString, orificeBetweenPipesString, orificeBetweenPipesString,
        orificeBetweenPipesString + "ExtTooltip", "orificebetweenpipes");
      return ribbonUICmd;
    }

    IRibbonUICommand CreateSBAOutfallCommand()
    {
      SelectByAttributeCommand OutfallCmd = new SelectByAttributeCommand(ParentFormUIModel, DrawingControlDelegate, DomainElementType.OutfallElementManager);
      string OutfallString = "SBAPaletteOutfall";
      RibbonUICommand ribbonUICmd = new RibbonUICommand(OutfallCmd, OutfallString, OutfallString, OutfallString, OutfallString + "ExtTooltip", "outfall");
      return ribbonUICmd;
    }

    IRibbonUICommand CreateSBAPeriodicHeadFlowCommand()
    {
      SelectByAttributeCommand connectionCmd = new SelectByAttributeCommand(ParentFormUIModel, DrawingControlDelegate,
        DomainElementType.PeriodicHeadFlow);
      string connectString = "SBAPalettePeriodic";
      RibbonUICommand ribbonUICmd = new RibbonUICommand(connectionCmd, connectString, connectString, connectString,
        connectString + "ExtTooltip", "periodicheadflow");
      return ribbonUICmd;
    }

    IRibbonUICommand CreateSBAPondCommand()
    {
      SelectByAttributeCommand pondCmd = new SelectByAttributeCommand(ParentFormUIModel, DrawingControlDelegate, DomainElementType.PondElementManager);
      string pondString = "SBAPalettePond";
      RibbonUICommand ribbonUICmd = new RibbonUICommand(pondCmd, pondString, pondString, pondString, pondString + "ExtTooltip", "pond");
      return ribbonUICmd;
    }

    IRibbonUICommand CreateSBAPondOutletStructureCommand()
    {
      SelectByAttributeCommand pondOutletLinkCmd = new SelectByAttributeCommand(ParentFormUIModel, DrawingControlDelegate, DomainElementType.PondOutletLink);
      string pondOutletLinkString = "SBAPalettePondOutletStructure";
      RibbonUICommand ribbonUICmd = new RibbonUICommand(pondOutletLinkCmd, pondOutletLinkString, pondOutletLinkString, pondOutletLinkString, pondOutletLinkString + "ExtTooltip", "pondoutletlink");
      return ribbonUICmd;
    }

    IRibbonUICommand CreateSBAPBVCommand()
    {
      SelectByAttributeCommand pbvCmd = new SelectByAttributeCommand(ParentFormUIModel, DrawingControlDelegate,
        DomainElementType.PBVElementManager);
      string pbvString = "SBAPalettePressureBreakerValve";
      RibbonUICommand ribbonUICmd = new RibbonUICommand(pbvCmd, pbvString, pbvString, pbvString,
        pbvString + "ExtTooltip", "pbv");
      return ribbonUICmd;
    }

    IRibbonUICommand CreateSBAPressureJunctionCommand()
    {
      HmiProductBeta hmiProduct =
        (HmiProductBeta)ParentFormUIModel.ApplicationModel.Description.HmiProduct;

      DomainElementType junctionType;
      switch (hmiProduct)
      {
        case HmiProductBeta.HydroFlowModeler:
        case HmiProductBeta.HydroFlowPlus:
        case HmiProductBeta.HydroFlowEngine:
          junctionType = DomainElementType.TrafficJunction;
          break;
        default:
          junctionType = DomainElementType.PressureJunctionElementManager;
          break;
      }

      SelectByAttributeCommand presJuncCmd = new SelectByAttributeCommand(ParentFormUIModel, DrawingControlDelegate, junctionType);

      string presJuncString = "SBAPalettePressureJunction";

      RibbonUICommand ribbonUICmd = new RibbonUICommand(presJuncCmd, presJuncString, presJuncString,
        presJuncString, presJuncString + "ExtTooltip", "pressurejunction", "pressurejunction32");
      return ribbonUICmd;
    }

    IRibbonUICommand CreateSBAPressurePipeCommand()
    {
      HmiProductBeta hmiProduct =
        (HmiProductBeta)ParentFormUIModel.ApplicationModel.Description.HmiProduct;

      DomainElementType pipeType;
      switch (hmiProduct)
      {
        case HmiProductBeta.HydroFlowModeler:
        case HmiProductBeta.HydroFlowPlus:
        case HmiProductBeta.HydroFlowEngine:
          pipeType = DomainElementType.TrafficLane;
          break;
        default:
          pipeType = DomainElementType.PressurePipeElementManager;
          break;
      }

      SelectByAttributeCommand pressurePipeCmd = new SelectByAttributeCommand(ParentFormUIModel, DrawingControlDelegate, pipeType);

      string pipeString = "SBAPalettePressurePipe";

      RibbonUICommand ribbonUICmd = new RibbonUICommand(pressurePipeCmd, pipeString, pipeString,
        pipeString, pipeString + "ExtTooltip", "pressurepipe", "pressurepipe32");
      return ribbonUICmd;
    }

    IRibbonUICommand CreateSBAPRVCommand()
    {
      SelectByAttributeCommand prvCmd = new SelectByAttributeCommand(ParentFormUIModel, DrawingControlDelegate, DomainElementType.PRVElementManager);
      string prvString = "SBAPalettePressureReducingValve";
      RibbonUICommand ribbonUICmd = new RibbonUICommand(prvCmd, prvString, prvString, prvString, prvString + "ExtTooltip", "prv");
      return ribbonUICmd;
    }

    IRibbonUICommand CreateSBAPSVCommand()
    {
      SelectByAttributeCommand psvCmd = new SelectByAttributeCommand(ParentFormUIModel, DrawingControlDelegate, DomainElementType.PSVElementManager);
      string psvString = "SBAPalettePressureSustainingValve";
      RibbonUICommand ribbonUICmd = new RibbonUICommand(psvCmd, psvString, psvString, psvString, psvString + "ExtTooltip", "psv");
      return ribbonUICmd;
    }

    IRibbonUICommand CreateSBAPropertyConnectionCommand()
    {
      SelectByAttributeCommand customerCmd = new SelectByAttributeCommand(ParentFormUIModel, DrawingControlDelegate,
        DomainElementType.CustomerNodeElementManager);
      string customerString = "SBAPalettePropertyConnection";
      RibbonUICommand ribbonUICmd = new RibbonUICommand(customerCmd, customerString, customerString, customerString,
        customerString + "ExtTooltip", "customer");
      return ribbonUICmd;
    }

    IRibbonUICommand CreateSBAPumpCommand()
    {
      SelectByAttributeCommand pumpCmd = new SelectByAttributeCommand(ParentFormUIModel, DrawingControlDelegate, DomainElementType.PumpElementManager);
      string pumpString = "SBAPalettePump";
      RibbonUICommand ribbonUICmd = new RibbonUICommand(pumpCmd, pumpString, pumpString, pumpString, pumpString + "ExtTooltip", "pump");
      return ribbonUICmd;
    }

    IRibbonUICommand CreateSBAPumpStationCommand()
    {
      SelectByAttributeCommand pumpStationCmd = new SelectByAttributeCommand(ParentFormUIModel, DrawingControlDelegate, DomainElementType.PumpStationElementManager);
      string pumpStationString = "SBAPalettePumpStation";
      RibbonUICommand ribbonUICmd = new RibbonUICommand(pumpStationCmd, pumpStationString, pumpStationString, pumpStationString, 
                                                        pumpStationString , "idahopumpstation");
      return ribbonUICmd;
    }

    IRibbonUICommand CreateSBAReservoirCommand()
    {
      SelectByAttributeCommand reservoirCmd = new SelectByAttributeCommand(ParentFormUIModel, DrawingControlDelegate, DomainElementType.IdahoReservoirElementManager);
      string reservoirString = "SBAPaletteReservoir";
      RibbonUICommand ribbonUICmd = new RibbonUICommand(reservoirCmd, reservoirString, reservoirString, reservoirString, reservoirString + "ExtTooltip", "reservoir");
      return ribbonUICmd;
    }

    IRibbonUICommand CreateSBARuptureDiskCommand()
    {
      SelectByAttributeCommand ruptureDiskCmd = new SelectByAttributeCommand(ParentFormUIModel, DrawingControlDelegate, DomainElementType.RuptureDisk);
      string ruptureDiskString = "SBAPaletteRuptureDisk";
      RibbonUICommand ribbonUICmd = new RibbonUICommand(ruptureDiskCmd, ruptureDiskString, ruptureDiskString, ruptureDiskString, ruptureDiskString + "ExtTooltip", "rupturedisk");
      return ribbonUICmd;
    }

    IRibbonUICommand CreateSBASurgeValveCommand()
    {
      SelectByAttributeCommand surgeValveCmd = new SelectByAttributeCommand(ParentFormUIModel, DrawingControlDelegate, DomainElementType.SavSrvElementManager);
      string surgeValveString = "SBAPaletteSavSrv";
      RibbonUICommand ribbonUICmd = new RibbonUICommand(surgeValveCmd, surgeValveString, surgeValveString, surgeValveString, surgeValveString + "ExtTooltip", "surgevalve");
      return ribbonUICmd;
    }

    IRibbonUICommand CreateSBASCADAElementCommand()
    {
      SelectByAttributeCommand scadaElementCmd = new SelectByAttributeCommand(ParentFormUIModel, DrawingControlDelegate,
        DomainElementType.ScadaElementManager);
      string scadaElementString = "SBAPaletteScadaElement";
      RibbonUICommand ribbonUICmd = new RibbonUICommand(scadaElementCmd, scadaElementString, scadaElementString,
        scadaElementString, scadaElementString + "ExtTooltip", "scadaelement", "scadaelement32");
      return ribbonUICmd;
    }

    IRibbonUICommand CreateSBASpotElevationCommand()
    {
      SelectByAttributeCommand spotElevCmd = new SelectByAttributeCommand(ParentFormUIModel, DrawingControlDelegate, DomainElementType.IdahoSpotElevationElementManager);
      string spotElevString = "SBAPaletteSpotElevation";
      RibbonUICommand ribbonUICmd = new RibbonUICommand(spotElevCmd, spotElevString, spotElevString, spotElevString, spotElevString + "ExtTooltip", "spotelevation");
      return ribbonUICmd;
    }

    IRibbonUICommand CreateSBASurgeTankCommand()
    {
      SelectByAttributeCommand surgeTankCmd = new SelectByAttributeCommand(ParentFormUIModel, DrawingControlDelegate, DomainElementType.SurgeTank);
      string surgeTankString = "SBAPaletteSurgeTank";
      RibbonUICommand ribbonUICmd = new RibbonUICommand(surgeTankCmd, surgeTankString, surgeTankString, surgeTankString, surgeTankString + "ExtTooltip", "surgetank", "surgetank32");
      return ribbonUICmd;
    }

    IRibbonUICommand CreateSBATankCommand()
    {
      SelectByAttributeCommand tankCmd = new SelectByAttributeCommand(ParentFormUIModel, DrawingControlDelegate, DomainElementType.IdahoTankElementManager);
      string tankString = "SBAPaletteTank";
      RibbonUICommand ribbonUICmd = new RibbonUICommand(tankCmd, tankString, tankString, tankString, tankString + "ExtTooltip", "tank");
      return ribbonUICmd;
    }

    IRibbonUICommand CreateSBATapCommand()
    {
      SelectByAttributeCommand tapCmd = new SelectByAttributeCommand(ParentFormUIModel, DrawingControlDelegate, DomainElementType.TapNodeElementManager);
      string tapString = "SBAPaletteTapNode";
      RibbonUICommand ribbonUICmd = new RibbonUICommand(tapCmd, tapString, tapString, tapString, tapString + "ExtTooltip", "tapnode");
      return ribbonUICmd;
    }

    IRibbonUICommand CreateSBATCVCommand()
    {
      SelectByAttributeCommand tcvCmd = new SelectByAttributeCommand(ParentFormUIModel, DrawingControlDelegate,
        DomainElementType.TCVElementManager);
      string tcvString = "SBAPaletteThrottleControlValve";
      RibbonUICommand ribbonUICmd = new RibbonUICommand(tcvCmd, tcvString, tcvString, tcvString,
        tcvString + "ExtTooltip", "tcv");
      return ribbonUICmd;
    }

    IRibbonUICommand CreateSBATurbineCommand()
    {
      SelectByAttributeCommand TurbineCmd = new SelectByAttributeCommand(ParentFormUIModel, DrawingControlDelegate, DomainElementType.TurbineElementManager);
      string TurbineString = "SBAPaletteTurbine";
      RibbonUICommand ribbonUICmd = new RibbonUICommand(TurbineCmd, TurbineString, TurbineString, TurbineString, TurbineString + "ExtTooltip", "turbine");
      return ribbonUICmd;
    }

    IRibbonUICommand CreateSBAValveWithLinearAreaChangeCommand()
    {
      SelectByAttributeCommand valveWithLinearAreaChangeCmd = new SelectByAttributeCommand(ParentFormUIModel, DrawingControlDelegate,
                                                                          DomainElementType.ValveWithLinearAreaChange);
      string valveWithLinearAreaChangeString = "SBAPaletteValveWithLinearAreaChange";
      RibbonUICommand ribbonUICmd = new RibbonUICommand(valveWithLinearAreaChangeCmd, valveWithLinearAreaChangeString, valveWithLinearAreaChangeString, valveWithLinearAreaChangeString, valveWithLinearAreaChangeString + "ExtTooltip", "linearareavalve");
      return ribbonUICmd;
    }

    IRibbonUICommand CreateSBAVSPBCommand()
    {
      SelectByAttributeCommand vspbCmd = new SelectByAttributeCommand(ParentFormUIModel, DrawingControlDelegate,
        DomainElementType.VariableSpeedPumpBatteryElementManager);
      string vspbString = "SBAPaletteVariableSpeedPumpBattery";
      RibbonUICommand ribbonUICmd = new RibbonUICommand(vspbCmd, vspbString, vspbString, vspbString,
        vspbString + "ExtTooltip", "variablespeedpumpbattery");
      return ribbonUICmd;
    }

    IRibbonUICommand CreateSBAWetWellCommand()
    {
      SelectByAttributeCommand wetWellCmd = new SelectByAttributeCommand(ParentFormUIModel, DrawingControlDelegate, DomainElementType.WetWellElementManager);
      string wetWellString = "SBAPaletteWetWell";
      RibbonUICommand ribbonUICmd = new RibbonUICommand(wetWellCmd, wetWellString, wetWellString, wetWellString, wetWellString + "ExtTooltip", "wetwell");
      return ribbonUICmd;
    }

    #endregion

    #region CONNECT Commands

    IRibbonUICommand CreateCONNECTAssociateProjectCommand()
    {
      ICommand cmd = new CONNECTAssociateProjectCommand(ParentFormUIModel);
      return new CONNECTRibbonUICommand(ParentFormUIModel.ApplicationModel.ApplicationEventChannel, cmd, "CONNECTAssociateProjectMenu", "CONNECTAssociateProjectMenu", "CONNECTAssociateProjectMenu", "CONNECTAssociateProjectMenuExtTooltip", string.Empty, "connectassociateproject");
    }

    IRibbonUICommand CreateCONNECTDisassociateProjectCommand()
    {
      ICommand cmd = new CONNECTDisassociateProjectCommand(ParentFormUIModel);
      return new CONNECTRibbonUICommand(ParentFormUIModel.ApplicationModel.ApplicationEventChannel, cmd, "CONNECTDisassociateProjectMenu", "CONNECTDisassociateProjectMenu", "CONNECTDisassociateProjectMenu", "CONNECTDisassociateProjectMenuExtTooltip", string.Empty, "connectdisassociateproject");
    }

    IRibbonUICommand CreateCONNECTPersonalPortalCommand()
    {
      ICommand cmd = new CONNECTPersonalPortalCommand(ParentFormUIModel);
      return new CONNECTRibbonUICommand(ParentFormUIModel.ApplicationModel.ApplicationEventChannel, cmd, "CONNECTPersonalPortalMenu", "CONNECTPersonalPortalMenu", "CONNECTPersonalPortalMenu", "CONNECTPersonalPortalMenuExtTooltip", string.Empty, "connectpersonalportal");
    }

        IRibbonUICommand CreateCONNECTProjectPortalCommand()
        {
            ICommand cmd = new CONNECTProjectPortalCommand(ParentFormUIModel);
            return new CONNECTRibbonUICommand(ParentFormUIModel.ApplicationModel.ApplicationEventChannel, cmd, "CONNECTProjectPortalMenu", "CONNECTProjectPortalMenu", "CONNECTProjectPortalMenu", "CONNECTProjectPortalMenuExtTooltip", string.Empty, "connectprojectportal");
        }

    IRibbonUICommand CreateCONNECTProjectOptionsCommand()
    {
      ICommand cmd = new CONNECTProjectOptionsCommand(ParentFormUIModel);
      return new CONNECTRibbonUICommand(ParentFormUIModel.ApplicationModel.ApplicationEventChannel, cmd, "CONNECTProjectOptionsMenu", "CONNECTProjectOptionsMenu", "CONNECTProjectOptionsMenu", "CONNECTProjectOptionsExtTooltip", "", string.Empty);
    }

        #endregion
        #region Help Commands

    private IRibbonUICommand CreateProductHelpCommand()
    {
      ICommand cmd = new HelpCommand("HelpProductHelp", ParentFormUIModel, CommandType.Help, false, true,
        RibbonServices, GraphicalHelpType.MainHelp);
      ProductNameRibbonUICommand helpProductHelpRuCmd = new ProductNameRibbonUICommand(cmd, "HelpProductHelp",
                                                                                       "HelpProductHelp", "HelpProductHelp",
                                                                                       string.Empty, "help",string.Empty);
      helpProductHelpRuCmd.SetDispatcherElement(RibbonServices.DispatcherElement);
      return helpProductHelpRuCmd;
    }

    private IRibbonUICommand CreateQuickStartLessonsCommand()
    {
      ICommand cmd = new HelpCommand("HelpQuickStartLessons", ParentFormUIModel, CommandType.Help, false, false,
        RibbonServices, GraphicalHelpType.QuickStartLessons);
      RibbonUICommand ribbonUI = new RibbonUICommand(cmd, "HelpQuickStartLessons", "HelpQuickStartLessons",
        "HelpQuickStartLessons", string.Empty, "wizard");
      ribbonUI.SetDispatcherElement(RibbonServices.DispatcherElement);
      return ribbonUI;
    }

    private IRibbonUICommand CreateWelcomeDialogCommand()
    {
      ICommand cmd = new WelcomeDialogCommand(ParentFormUIModel, ParentForm, RibbonServices);
      RibbonUICommand ribbonUI = new RibbonUICommand(cmd, "HelpWelcomeDialog", "HelpWelcomeDialog", "HelpWelcomeDialog", "Help_WelcomeDialogExtTooltip", "helpwelcomedialog");
      ribbonUI.SetDispatcherElement(RibbonServices.DispatcherElement);
      return ribbonUI;
    }

    private IRibbonUICommand CreateCheckForUpdatesCommand()
    {
      ICommand cmd = new HelpCommand("HelpCheckForUpdates", ParentFormUIModel, CommandType.Help, false, true,
        RibbonServices, GraphicalHelpType.CheckForUpdates);
      RibbonUICommand ribbonUI = new RibbonUICommand(cmd, "HelpCheckForUpdates", "HelpCheckForUpdates", "HelpCheckForUpdates", "Help_CheckForUpdatesExtTooltip", "helpserviceixdanixcom");
      ribbonUI.SetDispatcherElement(RibbonServices.DispatcherElement);
      return ribbonUI;
    }
        #endregion
    }
}
