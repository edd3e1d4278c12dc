/*
 * Builds a new SQLite storm-sewer model with two manholes, runs the results editor model over two
 * found elevations, and checks that both land in the manholes' ground elevation field. The project
 * and application are faked only as far as the results model reads them: the data set, the project
 * manager and the two event channels. The temporary database has its own name for each test
 * instance and is removed in Dispose after the source is closed.
 */
using System;
using System.Collections;
using System.IO;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Mapping.Tests;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.TerrainExtractor.Adapting;
using Syrofen.TerrainExtractor.Data.Store;
using Syrofen.TerrainExtractor.Support;
using Xunit;

namespace Syrofen.TerrainExtractor.Tests
{
	/// <summary>
	/// The results page's job: the elevations found are written into the ground elevation of the
	/// nodes of a storm-sewer model (139, on SQLite).
	/// </summary>
	public class ResultsWriterTests : IDisposable
	{
		/// <summary>
		/// A GUID in the name keeps test instances from sharing one database file.
		/// </summary>
		private readonly string m_FileName = Path.Combine(Path.GetTempPath(), "trex211_" + Guid.NewGuid().ToString("N") + ".sqlite");
		private StormSewerDataSource m_Source;

		public void Dispose()
		{
			// The source is closed first so that it releases the database and the file can be
			// deleted.
			if (m_Source != null && m_Source.IsOpen())
				m_Source.Close();
			if (File.Exists(m_FileName))
				File.Delete(m_FileName);
		}

		[Fact]
		public void WritesTheElevationsFoundIntoTheGroundElevationOfTheManholes()
		{
			m_Source = new StormSewerDataSource();
			m_Source.SetConnectionProperty(ConnectionProperty.FileName, m_FileName);
			m_Source.Create();
			m_Source.Open();
			// The storm-sewer data set type is added inside a schema edit before the data set is
			// read and elements are added to it.
			m_Source.BeginSchemaEdit();
			m_Source.AddDomainDataSetType(StormSewerDataSource.DataSetTypeName);
			m_Source.EndSchemaEdit();
			IDomainDataSet dataSet = m_Source.StormSewerDomainDataSet;
			int manholeType = (int)DomainElementType.ManholeElementManager;
			int mh1 = dataSet.DomainElementManager(manholeType).Add();
			int mh2 = dataSet.DomainElementManager(manholeType).Add();

			Fake<IDomainApplicationModel> application = new Fake<IDomainApplicationModel>();
			application.Returns("get_DomainElementEventChannel", new DomainElementEventChannel())
				.Returns("get_ScenarioEventChannel", new ScenarioEventChannel());
			Fake<IProjectManager> projects = new Fake<IProjectManager>();
			projects.Returns("get_ApplicationModel", application.Object);
			Fake<IDomainProject> project = new Fake<IDomainProject>();
			project.Returns("get_DomainDataSet", dataSet).Returns("get_ProjectManager", projects.Object);

			// The results go into the active scenario's physical alternative, and the assertions
			// below read the same field.
			int physicalAlternative = ((IScenario)dataSet.ScenarioManager.Element(dataSet.ScenarioManager.ActiveScenarioID)).AlternativeID((int)AlternativeType.PhysicalAlternative);
			TRexResultsData data = new TRexResultsData();
			data.WriteAlternativeType = WriteAlternativeType.Existing;
			data.PhysicalAlternative = physicalAlternative;
			TRexResultsEditorModel model = new TRexResultsEditorModel(data, project.Object, "Physical_GroundElevation", (int)AlternativeType.PhysicalAlternative);
			// Each result carries the element id, its element type, a label and the elevation. The
			// ids come from the two Add calls above.
			model.SetElevationResults(new ArrayList { new DemResultData(mh1, manholeType, "MH-1", 104.5), new DemResultData(mh2, manholeType, "MH-2", 98.25) });
			model.UpdateModelElevations(new NullProgressIndicator());

			IUnitizedField groundElevation = (IUnitizedField)dataSet.DomainElementManager(manholeType).DomainElementField("Physical_GroundElevation", "Physical");
			// Reading in feet makes the stored values come back as the 104.5 and 98.25 that were
			// written, checked to six decimals.
			groundElevation.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
			Assert.Equal(104.5, (double)groundElevation.GetValue(mh1), 6);
			Assert.Equal(98.25, (double)groundElevation.GetValue(mh2), 6);
		}
	}
}
