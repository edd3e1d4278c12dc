/*
 * Wizard page model for the calculation summary step. It is dynamic, never enables Finish, and
 * hands off to CalculationSummaryPageControlModel. It is skipped for four load builder methods,
 * twice as many as the results preview page skips.
 */
using Syrofen.Domain;
using Syrofen.Support.User;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Support.Support;
using Syrofen.LoadBuilder.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.LoadBuilder.Domain;

namespace Syrofen.LoadBuilder.Application
{
	public class CalculationSummaryPageModel : LoadBuilderPageModelBase
	{
		#region Constructor

        public CalculationSummaryPageModel(IMessageHandler ahandler, IListViewEditorModel alistviewmodel, InputDataContext acontext, IDisconnectedElementManager amanager, NumericPresentationManager anpm)
            : base(ahandler, alistviewmodel, acontext, amanager, anpm)
		{
		}

		#endregion Constructor


		#region Methods

		public override void Dispose()
		{
			base.Dispose();
		}


		#endregion Methods


		#region Properties
		
		public override bool IsDynamic
		{
			get { return true; }
		}

		public override bool IsFinishEnabled
		{
			get { return false; }
		}

        public override bool ShouldBeVisited
        {
            get
            {
                // Copied to a local so all four comparisons use one read of the method type.
                LoadBuilderMethods lbm = LoadBuilderMethodType;
                // Skips the page for street, customer zone, customer meter and billed-usage
                // apportion methods; any other value keeps it in the wizard.
                if (lbm == LoadBuilderMethods.CalculateStreetMethod || lbm == LoadBuilderMethods.CalateCustomerZoneMethod ||
                    lbm == LoadBuilderMethods.CalateCustomerMeterMethod || lbm == LoadBuilderMethods.ApportionBilledUsageMethod)
                {
                    return false;
                }

                return true;
            }
        }

        public override string Title
        {
            // The title and description use the same text keys as the control model, so page and
            // control show identical text.
            get { return TextManager.Current[LoadBuilderFieldNames.CalculationSummaryTItle]; }
        }

        public override string Description
        {
            get { return TextManager.Current[LoadBuilderFieldNames.CalculationSummaryDescription]; }
        }
        
        #endregion


        #region Protected Implementation

		/// <summary>
		/// A new control model is created on every call, and aparameters is ignored.
		/// </summary>
		protected override IWizardPageControlModel NewWizardPageControlModel(params object[] aparameters)
		{
            return new CalculationSummaryPageControlModel(MessageHandler, LoadBuilderListViewEditorModel, Context, LoadBuilderManager, NumericPresentationManager);
		}

		#endregion
	}
}
