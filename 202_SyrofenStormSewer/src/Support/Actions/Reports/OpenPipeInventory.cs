/*
 * Shows the pipe inventory report as a modal dialog. It records the conduit inventory feature mark
 * and refreshes conduit descriptions before it builds the form model, so the report is built from
 * updated descriptions. It returns true only when the dialog closes with OK.
 */
using System.Windows.Forms;

using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.Application;
using Syrofen.StormSewer.Forms;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Library;



namespace Syrofen.StormSewer.Support.Actions.Reports
{
    public class OpenPipeInventory : FeatureTrackingActionBase<bool, IQueryGraphicalApplicationState>
    {

        #region Constructors
	    public OpenPipeInventory(string name, IQueryGraphicalApplicationState queryApplicationState) :
            base(name, queryApplicationState)
	    {

	    }
        #endregion

        protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
        {
        IDomainApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IDomainApplicationModel>();

        applicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingMark);

        //Update the conduit descriptions
        StormSewerActionFactory actionfactory = applicationModel.GetActionFactory<StormSewerActionFactory>();
        // The refresh has to run before the form model is created so that the model reads current
        // descriptions.
        actionfactory.GetUpdateConduitDescriptionsAction(true, false, true, false).Execute();
        StormSewerPipeInventoryFormModel formModel =
         new StormSewerPipeInventoryFormModel(applicationModel);
		           
          StormSewerPipeInventoryForm form = 
               new StormSewerPipeInventoryForm(formModel);
          
        // Blocks until the report form closes.
        DialogResult result = FormLibrary.ShowDialog(form, applicationModel.UserInterface.OwnerWindow, true);

        // Cancel or any other dialog result gives false.
        return result == DialogResult.OK;
        }

        /// <summary>
        /// The mark is recorded at the start of ExecuteImpl.
        /// </summary>
        protected override System.Guid FeatureTrackingMark
        {
            get { return FeatureTrackingGUIDs.ReportConduitInventory; }
            
        }

    }
}
