/*
 * Opens the executive calculation summary form as a modal dialog. ExecuteImpl reads the
 * application model and queries the UI adapter as the product's parent form UI model. It builds
 * the form model from the application model and a handler created by that parent model's
 * NewZoomToElementHandler. The form is shown owned by the application's owner window. The method
 * returns true only when the dialog closes with OK.
 */
using System;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Drawing.Control.Support;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Syrofen.StormSewerProduct.Forms.Results.Scenarios;

using SyrofenFramework = Syrofen.Support.Support.TextManager;
using AppModel = Syrofen.StormSewerProduct.Application.StormSewerProductApplicationModel;
using FormModel = Syrofen.StormSewerProduct.Application.Results.Scenarios.ConvexCalculationExecutiveSummaryFormModel;
using Form = Syrofen.StormSewerProduct.Forms.Results.Scenarios.ConvexCalculationExecutiveSummaryForm;
using ParentModel = Syrofen.StormSewerProduct.Application.StormSewerProductParentFormUIModel;

namespace Syrofen.StormSewerProduct.Support.Actions.Reports
{
   public class OpenGVFCalculationSummaryAction : ActionBase<bool, IQueryGraphicalApplicationState>
   {

      #region Constructors 
      public OpenGVFCalculationSummaryAction(IQueryGraphicalApplicationState queryApplicationState, Int32 activeScenarioID) : base("OpenConvexCalculationSummary", queryApplicationState)
      {
         ActiveScenarioID = activeScenarioID;
      }
      #endregion

      #region Methods 
      protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
      {
         IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
         IFeatureManager featureManager = queryApplicationState.QueryFeatureManager<IFeatureManager>();
         // The UI adapter must be the storm sewer product parent form UI model for this query to
         // supply it. A new zoom handler is requested from it on each run.
         ParentModel parentModel = queryApplicationState.QueryUIAdapter<ParentModel>();

         FormModel formModel = new FormModel(applicationModel, parentModel.NewZoomToElementHandler());

         Form form = new Form(formModel);
         // FormLibrary.ShowDialog returns the dialog result. Any result other than OK, such as
         // Cancel or a closed window, yields false.
         return FormLibrary.ShowDialog(form, applicationModel.UserInterface.OwnerWindow) == DialogResult.OK;
      }
      #endregion

      #region Properties 
      private Int32 ActiveScenarioID { get; set; }
      #endregion
   }

}
