using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Windows.Forms;


namespace Syrofen.Shapefile
{
    /// <summary>
    /// Wraps one CodeBase Data4 table per instance; all instances share one static Code4 engine,
    /// counted by s_InstanceCount and released when the last open file is closed.
    /// </summary>
    public class DBFExternalDataSource : IDisposable
    {
        #region -- Constructors --

        /// <summary>
        /// Creates a data source that opens files shared and read-only.
        /// </summary>
        public DBFExternalDataSource() : this(false, true)
        {
        }

        /// <summary>
        /// Creates a data source with the given file access mode.
        /// </summary>
        /// <param name="openExclusively">True to open files for exclusive access.</param>
        /// <param name="openReadOnly">True to open files read-only.</param>
        public DBFExternalDataSource(bool openExclusively, bool openReadOnly)
        {
            m_OpenExclusively = openExclusively;
            m_OpenReadOnly = openReadOnly;
        }

        /// <summary>
        /// Closes down the external data file.
        /// </summary>
        public void Dispose()
        {
            Close();
        }
        #endregion

        #region -- Overrideable Interface --
		
		/// <summary>
        /// Open/Create a file in the specified file path.
        /// </summary>
        /// <param name="fileName"></param>
        /// <remarks>If a file is already open in the same instance object, it will be closed first before
        /// opening the new one.</remarks>
        /// <returns>True if file is successfully opened.</returns>
        protected virtual bool Open(string fileName)
        {
			// Make sure we don't already have a file open 
			if (this.DataFile != null)
			{
				// Reopening the same path (compared case-insensitively) keeps the current handle
				// and does not bump the instance count again.
				if (String.Compare(this.DataFile.fileName(), fileName, true, CultureInfo.InvariantCulture) == 0)
					return true;    // Successfully opened an existing file

				// Close the file we have open and go ahead with request
				this.Close();
			}

			// Clear field data field name maps between 'instances' of renderers
            ResetFieldMap();

			m_DataFile = NewData4(this.CodeBase, fileName);
 
            bool openOk = (m_DataFile.isValid() != 0);
			// A failed open leaves m_DataFile null, so IsOpen stays false and the shared count is
			// not raised.
			if (openOk == false)
				m_DataFile = null;
			else
				s_InstanceCount++;

			return openOk;
        }

        /// <summary>
        /// Creates a new dBASE with field map given by the list provided.
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="fields"></param>
        /// <param name="overwrite"></param>
        /// <returns></returns>
        protected virtual bool Create(string fileName, CodeBase.Field4info fields, bool overwrite)
        {
			// Make sure we don't already have a file locked in
			if (this.DataFile != null)
				this.DataFile.close();

            ResetFieldMap();

			// Create uses the parameterless Data4 and passes the shared engine by ref, so the
			// static s_CodeBase field must be initialised first; the CodeBase property getter does
			// that while the access mode is being set.
			m_DataFile = NewData4();
			m_DataFile.create(ref s_CodeBase, fileName, ref fields);
 
            bool createOk = (m_DataFile.isValid() != 0);

			if (createOk == false)
				m_DataFile = null;
			else
				s_InstanceCount++;

			return createOk;
        }

        /// <summary>
        /// Derived classes should override to do work after opening or creating a new data file.
        /// </summary>
        /// <returns></returns>
        protected virtual bool Initialize()
        {
			return true;
        }
        #endregion

        #region -- Protected methods --

		/// <summary>
		/// Returns count of records that are currently not deleted.
		/// </summary>
		/// <returns></returns>
		protected int GetCountOfNonDeletedRecords()
		{
			int count = 0;
			for (bool more = this.MoveReset(); more; more = this.MoveNext())
				count++;

			return count;
		}

        /// <summary>
        /// Locates field in the current layer using support derived implementations.
        /// </summary>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        protected CodeBase.Field4 FindField(string fieldName)
        {
            return FindField(fieldName, this.FieldNameMap);
        }

        /// <summary>
        /// Returns field value in required data type.
        /// </summary>
        /// <param name="field"></param>
        /// <returns></returns>
        protected object GetCode4FieldValue(CodeBase.Field4 field)
        {
            object fieldValue = null;

            try
            {
                int fieldTypeCB = field.type();
                switch (fieldTypeCB)
                {
                    case 'D':   // Date
                        string dateStr = field.str();
                        // Blank dates are stored as spaces, so only a non-empty trimmed string is
                        // parsed; blank ones fall through to DateTime.MinValue.
                        if ((dateStr.Length > 0) && !String.IsNullOrEmpty(dateStr.Trim()))
                            fieldValue = System.DateTime.ParseExact(dateStr, "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture);
                        break;
                    case 'B':   // double; same as in FoxPro
                    case 'F':   // float
                        fieldValue = field.getDouble();
                        break;
                    case 'I':   // integer
                        fieldValue = field.getInt();
                        break;
                    case 'N':
                        // 'N' fields with zero decimals come back as int and others as double,
                        // matching the column types from GetColumnType.
                        if (IsIntegerField(field))
                            fieldValue = field.getInt();
                        else
                            fieldValue = field.getDouble();
                        break;
                    case 'L':   // Boolean
                        fieldValue = field.isTrue() != 0;
                        break;
                    case 'Y':   // currency
                        // Invariant culture gives two decimal digits, so currency is read as text
                        // with two decimals and parsed back as a double.
                        int numDigits = CultureInfo.InvariantCulture.NumberFormat.CurrencyDecimalDigits;
                        fieldValue = System.Double.Parse(field.currency((short)numDigits), CultureInfo.InvariantCulture);
                        break;
                    default:    // Character, M - memo(blob?), G - general, P - PICTURE
                        string val = field.str();
                        fieldValue = val.Trim();
                        break;
                }
            }
            catch (Exception ex)
            {
                Syrofen.Support.Library.TraceLibrary.WriteLine(
                    Syrofen.Support.Library.HmTraceLevel.Release, this, "GetCode4FieldValue", ex);
                fieldValue = null;
            }

            // A failed read and an empty date both end up as the type's default value, so callers
            // never get null here.
            if (fieldValue == null)
                fieldValue = GetDefaultValueForFieldType(field);

            return fieldValue;
        }

        /// <summary>
        /// Returns the code4 Data4 (DBF Table) interface.
        /// </summary>
        protected CodeBase.Data4 DataFile
        {
            get { return m_DataFile; }
        }

        /// <summary>
        /// Returns the 1-based index based on the record that is currently shown. 
        /// </summary>
        protected int CurrentRecordIndex
        {
            get { return m_CurrentRecordIndex; }
        }
        #endregion

        #region -- Public Interface --

        /// <summary>
        /// Opens DBF file and makes available the data loaded to the caller.
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns>True if file is successfully opened</returns>
        public bool OpenDataFile(string fileName)
        {
            bool success = false;
			
			if (Open(fileName))
                success = Initialize();
            
			if (!success)
                Close();
            else
                m_BaseFileName = Path.GetFileNameWithoutExtension(fileName);

            return success;
        }

        /// <summary>
		/// Creates a new dBASE file and makes it available for read/write access.
		/// </summary>
		/// <param name="fileName">File name of file to create; with explicit .dbf extension.</param>
        /// <param name="fieldsToCreate"></param>
        /// <param name="overwrite">If false, will fail if an existing DBF file by that name exists. (This is probably a sane idea.)</param>
        /// <remarks>If a file is already open in this particular instance of the object it will be closed before the new one is created.</remarks>
        /// <returns></returns>
        public virtual bool CreateDataFile(string fileName, DBFFieldInfo[] fieldsToCreate, bool overwrite)
        {
			bool createSuccessful = false;

			// Close any current instance of a .dbf file.
			this.Close();
			
			if (VerifyFieldSchema(fieldsToCreate))
			{
				// Code base's global 
				this.CodeBase.safety = (short)(overwrite ? 0 : 1);

				//Define the fields in the new file 'by-hand'
				CodeBase.Field4info fields = new CodeBase.Field4info(ref s_CodeBase);
				if (ConvertDBFFieldInfo_To_Field4Info(fieldsToCreate, fields))
				{
					if (this.Create(fileName, fields, overwrite))
					{
						m_BaseFileName = Path.GetFileNameWithoutExtension(fileName);
						createSuccessful = true;
					}
				}
			}

			return createSuccessful;
        }

        /// <summary>
        /// Closes down the external data file.
        /// </summary>
        public virtual void Close()
        {
            ResetFieldMap();
			if (m_DataFile != null)
			{
				m_DataFile.close();
				m_DataFile = null;
				// Decremented only when this instance actually held a file, matching the increment
				// made on a successful open or create.
				s_InstanceCount--;
			}

			// The shared engine is undone only when no instance holds an open file; the count is
			// clamped to zero so extra Close calls cannot drive it negative.
			if (s_InstanceCount <= 0)
			{
				if (s_CodeBase != null)
				{
					s_CodeBase.initUndo();
					s_CodeBase = null;
				}
				s_InstanceCount = 0;
			}
        }

        /// <summary>
        /// This method tests if a given files exists and is of the data type supported by 
        /// the external data source.
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns>Retruns true if the file is available.</returns>
        public virtual bool TestFile(string fileName)
        {
			if (fileName.Length == 0) return false;

			bool ok = this.Open(fileName);
			this.Close();
			return ok;
        }

        /// <summary>
        /// Moves the current position to the first non-deleted record.
        /// </summary>
        /// <returns></returns>
        public bool MoveReset()
        {
			bool haveRecords = (this.DataFile.top() == 0);
			if (haveRecords)
			{
				this.m_CurrentRecordIndex = 1;
				// The driver's top() does not skip records marked deleted, so the first live
				// record is found by stepping on.
				if (this.DataFile.deleted() != 0)
					haveRecords = MoveNext(); // Skip the first record if it was deleted.
			}
			return haveRecords;
        }

        /// <summary>
        /// Moves the current record to the next non-deleted record.
        /// </summary>
        /// <returns></returns>
        public bool MoveNext()
        {
			bool haveRecords = (this.DataFile.skip() == 0);
			if (haveRecords)
			{
				// Counts every record passed, deleted ones included, so the index is a raw
				// position rather than a count of live records.
				this.m_CurrentRecordIndex++;
				if (this.DataFile.deleted() != 0)
					haveRecords = MoveNext(); // Hopefully not infinite; skip over any deleted records
			}
			return haveRecords;
        }

		/// <summary>
		/// Moves to a specific non-deleted record based on the passed in index.
		/// </summary>
		/// <param name="index">Index of non-deleted records.</param>
		/// <returns>True if movement is valid</returns>
		public bool MoveTo(int index)
		{
			bool found = MoveReset();
			// MoveReset lands on the first live record, so index 0 stays there and index n takes n
			// more steps.
			for(int current = 0; found != false && current < index; current++)
			{
				found = MoveNext();
			}

			return found;
		}

        /// <summary>
        /// Deletes the record that the current record is pointing to.
        /// NOTE: The implementation should adjust the current position because 
        /// by the time this method is called, if the current record was deleted, 
        /// the state may have been changed internally by the driver.
        /// </summary>
        /// <returns></returns>
		public virtual bool DeleteCurrentRecord()
		{
			// The record is only marked deleted; it stays in the file until Pack is called.
			this.DataFile.deleteRec();

			// Adjust for deleted record; will be incremented when call to MoveNext happens in some implementations
			this.m_CurrentRecordIndex--;
			
			return true;
        }

        /// <summary>
        /// Add to the current record buffer. 
        /// </summary>
        /// <remarks>Currently, there's no way to specify where to insert a new record, 
        /// so it's appended to the end of the table.</remarks>
        /// <returns></returns>
        public virtual bool AddRecordBegin()
        {
			int result = this.DataFile.appendStart();
			// The buffer is blanked only when appendStart succeeds, so a new record starts empty.
			if (result == 0)
				this.DataFile.blank();

			return (result == 0);
        }

		/// <summary>
		/// Writes out newly added row, and sets position to new record.
		/// </summary>
		/// <returns></returns>
		public virtual bool AddRecordEnd()
		{
			bool ok = (this.DataFile.append() == 0);
			if (ok)
				m_CurrentRecordIndex++;
			return ok;
        }

        /// <summary>
        /// Pack the table to reflect the description deleted rows in it.
        /// </summary>
        public bool Pack()
        {
            return (DataFile.pack() == 0);
        }

        /// <summary>
        /// Provides the foundation to the external data source by copying all of its entries in to a DataTable
        /// that is returned back to the caller. 
        /// </summary>
        /// <param name="tableName">Name to use for the dataTable</param>
        /// <returns>DataTabled populated with the data in the dBASE file.</returns>
        public virtual DataTable GetDataTable(string tableName)
        {
			DataTable dataTable = SupportLibrary.NewDataTable(tableName);
 
			string[] fieldNames;
			IDictionary fieldNameMap;
			GetFieldNames(out fieldNames, out fieldNameMap);

			int numFields = fieldNames.Length;
			ArrayList codeBaseFields = new ArrayList(numFields);

			for (int i = 0; i < fieldNames.Length; i++)
			{
				CodeBase.Field4 field = (CodeBase.Field4)fieldNameMap[fieldNames[i]];
				int fieldTypeCB = field.type();
				// Type 'B' fields are left out of both the columns and the values, keeping column
				// order aligned with codeBaseFields.
				if (SupportedFieldType(fieldTypeCB))
				{
					// Memo text is read through a Field4memo wrapper and is never trimmed or
					// converted.
					if (fieldTypeCB == 'M')    // Memo
						codeBaseFields.Add(new CodeBase.Field4memo(field));
					else
						codeBaseFields.Add(field);

					int maxLength;
					System.Type fieldType = GetColumnType(field, out maxLength);
					DataColumn column = this.NewDataColumn(fieldNames[i], fieldType);
					if (fieldType == typeof(string) && maxLength > 0)
						column.MaxLength = maxLength;
					dataTable.Columns.Add(column);
				}
			}

			numFields = codeBaseFields.Count;
			int recordCount = this.DataFile.recCount();
			object[] fieldValues = new object[numFields];

			// Deleted records are counted in recCount, so this capacity can exceed the rows
			// loaded; the minimum of 1 covers an empty file.
			dataTable.MinimumCapacity = Math.Max(recordCount, 1);
			dataTable.BeginLoadData();

			for(int recIndex = this.DataFile.top(); recIndex == 0; recIndex = DataFile.skip())
			{
				if (DataFile.deleted() == 0)
				{
					for(int i = 0 ; i < numFields; i++)
					{
						if (codeBaseFields[i] is CodeBase.Field4memo)
							fieldValues[i] = ((CodeBase.Field4memo)codeBaseFields[i]).str();
						else
						{
							CodeBase.Field4 field = (CodeBase.Field4)codeBaseFields[i];
							fieldValues[i] = GetCode4FieldValue(field);
						}
					}

					// Passing false keeps loaded rows in the Added state until AcceptChanges below
					// marks them Unchanged.
					DataRow domainRow = dataTable.LoadDataRow(fieldValues, false);
				}
			}
			
			dataTable.AcceptChanges();
			dataTable.EndLoadData();
			return dataTable;
        }

        /// <summary>
        /// Reads and returns data of the field named accordingly.
        /// </summary>
        /// <param name="fieldName"></param>
        /// <returns>null if no error is encountered; the respective field value otherwise.</returns>
        public object GetFieldValue(string fieldName)
        {
            CodeBase.Field4 field = FindField(fieldName);
            if (field != null)
                return GetCode4FieldValue(field);

            return null;
        }

        /// <summary>
        /// Reads and returns data of the field with the specified index
        /// </summary>
        /// <param name="fieldIndex">Field index as a 1-based index.</param>
        /// <returns></returns>
        public object GetFieldValue(int fieldIndex)
        {
            CodeBase.Field4 field = new CodeBase.Field4(this.DataFile, (short)fieldIndex);
            if (field != null)
                return GetCode4FieldValue(field);

            return null;
        }

        /// <summary>
        /// Uses the newTable passed in and updates the dBASE file with it.
        /// This includes appending new rows and deleting rows that aren't 
        /// represented in the table passed as a param here.  
        /// </summary>
        /// <param name="keyFieldName">Name of the field to use to match rows; typically the ID column header.</param>
        /// <param name="fieldsToWrite">If null, then all fields in the newTable are written serially to the dBASE file.</param>
        /// <param name="newTable"></param>
        
        /// <returns></returns>
        public bool WriteDataTable(string keyFieldName, string[] fieldsToWrite, DataTable newTable)
        {
			CodeBase.Field4 keyField = FindField(keyFieldName);
			// Indexed like newTable.Rows, so the row indices stored in the key map apply directly.
			bool[] processedRow = new bool[newTable.Rows.Count];

			// Simply create a map <key, dataRow index> to look up quickly
			// when deleting or adding data
			if (keyField == null)		// nothing to do since there's no key field to work with.
				return false;

			IDictionary keyDataRowMap = SupportLibrary.CreateKeyLookup(newTable, keyFieldName);

			for(bool more = this.MoveReset(); more; more = this.MoveNext())
			{
				// Keeps the Windows message loop running during a long synchronisation; any event
				// handler may re-enter this object.
				Application.DoEvents();
				if (this.DataFile.deleted() == 0)
				{
					object fieldVal = GetCode4FieldValue(keyField);
					// The key is looked up as the boxed value read from the file, so the map's
					// keys must be of the same .NET type (for example int for a numeric key
					// without decimals) to match.
					object tempRowIndex = keyDataRowMap[fieldVal];
					// File records whose key is absent from the table are deleted (not packed).
					if (tempRowIndex == null)
						DeleteCurrentRecord();
					else
					{
						WriteOutFieldValues(fieldsToWrite, newTable.Rows[(int)tempRowIndex]);
						processedRow[(int)tempRowIndex] = true;
					}
				}
			}

			// Add rows that are left over
			for (int i = 0; i < newTable.Rows.Count; i++)
			{
				// Rows not matched to a file record are appended; rows marked Deleted in the table
				// are skipped.
				if (processedRow[i] == false && newTable.Rows[i].RowState != DataRowState.Deleted)
				{
					DataRow domainRow = newTable.Rows[i];
					if (this.AddRecordBegin())
					{
						// The key is written as text before the other fields, so the new record
						// can be matched on the next synchronisation.
						keyField.assign(domainRow[keyFieldName].ToString());

						WriteOutFieldValues(fieldsToWrite, domainRow);

						this.AddRecordEnd();
					}
					else
						return false;
				}
			}

			return true;
        }

        /// <summary>
        /// Writes values of fields based on index.
        /// </summary>
        /// <param name="newValue"></param>
        /// <param name="fieldName"></param>
        /// <returns></returns> 
        public bool WriteFieldData(object newValue, string fieldName)
        {
            CodeBase.Field4 field = FindField(fieldName);
            return (field != null) && WriteOutFieldData(newValue, field);
        }

        /// <summary>
        /// Writes values of fields based on index.
        /// </summary>
        /// <param name="newValue"></param>
        /// <param name="fieldIndex">Field index as a 1-based index.</param>
        /// <returns></returns>
        public bool WriteFieldData(object newValue, int fieldIndex)
        {
            CodeBase.Field4 field = new CodeBase.Field4(this.DataFile, (short)fieldIndex);
            return (field != null) && WriteOutFieldData(newValue, field);
        }

        /// <summary>
        /// Grabs the list of fields for the current dBASE file.
        /// </summary>
        /// <returns>Array of the fields in the current dBASE file. Null if no file is present.</returns>
        public string[] GetFieldNames()
        {
			string[] fieldNames;
			IDictionary fieldNameMap;
			GetFieldNames(out fieldNames, out fieldNameMap);
			return fieldNames;
        }

        /// <summary>
        /// This method checks the field list of the current dBASE file to see if the field exists.
        /// Test is case-insensitive.
        /// </summary>
        /// <param name="fieldName"></param>
        /// <returns>True if field exists.</returns>
        public bool CheckIfFieldExists(string fieldName)
        {
            string[] fields = GetFieldNames();
			int foundIndex = -1;
            for (int i = 0; i < fields.Length; i++)
            {
                if (String.Compare(fields[i], fieldName, true, CultureInfo.InvariantCulture) == 0)
                {
                    foundIndex = i;
                    break;
                }
            }
            return (foundIndex >= 0);
        }

		/// <summary>
		/// Returns the .net field type for the field with the fieldname specified. Null is returned if not found.
		/// </summary>
		/// <param name="fieldName"></param>
		/// <returns></returns>
		public System.Type GetFieldType(string fieldName)
		{
			CodeBase.Field4 @field = FindField(fieldName);
			if (field != null)
				return GetColumnType(field);

			return null;
		}

        /// <summary>
        /// Returns the .net field type for the field with the specified index.
        /// </summary>
        /// <param name="fieldIndex">Field index as a 1-based index.</param>
        /// <returns></returns>
        public System.Type GetFieldType(int fieldIndex)
        {
            CodeBase.Field4 field = new CodeBase.Field4(this.DataFile, (short)fieldIndex);
            if (field != null)
                return GetColumnType(field);

            return null;
        }

		/// <summary>
		/// Adds a single new field to the end of the field list.
		/// </summary>
		/// <param name="fieldToAdd"></param>
		/// <returns></returns>
		public bool AddField(DBFFieldInfo fieldToAdd)
		{
			return AddFields(new DBFFieldInfo[]{fieldToAdd});
		}

		/// <summary>
		/// Adds new fields OF DBASE to the end of the field list. Information held by 
		/// the old fields are copied to the new fields.
		/// </summary>
		/// <param name="fieldsToAdd"></param>
		/// <returns></returns>
		public bool AddFields(DBFFieldInfo[] fieldsToAdd)
		{
			this.ResetFieldMap();

			// Starts from the current file's schema so the new fields are appended after the
			// existing ones.
			CodeBase.Field4info schema = new CodeBase.Field4info(this.DataFile);

			return ConvertDBFFieldInfo_To_Field4Info(fieldsToAdd, schema) && CreateAndCopyFile(schema);
		}

		/// <summary>
		/// Returns current openness of the file.
		/// </summary>
		public bool IsOpen
		{
			get { return (this.DataFile != null); }
		}

		/// <summary>
		/// Returns the total number of records in the data file.
		/// </summary>
		public virtual int RecordCount
		{
			get { return this.DataFile.recCount(); }
		}

        /// <summary>
        /// Returns the name of the file minus the file extension.
        /// </summary>
        public string Name
        {
            get { return m_BaseFileName; }
        }

		/// <summary>
		/// Returns the name of the file for which this object is responsible.
		/// </summary>
		public virtual string FileName
		{
			get { return this.DataFile.fileName(); }
		}

		/// <summary>
		/// Returns current position represented as 0-based index of non-deleted records.
		/// </summary>
		public int CurrentPosition
		{
			get { return CurrentRecordIndex - 1; }
		}
        #endregion -- Public Interface --

        #region -- Private Methods --

        /// <summary>
		/// Initializes code4 variables (a.k.a. CodeBase)
		/// </summary>
        private void InitializeCodeBaseObject()
        {
			if (s_CodeBase == null)
			{
				s_CodeBase = new CodeBase.Code4(1);
				// The engine is set so a file may be opened more than once, and errOff keeps
				// failures as return codes rather than driver messages.
				s_CodeBase.singleOpen = 0;
				s_CodeBase.errOff = 1;
			}
        }

		/// <summary>
		/// When a new file is created or opened; the field map should rebuilt upon
		/// use because field names and types may be different.
		/// </summary>
        private void ResetFieldMap()
        {
			m_FieldNameMap = null;
        }

        /// <summary>
        /// Verifies that the schema for the DBASE file being created or updated is valid.
        /// Currently, only checks for text fields being too long.
        /// </summary>
        /// <param name="fieldsToCreate">Field info list describing fields</param>
        /// <returns>Returns false if fields are not valid.</returns>
        private bool VerifyFieldSchema(DBFFieldInfo[] fieldsToCreate)
        {
            // An empty field list is rejected because a table needs at least one field.
            if (fieldsToCreate.Length == 0)
                return false;

            for (int i = 0; i < fieldsToCreate.Length; i++)
            {
                // Only string fields are length-checked, against 254.
                if ((fieldsToCreate[i].FieldType == DBFFieldType.Text) && 
                    (fieldsToCreate[i].FieldLength > DBFFieldInfo.MaxTextFieldLength))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Creates a new Data4 object initialized with application's codebase.
        /// </summary>
        /// <param name="code4"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        private CodeBase.Data4 NewData4(CodeBase.Code4 code4, string name)
        {
            SetCodeBaseObjectState();
            CodeBase.Data4 dbf = new CodeBase.Data4(code4, name);
			return dbf;
        }

        /// <summary>
        /// Creates a new Data4 object initialized with application's codebase.
        /// </summary>
        /// <returns></returns>
        private CodeBase.Data4 NewData4()
        {
            SetCodeBaseObjectState();
            CodeBase.Data4 dbf = new CodeBase.Data4();
            return dbf;
        }

        /// <summary>
        /// Sets file open state in CodeBase object
        /// </summary>
        private void SetCodeBaseObjectState()
        {
            // These flags are global to the shared engine and are set before each Data4 is made,
            // so the last caller's mode wins.
            this.CodeBase.accessMode = (short)(this.m_OpenExclusively ? 1 : 0);
            this.CodeBase.readOnly = (short)(this.m_OpenReadOnly ? 1 : 0);
        }

        /// <summary>
		/// Private implementation to access the internal field name map which caches
		/// field names and lookups during reads and writes.
		/// </summary>
		private IDictionary FieldNameMap
		{
			get
			{
				// Map is created on demand
				if (m_FieldNameMap == null)
				{
					string[] fineNames; // use map underneath directly to create the field map
					GetFieldNames(out fineNames, out m_FieldNameMap);
				}

				return m_FieldNameMap;
			}
		}

		/// <summary>
		/// Private implementation that checks to see if the CodeBase is initialized already;
		/// then returns it for use.
		/// </summary>
		private CodeBase.Code4 CodeBase
		{
			get
			{
				if (s_CodeBase == null)
					InitializeCodeBaseObject();

				return s_CodeBase;
			}
		}

		#region -- Private Implementation --
		
		/// <summary>
		/// Creates a new file with the given schema and copies the current records into it.
		/// </summary>
		/// <param name="schema"></param>
		private bool CreateAndCopyFile(CodeBase.Field4info schema)
		{
			this.ResetFieldMap();

			CodeBase.Data4 tempOutFile = this.NewData4();
			string currentFileName = this.DataFile.fileName();

			// A read-only file cannot be replaced, so the rebuild is refused before any temporary
			// file is made.
			if ((File.GetAttributes(currentFileName) & System.IO.FileAttributes.ReadOnly) != 0)
				return false;   // This is probably a sane idea.

			string tempFileName = GenerateTempFileName(currentFileName);

			int hr = tempOutFile.create(ref s_CodeBase, tempFileName, ref schema);
			bool success = (hr == 0);
			
			// Copy over the records to the new file
			if (success)
				CopyRecords(this.DataFile, tempOutFile);

			// Close up shop and kick in new file
			tempOutFile.close();

			if (success)
			{
				m_DataFile.close();
				try
				{
					// If the old file cannot be deleted, it is reopened and the temporary copy is
					// left on disk.
					File.Delete(currentFileName);
				}
				catch (Exception)
				{
					// Reset the basic data file and apologize
					m_DataFile = this.NewData4(this.CodeBase, currentFileName);
					return false;
				}

				// The rebuilt file takes the original name, so any cached Field4 objects from
				// before are stale and the field map was reset above.
				File.Move(tempFileName, currentFileName);

				// Refresh open file again		
				m_DataFile = this.NewData4(this.CodeBase, currentFileName);
			}

			return (success && m_DataFile.isValid() != 0);
		}

		/// <summary>
		/// Copies records from the source to the dest.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="dest"></param>
		private void CopyRecords(CodeBase.Data4 source, CodeBase.Data4 dest)
		{
			// Create source and destination fields for passing to each Data4
			CodeBase.Field4[] srcFields = new CodeBase.Field4[source.numFields()];
			// Sized from the source: only the original fields are copied by position, and the
			// added fields are left blank.
			CodeBase.Field4[] dstFields = new CodeBase.Field4[source.numFields()];
			for (int i = 0; i < srcFields.Length; i++)
			{
				srcFields[i] = new CodeBase.Field4(source, (short)(i + 1));
				dstFields[i] = new CodeBase.Field4(dest, (short)(i + 1));
			}

			// Start copying
			for (int srcRec = source.top(); srcRec == 0; srcRec = source.skip())
			{
				// Records marked deleted are copied marked deleted, so positions stay the same.
				dest.appendStart();
 
				for (int i = 0; i < srcFields.Length; i++)
					dstFields[i].assign(srcFields[i].str());
 				dest.append();
				if (source.deleted() != 0)
					dest.deleteRec();
			}
		}

		/// <summary>
		/// Writes out the values of the given fields from the data row into the current record.
		/// </summary>
		/// <param name="fieldsToWrite"></param>
		/// <param name="domainRow"></param>
		private void WriteOutFieldValues(string[] fieldsToWrite, DataRow domainRow)
		{
			string[] fieldNames;
			IDictionary fieldNameMap;
			GetFieldNames(out fieldNames, out fieldNameMap);

			if (fieldsToWrite == null)
				fieldsToWrite = fieldNames;

			for (int fieldIndex = 0; fieldIndex < fieldsToWrite.Length; fieldIndex++)
			{
				CodeBase.Field4 fieldObj = FindField(fieldsToWrite[fieldIndex], fieldNameMap);
				if (fieldObj != null)
				{
					WriteOutFieldData(domainRow[fieldsToWrite[fieldIndex]], fieldObj);
				}
			}
		}

		/// <summary>
		/// Writes out a single field value to a field with the given type; does the data marshalling necessary.
		/// </summary>
		/// <param name="newValue"></param>
		/// <param name="field"></param>
		private bool WriteOutFieldData(object newValue, CodeBase.Field4 field)
		{
			char dataType = field.type();

			switch (dataType)
			{
				case 'N':
					if (IsIntegerField(field))
						field.assignInt((int)newValue); 
					else
						field.assignDouble((double)newValue);
					break;
				case 'I':
					field.assignInt((int)newValue);
					break;
				case 'B':
				case 'F':
					field.assignDouble((double)newValue);
					break;
				case 'L':
					string boolStr = ((bool)newValue) ? "T" : "F";
					field.assign(boolStr);
					break;
				case 'D':
					System.DateTime date = (System.DateTime)newValue;
					// Dates are stored as yyyyMMdd text, the same format GetCode4FieldValue
					// parses.
					field.assign(date.ToString("yyyyMMdd", CultureInfo.InvariantCulture));
					break;
				case 'Y':
					field.assign(newValue is IFormattable ? ((IFormattable)newValue).ToString(null, CultureInfo.InvariantCulture) : newValue.ToString());
					break;
				default:
					// A null value throws here; DBNull writes its empty string.
					field.assign(newValue.ToString());
					break;
			}

			return true;
		}

        /// <summary>
        /// Returns a set of default values based on field values.
        /// </summary>
        /// <param name="field"></param>
        /// <returns></returns>
        private object GetDefaultValueForFieldType(CodeBase.Field4 field)
        {
            switch (field.type())
            {
                case 'D':
                    return System.DateTime.MinValue;
                case 'B':     
                case 'F':    
                    return (double)0.0;
                case 'I':   
                    return (int)0;
                case 'N':
                    if (IsIntegerField(field))
                        return (int)0;
                    else
                        return (double)0.0;
                case 'L':   
                    return false;
                case 'Y':
                    return (double)0.0;
                default:    
                    return string.Empty;
            }
        }

        /// <summary>
        /// Generates a non-existant file name based on the one passed in.
        /// </summary>
        /// <param name="templateFilename"></param>
        /// <returns></returns>
        private string GenerateTempFileName(string templateFilename)
        {
			int index = 0;
			do
			{
				// Appends a counter to the full name: "roads.dbf" becomes "roads.dbf1", then
				// "roads.dbf2" if that exists.
				++index;
			} while (System.IO.File.Exists(templateFilename + index));

			return templateFilename + index;
        }

		/// <summary>
		/// Returns true is field is of the dBASE N (Numeric) type and has no decimal digits.
		/// </summary>
		/// <param name="field"></param>
		/// <returns></returns>
        private bool IsIntegerField(CodeBase.Field4 field)
        {
            // A numeric field counts as integer only when it has no decimal places; for example
            // N(11,0) maps to int and N(19,11) to double.
            return (field.type() == 'N') && (field.decimals() == 0);
        }

        /// <summary>
        /// Extracts field information using the backend code base. Used internally for common responses.
        /// </summary>
        /// <param name="fieldNames"></param>
        /// <param name="fieldNameMap"></param>
        protected void GetFieldNames(out string[] fieldNames, out IDictionary fieldNameMap)
        {
            int numFields = this.DataFile.numFields();
            ArrayList fieldNamesLst = new ArrayList(numFields);
            fieldNameMap = new Hashtable(numFields);

            for (int i = 1; i <= numFields; i++)
            {
                CodeBase.Field4 field = new CodeBase.Field4(this.DataFile, (short)i);
                if (field.isValid() != 0)
                {
                    string name = field.name().ToUpper();
                    string dupName = name;
					int count = 0;
                    // Duplicate names get a counter suffix: a third "NAME" field becomes "NAME2",
                    // after "NAME" and "NAME1" are taken.
                    while (fieldNameMap.Contains(dupName))
                    {
                        dupName = name + ++count;
                    }
                    fieldNameMap.Add(dupName, field);
                    fieldNamesLst.Add(dupName);
                }
            }

            fieldNames = (string[])fieldNamesLst.ToArray(typeof(string));
        }

        /// <summary>
        /// Converts DBF field schema to CodeBase's schema.
        /// </summary>
        /// <param name="sourceFields"></param>
        /// <param name="destFieldInfo"></param>
        private bool ConvertDBFFieldInfo_To_Field4Info(DBFFieldInfo[] sourceFields, CodeBase.Field4info destFieldInfo)
        {
            for (int i = 0; i < sourceFields.Length; i++)
            {
                DBFFieldInfo fi = sourceFields[i];
				int returnValue = destFieldInfo.add(fi.FieldName, fi.GetCodeBaseFieldType(), fi.FieldLength, fi.NumberOfDecimalPlaces, 0);
				if (returnValue != 0)
					return false;
            }

			return true;
        }
        #endregion

		#endregion 

        #region -- Protected Interface --

        /// <summary>
        /// Finds the field in the specified field name map.
        /// </summary>
        /// <param name="fieldName"></param>
        /// <param name="fieldNameMap"></param>
        /// <returns></returns>
        protected virtual CodeBase.Field4 FindField(string fieldName, IDictionary fieldNameMap)
        {
            string upperCaseFieldName = fieldName.ToUpper(CultureInfo.InvariantCulture);
            CodeBase.Field4 fieldObj = null;

            // The map keys are upper-cased names with numeric suffixes for duplicates, so an exact
            // lookup is tried first and an upper-cased one second; a second field named "ID" is
            // only reachable as "ID1".
            object val = fieldNameMap[fieldName];
            if (val == null)
                val = fieldNameMap[upperCaseFieldName];

            if (val != null)
            {
                fieldObj = (CodeBase.Field4)val;
                if (fieldObj.isValid() == 0)
                    fieldObj = null;
            }
            return fieldObj;
        }

        /// <summary>
        /// Returns a DataTable Column for the field with the given name.  
        /// Allows ESRI-field column derived classes to be implemented.
        /// </summary>
        /// <param name="fieldName"></param>
        /// <param name="fieldTypeNET"></param>
        /// <returns></returns>
        protected virtual DataColumn NewDataColumn(string fieldName, System.Type fieldTypeNET)
        {
            return new DataColumn(fieldName, fieldTypeNET);
        }

        /// <summary>
        /// Returns the data type to use for setting up the DataTable.
        /// </summary>
        /// <param name="field"></param>
        /// <returns></returns>
        protected System.Type GetColumnType(CodeBase.Field4 field)
        {
			int maxLength;
			return GetColumnType(field, out maxLength);
        }

		/// <summary>
		/// Returns the data type to use for setting up the DataTable.
		/// </summary>
		/// <param name="field"></param>
		/// <param name="maxLength"></param>
		/// <returns></returns>
		protected System.Type GetColumnType(CodeBase.Field4 field, out int maxLength)
		{
			maxLength = -1;
			System.Type type;
			char fieldTypeCB = field.type();
			switch (fieldTypeCB)
			{
				case 'F':	// floats
				case 'B':
					type = typeof(double);
					break;
				case 'N':
					if (IsIntegerField(field))
						type = typeof(int);
					else
						type = typeof(double);
					break;
				case 'I':
					type = typeof(int);
					break;
				case 'L':
					type = typeof(bool);
					break;
				case 'Y':	// Currency
					type = typeof(double);
					break;
				case 'D':
					type = typeof(DateTime);
					break;
				case 'C':
					type = typeof(string);
					// Only 'C' fields carry a length limit to the column; other text types are
					// unbounded.
					maxLength = (int)field.len();
					break;
				default:
					type = typeof(string);
					break;
			}
			return type;
		}

        /// <summary>
        /// Checks to see if the field type is one supported by this class.
        /// </summary>
        /// <param name="fieldType"></param>
        /// <returns></returns>
        protected bool SupportedFieldType(int fieldType)
        {
            // Only 'B' is rejected; GetDataTable uses this to drop those fields.
            return (fieldType != 'B');
        }
        #endregion -- Protected Interface --

        #region -- Private members --

        // CodeBase objects
        protected const int TRUE = 1;
        protected const int FALSE = 0;

        private static CodeBase.Code4 s_CodeBase;
		private static int s_InstanceCount;
        private CodeBase.Data4 m_DataFile;
        private int m_CurrentRecordIndex;
        private bool m_OpenExclusively;
        private bool m_OpenReadOnly;
        private string m_BaseFileName;
        private IDictionary m_FieldNameMap;
        #endregion -- Private members --
    }
}
