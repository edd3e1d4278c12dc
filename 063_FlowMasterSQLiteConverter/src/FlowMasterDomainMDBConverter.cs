/*
 * Specializes the shared domain MDB converter for this product. It supplies the data source class,
 * the schema version file and connection type for each connection, the SQLite prototype database
 * name and an empty list of result file extensions, while the base class drives the conversion
 * itself.
 */
using System.IO;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.FlowMaster.Domain;
using Syrofen.SQLiteConverter.Core;

namespace FlowMaster.SQLiteConverter
{
    public class FlowMasterDomainMDBConverter : DomainMDBConverterBase
    {
        public FlowMasterDomainMDBConverter(ISubSchemaUpdaterFactory subSchemaUpdaterFactory)
            : base(subSchemaUpdaterFactory)
        {
        }

        protected override void ConvertFileImpl(FileConversionSettings settings)
        {
            base.ConvertFileImpl(settings);
        }

        /// <summary>
        /// Any connection type other than Jet4pt0 is treated as SQLite, so that data source checks
        /// against the SQLite schema version file. Path.GetFullPath resolves both file names
        /// against the process's current working directory.
        /// </summary>
        protected override IDataSource NewDataSource(ConnectionType connectionType)
        {
            FlowMasterDataSource flowMasterDataSource = new FlowMasterDataSource();

            if (connectionType == ConnectionType.Jet4pt0)
            {
                flowMasterDataSource.ExpectedSchemaVersionFileName = Path.GetFullPath("Syrofen.Domain.SchemaVersion.bin");
                flowMasterDataSource.SetConnectionProperty(ConnectionProperty.ConnectionType, ConnectionType.Jet4pt0);
            }
            else
            {
                flowMasterDataSource.ExpectedSchemaVersionFileName = Path.GetFullPath("Syrofen.Domain.SchemaVersion.Sqlite.bin");
                flowMasterDataSource.SetConnectionProperty(ConnectionProperty.ConnectionType, ConnectionType.Sqlite);
            }

            return flowMasterDataSource;
        }

        protected override void OnJetDataSourceOpened()
        {
            FlowMasterDataSource flowMasterDataSource = JetDataSource as FlowMasterDataSource;

            if (null == flowMasterDataSource)
                return;
        }

        protected override string SqlitePrototypeFileName
        {
            get { return "FlowMasterPrototype.sqlite.db"; }
        }

        /// <summary>
        /// Returns an empty array rather than null.
        /// </summary>
        protected override string[] GetResultFileExtensions()
        {
            return new string[0];
        }
    }
}
