/*
 * Builds the input-data wizard page for a storm sewer load builder method, adding a flow
 * monitoring distribution page on top of the base pages. One constructor starts without a method;
 * the other receives an existing method to edit. NewWizardPageControlModel chooses between an
 * empty page picked by the method type and a page prefilled from the held method, and defers every
 * other method type to the base class.
 */
using Syrofen.Domain;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Application;

using Syrofen.LoadBuilder.Adapting;
using Syrofen.LoadBuilder.Application;
using Syrofen.LoadBuilder.Domain;
using Syrofen.LoadBuilder.Support;
using System.Windows.Forms;
using Syrofen.LoadBuilder.StormSewer.Domain;

using Syrofen.Framework.Manager;

namespace Syrofen.LoadBuilder.StormSewer.Application
{
	public class LoadBuilderSewerMethodInputDataWizardPageModel : LoadBuilderMethodInputDataWizardPageModel
	{
		#region Constructors

		public LoadBuilderSewerMethodInputDataWizardPageModel(
			IMessageHandler ahandler, 
			IListViewEditorModel alistviewmodel,
            InputDataContext acontext,
			IDisconnectedElementManager amanager,
			NumericPresentationManager anpm
		) :
			base(
				ahandler,
				alistviewmodel,
                acontext,
				amanager,
				anpm
			)
		{
		}

		/// <summary>
		/// Takes an existing method, which NewWizardPageControlModel reuses to prefill the page
		/// when its type matches the active method for new runs.
		/// </summary>
		public LoadBuilderSewerMethodInputDataWizardPageModel(
			IMessageHandler ahandler, 
			IListViewEditorModel alistviewmodel,
            InputDataContext acontext,
			IDisconnectedElementManager amanager,
			LoadBuildMethodBase amethod,
			NumericPresentationManager anpm
		) :
			base(
				ahandler,
				alistviewmodel,
                acontext,
				amanager,
				amethod,
				anpm
			)
		{

		}

		#endregion

        protected override IWizardPageControlModel NewWizardPageControlModel(params object[] aparameters)
        {
            // A prefilled page is built only when a method is held and its type equals
            // ActiveLoadBuilderMethodForNewRuns. For example, a held FlowMonitoringDistribution
            // with the same active method takes the else branch, while a null method or a
            // different active method takes this branch.
            if (   LoadBuilderMethod == null 
                || LoadBuilderMethod != null && LoadBuilderMethod.LoadBuilderMethod != ((LoadBuilderManagerListViewModelBase)LoadBuilderListViewEditorModel).ActiveLoadBuilderMethodForNewRuns) {
                // Just create a new one. Method from active list doesn't match expected method type.
                switch(LoadBuilderMethodType) {
                    case LoadBuilderMethods.FlowMonitoringDistribution:
                        return new FlowMonitoringDistributionPageControlModel(this, LoadBuilderListViewEditorModel, Context, LoadBuilderManager, NumericPresentationManager);
                    default:
                        return base.NewWizardPageControlModel(aparameters);
                }
            } else {
                // Create a control that already has data filled in
                switch(LoadBuilderMethod.LoadBuilderMethod) {
                    case LoadBuilderMethods.FlowMonitoringDistribution:
                        // The cast relies on the held method's type being
                        // FlowMonitoringDistribution, which the switch has just checked.
                        return new FlowMonitoringDistributionPageControlModel(this, (FlowMonitoringDistributionBase)LoadBuilderMethod, LoadBuilderListViewEditorModel, 
                            Context, LoadBuilderManager, NumericPresentationManager);
                    default:
                        return base.NewWizardPageControlModel(aparameters);
                }
                
            }
            
        }
	}
}
