/*
 * Writes the drainage model's elements to an InRoads database, either as a new export or as a
 * synchronization of an existing file. Both paths open the database and run PopulateData, which
 * splits conduit-manager links into culverts, channels and plain conduits and fills each element
 * exporter's data layer. They then pass the open database to every exporter in one fixed order,
 * wrapping each step in a progress task. Processors and exporters are built lazily and cached per
 * instance, and link exporters receive their element IDs and the shared node-processor map when
 * built, so InitializeLinkIds must run before they are first read. The database and status window
 * are closed in finally blocks whatever the outcome.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.IO;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.StormSewer.Support.InRoads;
using Syrofen.StormSewer.Support.InRoads.Export;
using Syrofen.StormSewer.Support.InRoads.Data;

namespace Syrofen.InRoads.Export
{
	/// <summary>
	/// Concrete InRoads exporter; m_InRoadsDb, Status, m_SyncMode, ProjectData, DataSet,
	/// OpenDatabase and CloseDatabase are not declared here and come from InRoadsExporterBase.
	/// </summary>
	public class InRoadsExporter : InRoadsExporterBase
	{
		/// <summary>
		/// Both constructors only forward to the base class: one takes a domain data set, the other
		/// a project, each with the hasResults flag.
		/// </summary>
		public InRoadsExporter(Syrofen.Domain.IDomainDataSet pDataSet, bool hasResults) : base(pDataSet, hasResults)
		{
		}

		public InRoadsExporter(Syrofen.Framework.Application.IProject pProject, bool hasResults) : base(pProject, hasResults)
		{
		}

		/// <summary>
		/// A file that already exists and that IsDatabaseLocked reports as locked is refused: a
		/// message owned by the application's main window is shown and false is returned. A missing
		/// file skips the lock check. Otherwise sync mode is cleared so exporters created during
		/// this run are built with it off, and the work goes to ExportBasic.
		/// </summary>
		public override bool Export(string filename)
		{
			// Check for the file locked error first.
			if (File.Exists(filename) && IsDatabaseLocked(filename))
			{
				MessageBoxLibrary.ShowInfo(m_pProject.ProjectManager.ApplicationModel.UserInterface.OwnerWindow as System.Windows.Forms.IWin32Window, TextManager.Current["InRoadsDrainage_FileLocked"], m_pProject.ProjectManager.ApplicationModel.Description.LabelShort);
				return false;
			}

			m_SyncMode = false;
			return ExportBasic(filename);
		}

		/// <summary>
		/// Updates an existing InRoads database described by projectData instead of creating one. A
		/// missing or locked file shows a message box and returns false before anything is opened.
		/// Otherwise the project data is registered, a status window is shown and the database is
		/// opened in sync mode. PopulateData must then succeed before each exporter's
		/// SynchronizeData runs in the order ExportBasic uses; a PopulateData failure returns
		/// false. Unlike ExportBasic, this never deletes the file and does not call VerifyFields or
		/// ExportProjectData.
		/// </summary>
		public virtual bool Synchronize(InRoadsProjectData projectData, object pOwnerWindow)
		{
			bool status = true;

			//Is the file physically there:
			string filename = projectData.SDBFileName;
			if(!System.IO.File.Exists(filename))
			{
				System.Windows.Forms.MessageBox.Show(TextManager.Current["InRoadsDrainage_FileNotExists"], null, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
				return false;
			}

			// Check for the file locked error first.
			if (IsDatabaseLocked(filename))
			{
				System.Windows.Forms.MessageBox.Show(TextManager.Current["InRoadsDrainage_FileLocked"], null, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
				return false;
			}

			//Configure:
			try
			{
				ProjectData.AddProjectData(projectData);
				// The status window is given this.FileName, not the local filename taken from
				// projectData.
				Status = new InRoadsStatusManager(this.FileName, pOwnerWindow);
				Status.Show();

				// Sync mode is set before PopulateData because a fresh instance first reads the
				// exporter properties there, and each exporter is built with the SyncMode value
				// current at that moment.
				m_SyncMode = true;
				OpenDatabase(filename);

				bool popData = this.PopulateData();
				if(popData)
				{
					Status.AddTask(TextManager.Current["InRoadsExportInletData"]);
					Status.IncrementTaskStep();
					InletExporter.SynchronizeData(m_InRoadsDb);
					Status.EndTask();

					Status.AddTask(TextManager.Current["InRoadsExportManholeData"]);
					Status.IncrementTaskStep();
					ManholeExporter.SynchronizeData(m_InRoadsDb);
					Status.EndTask();

					Status.AddTask(TextManager.Current["InRoadsExportHeadwallData"]);
					Status.IncrementTaskStep();
					HeadwallExporter.SynchronizeData(m_InRoadsDb);
					Status.EndTask();

					Status.AddTask(TextManager.Current["InRoadsExportPropertyConnectionData"]);
					Status.IncrementTaskStep();
					PropertyConnectionExporter.SynchronizeData(m_InRoadsDb);
					Status.EndTask();

					Status.AddTask(TextManager.Current["InRoadsExportPumpData"]);
					Status.IncrementTaskStep();
					PumpExporter.SynchronizeData(m_InRoadsDb);
					Status.EndTask();

					Status.AddTask(TextManager.Current["InRoadsExportWetWellData"]);
					Status.IncrementTaskStep();
					WetWellExporter.SynchronizeData(m_InRoadsDb);
					Status.EndTask();

					Status.AddTask(TextManager.Current["InRoadsExportPondOutletStructureData"]);
					Status.IncrementTaskStep();
					PondOutletStructureExporter.SynchronizeData(m_InRoadsDb);
					Status.EndTask();

					Status.AddTask(TextManager.Current["SyrofenInRoadsTransitionExporter"]);
					Status.IncrementTaskStep();
					TransitionExporter.SynchronizeData(m_InRoadsDb);
					Status.EndTask();

					Status.AddTask(TextManager.Current["InRoadsExportPipeData"]);
					Status.IncrementTaskStep();
					ConduitExporter.SynchronizeData(m_InRoadsDb);
					Status.EndTask();

					Status.AddTask(TextManager.Current["InRoadsExportChannelData"]);
					Status.IncrementTaskStep();
					ChannelExporter.SynchronizeData(m_InRoadsDb);

					// Channel-manager elements are synchronized under the same progress task as
					// the conduit-manager channels.
					ChannelChannelExporter.SynchronizeData(m_InRoadsDb);
					Status.EndTask();

					Status.AddTask(TextManager.Current["InRoadsExportCulvertData"]);
					Status.IncrementTaskStep();
					CulvertExporter.SynchronizeData(m_InRoadsDb);
					Status.EndTask();

					Status.AddTask(TextManager.Current["InRoadsExportLateralData"]);
					Status.IncrementTaskStep();
					LateralExporter.SynchronizeData(m_InRoadsDb);
					Status.EndTask();

					Status.AddTask(TextManager.Current["InRoadsExportAreaData"]);
					Status.IncrementTaskStep();
					CatchmentExporter.SynchronizeData(m_InRoadsDb);
					Status.EndTask();
				}
				else
				{
					status = false;
				}
			}
			finally
			{
				// Runs whether PopulateData failed or an exception escaped. Status is null-checked
				// because a throw from AddProjectData on a fresh instance can leave it unset.
				CloseDatabase();

				if(Status != null)
				{
					Status.Close();
				}
			}

			return status;
		}

		/// <summary>
		/// Prepares every exporter's data layer before anything is written. PopulateProjectData and
		/// InitializeLinkIds come first because the conduit, channel and culvert exporters take
		/// their ID sets when first built. Each PopulateDataLayer call runs under its own progress
		/// task. The first one that returns false ends the method with false and leaves that task
		/// open; both callers close the status window in their finally blocks.
		/// </summary>
		protected override bool PopulateData()
		{
			PopulateProjectData();
			InitializeLinkIds();

			Status.AddTask(TextManager.Current["InRoadsExportInletData"], 1);
			Status.IncrementTaskStep();

			if( ! InletExporter.PopulateDataLayer())
				return false;

			Status.EndTask();
			Status.AddTask(TextManager.Current["InRoadsExportManholeData"], 1);
			Status.IncrementTaskStep();
			if( ! ManholeExporter.PopulateDataLayer())
				return false;

			Status.EndTask();
			Status.AddTask(TextManager.Current["InRoadsExportHeadwallData"]);
			Status.IncrementTaskStep();
			if( ! HeadwallExporter.PopulateDataLayer())
				return false;

			Status.EndTask();
			Status.AddTask(TextManager.Current["InRoadsExportPropertyConnectionData"]);
			Status.IncrementTaskStep();
			if( ! PropertyConnectionExporter.PopulateDataLayer())
				return false;

			Status.EndTask();
			Status.AddTask(TextManager.Current["InRoadsExportPumpData"]);
			Status.IncrementTaskStep();
			// ManholeExporter was read just above, so the pump exporter built here receives a
			// non-null manhole exporter through the field it is given.
			if( ! PumpExporter.PopulateDataLayer())
				return false;

			Status.EndTask();
			Status.AddTask(TextManager.Current["InRoadsExportWetWellData"]);
			Status.IncrementTaskStep();
			if ( ! WetWellExporter.PopulateDataLayer())
				return false;

			Status.EndTask();
			Status.AddTask(TextManager.Current["InRoadsExportPondOutletStructureData"]);
			Status.IncrementTaskStep();
			if ( ! PondOutletStructureExporter.PopulateDataLayer())
				return false;

			Status.EndTask();
			Status.AddTask(TextManager.Current["SyrofenInRoadsTransitionExporter"]);
			Status.IncrementTaskStep();
			if( ! TransitionExporter.PopulateDataLayer())
				return false;

			Status.EndTask();
			// Cross sections get no progress task of their own, and their PopulateDataLayer result
			// is not checked, so a false here does not stop the run.
			CrossSectionExporter.PopulateDataLayer();

			Status.AddTask(TextManager.Current["InRoadsExportPipeData"]);
			Status.IncrementTaskStep();
			if( ! ConduitExporter.PopulateDataLayer())
				return false;

			Status.EndTask();
			Status.AddTask(TextManager.Current["InRoadsExportChannelData"]);
			Status.IncrementTaskStep();
			if( ! ChannelExporter.PopulateDataLayer())
				return false;

			// Channel-manager elements share the channel task; a false from either exporter ends
			// the method.
			if( ! ChannelChannelExporter.PopulateDataLayer())
				return false;

			Status.EndTask();
			Status.AddTask(TextManager.Current["InRoadsExportCulvertData"]);
			Status.IncrementTaskStep();
			if( ! CulvertExporter.PopulateDataLayer())
				return false;

			Status.EndTask();
			Status.AddTask(TextManager.Current["InRoadsExportLateralData"]);
			Status.IncrementTaskStep();
			if( ! LateralExporter.PopulateDataLayer())
				return false;

			Status.EndTask();
			Status.AddTask(TextManager.Current["InRoadsExportAreaData"]);
			Status.IncrementTaskStep();
			if( ! CatchmentExporter.PopulateDataLayer())
				return false;

			Status.EndTask();
			return true;
		}

		/// <summary>
		/// Asks each exporter to check its tables and fields in the open m_InRoadsDb. ExportBasic
		/// calls this only after PopulateData succeeds and before any data is written.
		/// </summary>
		protected override void VerifyFields()
		{
			InletExporter.VerifyTablesAndFields(m_InRoadsDb);
			ManholeExporter.VerifyTablesAndFields(m_InRoadsDb);
			HeadwallExporter.VerifyTablesAndFields(m_InRoadsDb);
			PropertyConnectionExporter.VerifyTablesAndFields(m_InRoadsDb);
			PumpExporter.VerifyTablesAndFields(m_InRoadsDb);
			CrossSectionExporter.VerifyTablesAndFields(m_InRoadsDb);
			WetWellExporter.VerifyTablesAndFields(m_InRoadsDb);
			PondOutletStructureExporter.VerifyTablesAndFields(m_InRoadsDb);
			TransitionExporter.VerifyTablesAndFields(m_InRoadsDb);
			ConduitExporter.VerifyTablesAndFields(m_InRoadsDb);
			ChannelExporter.VerifyTablesAndFields(m_InRoadsDb);
			ChannelChannelExporter.VerifyTablesAndFields(m_InRoadsDb);
			CulvertExporter.VerifyTablesAndFields(m_InRoadsDb);
			CatchmentExporter.VerifyTablesAndFields(m_InRoadsDb);
		}

		/// <summary>
		/// Writes a new export. The status window is created with no owner window. After the
		/// database is opened, a successful PopulateData is followed by VerifyFields,
		/// ExportProjectData, each exporter's ExportData in the order PopulateData used, and
		/// finally the unsupported-element warnings. If PopulateData returns false, the method
		/// returns false and the finally block deletes fileName, even if that file existed before
		/// the call.
		/// </summary>
		protected override bool ExportBasic(string fileName)
		{
			bool status = true;

			Status = new InRoadsStatusManager(fileName, null);
			Status.Show();

			try
			{
				OpenDatabase(fileName);

				bool popData = PopulateData();

				if (popData)
				{
					VerifyFields();
					ExportProjectData();
					Status.AddTask(TextManager.Current["InRoadsExportInletData"]);
					Status.IncrementTaskStep();
					InletExporter.ExportData(m_InRoadsDb);
					Status.EndTask();
					Status.AddTask(TextManager.Current["InRoadsExportManholeData"]);
					Status.IncrementTaskStep();
					ManholeExporter.ExportData(m_InRoadsDb);
					Status.EndTask();
					Status.AddTask(TextManager.Current["InRoadsExportHeadwallData"]);
					Status.IncrementTaskStep();
					HeadwallExporter.ExportData(m_InRoadsDb);
					Status.EndTask();
					Status.AddTask(TextManager.Current["InRoadsExportPropertyConnectionData"]);
					Status.IncrementTaskStep();
					PropertyConnectionExporter.ExportData(m_InRoadsDb);
					Status.EndTask();
					Status.AddTask(TextManager.Current["InRoadsExportPumpData"]);
					Status.IncrementTaskStep();
					PumpExporter.ExportData(m_InRoadsDb);
					Status.EndTask();
					Status.AddTask(TextManager.Current["InRoadsExportWetWellData"]);
					Status.IncrementTaskStep();
					WetWellExporter.ExportData(m_InRoadsDb);
					Status.EndTask();
					Status.AddTask(TextManager.Current["InRoadsExportPondOutletStructureData"]);
					Status.IncrementTaskStep();
					PondOutletStructureExporter.ExportData(m_InRoadsDb);
					Status.EndTask();
					Status.AddTask(TextManager.Current["SyrofenInRoadsTransitionExporter"]);
					Status.IncrementTaskStep();
					TransitionExporter.ExportData(m_InRoadsDb);
					Status.EndTask();
					Status.AddTask(TextManager.Current["InRoadsExportPipeData"]);
					Status.IncrementTaskStep();
					ConduitExporter.ExportData(m_InRoadsDb);
					Status.EndTask();
					Status.AddTask(TextManager.Current["InRoadsExportChannelData"]);
					Status.IncrementTaskStep();
					ChannelExporter.ExportData(m_InRoadsDb);
					ChannelChannelExporter.ExportData(m_InRoadsDb);
					Status.EndTask();
					Status.AddTask(TextManager.Current["InRoadsExportCulvertData"]);
					Status.IncrementTaskStep();
					CulvertExporter.ExportData(m_InRoadsDb);
					Status.EndTask();
					Status.AddTask(TextManager.Current["InRoadsExportLateralData"]);
					Status.IncrementTaskStep();
					LateralExporter.ExportData(m_InRoadsDb);
					Status.EndTask();
					Status.AddTask(TextManager.Current["InRoadsExportAreaData"]);
					Status.IncrementTaskStep();
					CatchmentExporter.ExportData(m_InRoadsDb);
					Status.EndTask();
					this.GenerateUnsupportedElementWarnings();
				}
				else
				{
					status = false;
				}
			}
			finally
			{
				// The database is closed before any delete. An exception thrown inside the try
				// leaves status true, so the file is kept and the exception propagates after this
				// block.
				CloseDatabase();
				if (!status)
				{
					File.Delete(fileName);
				}
				Status.Close();
			}

			return status;
		}
		#region protected InRoadsExportHelpers
		/// <summary>
		/// Puts every conduit-manager element ID into exactly one of three new collections:
		/// culverts, channels or plain conduits. IsCulvert is tested first, so a link that passes
		/// both tests counts as a culvert. With a null or empty ID list, all three collections stay
		/// empty rather than null. Example: IDs 4, 7 and 9, where 4 tests as a culvert and 9 as a
		/// channel, give culverts {4}, channels {9} and conduits {7}. Each call replaces the three
		/// fields, but exporters already cached were handed the earlier collections.
		/// </summary>
		protected virtual void InitializeLinkIds()

		{
			m_conduitIds = new HmIDCollection();
			m_culvertIds= new HmIDCollection();
			m_channelIds = new HmIDCollection();

			int tempID;
			HmIDCollection elementIds = DataSet.DomainElementManager((int)DomainElementType.ConduitElementManager).ElementIDs();
			if (elementIds != null && elementIds.Count > 0)
			{

				for (int i=0; i<elementIds.Count; i++)
				{
					tempID = elementIds[i];

					if( this.IsCulvert(tempID))
						m_culvertIds.Add(tempID);
					else if( this.IsChannel(tempID))
						m_channelIds.Add(tempID);
					else
						m_conduitIds.Add(tempID);
				}
			}

		}
		protected override bool IsCulvert(int id)
		{
			// When the culvert user-defined-field alternative type exists, only that data decides.
			// The active scenario's alternative of that type is read and, if both IDs are
			// positive, any conduit field whose name contains TableName_InRoads_ and whose value
			// is exactly Culverts makes the link a culvert. Without that type, the link's
			// isCulvert flag must be true and its shape decides: a natural shape needs a catalog
			// cross-section type of Pipe or None, and any other shape qualifies only if it is
			// custom rectangular or custom circular.
			if (DataSet.DomainDataSetType().AlternativeTypeExists("InRoads_Culvert_UserDefinedFields"))
			{

				// Check the currently active scenario, if necessary.
				int activeScID;
				activeScID = DataSet.ScenarioManager.ActiveScenarioID;
				object objScenarioItem;
				Syrofen.Domain.IScenario pScenarioEl=null;
				objScenarioItem=  DataSet.ScenarioManager.Element(activeScID);

				int altTypeId; int altId;
				pScenarioEl = objScenarioItem as Syrofen.Domain.IScenario;
				altTypeId=  DataSet.DomainDataSetType().AlternativeType("InRoads_Culvert_UserDefinedFields").Id;
				altId= pScenarioEl.AlternativeID(altTypeId);
				// A zero or negative alternative or type ID means there is no usable alternative,
				// and the method falls through to false.
				if((altId >0)&& (altTypeId > 0))
				{
					Syrofen.Support.Support.FieldCollection fieldCol;
					fieldCol = DataSet.FieldManager.AlternativeFields(altTypeId, (int)DomainElementType.ConduitElementManager, altId);
					if(fieldCol != null)
					{
						for(int i=0; i<fieldCol.Count; i++)
						{
							Syrofen.Support.Support.IField pField; string strValue;
							pField =  fieldCol[i];
							if(pField.Name.Contains("TableName_InRoads_") == true)
							{
								strValue =  pField.GetValue(id) as string;
								// A null or non-string value, or any other text, is skipped and
								// the loop goes on to later matching fields.
								if( strValue != null && strValue.CompareTo("Culverts") == 0)
									return true;
							}
						}
					}
				}
				// Only one end could have no userfields so no matter what return false.
				return false;
			}

				//Use what was in the 9.3 formula before the new UserDefinedFields table get added to the exporter
			else if( (bool)this.CulvertProcessor.GetValue("isCulvert", id))
			{
				int shape = (int)this.CulvertProcessor.GetValue("ConduitShape", id);

				// Example: a natural-shape link whose catalog entry reports Pipe returns true; one
				// whose catalog entry reports any type other than Pipe or None returns false.
				if(shape == (int)ConduitShape.Ex_Natural)
				{

					int conduitTypeID = this.GetCatalogConduitTypeID(id);
					return ( conduitTypeID == (int)CrossSectionType.Pipe ||
						conduitTypeID == (int)CrossSectionType.None);
				}
				else
				{
					return (shape == (int)ConduitShape.CUSTOM_Rectangular ||
						shape == (int)ConduitShape.CUSTOM_Circular);
				}

			}
			return false;
		}

		/// <summary>
		/// Checks if the id is a userdefined field. If it isn't then it uses a simple formula based
		/// on the channelProcesser
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		protected virtual bool IsChannel(int id)
		{
			// Mirrors IsCulvert, using the channel alternative type and the value Channels. When
			// that type is absent there is no flag check: a link is a channel only if its shape,
			// read through ChannelProcessor, is Rectangular, StdAbnormalCS or
			// CUSTOM_StdAbnormalCS.
			if (DataSet.DomainDataSetType().AlternativeTypeExists("InRoads_Channel_UserDefinedFields"))
			{

				// Check the currently active scenario, if necessary.
				int activeScID;
				activeScID = DataSet.ScenarioManager.ActiveScenarioID;
				object objScenarioItem;
				Syrofen.Domain.IScenario pScenarioEl=null;
				objScenarioItem=  DataSet.ScenarioManager.Element(activeScID);

				int altTypeId; int altId;
				pScenarioEl = objScenarioItem as Syrofen.Domain.IScenario;
				altTypeId=  DataSet.DomainDataSetType().AlternativeType("InRoads_Channel_UserDefinedFields").Id;
				altId= pScenarioEl.AlternativeID(altTypeId);
				if((altId >0)&& (altTypeId > 0))
				{
					Syrofen.Support.Support.FieldCollection fieldCol;
					fieldCol = DataSet.FieldManager.AlternativeFields(altTypeId, (int)DomainElementType.ConduitElementManager, altId);
					if(fieldCol != null)
					{
						for(int i=0; i<fieldCol.Count; i++)
						{
							Syrofen.Support.Support.IField pField; string strValue;
							pField =  fieldCol[i];
							if(pField.Name.Contains("TableName_InRoads_") == true)
							{
								strValue =  pField.GetValue(id) as string;
								if (strValue != null && strValue.CompareTo("Channels") == 0)
									return true;
							}
						}
					}
				}
				// Only one end could have no userfields so no matter what return false.
				return false;
			}
				//Use the combination of shape, conduitType for 9.3 versions when the new tables didn't exist:
			else
			{
				int shape = (int)this.ChannelProcessor.GetValue("ConduitShape", id);

				switch(shape)
				{
					case (int)ConduitShape.Rectangular:
					case (int)ConduitShape.StdAbnormalCS:
					case (int)ConduitShape.CUSTOM_StdAbnormalCS:
						return true;

					default:
						return false;
				}
			}
		}



		/// <summary>
		/// Looks up the link's catalog pipe ID, then reads CrossSectionType using that catalog ID
		/// in place of a link ID, so the second lookup is keyed by the catalog entry. Returns -1
		/// when the link has no catalog pipe.
		/// </summary>
		protected virtual int GetCatalogConduitTypeID(int linkID)
		{
			object conduitCatID = this.ConduitProcessor.GetValue("CatalogPipeType_CatalogPipeID", linkID);
			if (conduitCatID != null)
				return (int)this.ConduitProcessor.GetValue("CrossSectionType", (int)conduitCatID);
			else
				return -1;
		}

		/// <summary>
		/// Adds warnings for element types the InRoads export does not carry. Each listed type gets
		/// one warning per element, except tap nodes, which get one warning in total when any
		/// exist. This runs only at the end of a successful ExportBasic, not during Synchronize.
		/// </summary>
		protected virtual void GenerateUnsupportedElementWarnings()
		{
			this.GenerateWarningsForUnsupportedForDomType(DomainElementType.VerticalStructure, "InRoadsVSPBSNotSupported", true);
			this.GenerateWarningsForUnsupportedForDomType(DomainElementType.PumpStationElementManager, "InRoadsPumpStationsNotSupported", true);
			this.GenerateWarningsForUnsupportedForDomType(DomainElementType.AirValveElementManager, "InRoadsAirValvesNotSupported", true);
			this.GenerateWarningsForUnsupportedForDomType(DomainElementType.LIDElementManager, "InRoadsLIDNotSupported", true);
			this.GenerateWarningsForUnsupportedForDomType(DomainElementType.PondElementManager, "InRoadsPondsNotSupported", true);
			this.GenerateWarningsForUnsupportedForDomType(DomainElementType.PressurePipeElementManager, "InRoadsPressurePipesNotSupported", true);

			this.GenerateWarningsForUnsupportedForDomType(DomainElementType.PressureJunctionElementManager, "InRoadsPressureJunctionsNotSupported", true);
			this.GenerateWarningsForUnsupportedForDomType(DomainElementType.TapNodeElementManager, "InRoadsTapNodesNotSupported", false);
		}

		/// <summary>
		/// With forEachElement set, one notification is added per element ID, and none when the
		/// manager has no elements. Otherwise at most one notification is added, tagged with
		/// domType and -1 in place of an element ID, and only if at least one element exists.
		/// </summary>
		protected virtual void GenerateWarningsForUnsupportedForDomType(DomainElementType domType, string warningMessage, bool forEachElement)
		{
			HmIDCollection elementIds = DataSet.DomainElementManager((int)domType).ElementIDs();

			if (forEachElement)
			{
				for (int i = 0; i < elementIds.Count; i++)
					ProjectData.AddNotification((int)DomainElementType.PressureJunctionElementManager, elementIds[i], NotificationLevel.Warning, warningMessage, "InRoads");
			}
			else if (elementIds.Count > 0)
			{
				ProjectData.AddNotification((int)domType, -1, NotificationLevel.Warning, warningMessage, "InRoads");
			}
		}
		#endregion


		#region Protected Members, Properties, and Fields
		/// <summary>
		/// Each processor is created on first read from DataSet and the ProjectData units current
		/// at that moment, then cached for the life of this exporter, so all consumers share one
		/// instance. For example, ConduitProcessor serves the conduit exporter, the inlet exporter
		/// and GetCatalogConduitTypeID.
		/// </summary>
		protected SyrofenCatchmentProcessor CatchmentProcessor
		{
			get
			{
				if (_catchmentProcessor==null)
				{
					_catchmentProcessor = new SyrofenCatchmentProcessor(this.DataSet, this.ProjectData.Units );
				}
				return _catchmentProcessor;
			}
		}

		protected SyrofenChannelChannelProcessor ChannelChannelProcessor
		{
			get
			{
				if (_channelChannelProcessor == null)
				{
					_channelChannelProcessor = new SyrofenChannelChannelProcessor(this.DataSet, this.ProjectData.Units);
				}
				return _channelChannelProcessor;
			}
		}

		/// <summary>
		/// Also supplies the shape that IsChannel reads when the channel user-defined-field type is
		/// absent.
		/// </summary>
		protected SyrofenChannelProcessor ChannelProcessor
		{
			get
			{
				if (_channelProcessor == null)
				{
					_channelProcessor = new SyrofenChannelProcessor(this.DataSet, this.ProjectData.Units);
				}
				return _channelProcessor;
			}
		}

		protected SyrofenConduitProcessor ConduitProcessor
		{
			get
			{
				if (_conduitProcessor==null)
				{
					_conduitProcessor = new SyrofenConduitProcessor(DataSet, ProjectData.Units);
				}
				return _conduitProcessor;
			}
		}

		protected SyrofenCrossSectionProcessor CrossSectionProcessor
		{
			get
			{
				if (_crossSectionProcessor==null)
				{
					_crossSectionProcessor = new SyrofenCrossSectionProcessor(DataSet, ProjectData.Units);
				}
				return _crossSectionProcessor;
			}
		}

		protected SyrofenPropertyConnectionProcessor PropertyConnectionProcessor
		{
			get
			{
				if (_propertyConnectionProcessor == null)
				{
					_propertyConnectionProcessor = new SyrofenPropertyConnectionProcessor(DataSet, ProjectData.Units);
				}
				return _propertyConnectionProcessor;
			}
		}

		/// <summary>
		/// Also read by IsCulvert for the isCulvert flag and the conduit shape when the culvert
		/// user-defined-field type is absent.
		/// </summary>
		protected SyrofenCulvertProcessor CulvertProcessor
		{
			get
			{
				if (_culvertProcessor==null)
				{
					_culvertProcessor = new SyrofenCulvertProcessor(DataSet, ProjectData.Units);
				}
				return _culvertProcessor;
			}
		}

		protected SyrofenGutterProcessor GutterProcessor
		{
			get
			{
				if (_gutterProcessor==null)
				{
					_gutterProcessor = new SyrofenGutterProcessor(DataSet, ProjectData.Units);
				}
				return _gutterProcessor;
			}
		}

		protected SyrofenInletProcessor InletProcessor
		{
			get
			{
				if (_inletProcessor==null)
				{
					_inletProcessor = new SyrofenInletProcessor(DataSet, ProjectData.Units);
				}
				return _inletProcessor;
			}
		}

		protected SyrofenManholeProcessor ManholeProcessor
		{
			get
			{
				if (_manholeProcessor==null)
				{
					_manholeProcessor = new SyrofenManholeProcessor(DataSet, ProjectData.Units);
				}
				return _manholeProcessor;
			}
		}

		protected SyrofenHeadwallProcessor HeadwallProcessor
		{
			get
			{
				if (_headwallProcessor == null)
				{
					_headwallProcessor = new SyrofenHeadwallProcessor(this.DataSet, this.ProjectData.Units);
				}
				return _headwallProcessor;
			}
		}

		protected SyrofenOutfallProcessor OutfallProcessor
		{
			get
			{
				if (_outfallProcessor == null)
				{
					_outfallProcessor = new SyrofenOutfallProcessor(DataSet, ProjectData.Units);
				}
				return _outfallProcessor;
			}
		}

		protected SyrofenPondOutletStructureProcessor PondOutletStructureProcessor
		{
			get
			{
				if (_pondOutletStructureProcessor == null)
				{
					_pondOutletStructureProcessor = new SyrofenPondOutletStructureProcessor(this.DataSet, this.ProjectData.Units);
				}
				return _pondOutletStructureProcessor;
			}
		}

		protected SyrofenPumpProcessor PumpProcessor
		{
			get
			{
				if (_pumpProcessor == null)
					_pumpProcessor = new SyrofenPumpProcessor(this.DataSet, this.ProjectData.Units);

				return _pumpProcessor;

			}
		}

		protected SyrofenTransitionProcessor TransitionProcessor
		{
			get
			{
				if (_transitionProcessor==null)
				{
					_transitionProcessor = new SyrofenTransitionProcessor(DataSet, ProjectData.Units);
				}
				return _transitionProcessor;
			}
		}

		protected SyrofenWetWellProcessor WetWellProcessor
		{
			get
			{
				if (_wetWellProcessor == null)
				{
					_wetWellProcessor = new SyrofenWetWellProcessor(this.DataSet, this.ProjectData.Units);
				}
				return _wetWellProcessor;
			}
		}

		protected SyrofenLateralLinkProcessor LateralProcessor
		{
			get
			{
				if (_lateralProcessor == null)
				{
					_lateralProcessor = new SyrofenLateralLinkProcessor(this.DataSet, this.ProjectData.Units);
				}
				return _lateralProcessor;
			}

		}

		/// <summary>
		/// Its only consumer in this class is the node-processor map, where it is registered under
		/// the tap node type.
		/// </summary>
		protected TapNodeDataProcessor TapProcessor
		{
			get
			{
				if(_tapProcessor == null)
				{
					_tapProcessor = new TapNodeDataProcessor(this.DataSet, this.ProjectData.Units);
				}
				return _tapProcessor;
			}
		}


		#region Private Members, Properties, and Fields
		/// <summary>
		/// Backing fields for the lazy properties; each stays null until its property is first
		/// read.
		/// </summary>
		private SyrofenCatchmentProcessor _catchmentProcessor;
		private SyrofenInletProcessor _inletProcessor;
		private SyrofenChannelChannelProcessor _channelChannelProcessor;
		private SyrofenChannelProcessor _channelProcessor;
		private SyrofenConduitProcessor _conduitProcessor;
		private SyrofenCrossSectionProcessor _crossSectionProcessor;
		private SyrofenCulvertProcessor _culvertProcessor;
		private SyrofenGutterProcessor _gutterProcessor;
		private SyrofenManholeProcessor _manholeProcessor;
		private SyrofenHeadwallProcessor _headwallProcessor;
		private SyrofenPropertyConnectionProcessor _propertyConnectionProcessor;
		private SyrofenOutfallProcessor _outfallProcessor;
		private SyrofenPondOutletStructureProcessor _pondOutletStructureProcessor;
		private SyrofenPumpProcessor _pumpProcessor;
		private SyrofenTransitionProcessor _transitionProcessor;
		private SyrofenWetWellProcessor _wetWellProcessor;
		private SyrofenLateralLinkProcessor _lateralProcessor;
		private TapNodeDataProcessor _tapProcessor;

		/// <summary>
		/// Exporter backing fields; PumpExporter reads _manholeExporter directly instead of through
		/// its property.
		/// </summary>
		private SyrofenInRoadsCatchmentExporter _catchmentExporter;
		private SyrofenInRoadsInletExporter _inletExporter;
		private SyrofenInRoadsManholeExporter _manholeExporter;
		private SyrofenInRoadsHeadwallExporter _headwallExporter;
		private SyrofenInRoadsPropertyConnectionExporter _propertyConnectionExporter;
		private SyrofenInRoadsCrossSectionExporter _crossSectionExporter;
		private SyrofenInRoadsWetWellExporter _wetWellExporter;
		private SyrofenInRoadsPondOutletStructureExporter _pondOutletStructureExporter;
		private SyrofenInRoadsConduitExporter _conduitExporter;
		private SyrofenInRoadsChannelExporter _channelExporter;
		private SyrofenInRoadsChannelChannelExporter _channelChannelExporter;
		private SyrofenInRoadsCulvertExporter _culvertExporter;
		private SyrofenInRoadsPumpExporter _pumpExporter;
		private SyrofenInRoadsTransitionExporter _transitionExporter;
		private InRoadsLateralExporter _lateralExporter;
		#endregion

		/// <summary>
		/// Maps each node element type to its processor and is built once, on first read; building
		/// it creates all nine node processors. Dictionary.Add throws on a repeated key, so each
		/// type may appear only once. Every link exporter receives this same dictionary instance.
		/// </summary>
		private System.Collections.Generic.Dictionary<DomainElementType, InRoadsNodeProcessor> NodeProcessorDictionary
		{
			get
			{
				if (m_nodeProcessorDictionary == null)
				{
					m_nodeProcessorDictionary = new System.Collections.Generic.Dictionary<DomainElementType, InRoadsNodeProcessor>();
					m_nodeProcessorDictionary.Add(DomainElementType.CatchBasinElementManager, InletProcessor);
					m_nodeProcessorDictionary.Add(DomainElementType.ManholeElementManager, ManholeProcessor);
					m_nodeProcessorDictionary.Add(DomainElementType.ElementCrossSectionalStructure, CrossSectionProcessor);
					m_nodeProcessorDictionary.Add(DomainElementType.WetWellElementManager, WetWellProcessor);
					m_nodeProcessorDictionary.Add(DomainElementType.OutletStructure, PondOutletStructureProcessor);
					m_nodeProcessorDictionary.Add(DomainElementType.PumpLift, PumpProcessor);
					m_nodeProcessorDictionary.Add(DomainElementType.Transition, TransitionProcessor);
					m_nodeProcessorDictionary.Add(DomainElementType.Headwall, HeadwallProcessor);
					m_nodeProcessorDictionary.Add(DomainElementType.TapNodeElementManager, TapProcessor);

				}
				return m_nodeProcessorDictionary;
			}
		}

		/// <summary>
		/// Built with the plain-conduit IDs chosen by InitializeLinkIds. The IDs are set only at
		/// construction, so the first read must come after that method, as PopulateData ensures.
		/// The SyncMode value is also fixed at construction.
		/// </summary>
		private SyrofenInRoadsConduitExporter ConduitExporter
		{
			get
			{
				if(_conduitExporter == null)
				{
					_conduitExporter = new SyrofenInRoadsConduitExporter(this.ProjectData,
						this.ConduitProcessor, DataSet, this.NodeProcessorDictionary, this.SyncMode);

					// Set elements to export.
					_conduitExporter.SetElementIds(m_conduitIds);
				}
				return _conduitExporter;
			}
		}

		/// <summary>
		/// Same pattern as the conduit exporter, using the channel subset of the conduit-manager
		/// IDs.
		/// </summary>
		private SyrofenInRoadsChannelExporter ChannelExporter
		{
			get
			{
				if (_channelExporter == null)
				{
					_channelExporter = new SyrofenInRoadsChannelExporter(this.ProjectData,
						this.ChannelProcessor, DataSet, this.NodeProcessorDictionary, this.SyncMode);

					// Set elements to export.
					_channelExporter.SetElementIds(m_channelIds);
				}
				return _channelExporter;
			}
		}

		/// <summary>
		/// Unlike the channel exporter, this takes every ID from the channel element manager with
		/// no filtering.
		/// </summary>
		private SyrofenInRoadsChannelChannelExporter ChannelChannelExporter
		{
			get
			{
				if (_channelChannelExporter == null)
				{
					_channelChannelExporter = new SyrofenInRoadsChannelChannelExporter(this.ProjectData,
						this.ChannelChannelProcessor, this.DataSet, this.NodeProcessorDictionary, this.SyncMode);

					HmIDCollection allChannelChannelIDs = this.DataSet.DomainElementManager((int)DomainElementType.ChannelElementManager).ElementIDs();
					_channelChannelExporter.SetElementIds(allChannelChannelIDs);
				}
				return _channelChannelExporter;
			}
		}

		/// <summary>
		/// Takes the culvert subset from InitializeLinkIds, so the same ordering rule applies.
		/// </summary>
		private SyrofenInRoadsCulvertExporter CulvertExporter
		{
			get
			{
				if(_culvertExporter == null)
				{
					_culvertExporter = new SyrofenInRoadsCulvertExporter(this.ProjectData,
						this.CulvertProcessor, this.DataSet, this.NodeProcessorDictionary, this.SyncMode);

					_culvertExporter.SetElementIds(m_culvertIds);
				}
				return _culvertExporter;
			}
		}

		/// <summary>
		/// Takes all lateral link IDs, fetched once when the exporter is first built.
		/// </summary>
		private InRoadsLateralExporter LateralExporter
		{
			get
			{
				if(_lateralExporter == null)
				{
					_lateralExporter = new InRoadsLateralExporter(this.ProjectData,
						this.LateralProcessor, this.DataSet, NodeProcessorDictionary, this.SyncMode);

					HmIDCollection lateralIds = DataSet.DomainElementManager((int)DomainElementType.LateralLinkElementManager).ElementIDs();
					_lateralExporter.SetElementIds(lateralIds);

				}
				return _lateralExporter;
			}
		}

		/// <summary>
		/// This exporter and the node exporters below receive no ID list here and no node-processor
		/// map.
		/// </summary>
		private SyrofenInRoadsCatchmentExporter CatchmentExporter
		{
			get
			{
				if(_catchmentExporter == null)
				{
					_catchmentExporter = new SyrofenInRoadsCatchmentExporter(ProjectData,  CatchmentProcessor, this.DataSet, this.SyncMode);
				}
				return _catchmentExporter;
			}
		}

		/// <summary>
		/// Besides its own processor, the inlet exporter receives the shared conduit and gutter
		/// processors and this exporter itself.
		/// </summary>
		private SyrofenInRoadsInletExporter InletExporter
		{
			get
			{
				if(_inletExporter == null)
				{
					_inletExporter = new SyrofenInRoadsInletExporter(this.ProjectData,
						InletProcessor, this.DataSet, ConduitProcessor, GutterProcessor, this.SyncMode, this);
				}
				return _inletExporter;
			}
		}

		private SyrofenInRoadsManholeExporter ManholeExporter
		{
			get
			{
				if(_manholeExporter == null)
				{
					_manholeExporter = new SyrofenInRoadsManholeExporter(this.ProjectData, this.ManholeProcessor, this.DataSet, this.SyncMode);
				}
				return _manholeExporter;
			}
		}

		/// <summary>
		/// Passes the _manholeExporter field, not the ManholeExporter property, so the pump
		/// exporter gets null unless the manhole exporter already exists. PopulateData,
		/// VerifyFields and both write paths read ManholeExporter before PumpExporter.
		/// </summary>
		private  SyrofenInRoadsPumpExporter PumpExporter
		{
			get
			{
				if (this._pumpExporter == null)
				{
					_pumpExporter = new SyrofenInRoadsPumpExporter(this.ProjectData, this.PumpProcessor, this.DataSet, this._manholeExporter, this.SyncMode);
				}
				return _pumpExporter;
			}
		}

		private SyrofenInRoadsCrossSectionExporter CrossSectionExporter
		{
			get
			{
				if(_crossSectionExporter == null)
				{
					// Uses the same CrossSectionProcessor instance that the node-processor map
					// holds for cross-sectional structures.
					_crossSectionExporter = new SyrofenInRoadsCrossSectionExporter(this.ProjectData, this.CrossSectionProcessor, this.DataSet, this.SyncMode);
				}
				return _crossSectionExporter;
			}
		}

		private SyrofenInRoadsWetWellExporter WetWellExporter
		{
			get
			{
				if(this._wetWellExporter == null)
				{
					this._wetWellExporter = new SyrofenInRoadsWetWellExporter(this.ProjectData, this.WetWellProcessor, this.DataSet, this.SyncMode);
				}
				return _wetWellExporter;
			}
		}

		private SyrofenInRoadsPondOutletStructureExporter PondOutletStructureExporter
		{
			get
			{
				if(this._pondOutletStructureExporter == null)
				{
					_pondOutletStructureExporter = new SyrofenInRoadsPondOutletStructureExporter(ProjectData, this.PondOutletStructureProcessor, DataSet, this.SyncMode);
				}
				return _pondOutletStructureExporter;
			}
		}


		private SyrofenInRoadsTransitionExporter TransitionExporter
		{
			get
			{
				if(_transitionExporter == null)
				{
					_transitionExporter = new SyrofenInRoadsTransitionExporter(ProjectData, TransitionProcessor, DataSet, this.SyncMode);
				}
				return _transitionExporter;
			}
		}

		private SyrofenInRoadsHeadwallExporter HeadwallExporter
		{
			get
			{
				if(_headwallExporter == null)
				{
					_headwallExporter = new SyrofenInRoadsHeadwallExporter(this.ProjectData, this.HeadwallProcessor, this.DataSet, this.SyncMode);
				}
				return _headwallExporter;
			}
		}

		private SyrofenInRoadsPropertyConnectionExporter PropertyConnectionExporter
		{
			get
			{
				if(_propertyConnectionExporter == null)
				{
					_propertyConnectionExporter = new SyrofenInRoadsPropertyConnectionExporter(ProjectData, this.PropertyConnectionProcessor, this.DataSet, this.SyncMode);
				}
				return _propertyConnectionExporter;
			}
		}


		/// <summary>
		/// Plain-conduit, culvert and channel subsets of the conduit-manager IDs: null until
		/// InitializeLinkIds runs, disjoint after it.
		/// </summary>
		private Syrofen.Support.Support.HmIDCollection m_conduitIds;
		private Syrofen.Support.Support.HmIDCollection m_culvertIds;
		private Syrofen.Support.Support.HmIDCollection m_channelIds;
		private System.Collections.Generic.Dictionary<DomainElementType, InRoadsNodeProcessor> m_nodeProcessorDictionary;
		#endregion
	}
}
