/*
 * Opens the continuity summary viewer for a scenario as a modal dialog, but only when the active
 * scenario's numerical engine is the dynamic engine. ExecuteImpl reads the application model and
 * the current project's data set, then builds the form model from the constructor's scenario ID
 * and a fixed engine name. After that it checks the engine. On a mismatch it shows a warning owned
 * by the main window and returns false. Otherwise it returns true only when the dialog closes with
 * OK.
 */
using System;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.StormSewer.Application;
using Syrofen.StormSewer.Application.Scenarios;
using Syrofen.StormSewer.Forms.Scenarios;
using Syrofen.StormSewerProduct.Application;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Support.Actions.Reports
{
   public class OpenDWCalculationSummaryAction : ActionBase<bool, IQueryApplicationState>
   {
      #region Constructors 

      public OpenDWCalculationSummaryAction(IQueryApplicationState queryApplicationState, int activeScenarioID) : base("DWContinuitySummaryAction", queryApplicationState)
      {
         ActiveScenarioID = activeScenarioID;
      }

      #endregion

      #region Methods 

      protected override bool ExecuteImpl(IQueryApplicationState queryApplicationState)
      {
         IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
         IDomainDataSet domainDataSet = queryApplicationState.QueryCurrentProject<IDomainProject>().DomainDataSet;
         // The form model is created before the engine check, so it also exists on the warning
         // path, where it is never shown.
         ContinuitySummaryViewerFormModel continuitySummaryViewerFormModel = new ContinuitySummaryViewerFormModel(applicationModel, ActiveScenarioID, "IxsalioProductEngine");

         // The engine is looked up for the scenario that is active in the data set at this moment.
         // It is compared with the exact string CivilStormDynamicEngine using ordinal,
         // case-sensitive inequality, so any other name gives the warning.
         if (ActiveEngineLibrary.GetActiveNumericalEngineName(domainDataSet, domainDataSet.ScenarioManager.ActiveScenarioID) != "CivilStormDynamicEngine")
         {

            MessageBoxLibrary.ShowWarning(applicationModel.UserInterface.OwnerWindow as IWin32Window,
               TextManager.Current["SSP_WrongResultsForEngine"], applicationModel.Description.Label);

            return false;
         }

         ContinuitySummaryViewerForm form = new ContinuitySummaryViewerForm(continuitySummaryViewerFormModel);
         return FormLibrary.ShowDialog(form, applicationModel.UserInterface.OwnerWindow) == DialogResult.OK;
      }

      #endregion

      #region Properties 
      /// <summary>
      /// Scenario ID from the constructor, passed to the form model on each run.
      /// </summary>
      private Int32 ActiveScenarioID { get; set; }
      #endregion
   }

}
