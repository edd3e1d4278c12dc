/*
 * Clicks the tools toolbar's TRex command and checks that the terrain extractor's wizard opens
 * with the expected data sources. Core serves at once as application manager, parent form
 * surrogate and UI model. Its ExecuteCommand accepts only TRex and passes the command's data, cast
 * to ITRexSpatialClient, to TerrainExtractorMain with the Project and Features set before the
 * click. The test builds a mocked project over the water model's domain data set, with two
 * formatters. It hooks the wizard's showing to read the source combo's items, and catches any
 * thread exception raised in the wizard's loop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Moq;
using Syrofen.ArcGIS;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water.Tests;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.TerrainExtractor.Application;
using Syrofen.TerrainExtractor.Forms;
using Syrofen.TerrainExtractor.Support;
using Xunit;

namespace Syrofen.Idaho.ArcGIS.UI.Tests
{
	/// <summary>
	/// The terrain extractor as the TRex command has the core open it inside the GIS host: ArcMap creates the
	/// tools toolbar's TRex command by its ProgId and clicks it; the command hands the core a new
	/// TRexArcGISClient, and the core (played here) runs 211's wizard with it, as 202's terrain extractor
	/// action does, on the water model (138 on SQLite). The window is closed by the test.
	/// </summary>
	[Collection("GIS host core")]
	public class TerrainExtractorTests
	{
		private sealed class Core : ApplicationManagerBase, IParentFormSurrogate, IParentFormUIModel
		{
			public IProject Project;
			public IFeatureManager Features;
			public override IParentFormSurrogate ParentFormSurrogate { get { return this; } }
			public IntPtr Handle { get { return IntPtr.Zero; } }
			public IParentFormUIModel ParentFormUIModel { get { return this; } }
			public void InitializeOnStartUp() { }
			public void ShowWarning(string message) { }
			/// <summary>
			/// Funnels into the two-argument overload, so a call without data meets the same TRex
			/// check.
			/// </summary>
			public object ExecuteCommand(CommandType commandType) { return ExecuteCommand(commandType, null); }
			public IProjectApplicationModel ApplicationModel { get { return null; } }
			public SyrofenParentFormModel SyrofenParentFormModel { get { return null; } }

			public object ExecuteCommand(CommandType commandType, object data)
			{
				Assert.Equal(CommandType.TRex, commandType);
				// Runs synchronously inside the click, so the wizard is shown, and read by the
				// hook, before OnClick returns.
				TerrainExtractorMain.RunTerrainExtactor(Project, Features, (ITRexSpatialClient)data, null, "Physical_NodeElevation", AlternativeType.PhysicalAlternative);
				return true;
			}
		}

		[Fact]
		public void ToolsToolbarsTRexCommand_Click_OpensTheTerrainExtractorWithTheGISHostsTerrainSourcesAfterTheProductsOwn()
		{
			using (WaterModel model = new WaterModel())
			{
				NumericPresentationManager npm = new NumericPresentationManager();
				// Elevation in feet with two decimals and percent with one, under ids 1 and 2; the
				// project mock returns this manager.
				npm.AddFormatter(new NumericFormatter(1, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Elevation), Unit.Feet, "f", 2));
				npm.AddFormatter(new NumericFormatter(2, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Percent), Unit.PercentPercent, "f", 1));
				var application = new Mock<IDomainApplicationModel>();
				var projects = new Mock<IProjectManager>();
				var project = new Mock<IDomainProject>();
				project.Setup(p => p.DomainDataSet).Returns(model.Source.IdahoDomainDataSet);
				project.Setup(p => p.ProjectManager).Returns(projects.Object);
				project.Setup(p => p.Label).Returns("Water");
				project.Setup(p => p.NumericPresentationManager).Returns(npm);
				projects.Setup(p => p.ApplicationModel).Returns(application.Object);
				projects.Setup(p => p.CurrentProject).Returns(project.Object);
				application.Setup(a => a.ProjectManager).Returns(projects.Object);
				// Real channel instances are returned because, by default, a Moq mock gives null
				// for these class-typed properties.
				application.Setup(a => a.Description).Returns(new Mock<IApplicationDescription>().Object);
				application.Setup(a => a.LicensedFeatureSet).Returns(new Mock<ILicensedFeatureSet>().Object);
				application.Setup(a => a.DomainElementEventChannel).Returns(new DomainElementEventChannel());
				application.Setup(a => a.ScenarioEventChannel).Returns(new ScenarioEventChannel());
				application.Setup(a => a.ApplicationEventChannel).Returns(new ApplicationEventChannel());

				// The core's feature manager: nothing is selected in the map.
				var featureManager = new Mock<IFeatureManager>();
				ElementIdentifier[] none = new ElementIdentifier[0];
				// Moq hands back the value the out variable held at setup, so callers get an empty
				// array and a count of 0: nothing selected.
				featureManager.As<ISelectedElementsProvider>().Setup(f => f.GetSelectedElementIdentifiers(It.IsAny<IDomainProject>(), out none)).Returns(0);

				List<string> sources = null;
				Exception error = null;
				// The ?? keeps only the first failure from the wizard's message loop, instead of
				// leaving it to the default handler.
				System.Threading.ThreadExceptionEventHandler record = (sender, e) => { error = error ?? e.Exception; };
				System.Windows.Forms.Application.ThreadException += record;
				HostDialogs.WhenShown(f => f is TerrainExtractorWizardForm, form =>
				{
					// Searches nested controls; Single throws unless exactly one control has that
					// name and it holds exactly one ComboBox.
					Control sourceType = form.Controls.Find("m_fieldDefinitionControlDataSourceType", true).Single();
					ComboBox sourceList = sourceType.Controls.OfType<ComboBox>().Single();
					// GetItemText yields each item's display text, which is what the expected list
					// compares against.
					sources = sourceList.Items.Cast<object>().Select(sourceList.GetItemText).ToList();
				});
				// The instance is not kept: the command finds it through the static manager.
				new Core { Project = project.Object, Features = featureManager.Object };
				IdahoToolsToolbar toolbar = new IdahoToolsToolbar();
				// Finds the item whose ID ends in ".TRexCommand"; Single fails if the toolbar
				// lists none or several, and the ID doubles as the type name created next.
				string trex = CommandsAndToolbarsTests.Items(toolbar.ItemCount, toolbar.GetItemInfo).Single(i => i.ID.EndsWith(".TRexCommand")).ID;
				((ESRI.ArcGIS.SystemUI.ICommand)Activator.CreateInstance(typeof(IdahoToolsToolbar).Assembly.GetType(trex, true))).OnClick();
				System.Windows.Forms.Application.ThreadException -= record;

				// The message is built only on failure and carries the full exception text.
				Assert.True(error == null, error == null ? null : error.ToString());
				// The order checks the product's own sources first, then the GIS host's raster,
				// contour shapefile and TIN, then the DEM formats.
				Assert.Equal(new[] { "Terrain model (TIN, DTM, MX)", "DXF points", "DXF contours", "LandXML", "Spot elevations", "Shapefile",
					"GIS raster", "GIS contour shapefile", "GIS TIN", "USGS DEM", "SDTS DEM" }, sources);
			}
		}
	}
}
