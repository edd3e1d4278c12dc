/*
 * Writes a DataTable back into an Excel sheet through DAO, matching existing recordset records to
 * table rows by the link's key field. WriteDataTable opens the workbook with a driver string
 * chosen from the database type and opens the sheet named by the link's label. WriteTable first
 * walks existing records: it updates matched ones and deletes or blanks those with no live row. It
 * then appends the rows not yet written. Collection-field tables instead have every existing
 * record blanked, and the records are refilled in order, with new records added once the existing
 * ones run out.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;

using Syrofen.Domain;
using Syrofen.Domain.DaoInterop;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.ModelBuilder.Support;

namespace Syrofen.ModelBuilder
{
    public class HmDAOExternalDatabaseType : HmOleDBExternalDatabaseType
    {
        public HmDAOExternalDatabaseType(HmEnumExternalDatabaseTypes aenumid, string alabel, string aextension, string aconnectionString) :
            base(aenumid, alabel, aextension, aconnectionString)
        {
        }

        public override void WriteDataTable(IExternalTableLink tableLink, IExternalDatabaseLink aexdblink, DataTable newTable, IStatusResultTracker statusManager, Syrofen.Support.User.IProgressIndicator progress)
        {
            using (DaoDatabase db = new DaoDatabase())
            {
                string filepath = aexdblink.ExternalDataSource;

                // Only Excel120 uses the Excel 12.0 driver string; every other type ID opens with
                // Excel 8.0.
                if (aexdblink.ExternalDatabaseType.ID == HmEnumExternalDatabaseTypes.Excel120)
                {
                    db.OpenDataSource(filepath, "Excel 12.0");
                }
                else
                {
                    db.OpenDataSource(filepath, "Excel 8.0");
                }

                using (DaoRecordset rs = db.OpenTable(tableLink.Label))
                {
                    WriteTable(rs, tableLink, newTable, CanDeleteExternalRecords);
                }
            }
        }

        public override bool IsTableWritable(string tableName, IExternalDatabaseLink exdblink)
        {
            // A ProjectWise proxy reports writability itself; otherwise the file's read-only
            // attribute decides, and File.GetAttributes throws if the path does not exist.
            if (exdblink.FileProxyObject is ProjectWiseFacade.IFileProxy)
            {
                return ((ProjectWiseFacade.IFileProxy)exdblink.FileProxyObject).IsWritable;
            }
            else
            {
                return ((System.IO.File.GetAttributes(exdblink.ExternalDataSource) & System.IO.FileAttributes.ReadOnly) == 0);
            }
        }

        #region Overridden Properties

        public override bool CanDeleteExternalRecords
        {
            get
            {
                // For the listed types, unmatched records are blanked rather than deleted; any
                // other ID allows deletion.
                switch (ID)
                {
                    case HmEnumExternalDatabaseTypes.HAMReadWrite:
                    case HmEnumExternalDatabaseTypes.HAMReadOnly:
                    case HmEnumExternalDatabaseTypes.GISReadWrite:
                    case HmEnumExternalDatabaseTypes.GISReadOnly:
                    case HmEnumExternalDatabaseTypes.Excel120:
                        return false;
                    default:
                        return true;
                }
            }
        }

        #endregion

        private void WriteTable(DaoRecordset recordSet, IExternalTableLink tableLink, DataTable newTable, bool canDeleteRecords)
        {
            // Indexed like newTable.Rows, this marks which rows the first pass wrote, so the
            // append pass adds only the rest.
            bool[] rowWasWritten = new bool[newTable.Rows.Count];
            string rsKeyField = tableLink.KeyField;
            // Maps key values to row indexes in newTable; a record whose key is absent has no
            // counterpart row.
            IDictionary dataKeyToDataTableIndex = Syrofen.Shapefile.SupportLibrary.CreateKeyLookup(newTable, rsKeyField);
            string[] fieldsToWrite = GetMappedFields(tableLink, recordSet);

            // Write over any attributes that are in the GIS dataTable, but in the Recordset
            if (!recordSet.EOF)
            {
                // MoveFirst is skipped when the recordset is already at EOF, as it is when the
                // recordset is empty.
                recordSet.MoveFirst();
            }
            while (!recordSet.EOF)
            {
                if (tableLink.TableDataType == TableDataType.CollectionField)
                {
                    // Collection-field records are not matched by key: every existing record is
                    // blanked here and refilled in the second pass.
                    ClearOutFieldValues(recordSet);
                }
                else
                {
                    object rsKeyValue = recordSet.GetFieldValue(rsKeyField);
                    object dataTableIndex = dataKeyToDataTableIndex[rsKeyValue];

                    // dataTableIndex can be null because we are using a new GeometryElementWriter for each
                    // geometry layer, which means each new geometry layer will contain a new gisDataTable
                    if (dataTableIndex == null || newTable.Rows[(int)dataTableIndex].RowState == DataRowState.Deleted)
                    {
                        if (canDeleteRecords)
                        {
                            recordSet.Delete();
                        }
                        else
                        {
                            ClearOutFieldValues(recordSet);
                        }
                    }
                    else
                    {
                        // The Edit, write, Update cycle saves the record, and the row is then
                        // flagged so the append pass skips it.
                        recordSet.Edit();
                        WriteOutFieldValues(recordSet, fieldsToWrite, newTable.Rows[(int)dataTableIndex]);
                        recordSet.Update();

                        rowWasWritten[(int)dataTableIndex] = true;
                    }
                }

                recordSet.MoveNext();
            }

            // For collection-field tables the blanked records are reused from the top before new
            // ones are added, e.g. 3 existing records and 5 rows rewrite the 3 records and add 2.
            bool useExistingRows = tableLink.TableDataType == TableDataType.CollectionField;

            if (useExistingRows && !recordSet.BOF)
            {
                recordSet.MoveFirst();
            }

            for (int i = 0; i < newTable.Rows.Count; i++)
            {
                if (!rowWasWritten[i] && newTable.Rows[i].RowState != DataRowState.Deleted)
                {
                    DataRow domainRow = newTable.Rows[i];
                    if (useExistingRows)
                    {
                        if (recordSet.EOF)
                        {
                            // no more existing rows, flip flag
                            useExistingRows = false;
                            // Once the records run out, useExistingRows stays false, so every
                            // remaining row takes the AddNew path.
                            recordSet.AddNew();
                        }
                        else
                        {
                            // already at top of collection field for feature,
                            // modify existing record, dont' add a new row
                            recordSet.Edit();
                        }
                    }
                    else
                    {
                        recordSet.AddNew();
                    }

                    // The key is written as a string before the mapped fields; if the key is also
                    // mapped, it is written again from the row.
                    recordSet.SetFieldValue(rsKeyField, domainRow[rsKeyField].ToString());

                    WriteOutFieldValues(recordSet, fieldsToWrite, domainRow);

                    recordSet.Update();

                    // only move on if we are in the process of updating the collectionfield.
                    if (useExistingRows)
                    {
                        recordSet.MoveNext();
                    }
                }
            }
        }

        private void WriteOutFieldValues(DaoRecordset recordSet, string[] fieldsToWrite, DataRow domainRow)
        {
            for (int i = 0; i < fieldsToWrite.Length; i++)
            {
                try
                {
                    // A failure on any field stops the whole write with an ApplicationException
                    // naming the field; the original exception is kept only in the Debug1 trace.
                    recordSet.SetFieldValue(fieldsToWrite[i], domainRow[fieldsToWrite[i]]);
                }
                catch (Exception e)
                {
                    TraceLibrary.WriteLine(HmTraceLevel.Debug1, this, "WriteOutFieldValues", e);

                    string errorMsg = TextManager.Current["mb.DAOFieldWriteError", fieldsToWrite[i], e.Message];
                    throw new ApplicationException(errorMsg);
                }
            }
        }

        private void ClearOutFieldValues(DaoRecordset recordSet)
        {
            // Every field, the key included, is set to DBNull within one Edit/Update cycle, so the
            // record remains but is empty.
            recordSet.Edit();
            short fieldCount = recordSet.FieldCount;
            for (short j = 0; j < fieldCount; j++)
            {
                recordSet.SetFieldValue(j, DBNull.Value);
            }
            recordSet.Update();
        }

        private string[] GetMappedFields(IExternalTableLink tableLink, DaoRecordset recordSet)
        {
            int fieldCount = recordSet.FieldCount;

            string[] fieldNamesInRecordSet = new string[fieldCount];
            for (int i = 0; i < fieldCount; i++)
            {
                fieldNamesInRecordSet[i] = recordSet.Fields[(short)i].Name;
            }

            // The link maps the recordset's field names; a null mapping falls back to all
            // recordset fields, so each of their names must exist as a DataTable column or the
            // write fails with the field error.
            string[] fieldMappings = tableLink.GetMappedFields(fieldNamesInRecordSet);

            if (fieldMappings == null)
            {
                fieldMappings = fieldNamesInRecordSet;
            }

            return fieldMappings;
        }
    }
}
