/*
 * Answers result-field requests for rational-method catchments by reading a scenario's opened
 * results file and turning the catchment data into collection field tables. GetValue gets the
 * reader for the scenario and checks that the header lists the element. It then takes the
 * catchments section and picks one of two table builders by field name. Each builder gets an empty
 * collection field manager and its DataTable from the base class, fills rows from the section
 * reader between BeginLoadData and EndLoadData, and returns the manager. Every unmatched path
 * returns double.NaN boxed as an object.
 */
using Syrofen.Calculations.HydrologyAndHydraulics.OutputReader;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using System.Data;
using Syrofen.Calculations.HHSolver.Domain;
using System.Collections.Generic;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Domain.Hydrology.Rational
{
    /// <summary>
    /// The record type name given to the base constructor is repeated as a literal in both builders
    /// when they look up their field types, so the two must stay equal.
    /// </summary>
    public class RationalMethodResultsRecordDataBroker : HHResultRecordDataBrokerBase
    {
        public RationalMethodResultsRecordDataBroker(IResultDataConnection resultDataConnection)
            : base(resultDataConnection, "RationalMethodResults")
        {
        }

        /// <summary>
        /// Returns double.NaN when no reader is open for the scenario, when the header does not
        /// list the element, or when fieldTypeName matches neither case. Otherwise it returns the
        /// collection field manager built for that field.
        /// </summary>
        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            IHHResultsFileReader dataReader = GetOpenedResultsFileReaderFor(scenarioID);
            object objReturn = double.NaN;

            if (dataReader != null)
            {
                if (dataReader.HeaderSection.ContainsElement(elementID))
                {
                    // The catchments section is looked up by its fixed section type, not by the
                    // header entry for this element.
                    IRationalMethodCatchmentFileSectionReader section =
                        dataReader.GetSectionOfType(OutputSectionType.Catchments) as IRationalMethodCatchmentFileSectionReader;

                    switch (fieldTypeName)
                    {
                        // The case labels are bare field type names. The builders use the same
                        // names to look up the field type and as the prefix of each column name.
                        case "CAreaCollectionResults":
                            objReturn = GetCAreaCollection(section, elementID);
                            break;
                        case "PeakDischargeCollection":
                            objReturn = GetPeakDischargeCollection(section, elementID);
                            break;
                    }
                }
            }
            return objReturn;
        }

        /// <summary>
        /// Builds the C-area table: one row per entry of the element's C-area collection, then one
        /// totals row. Only the totals row fills the adjusted-area column. For example, two entries
        /// give three rows.
        /// </summary>
        private ICollectionFieldListManager GetCAreaCollection(IRationalMethodCatchmentFileSectionReader outputReader, int id)
        {
            DataTable tbl;
            IResultFieldType fld = ResultDataConnection.DomainDataSet.DomainDataSetType().ResultRecordType("RationalMethodResults").FieldType("CAreaCollectionResults") as IResultFieldType;

            // NullFilterID requests the manager with no filter. The tbl that comes back with it is
            // the table this method fills before it returns the same manager.
            ICollectionFieldListManager fieldManager = this.NewEmptyCollectionFieldListManager(fld, CollectionFieldListManagerBase.NullFilterID, out tbl);


            DataColumn colDescription = tbl.Columns["CAreaCollectionResults_Description"];
            DataColumn colC = tbl.Columns["CAreaCollectionResults_CCoefficient"];
            DataColumn colArea = tbl.Columns["CAreaCollectionResults_Area"];
            DataColumn colAdjArea = tbl.Columns["CAreaCollectionResults_AdjustedArea"];

            ICAreaDataCollection cAreaCollection = outputReader.GetCAreaCollection(id);

            // A missing collection is replaced by an empty one, so the table still gets its totals
            // row, which takes its values from the empty collection.
            if(cAreaCollection == null)
            {
                cAreaCollection = new Calculations.HHSolver.Domain.Common.Hydrology.CAreaDataCollection();
            }

            // BeginLoadData turns off notifications, index upkeep and constraint checks while rows
            // are added. The finally block makes sure EndLoadData runs even if adding a row
            // throws.
            tbl.BeginLoadData();

            try
            {
                DataRow row = null;

                for (int i = 0; i < cAreaCollection.Count; i++)
                {
                    row = tbl.NewRow();
                    row[colDescription] = cAreaCollection[i].SoilSurfaceDescription;
                    row[colC] = cAreaCollection[i].CCoefficient;
                    row[colArea] = cAreaCollection[i].Area;
                    tbl.Rows.Add(row);
                }

                // Add total
                row = tbl.NewRow();
                // A localised label from the text manager marks the totals row. Its C column holds
                // the composite C rather than a per-entry coefficient.
                row[colDescription] = Syrofen.Support.Support.TextManager.Current["WeightedCTotalArea"];
                row[colC] = cAreaCollection.CompositeC;
                row[colArea] = cAreaCollection.TotalArea;
                row[colAdjArea] = cAreaCollection.AdjustedArea;
                tbl.Rows.Add(row);
            }
            finally
            {
                tbl.EndLoadData();
            }

            return fieldManager;
        }

        /// <summary>
        /// Builds the peak-discharge table with seven columns and one row per peak-discharge entry.
        /// It adds no totals row, so an empty list gives a table with no rows.
        /// </summary>
        private ICollectionFieldListManager GetPeakDischargeCollection(IRationalMethodCatchmentFileSectionReader outputReader, int id)
        {
            DataTable tbl;
            IResultFieldType fld = ResultDataConnection.DomainDataSet.DomainDataSetType().ResultRecordType("RationalMethodResults").FieldType("PeakDischargeCollection") as IResultFieldType;
            ICollectionFieldListManager fieldManager = this.NewEmptyCollectionFieldListManager(fld, CollectionFieldListManagerBase.NullFilterID, out tbl);

            DataColumn colFrequency = tbl.Columns["PeakDischargeCollection_Frequency"];
            DataColumn colC = tbl.Columns["PeakDischargeCollection_CCoefficient"];
            DataColumn colCa = tbl.Columns["PeakDischargeCollection_CAdjustment"];
            DataColumn colCFinal = tbl.Columns["PeakDischargeCollection_CFinal"];
            DataColumn colArea = tbl.Columns["PeakDischargeCollection_Area"];
            DataColumn colIntensity = tbl.Columns["PeakDischargeCollection_Intensity"];
            DataColumn colPeakFlow = tbl.Columns["PeakDischargeCollection_PeakFlow"];

            IList<IPeakDischarge> peakFlows = outputReader.GetPeakDischargeCollection(id);

            tbl.BeginLoadData();

            try
            {
                for (int i = 0; i < peakFlows.Count; i++)
                {
                    DataRow row = tbl.NewRow();

                    row[colFrequency] = peakFlows[i].Frequency;
                    row[colC] = peakFlows[i].C;
                    row[colCa] = peakFlows[i].CAdjustment;
                    row[colCFinal] = peakFlows[i].CFinal;
                    // Values are set by DataColumn object, so the order of these assignments need
                    // not follow the column order; here intensity is written before area.
                    row[colIntensity] = peakFlows[i].Intensity;
                    row[colArea] = peakFlows[i].Area;
                    row[colPeakFlow] = peakFlows[i].PeakFlow;

                    tbl.Rows.Add(row);
                }
            }
            finally
            {
                tbl.EndLoadData();
            }

            return fieldManager;
        }
    }
}
