/*
 * Drives the terrain extractor wizard end to end through its real forms. The test fakes the
 * project, application and project manager around a real data set from ExtractorJobsTests, and
 * then starts the wizard with RunTerrainExtactor. Two WinForms timers, started before that call
 * and ticking on the same message loop, do the user's part. One timer answers message boxes and
 * records their text as errors. The other, on its first tick with the wizard visible, fills the
 * first page, moves on, exports the results and clicks Finish. Afterwards the gathered errors must
 * be empty, and the exported file and the manholes are checked.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.LicensingFacade;
using Syrofen.Mapping.Support;
using Syrofen.Mapping.Tests;
using Syrofen.ProjectWiseFacade;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.TerrainExtractor.Application;
using Syrofen.TerrainExtractor.Components;
using Syrofen.TerrainExtractor.Data.Store;
using Syrofen.TerrainExtractor.Forms;
using Syrofen.TerrainExtractor.Support;
using Xunit;

namespace Syrofen.TerrainExtractor.Tests
{
	/// <summary>
	/// The wizard as the storm product's terrain extractor action (202's OpenTRexAction) opens it,
	/// under Xvfb: on the first page a DXF of 3-D points is chosen, Next extracts the manholes'
	/// elevations, the results page lists them and exports them as comma-delimited text (as its
	/// Export button's save does), and Finish writes them into the manholes' ground elevation.
	/// </summary>
	public class WizardTests
	{
		/// <summary>
		/// Walks the control tree depth first, yielding each control before its descendants, so
		/// that pages nested inside panels are found.
		/// </summary>
		private static IEnumerable<Control> Controls(Control parent)
		{
			foreach (Control c in parent.Controls)
			{
				yield return c;
				foreach (Control d in Controls(c))
					yield return d;
			}
		}

		/// <summary>
		/// The wizard's buttons are private fields of SyrofenWizardForm and are reached by
		/// reflection. DoEvents then lets the messages queued by the click run before the next
		/// step.
		/// </summary>
		private static void Click(Form form, string button)
		{
			((Button)typeof(SyrofenWizardForm).GetField(button, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form)).PerformClick();
			System.Windows.Forms.Application.DoEvents();
		}

		[Fact]
		public void StepsThroughTheWizardFromADxfToTheManholesGroundElevations()
		{
			using (ExtractorJobsTests model = new ExtractorJobsTests())
			{
				IDomainProject project = model.Project;
				NumericPresentationManager npm = new NumericPresentationManager();
				// The results page formats elevations with this formatter, two decimals in feet,
				// which gives the 106.00 style seen in the exported file.
				npm.AddFormatter(new NumericFormatter(1, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Elevation), Unit.Feet, "f", 2));
				npm.AddFormatter(new NumericFormatter(2, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Percent), Unit.PercentPercent, "f", 1));
				Fake<IApplicationDescription> description = new Fake<IApplicationDescription>();
				Fake<IDomainApplicationModel> application = new Fake<IDomainApplicationModel>();
				Fake<IProjectManager> projects = new Fake<IProjectManager>();
				Fake<IDomainProject> wizardProject = new Fake<IDomainProject>();
				wizardProject.Returns("get_DomainDataSet", project.DomainDataSet).Returns("get_ProjectManager", projects.Object)
					.Returns("get_Label", "Storm").Returns("get_NumericPresentationManager", npm);
				application.Returns("get_DomainElementEventChannel", new DomainElementEventChannel())
					.Returns("get_ScenarioEventChannel", new ScenarioEventChannel())
					.Returns("get_Description", description.Object)
					.Returns("get_ProjectManager", projects.Object)
					.Returns("get_LicensedFeatureSet", new Fake<ILicensedFeatureSet>().Object)
					.Returns("get_ApplicationEventChannel", new ApplicationEventChannel());
				// The project manager returns both the application and the wizard's project as the
				// current one, so the fakes resolve one another.
				projects.Returns("get_ApplicationModel", application.Object).Returns("get_CurrentProject", wizardProject.Object);

				string dxf = model.WriteDxfPoints(0);
				// The CSV is written next to the DXF.
				string csv = Path.Combine(Path.GetDirectoryName(dxf), "elevations.csv");
				List<Exception> errors = new List<Exception>();
				bool finished = false;
				// Exceptions thrown in UI event handlers reach Application.ThreadException instead
				// of the test method, so they are gathered here and checked after the wizard ends.
				System.Threading.ThreadExceptionEventHandler record = (sender, e) => { errors.Add(e.Exception); };
				System.Windows.Forms.Application.ThreadException += record;
				using (Timer timer = new Timer { Interval = 200 })
				using (Timer messages = new Timer { Interval = 100 })
				{
					// A message box the wizard shows is answered and counts as an error.
					messages.Tick += delegate
					{
						// Message boxes are found by their type name MessageBoxForm, and their
						// text is read from the private msgbox_text field. Setting DialogResult
						// closes the box so the wizard can go on.
						foreach (Form box in System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm" && f.Visible).ToList())
						{
							errors.Add(new InvalidOperationException((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box)));
							box.DialogResult = DialogResult.OK;
						}
					};
					messages.Start();
					timer.Tick += delegate
					{
						TerrainExtractorWizardForm form = System.Windows.Forms.Application.OpenForms.OfType<TerrainExtractorWizardForm>().FirstOrDefault(f => f.Visible);
						// The finished flag makes the steps run only once, even if another tick
						// arrives while a click is still being processed.
						if (form == null || finished)
							return;
						finished = true;
						timer.Stop();
						try
						{
							Screenshot("trex-wizard-page1");
							LayerSelectionPage page1 = Controls(form).OfType<LayerSelectionPage>().First();
							LayerSelectionData layer = ((LayerSelectionControlModel)page1.UserControlModel).LayerSelectionEditorModel.LayerSelectionData;
							// The layer data is set directly instead of through the file dialog:
							// the source type, the file name and a local proxy for that file.
							layer.DataSourceType = new DataSourceInfo("DXF points", DemTypes.DXFPoint);
							layer.ElevationFilename = dxf;
							layer.ElevationFileProxy = new LocalFileProxy(dxf, false);
							// The first of the drawing's elevation fields, the points' own Z.
							layer.ElevationFieldName = "<Z value>";
							// Next runs the extraction, and index 1 is the results page.
							Click(form, "m_buttonNext");
							Assert.Equal(1, form.ActivePageIndex);

							TRexResultsPage page2 = Controls(form).OfType<TRexResultsPage>().First();
							TRexResultsControlModel results = (TRexResultsControlModel)page2.UserControlModel;
							// The user writes into the active scenario's physical alternative.
							int physical = ((IScenario)project.DomainDataSet.ScenarioManager.Element(project.DomainDataSet.ScenarioManager.ActiveScenarioID)).AlternativeID((int)AlternativeType.PhysicalAlternative);
							((Syrofen.Framework.Adapting.FieldDefinition)results.TRexResultsEditorModel.FieldDefinitionNamed("PhysicalAlternative")).SetValueAt(0, physical);
							Screenshot("trex-wizard-page2");
							results.TRexElevationResultsTableEditorModel.ExportResults(csv, ExportFormat.CommaDelimited, results.TRexElevationResultsTableEditorModel.ElevationFormatter);
							Click(form, "m_buttonFinish");
						}
						catch (Exception e)
						{
							// Closing the form lets the wizard run end, so that the error is
							// reported instead of the test waiting on a wizard that nobody drives.
							errors.Add(e);
							form.Close();
						}
					};
					timer.Start();
					// The drawing's selection: nothing selected.
					Fake<ISelectedElementsProvider> featureManager = new Fake<ISelectedElementsProvider>();
					// The selection query fills its second argument, an output array, with no
					// identifiers and returns 0.
					featureManager.On("GetSelectedElementIdentifiers", args => { args[1] = new ElementIdentifier[0]; return 0; });
					TerrainExtractorMain.RunTerrainExtactor(wizardProject.Object, (IFeatureManager)featureManager.Object,
						new TRexCoreClient(new DemFactory(description.Object)), null, "Physical_GroundElevation", AlternativeType.PhysicalAlternative);
				}
				// The handler is removed so that later tests do not add to this list.
				System.Windows.Forms.Application.ThreadException -= record;
				Assert.Empty(errors);

				// Three manholes are exported, each with two decimals from the elevation
				// formatter. AssertManholesOnThePlane then checks the ground elevations that
				// Finish wrote.
				Assert.Equal(new[] { "Label,Ground Elevation", "MH-1,106.00", "MH-2,109.50", "MH-3,107.50" }, File.ReadAllLines(csv));
				model.AssertManholesOnThePlane();
			}
		}

		private static void Screenshot(string name)
		{
			// Screenshots are taken only when SYROFEN_SCREENSHOTS names a folder. Otherwise the
			// method returns at once.
			string folder = Environment.GetEnvironmentVariable("SYROFEN_SCREENSHOTS");
			if (string.IsNullOrEmpty(folder))
				return;
			// About 300 ms of message pumping lets the page repaint before the capture.
			for (int i = 0; i < 10; i++)
			{
				System.Windows.Forms.Application.DoEvents();
				System.Threading.Thread.Sleep(30);
			}
			// The external import command captures the whole root window into the named PNG. The
			// wait is capped at 20 seconds so that a hung capture cannot stall the test.
			using (Process process = Process.Start(new ProcessStartInfo("import", "-window root \"" + Path.Combine(folder, name + ".png") + "\"") { UseShellExecute = false }))
			{
				process.WaitForExit(20000);
			}
		}
	}
}
