/*
 * Shows the calculation summary viewer as a modal dialog for the scenario ID given at
 * construction. The form model is built from the generic application model, that scenario ID and a
 * fixed engine name string. The method returns true only when the dialog closes with OK; any other
 * dialog result gives false.
 */
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;

using SyrofenFramework = Syrofen.Support.Support.TextManager;
using AppModel = Syrofen.StormSewerProduct.Application.StormSewerProductApplicationModel;
using Model = Syrofen.StormSewer.Application.Scenarios.CalculationSummaryViewerFormModel;
using Form = Syrofen.StormSewer.Forms.Scenarios.CalculationSummaryViewerForm;

namespace Syrofen.StormSewerProduct.Support.Actions.Reports
{
   public class OpenDWCalculationDetailedSummaryAction : ActionBase<bool, IQueryApplicationState>
   {

      #region Constructors 
      public OpenDWCalculationDetailedSummaryAction(IQueryApplicationState queryApplicationState, int scenarioID) : base("DWContinuitySummaryAction", queryApplicationState)
      {
         // The scenario is fixed by the caller when the action is created, not looked up when
         // ExecuteImpl runs.
         ActiveScenarioID = scenarioID;
      }
      #endregion

      #region Methods 
      protected override bool ExecuteImpl(IQueryApplicationState queryApplicationState)
      {
         IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
         // The engine name is a constant here, so every run builds the summary for this one
         // engine, whatever engine the project uses.
         var modelingEngineName = "IxsalioProductEngine";
         Model formModel = new Model(applicationModel, ActiveScenarioID, modelingEngineName);

         Form form = new Form(formModel);
         return FormLibrary.ShowDialog(form, applicationModel.UserInterface.OwnerWindow) == DialogResult.OK;
      }
      #endregion

      #region Properties 
      private int ActiveScenarioID { get; set; }
      #endregion
   }

}
