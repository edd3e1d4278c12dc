using System;
using System.Collections.Generic;
using System.Text;
using Syrofen.Support.User;
using System.IO;
using System.Data.Common;
using Syrofen.SQLite;
using System.Data;
using Syrofen.Domain.DaoInterop;
using System.Globalization;
using Syrofen.Domain.DataObjects.Sqlite;
using Syrofen.Support.Support;

namespace Syrofen.SQLiteConverter.Core
{
    /// <summary>
    /// Shared helpers that copy or update rows from a DAO recordset into SQLite through one
    /// parameterized command reused for every row, so parameter order must match column order
    /// exactly.
    /// </summary>
    public static class ConverterLibrary
    {
        /// <summary>
        /// Creates a delegate type to return a value converter based on the name and DbType.
        /// </summary>
        /// <param name="name">The parameter name, which ordinarily is the field name.</param>
        /// <param name="type">The DbType.</param>
        /// <returns>A value converter which corresponds to the specified name and DbType.</returns>
        public delegate IValueConverter NewValueConverterDelegate(string name, DbType type);

        /// <summary>
        /// Copies a MS Access query to the specified SQLite table.
        /// </summary>
        /// <param name="jetDb">The original MS Access file reference.</param>
        /// <param name="fromSQL">The SQL used for the copy operation.</param>
        /// <param name="toConn">The target SQLite connection.</param>
        /// <param name="toTableName">The target table name which corresponds to the source query.</param>
        /// <param name="progressIndicator">Displays and updates the status of the conversion.</param>
        /// <param name="userNotificationMgr">Allows conversion related issues to be recorded as StandardUserNotifications.</param>
        public static void CopyDataFromQuery(DaoDatabase jetDb, string fromSQL, SQLiteConnection toConn, string toTableName, IProgressIndicator progressIndicator, IUserNotificationManager userNotificationMgr)
        {
            // The default factory ignores the field name and picks a converter from the DbType
            // alone, so Guid fields get GuidValueConverter and every other type gets
            // GenericValueConverter.
            ConverterLibrary.CopyDataFromQuery(jetDb, fromSQL, toConn, toTableName, progressIndicator, userNotificationMgr, delegate(string name, DbType type)
            {
                return ConverterLibrary.GetValueConverter(type);
            });
        }

        /// <summary>
        /// Copies a MS Access query to the specified SQLite table.
        /// </summary>
        /// <param name="jetDb">The original MS Access file reference.</param>
        /// <param name="fromSQL">The SQL used for the copy operation.</param>
        /// <param name="toConn">The target SQLite connection.</param>
        /// <param name="toTableName">The target table name which corresponds to the source query.</param>
        /// <param name="progressIndicator">Displays and updates the status of the conversion.</param>
        /// <param name="userNotificationMgr">Allows conversion related issues to be recorded as StandardUserNotifications.</param>
        /// <param name="valueConverterFactory">
        /// Implements the <see cref="ConverterLibrary.NewValueConverterDelegate"/>,
        ///  used to create new value converters during the copy operation.
        /// </param>
        public static void CopyDataFromQuery(DaoDatabase jetDb, string fromSQL, SQLiteConnection toConn, string toTableName, IProgressIndicator progressIndicator, IUserNotificationManager userNotificationMgr, NewValueConverterDelegate valueConverterFactory)
        {
            using (DaoQueryDef qdef = jetDb.CreateQueryDef(fromSQL))
            using (DaoRecordset jetRs = qdef.OpenRecordset(RecordsetType.OpenForwardOnly))
            {
                // An empty source recordset returns before any progress task is added, so empty
                // tables leave no trace in the progress display.
                if (jetRs.EOF)
                {
                    return;
                }

                // The abort check happens once per table, not per row, so an abort requested
                // mid-table only takes effect at the next table that has rows.
                if (progressIndicator.IsAborted)
                {
                    throw new ApplicationException();
                }

                progressIndicator.AddTask(TextManager.Current["hsc_info_CopyingTable", new string[] { toTableName }]);
                progressIndicator.IncrementTask();
                // Each table counts as a single step; the step is only incremented after all of
                // its rows have been copied.
                progressIndicator.BeginTask(1);

                IValueConverter[] valueConverters;
                // The insert SQL and the parameter array are both built from the same field order,
                // so parameter index N always belongs to source field N.
                using (SQLiteCommand insCmd = new SQLiteCommand(GetInsertSQLFromRecordset(jetRs,toTableName),toConn))
                {
                    insCmd.Parameters.AddRange(CreateParametersFromInsertRecordset(jetRs, valueConverterFactory, out valueConverters));
                    CopyDataToNewRows(jetRs, insCmd,toTableName,valueConverters,userNotificationMgr);
                    // Converters are disposed only on success; if the copy throws, the disposable
                    // converters are left undisposed.
                    DisposeIfNeeded(valueConverters);
                }
                
                progressIndicator.IncrementStep();
                progressIndicator.EndTask();
               
            }
        }

        /// <summary>
        /// Copies data to newly created rows within the target database. Data is not copied to any pre-existing rows.
        /// </summary>
        /// <param name="fromRs">The recordset of source data.</param>
        /// <param name="insRs">The recordset to which data is to be copied.</param>
        /// <param name="toTableName">
        /// The target table name which corresponds to the source recordset.
        /// </param>
        /// <param name="valueConverters">
        /// An array of value converters,
        /// which are fired during the copy operation.
        /// </param>
        /// <param name="userNotificationMgr">Allows conversion related issues to be recorded as <see cref="IUserNotification"/>s.</param>
        public static void CopyDataToNewRows(DaoRecordset fromRs, DbCommand insRs, string toTableName, IValueConverter[] valueConverters, IUserNotificationManager userNotificationMgr)
        {
            // Rows are inserted one at a time and each insert must affect exactly one row,
            // otherwise an ArgumentException stops the whole conversion.
            int rec;

            while (!fromRs.EOF)
            {
                // Update the parameters data
                for (short fld = 0; fld < fromRs.FieldCount; fld++)
                {
                    // The value converters are indexed like the fields, so the converter array
                    // must have at least FieldCount entries.
                    insRs.Parameters[fld].Value = valueConverters[fld].Convert(fromRs.GetFieldValue(fld));
                }

                // Execute the insert query
                rec = 0;
                try
                {
                    rec = insRs.ExecuteNonQuery();
                }
                catch (SQLiteConstraintViolationException constraintViolationException)
                {
                    // Some OpenFlows Water schemas have cascade "set default" rules that
                    // do not work properly.  We experienced this with HD_Curve and HD.
                    // HD_Curve's MasterID field was supposed to cascade to HD.DefaultMasterID but
                    // instead returned an error when updating HD.DefaultMasterID to a non-existent value:
                    // Error variables:
                    //   [Expression Being Evaluated]  'False'
                    //   [SQL Statement]               UPDATE `HD` SET `MasterID` = NULL, `DefaultMasterID` = 1546785156 WHERE `ID` = 51
                    // Error Details:
                    //   System.Data.SQLite.SQLiteException (0x800710DD)
                    //   SQL logic error or missing database constraint failed
                    // In this case, it may be more appropriate to get forward and warn the user of this issue
                    // rather than to abort the entire conversion process.

                    // Does this table have parameterized foreign keys?
                    if (insRs.Parameters.Count > 1)
                    {
                        // Each foreign key could hypothetically cause a constraint issue
                        // so they're all examined in turn
                        bool passedFKCheck = false;
                        // Each entry holds three strings in this order: the referenced table, the
                        // column in this table, and the referenced column.
                        foreach (string[] foreignKey in SqliteLibrary.GetForeignKeys(insRs.Connection as SQLiteConnection, toTableName))
                        {
                            string fk_table = foreignKey[0];
                            string fk_column = foreignKey[1];
                            string fk_sourceColumn = foreignKey[2];
                            
                            // Note: The expected form of the parameter name is @Non_Spaced_Name.
                            string parameterName = GetParameterName(fk_column);

                            // The lookup is by name, so it relies on GetParameterName producing
                            // the same spaceless name used when the parameters were created.
                            DbParameter parm = insRs.Parameters[parameterName];

                            // Does that parameter exist and contain some non-null value?
                            if (parm != null && parm.Value != DBNull.Value)
                            {
                                // Is it a foreign key of value zero?
                                if (parm.Value is int && (int)parm.Value == 0)
                                {
                                    // Yes!  Set its value to null.
                                    parm.Value = DBNull.Value;
                                }
                                else
                                {
                                    // Does it point to some nonexistent value in its primary-key table?
                                    string findForeignKeyIDSQL = string.Format(CultureInfo.InvariantCulture, "SELECT 1 FROM `{0}` WHERE `{1}`=@foreignKeyValue;", fk_table, fk_sourceColumn);
                                    // Example of the generated lookup: SELECT 1 FROM `HD` WHERE
                                    // `ID`=@foreignKeyValue; a missing row means the reference is
                                    // dangling.
                                    using (SQLiteCommand cmd = new SQLiteCommand(findForeignKeyIDSQL, insRs.Connection as SQLiteConnection))
                                    {
                                        SQLiteParameter foreignKeyParm = new SQLiteParameter("@foreignKeyValue", parm.DbType);
                                        foreignKeyParm.Value = parm.Value;
                                        cmd.Parameters.Add(foreignKeyParm);

                                        int? result = null;
                                        if (!cmd.ExecuteInt32(ref result))
                                        {
                                            // Yep!  Set its value to null
                                            parm.Value = DBNull.Value;
                                            // The flag only controls the warning; the retry below
                                            // runs whether or not any value was cleared.
                                            passedFKCheck = true;
                                        }
                                    }
                                }
                            }
                        }

                        // Try the insert query again
                        rec = insRs.ExecuteNonQuery();

                        // Issue a user notification
                        if (passedFKCheck)
                        {
                            userNotificationMgr.AddUserNotification(NotificationLevel.Warning, ReportingLevel.Developer, "hsc_info_ConstraintViolationAvoided", toTableName);
                        }
                    }
                    else
                    {
                        // A single-parameter insert cannot carry both a key and a foreign key, so
                        // the original exception is rethrown unchanged.
                        throw constraintViolationException;
                    }
                }

                // Verify that only one recordset was added
                if (1 != rec)
                {
                    throw new ArgumentException();
                }

                // Progress to the next recordset
                fromRs.MoveNext();
            }
        }

        /// <summary>
        /// Updates data existing in rows of the target database.
        /// </summary>
        /// <param name="jetDb">The original MS Access file reference.</param>
        /// <param name="fromSQL">The SQL used for the update operation.</param>
        /// <param name="keyColumnCount">The number of columns in the beginning of the query that should be treated as keys.</param>
        /// <param name="toConn">The target SQLite connection.</param>
        /// <param name="toTableName">
        /// The target table name which corresponds to the source query.
        /// </param>
        /// <param name="progressIndicator">Displays and updates the status of the conversion.</param>
        /// <param name="userNotificationMgr">Allows conversion related issues to be recorded as <see cref="IUserNotification"/>s.</param>
        public static void UpdateDataFromQuery(DaoDatabase jetDb, string fromSQL, int keyColumnCount, SQLiteConnection toConn, string toTableName, IProgressIndicator progressIndicator, IUserNotificationManager userNotificationMgr)
        {
            using (DaoQueryDef qdef = jetDb.CreateQueryDef(fromSQL))
            using (DaoRecordset jetRs = qdef.OpenRecordset(RecordsetType.OpenForwardOnly))
            {
                if (jetRs.EOF)
                {
                    return;
                }

                if (progressIndicator.IsAborted)
                {
                    throw new ApplicationException();
                }

                progressIndicator.AddTask(TextManager.Current["hsc_info_CopyingTable", new string[] { toTableName }]);
                progressIndicator.IncrementTask();
                progressIndicator.BeginTask(1);

                IValueConverter[] valueConverters;

                using (SQLiteCommand updCmd = new SQLiteCommand(GetUpdateSQLFromRecordset(jetRs, toTableName, keyColumnCount), toConn))
                {
                    updCmd.Parameters.AddRange(CreateParametersFromUpdateRecordset(jetRs, keyColumnCount, out valueConverters));
                    UpdateDataToRows(jetRs, updCmd, toTableName, keyColumnCount, valueConverters, userNotificationMgr);
                    DisposeIfNeeded(valueConverters);
                }
                
                progressIndicator.IncrementStep();
                progressIndicator.EndTask();
            }
        }

        /// <summary>
        /// Updates data existing in rows of the target database.
        /// </summary>
        /// <param name="fromRs">The recordset of source data.</param>
        /// <param name="updRs">The recordset to which data is to be updated.</param>
        /// <param name="toTableName">
        /// The target table name which corresponds to the source recordset.
        /// </param>
        /// <param name="keyColumnCount">The number of columns in the beginning of the recordset that should be treated as keys.</param>
        /// <param name="valueConverters">
        /// An array of value converters,
        /// which are fired during the copy operation.
        /// </param>
        /// <param name="userNotificationMgr">Allows conversion related issues to be recorded as <see cref="IUserNotification"/>s.</param>
        public static void UpdateDataToRows(DaoRecordset fromRs, DbCommand updRs, string toTableName, int keyColumnCount, IValueConverter[] valueConverters, IUserNotificationManager userNotificationMgr)
        {
            // Parameters are laid out with the non-key values first and the keys last, matching
            // the SET and WHERE order of GetUpdateSQLFromRecordset.
            int rec;

            while (!fromRs.EOF)
            {
                // Update the parameters data
                for (short fld = (short)keyColumnCount; fld < fromRs.FieldCount; fld++)
                {
                    // Example: with 5 fields and 2 keys, fields 2..4 go to parameters 0..2.
                    int p = fld - keyColumnCount;
                    updRs.Parameters[p].Value = valueConverters[p].Convert(fromRs.GetFieldValue(fld));
                }
                for (int fld = 0; fld < keyColumnCount; fld++)
                {
                    // Continuing the example, key fields 0..1 go to parameters 3..4.
                    int p = fromRs.FieldCount - keyColumnCount + fld;
                    updRs.Parameters[p].Value = valueConverters[p].Convert(fromRs.GetFieldValue((short)fld));
                }

                // Execute the update query
                rec = updRs.ExecuteNonQuery();
                
                // Verify that only one recordset was updated
                if (1 != rec)
                {
                    throw new ArgumentException();
                }
                
                // Progress to the next recordset
                fromRs.MoveNext();
            }
        }

        /// <summary>
        /// Gets the row count for a table in a SQLite database.
        /// </summary>
        /// <param name="conn">The SQLite file connection.</param>
        /// <param name="tableName">The target table name.</param>
        /// <returns>The number of rows in a table in the file.</returns>
        public static int GetTableRowCount(SQLiteConnection conn, string tableName)
        {
            // The table name is inserted unquoted, so names containing spaces or reserved words
            // would break this query.
            using (SQLiteCommand cmd = new SQLiteCommand(string.Format(CultureInfo.InvariantCulture, "SELECT COUNT(*) FROM {0};", tableName),conn))
            {
                int? result = null;
                // A false result means no integer was read; since COUNT(*) always returns a row,
                // this is treated as an error.
                if (!cmd.ExecuteInt32(ref result))
                {
                    throw new ArgumentException();
                }
                return result.Value;
            }
        }

        /// <summary>
        /// Converters a MS Access field type to the closest ADO.NET DbType.
        /// </summary>
        /// <param name="type">A DAO type.</param>
        /// <returns>The closest matching ADO.NET DbType.</returns>
        public static DbType GetDbType(DaoType type)
        {
            // Only the listed DAO types are mapped; any other type, such as currency or byte,
            // throws, which aborts building that table's parameters.
            switch (type)
            {
                case DaoType.dbLong:
                case DaoType.dbInteger:
                    return DbType.Int32;
                case DaoType.dbDouble:
                case DaoType.dbFloat:
                    return DbType.Double;
                case DaoType.dbText:
                case DaoType.dbMemo:
                    return DbType.String;
                case DaoType.dbBoolean:
                    return DbType.Boolean;
                case DaoType.dbBinary:
                case DaoType.dbLongBinary:
                    return DbType.Binary;
                case DaoType.dbDate:
                    return DbType.DateTime;
                case DaoType.dbGUID:
                    return DbType.Guid;
                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// Gets the appropriate instance of an <see cref="IValueConverter"/>
        /// for a given ADO.NET DbType.
        /// </summary>
        /// <param name="type">The ADO.NET DbType.</param>
        /// <returns>An appropriate instance of an <see cref="IValueConverter"/>.</returns>
        /// <remarks>
        /// The GetValueConverter method doesn't handle all GetValueConverter instances.
        /// The GUID converter is currently a specialized instance of IValueConverter.
        /// </remarks>
        public static IValueConverter GetValueConverter(DbType type)
        {
            if (type == DbType.Guid)
            {
                return new GuidValueConverter();
            }
            else
            {
                return new GenericValueConverter(type);
            }
        }

        /// <summary>
        /// Creates an set of parameters compatible for insertion into the target database.
        /// </summary>
        /// <param name="jetRs">The source recordset of data.</param>
        /// <param name="valueConverterFactory">
        /// Implements the <see cref="ConverterLibrary.NewValueConverterDelegate"/>
        ///  delegate type to create the correct value converter from the name and ADO.NET DbType.
        /// </param>
        /// <param name="valueConverters">The array of value converters, which is fired during the copy operation.</param>
        /// <returns>
        /// The array of ADO.NET DbParameters.
        /// </returns>
        public static DbParameter[] CreateParametersFromInsertRecordset(DaoRecordset jetRs, NewValueConverterDelegate valueConverterFactory, out IValueConverter[] valueConverters)
        {
            DbParameter[] parms = new DbParameter[jetRs.FieldCount];
            valueConverters = new IValueConverter[jetRs.FieldCount];

            // Parameter and converter index N match field N, which CopyDataToNewRows relies on.
            for (short fld = 0; fld < jetRs.FieldCount; fld++)
            {
                DaoField dfld = jetRs.get_Fields(fld);
                string nm = dfld.Name;
                parms[fld] = new SQLiteParameter(GetParameterName(nm), GetDbType(dfld.Type));
                // The field name is passed to the factory unchanged, with spaces kept, even though
                // the parameter name has them removed.
                valueConverters[fld] = valueConverterFactory(nm,parms[fld].DbType);
            }

            return parms;
        }

        /// <summary>
        /// Creates an set of parameters compatible for updating the target database.
        /// </summary>
        /// <param name="jetRs">The source recordset of data.</param>
        /// <param name="keyColumnCount">The number of columns in the beginning of the recordset that should be treated as keys.</param>
        /// <param name="valueConverters">The array of value converters, which is fired during the copy operation.</param>
        /// <returns>An array of ADO.NET DbParameters.</returns>
        public static DbParameter[] CreateParametersFromUpdateRecordset(DaoRecordset jetRs, int keyColumnCount, out IValueConverter[] valueConverters)
        {
            // Both arrays have FieldCount entries; the first FieldCount-keyColumnCount slots hold
            // non-key columns and the rest hold the keys.
            DbParameter[] parms = new DbParameter[jetRs.FieldCount];
            valueConverters = new IValueConverter[jetRs.FieldCount];

            // Non-key columns come first in update queries!
            for (short fld = (short)keyColumnCount; fld < jetRs.FieldCount; fld++)
            {
                DaoField dfld = jetRs.get_Fields(fld);
                int o = fld - keyColumnCount;
                parms[o] = new SQLiteParameter(GetParameterName(dfld.Name), GetDbType(dfld.Type));
                valueConverters[o] = GetValueConverter(parms[o].DbType);
            }

            // Keys must come last!
            for (short fld = 0; fld < (short)keyColumnCount; fld++)
            {
                DaoField dfld = jetRs.get_Fields(fld);
                // parms.Length equals FieldCount, so this matches the index formula used in
                // UpdateDataToRows.
                int o = parms.Length - keyColumnCount + fld;
                parms[o] = new SQLiteParameter(GetParameterName(dfld.Name), GetDbType(dfld.Type));
                valueConverters[o] = GetValueConverter(parms[o].DbType);
            }

            return parms;
        }

        /// <summary>
        /// Generates SQL to insert values into a target table based on the recordset passed in.
        /// </summary>
        /// <param name="jetRs">The source table.</param>
        /// <param name="targetTableName">The target table name.</param>
        /// <returns>SQL to insert values into the target table.</returns>
        public static string GetInsertSQLFromRecordset(DaoRecordset jetRs, string targetTableName)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("INSERT INTO `");
            sb.Append(targetTableName);
            sb.Append("` (");

            for ( short i = 0; i < jetRs.FieldCount; i++ )
            {
                DaoField fld = jetRs.get_Fields(i);
                sb.Append('`');
                sb.Append(fld.Name);
                sb.Append("`,");
            }

            // This drops the trailing comma; with zero fields it would remove the "(" instead and
            // produce invalid SQL.
            sb.Remove(sb.Length-1,1);
            sb.Append(") VALUES (");

            for (short i = 0; i < jetRs.FieldCount; i++)
            {
                DaoField fld = jetRs.get_Fields(i);
                sb.Append(GetParameterName(fld.Name));
                sb.Append(',');
            }

            sb.Remove(sb.Length - 1, 1);
            sb.Append(");");
        
            return sb.ToString();
        }

        /// <summary>
        /// Converts the field name to its appropriate parameter name.
        /// </summary>
        /// <param name="fieldName">The field name.</param>
        /// <returns>The parameter name.</returns>
        public static string GetParameterName(string fieldName)
        {
            // Only spaces are removed, so two field names differing only by spaces would map to
            // the same parameter.
            fieldName = fieldName.Replace(" ", "");
            return "@" + fieldName;
        }

        /// <summary>
        /// Generates SQL to update values from a source table based on the recordset passed in.
        /// </summary>
        /// <param name="jetRs">The source table.</param>
        /// <param name="targetTableName">The target table name.</param>
        /// <param name="keyColumnCount">
        /// The number of columns in the beginning of the source table,
        /// which is the source of the unique keys in the update operation.
        /// </param>
        /// <returns>SQL to update values from a source table.</returns>
        public static string GetUpdateSQLFromRecordset(DaoRecordset jetRs, string targetTableName, int keyColumnCount)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("UPDATE `");
            sb.Append(targetTableName);
            sb.Append("` SET ");

            // Note: Non-key columns come first in update queries!
            for (short i = (short)keyColumnCount; i < jetRs.FieldCount; i++)
            {
                DaoField fld = jetRs.get_Fields(i);
                sb.Append('`');
                sb.Append(fld.Name);
                sb.Append("` = ");
                sb.Append(GetParameterName(fld.Name));
                sb.Append(',');
            }

            // The trailing comma is dropped; if every field is a key, this instead removes the
            // space before WHERE.
            sb.Remove(sb.Length - 1, 1);
            // The opening backtick for the first key column is written here; each loop pass ends
            // with " AND `" to open the next column.
            sb.Append(" WHERE `");

            // Note: Keys must come last in update queries!
            for (short i = 0; i < (short)keyColumnCount; i++)
            {
                string col = jetRs.get_Fields(i).Name;
                sb.Append(col);
                sb.Append("` = ");
                sb.Append(GetParameterName(col));
                sb.Append(" AND `");
            }

            if (keyColumnCount > 0)
            {
                // Strips the final " AND `" (6 characters). Example: "WHERE `ID` = @ID AND `"
                // becomes "WHERE `ID` = @ID".
                sb.Remove(sb.Length - 6, 6);
            }

            // With zero keys the statement ends in "WHERE `", which is invalid, so callers must
            // pass at least one key.
            return sb.ToString();
        }

        /// <summary>
        /// Copies the source file specified in the conversion settings to a writable location,
        /// typically a temporary file.
        /// </summary>
        /// <param name="settings">The conversion settings to be applied to the copy operation.</param>
        public static void CopySourceFileToWritableLocation(FileConversionSettings settings)
        {
            // The copy goes to a new temporary file, and SourceFileName is repointed at it, so
            // later steps never open the original file.
            string tempFile = Path.GetTempFileName();
            string name = Path.GetFileName(settings.OriginalFileName);
            settings.ProgressIndicator.AddTask(TextManager.Current["hsc_info_CopyingSourceFile", new string[] { name }]);
            settings.ProgressIndicator.IncrementTask();
            settings.ProgressIndicator.BeginTask(1);
            // Overwrite is needed because GetTempFileName has already created an empty file at
            // that path.
            File.Copy(settings.SourceFileName, tempFile, true);
            // Clears any read-only attribute inherited from the source so the copy can be opened
            // for writing.
            Syrofen.Support.Library.FileLibrary.SetReadWriteSafely(tempFile);
            settings.SourceFileName = tempFile;
            settings.ProgressIndicator.IncrementStep();
            settings.ProgressIndicator.EndTask();
        }

        /// <summary>
        /// Only converters that implement IDisposable are disposed; null arrays are ignored, but a
        /// null element simply fails the type check and is skipped.
        /// </summary>
        private static void DisposeIfNeeded(IValueConverter[] convs)
        {
            if (convs == null)
            {
                return;
            }

            for (int i = 0; i < convs.Length; i++)
            {
                if (convs[i] is IDisposable)
                {
                    (convs[i] as IDisposable).Dispose();
                }
            }
        }
    }
}
