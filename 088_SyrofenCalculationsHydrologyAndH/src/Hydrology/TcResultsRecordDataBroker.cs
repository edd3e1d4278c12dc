/*
 * Answers TcResults field requests by reading a scenario's opened results file and turning the
 * time-of-concentration segments stored for one element into a collection table. GetValue gets the
 * reader for the scenario, checks that the header lists the element, and picks that element's
 * section. When that section is a Tc section, GetValue asks GetTcResultsCollection for either the
 * plain or the "Pre"-prefixed collection field. GetTcResultsCollection looks up the matching field
 * type, creates an empty collection manager together with its table, and adds one row per segment.
 */
using System.Data;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HydrologyAndHydraulics.OutputReader;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Domain.Hydrology
{
  public class TcResultsRecordDataBroker : HHResultRecordDataBrokerBase
  {
    public TcResultsRecordDataBroker(IResultDataConnection resultDataConnection)
      : base(resultDataConnection, "TcResults")
    {
    }

    /// <summary>
    /// Returns NaN in every case it cannot serve: no opened reader, an element the header does not
    /// list, a section that is not a Tc section, or a field name other than the two collection
    /// fields; the time step is never used.
    /// </summary>
    public override object GetValue(int elementID, int scenarioID,
      string fieldTypeName, int timeStep)
    {
      IHHResultsFileReader fileReader = GetOpenedResultsFileReaderFor(scenarioID);
      object returnValue = double.NaN;

      if (fileReader != null)
      {
        if (fileReader.HeaderSection.ContainsElement(elementID))
        {
          OutputSectionType sectionType = fileReader.HeaderSection.GetSectionTypeFor(elementID);
          ITcResultsFileSectionReader tcResultsFileSection = fileReader.GetSectionOfType(sectionType) as ITcResultsFileSectionReader;

          if (tcResultsFileSection != null)
          {
            // The two field names differ only by the prefix passed on, and that prefix selects
            // both the field type and every column name; for example "PreTcResultsCollection"
            // reads columns such as "PreTcResultsCollection_Slope".
            if (fieldTypeName == "TcResultsCollection")
            {
              returnValue = GetTcResultsCollection(tcResultsFileSection, elementID, string.Empty);
            }
            else if (fieldTypeName == "PreTcResultsCollection")
            {
              returnValue = GetTcResultsCollection(tcResultsFileSection, elementID, "Pre");
            }
          }
        }
      }

      return returnValue;
    }

    /// <summary>
    /// Returns the manager that NewEmptyCollectionFieldListManager creates alongside tbl, after tbl
    /// has been filled, so the rows are added to the table handed out with that manager.
    /// </summary>
    private object GetTcResultsCollection(ITcResultsFileSectionReader fileSection, int id, string prefix)
    {
      DataTable tbl;
      IResultFieldType resultFieldType = (IResultFieldType)this.ResultDataConnection.DomainDataSet.DomainDataSetType().ResultRecordType(
        "TcResults").FieldType(
        prefix + "TcResultsCollection");
      ICollectionFieldListManager tcManager = base.NewEmptyCollectionFieldListManager(resultFieldType, CollectionFieldListManagerBase.NullFilterID, out tbl);

      #region Initialize Data Columns

      DataColumn hydraulicLengthCol = tbl.Columns[prefix + "TcResultsCollection_HydraulicLength"];
      DataColumn slopeCol = tbl.Columns[prefix + "TcResultsCollection_Slope"];
      DataColumn manningsNCol = tbl.Columns[prefix + "TcResultsCollection_ManningsN"];
      DataColumn tcValueCol = tbl.Columns[prefix + "TcResultsCollection_TcValue"];
      DataColumn hydraulicRadiusCol = tbl.Columns[prefix + "TcResultsCollection_HydraulicRadius"];
      DataColumn overlandQLengthCol = tbl.Columns[prefix + "TcResultsCollection_OverlandQLength"];
      DataColumn rationalMethodCCol = tbl.Columns[prefix + "TcResultsCollection_RationalMethodC"];
      DataColumn tcMultiplierCol = tbl.Columns[prefix + "TcResultsCollection_TcMultiplier"];
      DataColumn velocityCol = tbl.Columns[prefix + "TcResultsCollection_Velocity"];
      DataColumn scsCnCol = tbl.Columns[prefix + "TcResultsCollection_ScsCN"];
      DataColumn rainfallDepthCol = tbl.Columns[prefix + "TcResultsCollection_TwoYearTwentyFourHourPrecip"];
      DataColumn isPavedCol = tbl.Columns[prefix + "TcResultsCollection_isPaved"];
      DataColumn flowAreaCol = tbl.Columns[prefix + "TcResultsCollection_FlowArea"];
      DataColumn wettedPerimeterCol = tbl.Columns[prefix + "TcResultsCollection_WettedPerimeter"];
      DataColumn channelFactorCol = tbl.Columns[prefix + "TcResultsCollection_ChannelFactor"];
      DataColumn percentImperviousCol = tbl.Columns[prefix + "TcResultsCollection_PercentImpervious"];
      DataColumn averageVelocityCol = tbl.Columns[prefix + "TcResultsCollection_AverageVelocity"];
      DataColumn segmentTcCol = tbl.Columns[prefix + "TcResultsCollection_SegmentTc"];
      // The segment-type column name lacks the "TcResultsCollection_" part that every other column
      // has, so with no prefix it is just "TcSegmentType".
      DataColumn tcSegmentTypeCol = tbl.Columns[prefix + "TcSegmentType"];

      #endregion

      ITimeOfConcentrationCollection tcCollection = fileSection.GetTcCollection(id);

      // When the section has no collection for the id, the still-empty manager is returned, so the
      // caller gets an empty collection rather than NaN.
      if (tcCollection == null)
        return tcManager;

      // BeginLoadData suspends notifications, index upkeep and constraints while rows are added;
      // the finally block makes EndLoadData run even if adding a row throws.
      tbl.BeginLoadData();
      try
      {
        #region Import Data To Tc Collection
        for (int i = 0; i < tcCollection.Count; i++)
        {
          // Each item is read through ITcMethodResult and becomes one row, in collection order.
          ITcMethodResult tcMethod = tcCollection[i] as ITcMethodResult;
          DataRow row = tbl.NewRow();
          // The method enum is stored as its int value.
          row[tcSegmentTypeCol] = (int)tcMethod.TcMethod;
          row[hydraulicLengthCol] = tcMethod.HydraulicLength;
          row[slopeCol] = tcMethod.Slope;
          row[manningsNCol] = tcMethod.ManningsN;
          row[tcValueCol] = tcMethod.TcValue;
          row[hydraulicRadiusCol] = tcMethod.HydraulicRadius;
          row[overlandQLengthCol] = tcMethod.OverlandQLength;
          row[rationalMethodCCol] = tcMethod.RationalMethodC;
          row[tcMultiplierCol] = tcMethod.TcMultiplier;
          row[velocityCol] = tcMethod.Velocity;
          row[scsCnCol] = tcMethod.ScsCN;
          row[rainfallDepthCol] = tcMethod.RainfallDepth;
          row[isPavedCol] = tcMethod.IsPaved;
          row[flowAreaCol] = tcMethod.FlowArea;
          row[wettedPerimeterCol] = tcMethod.WettedPerimeter;
          row[channelFactorCol] = tcMethod.ChannelFactor;
          row[percentImperviousCol] = tcMethod.PercentImpervious;
          // These two columns are filled from TcSegmentVelocity and TcSegment, whose names differ
          // from the column names.
          row[averageVelocityCol] = tcMethod.TcSegmentVelocity;
          row[segmentTcCol] = tcMethod.TcSegment;
          tbl.Rows.Add(row);
        }
        #endregion
      }
      finally
      {
        tbl.EndLoadData();
      }

      return tcManager;
    }
  }
}
