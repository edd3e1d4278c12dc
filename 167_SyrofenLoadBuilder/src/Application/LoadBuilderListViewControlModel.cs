/*
 * A concrete list-view control model that adds no members of its own; its constructor passes the
 * application model and load-builder manager straight to the base class.
 */
using Syrofen.Framework.Application;
using Syrofen.LoadBuilder.Domain;

namespace Syrofen.LoadBuilder.Application
{
    public class LoadBuilderListViewControlModel : LoadBuilderListViewControlModelBase
    {
        public LoadBuilderListViewControlModel(
            IApplicationModel aapplicationmodel, 
            LoadBuilderManagerBase amanagerLoadBuilder)
            : base(aapplicationmodel, amanagerLoadBuilder)
        {
        }
    }
}
