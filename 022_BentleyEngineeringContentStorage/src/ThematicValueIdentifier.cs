using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Xml;

using Bentley.EngineeringContent.Storage.ObjectToRelationalStorage;

namespace Bentley.EngineeringContent.Storage.Oracle.Support
{
    /// <summary>
    /// This class defines where to find a theme value in the 
    /// database.  Used by ExtendedDataRetrieve for retrieval of
    /// database values corresponding to themes.
    /// </summary>
    public sealed class ThematicValueIdentifier
    {
        private const string COLUMN_ALIAS = "C";
        private const string TABLE_ALIAS = "T";
        private const string NAME_ALIAS = "N";
        private const string VALUE_ALIAS = "V";
        private const string PK_ALIAS = "K";

        private string m_tableName;
        private string m_columnName;
        private IDictionary<string, string> m_keyValues;

        /// <summary>
        /// A mapping from key names to key values, which
        /// can be used to identify the row corresponding
        /// to the theme.
        /// </summary>
        public IDictionary<string, string> KeyValues
        {
            get { return m_keyValues; }
        }

        /// <summary>
        /// The name of the column containing the thematic
        /// value.  May be an "expression evaluating to
        /// the thematic value".
        /// </summary>
        public string ColumnName
        {
            get { return m_columnName; }
        }

        /// <summary>
        /// The name of the table containing the thematic
        /// value.  May be an "expression evaluating to
        /// the thematic value".
        /// </summary>
        public string TableName
        {
            get { return m_tableName; }
        }

        /// <summary>
        /// This constructor parses an <i>XML</i> string describing
        /// the table, column, and identifying keys for a single
        /// thematic value, and initializes the object.  The 
        /// designated column need not be in the designated
        /// table; the table and column names amount to an 
        /// "expression evaluating to the thematic value", which
        /// may be a user defined function expression used to
        /// derive a thematic value (possibly from more than 
        /// one row of one table).
        /// <para/>
        /// A sample <i>XML</i> string follows.
        /// <para/>
        /// &lt;V T="tablename" C="columnname"&gt;<br/>
        /// 	&lt;K N="kname1" V="kvalue1" /&gt;<br/>
        /// 	&lt;K N="kname2" V="kvalue2" /&gt;<br/>
        /// &lt;/V&gt;<br/>
        /// </summary>
        /// <param name="valueIdentifier">
        /// The the table name, column name, and identifying
        /// keys for the thematic value in question.
        /// </param>
        /// <exception cref="System.ArgumentException">
        /// Exception is thrown if there is any structural
        /// problem with the identifier.
        /// </exception>
        public ThematicValueIdentifier(
            string valueIdentifier)
        {
            XmlDocument doc = new XmlDocument();

            doc.LoadXml(valueIdentifier);
            XmlElement docEl = doc.DocumentElement;
            if (docEl == null)
            {
                throw (new ArgumentException("valueIdentifier = [" + valueIdentifier + "]"));
            }

            XmlAttributeCollection c = docEl.Attributes;
            int nAttr = c.Count;
            if (2 != nAttr)
            {
                throw (new ArgumentException("valueIdentifier = [" + valueIdentifier + "]"));
            }


            m_tableName = c[TABLE_ALIAS].InnerText;
            m_columnName = c[COLUMN_ALIAS].InnerText;
            m_keyValues = new Dictionary<string, string>();

            foreach (XmlElement pkEl in docEl.GetElementsByTagName(PK_ALIAS))
            {
                c = pkEl.Attributes;
                XmlAttribute nameAttrib = c[NAME_ALIAS];
                if (null != nameAttrib)
                {
                    XmlAttribute valueAttrib = c[VALUE_ALIAS];
                    if (null == valueAttrib)
                    {
                        m_keyValues.Add(nameAttrib.InnerText, null);
                    }
                    else
                    {
                        // A string key is stored as a quoted literal ('value'); the value itself is kept.
                        string value = valueAttrib.InnerText;
                        if (value.Length > 1 && value[0] == '\'' && value[value.Length - 1] == '\'')
                        {
                            value = value.Substring(1, value.Length - 2);
                        }
                        m_keyValues.Add(nameAttrib.InnerText, value);
                    }
                }
            }
        }

        /// <summary>
        /// This method returns an XML notation for a table name
        /// and an associated key value.  Such an XML notation
        /// can be joined with other XML notations to specify
        /// which value to retrieve from the database to determine
        /// the appearance of an element in an instance of an EC 
        /// class belonging to a particular theme.  This information
        /// is what gets stored in the SDE_THEME_THEMATIC_VALUE_IDENTIFIER
        /// table.  The XML notation produced in this method could
        /// thus be part of the string that gets stored in an element
        /// of the THEMATIC_VALUE_IDENTIFIER column of the
        /// SDE_THEME_THEMATIC_VALUE_IDENTIFIER table.
        ///<para/>
        ///Note that this method returns an XML string for which a
        ///call to System.String.Format(formatProvider, [string]) 
        ///must be made in order to set the value of the {0} parameter 
        ///to the name of the column of which the thematic value is an 
        ///instance.
        ///</summary>
        /// <param name="tableName">
        /// The table containing the thematic value.
        /// </param>
        /// <param name="columns">
        /// All database column definitions.
        /// </param>
        /// <returns>
        /// A string value to be used for a column value corresponding 
        /// to THEMATIC_VALUE_DEFINITION in the 
        /// SDE_THEME_THEMATIC_VALUE_IDENTIFIER table, when the
        /// THEMATIC_VALUE_IDENTIFIER column refers to a simple value
        /// (as opposed to a complex SQL expression; in which case the
        /// method CompleteThematicValueSQLExpression is more 
        /// appropriate).  
        /// </returns>
        public static string BaseThematicValueSQLExpression(
            string tableName,
            ICollection columns)
        {
            ICollection<IECColumnDefinition> pkCols = GetPKColumns(tableName, columns);
            if (null == pkCols)
            {
                return null;
            }
            
            StringBuilder builder = new StringBuilder("XMLElement (ID");

            builder.Append(", XMLAttributes ('");
            builder.Append(tableName.ToUpperInvariant());
            builder.Append("' as ");
            builder.Append(TABLE_ALIAS);
            builder.Append(", '{0}' as ");
            builder.Append(COLUMN_ALIAS);
            builder.Append(")");

            string colName;
            foreach (IECColumnInfo pkCol in pkCols)
            {
                colName = pkCol.ColumnName;
                builder.Append(", XMLElement (K, XMLAttributes ('");
                builder.Append(colName);
                builder.Append("' as N ");

                ECRelationalDataTypes type = pkCol.DataType;
                if (type == ECRelationalDataTypes.RELDATATYPE_String)
                {
                    builder.Append(", ''''||" + colName + "||''''");
                }
                else
                {
                    builder.Append("," + colName);
                }

                builder.Append(" as V))");
            }
            builder.Append(").GetStringVal()");

            return builder.ToString();
        }

        /// <summary>
        /// Given a base ThematicValueSQLExpression (by calling the
        /// corresponding method of ExtendedDataPlacement), and the name
        /// of a column containing a thematic value, this method
        /// generates a column value for THEMATIC_VALUE_IDENTIFIER
        /// which will allow the thematic value to be extracted from
        /// the database using the ThematicValueIdentifier class
        /// in the method GetSelectStatement.
        /// </summary>
        /// <param name="baseThematicValueSQLExpression">
        /// An expression which produces an idenfifying XML string.
        /// </param>
        /// <param name="columnName">
        /// The name of the column containing the thematic value
        /// in question.
        /// </param>
        /// <returns>
        /// A string value to be used for a column value corresponding 
        /// to THEMATIC_VALUE_DEFINITION in the 
        /// SDE_THEME_THEMATIC_VALUE_IDENTIFIER table.
        /// </returns>
        public static string CompleteThematicValueSQLExpression(
            string baseThematicValueSQLExpression,
            string columnName)
        {
            return (string.Format(baseThematicValueSQLExpression, columnName));            
        }


        private static ICollection<IECColumnDefinition> GetPKColumns(
            string tableName,
            ICollection columns)
        {
            SortedDictionary<int, IECColumnDefinition> pkColDefs =
                new SortedDictionary<int, IECColumnDefinition>();

            foreach (IECColumnInfo columnInfo in columns)
            {
                if (columnInfo.IsPartOfPrimaryKey &&
                    columnInfo.TableName == tableName)
                {
                    foreach (IECConstraintInfo constraintInfo in columnInfo.ConstraintInfo)
                    {
                        IECPrimaryKeyInfo pkInfo = constraintInfo as IECPrimaryKeyInfo;
                        if (null != pkInfo)
                        {
                            pkColDefs.Add(pkInfo.ColumnOrder, columnInfo);
                            break;
                        }
                    }
                }
            }
            
            return (pkColDefs.Values);
        }

        /// <summary>
        /// Produces a SQL SELECT string which can be used to extract the thematic value.
        /// The key values are parameters :1, :2, ... taken in the order of KeyValues.
        /// </summary>
        /// <returns>The select statement to extract the thematic value.</returns>
        public string GetSelectStatement()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("select ");
            builder.Append(ColumnName);

            builder.Append(" from ");
            builder.Append(TableName);

            builder.Append(" where ");
            AppendSingleObjectIdentifyingSQLExpression(builder);

            return (builder.ToString());
        }

        private void AppendSingleObjectIdentifyingSQLExpression(
            StringBuilder builder)
        {
            bool first = false;
            int position = 0;

            foreach (KeyValuePair<string, string> pair in KeyValues)
            {
                if (first)
                {
                    builder.Append(" and ");
                }
                else
                {
                    first = true;
                }

                builder.Append(pair.Key);
                builder.Append(" = :");
                builder.Append(++position);
            }
        }

        /// <summary>
        /// Produces a SQL UPDATE string which can be used to insert the thematic value into the database.
        /// For binary based thematic values, this returns a match text suitable for executing an Oracle
        /// specific System.Data.IDbCommand.ExecuteNonQuery() statement. The user retrieves the thematic
        /// value by passing the record value to the output parameter.
        /// The key values are parameters :1, :2, ... taken in the order of KeyValues.
        /// </summary>
        /// <returns>
        /// The update statement to insert the thematic value.
        /// </returns>
        public string GetUpdateStatement(bool isNull)
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("update ");
            builder.Append(TableName);

            builder.Append(" set ");
            builder.Append(ColumnName);

            builder.Append(" = EMPTY_BLOB()");

            builder.Append(" where ");
            AppendSingleObjectIdentifyingSQLExpression(builder);

            if (!isNull)
            {
                // Oracle identifies output parameters by string values rather than by their position in the statement.
                // The following string defines the parameter used by Oracle to populate the output variable value when the method ExecuteNonQuary is called
                builder.Append(" returning ");
                builder.Append(ColumnName);
                builder.Append(" into :0");
            }

            return(builder.ToString());
        }
    }
}
