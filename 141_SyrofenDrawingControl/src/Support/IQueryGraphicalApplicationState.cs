/*
 * Extends the UI application state with three generic lookups: layout controller, feature manager
 * and batch feature manager. Each type parameter must be a class that implements the matching
 * interface, so callers get the exact type they ask for back.
 */
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Mapping.Support;

namespace Syrofen.Drawing.Control.Support
{
   public interface IQueryGraphicalApplicationState : IQueryUIApplicationState
   {
      TLayoutControllerType QueryLayoutController<TLayoutControllerType>() where TLayoutControllerType : class, ILayoutController;

      TFeatureManagerType QueryFeatureManager<TFeatureManagerType>()
         where TFeatureManagerType : class, IFeatureManager;

      TBatchFeatureManagerType QueryBatchFeatureManager<TBatchFeatureManagerType>()
         where TBatchFeatureManagerType : class, IBatchFeatureManager;
   }
}
