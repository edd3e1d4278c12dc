/*
 * Serves modified rational catchment results for one element in one scenario, read from the
 * catchment section of the solver's results file. GetValue gets an opened reader for the scenario
 * from the base class, checks that the header lists the element, and casts the catchment section
 * to the modified rational reader. Fifteen scalar fields are returned straight from that reader's
 * getters. Four collection fields are first read from the file and then passed to helpers, each of
 * which looks up its field type under "ModifiedRationalResults", asks the base for an empty
 * manager and its table, and fills that table row by row between BeginLoadData and EndLoadData.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HydrologyAndHydraulics.OutputReader;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.LicensingFacade;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Domain.Hydrology.Rational.Modified
{
  /// <summary>
  /// Bound to the "ModifiedRationalResults" record type; every helper repeats that name when it
  /// resolves its field type.
  /// </summary>
  public class ModifiedRationalResultsRecordDataBroker : HHResultRecordDataBrokerBase
  {
    #region Constructors

    /// <summary>
    /// The record type name passed to the base must match the one the helpers use for their
    /// field-type lookups.
    /// </summary>
    public ModifiedRationalResultsRecordDataBroker(IResultDataConnection resultDataConnection)
      : base(resultDataConnection, "ModifiedRationalResults")
    {
    }

    #endregion

    #region IResultRecordDataBroker implementation

    /// <summary>
    /// Returns NaN, a scalar taken straight from the section reader, or an
    /// ICollectionFieldListManager, depending on the field name.
    /// </summary>
    public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
    {
      IHHResultsFileReader resultFileReader = GetOpenedResultsFileReaderFor(scenarioID);

      // NaN is the result when there is no reader, when the element is not in the header, or when
      // the field name matches no case.
      object resultValue = Double.NaN;
      // Unlike a section-scoped lookup, the header check here takes only the element ID; the &&
      // keeps a null reader from being dereferenced.
      if ((resultFileReader != null) && (resultFileReader.HeaderSection.ContainsElement(elementID)))
      {
        // Ok...we've got our file reader
        IModifiedRationalCatchmentFileSectionReader modFileSection = resultFileReader.GetSectionOfType(OutputSectionType.Catchments) as IModifiedRationalCatchmentFileSectionReader;

        // The scalar cases compare against string literals and the collection cases against named
        // constants, so renaming a scalar field in the schema also means editing the literal here.
        switch (fieldTypeName)
        {
          case "ModifiedRationalResults_AdjustedC":
            // Each scalar case passes the element ID to the matching getter on the section reader
            // and returns what it gives unchanged.
            resultValue = modFileSection.GetAdjustedC(elementID);
            break;

          case "ModifiedRationalResults_AllowableOutflow":
            resultValue = modFileSection.GetAllowableOutflow(elementID);
            break;

          case "ModifiedRationalResults_Area":
            resultValue = modFileSection.GetArea(elementID);
            break;

          case "ModifiedRationalResults_CAdj":
            resultValue = modFileSection.GetCAdj(elementID);
            break;

          case "ModifiedRationalResults_Frequency":
            resultValue = modFileSection.GetFrequency(elementID);
            break;

          case "ModifiedRationalResults_Intensity":
            resultValue = modFileSection.GetIntensity(elementID);
            break;

          case "ModifiedRationalResults_MethodTOutflowBreakpoint":
            resultValue = modFileSection.GetMethodTOutflowBreakpoint(elementID);
            break;

          case "ModifiedRationalResults_PeakInflow":
            resultValue = modFileSection.GetPeakInflow(elementID);
            break;

          case "ModifiedRationalResults_RequiredStorage":
            resultValue = modFileSection.GetRequiredStorage(elementID);
            break;

          case "ModifiedRationalResults_Tc":
            resultValue = modFileSection.GetTc(elementID);
            break;

          case "ModifiedRationalResults_Td":
            resultValue = modFileSection.GetTd(elementID);
            break;

          case "ModifiedRationalResults_TdFlow":
            resultValue = modFileSection.GetTdFlow(elementID);
            break;

          case "ModifiedRationalResults_TdIntensity":
            resultValue = modFileSection.GetTdIntensity(elementID);
            break;

          case "ModifiedRationalResults_TotalTime":
            resultValue = modFileSection.GetTotalTime(elementID);
            break;

          case "ModifiedRationalResults_WeightedC":
            resultValue = modFileSection.GetWeightedC(elementID);
            break;

          case ModifiedRationalResultsFieldNames.PreTcResultsCollection:
            // For the collection cases the section reader supplies the data and the helper only
            // turns it into a table; no null check is made here before the helper runs.
            resultValue = GetTcResultsCollection(modFileSection.GetPreTimeOfConcentrationCollection(elementID));
            break;

          case ModifiedRationalResultsFieldNames.PrePeakDischargeCollection:
            resultValue = GetPrePeakDischargeCollection(modFileSection.GetPrePeakDischargeCollection(elementID));
            break;

          case ModifiedRationalResultsFieldNames.PreCAreaCollectionResults:
            resultValue = GetPreCAreaCollection(modFileSection.GetPreCAreaCollection(elementID));
            break;

          case ModifiedRationalResultsFieldNames.StormCalculationCollection:
            // Storm calculations go through a helper that may stop copying early; see the NaN
            // check in that helper.
            resultValue = GetStormCalculationCollection(modFileSection.GetStormCalculationCollection(elementID));
            break;
        }
      }

      return resultValue;
    }

    #endregion IResultRecordDataBroker implementation

    #region Helper methods

    /// <summary>
    /// Builds one row per time-of-concentration segment, in the collection's order, with nineteen
    /// columns covering every segment method's inputs and results.
    /// </summary>
    private ICollectionFieldListManager GetTcResultsCollection(ITimeOfConcentrationCollection results)
    {
      // The `as` cast yields null if the schema's field type is not an IResultFieldType.
      IResultFieldType tcResultsFieldType = ResultDataConnection.DomainDataSet.DomainDataSetType().ResultRecordType("ModifiedRationalResults").FieldType(ModifiedRationalResultsFieldNames.PreTcResultsCollection) as IResultFieldType;
      DataTable tcResultsTable;
      ICollectionFieldListManager managerToReturn = NewEmptyCollectionFieldListManager(tcResultsFieldType, CollectionFieldListManagerBase.NullFilterID, out tcResultsTable);

      DataColumn hydraulicLengthColumn = tcResultsTable.Columns[ModifiedRationalResultsFieldNames.PreTcResultsCollection_HydraulicLength];
      DataColumn slopeColumn = tcResultsTable.Columns[ModifiedRationalResultsFieldNames.PreTcResultsCollection_Slope];
      DataColumn manningsNColumn = tcResultsTable.Columns[ModifiedRationalResultsFieldNames.PreTcResultsCollection_ManningsN];
      DataColumn tcValueColumn = tcResultsTable.Columns[ModifiedRationalResultsFieldNames.PreTcResultsCollection_TcValue];
      DataColumn hydraulicRadiusColumn = tcResultsTable.Columns[ModifiedRationalResultsFieldNames.PreTcResultsCollection_HydraulicRadius];
      DataColumn overlandQLengthColumn = tcResultsTable.Columns[ModifiedRationalResultsFieldNames.PreTcResultsCollection_OverlandQLength];
      DataColumn rationalMethodCColumn = tcResultsTable.Columns[ModifiedRationalResultsFieldNames.PreTcResultsCollection_RationalMethodC];
      DataColumn tcMultiplierColumn = tcResultsTable.Columns[ModifiedRationalResultsFieldNames.PreTcResultsCollection_TcMultiplier];
      DataColumn velocityColumn = tcResultsTable.Columns[ModifiedRationalResultsFieldNames.PreTcResultsCollection_Velocity];
      DataColumn scsCNColumn = tcResultsTable.Columns[ModifiedRationalResultsFieldNames.PreTcResultsCollection_ScsCN];
      DataColumn rainfallDepthColumn = tcResultsTable.Columns[ModifiedRationalResultsFieldNames.PreTcResultsCollection_TwoYearTwentyFourHourPrecip];
      DataColumn isPavedColumn = tcResultsTable.Columns[ModifiedRationalResultsFieldNames.PreTcResultsCollection_isPaved];
      DataColumn flowAreaColumn = tcResultsTable.Columns[ModifiedRationalResultsFieldNames.PreTcResultsCollection_FlowArea];
      DataColumn wettedPerimeterColumn = tcResultsTable.Columns[ModifiedRationalResultsFieldNames.PreTcResultsCollection_WettedPerimeter];
      DataColumn channelFactorColumn = tcResultsTable.Columns[ModifiedRationalResultsFieldNames.PreTcResultsCollection_ChannelFactor];
      DataColumn percentImperviousColumn = tcResultsTable.Columns[ModifiedRationalResultsFieldNames.PreTcResultsCollection_PercentImpervious];
      DataColumn tcSegmentVelocityColumn = tcResultsTable.Columns[ModifiedRationalResultsFieldNames.PreTcResultsCollection_AverageVelocity];
      DataColumn tcSegmentColumn = tcResultsTable.Columns[ModifiedRationalResultsFieldNames.PreTcResultsCollection_SegmentTc];
      DataColumn tcSegmentTypeColumn = tcResultsTable.Columns[ModifiedRationalResultsFieldNames.TcSegmentType];

      // The finally below ends the load mode even if reading a segment throws partway through.
      tcResultsTable.BeginLoadData();
      try
      {
        for (int listIndex = 0; listIndex < results.Count; listIndex++)
        {
          DataRow tcResultsRow = tcResultsTable.NewRow();

          // The `as` cast gives null for an item that is not an ITcMethodResult, and the next line
          // then dereferences it.
          ITcMethodResult tcResult = results[listIndex] as ITcMethodResult;
          // The segment's method is stored as its integer enum value, not as the enum itself.
          tcResultsRow[tcSegmentTypeColumn] = (int)tcResult.TcMethod;
          tcResultsRow[hydraulicLengthColumn] = tcResult.HydraulicLength;
          tcResultsRow[slopeColumn] = tcResult.Slope;
          tcResultsRow[manningsNColumn] = tcResult.ManningsN;
          tcResultsRow[tcValueColumn] = tcResult.TcValue;
          tcResultsRow[hydraulicRadiusColumn] = tcResult.HydraulicRadius;
          tcResultsRow[overlandQLengthColumn] = tcResult.OverlandQLength;
          tcResultsRow[rationalMethodCColumn] = tcResult.RationalMethodC;
          tcResultsRow[tcMultiplierColumn] = tcResult.TcMultiplier;
          tcResultsRow[velocityColumn] = tcResult.Velocity;
          tcResultsRow[scsCNColumn] = tcResult.ScsCN;
          // Rainfall depth goes into the column named for the two-year, twenty-four-hour
          // precipitation, so the column and property names differ here.
          tcResultsRow[rainfallDepthColumn] = tcResult.RainfallDepth;
          tcResultsRow[isPavedColumn] = tcResult.IsPaved;
          tcResultsRow[flowAreaColumn] = tcResult.FlowArea;
          tcResultsRow[wettedPerimeterColumn] = tcResult.WettedPerimeter;
          tcResultsRow[channelFactorColumn] = tcResult.ChannelFactor;
          tcResultsRow[percentImperviousColumn] = tcResult.PercentImpervious;
          // The segment velocity fills the average-velocity column and the segment Tc fills the
          // segment-Tc column, again with names that differ.
          tcResultsRow[tcSegmentVelocityColumn] = tcResult.TcSegmentVelocity;
          tcResultsRow[tcSegmentColumn] = tcResult.TcSegment;

          tcResultsTable.Rows.Add(tcResultsRow);
        }
      }
      finally
      {
        tcResultsTable.EndLoadData();
      }

      return managerToReturn;
    }

    /// <summary>
    /// Builds one row per C area followed by one totals row; with three C areas the table ends with
    /// four rows, the last holding composite C, total area and adjusted area.
    /// </summary>
    private ICollectionFieldListManager GetPreCAreaCollection(ICAreaDataCollection CData)
    {
      IResultFieldType CAreaResultsFieldType = ResultDataConnection.DomainDataSet.DomainDataSetType().ResultRecordType("ModifiedRationalResults").FieldType(ModifiedRationalResultsFieldNames.PreCAreaCollectionResults) as IResultFieldType;
      DataTable CAreaResultsTable;
      ICollectionFieldListManager managerToReturn = NewEmptyCollectionFieldListManager(CAreaResultsFieldType, CollectionFieldListManagerBase.NullFilterID, out CAreaResultsTable);

      DataColumn DescriptionColumn = CAreaResultsTable.Columns[ModifiedRationalResultsFieldNames.PreCAreaCollectionResults_Description];
      DataColumn CCoeffColumn = CAreaResultsTable.Columns[ModifiedRationalResultsFieldNames.PreCAreaCollectionResults_CCoefficient];
      DataColumn AreaColumn = CAreaResultsTable.Columns[ModifiedRationalResultsFieldNames.PreCAreaCollectionResults_Area];
      DataColumn AdjAreaColumn = CAreaResultsTable.Columns[ModifiedRationalResultsFieldNames.PreCAreaCollectionResults_AdjustedArea];

      CAreaResultsTable.BeginLoadData();
      try
      {
        // Declared outside the loop so the same variable can be reused for the totals row after
        // it.
        DataRow tmpDataRow = null;

        // List each C area across the table
        for (int Index = 0; Index < CData.Count; Index++)
        {
          // Detail rows set description, C and area only; the adjusted area column is assigned
          // only on the totals row.
          tmpDataRow = CAreaResultsTable.NewRow();
          tmpDataRow[DescriptionColumn] = CData[Index].SoilSurfaceDescription;
          tmpDataRow[CCoeffColumn] = CData[Index].CCoefficient;
          tmpDataRow[AreaColumn] = CData[Index].Area;

          CAreaResultsTable.Rows.Add(tmpDataRow);
        }

        // Add a row item for the global c and composite area totals.
        tmpDataRow = CAreaResultsTable.NewRow();
        // The totals row's description is localized text looked up under the key
        // "WeightedCTotalArea", not a fixed string.
        tmpDataRow[DescriptionColumn] = TextManager.Current["WeightedCTotalArea"];
        // The composite C, total area and adjusted area come from the collection itself, not from
        // sums computed in this loop.
        tmpDataRow[CCoeffColumn] = CData.CompositeC;
        tmpDataRow[AreaColumn] = CData.TotalArea;
        tmpDataRow[AdjAreaColumn] = CData.AdjustedArea;
        CAreaResultsTable.Rows.Add(tmpDataRow);
      }
      finally
      {
        CAreaResultsTable.EndLoadData();
      }

      return managerToReturn;
    }

    /// <summary>
    /// Builds one row per peak discharge, in list order, with frequency, C, C adjustment, final C,
    /// intensity, area and peak flow.
    /// </summary>
    private ICollectionFieldListManager GetPrePeakDischargeCollection(IList<IPeakDischarge> peakDischarges)
    {
      IResultFieldType peakDischargeFieldType = ResultDataConnection.DomainDataSet.DomainDataSetType().ResultRecordType("ModifiedRationalResults").FieldType(ModifiedRationalResultsFieldNames.PrePeakDischargeCollection) as IResultFieldType;
      DataTable peakDischargeResultsTable;
      ICollectionFieldListManager managerToReturn = NewEmptyCollectionFieldListManager(peakDischargeFieldType, CollectionFieldListManagerBase.NullFilterID, out peakDischargeResultsTable);

      DataColumn FrequencyColumn = peakDischargeResultsTable.Columns[ModifiedRationalResultsFieldNames.PrePeakDischargeCollection_Frequency];
      DataColumn CColumn = peakDischargeResultsTable.Columns[ModifiedRationalResultsFieldNames.PrePeakDischargeCollection_CCoefficient];
      DataColumn CAdjustmentColumn = peakDischargeResultsTable.Columns[ModifiedRationalResultsFieldNames.PrePeakDischargeCollection_CAdjustment];
      DataColumn CFinalColumn = peakDischargeResultsTable.Columns[ModifiedRationalResultsFieldNames.PrePeakDischargeCollection_CFinal];
      DataColumn intensityColumn = peakDischargeResultsTable.Columns[ModifiedRationalResultsFieldNames.PrePeakDischargeCollection_Intensity];
      DataColumn areaColumn = peakDischargeResultsTable.Columns[ModifiedRationalResultsFieldNames.PrePeakDischargeCollection_Area];
      DataColumn peakFlowColumn = peakDischargeResultsTable.Columns[ModifiedRationalResultsFieldNames.PrePeakDischargeCollection_PeakFlow];

      peakDischargeResultsTable.BeginLoadData();
      try
      {
        // An empty list leaves the table with no rows, and the manager is still returned.
        for (int peakIndex = 0; peakIndex < peakDischarges.Count; peakIndex++)
        {
          DataRow tempDataRow = peakDischargeResultsTable.NewRow();
          tempDataRow[FrequencyColumn] = peakDischarges[peakIndex].Frequency;
          tempDataRow[CColumn] = peakDischarges[peakIndex].C;
          tempDataRow[CAdjustmentColumn] = peakDischarges[peakIndex].CAdjustment;
          tempDataRow[CFinalColumn] = peakDischarges[peakIndex].CFinal;
          tempDataRow[intensityColumn] = peakDischarges[peakIndex].Intensity;
          tempDataRow[areaColumn] = peakDischarges[peakIndex].Area;
          tempDataRow[peakFlowColumn] = peakDischarges[peakIndex].PeakFlow;

          peakDischargeResultsTable.Rows.Add(tempDataRow);
        }
      }
      finally
      {
        peakDischargeResultsTable.EndLoadData();
      }

      return managerToReturn;
    }

    /// <summary>
    /// Builds the storm calculation table in list order, copying each calculation up to and
    /// including the first one whose storage volume is NaN.
    /// </summary>
    private ICollectionFieldListManager GetStormCalculationCollection(IList<IModifiedRationalStormCalculation> stormCalcs)
    {
      IResultFieldType stormCalculationResultsFieldType = ResultDataConnection.DomainDataSet.DomainDataSetType().ResultRecordType("ModifiedRationalResults").FieldType(ModifiedRationalResultsFieldNames.StormCalculationCollection) as IResultFieldType;
      DataTable stormResultsTable;
      ICollectionFieldListManager managerToReturn = NewEmptyCollectionFieldListManager(stormCalculationResultsFieldType, CollectionFieldListManagerBase.NullFilterID, out stormResultsTable);

      DataColumn weightedCColumn = stormResultsTable.Columns[ModifiedRationalResultsFieldNames.StormCalculationCollection_WeightedC];
      DataColumn adjustedCColumn = stormResultsTable.Columns[ModifiedRationalResultsFieldNames.StormCalculationCollection_AdjustedC];
      DataColumn durationColumn = stormResultsTable.Columns[ModifiedRationalResultsFieldNames.StormCalculationCollection_Duration];
      DataColumn intensityColumn = stormResultsTable.Columns[ModifiedRationalResultsFieldNames.StormCalculationCollection_Intensity];
      DataColumn areaColumn = stormResultsTable.Columns[ModifiedRationalResultsFieldNames.StormCalculationCollection_Area];
      DataColumn peakFlowColumn = stormResultsTable.Columns[ModifiedRationalResultsFieldNames.StormCalculationCollection_PeakFlow];
      DataColumn inflowVolumeColumn = stormResultsTable.Columns[ModifiedRationalResultsFieldNames.StormCalculationCollection_InflowVolume];
      DataColumn storageVolumeColumn = stormResultsTable.Columns[ModifiedRationalResultsFieldNames.StormCalculationCollection_StorageVolume];
      // Whether a row is the maximum-storage row comes from the calculation's own flag; nothing
      // here works it out.
      DataColumn isMaxStorageColumn = stormResultsTable.Columns[ModifiedRationalResultsFieldNames.StormCalculationCollection_IsMaximumStorage];

      stormResultsTable.BeginLoadData();
      try
      {
        // With storage volumes 10, 12, NaN and 9, the loop adds three rows and never reaches the
        // fourth.
        for (int stormIndex = 0; stormIndex < stormCalcs.Count; stormIndex++)
        {
          IModifiedRationalStormCalculation stormCalc = stormCalcs[stormIndex];

          DataRow tempDataRow = stormResultsTable.NewRow();
          tempDataRow[weightedCColumn] = stormCalc.WeightedC;
          tempDataRow[adjustedCColumn] = stormCalc.AdjustedC;
          tempDataRow[durationColumn] = stormCalc.Duration;
          tempDataRow[intensityColumn] = stormCalc.Intensity;
          tempDataRow[areaColumn] = stormCalc.Area;
          tempDataRow[peakFlowColumn] = stormCalc.PeakFlow;
          tempDataRow[inflowVolumeColumn] = stormCalc.InflowVolume;
          tempDataRow[storageVolumeColumn] = stormCalc.StorageVolume;
          tempDataRow[isMaxStorageColumn] = stormCalc.IsMaximumStorage;

          // The row is added before the NaN check, so the calculation that ends the loop still
          // shows up in the table.
          stormResultsTable.Rows.Add(tempDataRow);

          // The first NaN storage volume ends the copy, and later calculations are left out of the
          // table.
          if (Double.IsNaN(stormCalc.StorageVolume))
          {
            break;
          }
        }
      }
      finally
      {
        // Runs on both normal completion and the early break, so the table always leaves load
        // mode.
        stormResultsTable.EndLoadData();
      }

      return managerToReturn;
    }
    #endregion
  }
}
