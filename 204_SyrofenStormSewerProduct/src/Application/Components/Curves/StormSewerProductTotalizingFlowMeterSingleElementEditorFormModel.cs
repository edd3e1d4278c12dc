/*
 * Adapts the totalizing flow meter editor form to the storm sewer product by supplying storm sewer
 * processors in place of the base ones. Both factory overrides build their processor from four
 * things: the current project's domain data set, the meter's element ids, the caller's progress
 * indicator and the active scenario id. Results therefore follow whichever scenario is active when
 * the base form asks for a processor.
 */
using Syrofen.Framework.Application;
using Syrofen.Mapping.Support;
using Syrofen.StormSewerProduct.Support.Components.Curves;
using Syrofen.Support.User;
using Syrofen.Water.Forms.Application.Components.Curves;
using Syrofen.Water.Forms.Support.Components.Curves;
		
namespace Syrofen.StormSewerProduct.Application.Components.Curves
{
	public class StormSewerProductTotalizingFlowMeterSingleElementEditorFormModel : TotalizingFlowMeterSingleElementEditorFormModel
	{
		public StormSewerProductTotalizingFlowMeterSingleElementEditorFormModel(bool allowSave, TotalizingFlowMeterElement atfmElement, IApplicationModel aapplicationModel, IFeatureManager afeatureManager, object applicationLockContext) : base(allowSave, atfmElement, aapplicationModel, afeatureManager, applicationLockContext)
		{
		}

		/// <summary>
		/// Casts the current project to IDomainProject once for the data set and once for its
		/// scenario manager. It is called whenever the base form needs a fresh summary processor.
		/// </summary>
		protected override TotalizingFlowMeterProcessor NewTotalizingFlowMeterProcessor( IProgressIndicator aprogressIndicator )
		{
			return new StormSewerProductTotalizingFlowMeterProcessor( (DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject).DomainDataSet, TotalizingFlowMeter.ElementIds, aprogressIndicator, (DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject).ScenarioManager.ActiveScenarioID);
		}

		protected override TotalizingFlowMeterDetailsProcessor NewTotalizingFlowMeterDetailsProcessor( IProgressIndicator aprogressIndicator )
		{
			// Same inputs as the summary processor, but this one reads the active scenario id
			// through the data set's scenario manager.
			return new StormSewerProductTotalizingFlowMeterDetailsProcessor( (DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject).DomainDataSet, TotalizingFlowMeter.ElementIds, aprogressIndicator, (DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject).DomainDataSet.ScenarioManager.ActiveScenarioID );
		}
	}
}
