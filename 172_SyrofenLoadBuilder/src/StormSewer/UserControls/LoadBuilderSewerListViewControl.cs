/*
 * Builds the storm sewer load builder wizard, either for a brand-new run or for an already chosen
 * load build method. Both paths create a 640 by 520 wizard form titled from TextManager, subscribe
 * the base class's WizardPageChanging handler and add the pages in order. The parameterless path
 * starts with a method selection page, followed by input data, calculation summary, results
 * preview and completion, which makes five pages. The overload skips method selection, so it adds
 * four pages: it passes the chosen method model to the input data page and puts the method's label
 * on the completion page. In both paths, the completion page model takes the list view model's
 * Position and a help file path next to the executing assembly.
 */
using System.Windows.Forms;
using System.ComponentModel;

using System.IO;
using System.Reflection;

using Syrofen.Support.User;

using Syrofen.Support.Support;

using Syrofen.Domain;

using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Support;

using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;

using Syrofen.Framework.Windows.Forms.Application;

using Syrofen.Framework.Adapting;
using Syrofen.LoadBuilder.Application;
using Syrofen.LoadBuilder.Domain;
using Syrofen.LoadBuilder.Calculations;
using Syrofen.LoadBuilder.Forms;
using Syrofen.LoadBuilder.Forms.Components;

using Syrofen.LoadBuilder.Adapting;

using Syrofen.LoadBuilder.StormSewer.Application;
using Syrofen.LoadBuilder.StormSewer.Forms;

namespace Syrofen.LoadBuilder.StormSewer.UserControls
{
   /// <summary>
   /// Adds no state of its own: only wizard construction is overridden, and every page model is
   /// built from the same list view model, context, manager and numeric presentation manager that
   /// the base class exposes.
   /// </summary>
   public class LoadBuilderSewerListViewControl : LoadBuilderListViewControlBase
   {
      #region Fields

      private System.ComponentModel.IContainer components;

      #endregion


      #region Constructors

      public LoadBuilderSewerListViewControl()
      {
         InitializeComponent();
      }

      #endregion


      #region Overrides

      /// <summary>
      /// The component container is disposed only on an explicit Dispose and when it is not null;
      /// base disposal always runs afterwards.
      /// </summary>
      protected override void Dispose( bool disposing )
      {
         if ( disposing && ( components != null ) )
         {
            components.Dispose();
         }
         base.Dispose( disposing );
      }

      #region Windows Form Designer generated code

      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         this.Name = "SewerLoadBuilderListViewControl";
         this.Size = new System.Drawing.Size(275, 350);
      }

      #endregion

      #endregion


      #region LoadBuilderListViewControlBase implementation

      /// <summary>
      /// Initializes LoadBuilder-specific attributes (to custom load builder type)
      /// </summary>
      protected override void InitializeWizardForm()
      {
         // Each call assigns a new wizard form to LoadBuilderWizard, replacing any form that was
         // held before; the numeric argument is passed through as it stands.
         LoadBuilderWizard = new SyrofenWizardForm( LoadBuilderUserControlModel.NewWizardFormModel(), 16 );
         ((Form)LoadBuilderWizard).Size = new System.Drawing.Size( 640, 520 );
         ((Form)LoadBuilderWizard).Text = TextManager.Current[ "LoadBuilderWizardTitle" ];

         // The page-changing handler is subscribed before the pages are added, so it is already
         // attached when AddPages runs.
         LoadBuilderWizard.WizardPageChanging += LoadBuilderWizard_WizardPageChanging;

         // The array order sets the page order: methods, input data, summary, results preview,
         // completion.
         LoadBuilderWizard.AddPages( new WizardPage[] {
                              new LoadBuilderSewerMethodsWizardPage(new LoadBuilderMethodsPageModel(this,
                                                                                                    LoadBuilderUserControlModel.LoadBuilderListViewModel,
                                                                                                    LoadBuilderUserControlModel.Context,
                                                                                                    LoadBuilderUserControlModel.LoadBuilderManager,
                                                                                                    NumericPresentationManager)),
                              new LoadBuilderSewerMethodInputDataWizardPage(new LoadBuilderSewerMethodInputDataWizardPageModel(this,
                                                                                                                              LoadBuilderUserControlModel.LoadBuilderListViewModel,
                                                                                                                              LoadBuilderUserControlModel.Context,
                                                                                                                              LoadBuilderUserControlModel.LoadBuilderManager,
                                                                                                                              NumericPresentationManager)),

                              new CalculationSummaryWizardPage(new CalculationSummaryPageModel(this,
                                                                                               LoadBuilderUserControlModel.LoadBuilderListViewModel,
                                                                                               LoadBuilderUserControlModel.Context,
                                                                                               LoadBuilderUserControlModel.LoadBuilderManager,
                                                                                               NumericPresentationManager)),
                              new CalculationResultsPreviewWizardPage(new StormSewerCalculationResultsPreviewPageModel(this,
                                                                                         LoadBuilderUserControlModel.LoadBuilderListViewModel,
                                                                                         LoadBuilderUserControlModel.Context,
                                                                                         LoadBuilderUserControlModel.LoadBuilderManager,
                                                                                         NumericPresentationManager)),
                              new LoadBuilderSewerCompleteWizardPage(new LoadBuilderSewerCompletePageModel(this,
                                                                                                           LoadBuilderUserControlModel.LoadBuilderListViewModel,
                                                                                                           LoadBuilderUserControlModel.Context,
                                                                                                           LoadBuilderUserControlModel.LoadBuilderManager,
                                                                                                           NumericPresentationManager,
                                                                                                           new HtmlHelp(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), LoadBuilderUserControlModel.HelpFile)),
                                                                                                           UserControlModel.ApplicationDescription.Label)
                                                                                         {
                                                                                         	 // This nested object initializer does not create a
                                                                                         	 // new editor model; it sets Position on the object
                                                                                         	 // that the LoadBuilderListViewEditorModel property
                                                                                         	 // already returns, the same as the explicit
                                                                                         	 // assignment in the overload.
                                                                                         	 LoadBuilderListViewEditorModel = { Position = LoadBuilderUserControlModel.LoadBuilderListViewModel.Position }
                                                                                         }) } );
      }

      /// <summary>
      /// Builds the wizard for a known method, so no method selection page is created and amodel is
      /// fed to the input data page instead.
      /// </summary>
      protected override void InitializeWizardForm(LoadBuildMethodBase amodel)
      {
         // The chosen method is recorded on the shared list view model as the method for new runs
         // before any page model is created.
         LoadBuilderUserControlModel.LoadBuilderListViewModel.ActiveLoadBuilderMethodForNewRuns = amodel.LoadBuilderMethod;

         // The form setup is identical to the parameterless overload; only the page list that
         // follows differs.
         LoadBuilderWizard = new SyrofenWizardForm(LoadBuilderUserControlModel.NewWizardFormModel(), 16);
         ((Form)LoadBuilderWizard).Size = new System.Drawing.Size(640, 520);
         ((Form)LoadBuilderWizard).Text = TextManager.Current["LoadBuilderWizardTitle"];

         // Unlike the parameterless path, this input data page model also receives amodel, so the
         // input page is tied to the preselected method.
         LoadBuilderSewerMethodInputDataWizardPage inputDataPage = new LoadBuilderSewerMethodInputDataWizardPage(new LoadBuilderSewerMethodInputDataWizardPageModel(this,
                                                                                                                              LoadBuilderUserControlModel.LoadBuilderListViewModel,
                                                                                                                              LoadBuilderUserControlModel.Context,
                                                                                                                              LoadBuilderUserControlModel.LoadBuilderManager,
                                                                                                                              amodel,
                                                                                                                              NumericPresentationManager));
         // The summary and preview pages are built exactly as in the parameterless path.
         CalculationSummaryWizardPage summaryPage = new CalculationSummaryWizardPage(new CalculationSummaryPageModel(this,
                                                                                               LoadBuilderUserControlModel.LoadBuilderListViewModel,
                                                                                               LoadBuilderUserControlModel.Context,
                                                                                               LoadBuilderUserControlModel.LoadBuilderManager,
                                                                                               NumericPresentationManager));
         CalculationResultsPreviewWizardPage previewPage = new CalculationResultsPreviewWizardPage(new StormSewerCalculationResultsPreviewPageModel(this,
                                                                                         LoadBuilderUserControlModel.LoadBuilderListViewModel,
                                                                                         LoadBuilderUserControlModel.Context,
                                                                                         LoadBuilderUserControlModel.LoadBuilderManager,
                                                                                         NumericPresentationManager));
         // The completion model is kept in a variable so its method label and position can be set
         // before it is wrapped in a page. The help path joins the executing assembly's directory
         // with HelpFile, and Path.Combine returns HelpFile unchanged if it is already an absolute
         // path.
         LoadBuilderSewerCompletePageModel completePageModel = new LoadBuilderSewerCompletePageModel(this,
                                                                                                           LoadBuilderUserControlModel.LoadBuilderListViewModel,
                                                                                                           LoadBuilderUserControlModel.Context,
                                                                                                           LoadBuilderUserControlModel.LoadBuilderManager,
                                                                                                           NumericPresentationManager,
                                                                                                           new HtmlHelp(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), LoadBuilderUserControlModel.HelpFile)),
                                                                                                           UserControlModel.ApplicationDescription.Label);
         ((LoadBuilderCompletePageControlModel)completePageModel.WizardPageControlModel).LoadBuilderCompleteModel.LoadBuilderMethodLabel = amodel.Label;
         // Copies the list view's current Position into the completion page's editor model,
         // matching what the object initializer does in the other overload; the cast just before
         // this line throws if the completion page's control model is of another type.
         completePageModel.LoadBuilderListViewEditorModel.Position = LoadBuilderUserControlModel.LoadBuilderListViewModel.Position;

         // Subscribed before AddPages, in the same order as the parameterless overload.
         LoadBuilderWizard.WizardPageChanging += LoadBuilderWizard_WizardPageChanging;

         // Four pages are added here, so the wizard opens on input data instead of on method
         // selection.
         LoadBuilderWizard.AddPages(new WizardPage[] {
                              inputDataPage,
                              summaryPage,
                              previewPage,
                              new LoadBuilderSewerCompleteWizardPage(completePageModel)});
      }

      #endregion
   }
}
