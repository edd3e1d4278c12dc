using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Moq;
using Syrofen.Calculations.Melrevik.Tests;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.LicensingFacade;
using Syrofen.StormSewer.Forms;
using Syrofen.StormSewerProduct.Library;
using Syrofen.StormSewerProduct.Support.Application;
using Syrofen.StormSewerProduct.Tests;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Xunit;
using FlexTableFormModel = Syrofen.Framework.Windows.Forms.Application.FlexTableFormModel;

namespace Syrofen.Shapefile.Tests
{
	/// <summary>
	/// The flex table's export to a shapefile, on the conduits of a storm-sewer model (139's data
	/// set on SQLite, as 100's tests make it): the storm product's editor model factory gives the
	/// conduit table as the flex table manager opens it, the storm-sewer flex table window runs its
	/// Export command, the user names a .shp file in the save dialog, and the file and its dBASE
	/// table are read back through this part's reader.
	/// </summary>
	public class ConduitFlexTableShapefileTests : IDisposable
	{
		private const int Conduit = (int)DomainElementType.ConduitElementManager;
		private readonly string m_Folder = Path.Combine(Path.GetTempPath(), "shp194f_" + Guid.NewGuid().ToString("N"));
		private readonly StormSewerModel m_Model = new StormSewerModel();

		public ConduitFlexTableShapefileTests()
		{
			Directory.CreateDirectory(m_Folder);
		}

		public void Dispose()
		{
			m_Model.Dispose();
			Directory.Delete(m_Folder, true);
		}

		/// <summary>The storm-sewer flex table window with its Export menu command.</summary>
		private sealed class ConduitFlexTableForm : StormSewerFlexTableEditorForm
		{
			public ConduitFlexTableForm(SyrofenFormModel formModel) : base(formModel, null) { }

			public void ClickExport()
			{
				menuItemExport.PerformClick();
			}
		}

		[Fact]
		public void TheConduitFlexTableIsExportedToAShapefileThatReadsBackWithItsLinesAndValues()
		{
			// Two conduits, drawn straight between a manhole, a second manhole and an outfall.
			IDomainDataSet dataSet = m_Model.DataSet;
			int upstream = m_Model.AddNode(DomainElementType.ManholeElementManager, "MH-1", 0, 0);
			int middle = m_Model.AddNode(DomainElementType.ManholeElementManager, "MH-2", 30, 40);
			int outfall = m_Model.AddNode(DomainElementType.OutfallElementManager, "O-1", 60, 100);
			m_Model.Set(DomainElementType.ConduitElementManager, "Physical", "Physical_ManningsN", m_Model.AddConduit("CO-1", upstream, middle), 0.013);
			m_Model.Set(DomainElementType.ConduitElementManager, "Physical", "Physical_ManningsN", m_Model.AddConduit("CO-2", middle, outfall), 0.015);

			// The storm product's application with the model open as its current project.
			Mock<IDomainApplicationModel> application = new Mock<IDomainApplicationModel>();
			application.Setup(a => a.Description).Returns(ProductizationLibrary.NewStormCADApplicationDescription(new Version(10, 0), LicensePlatformType.Standalone, ""));
			application.Setup(a => a.DomainElementEventChannel).Returns(new DomainElementEventChannel());
			application.Setup(a => a.ModelingElementEventChannel).Returns(new ModelingElementEventChannel());
			application.Setup(a => a.SupportElementEventChannel).Returns(new SupportElementEventChannel());
			application.Setup(a => a.ScenarioEventChannel).Returns(new ScenarioEventChannel());
			application.Setup(a => a.ApplicationEventChannel).Returns(new ApplicationEventChannel());
			application.Setup(a => a.LicensedFeatureSet).Returns(new Mock<ILicensedFeatureSet>().Object);
			application.Setup(a => a.UserInterface).Returns(new Mock<IUserInterface>().Object);
			Mock<IProjectManager> projects = new Mock<IProjectManager>();
			Mock<IDomainProject> project = new Mock<IDomainProject>();
			projects.Setup(m => m.ApplicationModel).Returns(application.Object);
			projects.Setup(m => m.CurrentProject).Returns(project.Object);
			application.Setup(a => a.ProjectManager).Returns(projects.Object);
			project.Setup(p => p.DomainDataSet).Returns(dataSet);
			project.Setup(p => p.IsOpen).Returns(true);
			project.Setup(p => p.ScenarioManager).Returns(dataSet.ScenarioManager);
			project.Setup(p => p.ProjectManager).Returns(projects.Object);
			project.Setup(p => p.NumericPresentationManager).Returns(NumericPresentationManager.Initialized(StandardFormatters.StormSewerFormatters()));
			project.Setup(p => p.UndoManager).Returns(new UndoManager(10));
			project.Setup(p => p.Options).Returns(new Mock<IProjectOptions>().Object);

			// The flex table of conduits, with the label and Manning's n columns, as the flex table
			// manager stores it and opens it through the product's editor model factory.
			FlexTableManagerCache cache = new FlexTableManagerCache();
			FlexTableManagerCache.FlexTableElementRow row = cache.FlexTableElement.AddFlexTableElementRow("Conduit Table", 2, 0, true);
			cache.FlexTableDefinition.AddFlexTableDefinitionRow(row, 400, 300, Conduit, -1, 0, 0, string.Empty);
			FlexTableManagerElement element = new FlexTableManagerElement(dataSet, null, row, null, true);
			element.SetTableType(Conduit);
			FlexTableColumnDefinitionCollection columns = new FlexTableColumnDefinitionCollection();
			columns.Add(new FlexTableColumnDefinition(dataSet.DomainElementManager(Conduit).ModelingElementField("Label"), 20, "Label"));
			columns.Add(new FlexTableColumnDefinition(dataSet.FieldManager.DomainElementField("Physical_ManningsN", "Physical", "Conduit"), 20, "Manning's n"));
			element.SetSelectedFields(columns);
			StormSewerProductEditorModelFactory factory = new StormSewerProductEditorModelFactory(application.Object);
			ITableEditorModel table = factory.NewFlexTableEditorModel(element, "Conduit Table", factory.GetTableEditorModel(Conduit), Conduit, new FlexTableDefinitionEventChannel());
			FlexTableFormModel formModel = new FlexTableFormModel(application.Object, table, new FlexTableDefinitionEventChannel(), null, "help", null, false, element);

			string file = Path.Combine(m_Folder, "conduits.shp");
			// The user names the file in the save dialog the Export command shows (once it has listed its folder; a
			// message box it shows meanwhile is closed, as the user would).
			EventHandler idle = FileDialogAnswers.Answering(file, new System.Collections.Generic.List<string>());
			// Behind the product's test permission a failed export shows no warning box.
			TestUnitPermission.Assert();
			FileDialogAnswers.ForgetLastDialog();
			System.Windows.Forms.Application.Idle += idle;
			try
			{
				using (ConduitFlexTableForm form = new ConduitFlexTableForm(formModel))
				{
					form.Tag = element;
					form.Show();
					System.Windows.Forms.Application.DoEvents();
					form.ClickExport();
				}
			}
			finally
			{
				System.Windows.Forms.Application.Idle -= idle;
				TestUnitPermission.RevertAssert();
			}

			ShapefileDataSourceReader reader = new ShapefileDataSourceReader();
			Assert.True(reader.OpenDataFile(file));
			Assert.Equal(ShapeTypeBasic.Polyline, reader.ShapeTypeBasic);
			Assert.Equal(2, reader.RecordCount);
			// dBASE keeps a column label in at most ten letters or digits, upper case.
			Assert.Equal(new[] { "LABEL", "MANNINGSN" }, reader.GetFieldNames());
			DataTable values = reader.GetDataTable("conduits");
			Assert.Equal(new[] { "CO-1", "CO-2" }, values.Rows.Cast<DataRow>().Select(r => r["LABEL"]).ToArray());
			Assert.Equal(new[] { "0.013", "0.015" }, values.Rows.Cast<DataRow>().Select(r => r["MANNINGSN"]).ToArray());
			IDictionary lines = reader.GetGeometryMap("LABEL");
			GeometryPoint[] second = ((GeometryPoint[][])lines["CO-2"])[0];
			Assert.Equal(new[] { new GeometryPoint(30, 40), new GeometryPoint(60, 100) }, second);
			reader.Close();
		}
	}
}
