/*
 * Builds the ILSAX form of a time-area catchment from domain data: it reads the moisture
 * condition, pervious cover type and soil value, and merges the subarea collection rows into one
 * composite impervious subarea and one composite pervious-and-supplemental subarea. Each composite
 * sums the row areas (catchment unified area times the row fraction), lag times and depression
 * storages, and wraps the combined Tc of its rows in a user-defined Tc method. The per-row Tc
 * methods come from a lazily built collection that in turn lazily loads the rainfall curve, so the
 * first subarea build triggers both loads and later calls reuse them. Loading raises notifications
 * for a subarea area mismatch, for no subareas, for a non-finite Tc and for supplemental rows
 * without pervious rows. Validation calls ReadDataImpl and then checks the moisture condition, the
 * AMC depth ordering or soil type range, and a copy of the Tc collection with supplemental
 * user-defined rows removed.
 */
using System.Collections.Generic;

using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Common.TimeOfConcentration;
using Syrofen.Calculations.HHSolver.Domain.Hydrology.UnitHydrograph;
using Syrofen.Calculations.HHSolver.Domain.Hydrology.UnitHydrograph.ILSAX;
using Syrofen.Calculations.HHSolver.Domain.Support.Hydrology.ILSAX;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Support.Rainfall;
using Syrofen.Calculations.HydrologyHydraulics.Loading.Hydrology.UnitHydrograph;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HandH.Loading.Hydrology.UnitHydrograph.ILSAX
{
    // The storm-sewer enumerations (139), not 137's root-namespace copies of the same names.
    using TcMethodTypeEnum = Syrofen.Domain.StormSewer.TcMethodTypeEnum;
  /// <summary>
  /// The cached rainfall curve and Tc collection are built from this instance's ID and are private
  /// fields that nothing here resets, so they stay tied to the one catchment this loader was
  /// created for.
  /// </summary>
  public class ILSAXCatchmentDataLoader : TimeAreaCatchmentDataLoaderBase
  {
    /// <summary>
    /// Passes every argument to the base unchanged; both caches start null and fill on first use.
    /// </summary>
    public ILSAXCatchmentDataLoader(
      int ownerId,
      int id,
      IDataLoaderFactory dataReader,
      IDomainDataSet domainDataSet,
      INumericalEngineInput engineInput,
      IDataLoaderCache dataLoaderCache)
      : base(ownerId, id, dataReader, domainDataSet, engineInput, dataLoaderCache)
    {
    }

    #region Overrides

    /// <summary>
    /// LoadCatchmentData and ValidateCriticalData cast the element back to ILSAXCatchment, so this
    /// must keep returning that type.
    /// </summary>
    protected override ICatchment NewCatchment()
    {
      return new ILSAXCatchment(OwnerID, ID);
    }

    /// <summary>
    /// Runs the base load first, then fills the ILSAX fields. The impervious composite is built
    /// before the pervious-and-supplemental one, and their summed areas, converted to acres, are
    /// compared with the unified area to an absolute tolerance of 1e-08 acres.
    /// </summary>
    protected override void LoadCatchmentData(ICatchment element)
    {
      base.LoadCatchmentData(element);

      var ilsaxCatchment = element as ILSAXCatchment;

      // Lookup - selection.
      ilsaxCatchment.MoistureCondition = GetDomainElementDoubleValue("Catchment", "Hydrologic", "ILSAXMethodType_MoistureCondition", ID, UnitConversionManager.UnitIndex.UnitlessUnit);

      // The cover type decides what ValidateCover checks: AMC depth ordering for UserDefined, the
      // soil range for Normal, and nothing for Default.
      var perviousCoverDefinitionType = (ILSAXPerviousCoverDefinitionTypeEnum)GetDomainElementValue("Catchment", "Hydrologic", "ILSAXPerviousCoverDefinitionType", ID);

      // Default value is not supplied in model but retained here for backwards compatibility.
      double soilType = GetDomainElementDoubleValue("Catchment", "Hydrologic", "NormalType_ILSAXSoilValue", ID, UnitConversionManager.UnitIndex.UnitlessUnit);
      // Default cover replaces whatever soil value was read with 3.0; Normal and UserDefined keep
      // the value read.
      if (perviousCoverDefinitionType == ILSAXPerviousCoverDefinitionTypeEnum.Default)
        soilType = 3.0;

      // The user-defined cover is read and stored for every cover type, so ValidateCover can
      // inspect its AMC depths whenever the type is UserDefined.
      ilsaxCatchment.UserDefinedPerviousCover = NewUserDefinedPerviousCover();

      double totalArea = 0;

      // Null when no row has Impervious cover, in which case it adds nothing to the total.
      ilsaxCatchment.ImperviousSubarea = NewImperviousSubarea();

      if (ilsaxCatchment.ImperviousSubarea != null)
        totalArea += ilsaxCatchment.ImperviousSubarea.GetAreaSquareFeet();

      bool isPerviousAndSupplementalCombinationInvalid;
      // The out flag is true when supplemental rows exist without pervious rows; the composite is
      // then null and the area check below is skipped, because that case already raised its own
      // error.
      ISubarea perviousAndSupplementalSubarea = GetPerviousAndSupplementalSubarea(out isPerviousAndSupplementalCombinationInvalid);

      if (perviousAndSupplementalSubarea != null)
      {
        totalArea += perviousAndSupplementalSubarea.GetAreaSquareFeet();
        // The supplemental part is read through its own hectare accessor and converted to square
        // feet, so it joins the running sum in the same unit as the other parts.
        totalArea += Unit.SquareFeet.ConvertFrom(((IILSAXPerviousAndSupplementalSubarea)perviousAndSupplementalSubarea).GetSupplementalAreaHectares(), Unit.Hectares);
      }

      // Impervious plus pervious plus supplemental is summed in square feet and then converted to
      // acres. It is compared below with the unified area read in acres.
      totalArea = Unit.Acres.ConvertFrom(totalArea, Unit.SquareFeet);

      // Read in acres, like the subarea reads of the unified area in this class, the unit the
      // subareas take.
      double catchmentTotalArea = GetUnifiedAreaInAcres();

      // Stores null when the composite could not be built, for example with no pervious or
      // supplemental rows.
      ilsaxCatchment.PerviousAndSupplementalSubarea = perviousAndSupplementalSubarea as IILSAXPerviousAndSupplementalSubarea;
      ilsaxCatchment.SoilType = soilType;
      ilsaxCatchment.PerviousCoverDefinitionType = perviousCoverDefinitionType;

      // Row count of the subarea collection; it decides which of the two notifications below, if
      // any, is raised.
      int subareaCollectionCount = (int)GetDomainElementValue("Catchment", "Hydrologic", "SubareaCollectionCount", ID);

      // The mismatch error needs at least one subarea, a valid pervious and supplemental mix, and
      // sums that differ by more than 1e-08 acres. For example, rows totalling 4.9 acres on a
      // 5-acre catchment fail.
      if (subareaCollectionCount > 0 && (isPerviousAndSupplementalCombinationInvalid == false) && !MathLibrary.EqualsWithinAbsoluteTolerance(catchmentTotalArea, totalArea, 1e-08))
      {
        AddUserNotification((int)DataType.CriticalInput,
                            NotificationLevel.Error,
                            "ILSAXCombinedSubareaAreaAndTotalAreaNotEqual",
                            "HydrologyValidationSource",
                            ID, DomainDataSet.ScenarioManager.ActiveScenarioID,
                            new object[] {totalArea, catchmentTotalArea },
                            new Unit[] { Unit.Acres, Unit.Acres },
                            new string[] { "area_medium", "area_medium" });
      }
      else if (subareaCollectionCount == 0)
      {        
        // With no subareas both composites are null and the total is zero, so this error replaces
        // the mismatch error.
        AddUserNotification((int)DataType.CriticalInput,
                            NotificationLevel.Error,
                            "ILSAXNoSubareasDefined",
                            "HydrologyValidationSource",
                            ID, DomainDataSet.ScenarioManager.ActiveScenarioID);
      }
    }

    protected override void LoadTc(UnitHydrographCatchmentBase catchment)
    {
      // TC defined per each subarea, this will to used in infiltration method.
    }

    /// <summary>
    /// Validates a clone of the cached Tc collection, so the removals below leave the collection
    /// used to build subareas intact. Row index i in the subarea collection serves as the index
    /// into the Tc collection, here and in both composite builders.
    /// </summary>
    protected override void ValidateTc(UnitHydrographCatchmentBase catchment)
    {
      ITimeOfConcentrationCollection tc = TimeOfConcentrationCollection.Clone();
      
      // Skip user-defined Tc methods of supplemental subareas when validating.
      ICollectionFieldListManager subareaCollection = (ICollectionFieldListManager) GetDomainElementValue("Catchment", "Hydrologic", "SubareaCollection", ID);
      // Field handles read per row below; the values are cast to the storm-sewer enumerations.
      IField coverType = subareaCollection.Field("CoverType");
      IField tcMethodTypeField = subareaCollection.Field("TcMethodType");

      // The count only sets the starting capacity; the list holds just the indices of supplemental
      // rows with a user-defined Tc, added in ascending row order.
      HmIDCollection idsToRemove = new HmIDCollection(subareaCollection.Count);
      for (int i = 0; i < subareaCollection.Count; i++)
      {
        SubareaCoverTypeEnum coverTypeValue = (SubareaCoverTypeEnum) coverType.GetValue(i);
        TcMethodTypeEnum tcMethodType = (TcMethodTypeEnum) tcMethodTypeField.GetValue(i);

        if ((coverTypeValue == SubareaCoverTypeEnum.Supplemental) &&
          (tcMethodType == TcMethodTypeEnum.UserDefined))
        {
          idsToRemove.Add(i);
        }
      }

      // Remove Tc methods from collection that we don't want to validate.
      idsToRemove.ReverseInPlace();
      // The index list was reversed just before this loop, so removal runs from the highest index
      // down. Removing in ascending order would shift later items left: removing 1 and then 3 from
      // five items would take the original items 1 and 4.
      for (int i = 0; i < idsToRemove.Count; i++)
      {
        // Each removal acts on the shrinking clone; the cached collection still holds a method for
        // every row.
        tc.RemoveAt(idsToRemove[i]);
      }

      ((List<IUserNotification>)FatalErrorMessages).AddRange(tc.Validate((int)DataType.CriticalInput, ID, EngineInput.ActiveScenario));
    }

    protected override void LoadInfiltration(UnitHydrographCatchmentBase catchment)
    {
    }

    /// <summary>
    /// Returns null, so this loader supplies no SCS curve number infiltration method.
    /// </summary>
    protected override IInfiltrationMethod NewScsCnInfiltrationMethod()
    {
      return null;
    }

    /// <summary>
    /// Builds the catchment through ReadDataImpl, then runs the critical-data checks before the
    /// cover checks; isComputing is not consulted here.
    /// </summary>
    protected override void ValidateImpl(bool isComputing)
    {
      ILSAXCatchment ilsaxCatchment = ReadDataImpl() as ILSAXCatchment;
      ValidateCriticalData(ilsaxCatchment);
      ValidateCover(ilsaxCatchment);
    }

    /// <summary>
    /// Adds a moisture condition range of 1 to 4 inclusive to the base checks. A value of 0.5 or
    /// 4.2 adds ILSAXInvalidMoistureCondition, while 2.5 passes because the value is a double and
    /// is not checked for being whole.
    /// </summary>
    protected override void ValidateCriticalData(UnitHydrographCatchmentBase catchment)
    {
      base.ValidateCriticalData(catchment);

      ILSAXCatchment ilsaxCatchment = catchment as ILSAXCatchment;

      if ((ilsaxCatchment.MoistureCondition < 1) || (ilsaxCatchment.MoistureCondition > 4))
      {
        FatalErrorMessages.Add(new CalculationUserNotification((int)DataType.CriticalInput, NotificationLevel.Error, "ILSAXInvalidMoistureCondition", "PreCalculationSource", ID, string.Empty, EngineInput.ActiveScenario));
      }
    }

    /// <summary>
    /// The same DataType is handed to the pervious-and-supplemental subarea when it is built.
    /// </summary>
    protected override DataType GetCatchmentDataType()
    {
      return DataType.FRMHYDILSAX;
    }

    /// <summary>
    /// Returns a header for each LID element whose parent is the given catchment and whose
    /// active-topology flag is true; both filters must hold, and the list is empty when none match.
    /// </summary>
    protected override IList<IDataHeader> GetLIDElementHeaders(int catchmentID)
    {
      IDomainElementManager lidManager = DomainDataSet.DomainElementManager((int)DomainElementType.LIDElementManager);

      IField lidParentCatchmentField = lidManager.DomainElementField("LID_ParentCatchment");
      IField hmiActiveTopologyIsActiveField = lidManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");

      FilterContextCollection fc = new FilterContextCollection();

      fc.Add(hmiActiveTopologyIsActiveField, ComparisonOperator.EqualTo, true);
      fc.Add(lidParentCatchmentField, ComparisonOperator.EqualTo, catchmentID);

      IList<IDataHeader> dataHeaders = new List<IDataHeader>();

      // The delayed ID collection is disposed when the using block ends, so the headers are built
      // inside it, in the order the IDs are returned.
      using (IHmIDDelayedCollection relevantLidIDs = lidManager.SelectElementIDs(new SortContextCollection(), fc))
      {
        for (int i = 0; i < relevantLidIDs.Count; ++i)
        {
          int relevantLidID = relevantLidIDs[i];
          // Each header pairs the catchment ID with one LID element ID under the LID manager's
          // element type.
          dataHeaders.Add(new DataHeader(DataType.EpaSwmmLID,
                                         (int)ModelingElementType.DomainElement,
                                         (int)DomainElementType.LIDElementManager,
                                         catchmentID,
                                         relevantLidID));
        }
      }

      return dataHeaders;
    }

    #endregion Overrides

    #region Static

    /// <summary>
    /// Loaded once on first use for this loader's ID and the active scenario at that moment, then
    /// kept in m_rainfallCurve for the life of the instance.
    /// </summary>
    private IRainfallCurve RainfallCurve
    {
      get
      {
        if (m_rainfallCurve == null)
        {
          RainfallDataLoader loader = new RainfallDataLoader(DomainDataSet, EngineInput);
          m_rainfallCurve = loader.LoadRainfall(ID, EngineInput.ActiveScenario);
        }

        return m_rainfallCurve;
      }
    }

    /// <summary>
    /// Built once from the subarea collection and the rainfall curve, so the first access also
    /// loads rainfall. Callers index it by subarea row, so it has to hold one method per row, in
    /// row order.
    /// </summary>
    private ITimeOfConcentrationCollection TimeOfConcentrationCollection
    {
      get
      {
        if (m_timeOfConcentration == null)
        {
          ICollectionFieldListManager cflm = Val<ICollectionFieldListManager>("SubareaCollection");

          m_timeOfConcentration = CreateSubareaTimeOfConcentrationCollection(cflm, RainfallCurve);
        }

        return m_timeOfConcentration;
      }
    }

    /// <summary>
    /// Rewrites each row's stored area from the unified area in square feet and the row's percent.
    /// For a 43,560 square-foot catchment, a row at 25 percent is set to 10,890 square feet.
    /// </summary>
    private void UpdateSubareaCollectionAreas(ICollectionFieldListManager cflm)
    {
      IResultNonTimeVariantField unifiedArea = DomainDataSet.FieldManager.ResultField("GravityDerivedPolygonResults_UnifiedArea", "GravityDerivedEngine", "GravityDerivedPolygonResults") as IResultNonTimeVariantField;

      ((IUnitizedField)unifiedArea).WorkingUnitIndex = UnitConversionManager.UnitIndex.SquareFeet;

      // This catchment's value in the active scenario, in square feet because of the working unit
      // set just above.
      double catchmentTotalArea = (double)unifiedArea.GetValue(ID, EngineInput.ActiveScenario);

      IUnitizedField percentOfTotalAreaField = cflm.Field("SubareaCollection_PercentOfTotalArea") as IUnitizedField;
      percentOfTotalAreaField.WorkingUnitIndex = UnitConversionManager.UnitIndex.UnitlessPercent;

      IEditField areaField = cflm.Field("SubareaCollection_Area") as IEditField;
      ((IUnitizedField)areaField).WorkingUnitIndex = UnitConversionManager.UnitIndex.SquareFeet;

      for (int i = 0; i < cflm.Count; ++i)
      {
        double percentOfTotalArea = percentOfTotalAreaField.GetDoubleValue(i);

        // Rewrites each row's area as the catchment area times its percent, read as a fraction in
        // the UnitlessPercent working unit.
        double subareaArea = catchmentTotalArea * percentOfTotalArea;
        areaField.SetValue(i, subareaArea);
      }
    }

    /// <summary>
    /// Reads the seven user-defined cover parameters for this catchment. ValidateCover later
    /// requires the four AMC depths to be strictly increasing or strictly decreasing.
    /// </summary>
    private IILSAXUserDefinedSoilType NewUserDefinedPerviousCover()
    {
      ILSAXUserDefinedSoilType userDefinedType = new ILSAXUserDefinedSoilType();

      // User-defined cover depths are read in millimetres, rates in mm/h and K in
      // per hour, the units the property names give.
      userDefinedType.AMC1RainfallDepthMillimeters = GetDomainElementDoubleValue("Catchment", "Hydrologic", "UserDefinedType_AMC1RainfallDepth", ID, UnitConversionManager.UnitIndex.Millimeters);
      userDefinedType.AMC2RainfallDepthMillimeters = GetDomainElementDoubleValue("Catchment", "Hydrologic", "UserDefinedType_AMC2RainfallDepth", ID, UnitConversionManager.UnitIndex.Millimeters);
      userDefinedType.AMC3RainfallDepthMillimeters = GetDomainElementDoubleValue("Catchment", "Hydrologic", "UserDefinedType_AMC3RainfallDepth", ID, UnitConversionManager.UnitIndex.Millimeters);
      userDefinedType.AMC4RainfallDepthMillimeters = GetDomainElementDoubleValue("Catchment", "Hydrologic", "UserDefinedType_AMC4RainfallDepth", ID, UnitConversionManager.UnitIndex.Millimeters);
      userDefinedType.foMillimeterPerHour = GetDomainElementDoubleValue("Catchment", "Hydrologic", "UserDefinedType_fo", ID, UnitConversionManager.UnitIndex.InfiltrationRateMillimetersPerHour);
      userDefinedType.fcMillimeterPerHour = GetDomainElementDoubleValue("Catchment", "Hydrologic", "UserDefinedType_fc", ID, UnitConversionManager.UnitIndex.InfiltrationRateMillimetersPerHour);
      userDefinedType.KPerHour = GetDomainElementDoubleValue("Catchment", "Hydrologic", "UserDefinedType_K", ID, UnitConversionManager.UnitIndex.PerHour);

      return userDefinedType;
    }

    /// <summary>
    /// Collects the Impervious rows in row order and merges them into one subarea sized against the
    /// unified area in acres.
    /// </summary>
    private ISubarea NewImperviousSubarea()
    {
      double catchmentArea = GetUnifiedAreaInAcres();

      ICollectionFieldListManager cflm = (ICollectionFieldListManager)GetDomainElementValue("Catchment", "Hydrologic", "SubareaCollection", ID);
      IField coverType = cflm.Field("CoverType");

      HmIDCollection imperviousIndices = new HmIDCollection();
      for (int i = 0; i < cflm.Count; ++i)
      {
        SubareaCoverTypeEnum coverTypeValue = (SubareaCoverTypeEnum)coverType.GetValue(i);
        // Rows of other cover types are skipped here; pervious and supplemental rows are gathered
        // by GetPerviousAndSupplementalSubarea.
        if (coverTypeValue == SubareaCoverTypeEnum.Impervious)
          imperviousIndices.Add(i);
      }

      return NewCompositeImperviousSubarea(catchmentArea, cflm, imperviousIndices);
    }

    /// <summary>
    /// Returns null when there are no impervious rows. Lag time and depression storage are summed
    /// over the rows rather than averaged, so rows with 0.1 h and 0.2 h of lag give 0.3 h.
    /// </summary>
    private ISubarea NewCompositeImperviousSubarea(double totalArea, ICollectionFieldListManager cflm, HmIDCollection imperviousIndices)
    {
      if (imperviousIndices.Count == 0)
        return null;

      string name = string.Empty;
      double lagTimeHours = 0.0;
      double areaSquareFeet = 0;
      double depressionStorageInches = 0.0;

      // A fresh collection for the impervious rows only; the cached per-row collection is only
      // read from.
      ITimeOfConcentrationCollection tocc = new TimeOfConcentrationCollection();

      IUnitizedField percentOfTotalAreaField = cflm.Field("SubareaCollection_PercentOfTotalArea") as IUnitizedField;
      // The working units are set before any read, so the values below arrive as a fraction, in
      // hours and in inches.
      percentOfTotalAreaField.WorkingUnitIndex = UnitConversionManager.UnitIndex.UnitlessPercent;

      IUnitizedField lagTimeField = cflm.Field("SubareaCollection_LagTime") as IUnitizedField;
      lagTimeField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;

      IUnitizedField depressionStorageField = cflm.Field("SubareaCollection_DepressionStorage") as IUnitizedField;
      depressionStorageField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Inches;

      IField coverDescription = cflm.Field("SubareaCollection_CoverDescription");
      IField tcMethodType = cflm.Field("TcMethodType");

      // Since user can specify impervious Tc to be the overall Tc for the catchment, the impervious subarea instance should be "clean"
      // (i.e. depressionStorageInches is strictly based only on the impervious subarea(s).

      for (int i = 0; i < imperviousIndices.Count; ++i)
      {
        int subareaIndex = imperviousIndices[i];

        // The percent field is read as a fraction in the UnitlessPercent working unit and
        // multiplied directly by the area, for example 25 percent of 2 acres gives 0.5.
        // Despite its name, areaSquareFeet is in acres, the unit totalArea is read in and the
        // subarea takes.
        areaSquareFeet += totalArea * percentOfTotalAreaField.GetDoubleValue(subareaIndex);
        lagTimeHours += lagTimeField.GetDoubleValue(subareaIndex);
        depressionStorageInches += depressionStorageField.GetDoubleValue(subareaIndex);

        // Takes the row's Tc from the cached collection by row index; the first such read loads
        // rainfall and builds the collection.
        ITcMethod tc = TimeOfConcentrationCollection[subareaIndex];
        tocc.Add(tc);

        string coverDescriptionValue = (string)coverDescription.GetValue(subareaIndex);
        name += coverDescriptionValue + "; ";
      }

      // CompositeTc is read only after Compute has run on the gathered methods.
      tocc.Compute(0.0);

      IUserDefinedTcMethod tocUserDefined = new UserDefinedTcMethod();
      tocUserDefined.Tc = tocc.CompositeTc;

      // Area is passed in acres, lag time in hours and depression storage in inches.
      return new ILSAXImperviousSubarea(ID, Label, lagTimeHours, areaSquareFeet, depressionStorageInches, tocUserDefined);
    }

    /// <summary>
    /// Splits the rows into pervious and supplemental index lists, in row order; Impervious rows
    /// match no case in the switch and are skipped. The out flag is set before building, so the
    /// caller knows when a supplemental-only mix will give a null composite.
    /// </summary>
    private ISubarea GetPerviousAndSupplementalSubarea(out bool isInvalidPerviousSuppCombination)
    {
      double catchmentArea = GetUnifiedAreaInAcres();

      IList<ISubarea> subareas = new List<ISubarea>();

      ICollectionFieldListManager cflm = (ICollectionFieldListManager)GetDomainElementValue("Catchment", "Hydrologic", "SubareaCollection", ID);
      IField coverType = cflm.Field("CoverType");

      HmIDCollection perviousIndices = new HmIDCollection();
      HmIDCollection supplementalIndices = new HmIDCollection();

      for (int i = 0; i < cflm.Count; ++i)
      {
        SubareaCoverTypeEnum coverTypeValue = (SubareaCoverTypeEnum)coverType.GetValue(i);

        switch (coverTypeValue)
        {
          case SubareaCoverTypeEnum.Pervious:
            perviousIndices.Add(i);
            break;
          case SubareaCoverTypeEnum.Supplemental:
            supplementalIndices.Add(i);
            break;
        }
      }

      // One supplemental row and no pervious rows sets true; no rows of either kind sets false,
      // although the composite is null in that case too.
      isInvalidPerviousSuppCombination = supplementalIndices.Count > 0 && perviousIndices.Count == 0;

      return NewCompositePerviousAndSupplementalSubarea(catchmentArea, cflm, perviousIndices, supplementalIndices);
    }

    /// <summary>
    /// Builds the pervious totals first and keeps copies, then reuses the accumulators and the Tc
    /// collection for the supplemental totals. Returns null with no rows of either kind, and also,
    /// after raising that error, when there are supplemental rows but no pervious rows.
    /// </summary>
    private ISubarea NewCompositePerviousAndSupplementalSubarea(double totalArea, ICollectionFieldListManager cflm, HmIDCollection perviousIndices, HmIDCollection supplementalIndices)
    {
      if (perviousIndices.Count == 0 && supplementalIndices.Count == 0)
        return null;

      string name = string.Empty;
      double lagTimeHours = 0.0;
      double areaSquareFeet = 0.0;
      double depressionStorageInches = 0.0;

      ITimeOfConcentrationCollection tocc = new TimeOfConcentrationCollection();

      IUnitizedField percentOfTotalAreaField = cflm.Field("SubareaCollection_PercentOfTotalArea") as IUnitizedField;
      percentOfTotalAreaField.WorkingUnitIndex = UnitConversionManager.UnitIndex.UnitlessPercent;

      IUnitizedField lagTimeField = cflm.Field("SubareaCollection_LagTime") as IUnitizedField;
      lagTimeField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;

      IUnitizedField depressionStorageField = cflm.Field("SubareaCollection_DepressionStorage") as IUnitizedField;
      depressionStorageField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Inches;

      IField coverDescription = cflm.Field("SubareaCollection_CoverDescription");
      IField tcMethodType = cflm.Field("TcMethodType");

      // Compute non-supplemental (actual pervious attributes) from pervious indices and then supplemental attributes.

      for (int i = 0; i < perviousIndices.Count; ++i)
      {
        int subareaIndex = perviousIndices[i];

        // The same fraction-times-acres sum as the impervious builder, taken over pervious rows
        // only.
        areaSquareFeet += totalArea * percentOfTotalAreaField.GetDoubleValue(subareaIndex);
        lagTimeHours += lagTimeField.GetDoubleValue(subareaIndex);
        depressionStorageInches += depressionStorageField.GetDoubleValue(subareaIndex);

        ITcMethod tc = TimeOfConcentrationCollection[subareaIndex];
        tocc.Add(tc);

        string coverDescriptionValue = (string)coverDescription.GetValue(subareaIndex);
        name += coverDescriptionValue + "; ";
      }

      // Composite Tc of the pervious rows alone, taken before the collection is cleared for the
      // supplemental pass.
      tocc.Compute(0.0);

      IUserDefinedTcMethod tocUserDefined = new UserDefinedTcMethod();
      tocUserDefined.Tc = tocc.CompositeTc;
      // Snapshots of the pervious totals, taken before the accumulators are zeroed for the
      // supplemental pass.
      double perviousLagTimeHours = lagTimeHours;
      double perviousAreaSquareFeet = areaSquareFeet;
      double perviousDepressionStorageInches = depressionStorageInches;
      // Keeps a reference to the pervious Tc object; tocUserDefined is later pointed at a new
      // object, so this one keeps the pervious value.
      ITcMethod perviousTimeOfConc = tocUserDefined;

      // A NaN or infinite composite Tc raises a notification, and the build still continues.
      if ((double.IsNaN(tocUserDefined.Tc)) || (double.IsInfinity(tocUserDefined.Tc)) || (double.IsNegativeInfinity(tocUserDefined.Tc)))
      {
        AddUserNotification((int)DataType.CriticalInput,
                            NotificationLevel.Error,
                            "ILSAXPerviousTcInvalid",
                            "HydrologyValidationSource",
                            ID,
                            DomainDataSet.ScenarioManager.ActiveScenarioID);
      }


      // Compute supplemental attributes.

      areaSquareFeet = 0.0;
      // The sums restart from zero, and the Tc collection is cleared, so only supplemental rows
      // feed the second pass.
      lagTimeHours = 0.0;
      depressionStorageInches = 0.0;
      tocc.Clear();

      for (int i = 0; i < supplementalIndices.Count; ++i)
      {
        int subareaIndex = supplementalIndices[i];

        areaSquareFeet += totalArea * percentOfTotalAreaField.GetDoubleValue(subareaIndex);
        lagTimeHours += lagTimeField.GetDoubleValue(subareaIndex);
        depressionStorageInches += depressionStorageField.GetDoubleValue(subareaIndex);

        ITcMethod tc = TimeOfConcentrationCollection[subareaIndex];
        tocc.Add(tc);

        string coverDescriptionValue = (string)coverDescription.GetValue(subareaIndex);
        name += coverDescriptionValue + "; ";
      }

      tocc.Compute(0.0);

      tocUserDefined = new UserDefinedTcMethod();
      tocUserDefined.Tc = tocc.CompositeTc;

      if ((double.IsNaN(tocUserDefined.Tc)) || (double.IsInfinity(tocUserDefined.Tc)) || (double.IsNegativeInfinity(tocUserDefined.Tc)))
      {
        AddUserNotification((int)DataType.CriticalInput,
                            NotificationLevel.Error,
                            "ILSAXSupplementalTcInvalid",
                            "HydrologyValidationSource",
                            ID,
                            DomainDataSet.ScenarioManager.ActiveScenarioID);
      }

      // Checked only after both Tc checks have run, so their notifications can come before this
      // error and the null return.
      if (supplementalIndices.Count > 0 && perviousIndices.Count == 0)
      {
        AddUserNotification((int)DataType.CriticalInput,
                            NotificationLevel.Error,
                            "ILSAXSubareaHasSupplementalButNoPervious",
                            "HydrologyValidationSource",
                            ID,
                            DomainDataSet.ScenarioManager.ActiveScenarioID);

        // Ignore supplemental area.
        return null;
      }

      // The pervious values come from the snapshots; the supplemental area, depression storage and
      // Tc come from the second pass.
      return new ILSAXPerviousAndSupplementalSubarea(DataType.FRMHYDILSAX, ID, Label, perviousLagTimeHours, perviousAreaSquareFeet, perviousDepressionStorageInches, perviousTimeOfConc, areaSquareFeet, depressionStorageInches, tocUserDefined);
    }

    /// <summary>
    /// For UserDefined cover, depths of 10, 20, 30, 40 or 40, 30, 20, 10 pass, while 10, 20, 20, 30
    /// is neither strictly increasing nor strictly decreasing and adds ILSAXInvalidAMCValues. For
    /// Normal cover the soil type must lie in 1 to 4 inclusive.
    /// </summary>
    private void ValidateCover(ILSAXCatchment catchment)
    {
      if (catchment.PerviousCoverDefinitionType == ILSAXPerviousCoverDefinitionTypeEnum.UserDefined)
      {
        // The non-short-circuit & evaluates every comparison; the error needs the sequence to fail
        // both the increasing test and the decreasing test.
        if ((!(
                (catchment.UserDefinedPerviousCover.AMC1RainfallDepthMillimeters < catchment.UserDefinedPerviousCover.AMC2RainfallDepthMillimeters) &
                (catchment.UserDefinedPerviousCover.AMC2RainfallDepthMillimeters < catchment.UserDefinedPerviousCover.AMC3RainfallDepthMillimeters) &
                (catchment.UserDefinedPerviousCover.AMC3RainfallDepthMillimeters < catchment.UserDefinedPerviousCover.AMC4RainfallDepthMillimeters)
                )
            )
            &
            (!(
                (catchment.UserDefinedPerviousCover.AMC1RainfallDepthMillimeters > catchment.UserDefinedPerviousCover.AMC2RainfallDepthMillimeters) &
                (catchment.UserDefinedPerviousCover.AMC2RainfallDepthMillimeters > catchment.UserDefinedPerviousCover.AMC3RainfallDepthMillimeters) &
                (catchment.UserDefinedPerviousCover.AMC3RainfallDepthMillimeters > catchment.UserDefinedPerviousCover.AMC4RainfallDepthMillimeters)
                )
            )
          )
        {
          FatalErrorMessages.Add(new CalculationUserNotification((int)DataType.CriticalInput, NotificationLevel.Error, "ILSAXInvalidAMCValues", "PreCalculationSource", ID, string.Empty, EngineInput.ActiveScenario));
        }
      }
      else if (catchment.PerviousCoverDefinitionType == ILSAXPerviousCoverDefinitionTypeEnum.Normal)
      {
        if ((catchment.SoilType < 1) || (catchment.SoilType > 4))
        {
          FatalErrorMessages.Add(new CalculationUserNotification((int)DataType.CriticalInput, NotificationLevel.Error, "ILSAXInvalidSoilType", "PreCalculationSource", ID, string.Empty, EngineInput.ActiveScenario));
        }
      }
    }

    #endregion

    /// <summary>
    /// Lazy cache behind RainfallCurve; null until the first read.
    /// </summary>
    private IRainfallCurve m_rainfallCurve;
    /// <summary>
    /// Lazy cache behind TimeOfConcentrationCollection, holding one Tc method per subarea row.
    /// </summary>
    private ITimeOfConcentrationCollection m_timeOfConcentration;
  }
}
