/*
 * Filter element on the FieldLabel column. It inherits everything else from the unique-values
 * base: the IN-list where clause, no unique-values restriction and no ID field.
 */
using System.Data;
using Syrofen.Framework.ChangeLog.EditorModel;
using Syrofen.Support.Support;

namespace Syrofen.Framework.ChangeLog.Manager
{
  public class ChangeLogFieldFilterElement : ChangeLogUniqueValuesFilterElementBase
  {
    #region Constructors (1) 

    public ChangeLogFieldFilterElement(ChangeLogFilterElementManager changeLogFilterManager)
      : base(changeLogFilterManager, new DataTable())
    {
    }

    #endregion Constructors 

    #region Properties (5) 




    public override string ColumnName
    {
      get { return "FieldLabel"; }
    }

    public override FilterType FilterType
    {
      get { return FilterType.Field; }
    }

    public override string Label
    {
      get
      {
        return TextManager.Current["filtertype_field"];
      }
      set
      {

      }
    }

    #endregion Properties 

  }
}
