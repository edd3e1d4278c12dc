/*
 * Abstract docking user-control model for one numerical engine type. The engine type name becomes
 * the control's name, and the engine type id is kept for building a list view model. That list
 * view model is created once, listens on the scenario and project event channels, and is released
 * in Dispose.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Application
{
    public abstract class CalculationOptionsManagerUserControlModel : SyrofenDockingUserControlModel
    {
        protected CalculationOptionsManagerListViewModel listview;
        /// <summary>
        /// -1 only until the constructor stores the engine type id.
        /// </summary>
        private int enginetypeid = -1;

        public CalculationOptionsManagerUserControlModel(IDomainApplicationModel application, string numericalEngineTypeName, int engineTypeID)
            : base(numericalEngineTypeName, application)
        {
            enginetypeid = engineTypeID;
        }

        public IScenarioEventChannel ScenarioEventChannel
        {
            get { return ((DomainApplicationModel)ApplicationModel).ScenarioEventChannel; }
        }

        public int EngineTypeID
        {
            get { return enginetypeid; }
        }

        /// <summary>
        /// Want to make the protected DomainApplicationModel member of this class visible to other namespaces
        /// </summary>
        public IDomainApplicationModel AppModel
        {
            get { return DomainApplicationModel; }
        }

        /// <summary>
        /// Creates the list view model on first call and returns the same instance after that until
        /// Dispose clears it. Its id is EngineTypeID + 100, so engine type 3 gives 103.
        /// </summary>
        public virtual CalculationOptionsManagerListViewModel NewCalculationOptionsManagerListViewModel()
        {
            if (listview == null)
            {
                listview = new CalculationOptionsManagerListViewModel(
                    Name,
                    EngineTypeID + 100,
                    new IEventChannel[] { ScenarioEventChannel, ProjectEventChannel },
                    ((DomainApplicationModel)ApplicationModel).SupportElementEventChannel,
                    null, 
                    (IDomainProject)((DomainApplicationModel)ApplicationModel).ProjectManager.CurrentProject);
            }

            return listview;
        }

        public override void Dispose()
        {
            if (listview != null)
            {
                listview.Dispose();
                listview = null;
            }

            base.Dispose();
        }
    }
}
