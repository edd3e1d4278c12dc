/*
 * Presents an element's invert value, which can follow the invert of the element's upstream node.
 * The upstream node is found through a start-node topology field cached per element type, and the
 * upstream node's type decides which elevation field supplies the value. A bound
 * Physical_SetInvertToUpstream flag controls this: when it is true, reading the value first copies
 * the upstream value into the element's own attribute, and the cell is reported read-only. For
 * inline controls whose upstream node is a cross-section node, the flag is forced to true on reads
 * and on read-only checks.
 */
namespace Syrofen.Framework.Adapting
{
    using System;
    using System.Collections;

    using Syrofen.Support.Support;
    using Syrofen.Domain;
    using Syrofen.Support.Units;
    using Syrofen.Framework.Application;

    // this wrapper needs to bind to two fields -- itself and the control for the upstream invert
    // field. It also has to read the upstream node and return its invert
    public class UpstreamInvertWrapperUnitizedDomainFieldDefinition : UnitizedDomainFieldDefinition
    {
        /// <summary>
        /// Resolved lazily by name from the editor model on first use.
        /// </summary>
        private IBindingFieldDefinition m_bindingfielddefinitionSetInvertToUpstream;
        private IDomainDataSet m_domaindataset;
        /// <summary>
        /// Holds the start-node field for each DomainElementType, filled by GetStartNodeField.
        /// </summary>
        private IDictionary m_dicStartNodeFields = new Hashtable(3);

        public UpstreamInvertWrapperUnitizedDomainFieldDefinition(IElementEditorModel aeditormodelParent, IField afieldLocal, string astringLocalFieldName, object avalueDefault, NumericFormatter aformatter, IDomainDataSet adomaindataset)
            : base(aeditormodelParent, afieldLocal, astringLocalFieldName, avalueDefault, aformatter)
        {
            m_domaindataset = adomaindataset;
        }

        /// <summary>
        /// Read-only when the base says so. Otherwise a cross-section inline control is forced
        /// read-only, and any other row follows the SetInvertToUpstream flag at that position.
        /// </summary>
        public override bool GetReadOnlyAt(int aposition)
        {
            bool result = base.GetReadOnlyAt(aposition);
            if (result == false) // not bound by alternatives -- the usual case
            {
                // A negative position has no element, so it is reported editable.
                if (aposition < 0)
                {
                    return false;
                }
                else if (this.IsCrossSectionNode(((IDomainElementEditorModel)this.EditorModel).ElementIdAt(aposition)))
                {
                    IEditDomainElementField setInvertToUpstreamField;
                    // An alternative-backed attribute uses the same flag field in its active
                    // alternative; otherwise the plain domain element field is used.
                    if (this.Attribute is IAlternativeField)
                    {
                        setInvertToUpstreamField = (IEditDomainElementField)this.DomainDataset.FieldManager.AlternativeField("Physical_SetInvertToUpstream", 4, ((IDomainElementEditorModel)this.EditorModel).ElementTypeID, ((IAlternativeField)this.Attribute).ActiveAlternativeID);
                    }
                    else
                    {
                        setInvertToUpstreamField = (IEditDomainElementField)this.DomainDataset.FieldManager.DomainElementField("Physical_SetInvertToUpstream", 4, ((IDomainElementEditorModel)this.EditorModel).ElementTypeID);
                    }

                    // Sets the flag to true as a side effect of the read-only check, passing false
                    // as the middle argument, as GetAttributeValue also does.
                    setInvertToUpstreamField.SetValue(((IDomainElementEditorModel)this.EditorModel).ElementIdAt(aposition), false, true);
                    return true;
                }
                else
                {
                    // The flag value must be a bool or the unbox throws.
                    return (bool)((IPositioningFieldDefinition)this.SetInvertToUpstreamFieldDefinition).GetValueAt(aposition);
                }
            }

            return result;
        }

        /// <summary>
        /// Reading has side effects: the flag may be set, and the stored attribute may be
        /// overwritten with the upstream value before the attribute value is returned.
        /// </summary>
        protected override object GetAttributeValue(int aid)
        {
            // CHECK IF THIS IS A CROSS SECTION VALUE AND SET TO UPSTREAM IF NOT ALREADY
            if (this.IsCrossSectionNode(aid))
            {
                ((IDomainFieldDefinition)this.SetInvertToUpstreamFieldDefinition).SetValue(aid, true);
            }
            if ((bool)((IDomainFieldDefinition)this.SetInvertToUpstreamFieldDefinition).GetValue(aid))
            {
                ((IEditDomainElementField)this.Attribute).SetValue(aid, false, this.UpstreamNodeInvertFieldValue(aid));
            }

            return this.Attribute.GetValue(aid);
        }

        /// <summary>
        /// True only when an upstream node exists, that node is a CrossSectionNodeElementManager,
        /// and this element itself is an InlineControl.
        /// </summary>
        private bool IsCrossSectionNode(int aintId)
        {
            // CHECK IF CROSS SECTION NODE -- IF SO, ALWAYS SET TO UPSTREAM NODE'S VALUE
            int upstreamNodeId = this.GetUpstreamNodeId(aintId);
            // 0 means no upstream node, as returned by GetUpstreamNodeId.
            if (upstreamNodeId != 0)
            {
                if ((DomainElementType)this.DomainDataset.DomainElementTypeID(upstreamNodeId) == DomainElementType.CrossSectionNodeElementManager)
                {
                    if ((DomainElementType)this.DomainDataset.DomainElementTypeID(aintId) == DomainElementType.InlineControl)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        // this method needs to be overridden to perform maintenance logic for set invert to upstream
        // when bound to something other than a local value.
        protected virtual object UpstreamNodeInvertFieldValue(int aintId)
        {
            // Returns 0.0 when there is no upstream node; otherwise the type of the upstream node
            // decides which elevation field is read.
            int upstreamNodeId = this.GetUpstreamNodeId(aintId);
            if (upstreamNodeId == 0)
            {
                return 0.0d;
            }
            switch ((DomainElementType)this.DomainDataset.DomainElementTypeID(upstreamNodeId))
            {
                case DomainElementType.IdahoJunctionElementManager:
                case DomainElementType.ElevationConnector:
                case DomainElementType.WaterQualityTank:
                    return this.GetDomainElementManager(upstreamNodeId).DomainElementField("Physical_InvertElevation", "Physical").GetValue(upstreamNodeId);
                case DomainElementType.CrossSectionNodeElementManager:
                case DomainElementType.BridgeCrossSection:
                    IDomainElementManager ele = this.GetDomainElementManager(upstreamNodeId);
                    return ele.DomainElementField("Physical_InvertElevation", "Physical").GetValue(upstreamNodeId);
                case DomainElementType.HydropneumaticTankElementManager:
                    IDomainElementManager pressureTankManager = this.GetDomainElementManager(upstreamNodeId);
                    // Uses the tank base elevation where that field type exists, and the ground
                    // elevation otherwise.
                    if (pressureTankManager.DomainElementType().FieldTypeExists("Physical_TankBaseElevation"))
                    {
                        return this.GetDomainElementManager(upstreamNodeId).DomainElementField("Physical_TankBaseElevation", "Physical").GetValue(upstreamNodeId);
                    }
                    else
                    {
                        return pressureTankManager.DomainElementField("Physical_GroundElevation", "Physical").GetValue(upstreamNodeId);
                    }
                case DomainElementType.IdahoReservoirElementManager:
                    return this.GetDomainElementManager(upstreamNodeId).DomainElementField("Physical_InvertElevation", "Physical").GetValue(upstreamNodeId);
                case DomainElementType.StorageVault:
                    return this.GetDomainElementManager(upstreamNodeId).DomainElementField("Physical_InvertElevation", "Physical").GetValue(upstreamNodeId);
                case DomainElementType.PressureJunctionElementManager:
                    return this.GetDomainElementManager(upstreamNodeId).DomainElementField("Physical_PressureJunctionElevation", "Physical").GetValue(upstreamNodeId);
                default:
                    // Unlisted upstream types return this element's own stored value, so
                    // GetAttributeValue writes back the value already there.
                    return this.Attribute.GetValue(aintId); // shortcircuit the other elements
            }
        }

        /// <summary>
        /// Resolves the manager from the element's type ID in the data set.
        /// </summary>
        protected virtual IDomainElementManager GetDomainElementManager(int aintId)
        {
            int elementTypeId = this.DomainDataset.DomainElementTypeID(aintId);
            IDomainElementManager manager = this.DomainDataset.DomainElementManager(elementTypeId);
            return manager;
        }

        /// <summary>
        /// Returns the start-node ID, or 0 when the field holds null; a non-null value must be an
        /// int.
        /// </summary>
        protected int GetUpstreamNodeId(int aintId)
        {
            IField startNodeField = this.GetStartNodeField(aintId);
            object result = startNodeField.GetValue(aintId);
            if (result == null)
            {
                return 0;
            }
            else
            {
                return (int)result;
            }
        }

        /// <summary>
        /// Caches the topology start-node field per element type, so each type's manager is asked
        /// for it only once.
        /// </summary>
        private IField GetStartNodeField(int aintId)
        {
            DomainElementType internalDomainType = (DomainElementType)this.DomainDataset.DomainElementTypeID(aintId);
            if (!m_dicStartNodeFields.Contains(internalDomainType))
            {
                m_dicStartNodeFields[internalDomainType] = this.GetDomainElementManager(aintId).DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology");
            }
            return (IField)this.m_dicStartNodeFields[internalDomainType];
        }

        /// <summary>
        /// The editor model must be a DomainElementEditorModelBase, and a null lookup is retried on
        /// the next access.
        /// </summary>
        private IBindingFieldDefinition SetInvertToUpstreamFieldDefinition
        {
            get
            {
                if (this.m_bindingfielddefinitionSetInvertToUpstream == null)
                {
                    this.m_bindingfielddefinitionSetInvertToUpstream = ((DomainElementEditorModelBase)this.EditorModel).BindingFieldDefinitionNamed("Physical_SetInvertToUpstream");
                }
                return this.m_bindingfielddefinitionSetInvertToUpstream;
            }
        }

        protected IDomainDataSet DomainDataset
        {
            get
            {
                return this.m_domaindataset;
            }
        }
    }
}
