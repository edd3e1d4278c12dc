using System;
using System.IO;

using Syrofen.Framework.Application;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Calculations.HydrologyAndHydraulics.Domain;
using Syrofen.Ixsalio.ModelingObjects.Dynamic;
using Syrofen.Framework.Manager;


namespace Syrofen.StormSewerProduct.Application
{
	/// <summary>
	/// Project database file for the storm sewer product, backed by a IxsalioDataSource that is
	/// created when the data source opens and disposed when it closes.
	/// </summary>
	public class StormSewerProductDatabaseFile : DomainDatabaseFileWithResults
	{
		#region Constructor

		public StormSewerProductDatabaseFile(
			ProjectFileProperties apfp, 
			string astringDirectoryAppFiles, 
			string activeProduct, 
			NumericPresentationManagerDelegate npmDelegate)
			: base(apfp, astringDirectoryAppFiles)
		{ 
			ActiveProduct = activeProduct;
			NPMDelegate = npmDelegate;
		}
		
		#endregion

        public override void Open(ProjectProperties app)
        {
            // Close runs before the base open so that a previously opened data source is released
            // before a new one is created.
            Close();
            base.Open(app);
        }

		#region Properties

		public override IDomainDataSet DomainDataSet
		{
			get
			{
				// Returns null while no data source is open, so callers must check the result
				// before using the dataset.
				return DataSource == null ? null : GenericDataSource.DynamicDomainDataSet;
			}
		}

		#endregion

		#region Data Source Processing

		protected override void AboutToOpenDataSource()
		{
			// NPMDelegate is invoked each time a data source opens, so it must be set and must
			// return a usable manager at that point.
			m_datasource = new IxsalioDataSource(new PresentationUnitsManager(NPMDelegate.Invoke()));
			ConnectionType conntype = DomainApplicationModel.GetDataSourceConnectionType();
			// The default connection type (Jet4pt0, the type
			// 136's GenericDataSource also gives the unsuffixed file) uses the unsuffixed schema file,
			// while other connection types embed their name, e.g. "Syrofen.Domain.SchemaVersion.<conntype>.bin".
			GenericDataSource.ExpectedSchemaVersionFileName = Path.Combine(ProjectProperties.DefaultAppFilesDir, conntype == ConnectionType.Jet4pt0 ? "Syrofen.Domain.SchemaVersion.bin" : "Syrofen.Domain.SchemaVersion." + conntype + ".bin");
			GenericDataSource.ActiveProduct = ActiveProduct;
		}

		protected override void ClosedDataSource()
		{
			// Closing with no data source open is tolerated, and the field is cleared so
			// DomainDataSet returns null afterwards.
			if (GenericDataSource != null) { GenericDataSource.Dispose(); }
			m_datasource = null;
		}

		#endregion

		#region File Management

		protected override string FixExtension(string astringPath)
		{
			string extension = Path.GetExtension(astringPath);
			string databaseExtension = "." + DomainApplicationModel.GetCurrentDatabaseFileExtension();
			// Only the extension's case is ignored, and a path with no extension compares unequal,
			// so it always gets Extension appended.
			if (extension.ToLowerInvariant() != databaseExtension)
			{
				// Both branches append Extension, so recognised and unrecognised extensions end up
				// with the same result.
				if (StormSewerProductApplicationDescriptionBase.SupportedExtensions.ContainsKey(extension))
				{
					return astringPath + Extension;
				}
				else
				{
					return astringPath + Extension;
				}
			}

			return astringPath;
		}

		protected override string PrototypeDatabaseFileName
		{
			get
			{
				ConnectionType conntype = DomainApplicationModel.GetDataSourceConnectionType();
				// Follows the same naming rule as the schema file: the plain name for the default
				// connection type (Jet4pt0), otherwise the connection type is inserted before ".db".
				return (conntype == ConnectionType.Jet4pt0) ? "StormSewerPrototype.db" : "StormSewerPrototype." + conntype + ".db";
			}
		}

		protected override DataSourceBase DataSource
		{
			get { return GenericDataSource; }
		}
		protected string ActiveProduct
		{
			get;
			private set;
		}
		#endregion

		#region Private properties

		private IxsalioDataSource GenericDataSource
		{
			get { return m_datasource; }
		}
		private IxsalioDataSource m_datasource;

		private NumericPresentationManagerDelegate NPMDelegate
		{
			get;
			set;
		}
		#endregion
	}
}
