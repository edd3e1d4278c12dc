using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Control.Support.Actions.Drawing
{
    /// <summary>
    /// Encapsulated action of having user select drawing element, found at the moment the select tool was used.
    /// </summary>
    public class FindSelectedDrawingElementsAction : ActionBase<ElementIdentifier[], IQueryApplicationState>
    {
        #region Fields

        private readonly object m_data;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance of a FindSelectedDrawingElementsAction that derives from <see cref="ActionBase{TResult, TQueryModel}"/>
        /// </summary>
        /// <param name="queryApplicationState">Interface used to query the application state.</param>
        /// <param name="data">Data passed to the action, normally containing an array of models.</param>
        public FindSelectedDrawingElementsAction(IQueryApplicationState queryApplicationState, object data)
            : base("SelectFromDrawingAction", queryApplicationState)
        {
            m_data = data;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Executes action to retrieved the user selected drawing item, found at the moment the select tool was used.
        /// </summary>
        /// <param name="queryApplicationState">Interface used to query the application state.</param>
        /// <returns>Value indicating whether this action's underlying implementation was executed.</returns>
        protected override ElementIdentifier[] ExecuteImpl(IQueryApplicationState queryApplicationState)
        {
            // Anything other than an object array gives null rather than an exception.
            if (m_data == null || !(m_data is object[]))
                return null;

            object[] objects = (object[])m_data;

            //first data passed in we pass to user control model just in case it's different than our global model
            IApplicationModel model = (IApplicationModel)objects[0];
            IMappingApplicationModel hammerAppModel = (IMappingApplicationModel)model;

            //second data passed in is active project so we can still process action if the current project is different than active project (global project)
            IProject proj = (IProject)objects[1];
            IDomainProject hammerProj = (IDomainProject)proj;

            ElementIdentifier[] featureIdentifiers;

            // Selection is read through the passed model and project, so it works when they differ
            // from the global ones.
            hammerAppModel.FeatureManager.GetSelectedElementIdentifiers(hammerProj, out featureIdentifiers);

            return featureIdentifiers;
        }

        #endregion
    }
}
