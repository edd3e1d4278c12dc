/*
 * Runs one Model Builder synchronization for each input file against an already open domain data
 * set, in the direction the caller picks. For each file it turns on the change logger and reads
 * the file into an external database connection manager. It then takes that manager's first link
 * as the configured link, optionally resolves a named selection set to element ids, and hands
 * everything to the link's synchronizer along with console-based prompt, message and progress
 * objects. A summary is then logged and the change logger is switched off again.
 */
namespace Syrofen.ModelBuilder.BatchImport
{
	using System;
	using System.Reflection;

	using Syrofen.Domain;
	using Syrofen.Domain.DataObjects.Log;
	using Syrofen.Framework.Application;
	using Syrofen.Framework.Support;
	using Syrofen.Framework.Windows;
	using Syrofen.ModelBuilder;
	using Syrofen.ModelBuilder.Forms;
	using Syrofen.ModelBuilder.Support;
	using Syrofen.Support.Support;
	using Syrofen.Support.User;

	using log4net;

	/// <summary>
	/// Handles synchronzing the model with Model Builder (GEMS).
	/// </summary>
	public class ModelImporter
	{
		#region Private Members

		static readonly log4net.ILog logger = LogManager.GetLogger(typeof(ModelImporter));

		/// <summary>
		/// Replaced on each HandleSyncForSingleMbcFile call; CreateImportSummary reads the one made
		/// for the current file.
		/// </summary>
		private StatusManager m_statusManager;
		private IDomainDataSet m_dataSet;
		private string m_exportPath;
		private string m_selectionSet;
		private bool m_changeTrackingEnabled;

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="ModelImporter"/> class.
		/// </summary>
		/// <param name="dataSet">The data set.</param>
		/// <param name="exportPath">The export path.</param>
		/// <param name="changeTrackingEnabled">if set to <c>true</c> change tracking is enabled.</param>
		/// <param name="selectionSet">The selection set.</param>
		public ModelImporter(IDomainDataSet dataSet, string exportPath, bool changeTrackingEnabled, string selectionSet = null)
		{
			m_dataSet = dataSet;
			m_exportPath = exportPath;
			m_selectionSet = selectionSet;
			m_changeTrackingEnabled = changeTrackingEnabled;

			// Runs once per importer, before any file is handled, so the TextManager strings the
			// synchronizer and the summary look up are reachable.
			LoadAssembliesForTextManagerStrings();
		}

		/// <summary>
		/// Assembly.GetAssembly is called only for its effect of loading the assembly that holds
		/// each type; the returned assemblies are discarded.
		/// </summary>
		private void LoadAssembliesForTextManagerStrings()
		{
			// There are quite a few strings that are in the GEMSModelBuilderDialog:
			Assembly.GetAssembly(typeof(IDataExchange));

			// There are also a few strings needed directly from Domain.
			Assembly.GetAssembly(typeof(Syrofen.Domain.ModelingObjects.Water.AdjustedPopulationField));
		}

		/// <summary>
		/// Handles for a single mbc file.
		/// </summary>
		/// <param name="inputFilePath">The input file path.</param>
		public void HandleSyncForSingleMbcFile(
			string inputFilePath, 
			SyncDirection syncDirection = SyncDirection.SyncIn)
		{
			// Logging is on when either the caller asked for change tracking or the data set
			// already has it enabled; a fresh log database is attached for this file.
			DomainElementChangeLogger.Enabled = m_changeTrackingEnabled || m_dataSet.ChangeTrackingEnabled;
			DomainElementChangeLogger.InitializeLogDatabase(new DomainElementChangeLogDatabase(new DomainElementChangeLogSchemaDefinition()));

			HmExternalDBConnectionManager externalDBConnectionManager = InitializeExternalDBConnectionManager(inputFilePath);

			IExternalDatabaseLink configuredLink = GetConfiguredLink(externalDBConnectionManager, inputFilePath);

			IDataSynchronizer synchronizer = configuredLink.GetSynchronizer(syncDirection);

			// Stays null when no selection set name was given; the SelectionSet passed below is
			// then built from null ids and a null name.
			HmIDCollection elementsInSelectionSet = null;
			if (m_selectionSet != null)
			{
				elementsInSelectionSet = GetElementIdsFromSelectionSetName(m_selectionSet);
			}

			// The status manager collects the statistics, report sections and messages that
			// SummaryGenerator logs after the sync.
			m_statusManager = new StatusManager(TextManager.Current["MBName"],
				TextManager.Current["mbbiImportResultsFor", inputFilePath],
				new ProgressIndicator());
			m_statusManager.ProgressIndicator.BeginTask(1);

			bool syncSuccess = false;

			// HmDataSynchronizer is tested first. Only these two synchronizer types are run; for
			// any other type nothing is synchronized, but the progress task is still ended and the
			// summary is still logged.
			var hmDataSynchronizer = synchronizer as HmDataSynchronizer;
			if (hmDataSynchronizer != null)
			{
				hmDataSynchronizer.SynchronizeModel(
					m_dataSet,
					".",
					m_exportPath,
					null,
					m_statusManager,
					new YesNoToAllMessagePrompt(),
					new CmdMessageHandler(),
					null,
					out syncSuccess,
					new SelectionSet(elementsInSelectionSet, m_selectionSet));
			}
			else if (synchronizer is HmDataSynchronizerOut)
			{
				var hmDataSyncOut = (HmDataSynchronizerOut)synchronizer;
				hmDataSyncOut.SynchronizeModel(
					m_dataSet,
					".",
					m_exportPath,
					null,
					m_statusManager,
					new YesNoToAllMessagePrompt(),
					new CmdMessageHandler(),
					null,
					out syncSuccess,
					new SelectionSet(elementsInSelectionSet, m_selectionSet));
			}

			m_statusManager.ProgressIndicator.EndTask();
			CreateImportSummary(configuredLink);

			// Reset after each file so the static change logger is not left enabled or bound to
			// this file's log database.
			DomainElementChangeLogger.Enabled = false;
			DomainElementChangeLogger.InitializeLogDatabase(null);
		}

		private HmIDCollection GetElementIdsFromSelectionSetName(string m_selectionSet)
		{
			// An empty name is treated like no selection set and yields null ids.
			if (string.IsNullOrEmpty(m_selectionSet))
			{
				return null;
			}

			var selectionSetManager = m_dataSet.SelectionSetManager;
			// Linear search by label; the first element whose label matches exactly wins, so
			// duplicate labels resolve to the earliest one.
			foreach (var element in selectionSetManager.Elements())
			{
				if (element.Label == m_selectionSet)
				{
					logger.InfoFormat("Using selection set \"{0}\". ", element.Label);
					return (HmIDCollection)selectionSetManager.ModelingElementField("SelectionSetElementIDs").GetValue(element.Id);	
				}
			}

			// ModelBuilderFacade catches ApplicationException, so an unmatched name is logged
			// there as a failed import or export, after which the data source is closed and
			// cleanup runs.
			throw new ApplicationException(string.Format("Could not find selection set \"{0}\".", m_selectionSet));
		}

		private void CreateImportSummary(IExternalDatabaseLink link)
		{
			SummaryGenerator summaryGenerator = new SummaryGenerator(m_statusManager, link);
			summaryGenerator.PrintSummary();
		}

		/// <summary>
		/// Gets the configured link.
		/// </summary>
		/// <param name="externalDBConnectionManager">The external DB connection manager.</param>
		/// <param name="path">The path.</param>
		/// <returns>The configured link.</returns>
		private IExternalDatabaseLink GetConfiguredLink(HmExternalDBConnectionManager externalDBConnectionManager, string path)
		{
			// Assumes the storage file read in InitializeExternalDBConnectionManager produced at
			// least one connection; only the first is used, relabelled and pointed at the input
			// file.
			IExternalDatabaseLink externalDBLink = (IExternalDatabaseLink)externalDBConnectionManager.Connections[0];

			externalDBLink.Label = "Link";
			externalDBLink.GEMSDatabaseFilename = path;

			return externalDBLink;
		}

		/// <summary>
		/// Initializes the external database connection manager.
		/// </summary>
		/// <param name="path">The path.</param>
		/// <returns></returns>
		private HmExternalDBConnectionManager InitializeExternalDBConnectionManager(string path)
		{
			ExternalDatabaseStorageManager externalDatabaseStorageManager = new ExternalDatabaseStorageManager(new ExternalDatabaseStorageFile("Label", path));

			// The ArcGIS helper passed here always reports that editing is on and ignores undo
			// actions.
			HmExternalDBConnectionManager hmExternalDBConnectionManager = new HmExternalDBConnectionManager(
				m_dataSet,
				".",
				path,
				true,
				new MockSyrofenArcGisHelper(),
				new SnapshotDiffPreviewOptionsElement());

			// The manager is registered before Read so it is attached when the storage file at
			// path is read; GetConfiguredLink then takes its first connection.
			externalDatabaseStorageManager.Register(hmExternalDBConnectionManager);
			externalDatabaseStorageManager.Read();

			return hmExternalDBConnectionManager;
		}
	}
}
