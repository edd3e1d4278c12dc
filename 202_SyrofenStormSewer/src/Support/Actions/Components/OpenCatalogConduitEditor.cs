/*
 * Opens the catalog conduit editor as a modal dialog for one element id. If the dialog is
 * accepted, it also refreshes conduit descriptions through the storm sewer action factory.
 * ExecuteImpl records a feature tracking mark and builds the form model from the graphical
 * application model and its editor form model factory. It then shows the form over the owner
 * window and maps the dialog result to the id it returns.
 */
using System;
using System.Windows.Forms;
using Syrofen.Drawing.Control.Support.Actions.Components;
using Syrofen.Drawing.Control.Support;
using Syrofen.Drawing.Domain;
using Syrofen.DesignStandards.Forms;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.StormSewer.Application;
using Syrofen.Drawing.Control.Application;
using Syrofen.Framework.Application;

namespace Syrofen.StormSewer.Support.Actions.Components
{
   public class OpenCatalogConduitEditor : EditComponentActionBase
   {
      public OpenCatalogConduitEditor(String name, IQueryGraphicalApplicationState queryApplicationState, int catalogConduitID)
         : base(name, queryApplicationState, catalogConduitID)
      {            
      }

      protected override int ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
      {
          GraphicalApplicationModel storm = queryApplicationState.QueryApplicationModel<GraphicalApplicationModel>();
         IDomainProject project = queryApplicationState.QueryCurrentProject<IDomainProject>();

         // The mark is recorded before the dialog opens, so the feature is tracked even when the
         // user cancels.
         storm.LicensedFeatureSet.FeatureTrackingMark(this.FeatureTrackingMark);

         CatalogConduitEditorFormModel formModel =
            new CatalogConduitEditorFormModel(storm, (StormSewerEditorFormModelFactory)storm.EditorFormModelFactory, ElementId);
         StormSewer.Forms.Support.Hydraulics.CatalogConduitEditorForm form =
            new Forms.Support.Hydraulics.CatalogConduitEditorForm(formModel);

         DialogResult r = FormLibrary.ShowDialog(form, storm.UserInterface.OwnerWindow);
         // OK and Yes both trigger the refresh, but only Yes returns the selection below. Closing
         // with OK refreshes descriptions and still yields -2.
         if (r == DialogResult.OK || r == DialogResult.Yes)
         {
            IDomainElementManager cblManager = project.DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager);
            storm.GetActionFactory<StormSewerActionFactory>().GetUpdateConduitDescriptionsAction(true, false, false, true).Execute();
         }

         // Yes returns formModel.SelectedElementId; OK, Cancel and any other result return -2.
         return r == DialogResult.Yes ? formModel.SelectedElementId : -2;
      }

      protected override Guid FeatureTrackingMark
      {
         get { return Framework.Application.FeatureTrackingGUIDs.ComponentsConduitCatalog; }
      }
   }
}
