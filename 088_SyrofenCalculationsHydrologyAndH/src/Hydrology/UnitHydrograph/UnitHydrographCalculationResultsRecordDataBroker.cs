/*
 * Serves unit hydrograph calculation results for a catchment element, both as scalars and as
 * tables. GetValue gets the scenario's opened results reader, confirms that the header lists the
 * element, casts the catchments section to the unit-hydrograph reader and switches on the field
 * name. Eight prefixed names return a scalar straight from a reader getter. Three collection names
 * each go to a builder, which fetches a list from the reader, gets an empty collection field
 * manager and its DataTable from the base class, copies one row per list entry and returns the
 * manager. Any other name, or a missing reader or element, returns double.NaN.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HydrologyAndHydraulics.OutputReader;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using System.Collections.Generic;
using System.Data;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Domain.Hydrology.UnitHydrograph
{
    public class UnitHydrographCalculationResultsRecordDataBroker : HHResultRecordDataBrokerBase
    {
        public UnitHydrographCalculationResultsRecordDataBroker(IResultDataConnection resultDataConnection)
            : base(resultDataConnection, "UnitHydrographCalculationResults")
        {
        }

        #region methods

        public override object GetValue(int elementID,
                                        int scenarioID,
                                        string fieldTypeName,
                                        int timeStep)
        {
            IHHResultsFileReader dataReader = GetOpenedResultsFileReaderFor(scenarioID);
            object objReturn = double.NaN;
            if (dataReader != null)
            {
                //Check to see if this element has any entries for this Scenario
                if (dataReader.HeaderSection.ContainsElement(elementID))
                {
                    // The catchments section is fetched once, and every scalar and collection case
                    // for the element reads through it.
                    IUnitHydrographCatchmentFileSectionReader section = dataReader.GetSectionOfType(OutputSectionType.Catchments) as IUnitHydrographCatchmentFileSectionReader;

                    switch (fieldTypeName)
                    {
                        //Scalars
                        case "UnitHydrographCalculationResults_ComputationalTimeIncrement":
                            // Scalar field names carry the record type prefix. The collection
                            // names below do not; they go to the builders unchanged as
                            // fieldTypeName.
                            objReturn = section.GetComputationalTimeIncrement(elementID);
                            break;
                        case "UnitHydrographCalculationResults_ComputedPeakFlow":
                            objReturn = section.GetComputedPeakRunoff(elementID);
                            break;
                        case "UnitHydrographCalculationResults_ComputedPeakTime":
                            objReturn = section.GetComputedPeakTime(elementID);
                            break;
                        case "UnitHydrographCalculationResults_ImperviousCumulativeRunoffDepth":
                            // Short getter names such as GetVi and GetVrp are tied to their field
                            // names only by these case labels, so renaming either side needs this
                            // switch updated.
                            objReturn = section.GetVi(elementID);
                            break;
                        case "UnitHydrographCalculationResults_ImperviousRunoffVolume":
                            objReturn = section.GetVri(elementID);
                            break;
                        case "UnitHydrographCalculationResults_PeakPlusBaseFlow":
                            objReturn = section.GetPeakPlusBaseFlow(elementID);
                            break;
                        case "UnitHydrographCalculationResults_PerviousCumulativeRunoffDepth":
                            objReturn = section.GetVp(elementID);
                            break;
                        case "UnitHydrographCalculationResults_PerviousRunoffVolume":
                            objReturn = section.GetVrp(elementID);
                            break;

                        // Collections
                        case "UnitHydrographCalculationsCollection":
                            // fieldTypeName is passed through so the builder looks up the field
                            // type by the same name it was asked for. Each collection case label
                            // must therefore name a field type of the
                            // UnitHydrographCalculationResults record.
                            objReturn = GetUnitHydrographCollectionsCollection(elementID, fieldTypeName, section);
                            break;
                        case "UnitHydrographCoordinates":
                            objReturn = GetUnitHydrographCoordinates(elementID, fieldTypeName, section);
                            break;
                        case "AdjustedUnitHydrographCoordinates":
                            objReturn = GetAdjustedUnitHydrographCoordinates(elementID, fieldTypeName, section);
                            break;
                        default:
                            objReturn = double.NaN;
                            break;
                    }
                }
            }
            return objReturn;
        }

        /// <summary>
        /// Builds the rainfall-runoff calculation table with ten columns and one row per
        /// calculation entry, in list order. Row i of the table is entry i of the list, and no
        /// totals row is added.
        /// </summary>
        private object GetUnitHydrographCollectionsCollection(int elementID, string fieldTypeName, IUnitHydrographCatchmentFileSectionReader fileSection)
        {
            IList<Calculations.HHSolver.Domain.Support.Output.Hydrology.UnitHydrograph.UnitHydrographCalculationResult> uhCollection =
                fileSection.GetUnitHydrographCalculations(elementID);

            DataTable tbl;
            // This record type literal has to match the name passed to the base constructor for
            // the field type lookup to find the collection fields.
            IResultFieldType fld = ResultDataConnection.DomainDataSet.DomainDataSetType().ResultRecordType("UnitHydrographCalculationResults").FieldType(fieldTypeName) as IResultFieldType;

            ICollectionFieldListManager fieldManager = this.NewEmptyCollectionFieldListManager(fld, CollectionFieldListManagerBase.NullFilterID, out tbl);


            // Column names are the field name, an underscore and a column suffix. The short entry
            // properties are paired with these columns below, for example Rwt goes to
            // WeightedIncrementalDepth and Qqi to Flow.
            DataColumn colStormT = tbl.Columns["UnitHydrographCalculationsCollection_Time"];
            DataColumn colPfract = tbl.Columns["UnitHydrographCalculationsCollection_RainDepth"];
            DataColumn colPi = tbl.Columns["UnitHydrographCalculationsCollection_IncrementalDepth"];
            DataColumn colPa = tbl.Columns["UnitHydrographCalculationsCollection_AccumulatedDepth"];
            DataColumn colRap = tbl.Columns["UnitHydrographCalculationsCollection_AccumulatedRunoff"];
            DataColumn colRip = tbl.Columns["UnitHydrographCalculationsCollection_IncrementalRunoffDepth"];
            DataColumn colRai = tbl.Columns["UnitHydrographCalculationsCollection_ConnectedAccumulatedRunoffDepth"];
            DataColumn colRii = tbl.Columns["UnitHydrographCalculationsCollection_ConnectedIncrementalRunoffDepth"];
            DataColumn colRwt = tbl.Columns["UnitHydrographCalculationsCollection_WeightedIncrementalDepth"];
            DataColumn colQqi = tbl.Columns["UnitHydrographCalculationsCollection_Flow"];

            // Row loading is bracketed by BeginLoadData and a finally that calls EndLoadData, so
            // the table leaves load mode even if copying an entry throws.
            tbl.BeginLoadData();
            try
            {
                for (int i = 0; i < uhCollection.Count; i++)
                {
                    var row = tbl.NewRow();

                    var uhEntry = uhCollection[i];

                    row[colStormT] = uhEntry.StormT;
                    row[colPfract] = uhEntry.Pfract;
                    row[colPi] = uhEntry.Pi;
                    row[colPa] = uhEntry.Pa;
                    row[colRap] = uhEntry.Rap;
                    row[colRip] = uhEntry.Rip;
                    row[colRai] = uhEntry.Rai;
                    row[colRii] = uhEntry.Rii;
                    row[colRwt] = uhEntry.Rwt;
                    row[colQqi] = uhEntry.Qqi;

                    tbl.Rows.Add(row);
                }
            }
            finally
            {
                tbl.EndLoadData();
            }

            return fieldManager;
        }

        /// <summary>
        /// Builds the unit hydrograph coordinate table with five columns per coordinate: time
        /// ratio, time, mass curve ratio, discharge ratio and discharge. It adds no totals row, so
        /// the row count equals the coordinate count, and an empty list gives a table with columns
        /// but no rows.
        /// </summary>
        private object GetUnitHydrographCoordinates(int elementID, string fieldTypeName, IUnitHydrographCatchmentFileSectionReader fileSection)
        {
            IList<Calculations.HHSolver.Domain.Support.Output.Hydrology.UnitHydrograph.UnitHydrographCoordinate> uhCollection =
                fileSection.GetUnitHydrographCoordinates(elementID);

            DataTable tbl;
            IResultFieldType fld = ResultDataConnection.DomainDataSet.DomainDataSetType().ResultRecordType("UnitHydrographCalculationResults").FieldType(fieldTypeName) as IResultFieldType;

            ICollectionFieldListManager fieldManager = this.NewEmptyCollectionFieldListManager(fld, CollectionFieldListManagerBase.NullFilterID, out tbl);


            DataColumn colTimeRatio = tbl.Columns["UnitHydrographCoordinates_TimeRatio"];
            DataColumn colTime = tbl.Columns["UnitHydrographCoordinates_Time"];
            DataColumn colMRatio = tbl.Columns["UnitHydrographCoordinates_MassCurveRatio"];
            DataColumn colQRatio = tbl.Columns["UnitHydrographCoordinates_DischargeRatio"];
            DataColumn colQ = tbl.Columns["UnitHydrographCoordinates_Discharge"];

            tbl.BeginLoadData();

            try
            {
                for (int i = 0; i < uhCollection.Count; i++)
                {
                    var row = tbl.NewRow();

                    var uhEntry = uhCollection[i];

                    row[colTimeRatio] = uhEntry.TimeRatio;
                    row[colTime] = uhEntry.Time;
                    row[colMRatio] = uhEntry.MassCurveRatio;
                    row[colQRatio] = uhEntry.DischargeRatio;
                    row[colQ] = uhEntry.Discharge;

                    tbl.Rows.Add(row);
                }
            }
            finally
            {
                tbl.EndLoadData();
            }

            return fieldManager;
        }

        /// <summary>
        /// Builds the adjusted coordinate table, which pairs each time with its original and
        /// adjusted discharge, one row per adjusted coordinate in list order. For example, four
        /// adjusted coordinates give four rows of three values each.
        /// </summary>
        private object GetAdjustedUnitHydrographCoordinates(int elementID, string fieldTypeName, IUnitHydrographCatchmentFileSectionReader fileSection)
        {
            IList<Calculations.HHSolver.Domain.Support.Output.Hydrology.UnitHydrograph.UnitHydrographAdjustedCoordinate> adjustedUhCollection =
                fileSection.GetAdjustedUnitHydrographCoordinates(elementID);

            DataTable tbl;
            IResultFieldType fld = ResultDataConnection.DomainDataSet.DomainDataSetType().ResultRecordType("UnitHydrographCalculationResults").FieldType(fieldTypeName) as IResultFieldType;

            ICollectionFieldListManager fieldManager = this.NewEmptyCollectionFieldListManager(fld, CollectionFieldListManagerBase.NullFilterID, out tbl);

            DataColumn colTime = tbl.Columns["AdjustedUnitHydrographCoordinates_Time"];
            DataColumn colOriginalQ = tbl.Columns["AdjustedUnitHydrographCoordinates_OriginalQ"];
            DataColumn colAdjustedQ = tbl.Columns["AdjustedUnitHydrographCoordinates_AdjustedQ"];

            tbl.BeginLoadData();

            try
            {
                for (int i = 0; i < adjustedUhCollection.Count; i++)
                {
                    var row = tbl.NewRow();
                    var auhEntry = adjustedUhCollection[i];

                    row[colTime] = auhEntry.Time;
                    row[colOriginalQ] = auhEntry.OriginalQ;
                    row[colAdjustedQ] = auhEntry.AdjustedQ;

                    tbl.Rows.Add(row);
                }
            }
            finally
            {
                tbl.EndLoadData();
            }

            return fieldManager;
        }

        #endregion
    }
}
