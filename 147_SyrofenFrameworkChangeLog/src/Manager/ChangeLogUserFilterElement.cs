/*
 * Filter element on the User column. Everything else comes from the unique-values base: an IN list
 * of the checked user names, no ID field and no dependent filters.
 */
using System.Data;
using Syrofen.Framework.ChangeLog.EditorModel;
using Syrofen.Support.Support;

namespace Syrofen.Framework.ChangeLog.Manager
{
  public class ChangeLogUserFilterElement : ChangeLogUniqueValuesFilterElementBase
  {
    #region Constructors (1) 

    public ChangeLogUserFilterElement(ChangeLogFilterElementManager changeLogFilterManager) : base(changeLogFilterManager, new DataTable())
    {
    }

    #endregion Constructors 

    #region Properties (3) 



    public override FilterType FilterType
    {
      get { return FilterType.User; }
    }

    public override string Label
    {
      get
      {
        return TextManager.Current["filtertype_user"];
      }
      set
      {
      }
    }

    public override string ColumnName
    {
      get { return "User"; }
    }

    #endregion Properties 




  }
}
