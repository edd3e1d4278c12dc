/*
 * Filter element on the ElementID column whose unique values are narrowed by the ElementType
 * filter's where clause and described by ElementTypeLabel. It keeps the IDomainDataSet from its
 * constructor only to pass it to the specialized list view editor model it creates.
 */
using System.Data;
using Syrofen.Domain;
using Syrofen.Framework.ChangeLog.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;

namespace Syrofen.Framework.ChangeLog.Manager
{
  public class ChangeLogElementIDFilterElement : ChangeLogUniqueValuesFilterElementBase
  {
    #region Constructors (1) 

    public ChangeLogElementIDFilterElement(ChangeLogFilterElementManager changeLogFilterManager, IDomainDataSet domainDataSet) : base(changeLogFilterManager, new DataTable())
    {
      DomainDataSet = domainDataSet;
    }

    #endregion Constructors 

    #region Properties (6) 

    private IDomainDataSet DomainDataSet { get; set; }

    public override string ColumnName
    {
      get { return "ElementID"; }
    }

    public override FilterType FilterType
    {
      get { return FilterType.ElementID; }
    }

    public override string Label
    {
      get
      {
        return TextManager.Current["filtertype_elementid"];
      }
      set
      {

      }
    }

    public override string UniqueValuesWhereClause
    {
      get
      {
        return ChangeLogFilterManager.FilterAt(FilterType.ElementType).WhereClause;
      }
    }

    public override string[] UniqueValueColumnName
    {
      get
      {
        return new[] { "ElementTypeLabel" };
      }
    }

    #endregion Properties 

    #region Methods (1) 

    // Public Methods (1) 

    public override UniqueValuesListViewEditorModel NewUniqueValuesListViewEditorModel()
    {
      // Each call wraps the same UniqueValues table in a new UniqueValuesDataTableManager, whose
      // constructor adds the IsChecked and ID columns if they are missing, so the table gains
      // those columns the first time an editor model is made.
      return new ChangeLogElementIDUniqueValuesListViewEditorModel(new UniqueValuesDataTableManager(UniqueValues), this, DomainDataSet);
    }

    #endregion Methods 
  }
}
