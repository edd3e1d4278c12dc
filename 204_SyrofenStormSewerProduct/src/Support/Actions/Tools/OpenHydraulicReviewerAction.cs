/*
 * Opens the hydraulic reviewer as a modeless window and gives it a callback that selects and zooms
 * to a model element by ID. The callback checks the ID in steps: it must be positive, exist, be a
 * domain element and be held by its type's manager. It silently does nothing when any check fails.
 * The project and feature manager are queried each time the callback runs rather than when the
 * action executes, so it acts on whichever project is current at that moment.
 */
using Syrofen.Domain;
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Syrofen.StormSewerProduct.Application.Tools;
using Syrofen.StormSewerProduct.Forms.Tools;

namespace Syrofen.StormSewerProduct.Support.Actions.Tools
{
    public class OpenHydraulicReviewerAction : ActionBase<bool, IQueryGraphicalApplicationState>
    {
        public OpenHydraulicReviewerAction(IQueryGraphicalApplicationState queryApplicationState)
            : base("OpenHydraulicReviewerAction", queryApplicationState)
        {
        }

        protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
        {
            IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();

            HydraulicReviewerParentFormModel parentFormModel = new HydraulicReviewerParentFormModel(applicationModel,
                new ZoomToElementHandler(delegate(int elementID)
                {
                    // IDs below 1 are treated as no element and ignored.
                    if (elementID < 1)
                    {
                        return;
                    }
                    IDomainProject domainProject = queryApplicationState.QueryCurrentProject<IDomainProject>();
                    IFeatureManager featureManager = queryApplicationState.QueryFeatureManager<IFeatureManager>();

                    if (domainProject.DomainDataSet.Exists(elementID))
                    {
                        ModelingElementType elementType = domainProject.DomainDataSet.ModelingElementType(elementID);

                        // Only domain elements are selected; other modeling element kinds are
                        // skipped.
                        if (elementType == ModelingElementType.DomainElement)
                        {
                            int domainElementTypeID = domainProject.DomainDataSet.DomainElementTypeID(elementID);
                            IDomainElementManager manager = domainProject.DomainDataSet.DomainElementManager(domainElementTypeID);

                            // The manager for the type may be null or may not hold the ID, and in
                            // either case nothing is selected.
                            if (manager != null && manager.Exists(elementID))
                            {
                                SelectionSetItemCollection selectionSetItemCollection = new SelectionSetItemCollection();

                                // A one-item selection set that pairs the element's type ID with a
                                // collection holding just this ID.
                                selectionSetItemCollection.Add(new SelectionSetItem(domainElementTypeID, new HmIDCollection(new int[] { elementID })));

                                // Selection comes before zooming, and both calls use the same
                                // selection set.
                                featureManager.SelectElements(domainProject, selectionSetItemCollection, true);
                                featureManager.ZoomToElements(domainProject, selectionSetItemCollection);
                            }
                        }
                    }
                })

            );

            // The form is shown through the modeless form registry under its type and is built by
            // a delegate that captures the parent model created above.
            ModelessFormRegistry.Current.ShowForm(
                typeof(HydraulicReviewerParentForm),
                delegate()
                {
                    return new HydraulicReviewerParentForm(parentFormModel);
                },
                applicationModel.UserInterface.OwnerWindow
            );

            return true;
        }
    }
}
