/*
 * Imports one network's nodes and pipes in two phases. First it allocates a domain element for
 * each named node and link that lacks one. Then SUEMXNodeImporter and SUEMXPipeImporter fill their
 * fields. Nodes are created before pipes, and both before any field is written, so the pipe import
 * can read node ids for the link ends.
 */
using Syrofen.Domain;
using Syrofen.Domain.DaoInterop;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Framework.Support;
using Syrofen.Drawing.Domain;
using Syrofen.MX.Importers;
using Syrofen.MX.Data;
using Bentley.MXDrainage.Interop.MXDrainage;

using Syrofen.MX.SUE;
using Syrofen.Framework.Windows.Forms;

namespace Syrofen.MX.Importers {
	public class SUEMXNetworkImporter {
		/// <summary>
		/// Element type ids cast to DomainElementType when nodes and links are created.
		/// </summary>
		private const int NodeDomainElementTypeId = 3016;
		private const int LinkDomainElementTypeId = 3017;
		private Syrofen.MX.Import.MXProjectImporter m_importer;
		public SUEMXNetworkImporter(Syrofen.MX.Import.MXProjectImporter pProjectData){
			m_importer = pProjectData;
		}
		public bool Import(Syrofen.MX.Data.MXNetwork network) {
			// Import returns true in every case; a failed creation only skips the field-writing
			// phase.
			if (this.CreateNodes(network) && this.CreatePipes(network)) {
				SUEMXNodeImporter nodeImporter = new SUEMXNodeImporter(this.ProjectData);
				nodeImporter.SetData(network);
				SUEMXPipeImporter pipeImporter = new SUEMXPipeImporter(this.ProjectData);
				pipeImporter.SetData(network);
			}
			return true;
		}
		public bool CreateNodes(Syrofen.MX.Data.MXNetwork network) {
			if (network == null)
				return false;
			for (int i = 0; i < network.Nodes.Count; i++) {
				// Non-string entries are ignored. A name unknown to the project stops creation and
				// returns false, while nodes already created stay created.
				if (network.Nodes[i] as string != null) {
					Syrofen.MX.Data.MXNetworkNode node = this.ProjectData.Node((string)network.Nodes[i]);
					if (node == null) return false;
					// Nodes with a positive id are not recreated, and their network name is left
					// unchanged.
					if (node.HMId <= 0) {
						int id = this.ProjectData.CreateDomainElement(
							(DomainElementType)NodeDomainElementTypeId);
						node.HMId = id;
						node.NetworkName = network.Name;
					}
				}
			}
			return true;
		}
		public bool CreatePipes(Syrofen.MX.Data.MXNetwork network) {
			if (network == null)
				return false;
			for (int i = 0; i < network.Links.Count; i++) {
				if (network.Links[i] as string != null) {
					Syrofen.MX.Data.MXNetworkPipe pipe = this.ProjectData.Pipe((string)network.Links[i]);
					// Same rule as for nodes: an unknown pipe name returns false, and pipes with a
					// positive id keep their element and network name.
					if (pipe == null) return false;
					if (pipe.HMId <= 0) {
						pipe.HMId = this.ProjectData.CreateDomainElement(
							(DomainElementType)LinkDomainElementTypeId);
						pipe.NetworkName = network.Name;
					}
				}
			}
			return true;
		}
		public Syrofen.MX.Import.MXProjectImporter ProjectData{
			get{
				return m_importer;
			}
		}
	}
}
