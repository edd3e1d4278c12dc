/*
 * Turns the pond estimated storage worksheet of a solved element into result values: a requested
 * field name is routed either to a scalar getter on the worksheet reader or to one of three
 * builders that fill collection tables. The two estimate builders read the same pond estimates,
 * one row per storm, and map the five storage slots of each estimate to fixed column groups. The
 * graph builder writes a three-level hierarchy: a list row, a per-type member record and one
 * collection row per hydrograph point, linked by copied keys. Each builder suspends table load
 * checks until all rows are added.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Support.Output.Worksheets;
using Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Sections.Worksheets;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.NumericalMethods;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Domain.Worksheets
{

   /// <summary>
   /// Extract results for PeakFlowEstimatedStorageResults.
   /// </summary>
   public class PeakFlowEstimatedStorageResultDataBroker : HHResultRecordDataBrokerBase
   {
      /// <summary>
      /// Initializes a new instance of the <see cref="PeakFlowEstimatedStorageResultDataBroker"/> class.
      /// </summary>
      /// <param name="resultDataConnection">The result data connection.</param>
      public PeakFlowEstimatedStorageResultDataBroker(IResultDataConnection resultDataConnection)
         : base(resultDataConnection, "PeakFlowEstimatedStorageResults")
      {
      }

      /// <summary>
      /// Gets the value.
      /// </summary>
      /// <param name="elementID">The element ID.</param>
      /// <param name="scenarioID">The scenario ID.</param>
      /// <param name="fieldTypeName">Type of the field.</param>
      /// <param name="timeStep">The time step.</param>
      public override Object GetValue(Int32 elementID, Int32 scenarioID, String fieldTypeName, Int32 timeStep)
      {
         // The reader is looked up by element; a null result or an element missing from the header
         // leaves the default value in place instead of failing.
         IHHResultsFileReader outputReader = this.GetOpenedResultsFileReaderFor(elementID);

         // NaN is the answer for every request that cannot be served, including an unknown field
         // name, since the switch below has no default branch.
         object value = Double.NaN;
         if (outputReader != null && outputReader.HeaderSection.ContainsElement(elementID))
         {
            // The worksheet section holds several worksheet kinds; only the pond estimated storage
            // one is used, and it must be the concrete reader type because the builders below take
            // that type.
            IWorksheetFileSection ws =  outputReader.GetSectionOfType(OutputSectionType.Worksheets) 
               as IWorksheetFileSection;

            PeakFlowEstimatedStorageFileSectionReader worksheetReader =
               ws.GetWorksheetFileSection(WorksheetType.PondEstimatedStorage) as PeakFlowEstimatedStorageFileSectionReader;

            // The three collection names return a collection manager wrapping a filled table;
            // every other listed name returns one scalar read directly from the worksheet reader.
            switch (fieldTypeName)
            {
               case "DetentionStorageEstimatesCollection":
                  return this.GetDetentionStorageEstimateResults(worksheetReader);

               case "CalculationTimeRangesCollection":
                  return this.GetCalculationTimeRangesResults(worksheetReader);

               case "EstimatedStorageGraphList":
                  return this.GetEstimatedStorageGraphList(worksheetReader);
                  
               // Each scalar case returns at once, so the NaN default is reached only when no case
               // matches.
               case "PeakFlowEstimatedStorageResults_MaximumComputedStorage":
                  return worksheetReader.GetMaximumComputedStorage();

               case "PeakFlowEstimatedStorageResults_EstimatedLength":
                  return worksheetReader.GetEstimatedLength();
                  
               case "PeakFlowEstimatedStorageResults_EstimatedDiameter":
                  return worksheetReader.GetEstimatedDiameter();

               case "PeakFlowEstimatedStorageResults_VolumeBelowFreeboard":
                  return worksheetReader.GetVolumeBelowFreeboard();
                  
               case "PeakFlowEstimatedStorageResults_VolumeAboveFreeboard":
                  return worksheetReader.GetVolumeAboveFreeboard();

               case "PeakFlowEstimatedStorageResults_TotalPondVolume":
                  return worksheetReader.GetTotalPondVolume();

               case "PeakFlowEstimatedStorageResults_PondDepth":
                  return worksheetReader.GetPondDepth();
                  
               case "PeakFlowEstimatedStorageResults_FreeboardDepth":
                  return worksheetReader.GetFreeboardDepth();

               case "PeakFlowEstimatedStorageResults_TopPondElevation":
                  return worksheetReader.GetTopPondElevation();
                  
               case "PeakFlowEstimatedStorageResults_TopSurfaceArea":
                  return worksheetReader.GetTopSurfaceArea();

               case "PeakFlowEstimatedStorageResults_FreeboardElevation":
                  return worksheetReader.GetFreeboardElevation();

               case "PeakFlowEstimatedStorageResults_FreeboardSurfaceArea":
                  return worksheetReader.GetFreeboardSurfaceArea();

               case "PeakFlowEstimatedStorageResults_BottomElevation":
                  return worksheetReader.GetBottomElevation();

               case "PeakFlowEstimatedStorageResults_BottomSurfaceArea":
                  return worksheetReader.GetBottomSurfaceArea();
            }
         }

         // Reached when the reader is missing, the element is not in the results, or the field
         // name matches no case.
         return value;
      }

      /// <summary>
      /// Builds one table row per pond estimate holding the storm, peak inflow, target outflow and
      /// up to five storage volumes; the returned manager owns the table it filled.
      /// </summary>
      private ICollectionFieldListManager GetDetentionStorageEstimateResults(PeakFlowEstimatedStorageFileSectionReader section)
      {
         DataTable detentionStorageEstimatesTable;
         // The manager is created empty for the collection field type and hands back, through the
         // out parameter, the table the rows must be added to.
         ICollectionFieldListManager cflm = this.NewEmptyCollectionFieldListManager(
            this.ResultDataConnection.DomainDataSet.DomainDataSetType().
            ResultRecordType("PeakFlowEstimatedStorageResults").FieldType("DetentionStorageEstimatesCollection") as IResultFieldType,
            CollectionFieldListManagerBase.NullFilterID,
            out detentionStorageEstimatesTable);

         IList<PondEstimate> detentionStorageEstimates = section.GetPondEstimates();

         // With no estimates the empty manager is returned before any column is looked up, so an
         // empty worksheet never touches the table schema.
         if (detentionStorageEstimates.Count == 0)
         {
            return cflm;
         }

         // Columns are resolved once by name and reused for every row; a name that does not match
         // the schema yields a null column and fails at the first assignment.
         DataColumn returnEventColumn = detentionStorageEstimatesTable.Columns["DetentionStorageEstimatesCollection_ReturnEvent"];
         DataColumn peakIn = detentionStorageEstimatesTable.Columns["DetentionStorageEstimatesCollection_PeakIn"];
         DataColumn target = detentionStorageEstimatesTable.Columns["DetentionStorageEstimatesCollection_Target"];
         DataColumn lower = detentionStorageEstimatesTable.Columns["DetentionStorageEstimatesCollection_Lower"];
         DataColumn linear = detentionStorageEstimatesTable.Columns["DetentionStorageEstimatesCollection_Linear"];
         DataColumn curvilinear = detentionStorageEstimatesTable.Columns["DetentionStorageEstimatesCollection_Curvilinear"];
         DataColumn upper = detentionStorageEstimatesTable.Columns["DetentionStorageEstimatesCollection_Upper"];
         DataColumn total = detentionStorageEstimatesTable.Columns["DetentionStorageEstimatesCollection_Total"];

         // Load mode pauses notifications, index upkeep and constraint checks while rows are
         // added; the finally block ends it even if a row assignment throws.
         detentionStorageEstimatesTable.BeginLoadData();

         try
         {
            DataRow record = null;
            for (int index = 0; index < detentionStorageEstimates.Count; index++)
            {
               PondEstimate pondEstimate = detentionStorageEstimates[index];

               record = detentionStorageEstimatesTable.NewRow();

               // The storm label goes in the return event column and the peak outflow is stored as
               // the target.
               record[returnEventColumn] = pondEstimate.Storm;
               record[peakIn] = pondEstimate.PeakInflow;
               record[target] = pondEstimate.PeakOutflow;

               // The slot position, not any field of the slot, picks the column: 0 lower, 1
               // linear, 2 curvilinear, 3 upper, 4 total. With three slots only lower, linear and
               // curvilinear are written and upper and total keep the table default; slots past
               // index 4 are ignored.
               for (int storageIndex = 0; storageIndex < pondEstimate.PondEst.Count; storageIndex++)
               {
                  PondStorageType pondStorage = pondEstimate.PondEst[storageIndex];

                  switch (storageIndex)
                  {
                     case 0:
                        // Only an Active value of exactly 1 stores the volume; any other value
                        // writes NaN so an inactive method reads as no result rather than zero.
                        if (pondStorage.Active == 1)
                        {
                           record[lower] = pondStorage.VolEst;
                        }
                        else
                        {
                           record[lower] = Double.NaN;
                        }
                        break;

                     case 1:
                        if (pondStorage.Active == 1)
                        {
                           record[linear] = pondStorage.VolEst;
                        }
                        else
                        {
                           record[linear] = Double.NaN;
                        }
                        break;

                     case 2:
                        if (pondStorage.Active == 1)
                        {
                           record[curvilinear] = pondStorage.VolEst;
                        }
                        else
                        {
                           record[curvilinear] = Double.NaN;
                        }
                        break;

                     case 3:
                        if (pondStorage.Active == 1)
                        {
                           record[upper] = pondStorage.VolEst;
                        }
                        else
                        {
                           record[upper] = Double.NaN;
                        }
                        break;

                     case 4:
                        if (pondStorage.Active == 1)
                        {
                           record[total] = pondStorage.VolEst;
                        }
                        else
                        {
                           record[total] = Double.NaN;
                        }
                        break;
                  }
               }

               // The row is added after all slots are written, so a partly built row is never in
               // the table.
               detentionStorageEstimatesTable.Rows.Add(record);
            }
         }
         finally
         {
            // EndLoadData turns constraint checking back on and can itself throw if the added rows
            // break a constraint.
            detentionStorageEstimatesTable.EndLoadData();
         }

         // The manager is returned rather than the table; the caller reaches the rows through it.
         return cflm;
      }

      /// <summary>
      /// Same walk over the pond estimates as the storage builder, but each active slot contributes
      /// its start and end time instead of a volume.
      /// </summary>
      private ICollectionFieldListManager GetCalculationTimeRangesResults(PeakFlowEstimatedStorageFileSectionReader section)
      {
         DataTable calculationTimeRangesTable;
         ICollectionFieldListManager cflm = this.NewEmptyCollectionFieldListManager(
            this.ResultDataConnection.DomainDataSet.DomainDataSetType().
            ResultRecordType("PeakFlowEstimatedStorageResults").FieldType("CalculationTimeRangesCollection") as IResultFieldType,
            CollectionFieldListManagerBase.NullFilterID,
            out calculationTimeRangesTable);

         // The estimates are read again from the section, so both collections describe the same
         // storms in the same order.
         IList<PondEstimate> detentionStorageEstimates = section.GetPondEstimates();

         // An empty estimate list returns the empty manager without resolving any column.
         if (detentionStorageEstimates.Count == 0)
         {
            return cflm;
         }

         // Each slot has a From and a To column, giving ten time columns after the return event.
         DataColumn returnEventColumn = calculationTimeRangesTable.Columns["CalculationTimeRangesCollection_ReturnEvent"];
         DataColumn lowerFrom = calculationTimeRangesTable.Columns["CalculationTimeRangesCollection_LowerFrom"];
         DataColumn lowerTo = calculationTimeRangesTable.Columns["CalculationTimeRangesCollection_LowerTo"];
         DataColumn linearFrom = calculationTimeRangesTable.Columns["CalculationTimeRangesCollection_LinearFrom"];
         DataColumn linearTo = calculationTimeRangesTable.Columns["CalculationTimeRangesCollection_LinearTo"];
         DataColumn curvilinearFrom = calculationTimeRangesTable.Columns["CalculationTimeRangesCollection_CurvilinearFrom"];
         DataColumn curvilinearTo = calculationTimeRangesTable.Columns["CalculationTimeRangesCollection_CurvilinearTo"];
         DataColumn upperFrom = calculationTimeRangesTable.Columns["CalculationTimeRangesCollection_UpperFrom"];
         DataColumn upperTo = calculationTimeRangesTable.Columns["CalculationTimeRangesCollection_UpperTo"];
         DataColumn totalFrom = calculationTimeRangesTable.Columns["CalculationTimeRangesCollection_TotalFrom"];
         DataColumn totalTo = calculationTimeRangesTable.Columns["CalculationTimeRangesCollection_TotalTo"];

         // Loading is suspended for the single target table and always resumed in the finally
         // block.
         calculationTimeRangesTable.BeginLoadData();

         try
         {
            DataRow record = null;
            for (int index = 0; index < detentionStorageEstimates.Count; index++)
            {
               PondEstimate pondEstimate = detentionStorageEstimates[index];

               record = calculationTimeRangesTable.NewRow();

               record[returnEventColumn] = pondEstimate.Storm;

               // Slot positions map as in the storage builder: 0 lower, 1 linear, 2 curvilinear, 3
               // upper, 4 total. For example slot 2 active with times 30 and 90 writes 30 to
               // CurvilinearFrom and 90 to CurvilinearTo.
               for (int storageIndex = 0; storageIndex < pondEstimate.PondEst.Count; storageIndex++)
               {
                  PondStorageType pondStorage = pondEstimate.PondEst[storageIndex];

                  switch (storageIndex)
                  {
                     case 0:
                        // An active slot copies both times; an inactive one sets both to NaN, so a
                        // range is never half filled.
                        if (pondStorage.Active == 1)
                        {
                           record[lowerFrom] = pondStorage.TimeFrom;
                           record[lowerTo] = pondStorage.TimeTo;
                        }
                        else
                        {
                           record[lowerFrom] = Double.NaN;
                           record[lowerTo] = Double.NaN;
                        }
                        break;

                     case 1:
                        if (pondStorage.Active == 1)
                        {
                           record[linearFrom] = pondStorage.TimeFrom;
                           record[linearTo] = pondStorage.TimeTo;
                        }
                        else
                        {
                           record[linearFrom] = Double.NaN;
                           record[linearTo] = Double.NaN;
                        }
                        break;

                     case 2:
                        if (pondStorage.Active == 1)
                        {
                           record[curvilinearFrom] = pondStorage.TimeFrom;
                           record[curvilinearTo] = pondStorage.TimeTo;
                        }
                        else
                        {
                           record[curvilinearFrom] = Double.NaN;
                           record[curvilinearTo] = Double.NaN;
                        }
                        break;

                     case 3:
                        if (pondStorage.Active == 1)
                        {
                           record[upperFrom] = pondStorage.TimeFrom;
                           record[upperTo] = pondStorage.TimeTo;
                        }
                        else
                        {
                           record[upperFrom] = Double.NaN;
                           record[upperTo] = Double.NaN;
                        }
                        break;

                     case 4:
                        if (pondStorage.Active == 1)
                        {
                           record[totalFrom] = pondStorage.TimeFrom;
                           record[totalTo] = pondStorage.TimeTo;
                        }
                        else
                        {
                           record[totalFrom] = Double.NaN;
                           record[totalTo] = Double.NaN;
                        }
                        break;
                  }
               }

               // One row per storm, added only after every slot of that estimate is processed.
               calculationTimeRangesTable.Rows.Add(record);
            }
         }
         finally
         {
            calculationTimeRangesTable.EndLoadData();
         }

         return cflm;
      }

      /// <summary>
      /// Writes each graph as a list row, a member record in the table for its estimate type, and
      /// one collection row per hydrograph point; all ten side tables are reached through the
      /// DataSet that holds the list table.
      /// </summary>
      private ICollectionFieldListManager GetEstimatedStorageGraphList(PeakFlowEstimatedStorageFileSectionReader section)
      {
         DataTable estimatedStorageGraphListTable;
         // Only the list table comes back through the out parameter; the member record and
         // collection tables are found by name in its DataSet.
         ICollectionFieldListManager cflm = this.NewEmptyCollectionFieldListManager(
            this.ResultDataConnection.DomainDataSet.DomainDataSetType().
            ResultRecordType("PeakFlowEstimatedStorageResults").FieldType("EstimatedStorageGraphList") as IResultFieldType,
            CollectionFieldListManagerBase.NullFilterID,
            out estimatedStorageGraphListTable);

         DataColumn idColumn = estimatedStorageGraphListTable.Columns["EstimatedStorageGraphList_ID"];
         DataColumn labelColumn = estimatedStorageGraphListTable.Columns["EstimatedStorageGraphList_Label"];
         DataColumn tagColumn = estimatedStorageGraphListTable.Columns["EstimatedStorageGraphList_Tag"];
         DataColumn estimateCalculationTypeColumn = estimatedStorageGraphListTable.Columns["EstimateStorageCalculationType"];

         // Each estimate type has a member record table and a collection table of points; the
         // mapping of type to table pair is set in the switch inside the loop.
         DataTable lindOutflowMemberRecordTable = estimatedStorageGraphListTable.DataSet.Tables["PeakFlowEstimatedStorageResults_LinearOutflowType_MemberRecord"];
         DataTable lowerBoundaryMemberRecordTable = estimatedStorageGraphListTable.DataSet.Tables["PeakFlowEstimatedStorageResults_LowerBoundaryType_MemberRecord"];
         DataTable upperBoundaryMemberRecordTable = estimatedStorageGraphListTable.DataSet.Tables["PeakFlowEstimatedStorageResults_UpperBoundaryType_MemberRecord"];
         DataTable curvilinearMemberRecordTable = estimatedStorageGraphListTable.DataSet.Tables["PeakFlowEstimatedStorageResults_CurvilinearType_MemberRecord"];
         DataTable hydrographMemberRecordTable = estimatedStorageGraphListTable.DataSet.Tables["PeakFlowEstimatedStorageResults_HydrographType_MemberRecord"];

         DataTable lindOutflowCollTable = estimatedStorageGraphListTable.DataSet.Tables["PeakFlowEstimatedStorageResults_LinearOutflowCollection"];
         DataTable lowerBoundaryCollTable = estimatedStorageGraphListTable.DataSet.Tables["PeakFlowEstimatedStorageResults_LowerBoundaryCollection"];
         DataTable upperBoundaryCollTable = estimatedStorageGraphListTable.DataSet.Tables["PeakFlowEstimatedStorageResults_UpperBoundaryCollection"];
         DataTable curvilinearCollTable = estimatedStorageGraphListTable.DataSet.Tables["PeakFlowEstimatedStorageResults_CurvilinearCollection"];
         DataTable hydrographCollTable = estimatedStorageGraphListTable.DataSet.Tables["PeakFlowEstimatedStorageResults_InflowHydrographCollection"];

         // Time and flow columns are resolved per collection table because each table names them
         // with its own prefix.
         DataColumn lindOutflowMemberRecordTimeColumn = lindOutflowCollTable.Columns["LinearOutflowCollection_Time"];
         DataColumn lindOutflowMemberRecordFlowColumn = lindOutflowCollTable.Columns["LinearOutflowCollection_Flow"];

         DataColumn lowerBoundaryMemberRecordTimeColumn = lowerBoundaryCollTable.Columns["LowerBoundaryCollection_Time"];
         DataColumn lowerBoundaryMemberRecordFlowColumn = lowerBoundaryCollTable.Columns["LowerBoundaryCollection_Flow"];

         DataColumn upperBoundaryMemberRecordTimeColumn = upperBoundaryCollTable.Columns["UpperBoundaryCollection_Time"];
         DataColumn upperBoundaryMemberRecordFlowColumn = upperBoundaryCollTable.Columns["UpperBoundaryCollection_Flow"];

         DataColumn curvilinearMemberRecordTimeColumn = curvilinearCollTable.Columns["CurvilinearCollection_Time"];
         DataColumn curvilinearMemberRecordFlowColumn = curvilinearCollTable.Columns["CurvilinearCollection_Flow"];

         DataColumn hydrographMemberRecordTimeColumn = hydrographCollTable.Columns["InflowHydrographCollection_Time"];
         DataColumn hydrographMemberRecordFlowColumn = hydrographCollTable.Columns["InflowHydrographCollection_Flow"];

         // Only the hydrograph member record has columns for the IDs of the four boundary and
         // estimate graphs it is drawn with.
         DataColumn hydrographMemberRecordLowerBoundaryColumn = hydrographMemberRecordTable.Columns["HydrographType_LowerBoundaryID"];
         DataColumn hydrographMemberRecordLinearOutflowColumn = hydrographMemberRecordTable.Columns["HydrographType_LinearOutflowID"];
         DataColumn hydrographMemberRecordCurivilinearColumn = hydrographMemberRecordTable.Columns["HydrographType_CurvilinearID"];
         DataColumn hydrographMemberRecordUpperBoundaryColumn = hydrographMemberRecordTable.Columns["HydrographType_UpperBoundaryID"];

         IList<PeakFlowEstimatedStorageGraph> graphs = section.GetGraphList();

         // These hold the table pair and point columns chosen for the current graph and are
         // reassigned by the switch on every pass.
         DataTable memberRecordTable = null;
         DataTable collTable = null;

         DataColumn memberRecordTimeColumn = null;
         DataColumn memberRecordFlowColumn = null;

         // Load mode is opened on all eleven tables before any row is added and closed on all of
         // them in the finally block, so an exception midway leaves none suspended.
         estimatedStorageGraphListTable.BeginLoadData();
         lindOutflowMemberRecordTable.BeginLoadData();
         lowerBoundaryMemberRecordTable.BeginLoadData();
         upperBoundaryMemberRecordTable.BeginLoadData();
         curvilinearMemberRecordTable.BeginLoadData();
         hydrographMemberRecordTable.BeginLoadData();
         lindOutflowCollTable.BeginLoadData();
         lowerBoundaryCollTable.BeginLoadData();
         upperBoundaryCollTable.BeginLoadData();
         curvilinearCollTable.BeginLoadData();
         hydrographCollTable.BeginLoadData();

         try
         {
            // Graphs are written in the order the section returns them; each one produces exactly
            // one list row and one member record row.
            for (int index = 0; index < graphs.Count; index++)
            {
               PeakFlowEstimatedStorageGraph graph = graphs[index];

               DataRow estimatedStorageRow = estimatedStorageGraphListTable.NewRow();
               estimatedStorageRow[idColumn] = graph.ID;
               estimatedStorageRow[labelColumn] = graph.Label;
               estimatedStorageRow[tagColumn] = graph.Tag;
               // The estimate type is stored as its integer value, which is also what tells a
               // reader of the list which member table holds the graph.
               estimatedStorageRow[estimateCalculationTypeColumn] = (Int32)graph.PeakEstimateType;
               // The list row is added before its member record, whose first column copies the
               // list row key.
               estimatedStorageGraphListTable.Rows.Add(estimatedStorageRow);

               // The type picks the target tables: linear to linear outflow, minimum to lower
               // boundary, maximum to upper boundary, curvilinear and inflow hydrograph to their
               // own pair.
               switch(graph.PeakEstimateType)
               {
                  case PeakEstimateType.LinearEstimate:
                     memberRecordTable = lindOutflowMemberRecordTable;
                     collTable = lindOutflowCollTable;
                     memberRecordTimeColumn = lindOutflowMemberRecordTimeColumn;
                     memberRecordFlowColumn = lindOutflowMemberRecordFlowColumn;
                     break;

                  case PeakEstimateType.MinimumEstimate:
                     memberRecordTable = lowerBoundaryMemberRecordTable;
                     collTable = lowerBoundaryCollTable;
                     memberRecordTimeColumn = lowerBoundaryMemberRecordTimeColumn;
                     memberRecordFlowColumn = lowerBoundaryMemberRecordFlowColumn;
                     break;

                  case PeakEstimateType.MaximumEstimate:
                     memberRecordTable = upperBoundaryMemberRecordTable;
                     collTable = upperBoundaryCollTable;
                     memberRecordTimeColumn = upperBoundaryMemberRecordTimeColumn;
                     memberRecordFlowColumn = upperBoundaryMemberRecordFlowColumn;
                     break;

                  case PeakEstimateType.Curvilinear:
                     memberRecordTable = curvilinearMemberRecordTable;
                     collTable = curvilinearCollTable;
                     memberRecordTimeColumn = curvilinearMemberRecordTimeColumn;
                     memberRecordFlowColumn = curvilinearMemberRecordFlowColumn;
                     break;

                  case PeakEstimateType.InflowHydrograph:
                     memberRecordTable = hydrographMemberRecordTable;
                     collTable = hydrographCollTable;
                     memberRecordTimeColumn = hydrographMemberRecordTimeColumn;
                     memberRecordFlowColumn = hydrographMemberRecordFlowColumn;
                     break;
               }

               DataRow memberRecordRow = memberRecordTable.NewRow();
               // The first column of the member record takes the first column of the list row,
               // tying the two rows to the same graph.
               memberRecordRow[0] = estimatedStorageRow[0];

               // Linked IDs are written only for an inflow hydrograph whose ID array has exactly
               // four entries; otherwise those columns keep their defaults.
               if (graph.PeakEstimateType == PeakEstimateType.InflowHydrograph 
                  && graph.IDs != null
                  && graph.IDs.Length == 4)
               {
                  // Array positions map in a fixed order: 0 lower boundary, 1 linear outflow, 2
                  // curvilinear, 3 upper boundary.
                  memberRecordRow[hydrographMemberRecordLowerBoundaryColumn] = graph.IDs[0];
                  memberRecordRow[hydrographMemberRecordLinearOutflowColumn] = graph.IDs[1];
                  memberRecordRow[hydrographMemberRecordCurivilinearColumn] = graph.IDs[2];
                  memberRecordRow[hydrographMemberRecordUpperBoundaryColumn] = graph.IDs[3];
               }

               memberRecordTable.Rows.Add(memberRecordRow);

               // Each hydrograph point becomes one collection row; an empty series leaves the
               // graph with a member record and no points.
               for (int sourceIndex = 0; sourceIndex < graph.Hydrograph.Series.Count; sourceIndex++)
               {
                  DataRow collRow = collTable.NewRow();
                  // Column 1 of the collection row takes the member record key, so every point
                  // points back to its graph.
                  collRow[1] = memberRecordRow[0];
                  collRow[memberRecordTimeColumn] = graph.Hydrograph.Series[sourceIndex].Time;
                  collRow[memberRecordFlowColumn] = graph.Hydrograph.Series[sourceIndex].Flow;

                  collTable.Rows.Add(collRow);
               }
            }   
         }
         finally
         {
            // Every table leaves load mode here, and constraints checked on exit can throw if the
            // added keys do not line up.
            estimatedStorageGraphListTable.EndLoadData();
            lindOutflowMemberRecordTable.EndLoadData();
            lowerBoundaryMemberRecordTable.EndLoadData();
            upperBoundaryMemberRecordTable.EndLoadData();
            curvilinearMemberRecordTable.EndLoadData();
            hydrographMemberRecordTable.EndLoadData();
            lindOutflowCollTable.EndLoadData();
            lowerBoundaryCollTable.EndLoadData();
            upperBoundaryCollTable.EndLoadData();
            curvilinearCollTable.EndLoadData();
            hydrographCollTable.EndLoadData();
         }

         // The manager wraps only the list table; member and point rows are reached through the
         // shared DataSet.
         return cflm;
      }
   }
}
