/*
 * Opens the gutter catalog editor modally for the given element id. On acceptance it refreshes
 * gutter descriptions for catch basins and then for gutter links. Unlike most of the actions in
 * this folder, both OK and Yes count as acceptance and return the form model's selected element
 * id. Other results skip the refresh. The feature tracking mark and the form model come from the
 * graphical application model.
 */
using System;
using System.Windows.Forms;
using Syrofen.Drawing.Control.Support.Actions.Components;
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.StormSewer.Application.Support;
using Syrofen.Drawing.Control.Application;
using Syrofen.Framework.Application;

namespace Syrofen.StormSewer.Support.Actions.Components
{
   public class OpenCatalogGutterEditorAction : EditComponentActionBase
   {
      public OpenCatalogGutterEditorAction(IQueryGraphicalApplicationState queryApplicationState, int id)
         : base("OpenCatalogGutterEditorAction", queryApplicationState, id)
      {
      }

      protected override int ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
      {
          GraphicalApplicationModel storm = queryApplicationState.QueryApplicationModel<GraphicalApplicationModel>();
         // The mark is recorded before the form opens, so a cancelled dialog is still tracked.
         storm.LicensedFeatureSet.FeatureTrackingMark(this.FeatureTrackingMark);

         IDomainProject project = queryApplicationState.QueryCurrentProject<IDomainProject>();
         CatalogGutterEditorFormModel formModel = new CatalogGutterEditorFormModel(storm, ElementId);
         StormSewer.Forms.Support.CatalogGutterEditorForm form =
            new StormSewer.Forms.Support.CatalogGutterEditorForm(formModel);

         DialogResult r = FormLibrary.ShowDialog(form, storm.UserInterface.OwnerWindow);
         if (r == DialogResult.OK || r == DialogResult.Yes)
         {
            // Catch basin and gutter link descriptions are refreshed separately, one action per element type. Both
            // run on any accepted close.
            storm.GetActionFactory<StormSewerActionFactory>().GetUpdateGutterDescriptionsAction((int)Syrofen.Domain.DomainElementType.CatchBasinElementManager).Execute();
            storm.GetActionFactory<StormSewerActionFactory>().GetUpdateGutterDescriptionsAction((int)Syrofen.Domain.DomainElementType.GutterLinkElementManager).Execute();

            // The id is returned only after both refresh actions have executed, so the caller gets
            // it after the descriptions are updated.
            return formModel.SelectedElementId;
         }

         // Cancel or any other dialog result skips both refreshes and returns -2.
         return -2;
      }

      protected override Guid FeatureTrackingMark
      {
         get { return Framework.Application.FeatureTrackingGUIDs.ComponentsGutterCatalog; }
      }
   }
}
