using System.Drawing;
using System.Windows.Forms;

using Bentley.Geometry;


using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.LicensingFacade;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;

using Syrofen.TerrainExtractor.Forms;
using Syrofen.TerrainExtractor.Support;

namespace Syrofen.TerrainExtractor.Application
{
	/// <summary>
	/// Main class for the T-Rex wizard.
	/// </summary>
	public class TerrainExtractorMain
	{
		// Constructors (1)

		/// <summary>
		/// Prevents a default instance of the <see cref="TerrainExtractorMain"/> class from being created.
		/// </summary>
		protected TerrainExtractorMain()
		{}

		// Methods (2)

		// Public methods (1) 

		/// <summary>
		/// Runs the t rex from the analysis ribbon bar.  Internally create a <see cref="TerrainExtractorFormModel"/>.
		/// </summary>
		/// <param name="currentProject">The project.</param>
		/// <param name="featureManager">The feature manager.</param>
		/// <param name="client">The client.</param>
		/// <param name="ownerWindow">Value to supply to ownerWindow when displaying dialogs.</param>
		/// <param name="elevationFieldName">Name of the elevation field.</param>
		/// <param name="elevationAlternative">The elevation alternative.</param>
		public static void RunTerrainExtactor(IProject currentProject, IFeatureManager featureManager, ITRexSpatialClient client, IWin32Window ownerWindow,
			string elevationFieldName, AlternativeType elevationAlternative)
		{
			// The alternative is stored as an int in the form model but passed on as the enum.
			TerrainExtractorFormModel formModel = new TerrainExtractorFormModel(
				currentProject.ProjectManager.ApplicationModel, featureManager, client, elevationFieldName, (int)elevationAlternative);
			RunTerrainExtactorImpl(
				currentProject, featureManager, client, ownerWindow, formModel, elevationFieldName, elevationAlternative);
		}

		// Protected methods (1) 

		/// <summary>
		/// Runs the t rex implementation.  This internal method takes in a TERExWizardFormModel so that it may be subclassed.
		/// </summary>
		/// <param name="currentProject">The application model.</param>
		/// <param name="featureManager">The feature manager.</param>
		/// <param name="client">The client.</param>
		/// <param name="ownerWindow">The owner window.</param>
		/// <param name="formModel">The form model.</param>
		/// <param name="elevationFieldName">Name of the elevation field.</param>
		/// <param name="elevationAlternative">The elevation alternative.</param>
		protected static void RunTerrainExtactorImpl(IProject currentProject, IFeatureManager featureManager, ITRexSpatialClient client, IWin32Window ownerWindow,
			TerrainExtractorFormModel formModel, string elevationFieldName, AlternativeType elevationAlternative)
		{
			IProjectManager projectManager = currentProject.ProjectManager;
		    // The client needs the application model before the assemblies load and before the
		    // form is shown.
		    client.ApplicationModel = projectManager.ApplicationModel;


            // Based on the actual platform (the one Mapping Platform defines), load the prerequisites assemblies if needed.
            formModel.LoadAssemblies();

		    // The 2 matches the two pages added below.
		    SyrofenWizardForm form = new TerrainExtractorWizardForm(formModel, 2);
			form.FormBorderStyle = FormBorderStyle.FixedDialog;
			form.MinimizeBox = false;
			form.MaximizeBox = false;
			form.HelpManager = new HtmlHelp(projectManager.ApplicationModel.Description.HelpFile);
			form.Icon = (Icon)GraphicResourceManager.Current["trex"];
			form.ControlBox = true;
			form.Size = new Size(450, 620);
			form.Text = TextManager.Current["ht.TREXWizard", projectManager.CurrentProject.Label];
			// Reading WizardPage1 here creates the page and its control model on first access.
			IWizardPage page = new GenericWizardPage(formModel.WizardPage1, formModel.WizardPage1.WizardPageControlModel.Title, formModel.WizardPage1.WizardPageControlModel.Description);
			form.AddPage(page);
			page = new GenericWizardPage(formModel.WizardPage2, formModel.WizardPage2.WizardPageControlModel.Title, formModel.WizardPage2.WizardPageControlModel.Description);
			form.AddPage(page);
			try
			{
			    // The dialog result is not used. Writes and exports happen inside the pages
			    // themselves.
			    DialogResult dialogResult = form.ShowDialog(ownerWindow);
            }
			finally
			{
				// Disposing the form and unloading the client's data run on every path, including
				// when ShowDialog throws.
				form.Dispose();
				client.DataUnload();
			}
		}
	}
}
