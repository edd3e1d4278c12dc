/*
 * Turns the outlet-structure section of a scenario's results file into field values for composite
 * outlet structures. GetValue and GetValuesOverTime each open the scenario's results reader, check
 * that the header lists the element under outlet structures, fetch that section and then branch on
 * the field name. Scalar fields come straight from the section reader. Rating curves and
 * connectivity are copied row by row into DataTables owned by new collection field list managers,
 * which are built from the record type's field schema. The connection's OutletStructureRow and
 * OutletStructureTailwaterIndex, read at call time, choose which structure row and which tailwater
 * curve are loaded.
 */
using System;
using System.Collections.Generic;
using System.Data;

using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;


namespace Syrofen.Calculations.HydrologyAndHydraulics.Domain.Hydraulics.OutletStructures
{
   /// <summary>
   /// Reads composite outlet structure results from the solver's results file.
   /// </summary>
   public class CompositeOutletStructureResultsRecordDataBroker : HHResultRecordDataBrokerBase
   {
      /// <summary>
      /// Rating-curve tailwater values at or below this threshold are written to the tables as
      /// double.NaN.
      /// </summary>
      private const double UndefinedTailwater = -88888d;

      /// <summary>
      /// Binds the broker to the CompositeOutletStructureResults record type, and every field type
      /// looked up below uses that same record name.
      /// </summary>
      public CompositeOutletStructureResultsRecordDataBroker(IResultDataConnection resultDataConnection)
         : base(resultDataConnection, "CompositeOutletStructureResults")
      {
      }

      /// <summary>
      /// Returns double.NaN when a field cannot be read, or String.Empty for the four text fields.
      /// The timeStep argument does more than index time: it helps choose the outlet row and, for
      /// rating curves, is cast to a DataType form type.
      /// </summary>
      public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
      {
         // Row 0 is the default. For example, with UseOutletStructureRow false, timeStep 3 (not
         // FRMOTRATEALL) and elementID 42, outletRow becomes 42, while timeStep 0 or FRMOTRATEALL
         // leaves it at 0. The row is used only by the structure ID, upstream, downstream and
         // capacity lookups.
         int outletRow = 0;
         if (HHResultDataConnection.UseOutletStructureRow)
         {
            outletRow = HHResultDataConnection.OutletStructureRow;
         }
         else if (timeStep > 0 && timeStep != (int)DataType.FRMOTRATEALL)
         {
            outletRow = elementID;
         }

         IHHResultsFileReader resultsFileReader = GetOpenedResultsFileReaderFor(scenarioID);

         // Numeric fields that cannot be read return this boxed NaN.
         object value = double.NaN;
         bool fieldWasRead = false;
         
         // A null reader, or an element missing from the header, leaves fieldWasRead false and
         // drops through to the fallbacks below.
         if (resultsFileReader != null && resultsFileReader.HeaderSection.ContainsElement(OutputSectionType.OutletStructures, elementID))
         {         
            IOutletStructureFileSectionReader outletStructureSection =
               resultsFileReader.GetSectionOfType(OutputSectionType.OutletStructures) 
               as IOutletStructureFileSectionReader;

            if (outletStructureSection != null)
            {
               // Every matched case counts as read, and the default branch resets the flag so that
               // unknown field names get the fallback.
               fieldWasRead = true;

               switch (fieldTypeName)
               {
                  // Builds a nested collection that holds every tailwater curve the section
                  // reports for the element.
                  case "CompositeStructureRatingCurve":
                     value = GetRatingTable(
                        elementID, scenarioID, (DataType)timeStep,
                        outletStructureSection.ReadCompositeRatingTable(elementID));
                     break;
                  case "RatingCurve":
                     // The output type picks the column layout. SingleStructure gives the
                     // single-structure curve and WithStructures gives the in-series curve. Every
                     // other type, including the Composite that FRMOTRATEALL always yields, gives
                     // the composite outflow curve.
                     switch (GetOutletOutputType(elementID, (DataType)timeStep, outletStructureSection))
                     {
                        default:
                           value = GetCompositeOutflowRatingCurve(
                              elementID, HHResultDataConnection.OutletStructureTailwaterIndex,
                              (DataType)timeStep, outletStructureSection);
                           break;
                        case OutletOutputType.WithStructures:
                           value = GetSingleStructureInSeriesRatingCurve(
                              elementID, HHResultDataConnection.OutletStructureTailwaterIndex,
                              (DataType)timeStep, outletStructureSection);
                           break;
                        case OutletOutputType.SingleStructure:
                           value = GetSingleStructureRatingCurve(
                              elementID, HHResultDataConnection.OutletStructureTailwaterIndex,
                              (DataType)timeStep, outletStructureSection);
                           break;
                     }
                     break;
                  case "OutletConnectivityCollection":
                     value = GetOutletConnectivityCollection(elementID, scenarioID, outletStructureSection);
                     break;
                  case "CompositeOutletStructureResults_StructureID":
                     value = outletStructureSection.GetStructureID(elementID, outletRow);
                     break;
                  case "CompositeOutletStructureResults_UpstreamID":
                     value = outletStructureSection.GetUpstreamIDs(elementID, outletRow);
                     break;
                  case "CompositeOutletStructureResults_DownstreamID":
                     value = outletStructureSection.GetDownstramIDs(elementID, outletRow);
                     break;
                  case "CompositeOutletStructureResults_ManningsOpenChannelMaxCapacity":
                     value = outletStructureSection.GetMaximumCapacity(elementID, outletRow);
                     break;
                  // These three lookups take only the element and not the outlet row.
                  case "CompositeOutletStructureResults_CumulativeRENDATIAError":
                     value = outletStructureSection.GetRENDATIAConvergenceError(elementID);
                     break;
                  case "CompositeOutletStructureResults_FlowPathElevation":
                     value = outletStructureSection.GetFlowPathElevation(elementID);
                     break;
                  case "CompositeOutletStructureResults_FlowPathBranch":
                     value = outletStructureSection.GetFlowPath(elementID);
                     break;
                  default:
                     fieldWasRead = false;
                     break;
               }
            }
         }

         // Text fields fall back to an empty string instead of NaN, whether the reader, the
         // element or the section was missing.
         if (!fieldWasRead)
         {
            if (fieldTypeName == "CompositeOutletStructureResults_StructureID"
               || fieldTypeName == "CompositeOutletStructureResults_UpstreamID"
               || fieldTypeName == "CompositeOutletStructureResults_DownstreamID"
               || fieldTypeName == "CompositeOutletStructureResults_FlowPathBranch")
            {
               value = String.Empty;
            }
         }

         return value;
      }

      /// <summary>
      /// Returns one tailwater elevation for each composite rating table of the element, not one
      /// value per time step. Any other field name, a null reader or an absent element gives an
      /// empty array. For example, curves at tailwaters 10.0, 11.5 and 13.0 give {10.0, 11.5,
      /// 13.0}.
      /// </summary>
      public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
      {
         IHHResultsFileReader resultsFileReader = GetOpenedResultsFileReaderFor(scenarioID);
         // Starts as a zero-length array, so every path that reads nothing returns an empty array
         // rather than null.
         double[] values = new double[0];

         if (resultsFileReader != null && resultsFileReader.HeaderSection.ContainsElement(OutputSectionType.OutletStructures, elementID))
         {
            IOutletStructureFileSectionReader outletStructureSection =
               resultsFileReader.GetSectionOfType(OutputSectionType.OutletStructures) as IOutletStructureFileSectionReader;

            if (outletStructureSection != null)
            {
               switch (fieldTypeName)
               {
                  case "CompositeOutletStructureResults_TailwaterElevation":
                     IList<IOutletStructureRatingTable> ratingTable = outletStructureSection.ReadCompositeRatingTable(elementID);
                     values = new double[ratingTable.Count];
                     for (int i = 0; i < ratingTable.Count; i++)
                     {
                        values[i] = ratingTable[i].Tailwater;
                     }
                     break;
                  default:
                     break;
               }
            }
         }

         return values;
      }

      /// <summary>
      /// FRMOTRATEALL returns Composite without reading the file. Any other form type asks the
      /// section for the element's type at the connection's current OutletStructureRow.
      /// </summary>
      private OutletOutputType GetOutletOutputType(
         int elementID, DataType formType,
         IOutletStructureFileSectionReader fileSection)
      {
         if (formType == DataType.FRMOTRATEALL)
         {
            return OutletOutputType.Composite;
         }
         else
         {
            return fileSection.ReadOutletOutputType(elementID, this.HHResultDataConnection.OutletStructureRow, formType);
         }
      }

      /// <summary>
      /// Builds the single-structure rating curve for one tailwater curve. With FRMOTRATEALL the
      /// curve is taken from the composite table list at tailwaterIndex. Otherwise the section
      /// reads the structure at the connection's OutletStructureRow for that tailwater index. A
      /// null table returns the manager with an empty table.
      /// </summary>
      private ICollectionFieldListManager GetSingleStructureRatingCurve(
         int elementID, int tailwaterIndex, DataType formType, IOutletStructureFileSectionReader fileSection)
      {
         DataTable collectionData;

         // The field type is resolved from the domain schema on every call, and its definition
         // shapes collectionData. A column name missing from that schema yields a null DataColumn,
         // which then fails when a row value is assigned to it.
         IResultFieldType resultFieldType = 
            (IResultFieldType) ResultDataConnection.DomainDataSet.DomainDataSetType().
            ResultRecordType("CompositeOutletStructureResults").FieldType("SingleStructureRatingCurve");

         ICollectionFieldListManager collectionManager =
            this.NewEmptyCollectionFieldListManager(
               resultFieldType, CollectionFieldListManagerBase.NullFilterID, out collectionData);

         DataColumn waterSurfaceElevationColumn = 
            collectionData.Columns["SingleStructureRatingCurve_WaterSurfaceElevation"];
         DataColumn flowColumn = 
            collectionData.Columns["SingleStructureRatingCurve_Flow"];
         DataColumn tailwaterElevationColumn =
            collectionData.Columns["SingleStructureRatingCurve_TailwaterElevation"];
         DataColumn errorColumn =
            collectionData.Columns["SingleStructureRatingCurve_Converge"];
         DataColumn messageColumn =
            collectionData.Columns["SingleStructureRatingCurve_Message"];

         IOutletStructureRatingTable ratingTable = null;

         if (formType == DataType.FRMOTRATEALL)
         {
            // tailwaterIndex must lie within the range of the list the section returns.
            ratingTable = fileSection.ReadCompositeRatingTable(elementID)[tailwaterIndex];
         }
         else
         {
            ratingTable = fileSection.ReadStructureRatingTableForTW(
               elementID, this.HHResultDataConnection.OutletStructureRow, tailwaterIndex);
         }

         if (ratingTable != null)
         {
            // BeginLoadData suspends notifications, index upkeep and constraint checks while rows
            // are added. The finally block turns them back on even if a row fails.
            try
            {
               // Load data for all rows.
               collectionData.BeginLoadData();
               for (int i = 0; i < ratingTable.RatingCurve.Count; i++)
               {
                  IOutletStructureRatingTableRow ratingTableRow = ratingTable.RatingCurve[i];

                  DataRow dataRow = collectionData.NewRow();
                  dataRow[waterSurfaceElevationColumn] = ratingTableRow.PondWaterSurfaceElevation;
                  dataRow[flowColumn] = ratingTableRow.Flow;
                  // Example: -88888 is not greater than itself, so it is stored as NaN, while 12.5
                  // is kept as it is.
                  if (ratingTableRow.TailwaterElevation > UndefinedTailwater)
                  {
                     dataRow[tailwaterElevationColumn] = ratingTableRow.TailwaterElevation;
                  }
                  else
                  {
                     dataRow[tailwaterElevationColumn] = double.NaN;
                  }
                  dataRow[errorColumn] = ratingTableRow.Error;
                  // Each row takes the i-th entry of the first contributing-structures list, so
                  // that list needs at least as many entries as the rating curve has rows.
                  if (ratingTable.ContributingStructures != null)
                  {
                     dataRow[messageColumn] = ratingTable.ContributingStructures[0][i];
                  }
                  else
                  {
                     dataRow[messageColumn] = String.Empty;
                  }
                  
                  // Add this row to the data table.
                  collectionData.Rows.Add(dataRow);
               }
            }
            finally
            {
               // Finished loading row data.
               collectionData.EndLoadData();
            }
         }

         return collectionManager;
      }

      /// <summary>
      /// Same flow as the single-structure curve, with the extra RENDATIA and error columns that
      /// describe structures in series.
      /// </summary>
      private ICollectionFieldListManager GetSingleStructureInSeriesRatingCurve(
         int elementID, int tailwaterIndex, DataType formType, IOutletStructureFileSectionReader fileSection)
      {
         // Source selection, the tailwater threshold and the load-mode handling match the
         // single-structure curve, so the same tailwaterIndex range applies.
         DataTable collectionData;

         IResultFieldType resultFieldType = 
            (IResultFieldType) ResultDataConnection.DomainDataSet.DomainDataSetType().
            ResultRecordType("CompositeOutletStructureResults").FieldType("SingleStructureInSeriesRatingCurve");

         ICollectionFieldListManager collectionManager =
            this.NewEmptyCollectionFieldListManager(
               resultFieldType, CollectionFieldListManagerBase.NullFilterID, out collectionData);

         DataColumn pondWaterSurfaceElevationColumn =
            collectionData.Columns["SingleStructureInSeriesRatingCurve_PondWaterSurfaceElevation"];
         DataColumn flowColumn =
            collectionData.Columns["SingleStructureInSeriesRatingCurve_Flow"];
         DataColumn headwaterRENDATIAColumn =
            collectionData.Columns["SingleStructureInSeriesRatingCurve_HeadwaterRENDATIA"];
         DataColumn convergeDSHGLColumn =
            collectionData.Columns["SingleStructureInSeriesRatingCurve_ConvergeDSHGL"];
         DataColumn nextDownstreamRENDATIAColumn =
            collectionData.Columns["SingleStructureInSeriesRatingCurve_NextDownstreamRENDATIA"];
         DataColumn downstreamRENDATIAErrorColumn =
            collectionData.Columns["SingleStructureInSeriesRatingCurve_DownstreamRENDATIAError"];
         DataColumn flowSumErrorColumn =
            collectionData.Columns["SingleStructureInSeriesRatingCurve_FlowSumError"];
         DataColumn tailwaterElevationColumn =
            collectionData.Columns["SingleStructureInSeriesRatingCurve_TailwaterElevation"];
         DataColumn errorColumn =
            collectionData.Columns["SingleStructureInSeriesRatingCurve_Error"];
         DataColumn messageColumn =
            collectionData.Columns["SingleStructureInSeriesRatingCurve_Message"];

         IOutletStructureRatingTable ratingTable = null;

         if (formType == DataType.FRMOTRATEALL)
         {
            ratingTable = fileSection.ReadCompositeRatingTable(elementID)[tailwaterIndex];
         }
         else
         {
            ratingTable = fileSection.ReadStructureRatingTableForTW(
               elementID, this.HHResultDataConnection.OutletStructureRow, tailwaterIndex);
         }

         if (ratingTable != null)
         {
            try
            {
               // Load data for all rows.
               collectionData.BeginLoadData();
               for (int i = 0; i < ratingTable.RatingCurve.Count; i++)
               {
                  IOutletStructureRatingTableRow ratingTableRow = ratingTable.RatingCurve[i];

                  DataRow dataRow = collectionData.NewRow();
                  dataRow[pondWaterSurfaceElevationColumn] = ratingTableRow.PondWaterSurfaceElevation;
                  dataRow[flowColumn] = ratingTableRow.Flow;
                  dataRow[headwaterRENDATIAColumn] = ratingTableRow.HeadwaterRENDATIA;
                  // Here column names and row properties differ: the ConvergeDSHGL column takes
                  // ConvergeDownstreamRENDATIA, and the flow-sum error column below takes
                  // QSumError.
                  dataRow[convergeDSHGLColumn] = ratingTableRow.ConvergeDownstreamRENDATIA;
                  dataRow[nextDownstreamRENDATIAColumn] = ratingTableRow.NextDownstreamRENDATIA;
                  dataRow[downstreamRENDATIAErrorColumn] = ratingTableRow.DownstreamRENDATIAError;
                  dataRow[flowSumErrorColumn] = ratingTableRow.QSumError;
                  if (ratingTableRow.TailwaterElevation > UndefinedTailwater)
                  {
                     dataRow[tailwaterElevationColumn] = ratingTableRow.TailwaterElevation;
                  }
                  else
                  {
                     dataRow[tailwaterElevationColumn] = double.NaN;
                  }
                  dataRow[errorColumn] = ratingTableRow.Error;
                  if (ratingTable.ContributingStructures != null)
                  {
                     dataRow[messageColumn] = ratingTable.ContributingStructures[0][i];
                  }
                  else
                  {
                     dataRow[messageColumn] = String.Empty;
                  }

                  // Add this row to the data table.
                  collectionData.Rows.Add(dataRow);
               }
            }
            finally
            {
               // Finished loading row data.
               collectionData.EndLoadData();
            }
         }

         return collectionManager;
      }

      /// <summary>
      /// Builds the composite outflow curve for one tailwater, using the same source selection and
      /// threshold handling as the other two curves. The first contributing-structures list goes to
      /// a ContributingStructures column rather than a Message column.
      /// </summary>
      private ICollectionFieldListManager GetCompositeOutflowRatingCurve(
         int elementID, int tailwaterIndex, DataType formType, IOutletStructureFileSectionReader fileSection)
      {
         DataTable collectionData;

         IResultFieldType resultFieldType =
            (IResultFieldType) ResultDataConnection.DomainDataSet.DomainDataSetType().
            ResultRecordType("CompositeOutletStructureResults").FieldType("CompositeOutflowRatingCurve");

         ICollectionFieldListManager collectionManager =
            this.NewEmptyCollectionFieldListManager(
               resultFieldType, CollectionFieldListManagerBase.NullFilterID, out collectionData);

         DataColumn elevationColumn = 
            collectionData.Columns["CompositeOutflowRatingCurve_Elevation"];
         DataColumn flowColumn =
            collectionData.Columns["CompositeOutflowRatingCurve_Flow"];
         DataColumn tailwaterElevationColumn =
            collectionData.Columns["CompositeOutflowRatingCurve_TailwaterElevation"];
         DataColumn errorColumn =
            collectionData.Columns["CompositeOutflowRatingCurve_Error"];
         DataColumn contributingStructuresColumn =
            collectionData.Columns["CompositeOutflowRatingCurve_ContributingStructures"];

         IOutletStructureRatingTable ratingTable = null;

         if (formType == DataType.FRMOTRATEALL)
         {
            ratingTable = fileSection.ReadCompositeRatingTable(elementID)[tailwaterIndex];
         }
         else
         {
            ratingTable = fileSection.ReadStructureRatingTableForTW(
               elementID, this.HHResultDataConnection.OutletStructureRow, tailwaterIndex);
         }

         if (ratingTable != null)
         {
            try
            {
               // Load data for all rows.
               collectionData.BeginLoadData();
               for (int i = 0; i < ratingTable.RatingCurve.Count; i++)
               {
                  IOutletStructureRatingTableRow ratingTableRow = ratingTable.RatingCurve[i];

                  DataRow dataRow = collectionData.NewRow();
                  dataRow[elevationColumn] =
                     ratingTableRow.PondWaterSurfaceElevation;
                  dataRow[flowColumn] = ratingTableRow.Flow;
                  if (ratingTableRow.TailwaterElevation > UndefinedTailwater)
                  {
                     dataRow[tailwaterElevationColumn] = ratingTableRow.TailwaterElevation;
                  }
                  else
                  {
                     dataRow[tailwaterElevationColumn] = double.NaN;
                  }
                  dataRow[errorColumn] = ratingTableRow.Error;
                  if (ratingTable.ContributingStructures != null)
                  {
                     dataRow[contributingStructuresColumn] = ratingTable.ContributingStructures[0][i];
                  }
                  else
                  {
                     dataRow[contributingStructuresColumn] = String.Empty;
                  }

                  // Add this row to the data table.
                  collectionData.Rows.Add(dataRow);
               }
            }
            finally
            {
               // Finished loading row data.
               collectionData.EndLoadData();
            }
         }

         return collectionManager;
      }

      /// <summary>
      /// Builds a three-level collection. The root table has one row per tailwater curve, the
      /// member-record table has one linking row per root row, and the rating-curve table holds
      /// every curve point. For example, two curves with 5 and 7 points give 2 root rows, 2 link
      /// rows and 12 curve rows.
      /// </summary>
      private ICollectionFieldListManager GetRatingTable(
         int elementID, int scenarioID, DataType dataType,
         IList<IOutletStructureRatingTable> ratingTable)
      {
         DataTable rootCollectionData;

         IResultFieldType resultFieldType =
            (IResultFieldType) ResultDataConnection.DomainDataSet.DomainDataSetType().
            ResultRecordType("CompositeOutletStructureResults").FieldType("CompositeStructureRatingCurve");

         ICollectionFieldListManager rootManager =
            this.NewEmptyCollectionFieldListManager(
               resultFieldType, CollectionFieldListManagerBase.NullFilterID, out rootCollectionData);

         DataColumn tailwaterElevationColumn =
            rootCollectionData.Columns["CompositeStructureRatingCurve_TailwaterElevation"];
         DataColumn dummyRatingCurveColumn =
            rootCollectionData.Columns["DummyRatingCurve"];

         // Both child tables are fetched by name from the DataSet that owns the root table, so
         // their rows are added to the same data set as the root rows.
         DataTable dummyRatingCurveCollectionData =
            rootCollectionData.DataSet.Tables["CompositeOutletStructureResults_DummyRatingCurveTypeType_MemberRecord"];

         DataTable ratingTableCollectionData =
            rootCollectionData.DataSet.Tables["CompositeOutletStructureResults_OutletStructureRatingCurve"];

         DataColumn waterSurfaceElevationColumn =
            ratingTableCollectionData.Columns["OutletStructureRatingCurve_PondWaterSurfaceElevation"];
         DataColumn flowColumn = 
            ratingTableCollectionData.Columns["OutletStructureRatingCurve_Q"];
         DataColumn headwaterRENDATIAColumn =
            ratingTableCollectionData.Columns["OutletStructureRatingCurve_HeadwaterRENDATIA"];
         DataColumn convergeDSHGLColumn =
            ratingTableCollectionData.Columns["OutletStructureRatingCurve_ConvergeDSHGL"];
         DataColumn nextDownstreamRENDATIAColumn =
               ratingTableCollectionData.Columns["OutletStructureRatingCurve_NextDownstreamRENDATIA"];
         DataColumn flowSumErrorColumn =
               ratingTableCollectionData.Columns["OutletStructureRatingCurve_QSumError"];
         DataColumn downstreamRENDATIAErrorColumn =
            ratingTableCollectionData.Columns["OutletStructureRatingCurve_DownstreamRENDATIAError"];
         DataColumn tailwaterElevationColumn2 =
            ratingTableCollectionData.Columns["OutletStructureRatingCurve_TailwaterElevation"];
         DataColumn errorColumn =
            ratingTableCollectionData.Columns["OutletStructureRatingCurve_Error"];
         DataColumn messageColumn =
            ratingTableCollectionData.Columns["OutletStructureRatingCurve_Message"];

         // Load mode is begun on all three tables here and ended before each return below.
         rootCollectionData.BeginLoadData();
         dummyRatingCurveCollectionData.BeginLoadData();
         ratingTableCollectionData.BeginLoadData();

         // A null list returns the root manager with all three tables empty.
         if (ratingTable == null)
         {
            rootCollectionData.EndLoadData();
            dummyRatingCurveCollectionData.EndLoadData();
            ratingTableCollectionData.EndLoadData();
            return rootManager;
         }

         for (int curveIndex = 0; curveIndex < ratingTable.Count; curveIndex++)
         {
            IOutletStructureRatingTable curveData = ratingTable[curveIndex];

            DataRow rootDataRow = rootCollectionData.NewRow();
            rootDataRow[tailwaterElevationColumn] = curveData.Tailwater;
            // The dummy rating curve column holds a constant 0, and the curve points themselves
            // are stored in the child tables.
            rootDataRow[dummyRatingCurveColumn] = 0;

            rootCollectionData.Rows.Add(rootDataRow);

            DataRow dummyRow = dummyRatingCurveCollectionData.NewRow();
            // The link row copies the root row's first column. Each curve row below copies the
            // link row's first column into its own second column. These positional copies tie each
            // curve point to its tailwater row, so the schema must keep those values at ordinals 0
            // and 1.
            dummyRow[0] = rootDataRow[0];

            dummyRatingCurveCollectionData.Rows.Add(dummyRow);

            for (int rowIndex = 0; rowIndex < curveData.RatingCurve.Count; rowIndex++)
            {
               IOutletStructureRatingTableRow dataRow = curveData.RatingCurve[rowIndex];

               DataRow ratingCurveRow = ratingTableCollectionData.NewRow();
               ratingCurveRow[1] = dummyRow[0];
               ratingCurveRow[waterSurfaceElevationColumn] = 
                  dataRow.PondWaterSurfaceElevation;
               ratingCurveRow[flowColumn] = dataRow.Flow;
               ratingCurveRow[headwaterRENDATIAColumn] = dataRow.HeadwaterRENDATIA;
               ratingCurveRow[convergeDSHGLColumn] = dataRow.ConvergeDownstreamRENDATIA;
               ratingCurveRow[nextDownstreamRENDATIAColumn] = dataRow.NextDownstreamRENDATIA;
               ratingCurveRow[flowSumErrorColumn] = dataRow.QSumError;
               ratingCurveRow[downstreamRENDATIAErrorColumn] = dataRow.DownstreamRENDATIAError;
               if (dataRow.TailwaterElevation > UndefinedTailwater)
               {
                  ratingCurveRow[tailwaterElevationColumn2] = dataRow.TailwaterElevation;
               }
               else
               {
                  ratingCurveRow[tailwaterElevationColumn2] = double.NaN;
               }
               ratingCurveRow[errorColumn] = dataRow.Error;
               if (curveData.ContributingStructures != null)
               {
                  // Uses the same first-list indexing as the single curves, indexed by the point's
                  // position within this curve.
                  ratingCurveRow[messageColumn] = curveData.ContributingStructures[0][rowIndex];
               }
               else
               {
                  ratingCurveRow[messageColumn] = String.Empty;
               }

               ratingTableCollectionData.Rows.Add(ratingCurveRow);
            }
         }

         rootCollectionData.EndLoadData();
         dummyRatingCurveCollectionData.EndLoadData();
         ratingTableCollectionData.EndLoadData();

         return rootManager;
      }

      /// <summary>
      /// Copies the section's connectivity entries for the element into one collection row each, in
      /// list order. An empty list gives an empty collection.
      /// </summary>
      private ICollectionFieldListManager GetOutletConnectivityCollection(
         int elementID, int scenarioID, IOutletStructureFileSectionReader fileSection)
      {
         DataTable collectionData;

         IResultFieldType resultFieldType =
            (IResultFieldType)ResultDataConnection.DomainDataSet.DomainDataSetType().
            ResultRecordType("CompositeOutletStructureResults").FieldType("OutletConnectivityCollection");

         ICollectionFieldListManager collectionManager =
            this.NewEmptyCollectionFieldListManager(
               resultFieldType, CollectionFieldListManagerBase.NullFilterID, out collectionData);

         DataColumn structureTypeColumn =
            collectionData.Columns["OutletConnectivityCollection_StructureType"];
         DataColumn outletIDColumn =
            collectionData.Columns["OutletConnectivityCollection_OutletID"];
         DataColumn landaVioionColumn =
            collectionData.Columns["OutletLandaVioion"];
         DataColumn downstreamOutletIDColumn =
            collectionData.Columns["OutletConnectivityCollection_DownstreamOutletID"];
         DataColumn e1Column =
            collectionData.Columns["OutletConnectivityCollection_E1"];
         DataColumn e2Column =
            collectionData.Columns["OutletConnectivityCollection_E2"];

         // The loop reads Count on this list, so a null list throws inside the try block, and the
         // finally block still ends load mode.
         IList<IOutletStructureConnectivity> outletConnectivity = fileSection.GetOutletConnectivity(elementID);

         // Load data for all rows.
         collectionData.BeginLoadData();
         try
         {
            for (int i = 0; i < outletConnectivity.Count; i++)
            {
               DataRow dataRow = collectionData.NewRow();
               dataRow[structureTypeColumn] = outletConnectivity[i].StructureType;
               dataRow[outletIDColumn] = outletConnectivity[i].OutletID;
               dataRow[landaVioionColumn] = outletConnectivity[i].LandaVioion;
               dataRow[downstreamOutletIDColumn] = outletConnectivity[i].DownstreamOutletID;
               dataRow[e1Column] = outletConnectivity[i].E1;
               dataRow[e2Column] = outletConnectivity[i].E2;

               // Add this row to the data table.
               collectionData.Rows.Add(dataRow);
            }
         }
         finally
         {
            // Finished loading row data.
            collectionData.EndLoadData();
         }

         return collectionManager;
      }
   }
}
