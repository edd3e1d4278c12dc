/*
 * Shows the culvert inlet coefficient editor modally for one element id, after recording the
 * feature tracking mark. It returns the id selected in the form model when the dialog closes with
 * OK or Yes, and -2 otherwise. The form model is built from the graphical application model.
 */
using System;
using System.Windows.Forms;
using Syrofen.Drawing.Control.Support.Actions.Components;
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.StormSewer.Application;
using Syrofen.StormSewer.Application.Components.Hydraulics;
using Syrofen.StormSewer.Forms.Components.Hydraulics;
using Syrofen.Drawing.Control.Application;
using Syrofen.Framework.Application;

namespace Syrofen.StormSewer.Support.Actions.Components
{
    public class OpenCulvertInletCoefficientEditor : EditComponentActionBase
   {
        public OpenCulvertInletCoefficientEditor(IQueryGraphicalApplicationState queryApplicationState, int id)
         : base("OpenCulvertInletCoefficientEditor", queryApplicationState, id)
      {
      }

      protected override int ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
      {
          GraphicalApplicationModel storm = queryApplicationState.QueryApplicationModel<GraphicalApplicationModel>();
         storm.LicensedFeatureSet.FeatureTrackingMark(this.FeatureTrackingMark);

         IDomainProject project = queryApplicationState.QueryCurrentProject<IDomainProject>();
         CulvertInletCoefficientsFormModel formModel = new CulvertInletCoefficientsFormModel(storm, ElementId);

         // The using block disposes the form when the method returns, including the return made
         // from inside the block.
         using (CulvertInletCoefficientsForm form = new CulvertInletCoefficientsForm(formModel))
         {
           // An extra false argument is passed to ShowDialog here, unlike the two-argument calls
           // in the other editors in this folder.
           DialogResult r = FormLibrary.ShowDialog(form, storm.UserInterface.OwnerWindow, false);

           // For example, OK returns formModel.SelectedElementId and Cancel returns -2.
           return r == DialogResult.OK || r == DialogResult.Yes ? formModel.SelectedElementId : -2;
         }
      }

      protected override Guid FeatureTrackingMark
      {
         get { return Framework.Application.FeatureTrackingGUIDs.ComponentsInletCoefficients; }
      }
   }
}
