/*
 * Joins the where clauses of all enabled filters in the manager with " AND ". The result is
 * rebuilt on every read of Filter, and the setter discards its value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Syrofen.Support.Support;

namespace Syrofen.Framework.ChangeLog.Manager
{
  public class ChangeLogWhereClauseElement
  {
    public ChangeLogWhereClauseElement(ChangeLogFilterElementManager filterManager)
    {
      FilterManager = filterManager;
    }

    public string Filter
    {
      get
      {
        // The first pass records the positions of enabled filters, casting every element to
        // ChangeLogFilterElementBase.
        HmIDCollection filterIDs = new HmIDCollection(FilterManager.Count);
        for (int i = 0; i < FilterManager.Count; i++)
        {
          ChangeLogFilterElementBase filterElement = (ChangeLogFilterElementBase)FilterManager.Elements()[i];
          if (filterElement.Enabled)
          {
            filterIDs.Add(i);
          }
        }

        if (filterIDs.Count > 0)
        {
          ChangeLogFilterElementBase filterElement = null;
          StringBuilder sb = new StringBuilder();
          string whereClause = null;

          // Enabled filters with empty clauses are skipped; for example, clauses "A", "" and "B"
          // give "A AND B".
          for (int i = 0; i < filterIDs.Count - 1; i++)
          {
            filterElement = (ChangeLogFilterElementBase)FilterManager.Elements()[filterIDs[i]];
            whereClause = filterElement.WhereClause;
            if (!string.IsNullOrEmpty(whereClause))
            {
              sb.Append(whereClause);
              sb.Append(" AND ");
            }
          }

          filterElement = (ChangeLogFilterElementBase)FilterManager.Elements()[filterIDs[filterIDs.Count - 1]];
          whereClause = filterElement.WhereClause;

          if (!string.IsNullOrEmpty(whereClause))
          {
            sb.Append(whereClause);
          }

          // When the last enabled filter has an empty clause the text ends in " AND ", and its
          // five characters are removed; for example, "A AND " becomes "A".
          if (sb.ToString().EndsWith(" AND "))
          {
            sb.Remove(sb.Length - 5, 5);
          }
          return sb.ToString();
        }
        return String.Empty;
      }
      set { }
    }

    private ChangeLogFilterElementManager FilterManager { get; set; }
  }
}
