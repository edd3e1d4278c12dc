/*
 * Opens the iModel publishing dialog for the elements currently selected in the drawing.
 * ExecuteImpl reads the application model, graphical project and feature manager from the state
 * and collects the selected element identifiers. It then builds an IModelPublishingFormModel in
 * filtered export mode, carrying the caller's Data, and shows it modally. The action returns true
 * only when the dialog closes with OK.
 */
using System.Windows.Forms;

using Syrofen.Domain.DataExchange.IModel.Forms.Application;
using Syrofen.Domain.DataExchange.IModel.Forms.Forms;
using Syrofen.Domain.DataExchange.IModel.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Control.Support.Actions.File
{
   /// <summary>
   /// Action initiated when publishing an iModel from the flextable.
   /// </summary>
   public class FlexTableExportAction : ActionBase<bool, IQueryGraphicalApplicationState>
   {
      /// <summary>
      /// Constructor
      /// </summary>
      /// <param name="queryApplicationState">Implements IQueryApplicationState Interface</param>
      /// <param name="data">Data which are added to the exportation formmodel</param>
      public FlexTableExportAction(IQueryGraphicalApplicationState queryApplicationState, object data)
         : base("FlexTableExportAction", queryApplicationState)
      {
         // Stored as given and passed unchanged into the publishing form model.
         Data = data;
      }

      /// <summary>
      /// Data to add to the export Form Model
      /// </summary>
      protected object Data
      {
         get;
         private set;
      }

      /// <summary>
      /// Executes this instance.
      /// </summary>
      /// <param name="queryApplicationState">Application state implementing IQueryGraphicalApplicationState.</param>
      /// <returns></returns>
      protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
      {
         IDomainApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IDomainApplicationModel>();
         Syrofen.Drawing.Domain.IGraphicalProject project = queryApplicationState.QueryCurrentProject<Syrofen.Drawing.Domain.IGraphicalProject>();
         Syrofen.Drawing.Domain.FeatureManagerBase featureManager = queryApplicationState.QueryFeatureManager<Syrofen.Drawing.Domain.FeatureManagerBase>();

         ElementIdentifier[] selectedElementIdentifiers;
         // The feature manager fills the identifiers of the current selection for this project,
         // and they become the form model's element set.
         featureManager.GetSelectedElementIdentifiers(project, out selectedElementIdentifiers);

         // ExportMode.Filtered and the Data payload are what set this form apart from other iModel
         // publishing entry points.
         IModelPublishingFormModel formModel = new IModelPublishingFormModel("IModelPublishingFormModelFlexTable",
            applicationModel, project, selectedElementIdentifiers, featureManager, featureManager,
            null, null, Data, false, ExportMode.Filtered);
         IModelPublishingForm exportForm = new IModelPublishingForm(formModel);
         bool doesContinue = false;
         // Any dialog result other than OK, such as a cancel, makes the action return false.
         if(FormLibrary.ShowDialog(exportForm, applicationModel.UserInterface.OwnerWindow, false) == DialogResult.OK)
         {
            doesContinue = true;
         }
         return doesContinue;
      }
   }
}
