/*
 * Describes one relational column by its table, column name and relational data type, plus an
 * optional element type and column type text. All five values are fixed by a constructor and
 * exposed only through getters, so an instance never changes after it is built. Dump prints three
 * of the values for diagnostics. Clone builds a new instance from all five getters.
 */
namespace Bentley.EngineeringContent.Storage.ObjectToRelationalStorage
{
    using System;
    using Bentley.ECObjects;
    using System.IO;

    /// <summary>
    /// This class is an representation of the IECColumnDefinition interface
    /// </summary>
    public class ECColumnDefinition : IECColumnDefinition, ICloneable, IECDump
    {
        /// <summary>
        /// Set only in the constructors; no member of this class changes these five fields
        /// afterwards.
        /// </summary>
        private string m_tableName;
        private string m_columnName;
        private ECRelationalDataTypes m_relationalDataType;
        private ECRelationalDataTypes m_elementType;
        private string m_columnType;

        #region IECColumnDefinition Members

        public string ColumnType
        {
            get
            {
                return m_columnType;
            }
        }        
        
        public ECRelationalDataTypes ElementType
        {
            get
            {
                return m_elementType;
            }
        }        

        public string TableName
        {
            get
            {
                return m_tableName;
            }
        }

        public string ColumnName
        {
            get
            {
                return m_columnName;
            }
        }

        public ECRelationalDataTypes DataType
        {
            get
            {
                return m_relationalDataType;
            }
        }
        #endregion

        #region IECDump Members
        /// <summary>
        /// Writes only the table name, column name and data type, each on its own line. Each line
        /// starts with preStr and puts the value inside angle brackets. Element type and column
        /// type are not printed.
        /// </summary>
        public void Dump(TextWriter writer, string preStr)
        {
            writer.WriteLine(preStr + "IECColumnDefinition.TableName = <" + this.TableName + ">");
            writer.WriteLine(preStr + "IECColumnDefinition.ColumnName = <" + this.ColumnName + ">");
            writer.WriteLine(preStr + "IECColumnDefinition.DataType = <" + this.DataType + ">");
        }
        #endregion
        
        public ECColumnDefinition(string tableName, string columnName, ECRelationalDataTypes relationalDataType)
        {
            m_tableName = tableName;
            m_columnName = columnName;
            m_relationalDataType = relationalDataType;
            // With the three-argument constructor, ElementType reads RELDATATYPE_Unknown and
            // ColumnType reads null, so callers must allow for both.
            m_elementType = ECRelationalDataTypes.RELDATATYPE_Unknown;
            m_columnType = null;
        }

        public ECColumnDefinition(string tableName, string columnName, ECRelationalDataTypes relationalDataType, ECRelationalDataTypes elementType, string columnType)
        {
            m_tableName = tableName;
            m_columnName = columnName;
            m_relationalDataType = relationalDataType;
            m_elementType = elementType;
            m_columnType = columnType;
        }

        #region ICloneable Members

        /// <summary>
        /// The explicit ICloneable member forwards to the virtual Clone, so an override in a
        /// derived class is also used through the non-generic interface.
        /// </summary>
        object System.ICloneable.Clone()
        {
            return this.Clone();
        }
        
        public virtual IECColumnDefinition Clone()
        {
            // Uses the five-argument constructor so the element type and column type carry over
            // rather than being reset to their defaults.
            ECColumnDefinition newClone = new ECColumnDefinition(TableName, ColumnName, DataType, ElementType, ColumnType);
            return newClone;
        }

        #endregion
    }
}
