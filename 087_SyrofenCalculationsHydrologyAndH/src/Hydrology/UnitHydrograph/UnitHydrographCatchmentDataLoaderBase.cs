/*
 * Builds and checks the input for one unit-hydrograph catchment by reading values keyed by ID from
 * CatchmentDataLoaderCache and the domain element fields, converted to units such as acres, hours
 * and inches per hour. ReadHeaders lists the records the catchment needs: its own runoff header
 * first, then optional Tc, advanced CN, generic UH, dimensionless UH and LID headers. ReadDataImpl
 * creates the catchment with NewCatchment and fills it in a fixed order (rainfall, UH method type,
 * area, infiltration, Tc, advanced options, catchment data, LIDs). ValidateCriticalData then
 * checks what those steps set, sending problems to FatalErrorMessages, WarningMessages or
 * AddUserNotification. Most steps are virtual, so derived loaders can replace any one of them.
 */
#region Using Directives
using System;
using System.Collections.Generic;

using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Common.Hydrology;
using Syrofen.Calculations.HHSolver.Domain.Common.TimeOfConcentration;
using Syrofen.Calculations.HHSolver.Domain.Hydrology;
using Syrofen.Calculations.HHSolver.Domain.Hydrology.Infiltration;
using Syrofen.Calculations.HHSolver.Domain.Hydrology.UnitHydrograph;
using Syrofen.Calculations.HHSolver.Domain.Hydrology.UnitHydrograph.SCS;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Support.Common.Hydrology;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Support.Common.TimeOfConcentration;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Support.Rainfall;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Library;
using Syrofen.Support.Units;
using Syrofen.Support.User;
#endregion

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydrology.UnitHydrograph
{
  /// <summary>
  /// UnitHydrographCatchmentDataLoaderBase provides base functionality for all catchments that depend on the
  /// ScsUnitHydrographCatchment class i.e. Rational, SCS UH, Santa Barbara, Clark's UH, etc.
  /// </summary>
  public abstract class UnitHydrographCatchmentDataLoaderBase
      : CatchmentDataLoaderBase
  {
    #region Constants

    /// <summary>
    /// Passed as the module-file argument to every user notification raised in this class.
    /// </summary>
    private const int HydraulicsAndHydrologyModuleFile = 6;

    #endregion

    #region Abstract Members

    /// <summary>
    /// Supplies the DataType of the main runoff header built in ReadHeaders, so each derived loader
    /// names its own record type.
    /// </summary>
    protected abstract DataType GetCatchmentDataType();

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of <see cref="UnitHydrographCatchmentDataLoaderBase"/>.
    /// </summary>
    /// <param name="ownerId">The ID of the <see cref="CatchmentDataLoaderBase"/>.</param>
    /// <param name="id">The <see cref="IScsUnitHydrographCatchment"/> ID.</param>
    /// <param name="domainDataSet">The <see cref="IDomainDataSet"/>.</param>
    /// <param name="engineInput">The input <see cref="INumericalEngineInput"/>.</param>
    /// <param name="dataLoaderCache">The <see cref="IDataLoaderCache"/>.</param>
    public UnitHydrographCatchmentDataLoaderBase(int ownerId, int id, IDataLoaderFactory dataReader,
      IDomainDataSet domainDataSet, INumericalEngineInput engineInput, IDataLoaderCache dataLoaderCache)
      : base(ownerId, id, dataReader, domainDataSet, engineInput, dataLoaderCache)
    { }

    #endregion

    #region Overrides of BaseDataLoader

    /// <summary>
    /// Reads the source data for a data input object.
    /// This method calls the <see cref="BaseDataLoader.ReadDataImpl"/> to perform the actual
    /// data loading and input error checking.
    /// </summary>
    /// <param name="args">Optional additional arguments to use to read the data.</param>
    /// <returns>The data object the data reader is being invoked for.</returns>
    /// <exception cref="CalculationException">When there is a fatal error loading the input data.</exception>
    public override IList<IDataHeader> ReadHeaders(params object[] args)
    {
      IList<IDataHeader> dataHeaders = new List<IDataHeader>();
      // The catchment's own runoff header is always first; the optional headers are appended after
      // it in a fixed order: Tc, infiltration, generic UH, dimensionless UH, then LIDs.
      DataHeader runoffHeader = new DataHeader(GetCatchmentDataType(), 3, 6, OwnerID, ID, Label, string.Empty);
      dataHeaders.Add(runoffHeader);

      // A new catchment is created only to hand a typed instance to the header helpers; the `as`
      // cast yields null if NewCatchment returns another type, and the base GetTcHeader and
      // GetInfiltrationHeader never read it.
      ICatchment catchment = NewCatchment();
      IDataHeader additionalHeader = GetTcHeader(catchment as UnitHydrographCatchmentBase);
      if (additionalHeader != null)
      {
        dataHeaders.Add(additionalHeader);
      }

      additionalHeader = GetInfiltrationHeader(catchment as UnitHydrographCatchmentBase);
      if (additionalHeader != null)
      {
        dataHeaders.Add(additionalHeader);
      }

      additionalHeader = LoadGenericUnitHydrographHeader();
      if (additionalHeader != null)
      {
        dataHeaders.Add(additionalHeader);
      }

      additionalHeader = GetDimensionlessUnitHydrographHeader();
      if (additionalHeader != null)
      {
        dataHeaders.Add(additionalHeader);
      }

      // Only GetLocalLIDElementHeaders is consulted here; it returns null in the base, so LID
      // headers appear only when a derived loader overrides it.
      IList<IDataHeader> lidHeaders = GetLocalLIDElementHeaders(ID);
      if (lidHeaders != null)
      {
        foreach (IDataHeader lidHeader in lidHeaders)
        {
          dataHeaders.Add(lidHeader);
        }
      }

      return dataHeaders;
    }


    /// <summary>
    /// Get the calculation type config enum to use for this method of
    /// modeling the hydrology.
    /// </summary>
    /// <returns>The <see cref="CalculationType"/> member corresponding to this method.</returns>
    public override CalculationType GetCalculationType()
    {
      return CalculationType.Hydrograph;
    }


    /// <summary>
    /// Raises both the dedicated nSCSuh counter and the generic Hydrograph count, so each catchment
    /// of this kind is counted once in each.
    /// </summary>
    public override void IncrementCalculationCount(ICalculationTypeConfiguration configuration)
    {
      configuration.nSCSuh++;
      configuration.IncrementCountFor(CalculationType.Hydrograph);
    }


    /// <summary>
    /// Creates a fully loaded <see cref="IScsUnitHydrographCatchment"/> instance. 
    /// </summary>
    /// <param name="args">No additional arguments are required.</param>
    /// <returns>An instance of <see cref="IScsUnitHydrographCatchment"/>.</returns>
    /// <exception cref="CalculationException">When there is a fatal error
    /// loading the input data..</exception>
    protected override IHHElement ReadDataImpl(params object[] args)
    {
      // The load steps run in this order and share this one instance; validation reads what they
      // set: PerviousArea, InfiltrationMethod, AreaDefinitionType, TimeOfConcentration and
      // AdvancedOptions.
      UnitHydrographCatchmentBase catchment = NewCatchment() as UnitHydrographCatchmentBase;

      LoadRainfall(catchment);
      LoadUnitHydrographMethodType(catchment);
      LoadArea(catchment);
      LoadInfiltration(catchment);
      LoadTc(catchment);
      LoadAdvancedOptions(catchment);
      LoadCatchmentData(catchment);
      LoadLIDs(catchment);

      // ValidateImpl calls ReadData and then ValidateCriticalData itself, so the check here is
      // skipped while IsValidating is set.
      if (!IsValidating)
      {
        ValidateCriticalData(catchment);
      }

      return catchment;
    }


    /// <summary>
    /// Rebuilds the catchment through ReadData and then runs the same critical checks; isComputing
    /// does not change what is checked.
    /// </summary>
    protected override void ValidateImpl(bool isComputing)
    {

      UnitHydrographCatchmentBase catchment = ReadData() as UnitHydrographCatchmentBase;
      ValidateCriticalData(catchment);

    }

    #endregion

    #region Virtual Methods

    /// <summary>
    /// Hook that does nothing in the base; derived loaders override it to set the catchment's unit
    /// hydrograph method before area and infiltration are loaded.
    /// </summary>
    protected virtual void LoadUnitHydrographMethodType(UnitHydrographCatchmentBase catchment)
    {
      // Do nothing
    }

    protected virtual IList<IDataHeader> GetLIDElementHeaders(int catchmentDomainElementID)
    {
      return null;
    }

    /// <summary>
    /// Returns null in the base, which ReadHeaders treats as no LID headers.
    /// </summary>
    protected virtual IList<IDataHeader> GetLocalLIDElementHeaders(int catchmentID)
    {
      return null;
    }

    protected virtual IDataHeader GetDimensionlessUnitHydrographHeader()
    {
      return null;
    }

    protected virtual IDataHeader LoadGenericUnitHydrographHeader()
    {
      return null;
    }


    /// <summary>
    /// When the cache flags a scaled area, that value is used as is; otherwise the raw area is read
    /// and a NaN becomes 0. ValidateArea then reports 0 as invalid wherever area is checked. Either
    /// way the whole value goes into PerviousArea, and the impervious part is read separately in
    /// ReadImperviousData.
    /// </summary>
    protected virtual void LoadArea(UnitHydrographCatchmentBase catchment)
    {
      if (CatchmentDataLoaderCache.UseScaledArea(ID))
      {
        catchment.PerviousArea = CatchmentDataLoaderCache.ScaledArea(ID, UnitConversionManager.UnitIndex.Acres);
      }
      else
      {
        double value = CatchmentDataLoaderCache.Area(ID, UnitConversionManager.UnitIndex.Acres);

        if (double.IsNaN(value))
        {
          value = 0;
        }

        catchment.PerviousArea = value;
      }
    }


    /// <summary>
    /// A separate FRMRNFCN header is needed only for SCS curve number with Advanced CN input; every
    /// other combination returns null. This is the same condition under which GetAreaDefinitionType
    /// picks Advanced.
    /// </summary>
    protected virtual IDataHeader GetInfiltrationHeader(UnitHydrographCatchmentBase catchment)
    {
      IDataHeader infiltrationHeader = null;
      if (CatchmentDataLoaderCache.LossMethodType(ID) == LossMethodTypeEnum.ScsCurveNumber &&
        CatchmentDataLoaderCache.CNInputType(ID) == CNInputTypeEnum.Advanced)
      {
        infiltrationHeader = new DataHeader(DataType.FRMRNFCN, 3, 6, OwnerID, ID, Label, string.Empty);
      }
      return infiltrationHeader;
    }


    /// <summary>
    /// Loads the <see cref="IInfiltrationMethod"/> class properties from the 
    /// input field data for the specified <see cref="IUnitHydrographCatchment"/>.
    /// </summary>
    /// <param name="catchment">The <see cref="IUnitHydrographCatchment"/>.</param>
    protected virtual void LoadInfiltration(UnitHydrographCatchmentBase catchment)
    {
      // The switch covers FLoss, Horton, GreenAndAmpt, ScsCurveNumber and None; any other loss
      // type leaves InfiltrationMethod null, and ValidateArea and ValidateInfiltration then skip
      // all their checks because both test for null.
      LossMethodTypeEnum lossMethodType = CatchmentDataLoaderCache.LossMethodType(ID);
      IInfiltrationMethod infiltrationMethod = null;
      // Called first for its side effect: it sets catchment.AreaDefinitionType, which ValidateArea
      // reads to choose between the basic and the advanced area checks.
      GetAreaDefinitionType(catchment);

      switch (lossMethodType)
      {

        case LossMethodTypeEnum.FLoss:
          infiltrationMethod = NewfLossInfiltrationMethod();
          break;

        case LossMethodTypeEnum.Horton:
          infiltrationMethod = NewHortonInfiltrationMethod();
          break;

        case LossMethodTypeEnum.GreenAndAmpt:
          infiltrationMethod = NewGreenAmptInfiltrationMethod();
          break;

        case LossMethodTypeEnum.ScsCurveNumber:
          infiltrationMethod = NewScsCnInfiltrationMethod();
          break;

        case LossMethodTypeEnum.None:
          infiltrationMethod = new NoneInfiltrationMethod();
          break;
      }

      catchment.InfiltrationMethod = infiltrationMethod;

    }

    /// <summary>
    /// Advanced is chosen only when the loss method is SCS curve number and the CN input type is
    /// Advanced; all other cases, including every non-CN loss method, give Basic.
    /// </summary>
    protected virtual void GetAreaDefinitionType(UnitHydrographCatchmentBase catchment)
    {
      if (CatchmentDataLoaderCache.LossMethodType(ID) == LossMethodTypeEnum.ScsCurveNumber)
      {
        CNInputTypeEnum cnInputType = CatchmentDataLoaderCache.CNInputType(ID);
        catchment.AreaDefinitionType = cnInputType == CNInputTypeEnum.Advanced ? AreaDefinitionTypeEnum.Advanced : AreaDefinitionTypeEnum.Basic;
      }
      else
      {
        catchment.AreaDefinitionType = AreaDefinitionTypeEnum.Basic;
      }
    }


    /// <summary>
    /// Creates a new instance of <see cref="fLossInfiltrationMethod"/> initialized with
    /// the parameters set for a single catchment.
    /// </summary>
    /// <returns>An instance of <see cref="IInfiltrationMethod"/>.</returns>
    protected IInfiltrationMethod NewfLossInfiltrationMethod()
    {
      // Constructed with false; ReadImperviousData builds the same type with true for the directly
      // connected impervious area.
      return new fLossInfiltrationMethod(false)
      {
        fLoss = GetDomainElementDoubleValue("Catchment", "Hydrologic", "fLossType_fLoss", ID, UnitConversionManager.UnitIndex.InchesPerHour),
      };
    }


    /// <summary>
    /// Creates a new instance of <see cref="IInfiltrationMethod"/> initialized with
    /// the parameters set for a single catchment.
    /// </summary>
    /// <returns>An instance of <see cref="IInfiltrationMethod"/>.</returns>
    protected IInfiltrationMethod NewHortonInfiltrationMethod()
    {

      // Values are stored as read, with no NaN replacement; any checks on them are left to the
      // method's own Validate call in ValidateInfiltration.
      IInfiltrationMethod HortonInfiltrationMethod = new HortonInfiltrationMethod
      {
        Fc = GetDomainElementDoubleValue("Catchment", "Hydrologic", "GenericHortonType_fc", ID, UnitConversionManager.UnitIndex.InchesPerHour),
        Fo = GetDomainElementDoubleValue("Catchment", "Hydrologic", "GenericHortonType_fo", ID, UnitConversionManager.UnitIndex.InchesPerHour),
        K = GetDomainElementDoubleValue("Catchment", "Hydrologic", "GenericHortonType_K", ID, UnitConversionManager.UnitIndex.UnitlessUnit),
        Ia = GetDomainElementDoubleValue("Catchment", "Hydrologic", "GenericHortonType_InitialAbstraction", ID, UnitConversionManager.UnitIndex.Inches),
        MaxVolume = GetDomainElementDoubleValue("Catchment", "Hydrologic", "GenericHortonType_MaxVolume", ID, UnitConversionManager.UnitIndex.Inches)
      };

      return HortonInfiltrationMethod;

    }


    /// <summary>
    /// Creates a new instance of <see cref="IInfiltrationMethod"/> initialized with
    /// the parameters set for a single catchment.
    /// </summary>
    /// <returns>An instance of <see cref="IInfiltrationMethod"/>.</returns>
    protected IInfiltrationMethod NewGreenAmptInfiltrationMethod()
    {

      // Capillary suction is read in inches, moisture deficit as unitless and Ks in inches per
      // hour; like Horton, the values are not adjusted here.
      IInfiltrationMethod GreenAmpt = new GreenAndAmptInfiltrationMethod
      {
        PSI = GetDomainElementDoubleValue("Catchment", "Hydrologic", "GreenAndAmptType_CapillarySuction", ID, UnitConversionManager.UnitIndex.Inches),
        Md = GetDomainElementDoubleValue("Catchment", "Hydrologic", "GreenAndAmptType_MoistureDeficit", ID, UnitConversionManager.UnitIndex.UnitlessUnit),
        Ks = GetDomainElementDoubleValue("Catchment", "Hydrologic", "GreenAndAmptType_Ks", ID, UnitConversionManager.UnitIndex.InchesPerHour)
      };

      return GreenAmpt;

    }


    /// <summary>
    /// Creates a new instance of <see cref="IInfiltrationMethod"/> initialized with
    /// the parameters set for a single catchment.
    /// </summary>
    /// <returns>An instance of <see cref="IInfiltrationMethod"/>.</returns>
    protected virtual IInfiltrationMethod NewScsCnInfiltrationMethod()
    {
      // Advanced input reads the CN and area rows of CnAreaList, computes a composite CN and keeps
      // the row collection. Simple input reads one CN, and a NaN becomes 0, so an empty CN field
      // ends up as CNp = 0.
      ScsCnInfiltrationMethod scsCn = new ScsCnInfiltrationMethod(false);

      CnAreaDataLoader cnAreaDataLoader = new CnAreaDataLoader(DomainDataSet, EngineInput);
      IScsCnCollection scsCollection = new ScsCnCollection(ID);

      if (CatchmentDataLoaderCache.CNInputType(ID) == CNInputTypeEnum.Advanced)
      {

        // Grab a CN Area list
        ICollectionFieldListManager collectionFieldListManager = (ICollectionFieldListManager)GetDomainElementValue("Catchment", "Hydrologic", "CnAreaList", ID);
        cnAreaDataLoader.LoadCnArea(scsCollection, collectionFieldListManager, "CnAreaList_CnDescription", "CnAreaList_CN", "CnAreaList_Area", "CnAreaList_PercentConnectedImperviousArea", "CnAreaList_PercentUnconnectedImperviousArea");
        // Compute must run before CompositeCN is read, since CNp is taken from its result.
        scsCollection.Compute(true);

        scsCn.CNp = scsCollection.CompositeCN;
        // The collection is kept on the method because ValidateArea sums its row areas in the
        // advanced case.
        scsCn.ScsCollection = scsCollection;

      }
      else
      {

        // Grab a single CN
        double cn = GetDomainElementDoubleValue("Catchment", "Hydrologic", "ScsCnType_CN", ID, UnitConversionManager.UnitIndex.UnitlessUnit);
        if (double.IsNaN(cn))
        {
          cn = 0;
        }
        scsCn.CNp = cn;
      }

      return scsCn;
    }

    /// <summary>
    /// Get the <see cref="DataHeader"/> for the Tc information to be loaded separately.
    /// </summary>
    /// <returns>A <see cref="DataHeader"/> or null if there is no separate element to load.</returns>
    protected virtual IDataHeader GetTcHeader(UnitHydrographCatchmentBase catchment)
    {
      IDataHeader dataHeader = null;
      // A separate FRMTCCALC header is needed only when the UH method is not Generic and Tc is
      // computed in Advanced mode; otherwise null is returned.
      if ((CatchmentDataLoaderCache.UnitHydrographMethodType(ID) != UnitHydrographMethodTypeEnum.Generic) &&
          (CatchmentDataLoaderCache.TcComputeType(ID) == TCInputTypeEnum.Advanced))
      {
        dataHeader = new DataHeader(DataType.FRMTCCALC, 3, 6, OwnerID, ID, Label, string.Empty);
      }

      return dataHeader;
    }


    /// <summary>
    /// Loads the time of concentration information for the catchment. Determines
    /// if the computed or the simple input has been selected.
    /// </summary>
    /// <param name="catchment">The <see cref="UnitHydrographCatchmentBase"/> to load Tc information on.</param>
    protected virtual void LoadTc(UnitHydrographCatchmentBase catchment)
    {
      // Non-generic methods build a Tc collection with no rainfall curve. The generic branch
      // requires the catchment to be a ScsUnitHydrographCatchment, otherwise the cast throws
      // InvalidCastException. It stores whatever LoadGenericUnitHydrographHeader returns, which is
      // null in the base.
      UnitHydrographMethodTypeEnum unitHydrographMethodType = CatchmentDataLoaderCache.UnitHydrographMethodType(ID);
      if (unitHydrographMethodType != UnitHydrographMethodTypeEnum.Generic)
      {

        ITimeOfConcentrationCollection tcCollection;
        TCInputTypeEnum tcType;
        BuildTimeOfConcentrationCollection(out tcCollection, out tcType, null);

        catchment.TcInputType = tcType;
        catchment.TimeOfConcentration = tcCollection;

      }
      else if (unitHydrographMethodType == UnitHydrographMethodTypeEnum.Generic)
      {
        ((ScsUnitHydrographCatchment)catchment).GenericUnitHydrograph = LoadGenericUnitHydrographHeader();
      }

    }



    #endregion

    #region Protected Methods

    /// <summary>
    /// The TcDataList field list is fetched on every call but used only in the Advanced case. A
    /// zero-valued input type adds one user-defined Tc method, read in hours. For example, a simple
    /// Tc of 0.5 hours becomes a single UserDefined entry with Tc = 0.5. Any other type leaves the
    /// collection empty and passes tcType back as read.
    /// </summary>
    protected void BuildTimeOfConcentrationCollection(out ITimeOfConcentrationCollection tcCollection,
                                                      out TCInputTypeEnum tcType,
                                                      IIntensityRainfallCurve rainfall = null)
    {
      TimeOfConcentrationDataLoader tcLoader = new TimeOfConcentrationDataLoader(DomainDataSet, EngineInput);

      ICollectionFieldListManager collectionFieldListManager = (ICollectionFieldListManager)GetDomainElementValue("Catchment", "Hydrologic", "TcDataList", ID);
      tcCollection = new TimeOfConcentrationCollection();
      tcType = CatchmentDataLoaderCache.TcComputeType(ID);

      if (tcType == TCInputTypeEnum.Advanced)
      {

        tcType = TCInputTypeEnum.Advanced;
        // The rainfall curve is passed through to the Tc loader; LoadTc passes null.
        tcLoader.LoadTimeOfConcentration(tcCollection, ID, collectionFieldListManager, rainfall);

      }
      else if (tcType == 0)
      {

        // The zero-valued type is reported to callers as UserDefined, matching the single method
        // added below.
        tcType = TCInputTypeEnum.UserDefined;

        // Load the Simple Tc
        double tc = CatchmentDataLoaderCache.TimeOfConcentration(ID, UnitConversionManager.UnitIndex.Hours);
        IUserDefinedTcMethod userDefinedTc = (IUserDefinedTcMethod)tcCollection.AddTcMethod(TcMethodTypeEnum.UserDefined);
        userDefinedTc.Tc = tc;

      }

    }






    /// <summary>
    /// Load any additional Advanced Options not addressed in the base. 
    /// </summary>
    /// <param name="catchment"></param>
    protected virtual void LoadAdvancedOptions(UnitHydrographCatchmentBase catchment)
    {
      // Reads impervious data, the calculation increment, the SCS advanced options and the base
      // flow into the catchment's existing options object. If AdvancedOptions is not a
      // UnitHydrographCatchmentAdvancedOptions, the `as` cast gives null to every reader.
      UnitHydrographCatchmentAdvancedOptions options = catchment.AdvancedOptions as UnitHydrographCatchmentAdvancedOptions;
      ReadImperviousData(options);
      ReadCalculationIncrement(options);
      ReadScsAdvancedOptions(options);
      ReadBaseFlow(options);

    }

    /// <summary>
    /// Loads the LID Controls.
    /// </summary>
    /// <param name="catchment"></param>
    protected virtual void LoadLIDs(UnitHydrographCatchmentBase catchment)
    {
    }

    /// <summary>
    /// Reads all items related to the level 2 SCS scenarios which includes adjustable lag times,
    /// transition points and hydrograph modifiers.
    /// </summary>
    /// <param name="options">The advanced options to populate.</param>
    protected virtual void ReadScsAdvancedOptions(UnitHydrographCatchmentAdvancedOptions options)
    {
    }


    /// <summary>
    /// Load the rainfall for stations. 
    /// </summary>
    /// <param name="catchment"></param>
    protected override void LoadRainfall(CatchmentBase catchment)
    {

      // A local rainfall flag decides where the storm event comes from. A local flag with no event
      // ID raises a warning, and an ID with no matching storm event raises an error. In both cases
      // the header keeps no storm event GUID, and the loader is still requested below.
      RainfallDataLoader rainfallDataLoader = new RainfallDataLoader(DomainDataSet, EngineInput);

      bool isLocalRainfall = (bool)GetDomainElementValue("Catchment", "RainfallRunoff", "RainfallRunoff_UseLocalRainfall", ID);

      string guidString = string.Empty;
      // The header starts with no StormEventGuid; one is set only when a local event ID is present
      // and the event exists.
      IDataHeader dataHeader = new DataHeader(DataType.FRMRNFTBL3, 0, 0, string.Empty, string.Empty);
      if (isLocalRainfall)
      {

        guidString = (string)GetDomainElementValue("Catchment", "RainfallRunoff", "RainfallRunoff_StormEventID", ID);

        if (String.IsNullOrEmpty(guidString))
        {
          AddUserNotification
            (HydraulicsAndHydrologyModuleFile, NotificationLevel.Warning, "CatchmentLocalRainfallDisabled", "PreCalculationSource", ID, DomainDataSet.ScenarioManager.ActiveScenarioID);
        }
        else if (!DoesStormEventExists(guidString))
        {
          AddUserNotification
            (HydraulicsAndHydrologyModuleFile, NotificationLevel.Error, "CatchmentLocalRainfallUnavailable", "HydrologyValidationSource", ID, EngineInput.ActiveScenario);
        }
        else
        {
          // new Guid throws FormatException if the stored string is not a valid GUID;
          // DoesStormEventExists is checked first on the same string.
          dataHeader.StormEventGuid = new Guid(guidString);
        }
      }

      else
      {
        // global
        guidString = (string)EngineInput.GetSystemRecordValue("RainfallRunoff", "SystemStormEventID");
      }

      catchment.IsLocalRainfall = isLocalRainfall;
      dataHeader.Tag = RunoffNetworkType.Catchment;
      // The storm event loader is always looked up through DataReader with the Catchment tag; if
      // its result is not an IStormEvent, the `as` cast stores null in LocalStormEvent.
      IHHDataLoader stormEventLoader = DataReader.GetDataLoader(dataHeader);
      catchment.LocalStormEvent = stormEventLoader.ReadData() as IStormEvent;

    }

    #endregion

    #region Validation Methods

    /// <summary>
    /// Runs the area, infiltration, Tc and advanced-option checks in that order, each adding its
    /// own notifications; no step stops the ones after it.
    /// </summary>
    protected virtual void ValidateCriticalData(UnitHydrographCatchmentBase catchment)
    {
      ValidateArea(catchment);
      ValidateInfiltration(catchment);
      ValidateTc(catchment);
      ValidateAdvancedOptions(catchment);

    }


    /// <summary>
    /// A non-CN loss method, or a CN method with Basic area input, needs a positive PerviousArea;
    /// NaN or a value of 0 or less raises an error. Advanced CN input only warns when the CN rows'
    /// total area differs from PerviousArea. For example, rows of 4.0 and 5.5 acres against a
    /// PerviousArea of 10.0 give 9.5, and the warning carries 9.5 and 10.0.
    /// </summary>
    protected virtual void ValidateArea(UnitHydrographCatchmentBase catchment)
    {
      if (catchment.InfiltrationMethod != null)
      {
        if (catchment.InfiltrationMethod.LossMethod != LossMethodTypeEnum.ScsCurveNumber)
        {
          if (Double.IsNaN(catchment.PerviousArea) || catchment.PerviousArea <= 0.0)
          {
            AddUserNotification(HydraulicsAndHydrologyModuleFile,
              NotificationLevel.Error, "CatchmentAreaInvalid", "HydrologyValidationSource", ID, EngineInput.ActiveScenario,
              new object[] { catchment.PerviousArea, 0.0 }, new Unit[] { Unit.Acres, Unit.Acres }, new string[] { "area_medium", "area_medium" }, -1);
          }
        }
        else if (catchment.AreaDefinitionType == AreaDefinitionTypeEnum.Basic)
        {
          if (Double.IsNaN(catchment.PerviousArea) || catchment.PerviousArea <= 0.0)
          {
            AddUserNotification(HydraulicsAndHydrologyModuleFile,
              NotificationLevel.Error, "CatchmentAreaInvalid", "HydrologyValidationSource", ID, EngineInput.ActiveScenario,
              new object[] { catchment.PerviousArea, 0.0 }, new Unit[] { Unit.Acres, Unit.Acres }, new string[] { "area_medium", "area_medium" }, -1);
          }
        }
        else
        {
          //ADVANCED INPUT
          bool useScaledArea = CatchmentDataLoaderCache.UseScaledArea(ID);

          double scaledArea = GetDomainElementDoubleValue("Catchment", "HmiDataSetGeometry", "HMIGeometryScaledArea", ID, UnitConversionManager.UnitIndex.Acres);

          double totalCnArea = 0.0;
          for (int ii = 0; ii < ((IScsCnInfiltrationMethod)catchment.InfiltrationMethod).ScsCollection.Count; ii++)
          {
            // The cast to IScsCnInfiltrationMethod holds because this branch is reached only for
            // the CN loss method, whose ScsCollection is set by the advanced path of
            // NewScsCnInfiltrationMethod.
            totalCnArea += ((IScsCnInfiltrationMethod)catchment.InfiltrationMethod).ScsCollection[ii].Area;
          }

          // The two areas are compared with MathLibrary.EqualsWithinPrecision at precision 6, so
          // tiny rounding differences in the row totals do not raise the warning.
          if (!MathLibrary.EqualsWithinPrecision(catchment.PerviousArea, totalCnArea, 6))
          {
            // Added straight to WarningMessages instead of through AddUserNotification, so it
            // never counts as a fatal error.
            WarningMessages.Add(new CalculationUserNotification(HydraulicsAndHydrologyModuleFile,
              NotificationLevel.Warning, "CatchmentScaledAreaNotEqualTotalCnArea", "HydrologyValidationSource", ID, string.Empty, EngineInput.ActiveScenario,
              new object[] { totalCnArea, catchment.PerviousArea }, new Unit[] { Unit.Acres, Unit.Acres }, new string[] { "area_medium", "area_medium" }, -1));
          }
        }
      }
    }


    protected virtual void ValidateInfiltration(UnitHydrographCatchmentBase catchment)
    {
      if (catchment.InfiltrationMethod != null)
      {
        // The infiltration method must implement IInfiltrationMethodValidater, otherwise the cast
        // throws. Errors become fatal; Warning and Information go to warnings, and notifications
        // of any other level are dropped.
        IUserNotification[] userNotifications = ((IInfiltrationMethodValidater)catchment.InfiltrationMethod).Validate(ID, EngineInput.ActiveScenario);
        for (int ii = 0; ii < userNotifications.Length; ii++)
        {
          if (userNotifications[ii].Level == NotificationLevel.Error)
          {
            FatalErrorMessages.Add(userNotifications[ii]);
          }
          else if (userNotifications[ii].Level == NotificationLevel.Warning || userNotifications[ii].Level == NotificationLevel.Information)
          {
            WarningMessages.Add(userNotifications[ii]);
          }
        }
      }

    }


    protected virtual void ValidateTc(UnitHydrographCatchmentBase catchment)
    {
      // Tc is validated only for the Standard UH method. Every returned notification is added as
      // fatal whatever its level, and the cast requires FatalErrorMessages to be a List.
      if (catchment.UnitHydrographMethod == UnitHydrographMethodTypeEnum.Standard)
      {
        ((List<IUserNotification>)FatalErrorMessages).AddRange(catchment.TimeOfConcentration.Validate(HydraulicsAndHydrologyModuleFile, ID, EngineInput.ActiveScenario));
      }
    }


    protected virtual void ValidateAdvancedOptions(UnitHydrographCatchmentBase catchment)
    {
      IUnitHydrographCatchmentAdvancedOptions advOptions = catchment.AdvancedOptions;
      // Only negative increments are rejected; 0 passes this check.
      if (advOptions.CalculationIncrement < 0.0)
      {
        AddUserNotification(HydraulicsAndHydrologyModuleFile, NotificationLevel.Error,
          "CatchmentCalculationIncrementInvalid".ToString(), "PreCalculationSource", ID, DomainDataSet.ScenarioManager.ActiveScenarioID,
          new object[] { advOptions.CalculationIncrement, 0.0 }, new Unit[] { Unit.Seconds, Unit.Seconds }, new string[] { "time_extended", "time_extended" }, -1);
      }

      // Only negative base flow is rejected; 0 is accepted.
      if (advOptions.BaseFlow < 0.0)
      {
        AddUserNotification(HydraulicsAndHydrologyModuleFile, NotificationLevel.Error,
          "CatchmentBaseFlowInvalid".ToString(), "PreCalculationSource", ID, DomainDataSet.ScenarioManager.ActiveScenarioID,
          new object[] { advOptions.BaseFlow, 0.0 }, new Unit[] { Unit.CFS, Unit.CFS }, new string[] { "flow", "flow" }, -1);
      }

      // Unlike ValidateInfiltration, every notification from the impervious area validator is
      // added to FatalErrorMessages regardless of its level.
      if (advOptions.ImperviousArea != null)
      {
        ((List<IUserNotification>)FatalErrorMessages).AddRange(((IInfiltrationMethodValidater)advOptions.ImperviousArea).Validate(ID, EngineInput.ActiveScenario));
      }
    }

    #endregion

    #region Loading Methods
    protected virtual void ReadCalculationIncrement(UnitHydrographCatchmentAdvancedOptions options)
    {
      // Stored in hours.
      options.CalculationIncrement = GetDomainElementDoubleValue("Catchment", "Hydrologic", "UnitHydrographTypeType_CalculationIncrement",
                ID, UnitConversionManager.UnitIndex.Hours);
    }

    /// <summary>
    /// Read a double field from the catchment element and assign it to the BaseFlow property of options.
    /// </summary>
    /// <param name="options">The advanced options to populate.</param>
    protected virtual void ReadBaseFlow(UnitHydrographCatchmentAdvancedOptions options)
    {
      options.BaseFlow = GetDomainElementDoubleValue("Catchment", "Hydrologic", "UnitHydrographTypeType_BaseFlow", ID, 
                UnitConversionManager.UnitIndex.CubicFeetPerSecond);
    }

    /// <summary>
    /// Read all the input from the network element and populate the ImperviousArea property of options
    /// </summary>
    /// <param name="options">The advanced options to populate.</param>
    protected virtual void ReadImperviousData(UnitHydrographCatchmentAdvancedOptions options)
    {
      // Both flags are always read; the area, loss method and storage depth are read only when
      // impervious area is used, and storage depth only when both flags are set. Each field value
      // is cast with an unboxing conversion, so it must hold the exact boxed type.
      options.ImperviousArea.UseImperviousArea = (bool)GetDomainElementValue("Catchment", "Hydrologic", "UnitHydrographTypeType_UseConnectedImperviousArea", ID);
      options.ImperviousArea.UseDepressionStorage = (bool)GetDomainElementValue("Catchment", "Hydrologic", "UnitHydrographTypeType_UseDepressionStorage", ID);

      if (options.ImperviousArea.UseImperviousArea)
      {
        options.ImperviousArea.ImperviousArea =
          GetDomainElementDoubleValue("Catchment", "Hydrologic", "UnitHydrographTypeType_DirectlyConnectedImperviousArea", ID, UnitConversionManager.UnitIndex.Acres);

        // Loss method 0 sets an SCS curve number method with CNi, and 1 sets an f-loss method. Any
        // other value leaves ImperviousInfiltrationMethod as it was.
        switch (
          (int)
            GetDomainElementValue("Catchment", "Hydrologic", "DirectlyConnectedLossMethod", ID))
        {
          case 0:
            ScsCnInfiltrationMethod scsCn = new ScsCnInfiltrationMethod(true);
            scsCn.CNi = GetDomainElementDoubleValue("Catchment", "Hydrologic", "RunoffCNMethodType_RunoffCN", ID, UnitConversionManager.UnitIndex.UnitlessUnit);
            options.ImperviousArea.ImperviousInfiltrationMethod = scsCn;
            break;

          case 1:
            fLossInfiltrationMethod fLossMethod = new fLossInfiltrationMethod(true);
            fLossMethod.fLoss = GetDomainElementDoubleValue("Catchment", "Hydrologic", "fLossRateType_fLoss", ID, UnitConversionManager.UnitIndex.InchesPerHour);
            options.ImperviousArea.ImperviousInfiltrationMethod = fLossMethod;
            break;
        }

        if (options.ImperviousArea.UseDepressionStorage)
        {
          // Depth is read in inches and set only when depression storage is enabled along with
          // impervious area.
          options.ImperviousArea.DepressionStorage =
            GetDomainElementDoubleValue("Catchment", "Hydrologic", "UnitHydrographTypeType_StorageDepth", ID, UnitConversionManager.UnitIndex.Inches);
        }
      }
    }

    #endregion
  }
}
