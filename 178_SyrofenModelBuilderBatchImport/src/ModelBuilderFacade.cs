namespace Syrofen.ModelBuilder.BatchImport
{
	using System;
	using System.Collections.Generic;
	using Syrofen.Domain;
	using Syrofen.Domain.DataObjects.Log;
	using Syrofen.Domain.ModelingObjects;
	using Syrofen.Support.Support;
	using log4net;

	/// <summary>
	/// Facade that handles synchronizing the models.
	/// </summary>
	public class ModelBuilderFacade
	{
		static readonly ILog logger = LogManager.GetLogger(typeof(ModelBuilderFacade));

		private GenericDataSource m_dataSource;
		private IList<string> m_importPaths;
		private string m_exportPath;
		private IModelManager m_modelManager;
		private string m_selectionSet;
		private bool m_changeTrackingEnabled;

		/// <summary>
		/// Initializes a new instance of the <see cref="ModelBuilderFacade"/> class.
		/// </summary>
		/// <param name="importPaths">The paths for import.</param>
		/// <param name="modelManager">The model manager.</param>
		/// <param name="selectionSet">The selection set.</param>
		/// <param name="changeTrackingEnabled">if set to <c>true</c> change tracking is enabled.</param>
		public ModelBuilderFacade(
			IList<string> importPaths, 
			IModelManager modelManager,
			string selectionSet = null,
			bool changeTrackingEnabled = false)
		{
			// Sets File as the process-wide default connection type before any data source is
			// created.
			ConnectionPropertyHelper.DefaultValue(ConnectionProperty.ConnectionType, ConnectionType.Sqlite);

			m_importPaths = importPaths;
			m_modelManager = modelManager;
			m_selectionSet = selectionSet;
			m_changeTrackingEnabled = changeTrackingEnabled;
		}

		/// <summary>
		/// Imports the data from external sources.
		/// </summary>
		public void ImportDataFromExternalSources()
		{
			// The model must be open, and the data source opened on its path, before any sync.
			// ImportData closes and cleans up afterwards.
			OpenOrCreateWorkingModel();
			ImportData();
		}

		/// <summary>
		/// Exports the data to an external source.
		/// </summary>
		public void ExportDataToExternalSource()
		{
			OpenOrCreateWorkingModel();
			ExportData();
		}

		/// <summary>
		/// Handles using the model importer to do the export.
		/// </summary>
		private void ExportData()
		{
			// Only ApplicationException is logged and swallowed. Other exceptions still reach the
			// caller after the finally block.
			try
			{
				HandleSyncForAllMbcFiles(SyncDirection.SyncOut);
			}
            catch (ApplicationException ex)
            {
				logger.Error("Could not export: " + ex.Message);
            }
			finally
			{
                // Closes the data source before CleanUp so the working file is no longer held open
                // when it is deleted.
                CloseDataSource();
				CleanUp();
			}
		}

		private void OpenOrCreateWorkingModel()
		{
			// For an existing model this is the temporary copy. For a new model it is the target
			// path itself.
			m_exportPath = m_modelManager.Open();
			OpenDataSource();
		}
		
		/// <summary>
		/// Handles the model imports using the ModelImporter.
		/// </summary>
		private void ImportData()
		{
			try
			{
				HandleSyncForAllMbcFiles();
				// Saves only when every file has synced without throwing. On an
				// ApplicationException the nominal model is left as it was.
				SaveModel();
			}
			catch (ApplicationException ex)
			{
				logger.Error("Could not Import: " + ex.Message);
			}
			finally
			{
                CloseDataSource();
				CleanUp();
			}
			
		}

		/// <summary>
		/// Saves the model.
		/// </summary>
		private void SaveModel()
		{
			m_modelManager.Save();
		}

		/// <summary>
		/// Cleans up after the model sync via the model manager.
		/// </summary>
		private void CleanUp()
		{   
			m_modelManager.CleanUp();
		}

		private void OpenDataSource()
		{
			GenericDataSource dataSource = new GenericDataSource();
			dataSource.SetConnectionProperty(ConnectionProperty.FileName, m_exportPath);
			dataSource.SetConnectionProperty(ConnectionProperty.ConnectionType, ConnectionType.Sqlite);
			// Caching is turned off so that writes go straight to the working file before it is
			// saved back.
			dataSource.SetConnectionProperty(ConnectionProperty.CacheConnection, false);
			dataSource.Open();
			m_dataSource = dataSource;
		}

        private void CloseDataSource()
        {
            // Guards against Open having failed before a data source was assigned.
            if (m_dataSource != null && m_dataSource.IsOpen())
            {
                m_dataSource.Close();
            }
        }

		/// <summary>
		/// Handles the synchronizing of all mbc files.
		/// </summary>
		private void HandleSyncForAllMbcFiles(SyncDirection syncDirection = SyncDirection.SyncIn)
		{
			IDomainDataSet dataSet = DataSetUtility.GetDomainDataSet(m_dataSource);

			InitializeChangeTracking(m_dataSource, dataSet);
			// Tracking is logged when either the model or the caller enables it. It is written
			// onto the model only for new models.
			if (dataSet.ChangeTrackingEnabled || m_changeTrackingEnabled)
			{
				logger.Info("Change Tracking is Enabled");
				if (m_modelManager.ModelType == ModelType.New)
				{
					dataSet.ChangeTrackingEnabled = true;
				}
			}

			// One importer serves every path, so the selection set is looked up again for each
			// file.
			ModelImporter importer = new ModelImporter(dataSet, m_exportPath, m_changeTrackingEnabled, selectionSet: m_selectionSet);
				
			logger.Info(TextManager.Current["mbbiBeginning"]);
			foreach (String importPath in m_importPaths)
            {
				logger.Info(TextManager.Current["mbbiImportingFrom", importPath]);
				importer.HandleSyncForSingleMbcFile(importPath, syncDirection);
            }
		}

		private void InitializeChangeTracking(IDataSource dataSource, IDomainDataSet dataSet)
		{
			// Points the static change logger at this run's connection and data set. This must
			// happen before any importer enables logging.
			DomainElementChangeLogger.DomainDatabaseContext = new ModelBuilderDomainDatabaseContext(dataSource, dataSet);
			Syrofen.Framework.Application.ContextManager.Context = Syrofen.Framework.Application.FeatureTrackingGUIDs.ModelBuilderBatch;
		}
	}
}
