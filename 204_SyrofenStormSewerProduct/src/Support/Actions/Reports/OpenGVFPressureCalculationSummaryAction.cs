/*
 * Shows the detailed calculation summary editor as a modeless form for the scenario ID given at
 * construction. The form model gets the application model, that scenario ID and the feature
 * manager from the graphical application state. The form is handed to the modeless form registry
 * under its form type instead of being shown as a dialog. For that reason the method returns
 * without waiting for the user and always reports true.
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
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Syrofen.StormSewerProduct.Application;
using Syrofen.StormSewerProduct.Forms.Results.Scenarios;

using SyrofenFramework = Syrofen.Support.Support.TextManager;
using AppModel = Syrofen.StormSewerProduct.Application.StormSewerProductApplicationModel;
using Form = Syrofen.StormSewerProduct.Forms.Results.Scenarios.ConvexDetailedCalculationSummaryEditorForm;
using ParentModel = Syrofen.StormSewerProduct.Application.StormSewerProductParentFormUIModel;
using FormModel = Syrofen.StormSewerProduct.Application.Results.Scenarios.ConvexDetailedCalculationSummaryEditorFormModel;
using Syrofen.Framework.Adapting;

namespace Syrofen.StormSewerProduct.Support.Actions.Reports
{
   public class OpenGVFPressureCalculationSummaryAction : ActionBase<bool, IQueryGraphicalApplicationState>
   {

      #region Constructors 
      public OpenGVFPressureCalculationSummaryAction(IQueryGraphicalApplicationState queryApplicationState, Int32 activeScenarioID) : base("OpenConvexCalculationSummary", queryApplicationState)
      {
         // The scenario is fixed when the action is created and passed to the form model each time
         // ExecuteImpl runs.
         ActiveScenarioID = activeScenarioID;
      }
      #endregion

      #region Methods 
      protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
      {
         IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
         IFeatureManager featureManager = queryApplicationState.QueryFeatureManager<IFeatureManager>();

         // The feature manager is queried from the graphical state and passed to the form model
         // together with the scenario ID.
         FormModel formModel = new FormModel(applicationModel, ActiveScenarioID, featureManager);

         // The registry receives a factory rather than a finished form, so it controls when the
         // form is built. The lambda captures the formModel created above, so a form built from it
         // uses this run's model.
         ModelessFormRegistry.Current.ShowForm(typeof(Form), () => new Form(formModel), applicationModel.UserInterface.OwnerWindow);
         // This does not reflect any choice the user makes in the form.
         return true;
      }
      #endregion

      #region Properties 
      private Int32 ActiveScenarioID { get; set; }
      #endregion
   }

}
