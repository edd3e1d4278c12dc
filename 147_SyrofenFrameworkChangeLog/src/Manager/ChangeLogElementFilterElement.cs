/*
 * Filter element that filters on the ElementLabel column, while it sorts and collects its unique
 * values by SmartLabel and identifies rows by ElementID. Its list of unique values is narrowed by
 * the ElementType filter's current where clause, so it depends on that filter. The Label setter
 * discards any value.
 */
using System.Data;
using Syrofen.Framework.ChangeLog.EditorModel;
using Syrofen.Support.Support;

namespace Syrofen.Framework.ChangeLog.Manager
{
  public class ChangeLogElementFilterElement : ChangeLogUniqueValuesFilterElementBase
  {
    #region Constructors (1) 

    public ChangeLogElementFilterElement(ChangeLogFilterElementManager changeLogFilterManager) : base(changeLogFilterManager, new DataTable())
    {
    }

    #endregion Constructors 

    #region Properties (5) 



    public override string ColumnName
    {
      get { return "ElementLabel"; }
    }

    public override string SortColumn
    {
      get
      {
        return "SmartLabel";
      }
    }

    public override FilterType FilterType
    {
      get { return FilterType.Element; }
    }

    public override string Label
    {
      get
      {
        return TextManager.Current["filtertype_element"];
      }
      set
      { 

      }
    }

    public override string UniqueValuesWhereClause
    {
      get
      {
        // FilterAt(FilterType) indexes the manager's list by the enum's numeric value, so this
        // finds the ElementType filter only while the manager adds its filters in enum order.
        return ChangeLogFilterManager.FilterAt(FilterType.ElementType).WhereClause;
      }
    }

    public override string[] UniqueValueColumnName
    {
      get
      {
        return new [] {"SmartLabel"};
      }
    }

    public override string IDFieldName
    {
      get { return "ElementID"; }
    }

    #endregion Properties 

  }
}
