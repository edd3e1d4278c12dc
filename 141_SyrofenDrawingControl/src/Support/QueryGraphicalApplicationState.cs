/*
 * Answers typed queries about the graphical application's layout state by casting objects reached
 * through the layout controller given at construction, on top of the application and parent-form
 * state handled by QueryUIApplicationState. Each query returns null when the object is not of the
 * requested type.
 */
using Syrofen.Framework.Application;
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Mapping.Support;

namespace Syrofen.Drawing.Control.Support
{
  public class QueryGraphicalApplicationState :
    QueryUIApplicationState,
    IQueryGraphicalApplicationState
  {
    #region Fields (1) 

    private ILayoutController m_layoutController;

    #endregion Fields 

    #region Constructors (1) 

    public QueryGraphicalApplicationState(IProjectApplicationModel applicationModel,
      GraphicalParentFormUIModelBase parentFormUIModel,
      ILayoutController layoutController)
      : base(applicationModel, parentFormUIModel)
    {
      m_layoutController = layoutController;
    }

    #endregion Constructors 

    #region Public Methods (3) 

    /// <summary>
    /// Uses an as-cast, so a controller of another type yields null rather than an exception.
    /// </summary>
    public TLayoutControllerType QueryLayoutController<TLayoutControllerType>() where TLayoutControllerType : class, ILayoutController
    {
      return LayoutController as TLayoutControllerType;
    }

    public TFeatureManagerType QueryFeatureManager<TFeatureManagerType>() where TFeatureManagerType : class, IFeatureManager
    {
      // The feature manager is read from the layout controller on each call, not stored.
      return FeatureManager as TFeatureManagerType;
    }

    /// <summary>
    /// Requires the layout controller to be a LayoutControllerBase, since its BatchFeatureManager
    /// is read from that type before the requested cast.
    /// </summary>
    public TBatchFeatureManagerType QueryBatchFeatureManager<TBatchFeatureManagerType>() where TBatchFeatureManagerType : class, IBatchFeatureManager
    {
      return QueryLayoutController<LayoutControllerBase>().BatchFeatureManager as TBatchFeatureManagerType;
    }

    #endregion Public Methods 

    #region Properties (2) 

    private ILayoutController LayoutController
    {
      get { return m_layoutController; }
    }

    private IFeatureManager FeatureManager
    {
      get { return LayoutController.FeatureManager; }
    }

    #endregion Properties 
  }
}
