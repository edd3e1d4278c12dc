/*
 * Checks what EndSchemaEdit does to the SQLite tables when fields and alternative types are added,
 * removed or renamed. NewModel makes a file, begins a schema edit, adds a "Storm" data set type
 * and makes it active. It returns with the schema edit still open, so each test adds its first
 * schema items and then ends the edit itself. Later edits are separate
 * BeginSchemaEdit/EndSchemaEdit pairs. The system data of an alternative type named X is expected
 * in a table named "X_SystemData", which the tests check through SqliteLibrary.
 */
using System;
using System.IO;
using System.Linq;
using Syrofen.Domain.DataObjects.Sqlite;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.Domain.DataObjects.Tests
{
    /// <summary>
    /// Schema edits of a SQLite model: what EndSchemaEdit writes into the model's tables.
    /// </summary>
    [Collection("ModelDatabase")]
    public class SchemaUpdateTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own file path; Dispose deletes the file.
        /// </summary>
        private readonly string fileName = Path.Combine(Path.GetTempPath(), "schema131-" + Guid.NewGuid().ToString("N") + ".sqlite");

        public void Dispose()
        {
            if (File.Exists(fileName))
                File.Delete(fileName);
        }

        /// <summary>
        /// Precondition for callers: the schema edit is still open on return, and the caller must
        /// call EndSchemaEdit.
        /// </summary>
        private SqliteGenericDataConnection NewModel(out int typeID)
        {
            SqliteGenericDataConnection connection = new SqliteGenericDataConnection();
            connection.NewDataSource(fileName);
            connection.BeginSchemaEdit();
            typeID = connection.DomainDataSetTypeDataBroker.Add("Storm", 0);
            connection.ActiveDataSetTypeID = typeID;
            return connection;
        }

        // A field the user added to every modeling element and later removes again.
        [Fact]
        public void RemovedModelingElementFieldEndsTheSchemaEdit()
        {
            int typeID;
            SqliteGenericDataConnection connection = NewModel(out typeID);
            // ModelingElementType.All picks the broker and is also passed to Add, so the field
            // applies to every modeling element kind.
            int reviewer = connection.ModelingElementFieldTypeDataBroker(ModelingElementType.All).Add("Reviewer", FieldDataType.Text, ModelingElementType.All, 0);
            connection.EndSchemaEdit();

            connection.BeginSchemaEdit();
            // The field is deleted in a second schema edit, after the first edit has already
            // written it.
            connection.ModelingElementFieldTypeDataBroker(ModelingElementType.All).Delete(reviewer);
            connection.EndSchemaEdit();

            // Exists looks the field up by name, element type and 0, the same values used to add
            // it.
            Assert.False(connection.ModelingElementFieldTypeDataBroker(ModelingElementType.All).Exists("Reviewer", ModelingElementType.All, 0));
            connection.Close();
        }

        // A system field added to one scenario type goes into that type's table only.
        [Fact]
        public void SystemFieldAddedToOneAlternativeTypeStaysInItsTable()
        {
            int typeID;
            SqliteGenericDataConnection connection = NewModel(out typeID);
            int operational = connection.AlternativeTypeDataBroker.Add("Operational", typeID);
            int physical = connection.AlternativeTypeDataBroker.Add("Physical", typeID);
            // Each alternative type gets one Text field in the first schema edit: Note on
            // Operational, Remark on Physical.
            connection.SystemRecordFieldTypeDataBroker.Add("Note", operational, FieldDataType.Text);
            connection.SystemRecordFieldTypeDataBroker.Add("Remark", physical, FieldDataType.Text);
            connection.EndSchemaEdit();

            connection.BeginSchemaEdit();
            // In a second edit, a Real field is added to Physical only.
            connection.SystemRecordFieldTypeDataBroker.Add("Roughness", physical, FieldDataType.Real);
            connection.EndSchemaEdit();

            // Column names are read straight from the table; Roughness must be in Physical's table
            // and not in Operational's.
            Assert.Contains("Roughness", SqliteLibrary.GetTableFieldNames(connection.Connection, "Physical_SystemData", false));
            Assert.DoesNotContain("Roughness", SqliteLibrary.GetTableFieldNames(connection.Connection, "Operational_SystemData", false));
            connection.Close();
        }

        // Renaming a scenario type keeps the values of its system fields.
        [Fact]
        public void RenamedAlternativeTypeKeepsItsSystemData()
        {
            int typeID;
            SqliteGenericDataConnection connection = NewModel(out typeID);
            int operational = connection.AlternativeTypeDataBroker.Add("Operational", typeID);
            // Plain gets no system fields, so the rename below also covers a type with no system
            // data.
            int plain = connection.AlternativeTypeDataBroker.Add("Plain", typeID);
            int note = connection.SystemRecordFieldTypeDataBroker.Add("Note", operational, FieldDataType.Text);
            connection.EndSchemaEdit();
            int dataSetID = connection.DomainDataSetDataBroker.Add(typeID, "Model");
            int baseID = connection.AlternativeManagerDataBroker(operational).Add("Base", dataSetID, operational);
            // The value is written on a base alternative after the schema edit has ended, so there
            // is data to carry across the rename.
            connection.SystemAlternativeRecordDataBroker(operational).SetValue(baseID, note, "checked");

            connection.BeginSchemaEdit();
            // Both types are renamed within one schema edit; the tables are renamed when it ends.
            connection.AlternativeTypeDataBroker.SetName(operational, "Operating");
            connection.AlternativeTypeDataBroker.SetName(plain, "Simple");
            connection.EndSchemaEdit();

            Assert.True(SqliteLibrary.TableExists(connection.Connection, "Operating_SystemData"));
            // The table under the old name must be gone.
            Assert.False(SqliteLibrary.TableExists(connection.Connection, "Operational_SystemData"));
            // The record broker is still found by the old type ID, and the value written before
            // the rename reads back unchanged.
            Assert.Equal("checked", connection.SystemAlternativeRecordDataBroker(operational).GetValue(baseID, note));
            connection.Close();
        }
    }
}
