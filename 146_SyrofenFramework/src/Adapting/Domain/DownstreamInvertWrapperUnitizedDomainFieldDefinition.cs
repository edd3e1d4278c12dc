/*
 * Keeps an element's invert value tied to the invert or elevation of the node at its downstream
 * end. The element's stop-node id comes from a topology field cached per element type, and that
 * node's type picks which elevation field supplies the value. Reading a value first copies the
 * node's value into the field whenever the element's Physical_SetInvertToDownstream flag is on, so
 * the value shown follows the node. IdahoPipe elements whose stop node is a cross-section node
 * have that flag switched on and are reported read-only.
 */
using System;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;

namespace Syrofen.Framework.Adapting.Domain
{
	public class DownstreamInvertWrapperUnitizedDomainFieldDefinition : UnitizedDomainFieldDefinition
	{
		public DownstreamInvertWrapperUnitizedDomainFieldDefinition(IElementEditorModel editormodelParent, IField fieldLocal, string localFieldName, object defaultValue, NumericFormatter formatter, IDomainDataSet domainDataset) : base(editormodelParent, fieldLocal, localFieldName, defaultValue, formatter)
		{
			m_domaindataset = domainDataset;
		}

		/// <summary>
		/// A row is read-only when the base says so. Otherwise a position below zero is editable,
		/// and for other elements the Physical_SetInvertToDownstream value at that row decides, so
		/// the invert can be typed in only while the flag is off.
		/// </summary>
		public override bool GetReadOnlyAt(int position)
		{
			bool isReadOnlyBase = base.GetReadOnlyAt(position);
			if (isReadOnlyBase)
			{
				return true;
			}
			if (position < 0)
			{
				return false;
			}
			if (!IsCrossSectionNode(((IDomainElementEditorModel)this.EditorModel).ElementIdAt(position)))
			{
				return (bool)((IPositioningFieldDefinition)SetInvertToDownstreamFieldDefinition).GetValueAt(position);
			}
			// For a pipe draining into a cross-section node, the flag field is fetched for the
			// pipe's element type. It comes from the attribute's active alternative when the
			// attribute is alternative-based. The flag is then set to true for this element, so
			// the invert is taken from the node and the row stays locked.
			IEditDomainElementField setInvertToDownstreamField = null;
			if (Attribute is IAlternativeField)
			{
				setInvertToDownstreamField = (IEditDomainElementField)DomainDataset.FieldManager.AlternativeField("Physical_SetInvertToDownstream", (int)DomainElementType.IdahoPipeElementManager, ((IDomainElementEditorModel)this.EditorModel).ElementTypeID, ((IAlternativeField)Attribute).ActiveAlternativeID);
			}
			else
			{
				setInvertToDownstreamField = (IEditDomainElementField)DomainDataset.FieldManager.DomainElementField("Physical_SetInvertToDownstream", (int)DomainElementType.IdahoPipeElementManager, ((IDomainElementEditorModel)this.EditorModel).ElementTypeID);
			}
			setInvertToDownstreamField.SetValue(((IDomainElementEditorModel)this.EditorModel).ElementIdAt(position), false, true);
			return true;
		}
 
		/// <summary>
		/// The value is synced before it is read: when the flag is on for id, the downstream node's
		/// value is written into the attribute, and then the attribute's stored value is returned.
		/// When the flag is off, the typed value is left as it is.
		/// </summary>
		protected override object GetAttributeValue(int id)
		{
			// For a cross-section downstream node, the flag is switched on through the binding
			// definition before it is read below.
			if (IsCrossSectionNode(id))
			{
				SetInvertToDownstreamFieldDefinition.Value = (true);
			}
			if ((bool)((IDomainFieldDefinition)SetInvertToDownstreamFieldDefinition).GetValue(id))
			{
				((IEditDomainElementField)Attribute).SetValue(id, false, DownstreamNodeInvertFieldValue(id));
			}
			return Attribute.GetValue(id);
		}
		private bool IsCrossSectionNode(int intId)
		{
			int downstreamNodeId = GetDownstreamNodeId(intId);
			// True only for an IdahoPipe element whose stop node exists (id not 0) and is a
			// cross-section node; a pipe draining into a manhole gives false.
			return (downstreamNodeId != 0 && (DomainDataset.DomainElementTypeID(downstreamNodeId) == (int)DomainElementType.CrossSectionNodeElementManager && DomainDataset.DomainElementTypeID(intId) == (int)DomainElementType.IdahoPipeElementManager));
		}
		/// <summary>
		/// Returns the downstream node invert field value for a given element ID.
		/// </summary>
		protected virtual object DownstreamNodeInvertFieldValue(int intId)
		{
			int downstreamNodeId = GetDownstreamNodeId(intId);
			// A missing stop node (id 0) yields 0 instead of a field lookup.
			if (downstreamNodeId == 0)
			{
				return (0d);
			}
			DomainElementType downstreamNodeElementType = (DomainElementType)DomainDataset.DomainElementTypeID(downstreamNodeId);
			switch (downstreamNodeElementType) {
			case DomainElementType.IdahoJunctionElementManager: 
			case DomainElementType.ManholeElementManager: 
			case DomainElementType.Swimming_Pool: 
			{
				return (GetDomainElementManager(downstreamNodeId).DomainElementField("Physical_InvertElevation", "Physical").GetValue(downstreamNodeId));
			}
			case DomainElementType.OutfallElementManager: 
			{
				return (GetDomainElementManager(downstreamNodeId).DomainElementField("Physical_InvertElevation", "Physical").GetValue(downstreamNodeId));
			}
			case DomainElementType.CrossSectionNodeElementManager: 
			case DomainElementType.IdahoTankElementManager: 
			{
				// Cross-section nodes and tanks use Physical_TankBaseElevation when their element
				// type defines that field, and Physical_NodeElevation otherwise.
				IDomainElementManager m = GetDomainElementManager(downstreamNodeId);
				if (m.DomainElementType().FieldTypeExists("Physical_TankBaseElevation"))
				{
					return (GetDomainElementManager(downstreamNodeId).DomainElementField("Physical_TankBaseElevation", "Physical").GetValue(downstreamNodeId));
				}
				return (m.DomainElementField("Physical_NodeElevation", "Physical").GetValue(downstreamNodeId));
			}
			case DomainElementType.PressureJunctionElementManager: 
			{
				return (GetDomainElementManager(downstreamNodeId).DomainElementField("Physical_PressureJunctionElevation", "Physical").GetValue(downstreamNodeId));
			}
			case DomainElementType.CatchBasinElementManager: 
			{
				return (GetDomainElementManager(downstreamNodeId).DomainElementField("Physical_InvertElevation", "Physical").GetValue(downstreamNodeId));
			}
			case DomainElementType.BaseValveElementManager: 
			{
				return (GetDomainElementManager(downstreamNodeId).DomainElementField("Physical_InvertElevation", "Physical").GetValue(downstreamNodeId));
			}
			// Any other node type returns the element's own current value, so writing it back
			// changes nothing.
			default: 
			{
				return (Attribute.GetValue(intId));
			}
			}
		}
		/// <summary>
		/// Returns the IDomainElementManager for this element instance.
		/// </summary>
		/// <param name="intId">The element id.</param>
		/// <returns>The IDomainElementManager for this element instance.</returns>
		protected virtual IDomainElementManager GetDomainElementManager(int intId)
		{
			int domaintypeid = DomainDataset.DomainElementTypeID(intId);
			IDomainElementManager domainelementmanager = DomainDataset.DomainElementManager(domaintypeid);
			return domainelementmanager;
		}
		protected int GetDownstreamNodeId(int intId)
		{
			IField fieldById = GetStopNodeField(intId);
			object val = fieldById.GetValue(intId);
			// A null stop-node value maps to 0, which the callers read as no downstream node.
			if (val == null)
			{
				return 0;
			}
			return (int)val;
		}
		protected IField GetStopNodeField(int intId)
		{
			DomainElementType type = (DomainElementType)DomainDataset.DomainElementTypeID(intId);
			// The stop-node field is looked up once per element type and kept in the hashtable, so
			// later calls for any element of that type reuse it.
			if (!m_dicStopNodeFields.Contains(type))
			{
				m_dicStopNodeFields[type] = GetDomainElementManager(intId).DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology");
			}
			return (IField)(m_dicStopNodeFields[type]);
		}
		/// <summary>
		/// The definition is found by name on the editor model on first use and then cached. While
		/// that lookup returns null, it is retried on every access.
		/// </summary>
		private IBindingFieldDefinition SetInvertToDownstreamFieldDefinition
		{
			get
			{
				IBindingFieldDefinition bindingfielddefinitionSetInvertToDownstream = m_bindingfielddefinitionSetInvertToDownstream;
				if (m_bindingfielddefinitionSetInvertToDownstream == null)
				{
					bindingfielddefinitionSetInvertToDownstream = ((DomainElementEditorModelBase)EditorModel).BindingFieldDefinitionNamed("Physical_SetInvertToDownstream");
					this.m_bindingfielddefinitionSetInvertToDownstream = bindingfielddefinitionSetInvertToDownstream;
				}
				return m_bindingfielddefinitionSetInvertToDownstream;
			}
		}
		protected IDomainDataSet DomainDataset
		{
			get
			{
				return m_domaindataset;
			}
		}
		private IBindingFieldDefinition m_bindingfielddefinitionSetInvertToDownstream;
		private IDomainDataSet m_domaindataset;
		private System.Collections.IDictionary m_dicStopNodeFields = new System.Collections.Hashtable(3);
	}
}
