/*
 * Adapts an OPC SCADA source for the source dialogs, adding host and server discovery and the host
 * and server names stored for the data source. The base constructor calls LoadUISettings, which
 * this class extends to read the computer-name and server support-element fields for DataSourceID
 * into HostName and OPCServerName. The two flags set in this constructor's body run after that
 * load. They therefore replace whatever the data set held, leaving this adapter real-time only.
 */
using System.Windows.Forms;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.SCADA.Domain;
using OPCDA.NET;
using Syrofen.SCADA.Domain.OPC;
using Syrofen.Calculations.Scada.ScadaReader;

namespace Syrofen.SCADA.Forms.Domain.Datasources
{
    /// <summary>
    /// Adapter for a ScadaOPCDatasource. Provides common operations required
    /// for display of the scada source in the custom scada source.
    /// </summary>
    public class ScadaOPCSourceAdapter : ScadaSourceAdapter, IScadaOPCSourceAdapter, IScadaOPCSource
    {
        public ScadaOPCSourceAdapter(
            IScadaDataReader scadaDataReader, 
            IDomainDataSet domainDataSet, 
            int dataSourceID)
            : base(scadaDataReader, domainDataSet, dataSourceID)
        {
            SupportsHistoricalData = false;
            SupportsRealTimeData = true;
        }

        /// <summary>
        /// Return a hostlist.
        /// </summary>
        public virtual IList<string> GetHostList()
        {
            return OPCDataSourceConnection.GetHostList(null);
        }

        /// <summary>
        /// Return a serverlist.
        /// </summary>
        public virtual IList<string> GetServerList()
        {
            // Depends on HostName, so it lists servers for whatever host LoadUISettings or a
            // caller set last.
            return OPCDataSourceConnection.GetOPCServerList(HostName, null);
        }

        public string HostName { get; set; }

        public string OPCServerName { get; set; }

        /// <summary>
        /// Direct cast, so a connection of any other type throws InvalidCastException.
        /// </summary>
        public OpcServer OpcServer
        {
            get
            {
                return ((OPCDataSourceConnection)Connection).OPCServer;
            }
        }

        /// <summary>
        /// Load any additional settings specific to the target scada source.
        /// </summary>
        protected override void LoadUISettings()
        {
            // The base load runs first, so the support flags and the format rule are applied
            // before the OPC fields are read.
            base.LoadUISettings();

            IField computerNameField = DomainDataSet.FieldManager.SupportElementField(
                "OPCDatasource_ComputerName", (int)SupportElementType.ScadaDataSource);
            IField serverField = DomainDataSet.FieldManager.SupportElementField(
                "OPCDatasource_Server", (int)SupportElementType.ScadaDataSource);

            // A null field value casts to a null name rather than failing.
            HostName = (string)computerNameField.GetValue(DataSourceID);
            OPCServerName = (string)serverField.GetValue(DataSourceID);
        }
    }
}
