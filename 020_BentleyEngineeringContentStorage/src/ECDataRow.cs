using System;
using System.Data;
using System.Data.SqlTypes;
using System.Collections;
using System.IO;

using Bentley.Collections;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.EngineeringContent.SelectionCriteria;
using Bentley.EngineeringContent.Geometry;



namespace Bentley.EngineeringContent.Storage.ObjectToRelationalStorage
{
    /// <summary>
    /// Concrete implementation of IECDataRow
    /// </summary>
    public class ECDataRow : IECDataRow, System.ICloneable, IECDump, IExtendable
    {
        /// <summary>
        /// The row definition is shared, not copied, so changing its column list after construction
        /// shifts the meaning of every index into m_columnValues.
        /// </summary>
        private IECDataRowDefinition   m_rowDefinition;
        /// <summary>
        /// One cell per column, in the same order as RowDefinition.Columns; a null cell means both
        /// "set to NULL" and "never set".
        /// </summary>
        private ArrayList              m_columnValues;
        /// <summary>
        /// Starts null and is only created when ExtendedDataValueSetter is first used, which is why
        /// that getter takes it by ref.
        /// </summary>
        private OptimizedDictionary<object>    m_extendedData;

        public IECDataRowDefinition RowDefinition { get { return m_rowDefinition; } }

        /// <summary>
        /// Writes a complete textual dump of an IRelationalDataRow
        /// </summary>
        /// <param name="writer">A TextWriter with which to write the dump</param>
        /// <param name="preStr">A prefix string to prepend to all output messages (e.g. for proper indentation ...)</param>
		public void Dump (TextWriter writer, string preStr)
		{
            // Cells that can dump themselves are written as a nested block; all others are written
            // inline through ToString.
            Type dumpInterface = typeof(IECDump);

            writer.WriteLine (preStr + "IECDataRow.RowDefinition :");
            RowDefinition.Dump (writer, preStr + "  ");
            writer.WriteLine (preStr + "IECDataRow Contained data:");
            // The loop runs over the definition's columns, so a cell list shorter than the column
            // list would throw here.
            for (int i = 0; i < RowDefinition.Columns.Count; i++)
            {
                IECColumnDefinition colDef = (IECColumnDefinition) RowDefinition.Columns[i];
                if (dumpInterface.IsInstanceOfType (m_columnValues[i]))
                {
                    writer.WriteLine (preStr + "  Column = <" + colDef.TableName + "." + colDef.ColumnName + ">, Value is:");
                    ((IECDump)m_columnValues[i]).Dump (writer, preStr + "    ");
                }
                else
                {
                    string value = "NULL";
                    // Null cells print as the text NULL, so an unset column and a column
                    // explicitly set to NULL read the same.
                    if (null != m_columnValues[i])
                    {
                        value = m_columnValues[i].ToString ();
                    }
                    writer.WriteLine (preStr + "  Column = <" + colDef.TableName + "." + colDef.ColumnName + ">, Value is <" + value + ">");
                }
            }
		}

        // Create a blank ECDataRow from specified IECDataRowDefinition

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dataRowDefinition">An IECDataRowDefinition object</param>
        public ECDataRow (IECDataRowDefinition dataRowDefinition)
        {
            // The constructor pre-fills one null per column so that every index valid for the
            // definition is valid in m_columnValues from the start.
            m_rowDefinition = dataRowDefinition;
            int colCount = m_rowDefinition.Columns.Count;
            m_columnValues = new ArrayList(colCount);
            for (int i = 0; i < colCount; i++)
                m_columnValues.Add (null);
        }

        //
        // set IECDataRow interface
        //

        /// <summary>
        /// Test whether the column has already been set to NULL, or has not been explicitly set
        /// </summary>
        /// <param name="columnName">The name of the column to test</param>
        /// <returns>true if already-set to NULL</returns>
        public bool IsNull (string columnName)
        {
            // Every name-based accessor resolves the name through the definition, which also
            // accepts the "Table.Column" form and caches misses as -1.
            int index = RowDefinition.GetColumnIndexByName (columnName);

            // A name that is not found becomes an ApplicationException, while the index overloads
            // throw ArgumentOutOfRangeException for an index outside the row.
            if (-1 == index)
            {
                throw (new ApplicationException(string.Format (StringResourceManager.GetString ("InvalidColumnNameForDataRow"), columnName)));
            }

            return (IsNull (index));
        }

        /// <summary>
        /// Test whether the column has already been set to NULL, or has not been explicitly set
        /// </summary>
        /// <param name="columnIndex">The (i.e. 0-based) index of the column to test</param>
        /// <returns>True if already-set to NULL</returns>
        public bool IsNull (int columnIndex)
        {
            bool isNull = false;

            if ((0 > columnIndex) || (columnIndex >= RowDefinition.Columns.Count))
            {
                throw (new ArgumentOutOfRangeException ("columnIndex"));
            }

            // This will also return TRUE for a yet-unset column
            if (null == m_columnValues[columnIndex])
            {
                isNull = true;
            }

            return (isNull);
        }

        /// <summary>
        /// Set the specified IECDataRow instance column to NULL
        /// </summary>
        /// <param name="columnName">The name of a valid column for this table</param>
        /// <exception cref="ApplicationException">If "{0}" is not a valid column name for the specified IECDataRow instance</exception>
        public void SetToNull (string columnName)
        {
            int index = RowDefinition.GetColumnIndexByName (columnName);

            if (-1 == index)
            {
                throw (new ApplicationException(string.Format (StringResourceManager.GetString ("InvalidColumnNameForDataRow"), columnName)));
            }

            SetToNull (index);
        }

        /// <summary>
        /// Set the specified IECDataRow column (referenced by 0-based index) to NULL
        /// </summary>
        /// <param name="columnIndex">A valid 0-based column index</param>
        public void SetToNull (int columnIndex)
        {
            if ((0 > columnIndex) || (columnIndex >= RowDefinition.Columns.Count))
            {
                throw (new ArgumentOutOfRangeException ("columnIndex"));
            }

            // Storing null is how NULL is represented, so IsNull and the typed getters treat this
            // cell exactly like an unset one.
            SetOrAppend (columnIndex, null);
        }

        /// <summary>
        /// Get the integer value in the specified column
        /// </summary>
        /// <param name="columnName">A valid column name for this table</param>
        /// <returns>Integer value for the specified column</returns>
        /// <exception cref="ApplicationException">If a column having the specified name is not defined by a row of this table</exception>
        public int GetInteger (string columnName)
        {
            int index = RowDefinition.GetColumnIndexByName (columnName);

            if (-1 == index)
            {
                throw (new ApplicationException (string.Format (StringResourceManager.GetString ("InvalidColumnNameForDataRow"), columnName)));
            }

            return (GetInteger (index));
        }

        /// <summary>
        /// Get the integer value in the specified column, referenced by 0-based index
        /// </summary>
        /// <param name="columnIndex">A valid 0-based column index value for this row</param>
        /// <returns>Integer value for the specified column</returns>
        /// <exception cref="ApplicationException">If the specified column does not have native integer type compatibility, or holds a NULL value</exception>
        public int GetInteger (int columnIndex)
        {
            if ((0 > columnIndex) || (columnIndex >= RowDefinition.Columns.Count))
            {
                throw (new ArgumentOutOfRangeException ("columnIndex"));
            }

            IECColumnDefinition colDefn  = (IECColumnDefinition) RowDefinition.Columns[columnIndex];

            // Only Integer columns are accepted, even though SetInteger also writes Double
            // columns, so an int written to a Double column must be read back with GetDouble.
            if (ECRelationalDataTypes.RELDATATYPE_Integer != colDefn.DataType)
            {
                throw (new ApplicationException (string.Format (StringResourceManager.GetString ("ColumnDatatypeMismatch"), colDefn.ColumnName, ECRelationalDataTypes.RELDATATYPE_Integer)));
            }

            if (null == m_columnValues[columnIndex])
            {
                throw (new ApplicationException (string.Format (StringResourceManager.GetString ("ColumnHasNullValue"), colDefn.ColumnName)));
            }

            // This unboxing cast needs the cell to hold a boxed int; a value of any other type
            // placed through Set would throw InvalidCastException here.
            return ((int) m_columnValues[columnIndex]);
        }

        /// <summary>
        /// Sets the native integer value for a specified column in this row
        /// </summary>
        /// <param name="columnName">A valid existing column name for this row</param>
        /// <param name="newValue">The new value to set for this column</param>
        /// <exception cref="ApplicationException">If the specified column does not have native integer type compatibility</exception>
        public void SetInteger (string columnName, int newValue)
        {
            int index = RowDefinition.GetColumnIndexByName (columnName);

            if (-1 == index)
            {
                throw (new ApplicationException (string.Format (StringResourceManager.GetString ("InvalidColumnNameForDataRow"), columnName)));
            }
		
		    SetInteger (index, newValue);
        }

        /// <summary>
        /// Sets the native integer value for the column at the specified (i.e. 0-based) column index in this row
        /// </summary>
		/// <remarks>
		///		For double columns, the value is stored as a double.  </remarks>
        /// <param name="columnIndex">A valid 0-based column index for this row</param>
        /// <param name="newValue">The new value to set for this column</param>
        /// <exception cref="ApplicationException">If the specified column does not have native integer type compatibility</exception>
        public void SetInteger (int columnIndex, int newValue)
        {
            if ((0 > columnIndex) || (columnIndex >= RowDefinition.Columns.Count))
            {
                throw (new ArgumentOutOfRangeException ("columnIndex"));
            }

            IECColumnDefinition colDefn = (IECColumnDefinition) RowDefinition.Columns[columnIndex];

            // restrict data input to native types compatible with this datatype

            if (ECRelationalDataTypes.RELDATATYPE_Integer == colDefn.DataType)
            {
                SetOrAppend (columnIndex, newValue);
            }
            else if (ECRelationalDataTypes.RELDATATYPE_Double == colDefn.DataType)
            {
                // The int is widened to double before boxing so that GetDouble's unboxing cast
                // succeeds; a boxed int would fail it.
                SetOrAppend (columnIndex, (double) newValue);
            }
            else
            {
                throw (new ApplicationException (string.Format (StringResourceManager.GetString ("ColumnDatatypeMismatch"), colDefn.ColumnName, ECRelationalDataTypes.RELDATATYPE_Integer)));
            }

        }

        /// <summary>
        /// Get the double value in the specified column
        /// </summary>
        /// <param name="columnName">A valid column name for this row</param>
        /// <returns>Double value for the specified column</returns>
        /// <exception cref="ApplicationException">If "{0}" is not a valid column name for this row</exception>
        public double GetDouble (string columnName)
        {
            int index = RowDefinition.GetColumnIndexByName (columnName);

            if (-1 == index)
            {
                throw (new ApplicationException (string.Format (StringResourceManager.GetString ("InvalidColumnNameForDataRow"), columnName)));
            }

            return (GetDouble (index));
        }

        /// <summary>
        /// Get the double value in the specified column, referenced by 0-based index
        /// </summary>
        /// <param name="columnIndex">A valid 0-based column index value for this row</param>
        /// <returns>Double value for the specified column</returns>
        /// <exception cref="ApplicationException">If the specified column does not have native double type compatibility, or holds a NULL value</exception>
        public double GetDouble (int columnIndex)
        {
            if ((0 > columnIndex) || (columnIndex >= RowDefinition.Columns.Count))
            {
                throw (new ArgumentOutOfRangeException ("columnIndex"));
            }

            IECColumnDefinition colDefn = (IECColumnDefinition) RowDefinition.Columns[columnIndex];

            // Length and area geometric properties are held as plain doubles, so they share this
            // getter with Double columns.
            if ((ECRelationalDataTypes.RELDATATYPE_Double != colDefn.DataType) &&
                (ECRelationalDataTypes.RELDATATYPE_LengthGeometricProperty != colDefn.DataType) &&
                (ECRelationalDataTypes.RELDATATYPE_AreaGeometricProperty != colDefn.DataType))
            {
                throw (new ApplicationException (string.Format (StringResourceManager.GetString ("ColumnDatatypeMismatch"), colDefn.ColumnName, ECRelationalDataTypes.RELDATATYPE_Double)));
            }

            if (null == m_columnValues[columnIndex])
            {
                throw (new ApplicationException (string.Format (StringResourceManager.GetString ("ColumnHasNullValue"), colDefn.ColumnName)));
            }

            // Unboxing needs a boxed double, which SetDouble and SetInteger always store; a
            // different boxed type put in through Set would fail here.
            return ((double) (double) m_columnValues[columnIndex]);
        }

        /// <summary>
        /// Sets the native double precision value for a specified column in this row
        /// </summary>
        /// <param name="columnName">The name of a valid column for this row</param>
        /// <param name="newValue">The new value to set for this column</param>
        /// <exception cref="ApplicationException">If "{0} is not a valid column name for this row</exception>
        public void SetDouble (string columnName, double newValue)
        {
            int index = RowDefinition.GetColumnIndexByName (columnName);

            if (-1 == index)
            {
                throw (new ApplicationException (string.Format (StringResourceManager.GetString ("InvalidColumnNameForDataRow"), columnName)));
            }
		
		    SetDouble (index, newValue);
        }

        /// <summary>
        /// Sets the native double precision value for the column at the specified (i.e. 0-based) column index in this row
        /// </summary>
        /// <param name="columnIndex">A valid 0-based column index for this row</param>
        /// <param name="newValue">The new value to set for this column</param>
        /// <exception cref="ApplicationException">If the specified column does not have native double type compatibility</exception>
        public void SetDouble (int columnIndex, double newValue)
        {
            if ((0 > columnIndex) || (columnIndex >= RowDefinition.Columns.Count))
            {
                throw (new ArgumentOutOfRangeException ("columnIndex"));
            }

            IECColumnDefinition colDefn = (IECColumnDefinition) RowDefinition.Columns[columnIndex];

            // restrict data input to native types compatible with this datatype

            if ((ECRelationalDataTypes.RELDATATYPE_AreaGeometricProperty == colDefn.DataType) ||
                (ECRelationalDataTypes.RELDATATYPE_LengthGeometricProperty == colDefn.DataType) ||
                (ECRelationalDataTypes.RELDATATYPE_Double == colDefn.DataType))
            {
                SetOrAppend (columnIndex, newValue);
            }
            else
            {
                throw (new ApplicationException (string.Format (StringResourceManager.GetString ("ColumnDatatypeMismatch"), colDefn.ColumnName, ECRelationalDataTypes.RELDATATYPE_Double)));
            }

        }

       /// <summary>
        /// Get the string value in the specified column
        /// </summary>
        /// <param name="columnName">A valid column name for this row</param>
        /// <returns>String value for the specified column</returns>
        /// <exception cref="ApplicationException">If "{0}" is not a valid column name for this row</exception>
        public string GetString (string columnName)
        {
            int index = RowDefinition.GetColumnIndexByName (columnName);

            if (-1 == index)
            {
                throw (new ApplicationException (string.Format (StringResourceManager.GetString ("InvalidColumnNameForDataRow"), columnName)));
            }

            return (GetString (index));
        }

        /// <summary>
        /// Get the string value in the specified column, referenced by 0-based index
        /// </summary>
		/// <remarks>
        ///	The value of any column type is returned as its string representation.
        /// </remarks>
        /// <param name="columnIndex">A valid 0-based column index value for this row</param>
        /// <returns>String value for the specified column</returns>
        /// <exception cref="ApplicationException">If the specified column holds a NULL value</exception>
        public string GetString (int columnIndex)
        {
            if ((0 > columnIndex) || (columnIndex >= RowDefinition.Columns.Count))
            {
                throw (new ArgumentOutOfRangeException ("columnIndex"));
            }

            IECColumnDefinition colDefn = (IECColumnDefinition) RowDefinition.Columns[columnIndex];

            if (null == m_columnValues[columnIndex])
            {
                throw (new ApplicationException (string.Format (StringResourceManager.GetString ("ColumnHasNullValue"), colDefn.ColumnName)));
            }

            return (m_columnValues[columnIndex].ToString());
        }

        /// <summary>
        /// Sets the native string value for a specified column in this row
        /// </summary>
        /// <param name="columnName">The name of a valid column for this row</param>
        /// <param name="newValue">The new value to set for this column</param>
        /// <exception cref="ApplicationException">If "{0}" is not a valid column name for this row</exception>
        public void SetString (string columnName, string newValue)
        {
            int index = RowDefinition.GetColumnIndexByName (columnName);

            if (-1 == index)
            {
                throw (new ApplicationException (string.Format (StringResourceManager.GetString ("InvalidColumnNameForDataRow"), columnName)));
            }
		
		    SetString (index, newValue);
        }

        /// <summary>
        /// Sets the native string value for the column at the specified (i.e. 0-based) column index in this row
        /// </summary>
        /// <param name="columnIndex">A valid 0-based column index for this row</param>
        /// <param name="newValue">The new value to set for this column</param>
        /// <exception cref="ApplicationException">If the specified column does not have native string type compatibility
        /// (but RELDATATYPE_TopoGeometry is also a valid option here)</exception>
        public void SetString (int columnIndex, string newValue)
        {
            if ((0 > columnIndex) || (columnIndex >= RowDefinition.Columns.Count))
            {
                throw (new ArgumentOutOfRangeException ("columnIndex"));
            }

            IECColumnDefinition colDefn = (IECColumnDefinition) RowDefinition.Columns[columnIndex];

            // restrict data input to native types compatible with this datatype
            if ((ECRelationalDataTypes.RELDATATYPE_String == colDefn.DataType) ||
                (ECRelationalDataTypes.RELDATATYPE_LargeString == colDefn.DataType) ||
                (ECRelationalDataTypes.RELDATATYPE_TopoGeometry == colDefn.DataType) ||
                (ECRelationalDataTypes.RELDATATYPE_NumberList == colDefn.DataType))
            {
                // A null newValue is stored as-is and makes the column read as NULL.
                SetOrAppend (columnIndex, newValue);
            }
            else
            {
                throw (new ApplicationException (string.Format (StringResourceManager.GetString ("ColumnDatatypeMismatch"), colDefn.ColumnName, ECRelationalDataTypes.RELDATATYPE_String)));
            }

        }

        /// <summary>
        /// Get the date/time value in the specified column
        /// </summary>
        /// <param name="columnName">A valid column name for this row</param>
        /// <returns>DateTime value for the specified column</returns>
        /// <exception cref="ApplicationException">If "{0}" is not a valid column name for this row</exception>
        public DateTime GetDate (string columnName)
        {
            int index = RowDefinition.GetColumnIndexByName (columnName);

            if (-1 == index)
            {
                throw (new ApplicationException (string.Format (StringResourceManager.GetString ("InvalidColumnNameForDataRow"), columnName)));
            }

            return (GetDate (index));
        }

        /// <summary>
        /// Get the date/time value in the specified column, referenced by 0-based index
        /// </summary>
        /// <param name="columnIndex">A valid 0-based column index value for this row</param>
        /// <returns>DateTime value for the specified column</returns>
        /// <exception cref="ApplicationException">If the specified column does not have native DateTime type compatibility, or holds a NULL value</exception>
        public DateTime GetDate (int columnIndex)
        {
            if ((0 > columnIndex) || (columnIndex >= RowDefinition.Columns.Count))
            {
                throw (new ArgumentOutOfRangeException ("columnIndex"));
            }

            IECColumnDefinition colDefn = (IECColumnDefinition) RowDefinition.Columns[columnIndex];

            if (ECRelationalDataTypes.RELDATATYPE_Date != colDefn.DataType)
            {
                throw (new ApplicationException (string.Format (StringResourceManager.GetString ("ColumnDatatypeMismatch"), colDefn.ColumnName, ECRelationalDataTypes.RELDATATYPE_Date)));
            }

            if (null == m_columnValues[columnIndex])
            {
                throw (new ApplicationException (string.Format (StringResourceManager.GetString ("ColumnHasNullValue"), colDefn.ColumnName)));
            }

            return ((DateTime) m_columnValues[columnIndex]);
        }

        /// <summary>
        /// Sets the native date/time value for a specified column in this row
        /// </summary>
        /// <param name="columnName">The name of a valid column for this table</param>
        /// <param name="newValue">The new value to set for this column</param>
        /// <exception cref="ApplicationException">If the specified column does not have native DateTime type compatibility</exception>
        public void SetDate (string columnName, DateTime newValue)
        {
            int index = RowDefinition.GetColumnIndexByName (columnName);

            if (-1 == index)
            {
                throw (new ApplicationException (string.Format (StringResourceManager.GetString ("InvalidColumnNameForDataRow"), columnName)));
            }
		
		    SetDate (index, newValue);
        }

        /// <summary>
        /// Sets the native date/time value for the column at the specified (i.e. 0-based) column index in this row
        /// </summary>
        /// <param name="columnIndex">A valid 0-based column index for this row</param>
        /// <param name="newValue">The new value to set for this column</param>
        /// <exception cref="ApplicationException">If the specified column does not have native DateTime type compatibility</exception>
        public void SetDate (int columnIndex, DateTime newValue)
        {
            if ((0 > columnIndex) || (columnIndex >= RowDefinition.Columns.Count))
            {
                throw (new ArgumentOutOfRangeException ("columnIndex"));
            }

            IECColumnDefinition colDefn = (IECColumnDefinition) RowDefinition.Columns[columnIndex];

            if (ECRelationalDataTypes.RELDATATYPE_Date != colDefn.DataType)
            {
                throw (new ApplicationException (string.Format (StringResourceManager.GetString ("ColumnDatatypeMismatch"), colDefn.ColumnName, ECRelationalDataTypes.RELDATATYPE_Date)));
            }

            SetOrAppend (columnIndex, newValue);
        }

        /// <summary>
        /// Gets the native geometry value for a specified column in this row
        /// </summary>
        /// <param name="columnName">The name of a valid column for this table</param>
        /// <returns>IOgcGeometry value for the specified column</returns>
        /// <exception cref="ApplicationException">If "{0}" is not a valid column name for this row</exception>
        public Ogc.Geometry.IOgcGeometry GetGeometry (string columnName)
        {
            int index = RowDefinition.GetColumnIndexByName (columnName);

            if (-1 == index)
            {
                throw (new ApplicationException (string.Format (StringResourceManager.GetString ("InvalidColumnNameForDataRow"), columnName)));
            }

            return (GetGeometry (index));
        }

        /// <summary>
        /// Gets the native geometry value for the column at the specified (i.e. 0-based) column index in this row
        /// </summary>
        /// <param name="columnIndex">A valid 0-based column index for this table</param>
        /// <returns>IOgcGeometry value for the specified column</returns>
        public Ogc.Geometry.IOgcGeometry GetGeometry (int columnIndex)
        {
            if ((0 > columnIndex) || (columnIndex >= RowDefinition.Columns.Count))
            {
                throw (new ArgumentOutOfRangeException ("columnIndex"));
            }

            IECColumnDefinition colDefn = (IECColumnDefinition) RowDefinition.Columns[columnIndex];

            // The check rejects the type name, not the value: unlike the other typed getters, a
            // NULL cell is returned as null here rather than throwing.
            if ( ((ECRelationalDataTypes.RELDATATYPE_Geometry != colDefn.DataType) &&
                  (ECRelationalDataTypes.RELDATATYPE_RasterGeometry != colDefn.DataType)) &&
                  (ECRelationalDataTypes.RELDATATYPE_Geography != colDefn.DataType))
            {
                throw (new ApplicationException (string.Format (StringResourceManager.GetString ("ColumnDatatypeMismatch"), colDefn.ColumnName, colDefn.DataType)));
            }

            return ((Ogc.Geometry.IOgcGeometry) m_columnValues[columnIndex]);
        }

        /// <summary>
        /// Sets the native geometry value for a specified column in this row
        /// </summary>
        /// <param name="columnName">The name of a valid column for this table</param>
        /// <param name="newValue">The new value to set for this column</param>
        /// <exception cref="ApplicationException">If "{0}" is not a valid column name for this row</exception>
        public void SetGeometry (string columnName, Ogc.Geometry.IOgcGeometry newValue)
        {
            int index = RowDefinition.GetColumnIndexByName (columnName);

            if (-1 == index)
            {
                throw (new ApplicationException (string.Format (StringResourceManager.GetString ("InvalidColumnNameForDataRow"), columnName)));
            }
		
		    SetGeometry (index, newValue);
        }

        /// <summary>
        /// Sets the native geometry value for the column at the specified (i.e. 0-based) column index in this row
        /// </summary>
        /// <param name="columnIndex">A valid 0-based column index for this row</param>
        /// <param name="newValue">The new value to set for this column</param>
        /// <exception cref="ApplicationException">If the specified column does not have native geometry type compatibility</exception>
        public void SetGeometry (int columnIndex, Ogc.Geometry.IOgcGeometry newValue)
        {
            if ((0 > columnIndex) || (columnIndex >= RowDefinition.Columns.Count))
            {
                throw (new ArgumentOutOfRangeException ("columnIndex"));
            }

            IECColumnDefinition colDefn = (IECColumnDefinition) RowDefinition.Columns[columnIndex];

            if ( ((ECRelationalDataTypes.RELDATATYPE_Geometry != colDefn.DataType) &&
                  (ECRelationalDataTypes.RELDATATYPE_RasterGeometry != colDefn.DataType)) &&
                  (ECRelationalDataTypes.RELDATATYPE_Geography != colDefn.DataType))
            {
                throw (new ApplicationException (string.Format (StringResourceManager.GetString ("ColumnDatatypeMismatch"), colDefn.ColumnName, colDefn.DataType)));
            }
            // A null geometry is allowed and counts as NULL for IsNull.
            SetOrAppend (columnIndex, newValue);
        }

        //
        // Extensions
        //

        #region ICloneable Members

        object System.ICloneable.Clone ()
        {
            return (Clone ());
        }

        /// <summary>
        /// Create a copy of this data row - clones the definition, and copies each cell value (cloning those that are cloneable)
        /// </summary>
        /// <returns>A copy of this data row</returns>
        public IECDataRow Clone ()
        {
            Type cloneInterface = typeof (ICloneable);
            // first, define a new ECDataRow to be cloned :
            //   NOTE: this row definition may still itself be fairly shallow, 
            //         since it's up to the definition to decide how much copying is appropriate ...
            IECDataRow newRow = new ECDataRow (this.RowDefinition.Clone ());

            // now for each cell element in 'this' clone, copy its data
            int columnCount = m_columnValues.Count;
            // The loop copies this row's cells by index; if this row had more cells than the
            // cloned definition has columns, the assignment would go out of range.
            for (int i = 0; i < columnCount; i++)
            {
                if (cloneInterface.IsInstanceOfType (m_columnValues[i]))
                {
                    ((ECDataRow) newRow).m_columnValues[i] = ((ICloneable) m_columnValues[i]).Clone ();
                }
                else
                {
                    ((ECDataRow) newRow).m_columnValues[i] = m_columnValues[i];
                }
            }

            return (newRow);
		}

		#endregion

        #region Geometry Extensions

        public ECValidTimePeriodValue GetTimePeriod (string columnName)
        {
            int index = RowDefinition.GetColumnIndexByName (columnName);

            if (-1 == index)
            {
                throw (new ApplicationException (string.Format (StringResourceManager.GetString ("InvalidColumnNameForDataRow"), columnName)));
            }

            return (GetTimePeriod (index));
        }

        /// <summary>
        /// Valid-time periods are stored as ECValidTimePeriodValue objects and read back by direct
        /// cast, so only that type may be placed in such a column.
        /// </summary>
        public ECValidTimePeriodValue GetTimePeriod (int columnIndex)
        {
            if ((0 > columnIndex) || (columnIndex >= RowDefinition.Columns.Count))
            {
                throw (new ArgumentOutOfRangeException ("columnIndex"));
            }

            IECColumnDefinition colDefn = (IECColumnDefinition) RowDefinition.Columns[columnIndex];

            if (ECRelationalDataTypes.RELDATATYPE_ValidTimePeriod != colDefn.DataType)
            {
                throw (new ApplicationException (string.Format (StringResourceManager.GetString ("ColumnDatatypeMismatch"), colDefn.ColumnName, ECRelationalDataTypes.RELDATATYPE_ValidTimePeriod)));
            }

            if (null == m_columnValues[columnIndex])
            {
                throw (new ApplicationException (string.Format (StringResourceManager.GetString ("ColumnHasNullValue"), colDefn.ColumnName)));
            }

            return ((ECValidTimePeriodValue) m_columnValues[columnIndex]);
        }

        public void SetTimePeriod (string columnName, ECValidTimePeriodValue newValue)
        {
            int index = RowDefinition.GetColumnIndexByName (columnName);

            if (-1 == index)
            {
                throw (new ApplicationException (string.Format (StringResourceManager.GetString ("InvalidColumnNameForDataRow"), columnName)));
            }

            SetTimePeriod (index, newValue);
        }

        public void SetTimePeriod (int columnIndex, ECValidTimePeriodValue newValue)
        {
            if ((0 > columnIndex) || (columnIndex >= RowDefinition.Columns.Count))
            {
                throw (new ArgumentOutOfRangeException ("columnIndex"));
            }

            IECColumnDefinition colDefn = (IECColumnDefinition) RowDefinition.Columns[columnIndex];

            if (ECRelationalDataTypes.RELDATATYPE_ValidTimePeriod != colDefn.DataType)
            {
                throw (new ApplicationException (string.Format (StringResourceManager.GetString ("ColumnDatatypeMismatch"), colDefn.ColumnName, ECRelationalDataTypes.RELDATATYPE_ValidTimePeriod)));
            }

            SetOrAppend (columnIndex, newValue);
        }

        #endregion

        #region SqlValue Extensions

        public object Get (string columnName)
        {
            int index = RowDefinition.GetColumnIndexByName (columnName);

            if (-1 == index)
            {
                throw (new ApplicationException (string.Format (StringResourceManager.GetString ("InvalidColumnNameForDataRow"), columnName)));
            }

            return (Get (index));
        }

        /// <summary>
        /// This returns the raw cell with no type check, including null for both unset and NULL
        /// columns.
        /// </summary>
        public object Get (int columnIndex)
        {
            if ((0 > columnIndex) || (columnIndex >= RowDefinition.Columns.Count))
            {
                throw (new ArgumentOutOfRangeException ("columnIndex"));
            }

            return (m_columnValues[columnIndex]);
        }

        /// <summary>
        /// No type check is made, so a value stored here can later make a typed getter throw
        /// InvalidCastException; for example, a boxed long in an Integer column breaks GetInteger.
        /// </summary>
        public void Set (int columnIndex, object nativeValue)
        {
            if ((0 > columnIndex) || (columnIndex >= RowDefinition.Columns.Count))
            {
                throw (new ArgumentOutOfRangeException ("columnIndex"));
            }

            SetOrAppend (columnIndex, nativeValue);
        }

        public void Set(string columnName, object nativeValue)
        {
            int index = RowDefinition.GetColumnIndexByName (columnName);

            if (-1 == index)
            {
                throw (new ApplicationException (string.Format (StringResourceManager.GetString ("InvalidColumnNameForDataRow"), columnName)));
            }

            Set (index, nativeValue);
        }

        // new methods to handle arrays
        public Array GetArray (string columnName)
        {
            int index = RowDefinition.GetColumnIndexByName(columnName);

            if (-1 == index)
            {
                throw (new ApplicationException (string.Format (StringResourceManager.GetString ("InvalidColumnNameForDataRow"), columnName)));
            }

            return (GetArray(index));
        }

        public Array GetArray (int columnIndex)
        {
            if ((0 > columnIndex) || (columnIndex >= RowDefinition.Columns.Count))
            {
                throw (new ArgumentOutOfRangeException ("columnIndex"));
            }

            // Returns null both for a NULL cell and for a cell holding something other than an
            // array, so a caller cannot tell the two apart.
            return (m_columnValues[columnIndex] as Array);
        }

        public void SetArray (int columnIndex, Array nativeValue)
        {
            if ((0 > columnIndex) || (columnIndex >= RowDefinition.Columns.Count))
            {
                throw (new ArgumentOutOfRangeException ("columnIndex"));
            }

            // The array is stored by reference; later changes the caller makes to it are visible
            // through this row. Clone copies it only because arrays are ICloneable, and that copy
            // is shallow.
            SetOrAppend (columnIndex, nativeValue);
        }

        public void SetArray (string columnName, Array nativeValue)
        {
            int index = RowDefinition.GetColumnIndexByName (columnName);

            if (-1 == index)
            {
                throw (new ApplicationException (string.Format (StringResourceManager.GetString ("InvalidColumnNameForDataRow"), columnName)));
            }

            SetArray (index, nativeValue);
        }

        #endregion // GetSqlValue Extensions

        #region IExtendable Members

        /// <summary>
        /// Gets an interface that allows reading and removing extension values.
        /// </summary>
        public IReadAndRemoveNamedValues<object> ExtendedData
        {
            // Passes the possibly-null dictionary through, so reading works even when no extension
            // value has ever been added.
            get { return (OptimizedDictionary<object>.GetToReadAndRemoveNamedValues (m_extendedData)); }
        }

        /// <summary>
        /// Gets an interface that allows adding/adding and setting extension values.
        /// </summary>
        public IAddAndSetNamedValues<object> ExtendedDataValueSetter
        {
            // Passed by ref so the helper can create the dictionary on first use and store it back
            // into this row.
            get { return (OptimizedDictionary<object>.GetToAddAndSetNamedValues (ref m_extendedData)); }
        }

        #endregion

        //
        // helpers
        //

        /// <summary>
        /// Private utility to smooth over CSharp Insert behavior
        /// </summary>
        private void SetOrAppend (int columnIndex, object newValue)
        {
            int desiredCellCount = m_columnValues.Count;
            // For example, with Count 3 and columnIndex 5, three nulls are added, making Count 6
            // before the assignment.
            while (desiredCellCount <= columnIndex)
            {
                m_columnValues.Add (null);
                desiredCellCount++;
            }

            m_columnValues[columnIndex] = newValue;
        }

    }  // end class ECDataRow
}  // end namespace
