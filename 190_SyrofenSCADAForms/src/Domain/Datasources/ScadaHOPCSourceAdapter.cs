using System.Windows.Forms;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Support;
using Syrofen.Domain;
using Syrofen.SCADA.Domain.OPC;
using OPCHDA.NET;
using Syrofen.SCADA.Domain.HOPC;
using Syrofen.Calculations.Scada.ScadaReader;

namespace Syrofen.SCADA.Forms.Domain.Datasources
{
    /// <summary>
    /// Adapter for a ScadaHOPCDatasource. Provides common operations required
    /// for display of the scada source in the custom scada source.
    /// </summary>
    public class ScadaHOPCSourceAdapter : ScadaOPCSourceAdapter, IScadaHOPCSource
    {
        public ScadaHOPCSourceAdapter(
            IScadaDataReader scadaDataReader, 
            IDomainDataSet domainDataSet, 
            int dataSourceID)
            : base(scadaDataReader, domainDataSet, dataSourceID)
        {
            // The historical-access variant reverses the base OPC flags: historical reads only.
            SupportsHistoricalData = true;
            SupportsRealTimeData = false;
        }

        /// <summary>
        /// Return a hostlist.
        /// </summary>
        public override IList<string> GetHostList()
        {
            // Hosts are listed through the plain OPC connection helper, while servers come from
            // the historical-access helper.
            return OPCDataSourceConnection.GetHostList(null);
        }

        /// <summary>
        /// Return a serverlist.
        /// </summary>
        public override IList<string> GetServerList()
        {
            return HOPCDataSourceConnection.GetOPCServerList(HostName, null);
        }

        public OpcHDAServer OpcServer
        {
            get
            {
                // Throws InvalidCastException if the connection is not a HOPCDataSourceConnection.
                return ((HOPCDataSourceConnection)Connection).OPCServer;
            }
        }
    }
}
