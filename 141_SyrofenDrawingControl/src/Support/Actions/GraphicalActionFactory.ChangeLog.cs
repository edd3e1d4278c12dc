using System;
using Syrofen.Domain;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.ChangeLog;
using Syrofen.Framework.ChangeLog.Forms;
using Syrofen.Framework.ChangeLog.Forms.Support.Actions;
using Syrofen.Framework.Support;
using Syrofen.Mapping;
using Syrofen.Support.User;

namespace Syrofen.Drawing.Control.Support.Actions
{
    public partial class GraphicalActionFactory
    {
        public OpenTrackChangesPasswordAction GetOpenTrackChangesPasswordAction(bool isUnlocking)
        {
            return new OpenTrackChangesPasswordAction(GetQueryApplicationState<IQueryApplicationState>(), isUnlocking);
        }

        /// <summary>
        /// Opens the password prompt in the mode matching the current project's lock: unlocking
        /// when change tracking is locked, locking otherwise. This needs a current project; with no
        /// open project the data set lookup fails.
        /// </summary>
        public OpenTrackChangesPasswordAction GetOpenTrackChangesPasswordAction()
        {
            IQueryApplicationState queryApplicationState = GetQueryApplicationState<IQueryApplicationState>();
            IDomainProject domainProject = queryApplicationState.QueryCurrentProject<IDomainProject>();
            return GetOpenTrackChangesPasswordAction(domainProject.DomainDataSet.ChangeTrackingLocked);
        }

        public DefaultChangeTrackingOptionsAction GetDefaultChangeTrackingAction(Boolean resetShowPrompt)
        {
            return new DefaultChangeTrackingOptionsAction(GetQueryApplicationState<IQueryApplicationState>(), resetShowPrompt);
        }

        public OpenChangeLogAction GetOpenChangeLogAction()
        {
            return GetOpenChangeLogAction(null);
        }

        /// <summary>
        /// An element ID of 0 is passed through to mean no particular element.
        /// </summary>
        public OpenChangeLogAction GetOpenChangeLogAction(IMessageQuestionHandler messageQuestionHandler)
        {
            return GetOpenChangeLogAction(0, messageQuestionHandler);
        }

        public OpenChangeLogAction GetOpenChangeLogAction(Int32 elementID)
        {
            return GetOpenChangeLogAction(elementID, null);
        }

        /// <summary>
        /// The project is captured now, when the action is built. Requests that arrive after
        /// another project becomes current are ignored by the zoom handler below.
        /// </summary>
        public OpenChangeLogAction GetOpenChangeLogAction(Int32 elementID, IMessageQuestionHandler messageQuestionHandler)
        {
            IDomainManager domainManager = GetQueryApplicationState<IQueryGraphicalApplicationState>().QueryLayoutController<LayoutControllerBase>().DomainManager;
            ISelectionInteraction selectionInteraction = GetQueryApplicationState<IQueryGraphicalApplicationState>().QueryFeatureManager<FeatureManagerBase>();
            // The domain manager may not support selection sets, in which case the action receives
            // null here.
            ISelectionSetInteraction selectionSetInteraction = domainManager as ISelectionSetInteraction;
            ISelectedElementsProvider selectedElementsProvider = GetQueryApplicationState<IQueryGraphicalApplicationState>().QueryFeatureManager<FeatureManagerBase>();
            IDomainProject currentProject = GetQueryApplicationState<IQueryApplicationState>().QueryCurrentProject<IDomainProject>();

            // Zoom handler given to the change log. It centres the view on the element at the
            // current zoom level and never changes the scale.
            ZoomToElementHandler zoomToElementHandler = (Int32 id) =>
            {
                //Project Application model
                IDomainApplicationModel pam = GetQueryApplicationState<IQueryApplicationState>().QueryApplicationModel<IDomainApplicationModel>();
                // The change log can outlive a project switch; zooming with a stale project would
                // address elements of a different data set.
                if (currentProject != pam.ProjectManager.CurrentProject) return;
                
                // IDs of zero or below, and IDs no longer in the data set, such as deleted
                // elements, are ignored without a message.
                if (id > 0 && ((IDomainDataSetGISIDLinks)currentProject.DomainDataSet).IsElementAvailable(id))
                {
                    // Only domain elements have a drawable type to centre on; other modeling
                    // element kinds are skipped.
                    if (currentProject.DomainDataSet.ModelingElementType(id) == ModelingElementType.DomainElement)
                    {
                        // The layout controller is fetched again at call time rather than
                        // captured, so the current controller is used.
                        LayoutControllerBase lcb = GetQueryApplicationState<IQueryGraphicalApplicationState>().QueryLayoutController<LayoutControllerBase>();
                        Int32 domainElementTypeId = currentProject.DomainDataSet.DomainElementTypeID(id);
                        lcb.FeatureManager.CenterOn(currentProject, domainElementTypeId, id, lcb.FeatureManager.GetCurrentZoom());
                    }
                }
            };

            return new OpenChangeLogAction(GetQueryApplicationState<IQueryApplicationState>(), elementID, selectionSetInteraction, selectedElementsProvider, selectionInteraction, zoomToElementHandler);
            
        }

        public TrackChangesAction GetTrackChangesAction(bool showPrompt)
        {
            return GetTrackChangesAction(showPrompt, null);
        }

        /// <summary>
        /// A null question handler is allowed; the shorter overloads pass null.
        /// </summary>
        public TrackChangesAction GetTrackChangesAction(bool showPrompt, IMessageQuestionHandler messageQuestionHandler)
        {
            return new TrackChangesAction(GetQueryApplicationState<IQueryApplicationState>(), showPrompt, messageQuestionHandler);
        }

        public TrackChangesAction GetTrackChangesAction(bool showPrompt, bool changeTrackingEnabled, bool onProjectOpen)
        {
            return GetTrackChangesAction(showPrompt, changeTrackingEnabled, onProjectOpen, null);
        }

        /// <summary>
        /// Explicit form used when opening a project or setting tracking directly instead of
        /// toggling it.
        /// </summary>
        public TrackChangesAction GetTrackChangesAction(bool showPrompt, bool changeTrackingEnabled, bool onProjectOpen, IMessageQuestionHandler messageQuestionHandler)
        {
            return new TrackChangesAction(GetQueryApplicationState<IQueryApplicationState>(), showPrompt, changeTrackingEnabled, onProjectOpen, messageQuestionHandler);
        }
    }
}
