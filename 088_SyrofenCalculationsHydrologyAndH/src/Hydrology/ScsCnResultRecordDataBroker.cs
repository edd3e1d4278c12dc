/*
 * Builds the runoff curve-number area table for an SCS curve-number result field from a scenario's
 * results file. GetValue finds the opened reader and checks the element. It then asks the header
 * which output section type holds that element and passes that section to GetCNAreaTable. The
 * builder recomputes the collection it reads from the file, writes one row per curve-number entry
 * plus a composite row, and returns the collection field manager that holds the table. Other field
 * names, a missing reader or an unlisted element give double.NaN.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using System.Data;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Domain.Hydrology
{
    public class ScsCnResultRecordDataBroker : HHResultRecordDataBrokerBase
    {
        public ScsCnResultRecordDataBroker(IResultDataConnection connection)
            : base(connection, "SCSCNResults")
        {
           
        }

        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            IHHResultsFileReader dataReader = GetOpenedResultsFileReaderFor(scenarioID);
            object objReturn = double.NaN;

            if (dataReader != null)
            {
                if (dataReader.HeaderSection.ContainsElement(elementID))
                {

                    // The section is chosen from the header entry for this element, not from a
                    // fixed type. A section whose reader does not implement the curve-number
                    // interface casts to null and takes the empty-collection path in the builder.
                    var type = dataReader.HeaderSection.GetSectionTypeFor(elementID);
                    var section = dataReader.GetSectionOfType(type) as IScsCnCollectionFileSectionReader;

                    switch (fieldTypeName)
                    {
                        case "RunoffCNAreaResultTable":
                            objReturn = GetCNAreaTable(elementID, section, type);
                            break;
                    }
                }
            }

            return objReturn;
        }

        private ICollectionFieldListManager GetCNAreaTable(int elementID, IScsCnCollectionFileSectionReader section, OutputSectionType sectionType)
        {
            DataTable tbl;
            // The field type is looked up under the record type name held by the base class, which
            // is "SCSCNResults" from the constructor.
            IResultFieldType fld = ResultDataConnection.DomainDataSet.DomainDataSetType().ResultRecordType(this.ResultRecordTypeName).FieldType("RunoffCNAreaResultTable") as IResultFieldType;

            ICollectionFieldListManager fieldManager = this.NewEmptyCollectionFieldListManager(fld, CollectionFieldListManagerBase.NullFilterID, out tbl);


            DataColumn colDescription = tbl.Columns["RunoffCNAreaResultTable_Description"];
            DataColumn colCN = tbl.Columns["RunoffCNAreaResultTable_CN"];
            DataColumn colArea = tbl.Columns["RunoffCNAreaResultTable_Area"];
            DataColumn colPercentConnected = tbl.Columns["RunoffCNAreaResultTable_C"];
            DataColumn colPercentUnConnected = tbl.Columns["RunoffCNAreaResultTable_UC"];
            DataColumn colAdjustedCN = tbl.Columns["RunoffCNAreaResultTable_AdjustedCN"];

            tbl.BeginLoadData();

            IScsCnCollection cnCollection = null;
            if (section != null)
            {
                cnCollection = section.GetScsCnDataCollection(elementID);
                // Compute(false) runs before any row is read, so the per-entry values and the
                // composite totals below come from a fresh computation of the collection read from
                // the file.
                cnCollection.Compute(false);
            }
            else
            {
                // Without a section, the rows and totals come from a new collection for the
                // element, and Compute is not called on it.
                cnCollection = new Calculations.HHSolver.Domain.Common.Hydrology.ScsCnCollection(elementID);
            }
        

            try
            {
                DataRow row = null;

                for (int i = 0; i < cnCollection.Count; i++)
                {
                    var cn = cnCollection[i];
                    row = tbl.NewRow();
                    row[colDescription] = cn.Description;
                    row[colCN] = cn.CN;
                    row[colArea] = cn.Area;
                    row[colPercentConnected] = cn.PercentConnected;
                    row[colPercentUnConnected] = cn.PercentUnconnected;
                    // The adjusted CN of each entry is computed by the entry itself at this point
                    // rather than read from the file.
                    row[colAdjustedCN] = cn.ComputeWeightedCN();

                    tbl.Rows.Add(row);
                }

                // Add total
                row = tbl.NewRow();
                row[colDescription] = Syrofen.Support.Support.TextManager.Current["CompositeAreaWeightedCNDescr"];
                row[colArea] = cnCollection.TotalArea;
                row[colAdjustedCN] = cnCollection.CompositeCN;
                tbl.Rows.Add(row);
            }
            finally
            {
                tbl.EndLoadData();
            }

            return fieldManager;
        }
    }
}
