/*
 * Base for filters where the user checks values in a DataTable of distinct values. The IsChecked
 * column is added by UniqueValuesDataTableManager or by the manager's reset. GetWhereClause turns
 * the checked rows into an IN list over ColumnName, plus a NULL test when a null row is checked.
 * Subclasses override the column names, the ID field, the dependency flag and the clause used to
 * narrow the unique-values load.
 */
using System.Data;
using System.Text;
using Syrofen.Framework.ChangeLog.EditorModel;
using Syrofen.Framework.ChangeLog.Library;

namespace Syrofen.Framework.ChangeLog.Manager
{
  public abstract class ChangeLogUniqueValuesFilterElementBase : ChangeLogFilterElementBase, IChangeLogUniqueValuesElement
  {
    #region Constructors (1) 

    public ChangeLogUniqueValuesFilterElementBase(ChangeLogFilterElementManager changeLogFilterManager, DataTable uniqueValues) : base(changeLogFilterManager)
    {
      UniqueValues = uniqueValues;
    }

    #endregion Constructors 

    #region Properties (5) 

    /// <summary>
    /// Shared by reference with every UniqueValuesDataTableManager made for this filter, so
    /// clearing rows there shows up here.
    /// </summary>
    public DataTable UniqueValues { get; set; }

    /// <summary>
    /// Empty means the unique values are loaded without a restriction.
    /// </summary>
    public virtual string UniqueValuesWhereClause
    {
      get
      {
        return string.Empty;
      }
    }

    public virtual string[] UniqueValueColumnName
    {
      get
      {
        return null;
      }
    }

    public virtual bool HasDependentFilter
    {
      get
      {
        return false;
      }
    }

    public virtual string IDFieldName
    {
      get
      {
        return null;
      }
    }

    /// <summary>
    /// True when the table is missing or has no rows, meaning the values must be loaded again.
    /// </summary>
    public bool NeedsUniqueValuesUpdate
    {
      get { return UniqueValues == null || UniqueValues.Rows.Count == 0; }
    }

    #endregion Properties 

    #region Methods (3) 

    // Public Methods (2) 

    public override ChangeLogFilterEditorModelBase NewChangeLogFilterEditorModel()
    {
      return new GenericChangeLogUniqueValuesEditorModel(ColumnName, this);
    }

    public virtual UniqueValuesListViewEditorModel NewUniqueValuesListViewEditorModel()
    {
      return new UniqueValuesListViewEditorModel(new UniqueValuesDataTableManager(UniqueValues), this);
    }

    // Protected Methods (1) 

    protected override string GetWhereClause()
    {
      // Example for a string column User with "A", "O'Neil" and a null row checked: "(User IN
      // ('A','O''Neil') OR User IS NULL)". With only the null row checked the result is "User IS
      // NULL"; with nothing checked it is empty.
      if (Enabled)
      {
        // Commits pending row edits so the views below see the latest check states.
        UniqueValues.AcceptChanges();

        // Without the IsChecked column nothing can be checked, so the filter adds no condition.
        if (UniqueValues.Columns["IsChecked"] == null)
        {
          return string.Empty;
        }

        // Null values are collected separately because an IN list cannot match NULL.
        DataTable filteredValues = new DataView(UniqueValues, "IsChecked = true AND " + ColumnName + " IS NOT NULL", string.Empty,
                               DataViewRowState.CurrentRows).ToTable();

        if (filteredValues.Rows.Count > 0)
        {
          StringBuilder sb = new StringBuilder();
          DataColumn filterColumn = filteredValues.Columns[ColumnName];
          // Only string columns get quotes; other types are written through ToString without
          // quotes.
          bool isStringColumn = filterColumn.DataType == typeof (string);
          sb.Append(ColumnName);
          sb.Append(" IN (");
          
          // Every value except the last is followed by a comma; the last is appended after the
          // loop so no trailing comma is left.
          for(int j = 0; j < filteredValues.Rows.Count - 1; j++)
          {
            // Quotes are doubled before quoting; IN compares whole values, so no LIKE escaping.
            // Numbers are left unquoted.
            var filteredValue = filteredValues.Rows[j][ColumnName].ToString().Replace("'", "''");
            if (isStringColumn)
            {
              sb.Append("'");
            }
            sb.Append(filteredValue);
            if (isStringColumn)
            {
              sb.Append("'");
            }
            sb.Append(",");
          }

          var tmpFilteredValue = filteredValues.Rows[filteredValues.Rows.Count - 1][ColumnName].ToString().Replace("'", "''");
          if (isStringColumn)
          {
            sb.Append("'");
          }
          sb.Append(tmpFilteredValue.ToString());
          if (isStringColumn)
          {
            sb.Append("'");
          }
          sb.Append(")");

          //Add where clause for null entries
          filteredValues = new DataView(UniqueValues, "IsChecked = true AND " + ColumnName + " IS NULL", string.Empty,
                                DataViewRowState.CurrentRows).ToTable();
          // The outer parentheses keep the OR inside this filter when ChangeLogWhereClauseElement
          // joins the filters with AND.
          if (filteredValues.Rows.Count > 0)
          {
            sb.Append(" OR " + ColumnName + " IS NULL)");
            sb.Insert(0, "(");
          }

          return sb.ToString();
        }
        else
        {
          // No non-null value is checked, so the clause is the NULL test alone, or empty if no
          // null row is checked either.
          filteredValues = new DataView(UniqueValues, "IsChecked = true AND " + ColumnName + " IS NULL", string.Empty, DataViewRowState.CurrentRows).ToTable();

          if (filteredValues.Rows.Count > 0)
          {
            StringBuilder sb = new StringBuilder();
            sb.Append(ColumnName + " IS NULL");
            return sb.ToString();
          }
        }
      }
      return string.Empty;
    }

    #endregion Methods
  }
}
