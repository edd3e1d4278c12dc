using System.Data.Common;

namespace Bentley.EC.SQLAdapter
{
    /// <summary>
    /// Reads a forward-only stream of rows from a data source.
    /// </summary>
    public class DataReader
    {
        /// <summary>
        /// This wrapper does not own the reader alone; Close also hands the connection back to the
        /// adapter.
        /// </summary>
        private readonly DbDataReader _dataReader;
        private readonly SQLAdapter _adapter;

        /// <summary>
        /// Reads a forward-only stream of rows from a data source.
        /// </summary>
        /// <param name="dataReader">Initial data reader</param>
        /// <param name="adapter">Initial sqlAdapter</param>
        public DataReader(SQLAdapter adapter, DbDataReader dataReader)
        {
            // Neither argument is checked, so a null here fails only on first use.
            _dataReader = dataReader;
            _adapter = adapter;
        }


        /// <summary>
        ///  Advances the data reader to the next record.
        /// </summary>
        /// <returns> true if there are more rows; otherwise, false</returns>
        public bool Read()
        {
            return _dataReader.Read();
        }

        /// <summary>
        ///  Indicates if the reader connection is closed.
        /// </summary>
        public bool IsClosed
        {
            get { return _dataReader.IsClosed; }
        }

        /// <summary>
        /// Close dbReader and  sqlAdapter connection.
        /// </summary>
        public void Close()
        {
            // The reader is closed before the connection is released, because ADO.NET readers keep
            // their connection busy until they are closed.
            _dataReader.Close();
            // Callers must use Close rather than only dropping the wrapper, or the adapter's
            // connection is never freed.
            _adapter.FreeConnection(this);
        }

        /// <summary>
        ///  Gets the column at the specified index.
        /// </summary>
        /// <param name="index"> index of field</param>
        /// <returns> The value of the specified column in its native format given the column ordinal.</returns>
        public object this[int index]
        {
            get { return _dataReader[index]; }
        }

        /// <summary>
        ///  Gets the column with the specified name.
        /// </summary>
        /// <param name="name"> name of field</param>
        /// <returns> The value of the column in its native format.</returns>
        public object this[string name]
        {
            get { return _dataReader[name]; }
        }

        /// <summary>
        /// Gets the number of columns in the current row.
        /// </summary>
        public int FieldCount
        {
            get { return _dataReader.FieldCount; }
        }

        /// <summary>
        /// Gets the column ordinal given the name of the column.
        /// </summary>
        /// <param name="name">type: name of field</param>
        public int GetOrdinal(string name)
        {
            return _dataReader.GetOrdinal(name);
        }

        /// <summary>
        /// Gets the name of the specified column.
        /// </summary>
        /// <param name="index">index of field</param>
        public string GetName(int index)
        {
            return _dataReader.GetName(index);
        }

        /// <summary>
        /// Gets the data type information for the specified field.
        /// </summary>
        /// <param name="index">index of field</param>
        public string GetDataTypeName(int index)
        {
            return _dataReader.GetDataTypeName(index);
        }
    }
}
