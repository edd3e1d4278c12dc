/*
 * Writes imported node data into the base node element fields. It can cover every node in the
 * project or only the nodes named by one network. Each SetData overload initializes the inherited
 * fields on first use. Every path ends in SetData(MXNetworkNode), which writes point, label,
 * library item, notes, rotation, top and invert elevation under the node's HMId. Element ids must
 * already exist, as created by SUEMXNetworkImporter.CreateNodes.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Support.Library;
using Syrofen.Drawing.Domain;
using Syrofen.Framework;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.MX;
using Syrofen.MX.Data;
using Syrofen.MX.Base;
using Syrofen.MX.Importers;
using Syrofen.MX.SUE;
using Bentley.MXDrainage.Interop.MXDrainage;
using dbio = Syrofen.Domain.DaoInterop;

namespace Syrofen.MX.Importers {
	public class SUEMXNodeImporter : Syrofen.MX.SUE.SUEMXNodeProcessor {
		public SUEMXNodeImporter() {
		}
		public SUEMXNodeImporter(Syrofen.MX.Import.MXProjectImporter proj) : base(proj) {
		}
		public override int DomainElementRefType() {
			return (int)DomainElementType.BaseNodeElementManager;
		}
		#region fill fields with proj data
		public void SetData() {
			if (!Initialized)
				this.InitializeFields(false);
			IDictionaryEnumerator nodeEnum = this.ProjectData.NodeMap.GetEnumerator();
			if (nodeEnum == null) return;
			for (; nodeEnum.MoveNext(); ) {
				// Map entries that are not MXNetworkNode become null and are ignored by the node
				// overload.
				Syrofen.MX.Data.MXNetworkNode node = nodeEnum.Value as Syrofen.MX.Data.MXNetworkNode;
				this.SetData(node);
			}
		}
		public void SetData(Syrofen.MX.Data.MXNetwork network) {
			if (network == null) return;
			if (!Initialized)
				this.InitializeFields(false);
			for (int i = 0; i < network.Nodes.Count; i++) {
				if (network.Nodes[i] as string != null) {
					// Names the project does not know resolve to null and are skipped by the node
					// overload.
					Syrofen.MX.Data.MXNetworkNode node = (this.ProjectData as Syrofen.MX.Import.MXProjectImporter).Node((string)network.Nodes[i]);
					this.SetData(node);
				}
			}
		}

		public void SetData(Syrofen.MX.Data.MXNetworkNode node) {
			if (!Initialized)
				this.InitializeFields(false);
			if (node != null) {
				// The record id is the HMId assigned when the element was created.
				int mapID = node.HMId;
				SetValue(this.PointField, mapID, node.Point);
				string nodeLabel;
				// With more than one network, the network name is appended to the label, for
				// example "MH1 [North]".
				if (this.ProjectData.NetworkMap.Count > 1) {
					nodeLabel = node.Label + " [" + node.NetworkName + "]";
				}
				else {
					nodeLabel = node.Label;
				}
				SetValue(this.FeatureDefinitionField, mapID, node.LibraryItem);
				SetValue(this.LabelField, mapID, nodeLabel);
				// Imported notes are embedded in the MXImportedNodeM text; otherwise the plain
				// MXImportedNode text is stored.
				if (!String.IsNullOrEmpty(node.Notes)) {
					SetValue(this.NotesField, mapID, TextManager.Current["MXImportedNodeM", node.Notes]);
				}
				else {
					SetValue(this.NotesField, mapID, TextManager.Current["MXImportedNode"]);
				}
				// Rotations of -998 or lower count as unset and leave the field untouched. For
				// example, -999 is skipped, while 0 or 45 is written.
				if (node.NodeRotation > -998) {
					SetValue(this.NodeRotationField, mapID, node.NodeRotation);
				}

				// Ground elevation goes to the top field and invert to the elevation field.
				SetValue(this.TopField, mapID, node.GroundElevation);
				SetValue(this.ElevationField, mapID, node.Invert);
			}
		}
		#endregion fill fields
	}
}
