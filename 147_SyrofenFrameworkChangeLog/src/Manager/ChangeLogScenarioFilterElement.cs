/*
 * Filter element on ScenarioLabel that collects its unique values by ScenarioID and identifies
 * rows by ScenarioID. The IN-list where clause over ScenarioLabel comes from the base class.
 */
using System.Data;
using Syrofen.Framework.ChangeLog.EditorModel;
using Syrofen.Support.Support;

namespace Syrofen.Framework.ChangeLog.Manager
{
  public class ChangeLogScenarioFilterElement : ChangeLogUniqueValuesFilterElementBase
  {
    #region Constructors (1) 

    public ChangeLogScenarioFilterElement(ChangeLogFilterElementManager changeLogFilterManager)
      : base(changeLogFilterManager, new DataTable())
    {
    }

    #endregion Constructors 

    #region Properties (5) 

    public override FilterType FilterType
    {
      get { return FilterType.Scenario; }
    }

    public override string ColumnName
    {
      get { return "ScenarioLabel"; }
    }

    public override string Label
    {
      get
      {
        return TextManager.Current["filtertype_scenariolabel"];
      }
      set
      {

      }
    }

    public override string[] UniqueValueColumnName
    {
      get
      {
        return new[] { "ScenarioID" };
      }
    }

    public override string IDFieldName
    {
      get { return "ScenarioID"; }
    }

    #endregion Properties 
  }
}
