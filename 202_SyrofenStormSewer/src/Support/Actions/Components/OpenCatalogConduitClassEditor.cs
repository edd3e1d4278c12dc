/*
 * Opens the modal catalog conduit class editor for the element ID given to the constructor, after
 * recording the conduit catalog feature mark. When the dialog closes with OK or Yes, it runs the
 * conduit description update action so conduits reflect the edited catalog. Any other result skips
 * that refresh. The action returns the undefined tab page ID in every case.
 */
using System.Windows.Forms;

using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Control.Support;
using Syrofen.Drawing.Control.Support.Actions.Components;
using Syrofen.Support.Support;
using Syrofen.Domain;

using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Library;

using Syrofen.StormSewer.Application.Components.CatalogConduitClasses;
using Syrofen.StormSewer.Forms.Components.CatalogConduitClasses;
using System;
using Syrofen.StormSewer.Application;
using Syrofen.StormSewer.Forms;

namespace Syrofen.StormSewer.Support.Actions.Components
{
    public class OpenCatalogConduitClassEditor : EditComponentActionBase
    {

        #region Constructors
        /// <summary>
        /// catalogConduitID is passed to the base class and read back as ElementId when the form
        /// model is built.
        /// </summary>
        public OpenCatalogConduitClassEditor(string name, IQueryGraphicalApplicationState queryApplicationState, int catalogConduitID) :
            base(name, queryApplicationState, catalogConduitID)
        {

        }
        #endregion

        #region ActionImpl implementation

        protected override int ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
        {

            IDomainApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<GraphicalApplicationModel>();
            applicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingMark);
            IDomainProject project = queryApplicationState.QueryCurrentProject<IDomainProject>();

            CatalogConduitClassFormModel catalogConduitClassFormModel =
                new CatalogConduitClassFormModel(applicationModel, ElementId);

            CatalogConduitClassForm catalogConduitClassForm =
                new CatalogConduitClassForm(catalogConduitClassFormModel);

            // ShowDialog blocks until the editor closes, so the refresh below sees the editor's
            // final changes.
            DialogResult result = FormLibrary.ShowDialog(catalogConduitClassForm, applicationModel.UserInterface.OwnerWindow);

            if (result == DialogResult.OK || result == DialogResult.Yes)
            {
                IDomainElementManager dem = project.DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager);

                //Refresh conduit descriptions
                StormSewerActionFactory actionfactory = applicationModel.GetActionFactory<StormSewerActionFactory>();
                // The update runs synchronously before this action returns; OpenPipeInventory
                // calls the same factory method with a different flag combination.
                actionfactory.GetUpdateConduitDescriptionsAction(true, false, false, true).Execute();
            }

            // The same value is returned whatever the dialog result, so callers never get a
            // specific tab page back.
            return Syrofen.StormSewer.Application.StormSewerEditorFormModel.UndefinedTabPageID;
        }

        /// <summary>
        /// Recorded through the licensed feature set at the start of ExecuteImpl.
        /// </summary>
        protected override System.Guid FeatureTrackingMark
        {
            get { return FeatureTrackingGUIDs.ComponentsConduitCatalog; }
            
        }
        #endregion

    }
}
