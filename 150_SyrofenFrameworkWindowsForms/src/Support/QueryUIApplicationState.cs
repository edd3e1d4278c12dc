/*
 * Extends the application-state query with access to UI adapters. QueryUIApplicationState passes
 * the application model to QueryApplicationState and keeps the parent form's UI model.
 * QueryUIAdapter hands that model back as the requested adapter type.
 */
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Application;

namespace Syrofen.Framework.Windows.Forms.Support
{
  public interface IQueryUIApplicationState : IQueryApplicationState
  {
    TUIAdapterType QueryUIAdapter<TUIAdapterType>() where TUIAdapterType : class, IUIAdapter;
  }


  public class QueryUIApplicationState : QueryApplicationState, IQueryUIApplicationState
  {
    /// <summary>ctor</summary>
    public QueryUIApplicationState(IProjectApplicationModel applicationModel,
      SyrofenParentFormUIModelBase parentFormUIModel)
      : base(applicationModel)
    {
      m_parentFormUIModel = parentFormUIModel;
    }


    /// <summary>
    /// Uses an as cast, so it returns null when the parent form UI model is null or does not
    /// implement the requested type.
    /// </summary>
    public TUIAdapterType QueryUIAdapter<TUIAdapterType>() where TUIAdapterType : class, IUIAdapter
    {
      return ParentFormUIModel as TUIAdapterType;
    }



    private SyrofenParentFormUIModelBase ParentFormUIModel
    {
      get { return m_parentFormUIModel; }
    }

    private SyrofenParentFormUIModelBase m_parentFormUIModel = null;
  }
}
