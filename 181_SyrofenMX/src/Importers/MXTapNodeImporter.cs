/*
 * Writes imported tap nodes into the domain data set and links each tap to the carrier pipe it
 * sits on. Nodes whose element type is not the tap node type go to the inherited node SetData. For
 * tap nodes, SetTapNodeData writes point, label, notes and active topology itself, through fields
 * bound to the tap node element type. When the lateral pipe names a carrier pipe, it also writes
 * the referenced conduit id, the connection value and the elevation offset.
 * InitializeTapNodeFields resolves the tap-only field handles once. It also rebinds the inherited
 * label, notes, topology, point and extension fields to the tap node type.
 */
using System;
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
using Syrofen.Framework.Windows.Forms;
using Syrofen.MX;
using Syrofen.MX.Data;
using Syrofen.MX.Base;
using Syrofen.MX.SUE;
using Bentley.MXDrainage.Interop.MXDrainage;
using dbio = Syrofen.Domain.DaoInterop;

namespace Syrofen.MX.Importers {
	public class MXTapNodeImporter : MXNodeImporter {
		/// <summary>
		/// Tap-only field handles, filled by InitializeTapNodeFields and null until it runs.
		/// </summary>
		private IField m_referencedConduitField;
		private IUnitizedField m_tapElevationOffsetField;
		private IField m_tapConnectsAtField;
		/// <summary>
		/// Set only at the end of InitializeTapNodeFields; guards both lazy initialization points
		/// in SetTapNodeData.
		/// </summary>
		private bool TapNodeFieldsAreInitialized;
		public MXTapNodeImporter(Syrofen.MX.Import.MXProjectImporter proj) : base(proj) {
		}
		/// <summary>
		/// Both arguments are dereferenced, and mapID is the element id already assigned to the tap
		/// node.
		/// </summary>
		public void SetTapNodeData(Syrofen.MX.Data.MXNetworkTapNode tapNode, Syrofen.MX.Data.MXNetworkLateralPipe lateralPipe) {
			int mapID = tapNode.HMId;
			// Element types other than the tap node type fall back to the regular node import.
			if (tapNode.DomainElementType() != (int)DomainElementType.TapNodeElementManager) {
				SetData(tapNode);
			}
			else {
				// After this runs, the inherited label, notes, topology, point and extension
				// fields refer to the tap node element type rather than the base node type.
				if (!TapNodeFieldsAreInitialized) {
					InitializeTapNodeFields(true);
				}
				SetValue(PointField, mapID, tapNode.Point);
				string nodeLabel;
				// With more than one network, the network name is appended, for example "T1
				// [North]", so labels from different networks can be told apart.
				if (ProjectData.NetworkMap.Count > 1) {
					nodeLabel = tapNode.Label + " [" + tapNode.NetworkName + "]";
				}
				else {
					nodeLabel = tapNode.Label;
				}
				SetValue(LabelField, mapID, nodeLabel);
				// Imported notes are embedded in the MXImportedNodeM text; without notes the plain
				// MXImportedNode text is used.
				if (!String.IsNullOrEmpty(tapNode.Notes)) {
					SetValue(NotesField, mapID, TextManager.Current["MXImportedNodeM", tapNode.Notes]);
				}
				else {
					SetValue(NotesField, mapID, TextManager.Current["MXImportedNode"]);
				}
				SetValue(ActiveTopologyField, mapID, true);
			}
			// Carrier-pipe data is written for every element type, including nodes handed to
			// SetData above, and may trigger tap field initialization at this point.
			if (lateralPipe.CarrierPipeNameKey != String.Empty) {
				if (!TapNodeFieldsAreInitialized) {
					InitializeTapNodeFields(true);
				}
				Syrofen.MX.Data.MXNetworkPipe pipe = ProjectData.Pipe(lateralPipe.CarrierPipeNameKey);
				// The reference is written only when the carrier pipe was found and already has a
				// domain element id.
				if (pipe != null && pipe.HMId != 0) {
					SetValue(ReferencedConduitField, mapID, pipe.HMId);
				}
				// The connection value and elevation offset are written even when the carrier pipe
				// lookup fails.
				SetValue(TapConnectionField, mapID, 0);
				SetValue(TapElevationOffsetField, mapID, tapNode.ElevationOffsetInFeetFromCenterCarrierPipe);
			}
		}
		/// <summary>
		/// Also selects the element type for the extension fields bound in
		/// InitializeTapNodeUdxFields.
		/// </summary>
		public override int DomainElementRefType() {
			return (int)DomainElementType.TapNodeElementManager;
		}
		protected IField ReferencedConduitField {
			get { return m_referencedConduitField; }
		}
		protected IField TapConnectionField {
			get { return m_tapConnectsAtField; }
		}
		protected IUnitizedField TapElevationOffsetField {
			get { return m_tapElevationOffsetField; }
		}
		/// <summary>
		/// Rebinds the inherited label, notes and active-topology fields to the tap node element
		/// type. The topology field uses the id of the active-topology alternative.
		/// </summary>
		protected void InitializeTapNodeModelingElementFields() {
			IFieldManager fieldManager = this.DomainDataSet.FieldManager;
			base.LabelField = fieldManager.ModelingElementField("Label", ModelingElementType.DomainElement, (int)DomainElementType.TapNodeElementManager);
			base.NotesField = fieldManager.ModelingElementField("Notes", ModelingElementType.DomainElement, (int)DomainElementType.TapNodeElementManager);
			int topologyAltId = this.GetAlternativeId(AlternativeType.HMIActiveTopologyAlternative);
			base.ActiveTopologyField = fieldManager.AlternativeField("HMIActiveTopologyIsActive", (int)AlternativeType.HMIActiveTopologyAlternative, (int)DomainElementType.TapNodeElementManager, topologyAltId);
		}
		/// <summary>
		/// Resolves the tap-only handles and then the geometry and extension fields. The flag is
		/// set last, after every handle is assigned.
		/// </summary>
		protected void InitializeTapNodeFields(bool useUdx) {
			this.InitializeTapNodeModelingElementFields();
			IFieldManager fieldManager = this.DomainDataSet.FieldManager;
			m_referencedConduitField = fieldManager.DomainElementField("HMITopologyReferenceNodeLinkID", (int)DomainElementType.TapNodeElementManager);
			m_tapElevationOffsetField = (IUnitizedField)fieldManager.DomainElementField("TapElevationOffset", (int)DomainElementType.TapNodeElementManager);
			m_tapConnectsAtField = fieldManager.DomainElementField("TapConnectsAt", (int)DomainElementType.TapNodeElementManager);
			this.InitializeTapNodeGeometryFields();
			this.InitializeTapNodeUdxFields();
			TapNodeFieldsAreInitialized = true;
		}
		protected void InitializeTapNodeGeometryFields() {
			IFieldManager fieldManager = this.DomainDataSet.FieldManager;
			int topologyAltId = this.GetAlternativeId(AlternativeType.HMIDataSetTopologyAlternative);
			// Point geometry is bound in the data-set topology alternative and carries the project
			// length unit.
			base.PointField = fieldManager.AlternativeField("HMIGeometry", (int)AlternativeType.HMIDataSetTopologyAlternative, (int)DomainElementType.TapNodeElementManager, topologyAltId);
			this.SetUnits(base.PointField, ProjectData.Units.LengthUnit);
		}
		protected void InitializeTapNodeUdxFields() {
			IFieldManager fieldManager = this.DomainDataSet.FieldManager;
			// Field names come from the project's Udx definitions by index. Each field is bound to
			// this importer's element type within the extension alternative.
			int mxAltId = this.GetAlternativeId((AlternativeType)ProjectData.MXAlternativeTypeId);
			base.NetworkField = fieldManager.AlternativeField(
				ProjectData.Udx.FieldName(ProjectData.Udx.NetworkNameIndex),
				ProjectData.MXAlternativeTypeId,
				this.DomainElementRefType(),
				mxAltId);
			base.LibraryField = fieldManager.AlternativeField(
				base.ProjectData.Udx.FieldName(base.ProjectData.Udx.LibraryItemIndex),
				base.ProjectData.MXAlternativeTypeId,
				this.DomainElementRefType(),
				mxAltId);
			base.LibraryDescriptionField = fieldManager.AlternativeField(
				base.ProjectData.Udx.FieldName(base.ProjectData.Udx.LibraryItemDescriptionIndex),
				base.ProjectData.MXAlternativeTypeId,
				this.DomainElementRefType(),
				mxAltId);
		}
	}
}
