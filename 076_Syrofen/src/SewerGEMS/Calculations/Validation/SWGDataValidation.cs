/*
 * Checks a SewerGEMS network's data before a run by extending the shared validation base with
 * three extra element kinds and with SewerGEMS-specific validators. Both constructors hand their
 * inputs to the base and then cache the junction chamber, pressure pipe and pressure junction
 * managers from the domain data set. When the base calls ValidateSewGEMSElements, each of the
 * three kinds is checked in turn as one progress task over its element IDs. Only elements active
 * in the topology are validated, and each loop stops early on cancellation. The remaining
 * overrides are factories the base uses to get SWG subclasses for manholes, catch basins, wet
 * wells, ponds, cross-section nodes, conduits, calculation options, input data and the network
 * builder.
 */
using System.Collections;
using Syrofen.Calculations.Dynamic.InputCreator;
using Syrofen.Calculations.StormSewer;
using Syrofen.Ixsalio.ModelingObjects.Dynamic;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.LicensingFacade;
using Syrofen.Garvivik.Validation;
using Syrofen.SewerGEMS.Calculations.Dynamic.InputCreator;
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;

namespace Syrofen.SewerGEMS.Calculations.Validation
{

  public class SWGDataValidation : DataValidationBase
  {
    /// <summary>
    /// Set by InitializeManagers in both constructors, so all three managers exist before any
    /// validation method runs.
    /// </summary>
    private JunctionChamberElementManager jcMan;
    /// <summary>
    /// Also backs NumberOfPressurePipes.
    /// </summary>
    private PressurePipeElementManager ppMan;
    private PressureJunctionElementManager pjMan;
    public SWGDataValidation(IxsalioDomainNetworkElementInput networkinput, 
                            IxsalioSupportNetworkElementInput supportinput,
                            IHydrologyHydraulicsRunner hhRunner,
                            ICalculationOptions calcOptions,
                            IUserNotificationManager amanagerUserNotifications, 
                            IDictionary anumericFormatterMap,
                            object aobjectOwnerWindow,
                            License license)
      : base(networkinput, supportinput, hhRunner, calcOptions, amanagerUserNotifications, anumericFormatterMap,
             aobjectOwnerWindow, license)
    {
      InitializeManagers(networkinput);
    }

    /// <summary>
    /// Same as the other constructor, but it also passes linkIdParserUISameDirectionTable to the
    /// base.
    /// </summary>
    public SWGDataValidation(IxsalioDomainNetworkElementInput networkinput,
      IxsalioSupportNetworkElementInput supportinput,
      IHydrologyHydraulicsRunner hhRunner,
      ICalculationOptions calcOptions,
      Hashtable linkIdParserUISameDirectionTable,
      IUserNotificationManager amanagerUserNotifications,
      IDictionary anumericFormatterMap,
      object aobjectOwnerWindow,
      License license)
      : base(networkinput, supportinput, hhRunner, calcOptions, linkIdParserUISameDirectionTable,
             amanagerUserNotifications, anumericFormatterMap, aobjectOwnerWindow, license)
    {
      InitializeManagers(networkinput);
    }

    /// <summary>
    /// Requires the domain data set to be a IxsalioDomainDataSet; otherwise the casts throw.
    /// </summary>
    private void InitializeManagers(IxsalioDomainNetworkElementInput networkinput)
    {
      jcMan = ((IxsalioDomainDataSet)networkinput.DomainDataSet).JunctionChamberElementManager;
      ppMan = ((IxsalioDomainDataSet)networkinput.DomainDataSet).PressurePipeElementManager;
      pjMan = ((IxsalioDomainDataSet)networkinput.DomainDataSet).PressureJunctionElementManager;
    }


    /// <summary>
    /// The order is fixed: junction chambers, then pressure pipes, then pressure junctions. Each
    /// kind has its own progress task. After a cancellation breaks one loop, the later kinds still
    /// start and each processes its first element before its own cancellation check.
    /// </summary>
    protected override void ValidateSewGEMSElements()
    {
      ValidateJunctionChambers();
      ValidatePressurePipes();
      ValidatePressureJunctions();
    }

    private void ValidateJunctionChambers()
    {
      HmIDCollection jcIds = jcMan.ElementIDs();
      // With no junction chambers, no validator is built and no empty task is added.
      if (jcIds.Count > 0)
      {
        // One validator instance is reused for every ID in the loop.
        JunctionChamberValidation jcValidate = new JunctionChamberValidation(NetworkInput, SupportInput,
          InputData, UserNotifications, NumericFormatterMap, License);
        AddTask(TextManager.Current["SWGDataValidationValidateJunctionChamber"], jcIds.Count);
        for (int jcIDsIndex = 0; jcIDsIndex < jcIds.Count; jcIDsIndex++)
        {
          int jcId = jcIds[jcIDsIndex];
          // Junction chambers are nodes, so activity is looked up through the node input; inactive
          // ones are skipped without any check.
          if (NetworkInput.BaseNodeInput().HMIActiveTopologyIsActive((jcId)))
          {
            jcValidate.Validate(jcId);
          }
          // The step advances for inactive elements too, so with 5 IDs of which 2 are inactive the
          // task still reaches 5 of 5 steps.
          IncrementTaskStep();
          // Cancellation is checked after each element, so the element in progress is finished
          // first. Breaking still reaches EndTask, so the task is closed.
          if (CancelledValidation())
          {
            break;
          }
        }
        EndTask();
      }
    }

    private void ValidatePressurePipes()
    {
      HmIDCollection idCollection = ppMan.ElementIDs();
      if (idCollection.Count > 0)
      {
        // Unlike the two node validators, this one also receives the calculation options.
        PressurePipeValidation validate = new PressurePipeValidation(calcOptions, NetworkInput, SupportInput,
          InputData, UserNotifications, NumericFormatterMap, License);
        AddTask(TextManager.Current["SWGDataValidationValidatePressurePipes"], idCollection.Count);
        for (int index = 0; index < idCollection.Count; index++)
        {
          int id = idCollection[index];
          // Pressure pipes are links, so unlike the other two loops, activity comes from the link
          // input.
          if (NetworkInput.BaseLinkInput().HMIActiveTopologyIsActive((id)))
          {
            validate.Validate(id);
          }
          IncrementTaskStep();
          if (CancelledValidation())
          {
            break;
          }
        }
        EndTask();
      }
    }

    private void ValidatePressureJunctions()
    {
      HmIDCollection idCollection = pjMan.ElementIDs();
      if (idCollection.Count > 0)
      {
        PressureJunctionValidation validate = new PressureJunctionValidation(NetworkInput, SupportInput,
          InputData, UserNotifications, NumericFormatterMap, License);
        AddTask(TextManager.Current["SWGDataValidationValidatePressureJunctions"], idCollection.Count);
        for (int index = 0; index < idCollection.Count; index++)
        {
          int id = idCollection[index];
          if (NetworkInput.BaseNodeInput().HMIActiveTopologyIsActive((id)))
          {
            validate.Validate(id);
          }
          IncrementTaskStep();
          if (CancelledValidation())
          {
            break;
          }
        }
        EndTask();
      }
    }

    /// <summary>
    /// Builds SWG input data for the scenario from the two inputs, with the two remaining
    /// constructor arguments null. It is then marked as not part of a running calculation.
    /// </summary>
    protected override InputData GetInputData(int scenarioId, DomainNetworkElementInput networkinput,
                                          SupportElementElementInput supportinput,
                                          IList userNotificationList,
                                          IDictionary numericFormatterMap)
    {
      SWGInputData inputData = new SWGInputData(scenarioId, networkinput, supportinput, null, null);
      inputData.IsRunningCalculation = false;
      return inputData;
    }

    /// <summary>
    /// Each of these calls builds a fresh validator from the current inputs and input data; nothing
    /// is cached between runs.
    /// </summary>
    protected override void ValidateUnitSanitaryLoad()
    {
      UnitSanitaryLoadValidation validate = new UnitSanitaryLoadValidation(NetworkInput,
                                                      SupportInput, InputData, UserNotifications, NumericFormatterMap, License);
      validate.ValidateInValidation();
    }

    protected override void ValidatePatternData()
    {
      PatternValidation validate = new PatternValidation(NetworkInput, SupportInput,
                                                              InputData, UserNotifications, NumericFormatterMap, License);
      validate.ValidateInValidation();
    }

    protected override ManholeValidation GetManholeValidation()
    {
        return new SWGManholeValidation(NetworkInput, SupportInput,
                                        InputData, UserNotifications, NumericFormatterMap, License);
    }

    protected override CatchbasinValidation GetCatchbasinValidation()
    {
      return new SWGCatchbasinValidation(NetworkInput, SupportInput,
                                      InputData, UserNotifications, NumericFormatterMap, License);
    }

    protected override WetWellValidation GetWetWellValidation()
    {
      return new SWGWetWellValidation(NetworkInput, SupportInput,
                                      InputData, UserNotifications, NumericFormatterMap, License);
    }
    
    /// <summary>
    /// Only the pond and conduit validators receive DrainageMasterCalculator.
    /// </summary>
    protected override PondValidation GetPondValidation()
    {
      return new SWGPondValidation(NetworkInput, SupportInput, DrainageMasterCalculator,
                                   InputData, UserNotifications, NumericFormatterMap, License);
    }

    protected override CrossSectionNodeValidation  GetCrossSectionNodeValidation()
    {
      return new SWGCrossSectionNodeValidation(NetworkInput, SupportInput,
                                      InputData, UserNotifications, NumericFormatterMap, License);
    }
    /// <summary>
    /// The conduit validator is the only one given the calculation options, the drainage calculator
    /// and linkIdParserUISameDirectionTable together.
    /// </summary>
    protected override ConduitValidation  GetConduitValidation()
    {
      return new SWGConduitValidation(NetworkInput, SupportInput,
                                      calcOptions, InputData, DrainageMasterCalculator, linkIdParserUISameDirectionTable,
                                      UserNotifications, NumericFormatterMap, License);
    }

    protected override CalculationOptionValidation GetCalculationOptionValidation()
    {
      // Built from scenarioId and the options rather than from the network inputs; the final
      // argument is false.
      return new SWGCalculationOptionValidation(scenarioId, calcOptions, UserNotifications, NumericFormatterMap, false);
    }

    protected override global::Syrofen.Calculations.Dynamic.InputCreator.NetworkBuilder NewNetworkBuilder(DomainNetworkElementInput networkInput,
                                                        InputData inputData)
    {
      // The two trailing arguments are passed as null.
      return new SWGNetworkBuilder(networkInput, inputData, UserNotifications, null, null);
    }

    /// <summary>
    /// Counts pressure pipes through the manager cached in the constructor, so it relies on
    /// InitializeManagers having run.
    /// </summary>
    protected override int NumberOfPressurePipes
    {
      get { return ppMan.Count; }
    }
  }
}
