/*
 * Drives writing a storm sewer model into an InRoads Access database through DAO. Export checks
 * the file lock, then ExportBasic opens the database, populates every per-type exporter's data
 * layer, validates, writes the DataBase header row and has the exporters write inlets, manholes,
 * transitions, pipes, channels, culverts and areas in that order. Synchronize instead opens the
 * project's existing SDB file and has the exporters synchronize into it. A status window reports
 * each task, and both it and the database are closed in finally blocks. The exporter fields must
 * be assigned before either entry point runs; the processors are created lazily on first access.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using Syrofen.Calculations.StormSewer;
using Syrofen.Domain;
using Syrofen.Domain.DaoInterop;
using Syrofen.Domain.StormSewer;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Application;
using Syrofen.StormSewer.Support.InRoads.Data;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.StormSewer.Support.InRoads.Export
{
	public abstract class InRoadsExporterBase
	{
		/// <summary>
		/// Resolved against the folder of the executing assembly when a new export database is
		/// created.
		/// </summary>
		private static string PROTOTYPE_FILE = "InRoadsPrototype.mdb";
		protected IProject m_pProject;
		protected IDomainDataSet m_pDataSet;
		protected string m_pFileName;
		protected InRoadsStatusManager m_pStatus;
		protected InRoadsExporterProject m_pProjectData;
		protected DaoDatabase m_InRoadsDb;

		protected InRoadsNodeProcessor m_pNodeProcessor;
		protected InRoadsPipeProcessor m_pLinkProcessor;
		protected InRoadsAreaProcessor m_pAreaProcessor;

		protected InRoadsInletExporter m_pInletExporter;
		protected InRoadsManholeExporter m_pManholeExporter;
		protected InRoadsHeadwallExporter m_pHeadwallExporter;
		protected InRoadsPipeExporter m_pPipeExporter;
		protected InRoadsChannelExporter m_pChannelExporter;
		protected InRoadsCulvertExporter m_pCulvertExporter;
		protected InRoadsDomainElementExporter m_pAreaExporter;
		protected InRoadsTransitionExporter m_pTransitionExporter;

		protected bool m_SyncMode;
		protected bool m_hasResults;

		protected UnitConversionManager.UnitSystemIndex m_CurrentUnitSystem;

		/// <summary>
		/// With no project, the unit system falls back to US customary, and IsDisplayInSurveyFeet
		/// returns false.
		/// </summary>
		public InRoadsExporterBase(IDomainDataSet pDataSet, bool hasResults)
		{
			m_pProject = null;
			m_pDataSet = pDataSet;
			m_hasResults = hasResults;

			InitializeUnitSystem();

			m_pProjectData = new InRoadsExporterProject(m_pDataSet);
		}

		/// <summary>
		/// The project must be a GraphicalDomainProjectBase; otherwise the cast gives null and
		/// reading DomainDataSet throws.
		/// </summary>
		public InRoadsExporterBase(IProject pProject, bool hasResults)
		{
			m_pProject = pProject;

			GraphicalDomainProjectBase graphicalDomainProject = m_pProject as GraphicalDomainProjectBase;

			m_pDataSet = graphicalDomainProject.DomainDataSet;
			m_hasResults = hasResults;

			InitializeUnitSystem();

			m_pProjectData = new InRoadsExporterProject(m_pDataSet);
		}

		/// <summary>
		/// Builds the path from a null-terminated native character buffer and hands the domain data
		/// set to an IDF exporter. It always returns 0, and pOwnerWindow is not used.
		/// </summary>
		public unsafe int ExportCurrentIDFStorm(sbyte* FileName, object pOwnerWindow)
		{
			string fileName = new string(FileName);

			m_pProjectData.HasResults = m_hasResults;

			InRoadsIDFExporter idfExporter = new InRoadsIDFExporter(m_pProjectData.DomainDataSet);

			idfExporter.ExportFile(fileName);

			return 0;
		}

		/// <summary>
		/// Reports survey feet only when the coordinate display unit has the same label key as the
		/// US survey foot.
		/// </summary>
		public virtual bool IsDisplayInSurveyFeet()
		{
			if (m_pProject == null)
			{
				return false;
			}

			return m_pProject.NumericPresentationManager["coordinate"].DisplayUnit.LabelKey.Equals(Unit.USSurveyFoot.LabelKey);
		}

		/// <summary>
		/// A file that does not exist yet is allowed, because OpenDatabase copies the prototype to
		/// the path first. An existing file that is open exclusively stops the export with a
		/// message and false.
		/// </summary>
		public virtual bool Export(string filename)
		{
			if (File.Exists(filename))
			{
				if (DaoDatabase.IsOpenedExclusively(filename))
				{
					MessageBox.Show(TextManager.Current["InRoadsDrainage_FileLocked"], null, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					return false;
				}
			}
			return ExportBasic(filename);
		}

		/// <summary>
		/// The result stays false unless the SDB file exists and is not locked. It is reset to
		/// false if populating fails. Early returns still close the status window through the outer
		/// finally.
		/// </summary>
		public virtual bool Synchronize(object pOwnerWindow)
		{
			bool flag;
			m_pStatus = new InRoadsStatusManager(m_pFileName, pOwnerWindow);
			m_pStatus.Show();
			flag = false;
			try
			{
				string sdbFileName;
				sdbFileName = ProjectData.GetProjectData().SDBFileName;
				if (!File.Exists(sdbFileName))
				{
					MessageBox.Show(TextManager.Current["InRoadsDrainage_FileNotExists"], null, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					return false;
				}
				else
				{
					if (IsDatabaseLocked(sdbFileName))
					{
						MessageBox.Show(TextManager.Current["InRoadsDrainage_FileLocked"], null, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						return false;
					}
					else
					{
						flag = true;
						try
						{
							// OpenDatabase copies the prototype over this path unless m_SyncMode
							// is true, so sync mode must be set for the existing SDB contents to
							// survive.
							OpenDatabase(sdbFileName);
							if (PopulateData())
							{
								GlobalValidation();
								// This sequence synchronizes headwalls where ExportBasic exports
								// transitions. It also skips VerifyFields and the DataBase header
								// row.
								m_pStatus.AddTask("InRoadsExportInletData");
								m_pStatus.IncrementTaskStep();
								m_pInletExporter.SynchronizeData(m_InRoadsDb);
								m_pStatus.EndTask();
								m_pStatus.AddTask("InRoadsExportManholeData");
								m_pStatus.IncrementTaskStep();
								m_pManholeExporter.SynchronizeData(m_InRoadsDb);
								m_pStatus.EndTask();
								m_pStatus.AddTask("InRoadsExportHeadwallData");
								m_pStatus.IncrementTaskStep();
								m_pHeadwallExporter.SynchronizeData(m_InRoadsDb);
								m_pStatus.EndTask();
								m_pStatus.AddTask("InRoadsExportPipeData");
								m_pStatus.IncrementTaskStep();
								m_pPipeExporter.SynchronizeData(m_InRoadsDb);
								m_pStatus.EndTask();
								m_pStatus.AddTask("InRoadsExportChannelData");
								m_pStatus.IncrementTaskStep();
								m_pChannelExporter.SynchronizeData(m_InRoadsDb);
								m_pStatus.EndTask();
								m_pStatus.AddTask("InRoadsExportCulvertData");
								m_pStatus.IncrementTaskStep();
								m_pCulvertExporter.SynchronizeData(m_InRoadsDb);
								m_pStatus.EndTask();
								m_pStatus.AddTask("InRoadsExportAreaData");
								m_pStatus.IncrementTaskStep();
								m_pAreaExporter.SynchronizeData(m_InRoadsDb);
								m_pStatus.EndTask();
							}
							else
							{
								flag = false;
							}
						}
						finally
						{
							CloseDatabase();
						}
					}
				}
			}
			finally
			{
				m_pStatus.Close();
			}

			return flag;
		}

		public InRoadsExporterProject ProjectData
		{
			get
			{
				// Every read re-applies m_hasResults, so callers always see the flag given at
				// construction.
				m_pProjectData.HasResults = m_hasResults;
				return m_pProjectData;
			}
		}

		protected void OpenDatabase(string fileName)
		{
			m_InRoadsDb = new DaoDatabase();

			if (!m_SyncMode)
			{
				// In export mode the database always starts as a copy of the prototype, so its
				// tables exist before the exporters write rows.
				FileLibrary.Copy(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), PROTOTYPE_FILE), fileName, true, true);
			}

			m_InRoadsDb.OpenDatabase(fileName, true);
		}

		protected void CloseDatabase()
		{
			if (m_InRoadsDb != null)
			{
				m_InRoadsDb.Close();
			}
		}

		protected void PopulateProjectData()
		{
			// The sync branch reads units from the open database, so OpenDatabase must run before
			// this. Both entry points call it through PopulateData after opening.
			if (m_SyncMode)
			{
				SetProjectUnitsForSync();
			}
			else
			{
				SetProjectUnits();
			}
		}

		/// <summary>
		/// Conduits that IsCulvert accepts go to culverts first. The rest are sorted by shape code:
		/// 2, 3, 5, 10 and 11 to pipes; 0, 1, 20 and 21 to channels. A conduit with any other code
		/// lands in none of the three lists; for example, code 3 is a pipe.
		/// </summary>
		protected virtual void GenerateLinkIds(HmIDCollection pipeIds, HmIDCollection channelIds, HmIDCollection culvertIds)
		{
			int id;
			HmIDCollection idCollection = m_pDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager).ElementIDs();
			for (int i = 0; i < idCollection.Count; i++)
			{
				id = idCollection[i];
				if (IsCulvert(id))
				{
					culvertIds.Add(id);
				}
				else
				{
					switch ((int)LinkProcessor.GetValue("ConduitShape", id))
					{
						case 2:
						case 3:
						case 5:
						case 10:
						case 11:
							pipeIds.Add(id);
							break;
						case 0:
						case 1:
						case 20:
						case 21:
							channelIds.Add(id);
							break;
						default:
							continue;
					}
				}
			}
		}

		/// <summary>
		/// Returns true only when the culvert user-defined alternative type exists and the active
		/// scenario has a positive alternative id for it. Some conduit field whose name contains
		/// "TableName_InRoads_" must also hold exactly "Culverts"; CompareTo is case-sensitive, and
		/// a null value would throw.
		/// </summary>
		protected virtual bool IsCulvert(int id)
		{
			IField currField;
			if (m_pDataSet.DomainDataSetType().AlternativeTypeExists("InRoads_Culvert_UserDefinedFields"))
			{
				int scenarioId = m_pDataSet.ScenarioManager.ActiveScenarioID;
				IScenario scenario = m_pDataSet.ScenarioManager.Element(scenarioId) as IScenario;

				int UDF_Culvert_TypeID = m_pDataSet.DomainDataSetType().AlternativeType("InRoads_Culvert_UserDefinedFields").Id;
				int ScenarioAlternativeID = scenario.AlternativeID(UDF_Culvert_TypeID);

				int k;
				FieldCollection userDefinedFields;
				if (ScenarioAlternativeID > 0 && UDF_Culvert_TypeID > 0)
				{
					userDefinedFields = m_pDataSet.FieldManager.AlternativeFields(UDF_Culvert_TypeID, (int)DomainElementType.ConduitElementManager, ScenarioAlternativeID);
					if (userDefinedFields != null)
					{
						for (k = 0; k < userDefinedFields.Count; k++)
						{
							currField = userDefinedFields[k];
							if (currField.Name.Contains("TableName_InRoads_") == true && ((string)currField.GetValue(id)).CompareTo("Culverts") == 0)
							{
								return true;
							}
						}
					}
				}
				return false;
			}
			return false;
		}

		protected void ExportProjectData()
		{
			DaoRecordset dataBaseRS;
			// Only a fresh export writes the single DataBase row; sync mode leaves the existing
			// row untouched. Units are metric when the unit system is Si and imperial otherwise.
			if (!m_SyncMode)
			{
				dataBaseRS = m_InRoadsDb.OpenTable("DataBase");

				try
				{
					dataBaseRS.AddNew();
					dataBaseRS.SetFieldValue("Name", "Exported");
					if (m_CurrentUnitSystem == UnitConversionManager.UnitSystemIndex.Si)
					{
						dataBaseRS.SetFieldValue("Units", InRoadsProjectBase.UNIT_SYSTEM_METRIC);
					}
					else
					{
						dataBaseRS.SetFieldValue("Units", InRoadsProjectBase.UNIT_SYSTEM_IMPERIAL);
					}
					dataBaseRS.SetFieldValue("VersionNumber", "08.08.00.00");
					dataBaseRS.Update();
				}
				finally
				{
					if (dataBaseRS != null)
					{
						dataBaseRS.Close();
					}
				}
			}
		}

		protected virtual bool ExportBasic(string fileName)
		{
			// The status window is labelled with m_pFileName, not the fileName argument. Any
			// exception still closes the database and the status window before it propagates.
			m_pStatus = new InRoadsStatusManager(m_pFileName, null);
			m_pStatus.Show();
			bool flag = true;
			try
			{
				OpenDatabase(fileName);

				if (PopulateData())
				{
					GlobalValidation();
					// Only ExportBasic runs VerifyFields and writes the header row; this ordering
					// places both before any element rows.
					VerifyFields();

					ExportProjectData();

					m_pStatus.AddTask("InRoadsExportInletData");
					m_pStatus.IncrementTaskStep();
					m_pInletExporter.ExportData(m_InRoadsDb);
					m_pStatus.EndTask();

					m_pStatus.AddTask("InRoadsExportManholeData");
					m_pStatus.IncrementTaskStep();
					m_pManholeExporter.ExportData(m_InRoadsDb);
					m_pStatus.EndTask();

					m_pStatus.AddTask("InRoadsExportTransitionData");
					m_pStatus.IncrementTaskStep();
					m_pTransitionExporter.ExportData(m_InRoadsDb);
					m_pStatus.EndTask();

					m_pStatus.AddTask("InRoadsExportPipeData");
					m_pStatus.IncrementTaskStep();
					m_pPipeExporter.ExportData(m_InRoadsDb);
					m_pStatus.EndTask();

					m_pStatus.AddTask("InRoadsExportChannelData");
					m_pStatus.IncrementTaskStep();
					m_pChannelExporter.ExportData(m_InRoadsDb);
					m_pStatus.EndTask();

					m_pStatus.AddTask("InRoadsExportCulvertData");
					m_pStatus.IncrementTaskStep();
					m_pCulvertExporter.ExportData(m_InRoadsDb);
					m_pStatus.EndTask();

					m_pStatus.AddTask("InRoadsExportAreaData");
					m_pStatus.IncrementTaskStep();
					m_pAreaExporter.ExportData(m_InRoadsDb);
					m_pStatus.EndTask();
				}
				else
				{
					flag = false;
				}
			}
			finally
			{
				if (m_InRoadsDb != null)
				{
					m_InRoadsDb.Close();
				}

				m_pStatus.Close();
			}

			return flag;
		}

		protected virtual bool PopulateData()
		{
			// Units are set first so that layer population sees the project's unit system.
			PopulateProjectData();

			m_pStatus.AddTask("InRoadsPopulateInletLayer", 1);
			m_pStatus.IncrementTaskStep();
			// The first layer that fails returns false at once, without ending its status task and
			// without populating later layers. The caller's finally closes the window.
			if (!m_pInletExporter.PopulateDataLayer())
			{
				return false;
			}
			m_pStatus.EndTask();

			m_pStatus.AddTask("InRoadsPopulateManholeLayer", 1);
			m_pStatus.IncrementTaskStep();
			if (!m_pManholeExporter.PopulateDataLayer())
			{
				return false;
			}
			m_pStatus.EndTask();

			m_pStatus.AddTask("InRoadsPopulateTransistionLayer");
			m_pStatus.IncrementTaskStep();
			if (!m_pTransitionExporter.PopulateDataLayer())
			{
				return false;
			}
			m_pStatus.EndTask();

			m_pStatus.AddTask("InRoadsPopulatePipeLayer");
			m_pStatus.IncrementTaskStep();
			if (!m_pPipeExporter.PopulateDataLayer())
			{
				return false;
			}
			m_pStatus.EndTask();

			m_pStatus.AddTask("InRoadsPopulateChannelLayer");
			m_pStatus.IncrementTaskStep();
			if (!m_pChannelExporter.PopulateDataLayer())
			{
				return false;
			}
			m_pStatus.EndTask();

			m_pStatus.AddTask("InRoadsPopulateCulvertLayer");
			m_pStatus.IncrementTaskStep();
			if (!m_pCulvertExporter.PopulateDataLayer())
			{
				return false;
			}
			m_pStatus.EndTask();

			m_pStatus.AddTask("InRoadsPopulateAreaLayer");
			m_pStatus.IncrementTaskStep();
			if (!m_pAreaExporter.PopulateDataLayer())
			{
				return false;
			}
			m_pStatus.EndTask();

			m_pStatus.AddTask("InRoadsOrientingPipes");
			m_pStatus.IncrementTaskStep();
			// Orientation runs after every layer is populated, because each boundary link's
			// upstream element must already exist. Links with no upstream element are skipped.
			for (int i = 0; i < ProjectData.BoundaryLinks.Count; ++i)
			{
				InRoadsLink currLink = ProjectData.BoundaryLinks[i];
				if (currLink.UpstreamElement != null)
				{
					currLink.UpstreamElement.OrientElement(currLink);
				}
			}
			m_pStatus.EndTask();

			return true;
		}

		protected virtual void VerifyFields()
		{
			// Only the inlet, manhole, pipe and area tables are checked; the other exporters'
			// tables are not verified.
			m_pInletExporter.VerifyTablesAndFields(m_InRoadsDb);
			m_pManholeExporter.VerifyTablesAndFields(m_InRoadsDb);
			m_pPipeExporter.VerifyTablesAndFields(m_InRoadsDb);
			m_pAreaExporter.VerifyTablesAndFields(m_InRoadsDb);
		}

		protected void GlobalValidation()
		{
			m_pProjectData.HasResults = m_hasResults;

			InRoadsExporterProject projectData = m_pProjectData;

			// A single warning is added for the whole project when any lengths are user defined.
			if (projectData.HasUserDefinedLengths)
			{
				projectData.HasResults = m_hasResults;
				projectData.AddNotification(-1, -1, NotificationLevel.Warning, "InRoadsExportUserDefinedLengths", "InRoads");
			}
		}

		protected bool IsDatabaseLocked(string fileName)
		{
			if (DaoDatabase.IsOpenedExclusively(fileName))
			{
				return true;
			}
			return false;
		}

		protected void SetProjectUnitsForSync()
		{
			DaoRecordset recordset;
			recordset = m_InRoadsDb.OpenTable("DataBase");
			try
			{
				// Reads the first DataBase row. The project is treated as metric only when its
				// Units text equals the metric constant, and the current survey-feet setting is
				// kept.
				recordset.MoveFirst();
				ProjectData.SetProjectUnits(recordset.GetFieldValue("Units") as string == InRoadsProjectBase.UNIT_SYSTEM_METRIC, ProjectData.IsSurveyFeet);
			}
			finally
			{
				if (recordset != null)
				{
					recordset.Close();
				}
			}
		}

		protected void SetProjectUnits()
		{
			// Fresh exports take units from the project's coordinate display settings.
			m_pProjectData.SetProjectUnits(m_CurrentUnitSystem == UnitConversionManager.UnitSystemIndex.Si, IsDisplayInSurveyFeet());
		}

		public string FileName
		{
			get
			{
				return m_pFileName;
			}
			set
			{
				m_pFileName = value;
			}
		}

		public IDomainDataSet DataSet
		{
			get
			{
				return m_pDataSet;
			}
		}

		public GraphicalDomainProjectBase GraphicalDomainProject
		{
			get
			{
				return m_pProject as GraphicalDomainProjectBase;
			}
		}

		public InRoadsStatusManager Status
		{
			get { return m_pStatus; }
			set { m_pStatus = value; }
		}

		public InRoadsNodeProcessor NodeProcessor
		{
			get
			{
				// Each processor is built once, with whatever projectData.Units returns at that
				// moment, and is reused afterwards.
				if (m_pNodeProcessor == null)
				{
					m_pProjectData.HasResults = m_hasResults;

					InRoadsExporterProject projectData = m_pProjectData;

					m_pNodeProcessor = new InRoadsNodeProcessor(m_pDataSet, projectData.Units);
				}

				return m_pNodeProcessor;
			}
		}

		public InRoadsPipeProcessor LinkProcessor
		{
			get
			{
				if (m_pLinkProcessor == null)
				{
					m_pProjectData.HasResults = m_hasResults;

					InRoadsExporterProject projectData = m_pProjectData;
					m_pLinkProcessor = new InRoadsPipeProcessor(m_pDataSet, projectData.Units);
				}

				return m_pLinkProcessor;
			}
		}

		public InRoadsAreaProcessor AreaProcessor
		{
			get
			{
				if (m_pAreaProcessor == null)
				{
					m_pProjectData.HasResults = m_hasResults;

					InRoadsExporterProject projectData = m_pProjectData;

					m_pAreaProcessor = new InRoadsAreaProcessor(m_pDataSet, projectData.Units);
				}
				return m_pAreaProcessor;
			}
		}

		public bool SyncMode
		{
			get { return m_SyncMode; }
		}

		private void Initialize()
		{
			InitializeUnitSystem();
			m_pProjectData = new InRoadsExporterProject(m_pDataSet);
		}

		private void InitializeUnitSystem()
		{
			// Si is chosen only when a project exists and its coordinate display unit is Si; every
			// other case, including the data-set constructor, uses US customary.
			if (m_pProject != null && m_pProject.NumericPresentationManager["coordinate"].DisplayUnit.UnitSystem == UnitSystem.Si)
			{
				m_CurrentUnitSystem = UnitConversionManager.UnitSystemIndex.Si;
			}
			else
			{
				m_CurrentUnitSystem = UnitConversionManager.UnitSystemIndex.UsCustomary;
			}
		}

		private void InitializeProjectData()
		{
			m_pProjectData = new InRoadsExporterProject(m_pDataSet);
		}
	}
}
