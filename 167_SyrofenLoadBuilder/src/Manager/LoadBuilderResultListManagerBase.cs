/*
 * Base for grids that list load build results: it keeps the LoadBuildResult it is given and
 * exposes it to subclasses. The field is assigned before the virtual InitializeResultListManager
 * hook runs, so overrides can read LoadBuildResults, although they run before the subclass
 * constructor body does.
 */
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms.Grid;
using Syrofen.LoadBuilder.Calculations;

namespace Syrofen.LoadBuilder.Manager
{
    public abstract class LoadBuilderResultListManagerBase : ObjectListManagerBase
    {
        private LoadBuildResult m_loadBuildResult;

        public LoadBuilderResultListManagerBase(LoadBuildResult loadBuildResult)
        {
            m_loadBuildResult = loadBuildResult; 
            InitializeResultListManager();
        }

        protected virtual void InitializeResultListManager()
        {            
        }

        protected override object NewElement(object[] args)
        {
            return null;
        }       

        protected override void SetDefaultValues(int index)
        {
        }

        protected LoadBuildResult LoadBuildResults
        {
            get 
            {
                return m_loadBuildResult;
            }
        }
    }
}
