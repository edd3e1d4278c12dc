/*
 * Wizard page model for the calculation-results preview step. It marks itself dynamic and keeps
 * Finish disabled. It is skipped for two load builder methods. Its control model is built from the
 * page's own handler, list view model, context, manager and numeric presentation manager.
 */
using Syrofen.Support.User;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Support.Support;
using Syrofen.LoadBuilder.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.LoadBuilder.Domain;
using System.Windows.Forms;


namespace Syrofen.LoadBuilder.Application
{
	public class CalculationResultsPreviewPageModel : LoadBuilderPageModelBase
	{
		#region Constructor

		public CalculationResultsPreviewPageModel(IMessageHandler ahandler, IListViewEditorModel alistviewmodel, InputDataContext acontext, IDisconnectedElementManager amanager, NumericPresentationManager anpm)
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
		
		/// <summary>
		/// Always true.
		/// </summary>
		public override bool IsDynamic
		{
			get { return true; }
		}

		/// <summary>
		/// Always false, so Finish is never offered while this page is current.
		/// </summary>
		public override bool IsFinishEnabled
		{
			get { return false; }
		}

		public override bool ShouldBeVisited
		{
			get 
            {
                // Read once into a local so both comparisons test the same method value.
                LoadBuilderMethods lbm = LoadBuilderMethodType;
                // Only CalculateStreetMethod and CalateCustomerMeterMethod skip this page; every
                // other method value, including any not listed here, makes it visited.
                if (lbm == LoadBuilderMethods.CalculateStreetMethod || lbm == LoadBuilderMethods.CalateCustomerMeterMethod)
                {
                    return false;
                }

                return true; 
            }
		}

		public override string Title
		{
			// The title text is looked up through TextManager.Current on every read rather than
			// stored.
			get { return TextManager.Current[LoadBuilderFieldNames.CalculationResultsPreviewTitle]; }
		}

		public override string Description
		{
			get { return TextManager.Current[LoadBuilderFieldNames.CalculationResultsPreviewDescription]; }
		}

		#endregion Properties


		#region Protected Implementation

		/// <summary>
		/// Returns a fresh control model on each call, and aparameters is not used.
		/// </summary>
		protected override IWizardPageControlModel NewWizardPageControlModel(params object[] aparameters)
		{
            return new CalculationResultsPreviewPageControlModel(MessageHandler, LoadBuilderListViewEditorModel, Context, LoadBuilderManager, NumericPresentationManager);
		}


		#endregion Protected Implementation
	}
}
