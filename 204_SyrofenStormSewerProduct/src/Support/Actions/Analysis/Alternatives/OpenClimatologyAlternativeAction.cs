using System;
using System.Windows.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.StormSewerProduct.Application.Alternatives;
using Syrofen.StormSewerProduct.Forms.Alternatives;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer.Library;

namespace Syrofen.StormSewerProduct.Support.Actions.Analysis.Alternatives
{
   /// <summary>
   /// An action that opens the climatology alternative editor.
   /// </summary>
   public class OpenClimatologyAlternativeAction : FeatureTrackingActionBase<bool, IQueryApplicationState>
   {
      #region Constructors

      /// <summary>
      /// Initializes a new instance of the action.
      /// </summary>
      /// <param name="queryApplicationState">Query Application State.</param>
      /// <param name="rainfallAlternativeID">Rainfall alternative id to display on form.</param>
      /// <param name="beginOnAdjustments">A flag indicating whether the form should 
      /// be opened on the adjustments tab.</param>
      public OpenClimatologyAlternativeAction(IQueryApplicationState queryApplicationState, int rainfallAlternativeID,
         bool beginOnAdjustments) :
         base(@"OpenClimatologyAlternativeAction", queryApplicationState)
      {
         // Both values are fixed here, but the alternative id may be replaced on first run when it
         // is zero or negative.
         BeginOnAdjustmentsTab = beginOnAdjustments;
         RainfallAlternativeID = rainfallAlternativeID;
      }

      #endregion

      #region Overrides

      /// <summary>
      /// Handles the actual implementation of the action.
      /// </summary>
      /// <param name="queryApplicationState">The application state.</param>
      /// <returns>Returns the status of the run. On success, returns true.</returns>
      protected override bool ExecuteImpl(IQueryApplicationState queryApplicationState)
      {
         // A non-positive id means no alternative was given, so the active scenario's climatology
         // rainfall-runoff alternative is used instead. The resolved id is stored back, so later
         // runs of this instance skip this lookup.
         if (RainfallAlternativeID <= 0)
         {
            IDomainProject domainProject = queryApplicationState.QueryCurrentProject<IDomainProject>();
            IScenario scenario = (IScenario) domainProject.DomainDataSet.ScenarioManager.Element(
                                                domainProject.DomainDataSet.ScenarioManager.ActiveScenarioID);
            // The cast assumes the scenario manager's element for the active scenario id
            // implements IScenario; any other type throws here.
            RainfallAlternativeID = scenario.AlternativeID((int)AlternativeType.RainfallRunoffAlternative);
         }

         // The feature use is marked before the form is built, so it is recorded even if building
         // or showing the form fails.
         IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();

         // Add Feature Tracking Mark
         applicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingMark);

         ClimatologyRainfallRunoffSystemAlternativeEditorFormModel formModel =
            new ClimatologyRainfallRunoffSystemAlternativeEditorFormModel(applicationModel,
                                                                          RainfallAlternativeID);
         // The adjustments flag only chooses the tab the form opens on; the alternative shown
         // still comes from the form model.
         ClimatologyRainfallRunoffSystemAlternativeEditorForm form =
            new ClimatologyRainfallRunoffSystemAlternativeEditorForm(formModel,
                                                                      BeginOnAdjustmentsTab);
         // Only an OK result counts as success; closing or cancelling the dialog returns false
         // even if the form changed nothing.
         return FormLibrary.ShowDialog(form, applicationModel.UserInterface.OwnerWindow, true) == DialogResult.OK;
      }

      /// <summary>
      /// Gets the feature tracking GUID.
      /// </summary>
      protected override Guid FeatureTrackingMark
      {
         get
         {
            return FeatureTrackingGUIDs.ComponentsSWMMExtClimatology;
         }
      }
      #endregion

      #region Private Properties

      /// <summary>
      /// Rainfall alternative id to display on form.
      /// </summary>
      private int RainfallAlternativeID { get; set; }

      /// <summary>
      /// A flag indicating whether the form should be opened
      /// on the adjustments tab.
      /// </summary>
      private bool BeginOnAdjustmentsTab { get; }

      #endregion
   }
}
