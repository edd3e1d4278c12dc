/*
 * Builds the time-area hydrology catchment for one element from its stored fields and hands it to
 * the numerical engine through the base loader's override hooks. The constructor reads the loss
 * method, the area definition, the time-area method, the minimum Tc and the total area once.
 * LoadArea, LoadTc, LoadInfiltration and LoadCatchmentData then fill the catchment from those
 * values and from fresh field reads. An advanced area definition splits the catchment. With the
 * time-area loss method it becomes one pervious and one impervious composite subarea, and with the
 * initial-loss methods it becomes child catchments. LID elements are found by filtering the LID
 * element manager on parent catchment and underdrain outflow ids.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Library;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Common.Hydrology;
using Syrofen.Calculations.HHSolver.Domain.Common.TimeOfConcentration;
using Syrofen.Calculations.HHSolver.Domain.Hydrology;
using Syrofen.Calculations.HHSolver.Domain.Hydrology.Infiltration;
using Syrofen.Calculations.HHSolver.Domain.Hydrology.UnitHydrograph;
using Syrofen.Calculations.HHSolver.Domain.Hydrology.UnitHydrograph.TimeArea;
using Syrofen.Calculations.HHSolver.Domain.Support.Hydrology.UnitHydrograph.TimeArea;
using Syrofen.Calculations.HydrologyHydraulics.Loading;
using Syrofen.Calculations.HydrologyHydraulics.Loading.Hydrology.UnitHydrograph;
using Syrofen.Calculations.HydrologyHydraulics.Loading.Library.Hydrology;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading;
using Syrofen.Calculations.StormSewer.Library;
using Syrofen.Calculations.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HandH.Loading.Hydrology.UnitHydrograph.TimeArea
{
    // The storm-sewer enumerations (139), not 137's root-namespace copies of the same names.
    using LossMethodTypeEnum = Syrofen.Domain.StormSewer.LossMethodTypeEnum;
    // The storm-sewer H&H element type ids (090's), not the drawing domain's enumeration of the same name (122).
    using ElementTypes = Syrofen.Calculations.HandH.Domain.ElementTypes;
    using UnitHydrographMethodTypeEnum = Syrofen.Domain.StormSewer.UnitHydrographMethodTypeEnum;
   /// <summary>
   /// Each instance loads the catchment whose element id is passed to the constructor. The
   /// properties set in InitializeValues are a snapshot taken at construction, while
   /// GetTimeAreaDataType, GetTimeAreaTable and LoadCatchmentData read the same fields again
   /// through Val each time they run.
   /// </summary>
   public class TimeAreaCatchmentDataLoader : TimeAreaCatchmentDataLoaderBase
   {
      public TimeAreaCatchmentDataLoader(int ownerId, int id, IDataLoaderFactory dataReader, IDomainDataSet domainDataSet, INumericalEngineInput engineInput, IDataLoaderCache dataLoaderCache)
         : base(ownerId, id, dataReader, domainDataSet, engineInput, dataLoaderCache)
      {
         // Runs after the base constructor, so EngineInput, DomainDataSet and the Val helpers it
         // uses already hold what the base stored.
         InitializeValues();
      }

      private void InitializeValues()
      {
         // The minimum Tc is read in hours from the active engine's calculation options. It is the
         // floor passed to every time-of-concentration Compute call in this class and the lower
         // bound applied to a user-defined Tc in LoadTc.
         MinimumTc = (double)EngineInput.GetCalculationOptionsValue(DynamicDomainHelper.GetCalcOptionEngineName(DomainDataSet), "PondPackNumericalEngine_MiniumumTc", UnitConversionManager.UnitIndex.Hours);

         AreaDefinitionType = Val<AreaDefinitionTypeEnum>("AreaDefinitionType");
         LossMethod = Val<LossMethodTypeEnum>("LossMethodType");
         TimeAreaMethod = Val<TimeAreaMethodEnum>("TimeAreaMethodType");
         // BuildConstLossAreaCatchments and BuildTimeAreaCatchmentFromSubarea scale subarea
         // percentages by this stored total. LoadArea, GetTimeAreaTable and
         // GetPerviousImperviousRunoffCoefficientSubareas call GetUnifiedAreaInAcres again
         // instead.
         TotalAreaInAcres = GetUnifiedAreaInAcres();
      }

      private double TotalAreaInAcres { get; set; }
      private AreaDefinitionTypeEnum AreaDefinitionType { get; set; }
      private LossMethodTypeEnum LossMethod { get; set; }
      private TimeAreaMethodEnum TimeAreaMethod { get; set; }
      private double MinimumTc { get; set; }

      /// <summary>
      /// Tc comes from BuildTimeOfConcentrationCollection in LoadTc, so this loader supplies no
      /// separate Tc header.
      /// </summary>
      protected override IDataHeader GetTcHeader(UnitHydrographCatchmentBase catchment)
      {
         return null;
      }

      protected override void LoadTc(UnitHydrographCatchmentBase catchment)
      {
         // Advanced time-area catchments get their Tc per subarea in CreateSubareaFromCollection,
         // so the catchment-level collection is left unset here.
         if (LossMethod == LossMethodTypeEnum.TimeArea && AreaDefinitionType == AreaDefinitionTypeEnum.Advanced)
            return;

         // Needed for output data
         ITimeOfConcentrationCollection timeOfConcentrationCollection;
         TCInputTypeEnum tcInputType;
         // The rainfall is cast with as, so a rainfall curve that is not an intensity curve
         // reaches the builder as null.
         BuildTimeOfConcentrationCollection(out timeOfConcentrationCollection, out tcInputType, catchment.LocalStormEvent.Rainfall as IIntensityRainfallCurve);

         catchment.TimeOfConcentration = timeOfConcentrationCollection;
         catchment.TcInputType = tcInputType;

         if (catchment.TcInputType == TCInputTypeEnum.UserDefined)
         {
            // A user-defined Tc input is read as the first entry of the collection. It is raised
            // to MinimumTc when smaller: for example, a Tc of 0.05 h with a minimum of 0.1 h
            // becomes 0.1 h.
            UserDefinedTcMethod userDefined = (catchment.TimeOfConcentration as IList<ITcMethod>)[0] as UserDefinedTcMethod;
            userDefined.Tc = Math.Max(userDefined.Tc, MinimumTc);
         }

         // When the time-area method is user-defined, the composite Tc is neither computed nor
         // compared with the output increment.
         if (GetTimeAreaDataType() != TimeAreaMethodEnum.UserDefined)
         {
            catchment.TimeOfConcentration.Compute(MinimumTc);

            ICalculationOptionsManager localCalcOptions = DomainDataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine");
            int optionId = EngineInput.GetActiveCalculationOptionsID("IxsalioProductEngine");

            // The output increment comes from the active calculation options of the named engine
            // and not from the options used for MinimumTc.
            double outputIncrement = SimulationDurationLibrary.GetOutputIncrement(localCalcOptions, optionId);
            // A composite Tc smaller than the output increment only raises a pre-calculation
            // warning, and loading carries on. For example, with an increment of 0.1 and a
            // composite Tc of 0.05 in the same units, the warning is added.
            if (catchment.TimeOfConcentration.CompositeTc < outputIncrement)
            {
               AddUserNotification(NotificationType.Pre, NotificationLevel.Warning, MessageKeys.HndHydrology_Flag_Warning_Tc_Less_Than_Output_Increment.ToString(), "HydrologyValidationSource", ID, EngineInput.ActiveScenario);
            }
         }
      }

      protected override void LoadInfiltration(UnitHydrographCatchmentBase catchment)
      {
         // The base implementation runs first, and any method it assigns wins: the switch below
         // only runs while InfiltrationMethod is still null.
         base.LoadInfiltration(catchment);

         if (catchment.InfiltrationMethod != null)
            return;

         LossMethodTypeEnum lossMethodType = CatchmentDataLoaderCache.LossMethodType(ID);
         // Loss types not listed leave InfiltrationMethod null. LoadCatchmentData then treats the
         // catchment as advanced with the NonHydrologicSoil time mode. The advanced initial-loss
         // branch also leaves it null, because its losses go on the child catchments.
         switch (lossMethodType)
         {
            case LossMethodTypeEnum.InitialAndRate:
            case LossMethodTypeEnum.InitialAndFraction:
               // The as cast gives null for a catchment that is not a TimeAreaCatchment.
               ApplyInitialLossMethods(catchment as TimeAreaCatchment);
               break;

            case LossMethodTypeEnum.TimeArea:
               // The coefficient chosen by GetRunoffCoefficient is also copied onto the
               // catchment's own RunoffCoefficient property.
               catchment.InfiltrationMethod = NewRunoffCoefficientMethod();
               ((TimeAreaCatchment)catchment).RunoffCoefficient = ((RunoffCoefficientInfiltrationMethod)catchment.InfiltrationMethod).RunoffCoefficient;
               break;
         }
      }

      protected override IInfiltrationMethod NewScsCnInfiltrationMethod()
      {
         ScsCnInfiltrationMethod retVal = new ScsCnInfiltrationMethod(false);
         // The curve number is taken from the derived composite-CN result of the storm derived
         // engine for this element in the active scenario, and not from an input field.
         IResultNonTimeVariantField compositeCn = DomainDataSet.FieldManager.ResultField("DerivedCatchmentResults_CompositeCn", "StormDerivedEngine", "DerivedCatchmentResults") as IResultNonTimeVariantField;
         retVal.CNp = (double)compositeCn.GetValue(ID, EngineInput.ActiveScenario);
         return retVal;
      }

      /// <summary>
      /// Returns the stored coefficient only for a basic area definition, the time-area loss method
      /// and a time-area method that is not user-defined. Every other case gives 1. A user-defined
      /// table carries its coefficient per row, and an advanced catchment carries composite
      /// coefficients on its subareas.
      /// </summary>
      private double GetRunoffCoefficient()
      {
         LossMethodTypeEnum lossMethod = CatchmentDataLoaderCache.LossMethodType(ID);
         TimeAreaMethodEnum timeAreaType = GetTimeAreaDataType();

         // AreaDefinitionType here is the value cached at construction, while the loss method is
         // read through CatchmentDataLoaderCache on each call.
         bool runoffCoefficientMethodIsValid = (AreaDefinitionType == AreaDefinitionTypeEnum.Basic && lossMethod == LossMethodTypeEnum.TimeArea &&
                                                timeAreaType != TimeAreaMethodEnum.UserDefined);

         return (runoffCoefficientMethodIsValid) ? Val<double>("RunoffCoefficientType_RunoffCoefficient") : 1;
      }

      private IInfiltrationMethod NewRunoffCoefficientMethod()
      {
         RunoffCoefficientInfiltrationMethod method = new RunoffCoefficientInfiltrationMethod();
         method.RunoffCoefficient = GetRunoffCoefficient();
         return method;
      }

      protected override DataType GetCatchmentDataType()
      {
         return DataType.FRMHYDTIMEAREA;
      }

      protected override ICatchment NewCatchment()
      {
         return new TimeAreaCatchment(ID);
      }

      /// <summary>
      /// Time-area catchments assign no unit hydrograph method.
      /// </summary>
      protected override void LoadUnitHydrographMethodType(UnitHydrographCatchmentBase catchment)
      {
         catchment.UnitHydrographMethod = UnitHydrographMethodTypeEnum.None;
      }

      protected override void LoadCatchmentData(ICatchment element)
      {
         // The base data is loaded first, so the fields below overwrite anything the base set for
         // the same properties.
         base.LoadCatchmentData(element);

         // Get the data from the dataset
         TimeAreaCatchment timeAreaCatchment = element as TimeAreaCatchment;
         TimeAreaMethodEnum timeAreaType = GetTimeAreaDataType();
         // For a method that is not user-defined, the table comes back empty. The row-count check
         // below applies only to user-defined tables, so an empty table raises no error then.
         ITimeAreaCoefficientTable table = GetTimeAreaTable(timeAreaCatchment);
         ITimeAreaSubarea subareaPervious = null;
         ITimeAreaSubarea subareaImpervious = null;
         TimeModeType timeMode = TimeModeType.Unspecified;


         // The area definition is read fresh here instead of using the cached AreaDefinitionType.
         AreaDefinitionTypeEnum areaDefinitionType = Val<AreaDefinitionTypeEnum>("AreaDefinitionType");
         LossMethodTypeEnum lossMethodType = CatchmentDataLoaderCache.LossMethodType(ID);
         IRainfallCurve stormEvent = timeAreaCatchment.LocalStormEvent.Rainfall;

         // Defaults to basic. Only the two branches below switch it to advanced, and both also set
         // the NonHydrologicSoil time mode.
         timeAreaCatchment.AreaDefinitionType = AreaDefinitionTypeEnum.Basic;

         if (timeAreaCatchment.InfiltrationMethod == null)
         {
            timeMode = TimeModeType.NonHydrologicSoil;
            timeAreaCatchment.AreaDefinitionType = AreaDefinitionTypeEnum.Advanced;
         }
         else if (timeAreaCatchment.InfiltrationMethod.LossMethod == LossMethodTypeEnum.TimeArea && areaDefinitionType == AreaDefinitionTypeEnum.Advanced)
         {
            // Builds the composite pervious and impervious subareas from the subarea collection
            // rows.
            GetPerviousImperviousRunoffCoefficientSubareas(timeAreaCatchment, out subareaPervious, out subareaImpervious);

            // Compares the subareas' combined area with catchment.PerviousArea, which LoadArea
            // fills with the whole unified area.
            ValidateSubareas(timeAreaCatchment.PerviousArea, subareaPervious, subareaImpervious);

            timeMode = TimeModeType.NonHydrologicSoil;
            timeAreaCatchment.AreaDefinitionType = AreaDefinitionTypeEnum.Advanced;
         }

         // check number of rows
         if (timeAreaType == TimeAreaMethodEnum.UserDefined && table.Count < 3)
         {
            AddUserNotification(NotificationType.Pre, NotificationLevel.Error, MessageKeys.HndHydrology_Flag_UserDefinedTimeAreaTableShouldContainAtLeast3Rows.ToString(), "HydrologyValidationSource", ID, DomainDataSet.ScenarioManager.ActiveScenarioID);
         }

         // Set the catchment data
         timeAreaCatchment.TimeMode = timeMode;
         timeAreaCatchment.PerviousSubarea = subareaPervious;
         timeAreaCatchment.ImperviousSubarea = subareaImpervious;
         timeAreaCatchment.TimeAreaMethod = timeAreaType;
         timeAreaCatchment.TimeAreaCoefficientTable = table;
         // Recomputed with the same rules as NewRunoffCoefficientMethod, so this property also
         // ends up 1 outside the basic, time-area, non-user-defined case.
         timeAreaCatchment.RunoffCoefficient = GetRunoffCoefficient();
         timeAreaCatchment.Label = Label;
      }

      protected override void LoadArea(UnitHydrographCatchmentBase catchment)
      {
         // PerviousArea holds the catchment's whole unified area before any LID adjustment.
         catchment.PerviousArea = GetUnifiedAreaInAcres();

         IList<IDataHeader> lidHeaders = GetLIDElementHeaders(ID);
         if (lidHeaders.Count > 0)
         {
            // The library reduces the catchment area for the LIDs whose parent is this catchment.
            // Its notifications are passed on to this loader one by one.
            IList<IUserNotification> userNotifications = CatchmentDataLoadingLibrary.AdjustCatchmentAreaForLID(DataReader, catchment, lidHeaders, EngineInput.ActiveScenario, ID, Label);
            
            for (int i = 0; i < userNotifications.Count; ++i)
               AddUserNotification(userNotifications[i]);
         }
      }

      /// <summary>
      /// Rereads the field on every call instead of using the TimeAreaMethod property cached at
      /// construction.
      /// </summary>
      private TimeAreaMethodEnum GetTimeAreaDataType()
      {
         return Val<TimeAreaMethodEnum>("TimeAreaMethodType");
      }

      private ITimeAreaCoefficientTable GetTimeAreaTable(UnitHydrographCatchmentBase catchment)
      {
         // Only the user-defined method reads rows, so every other method returns an empty table.
         TimeAreaMethodEnum timeAreaType = Val<TimeAreaMethodEnum>("TimeAreaMethodType");

         ITimeAreaCoefficientTable table = new TimeAreaCoefficientTable();
         if (timeAreaType == TimeAreaMethodEnum.UserDefined)
         {

            ICollectionFieldListManager collection = Val<ICollectionFieldListManager>("TimeAreaMethodCollection");
            // Times are read in hours and areas in acres. The runoff coefficient is read without
            // unit conversion.
            IUnitizedField timeField = StormSewerHelperLibrary.UnitizedField(collection, "TimeAreaMethodCollection_Time", UnitConversionManager.UnitIndex.Hours);
            IUnitizedField areaField = StormSewerHelperLibrary.UnitizedField(collection, "TimeAreaMethodCollection_Area", UnitConversionManager.UnitIndex.Acres);
            IUnitizedField runoffCoefField = StormSewerHelperLibrary.UnitizedField(collection, "TimeAreaMethodCollection_RunoffCoefficient", UnitConversionManager.UnitIndex.None);

            LossMethodTypeEnum lossMethodType = CatchmentDataLoaderCache.LossMethodType(ID);
            bool isTimeAreaMethod = (lossMethodType == LossMethodTypeEnum.TimeArea);

            List<int> invalidRowNumbers = new List<int>();
            IList<IDataHeader> lidHeaders = GetLIDElementHeaders(ID);
            // The multiplier shrinks each row's area by the share of the catchment covered by
            // LIDs. For example, a 10 acre catchment with 2 acres of LID gives 1 - 2/10 = 0.8, so
            // a 5 acre row is stored as 4 acres. Without LIDs it stays 1.
            double actualMultiplier = 1;
            if(lidHeaders.Count > 0)
            {
            double catchmentArea = (double)GetUnifiedAreaInAcres();
            double lidArea = CatchmentDataLoadingLibrary.GetLIDAreaInAcres(DataReader, catchment, lidHeaders, EngineInput.ActiveScenario, ID);
            actualMultiplier = 1 - lidArea / catchmentArea;
            }
            
            for (int row = 0; row < collection.Count; row++)
            {
               double time = timeField.GetDoubleValue(row);
               double area = areaField.GetDoubleValue(row)*actualMultiplier;
               double runoffCoeff = runoffCoefField.GetDoubleValue(row);

               // In this case, the value (defaulted to 1) might be overwritten but the area-based method would 
               // therefore not matter
               if (!isTimeAreaMethod)
               {
                  runoffCoeff = 1;
               }
               else
               {
                  // The valid range is greater than 0 and at most 1. Rows are recorded 1-based for
                  // the message, so the first row is reported as 1. Invalid rows are still added
                  // to the table.
                  if (runoffCoeff <= 0 || runoffCoeff > 1)
                     invalidRowNumbers.Add(row+1);
               }

               table.Add(time, area, runoffCoeff);
            }

            // Formats the invalid row numbers. For example, [2, 5, 7] becomes "2, 5 and 7", [2, 5]
            // becomes "2 and 5", and [4] stays "4". The loop stops one before the last entry
            // because the last is joined with " and ".
            if(invalidRowNumbers.Count > 0)
            {
               string rows = String.Empty;
               rows = invalidRowNumbers[0].ToString();
               for (int row = 1; row < invalidRowNumbers.Count - 1; ++row)
               {
                  rows = rows + ", " + invalidRowNumbers[row].ToString();
               }

               if (invalidRowNumbers.Count > 1)
               {
                  rows = rows + " and " + invalidRowNumbers[invalidRowNumbers.Count - 1].ToString();
               }

               string warning = "UserDefinedTimeAreaTableRunoffCoefficientInvalid";
               if (invalidRowNumbers.Count > 1)
                  warning = "UserDefinedTimeAreaTableRunoffCoefficientInvalid_Plural";

               // When every row is invalid, the list is replaced by localized all-rows text, and
               // the _PluralAll key is used.
               if (invalidRowNumbers.Count == collection.Count)
               {
                  rows = TextManager.Current["UserDefinedTieAreaTableAllRows"];
                  warning = "UserDefinedTimeAreaTableRunoffCoefficientInvalid_PluralAll";
               }

               // The message arguments are the row text and the bounds 0.0 and 1.0, each paired
               // with the unit and format entry at the same position.
               AddUserNotification(NotificationType.Pre, NotificationLevel.Error, warning, "PreCalculationSource",
                                   ID, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { rows, 0.0, 1.0 },
                                   new Unit[] { Unit.None, Unit.UnitlessUnit, Unit.UnitlessUnit },
                                   new string[] { null, "coefficient", "coefficient" }, -1);

            }
         }

         return table;
      }
      
      private void GetPerviousImperviousRunoffCoefficientSubareas(UnitHydrographCatchmentBase catchment, out ITimeAreaSubarea perviousSubarea, out ITimeAreaSubarea imperviousSubarea)
      {
         ICollectionFieldListManager subareas = Val<ICollectionFieldListManager>("SubareaCollection");

         // The percentage is read in UnitlessPercent units and multiplied by the unified area. For
         // example, if a 25 percent row converts to 0.25 and the area is 8 acres, that row
         // contributes 2 acres.
         IUnitizedField percentAreaField = StormSewerHelperLibrary.UnitizedField(subareas, "SubareaCollection_PercentOfTotalArea", UnitConversionManager.UnitIndex.UnitlessPercent);
         IField coverTypeField = subareas.Field("CoverType");
         IUnitizedField runoffCoefficientField = StormSewerHelperLibrary.UnitizedField(subareas, "SubareaCollection_RunoffCoefficient", UnitConversionManager.UnitIndex.None);

         int count = subareas.Count;
         double area = GetUnifiedAreaInAcres();

         // One Tc method is built per subarea row. The loop picks them by the same row index, so
         // the collection's order has to match the rows.
         ITimeOfConcentrationCollection timeOfConcentrations = CreateSubareaTimeOfConcentrationCollection(subareas, catchment.LocalStormEvent.Rainfall);

         // Find the composite runoff coefficient C and TOC
         CAreaDataCollection imperviousCAreaData = new CAreaDataCollection(count);
         CAreaDataCollection perviousCAreaData = new CAreaDataCollection(count);
         TimeOfConcentrationCollection imperviousTOCs = new TimeOfConcentrationCollection();
         TimeOfConcentrationCollection perviousTOCs = new TimeOfConcentrationCollection();

         int invalidTypes = 0;

         for (int row = 0; row < count; row++)
         {
            double areaPercentage = percentAreaField.GetDoubleValue(row) * area;
            double runoffCoefficient = runoffCoefficientField.GetDoubleValue(row);

            // Rows are split by cover type into impervious and pervious groups, each collecting a
            // coefficient-area pair and the row's Tc. Open rows add nothing to either group and
            // are only counted.
            switch ((SubareaCoverTypeEnum)coverTypeField.GetValue(row))
            {
               case SubareaCoverTypeEnum.Impervious:
                  imperviousCAreaData.Add(runoffCoefficient, areaPercentage);
                  imperviousTOCs.Add(timeOfConcentrations[row]);
                  break;

               case SubareaCoverTypeEnum.Pervious:
                  perviousCAreaData.Add(runoffCoefficient, areaPercentage);
                  perviousTOCs.Add(timeOfConcentrations[row]);
                  break;

               case SubareaCoverTypeEnum.Open:
                  ++invalidTypes;
                  break;
            }
         }

         // Check for invalid types
         if (invalidTypes > 0)
            CreateHasSupplementalNotification();

         // Create the pervious and impervious subareas
         perviousSubarea = CreateSubareaFromCollection(perviousCAreaData, Label + "-Pervious", MessageKeys.HndHydrology_Flag_ErrorInPerviousSubareaCompositeRunoffCoefficient, perviousTOCs);
         imperviousSubarea = CreateSubareaFromCollection(imperviousCAreaData, Label + "-Impervious", MessageKeys.HndHydrology_Flag_ErrorInImperviousSubareaCompositeRunoffCoefficient, imperviousTOCs);
      }

      private ITimeAreaSubarea CreateSubareaFromCollection(CAreaDataCollection cAreas, string label, MessageKeys failureKey, TimeOfConcentrationCollection tcCollection)
      {
         // The group's Tc methods are composited with the MinimumTc floor, and the result is
         // wrapped as a user-defined Tc on the subarea.
         tcCollection.Compute(MinimumTc);
         UserDefinedTcMethod tcMethod = new UserDefinedTcMethod();
         tcMethod.Tc = tcCollection.CompositeTc;

         // Compute must run before TotalArea and CompositeC are read. The subarea takes its area
         // and coefficient from those composites.
         cAreas.Compute();
         TimeAreaSubarea subarea = new TimeAreaSubarea(DataType.FRMHYDTIMEAREA, ID, label, cAreas.TotalArea, tcMethod, cAreas.CompositeC);
         // The coefficient read back from the subarea is checked against the row count, so a group
         // with no rows is not checked.
         ValidateCompositeRunoffCoefficient(cAreas.Count, subarea.RunoffCoefficient, failureKey);

         return subarea;
      }

      #region Validation Methods

      private void ValidateSubareas(double catchmentArea, ITimeAreaSubarea perviousSubarea, ITimeAreaSubarea imperviousSubarea)
      {
         // Both subarea areas are added in square feet and converted to acres so they can be
         // compared with the catchment area in acres.
         double subareaArea = perviousSubarea.GetAreaSquareFeet() + imperviousSubarea.GetAreaSquareFeet();
       
         double subareaAreaInAcres = Unit.Acres.ConvertFrom(subareaArea, Unit.SquareFeet);

         ValidateSubareas(catchmentArea, subareaAreaInAcres);
      }

      private void ValidateSubareas(double totalArea, double combinedArea)
      {
         // Both values are rounded to six decimals before comparing, so floating-point noise
         // raises nothing. For example, 9.9999999996 and 10.0 both round to 10.0. Any difference
         // left after rounding, in either direction, is an error.
         const int decimalPlacesToRoundComparison = 6;
         combinedArea = Math.Round(combinedArea, decimalPlacesToRoundComparison);
         totalArea = Math.Round(totalArea, decimalPlacesToRoundComparison);

         Unit area = Syrofen.Support.Units.Unit.Acres;

         if (combinedArea > totalArea)
         {
            // error
            AddUserNotification(NotificationType.Pre, NotificationLevel.Error, MessageKeys.HndHydrology_Flag_SubAreasCombinedAreasTooLarge.ToString(), "HydrologyValidationSource",
                                ID, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { combinedArea, totalArea }, new Unit[] { area, area },
                                new string[] { "area_medium", "area_medium" }, -1);
         }
         else if (totalArea > combinedArea)
         {
            AddUserNotification(NotificationType.Pre, NotificationLevel.Error, MessageKeys.HndHydrology_Flag_SubAreasCombinedAreasTooSmall.ToString(), "HydrologyValidationSource",
                                ID, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { totalArea, combinedArea }, new Unit[] { area, area },
                                new string[] { "area_medium", "area_medium" }, -1);
         }
      }

      private void CreateHasSupplementalNotification()
      {
         AddUserNotification(NotificationType.Pre, NotificationLevel.Warning, MessageKeys.HndHydrology_Flag_SupplementalSubareaInformation.ToString(), "HydrologyValidationSource", ID, DomainDataSet.ScenarioManager.ActiveScenarioID);
      }

      private void ValidateCompositeRunoffCoefficient(int count, double compositeC, MessageKeys key)
      {
         // A count of zero means the group had no rows. Its composite is then not checked.
         if (count > 0) // Have values
         {
            // The composite must be greater than 0 and at most 1. The message receives the
            // composite value and 0.0.
            if (compositeC <= 0 || compositeC > 1)
            {
               AddUserNotification(NotificationType.Pre, NotificationLevel.Error, key.ToString(), "PreCalculationSource",
                                   ID, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { compositeC, 0.0 },
                                   new Unit[] { Unit.UnitlessUnit, Unit.UnitlessUnit },
                                   new string[] { "coefficient", "coefficient" }, -1);
            }
         }
      }

      #endregion


      #region Helper Methods

      private void ApplyInitialLossMethods(TimeAreaCatchment catchment)
      {
         // Switches on the AreaDefinitionType already set on the catchment, not on the cached
         // property. Values other than basic and advanced throw.
         switch (catchment.AreaDefinitionType)
         {
            case AreaDefinitionTypeEnum.Basic:
               // The basic case reads the element's own initial loss, rate and fraction fields
               // through DoubleVal.
               catchment.InfiltrationMethod = GetSimpleConstantLossRateMethod("InitialLoss", "ConstantLossRate", "ConstantLossFraction",
                                                                              (fieldLabel, unit) => DoubleVal(fieldLabel, unit));
               break;

            case AreaDefinitionTypeEnum.Advanced:
               // The advanced case builds child catchments and leaves the parent's
               // InfiltrationMethod unset.
               BuildConstLossAreaCatchments(catchment);
               break;

            default:
               throw new ArgumentOutOfRangeException();
         }
      }

      /// <summary>
      /// The value getter lets the same code read either the element's own fields or one row of the
      /// subarea collection. The initial loss is read in feet, the rate in feet per second and the
      /// fraction unitless.
      /// </summary>
      private IInfiltrationMethod GetSimpleConstantLossRateMethod(string initLossFieldName, string rateFieldName, string fractionFieldName, Func<string, UnitConversionManager.UnitIndex, double> valGetter)
      {
         double initLoss = valGetter.Invoke(initLossFieldName, UnitConversionManager.UnitIndex.Feet);
         // Branches on the loss method cached at construction. Any method other than the two
         // initial-loss types throws.
         switch (LossMethod)
         {
            case LossMethodTypeEnum.InitialAndRate:
               double lossRate = valGetter.Invoke(rateFieldName, UnitConversionManager.UnitIndex.VelocityFeetPerSecond);
               return NewInitialLossAndConstantRate(initLoss, lossRate);

            case LossMethodTypeEnum.InitialAndFraction:
               double lossFraction = valGetter.Invoke(fractionFieldName, UnitConversionManager.UnitIndex.None);
               return NewInitialLossAndConstantFraction(initLoss, lossFraction);
               
            default:
               throw new ArgumentOutOfRangeException();
         }
      }

      private IInfiltrationMethod NewInitialLossAndConstantFraction(double initialLoss, double fraction)
      {
         InitialAndFractionInfiltrationMethod method = new InitialAndFractionInfiltrationMethod();
         method.InitialLoss = initialLoss;
         method.LossFraction = fraction;

         return method;
      }

      private IInfiltrationMethod NewInitialLossAndConstantRate(double initialLoss, double rate)
      {
         InitialAndRateInfiltrationMethod method = new InitialAndRateInfiltrationMethod();
         method.InitialLoss = initialLoss;
         method.LossRate = rate;

         return method;
      }

      private void BuildConstLossAreaCatchments(TimeAreaCatchment parentCatchment)
      {
         ICollectionFieldListManager subareas = Val<ICollectionFieldListManager>("SubareaCollection");
         // Tc methods are built once for all rows and handed to each child by row index.
         ITimeOfConcentrationCollection tocCollection = CreateSubareaTimeOfConcentrationCollection(subareas, parentCatchment.LocalStormEvent.Rainfall);
         int subareaCount = subareas.Count;

         double totalArea = 0;

         for (int index = 0; index < subareaCount; ++index)
         {
            TimeAreaCatchment subareaCatchment = BuildTimeAreaCatchmentFromSubarea(index, parentCatchment, subareas, tocCollection[index]);
            // The children's areas are summed and compared with the stored total. For example, if
            // a 10 acre total has rows that convert to 0.6 and 0.3, the children sum to 9 acres
            // and the too-small error is raised.
            totalArea += subareaCatchment.PerviousArea;

            parentCatchment.SubareasAsCatchments.Add(subareaCatchment);
         }
         ValidateSubareas(TotalAreaInAcres, totalArea);
      }

      private TimeAreaCatchment BuildTimeAreaCatchmentFromSubarea(int index, TimeAreaCatchment parent, ICollectionFieldListManager subareas, ITcMethod method)
      {
         TimeOfConcentrationCollection tocCollection = new TimeOfConcentrationCollection();
         tocCollection.Add(method);
         tocCollection.Compute(MinimumTc);

         // The child's id is its row index and not the element id.
         TimeAreaCatchment catchment = new TimeAreaCatchment(index);

         catchment.AreaDefinitionType = AreaDefinitionTypeEnum.Basic;
         catchment.TcInputType = TCInputTypeEnum.UserDefined;
         catchment.TimeAreaMethod = TimeAreaMethod;
         // The child's area is the stored total times its row's percentage, converted in
         // UnitlessPercent units.
         catchment.PerviousArea = (TotalAreaInAcres) * (StormSewerHelperLibrary.GetUnitizedValueAt(subareas, "SubareaCollection_PercentOfTotalArea", index, UnitConversionManager.UnitIndex.UnitlessPercent));
         catchment.TimeMode = TimeModeType.Unspecified;
         catchment.TimeOfConcentration = tocCollection;
         // The child shares the parent's storm event object.
         catchment.LocalStormEvent = parent.LocalStormEvent;

         // The child's losses are read from its own row of the subarea collection and use the same
         // loss method as the parent.
         catchment.InfiltrationMethod = GetSimpleConstantLossRateMethod("SubareaCollection_InitialLoss", "SubareaCollection_ConstantLossRate", "SubareaCollection_ConstantLossFraction",
                                                                        (fieldLabel, unit) => StormSewerHelperLibrary.GetUnitizedValueAt(subareas, fieldLabel, index, unit));

         return catchment;
      }

      

      /// <summary>
      /// Validates the loader of each LID whose parent is this catchment and copies its fatal
      /// errors and warnings into this loader's notifications. ValidateCriticalData calls it with
      /// true.
      /// </summary>
      protected void ValidateLinkedLIDs(bool isComputing)
      {
         IList<IDataHeader> lidHeaders = GetLIDElementHeaders(ID);
         if (lidHeaders != null && lidHeaders.Count > 0)
         {
            IList<ILowImpactDevelopment> retVal = new List<ILowImpactDevelopment>(lidHeaders.Count);

            for (int i = 0; i < lidHeaders.Count; ++i)
            {
               IHHDataLoader loader = DataReader.GetDataLoader(lidHeaders[i]);
               loader.Validate(isComputing);

               foreach (IUserNotification fatalErrorMessage in loader.FatalErrorMessages)
               {
                  AddUserNotification(fatalErrorMessage);
               }

               foreach (IUserNotification warningMessage in loader.WarningMessages)
               {
                  AddUserNotification(warningMessage);
               }
            }
         }
      }

      #endregion

      #region LID

      /// <summary>
      /// Filled on the first call to GetLocalLIDElementHeaders and returned unchanged on later
      /// calls, whatever catchment id they pass.
      /// </summary>
      private IList<IDataHeader> LocalLIDHeaders
      {
         get; set;
      }      

      /// <summary>
      /// Builds a new list on every call from the active LIDs whose parent is the given catchment.
      /// Labels come from DataLoaderCache.
      /// </summary>
      protected override IList<IDataHeader> GetLIDElementHeaders(int catchmentID)
      {
         IList<IDataHeader> headers = new List<IDataHeader>();

         IDomainElementManager lidElements = DomainDataSet.DomainElementManager(ElementTypes.LIDElementType);
         IField hmiActiveTopologyIsActiveField = lidElements.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
         IField lidParentCatchmentIDField = lidElements.DomainElementField("LID_ParentCatchment");

         FilterContextCollection filterContext = new FilterContextCollection();
         filterContext.Add(hmiActiveTopologyIsActiveField, ComparisonOperator.EqualTo, true);
         filterContext.Add(lidParentCatchmentIDField, ComparisonOperator.EqualTo, catchmentID);

         using (var ids = lidElements.SelectElementIDs(new SortContextCollection(), filterContext))
         {
            for (int i = 0; i < ids.Count; ++i)
            {
               int headerID = ids[i];
               headers.Add(new DataHeader(DataType.EpaSwmmLID, ElementTypes.LowImpactDevelopment, ElementTypes.LIDElementType, catchmentID, headerID, DataLoaderCache.GetLabel(headerID), string.Empty));
            }
         }
         return headers;
      }      

      protected override IList<IDataHeader> GetLocalLIDElementHeaders(int catchmentID)
      {
         if (LocalLIDHeaders == null)
         {
            IList<IDataHeader> headers = new List<IDataHeader>();

            IDomainElementManager lidElements = DomainDataSet.DomainElementManager(ElementTypes.LIDElementType);
            IField hmiActiveTopologyIsActiveField = lidElements.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
            IField lidParentCatchmentIDField = lidElements.DomainElementField("LID_ParentCatchment");
            IField lidUnderdrainOutflowIDField = lidElements.DomainElementField("Hydrologic_LIDUnderdrainOutflowElementID","Hydrologic");

            FilterContextCollection filterContext = new FilterContextCollection();
            filterContext.Add(hmiActiveTopologyIsActiveField, ComparisonOperator.EqualTo, true);
            // The first query looks for active LIDs owned by another catchment whose underdrain
            // outflow is this catchment.
            filterContext.Add(lidParentCatchmentIDField, ComparisonOperator.NotEqualTo, catchmentID);
            filterContext.Add(lidUnderdrainOutflowIDField, ComparisonOperator.EqualTo, catchmentID);

            using (var ids = lidElements.SelectElementIDs(new SortContextCollection(), filterContext))
            {
               //If there's not underdrain header, look for Orphan Underdrain
               //instead of a pure SQL "OR" to avoid String operation and 
               //insure keeping LIDs are flattened (those within #Parent + LinkedUnderdrain)

               if (ids.Count == 0)
               {
                  FilterContextCollection filterContext2 = new FilterContextCollection();
                  filterContext2.Add(hmiActiveTopologyIsActiveField, ComparisonOperator.EqualTo, true);
                  filterContext2.Add(lidParentCatchmentIDField, ComparisonOperator.EqualTo, catchmentID);
                  filterContext2.Add(lidUnderdrainOutflowIDField, ComparisonOperator.EqualTo, null);

                  using (var ids2 = lidElements.SelectElementIDs(new SortContextCollection(), filterContext2))
                  {
                     for (int i = 0; i < ids2.Count; ++i)
                     {
                        int headerID = ids2[i];
                        headers.Add(new DataHeader(DataType.EpaSwmmLID, ElementTypes.LowImpactDevelopment, ElementTypes.LIDElementType, catchmentID, headerID, DataLoaderCache.GetLabel(headerID), string.Empty));
                     }
                  }
               }
            }

            LocalLIDHeaders = headers;
         }

         return LocalLIDHeaders;
      }      

      protected override void LoadLIDs(UnitHydrographCatchmentBase catchment)
      {
         IDomainElementManager lidElements = DomainDataSet.DomainElementManager(ElementTypes.LIDElementType);
         IField hmiActiveTopologyIsActiveField = lidElements.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
         IField lidParentCatchmentIDField = lidElements.DomainElementField("LID_ParentCatchment");
         IField lidUnderdrainOutflowIDField = lidElements.DomainElementField("Hydrologic_LIDUnderdrainOutflowElementID", "Hydrologic");

         FilterContextCollection filterContext = new FilterContextCollection();
         filterContext.Add(hmiActiveTopologyIsActiveField, ComparisonOperator.EqualTo, true);
         filterContext.Add(lidParentCatchmentIDField, ComparisonOperator.NotEqualTo, catchment.ID);
         filterContext.Add(lidUnderdrainOutflowIDField, ComparisonOperator.EqualTo, catchment.ID);

         // ids holds the active LIDs of other catchments whose underdrain drains into this one.
         // Its count decides which of the two branches fills LIDHeaders.
         using (var ids = lidElements.SelectElementIDs(new SortContextCollection(), filterContext)) 
         {
            if (ids.Count > 0)
            {
               // When such foreign underdrains exist, every active LID owned by this catchment is
               // added, with no filter on its underdrain outflow.
               FilterContextCollection filterContext2 = new FilterContextCollection();
               filterContext2.Add(hmiActiveTopologyIsActiveField, ComparisonOperator.EqualTo, true);
               filterContext2.Add(lidParentCatchmentIDField, ComparisonOperator.EqualTo, catchment.ID);
               using (var ids2 = lidElements.SelectElementIDs(new SortContextCollection(), filterContext2))
               {
                  for (int i = 0; i < ids2.Count; ++i)
                  {
                     int headerID = ids2[i];
                     catchment.LIDHeaders.Add(new DataHeader(DataType.EpaSwmmLID, ElementTypes.LowImpactDevelopment, ElementTypes.LIDElementType, catchment.ID, headerID, DataLoaderCache.GetLabel(headerID), string.Empty));
                  }
               }
            }
            else
            {
               // The cast holds because GetLocalLIDElementHeaders builds a List. That list
               // contains this catchment's LIDs without an underdrain outflow and is used here
               // only to exclude matches.
               List<IDataHeader> localLidHeaders = (List<IDataHeader>)GetLocalLIDElementHeaders(catchment.ID);
               FilterContextCollection localFilterContext = new FilterContextCollection();
               localFilterContext.AdditionalFilterStringToFieldsMap.Add(hmiActiveTopologyIsActiveField.Name, hmiActiveTopologyIsActiveField);
               localFilterContext.AdditionalFilterStringToFieldsMap.Add(lidParentCatchmentIDField.Name, lidParentCatchmentIDField);
               localFilterContext.AdditionalFilterStringToFieldsMap.Add(lidUnderdrainOutflowIDField.Name, lidUnderdrainOutflowIDField);
               // The SQL filter selects this catchment's active LIDs whose underdrain outflow is
               // not this catchment. The field map above ties the names in the SQL to their
               // fields.
               localFilterContext.AdditionalFilterSQL = hmiActiveTopologyIsActiveField.Name + " = true AND " + 
                  lidParentCatchmentIDField.Name + " = " + catchment.ID + " AND " +
                  lidUnderdrainOutflowIDField.Name + " IS NOT " + catchment.ID;
               
               using (var ids3 = lidElements.SelectElementIDs(new SortContextCollection(), localFilterContext))
               {
                  for (int i = 0; i < ids3.Count; ++i)
                  {
                     // A LID already in the local list, matched on owner and id, is skipped. Only
                     // the others are added.
                     int localHeaderIndex = localLidHeaders.FindIndex(h => (h.OwnerID == catchment.ID && h.ID == ids3[i]));
                     if (localHeaderIndex == -1)
                        catchment.LIDHeaders.Add(new DataHeader(DataType.EpaSwmmLID, ElementTypes.LowImpactDevelopment, ElementTypes.LIDElementType, catchment.ID, ids3[i], DataLoaderCache.GetLabel(ids3[i]), string.Empty));
                  }
               }
            }

            for (int i = 0; i < ids.Count; ++i)
            {
               IDataHeader underdrainHeader = new DataHeader(DataType.EpaSwmmLID, ElementTypes.LowImpactDevelopment, ElementTypes.LIDElementType, catchment.ID, ids[i], DataLoaderCache.GetLabel(ids[i]), string.Empty);
               // Each foreign underdrain header is tagged with the id of the catchment that owns
               // that LID.
               underdrainHeader.Tag = (int)lidParentCatchmentIDField.GetValue(ids[i]);
               catchment.LIDUnderdrainHeaders.Add(underdrainHeader);
            }
         }

         //Linked Underdrain
         filterContext.Clear();
         filterContext.Add(hmiActiveTopologyIsActiveField, ComparisonOperator.EqualTo, true);
         filterContext.Add(lidParentCatchmentIDField, ComparisonOperator.EqualTo, catchment.ID);
         filterContext.Add(lidUnderdrainOutflowIDField, ComparisonOperator.EqualTo, catchment.ID);
         
         using (var ids = lidElements.SelectElementIDs(new SortContextCollection(), filterContext))
         {
            for (int i = 0; i < ids.Count; ++i)
            {
               int headerID = ids[i];
               IDataHeader header = new DataHeader(DataType.EpaSwmmLID, ElementTypes.LowImpactDevelopment, ElementTypes.LIDElementType, catchment.ID, headerID, DataLoaderCache.GetLabel(headerID), string.Empty);
               catchment.LIDHeaders.Add(header);
            }
         }
      }

      #endregion

      protected override void ValidateImpl(bool isComputing)
      {
         // Validation reads the catchment again through ReadData, so it sees all the loaded
         // values. The as cast gives null for any other catchment type.
         TimeAreaCatchment catchment = ReadData() as TimeAreaCatchment; 

         ValidateCriticalData(catchment);
      }


      protected override void ValidateCriticalData(UnitHydrographCatchmentBase catchment)
      {
         // Passes the catchment to the private overload with the time-area type. The as cast gives
         // null for any other type.
         ValidateCriticalData(catchment as TimeAreaCatchment);
      }

      protected override void ValidateTc(UnitHydrographCatchmentBase catchment)
      {
         // Tc validation is skipped for an advanced area definition under any of the three listed
         // loss methods, because those catchments carry their Tc on subareas or child catchments.
         // Every other combination falls through to the base check.
         if(LossMethod == LossMethodTypeEnum.TimeArea
            || LossMethod == LossMethodTypeEnum.InitialAndFraction || LossMethod == LossMethodTypeEnum.InitialAndRate)
         {
            if (AreaDefinitionType == AreaDefinitionTypeEnum.Advanced)
               return;
         }

         base.ValidateTc(catchment);
      }

      private void ValidateCriticalData(TimeAreaCatchment catchment)
      {
         if (catchment.TimeAreaMethod == TimeAreaMethodEnum.UserDefined)
         {
            // A user-defined table is checked by converting the catchment's PerviousArea to square
            // feet and comparing it with the sum of the table rows' areas. A difference of more
            // than 0.1 adds a warning.
            double impervious = Unit.SquareFeet.ConvertFrom(catchment.PerviousArea, Unit.Acres);
            
            double subareaTotal = 0;
            ITimeAreaCoefficientTable table = catchment.TimeAreaCoefficientTable;
            for (int i = 0; i < table.Count; ++i)
            {
               double area = table[i].Area;
               subareaTotal += area;
            }

            if (Math.Abs(impervious - subareaTotal) > .1)
            {
               // This warning goes straight into WarningMessages instead of through
               // AddUserNotification.
               WarningMessages.Add(new CalculationUserNotification(NotificationType.Pre, NotificationLevel.Warning, MessageKeys.HndHydrology_Flag_NoLagSubareaTotalNotEqualCatchmentArea.ToString(), "HydrologyValidationSource",
                                                                   ID, string.Empty, EngineInput.ActiveScenario));
            }
         }
         else
         {
            // Only catchments that are not user-defined get the base area and Tc checks.
            // Infiltration and linked LIDs are validated in both cases.
            ValidateArea(catchment);
            ValidateTc(catchment);
         }
         ValidateInfiltration(catchment);
         ValidateLinkedLIDs(true);
      }
   }
}
