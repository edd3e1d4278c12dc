/*
 * Common state of every change log filter: the owning manager for looking up sibling filters, the
 * Enabled flag and a RequiresRefresh flag. WhereClause is computed by the subclass's
 * GetWhereClause on every read, so it always reflects the current settings. SortColumn defaults to
 * ColumnName.
 */
using Syrofen.Framework.ChangeLog.EditorModel;
using Syrofen.Support.Support;

namespace Syrofen.Framework.ChangeLog.Manager
{
  public abstract class ChangeLogFilterElementBase : IChangeLogFilterElement
  {
    #region Constructors (1) 

    public ChangeLogFilterElementBase(ChangeLogFilterElementManager changeLogFilterManager)
    {
      ChangeLogFilterManager = changeLogFilterManager;
    }

    #endregion Constructors 

    #region Properties (6) 

    private bool requiresRefresh;

    protected ChangeLogFilterElementManager ChangeLogFilterManager { get; private set; }

    /// <summary>
    /// No-op by default; a filter that other filters depend on overrides it to flag them.
    /// </summary>
    public virtual void ResetDependentRequiresRefresh(bool requiresRefresh)
    {
      
    }

    public bool Enabled { get; set; }

    /// <summary>
    /// The setter discards the value, so the bound "WhereClause" field can only show the computed
    /// clause.
    /// </summary>
    public string WhereClause
    {
      get { return GetWhereClause(); }
      set { }
    }

    public virtual string SortColumn
    {
      get
      {
        return ColumnName;
      }
    }

    public virtual bool RequiresRefresh
    {
      get { return requiresRefresh; }
      set { requiresRefresh = value; }
    }

    public abstract FilterType FilterType { get; }
    public abstract string Label { get; set; }
    public abstract string ColumnName { get; }

    #endregion Properties 

    #region Methods (2) 

    // Public Methods (1) 

    public abstract ChangeLogFilterEditorModelBase NewChangeLogFilterEditorModel();

    // Protected Methods (1) 

    protected abstract string GetWhereClause();

    #endregion Methods 
  }
}
