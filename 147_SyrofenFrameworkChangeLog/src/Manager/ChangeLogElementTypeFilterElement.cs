/*
 * Filter element on ElementTypeLabel that other filters depend on. The Element and ElementID
 * filters build their unique-value queries from its where clause.
 */
using System.Data;
using Syrofen.Support.Support;

namespace Syrofen.Framework.ChangeLog.Manager
{
  public class ChangeLogElementTypeFilterElement : ChangeLogUniqueValuesFilterElementBase
  {
    #region Constructors (1) 

    public ChangeLogElementTypeFilterElement(ChangeLogFilterElementManager changeLogFilterManager)
      : base(changeLogFilterManager, new DataTable())
    {
    }

    #endregion Constructors 

    #region Properties (5) 



    /// <summary>
    /// Sets RequiresRefresh on the ElementID and Element filters, because a change in the selected
    /// element types changes the where clause their unique-value lists are loaded with.
    /// </summary>
    public override void ResetDependentRequiresRefresh(bool requiresRefresh)
    {
      ChangeLogFilterManager.FilterAt(FilterType.ElementID).RequiresRefresh = requiresRefresh;
      ChangeLogFilterManager.FilterAt(FilterType.Element).RequiresRefresh = requiresRefresh;
    }

    public override string ColumnName
    {
      get { return "ElementTypeLabel"; }
    }

    public override FilterType FilterType
    {
      get { return FilterType.ElementType; }
    }

    public override string Label
    {
      get
      {
        return TextManager.Current["filtertype_elementtype"];
      }
      set
      {

      }
    }

    /// <summary>
    /// True here only, among the filters shown, marking this as the filter whose changes reach
    /// other filters.
    /// </summary>
    public override bool HasDependentFilter
    {
      get
      {
        return true;
      }
    }

    #endregion Properties 
  }
}
