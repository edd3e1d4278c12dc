using System;
using System.Data;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace Syrofen.DgnPlatform
{
	/// <summary>
	/// Class for reading the DGNDB.
	/// </summary>
	public sealed unsafe class DgnDbDataReader:
		IDataReader
	{
		#region Public Methods
		/// <summary>
		/// Initializes a new instance of the DgnDbDataReader class.
		/// </summary>
		/// <param name="nativeSqlStatement">native sql statement pointer.</param>
		/// <param name="connection">DgnDb connection object.</param>
		internal DgnDbDataReader(NativeSqlStatement* nativeSqlStatement, DgnDbConnection connection)
		{
			// Forward-only reader over one native ECSQL statement. Close is unsupported, so
			// Dispose is the only way to return the connection to Open.
			m_nativeSqlStatement = nativeSqlStatement;
			m_connection = connection;
			m_getAsManagedResult = null;

			//	Begin fetching data.
			m_connection.State = ConnectionState.Fetching;

			// The field count is read once. Every index argument must lie in [0, FieldCount).
			m_fieldCount = ECSqlAccessor.GetFieldCount(nativeSqlStatement);

			InitializeResultDelegates();
		}

		/// <summary>
		/// Gets the name of the field at specified index.
		/// </summary>
		/// <param name="i">Index of the field.</param>
		/// <returns>Name of the field.</returns>
		public string GetName(int i)
		{
			// Copies the native characters into a new managed string on every call. GetOrdinal
			// does this once per field scanned.
			return new string(ECSqlAccessor.GetFieldName(m_nativeSqlStatement, i));
		}

		/// <summary>
		/// Gets the data type name of the field at specified index.
		/// </summary>
		/// <param name="i">Index of the field.</param>
		/// <returns>Name of the data type.</returns>
		public string GetDataTypeName(int i)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Gets the data type of the field at specified index.
		/// </summary>
		/// <param name="i">Index of the field.</param>
		/// <returns>System.Type object.</returns>
		public Type GetFieldType(int i)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Return the value of the field at specified index.
		/// </summary>
		/// <param name="i">Index of the field.</param>
		/// <returns>Managed representation of the data.</returns>
		public object GetValue(int i)
		{
			// The conversion used is the one chosen from the field's native type when the reader
			// was built.
			return m_getAsManagedResult[i](m_nativeSqlStatement, i);
		}

		/// <summary>
		/// Return a collection of all of the fields and their values.
		/// </summary>
		/// <param name="values">Values.</param>
		/// <returns>Number of values set.</returns>
		public int GetValues(object[] values)
		{
			// values must have at least FieldCount slots, or an IndexOutOfRangeException is
			// thrown. All fields are written.
			for (int iField = 0; iField < m_fieldCount; ++iField)
				values[iField] = m_getAsManagedResult[iField](m_nativeSqlStatement, iField);

			return m_fieldCount;
		}

		public int GetOrdinal(string name)
		{
			for (int iField = 0; iField < m_fieldCount; ++iField)
			{
				// With duplicate names the first match wins. An unknown name returns -1, so
				// this[string] then throws IndexOutOfRangeException.
				if (string.Compare(GetName(iField), name, true) == 0)
					return iField;	//	yes case insensitive comparison.
			}

			return -1;
		}

		/// <summary>
		/// Return the value of the field as boolean.
		/// </summary>
		/// <param name="i">Index of the field.</param>
		/// <returns>Value.</returns>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool GetBoolean(int i)
		{
			return ECSqlAccessor.GetIsBoolean(m_nativeSqlStatement, i);
		}

		/// <summary>
		/// Return the value of the field as byte.
		/// </summary>
		/// <param name="i">Index of the field.</param>
		/// <returns>Value.</returns>
		public byte GetByte(int i)
		{
			throw new NotSupportedException();
		}

		public long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length)
		{
			throw new NotSupportedException();
		}

		[return: MarshalAs(UnmanagedType.U2)]
		public char GetChar(int i)
		{
			throw new NotSupportedException();
		}

		public long GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length)
		{
			throw new NotSupportedException();
		}

		public Guid GetGuid(int i)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Return the value of the field as 2-byte integer.
		//	C# - short.
		/// </summary>
		/// <param name="i">Index of the field.</param>
		/// <returns>Value.</returns>
		public short GetInt16(int i)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Return the value of the field as 4-byte integer.
		//	C# - int.
		/// </summary>
		/// <param name="i">Index of the field.</param>
		/// <returns>Value.</returns>
		public int GetInt32(int i)
		{
			return ECSqlAccessor.GetInt(m_nativeSqlStatement, i);
		}

		/// <summary>
		/// Return the value of the field as 8-byte integer.
		//	C# - long.
		/// </summary>
		/// <param name="i">Index of the field.</param>
		/// <returns>Value.</returns>
		public long GetInt64(int i)
		{
			return ECSqlAccessor.GetLong(m_nativeSqlStatement, i);
		}

		/// <summary>
		/// Gets the value of the field as floating-point number.
		/// </summary>
		/// <param name="i">Index of the field.</param>
		/// <returns>Value.</returns>
		public float GetFloat(int i)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Gets the value of the field as double-precision floating-point number.
		/// </summary>
		/// <param name="i">Index of the field.</param>
		/// <returns>Value.</returns>
		public double GetDouble(int i)
		{
			return ECSqlAccessor.GetDouble(m_nativeSqlStatement, i);
		}

		/// <summary>
		/// Return the value of the field as .Net string.
		/// </summary>
		/// <param name="i">Index of the field.</param>
		/// <returns>Value.</returns>
		public string GetString(int i)
		{
			return new string(ECSqlAccessor.GetString(m_nativeSqlStatement, i));
		}

		public decimal GetDecimal(int i)
		{
			throw new NotSupportedException();
		}

		public DateTime GetDateTime(int i)
		{
			return Convert.ToDateTime(this[i]);
		}

		public IDataReader GetData(int i)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Returns whether the field is null.
		/// </summary>
		/// <param name="i">Index of the field.</param>
		/// <returns>true if the field is null.</returns>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool IsDBNull(int i)
		{
			return ECSqlAccessor.GetIsNullable(m_nativeSqlStatement, i);
		}

		/// <summary>
		/// Reader has been closed: not supported.
		/// </summary>
		public void Close()
		{
			throw new NotSupportedException();
		}

		/// <summary>
		///  DataTable with meta data about result set.
		/// </summary>
		/// <returns>DataTable.</returns>
		public DataTable GetSchemaTable()
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Move to the next set of records.
		/// </summary>
		/// <returns>True if there is another result set available.</returns>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool NextResult()
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Move to the next record.
		/// </summary>
		/// <returns>True if there are more records.</returns>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool Read()
		{
			// Advances the native statement. All getters read from the row it now points at, so
			// values from an earlier row must be copied before calling again.
			return ECSqlAccessor.StepNext(m_nativeSqlStatement);
		}

		public ulong GetUInt64(int i)
		{
			// Extra to IDataReader, for unsigned 64-bit fields such as ECInstanceId values.
			return ECSqlAccessor.GetULong(m_nativeSqlStatement, i);
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// Depth is a measure of the nesting of sub-levels of query. Not supported.
		/// </summary>
		public int Depth
		{
			get { return 0; }
		}

		/// <summary>
		/// IsClosed Property.
		/// </summary>
		public bool IsClosed
		{
			// Always false, because Close is unsupported and Dispose does not mark the reader
			// closed.
			[return: MarshalAs(UnmanagedType.U1)]
			get { return false; }
		}

		/// <summary>
		/// Gets the RecordsAffected value. Not supported.
		/// </summary>
		public int RecordsAffected
		{
			get { throw new NotSupportedException(); }
		}

		/// <summary>
		/// Number of fields in the resultset.
		/// </summary>
		public int FieldCount
		{
			get { return m_fieldCount; }
		}

		/// <summary>
		/// Return the unboxed value of the field.
		/// </summary>
		/// <param name="index">Index of the field.</param>
		/// <returns>Value.</returns>
		public object this[string index]
		{
			get { return this[GetOrdinal(index)]; }
		}

		/// <summary>
		/// Return the unboxed value of the field.
		/// </summary>
		/// <param name="index">Index of the field.</param>
		/// <returns>Value.</returns>
		public object this[int index]
		{
			get { return m_getAsManagedResult[index](m_nativeSqlStatement, index); }
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Create delegate objects to retrieve unboxed data from DgnDb.
		/// </summary>
		private void InitializeResultDelegates()
		{
			// One delegate per field, chosen by the native property type. For example, a
			// three-field result builds three converters here and none during reads.
			m_getAsManagedResult = new GetManagedResultDelegate[m_fieldCount];
			for (int iField = 0; iField < m_fieldCount; ++iField)
			{
				PropertyDataType propertyType = ECSqlAccessor.GetFieldType(m_nativeSqlStatement, iField);
				m_getAsManagedResult[iField] = GetManagedResultDelegateFactory.GetResultDelegate(propertyType);
			}
		}

		private void ResetConnectionState()
		{
			// Resets only from Fetching, so a state changed elsewhere during the read is left
			// untouched.
			if (m_connection.State == ConnectionState.Fetching)
			{
				m_connection.State = ConnectionState.Open;
			}
		}
		#endregion

		#region IDisposable methods
		/// <summary>
		/// Only the connection state is restored here. The native statement pointer is not released
		/// by the reader.
		/// </summary>
		protected void Dispose([MarshalAs(UnmanagedType.U1)] bool bDisposing)
		{
			if (bDisposing)
			{
				this.ResetConnectionState();
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion

		#region Private Properties - Member Variables
		/// <summary>
		/// Pointer to native DgnDb ECSQL statement.
		/// </summary>
		private NativeSqlStatement* m_nativeSqlStatement;

		/// <summary>
		/// DataReader requires DatabaseConnection object.
		/// </summary>
		private DgnDbConnection m_connection;

		private int m_fieldCount;

		/// <summary>
		/// Delegates to retrieve returned values from DgnDb.
		/// </summary>
		private GetManagedResultDelegate[] m_getAsManagedResult;
		#endregion
	}
}
