using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.LoadBuilder.Application;
using Syrofen.LoadBuilder.Domain;
using Syrofen.Support.Support;

namespace Syrofen.LoadBuilder.Forms.Components
{
	/// <summary>
	/// The water load builder's list of load builds (the parent form that shows it is
	/// LoadBuilderParentForm): its wizard runs the load builder's own pages, methods,
	/// input data, calculation summary, results preview and complete; editing a load build starts
	/// at its input data.
	/// </summary>
	public class LoadBuilderListViewControl : LoadBuilderListViewControlBase
	{
		public LoadBuilderListViewControl()
		{
			Name = "LoadBuilderListViewControl";
			Size = new Size(275, 350);
		}

		protected override void InitializeWizardForm()
		{
			InitializeWizardForm(null);
		}

		/// <summary>The wizard on a new load build (no method given) or on the given one.</summary>
		protected override void InitializeWizardForm(LoadBuildMethodBase amodel)
		{
			LoadBuilderListViewControlModelBase model = LoadBuilderUserControlModel;
			if (amodel != null)
			{
				model.LoadBuilderListViewModel.ActiveLoadBuilderMethodForNewRuns = amodel.LoadBuilderMethod;
			}
			LoadBuilderWizard = new SyrofenWizardForm(model.NewWizardFormModel(), 16);
			((Form)LoadBuilderWizard).Size = new Size(640, 520);
			((Form)LoadBuilderWizard).Text = TextManager.Current["LoadBuilderWizardTitle"];
			LoadBuilderWizard.WizardPageChanging += LoadBuilderWizard_WizardPageChanging;

			List<WizardPage> pages = new List<WizardPage>();
			if (amodel == null)
			{
				pages.Add(new LoadBuilderMethodsWizardPage(new LoadBuilderMethodsPageModel(this, model.LoadBuilderListViewModel, model.Context, model.LoadBuilderManager, NumericPresentationManager)));
			}
			pages.Add(new LoadBuilderMethodInputDataWizardPage(amodel == null
				? new LoadBuilderMethodInputDataWizardPageModel(this, model.LoadBuilderListViewModel, model.Context, model.LoadBuilderManager, NumericPresentationManager)
				: new LoadBuilderMethodInputDataWizardPageModel(this, model.LoadBuilderListViewModel, model.Context, model.LoadBuilderManager, amodel, NumericPresentationManager)));
			pages.Add(new CalculationSummaryWizardPage(new CalculationSummaryPageModel(this, model.LoadBuilderListViewModel, model.Context, model.LoadBuilderManager, NumericPresentationManager)));
			pages.Add(new CalculationResultsPreviewWizardPage(new CalculationResultsPreviewPageModel(this, model.LoadBuilderListViewModel, model.Context, model.LoadBuilderManager, NumericPresentationManager)));
			LoadBuilderCompletePageModel completePageModel = new LoadBuilderCompletePageModel(this, model.LoadBuilderListViewModel, model.Context, model.LoadBuilderManager, NumericPresentationManager,
				new HtmlHelp(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), model.HelpFile)), UserControlModel.ApplicationDescription.Label);
			// The complete page works on the load build the list shows.
			completePageModel.LoadBuilderListViewEditorModel.Position = model.LoadBuilderListViewModel.Position;
			pages.Add(new LoadBuilderCompleteWizardPage(completePageModel) { LoadBuilderMethodLabel = amodel == null ? null : amodel.Label });
			LoadBuilderWizard.AddPages(pages.ToArray());
		}
	}
}
