/*
 * Creates pressure pipe elements and owns the field objects that PressurePipeElement reads and
 * writes. Every field property resolves its field on first use by calling DomainElementField with
 * a field name and a category, then caches it in a private field, so later calls return the same
 * object. The dictionary methods fetch one field's values for all pipes at once through GetValues.
 * Geometry is held as a polyline field, the node ids come from the HMIDataSetTopology category and
 * most physical properties from Physical.
 */
namespace Syrofen.Ixsalio.ModelingObjects.Dynamic
{
    using System.Collections;
    using System.Collections.Generic;
    using Syrofen.Support.Support;
    using Syrofen.Domain;
    using Syrofen.Domain.DataObjects;
    using Syrofen.Domain.ModelingObjects;
    using Syrofen.Domain.ModelingObjects.Dynamic;
    using Syrofen.Domain.StormSewer;


    public class PressurePipeElementManager : DomainElementManagerBase
    {
        #region Constructor

        public PressurePipeElementManager(IDomainDataSet domainDataSet, int domainElementTypeID, IDomainElementManagerDataBroker domainElementManagerDataBroker)
            : base(domainDataSet, domainElementTypeID, domainElementManagerDataBroker)
        {
            this.AssignFields();
        }

        #region Field Dictionaries

        /// <summary>
        /// Each method here triggers the lazy lookup of its field if needed and returns GetValues
        /// for every element, so a caller can read one attribute across all pipes without creating
        /// element objects.
        /// </summary>
        public IDictionary HmiActiveTopologyIsActives()
        {
            return HmiActiveTopologyIsActiveField.GetValues();
        }

        public IDictionary Geometrys()
        {
            return GeometryField.GetValues();
        }

        public IDictionary HMIGeometryScaledLengths()
        {
            return HMIGeometryScaledLengthField.GetValues();
        }

        /// <summary>
        /// The start and stop node dictionaries return values as stored, so a missing node id can
        /// appear here as null, whereas the element properties report it as 0.
        /// </summary>
        public IDictionary HMITopologyStartNodeIDs()
        {
            return HMITopologyStartNodeIDField.GetValues();
        }

        public IDictionary HMITopologyStopNodeIDs()
        {
            return HMITopologyStopNodeIDField.GetValues();
        }

        public IDictionary Physical_SetInvertToDownStream()
        {
            return Physical_SetInvertToDownStreamField.GetValues();
        }

        public IDictionary Physical_SetInvertToUpStream()
        {
            return Physical_SetInvertToUpStreamField.GetValues();
        }

        public IDictionary Physical_UpstreamInvert()
        {
            return Physical_UpstreamInvertField.GetValues();
        }

        public IDictionary Physical_DownstreamInvert()
        {
            return Physical_DownstreamInvertField.GetValues();
        }

        public IDictionary Physical_PipeDiameters()
        {
            return Physical_PipeDiameterField.GetValues();
        }

        public IDictionary Physical_PressurePipeHazenWilliamsCs()
        {
            return Physical_HazenWilliamsCField.GetValues();
        }

        public IDictionary Physical_PressurePipeManningsNs()
        {
            return Physical_ManningsNField.GetValues();
        }

        public IDictionary Physical_PressurePipeMaterials()
        {
            return Physical_MaterialField.GetValues();
        }

        public IDictionary Physical_IsUserDefinedLengths()
        {
            return Physical_IsUserDefinedLengthField.GetValues();
        }

        public IDictionary Physical_UserDefinedLengths()
        {
            return Physical_UserDefinedLengthField.GetValues();
        }
        #endregion

        #endregion

        #region Element Fields
        private IGeometryPolylineField geometryfield;
        /// <summary>
        /// Getter only: the polyline field is resolved once and can't be replaced, unlike most
        /// fields below.
        /// </summary>
        public IGeometryPolylineField GeometryField
        {
            get
            {
                if (geometryfield == null)
                {
                    // Same name and category as the junction manager's geometry lookup, but cast
                    // to IGeometryPolylineField; the cast fails if the resolved field isn't a
                    // polyline field.
                    geometryfield = (IGeometryPolylineField)(DomainElementField("HMIGeometry", "HmiDataSetGeometry"));
                }
                return geometryfield;
            }
        }

        private IEditField HmiActiveTopologyisactivefield;
        /// <summary>
        /// The setter replaces the cached field; assigning null clears it, so the next get looks it
        /// up again by name and category. The other settable fields below behave the same way.
        /// </summary>
        public IEditField HmiActiveTopologyIsActiveField
        {
            get
            {
                if (HmiActiveTopologyisactivefield == null)
                {
                    HmiActiveTopologyisactivefield = (IEditField)(DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology"));
                }
                return HmiActiveTopologyisactivefield;
            }
            set
            {
                HmiActiveTopologyisactivefield = value;
            }
        }

        /// <summary>
        /// Stored as IField without a cast; the element and HMIGeometryScaledLengths only read from
        /// it.
        /// </summary>
        private IField hmigeometryscaledlengthfield;
        public IField HMIGeometryScaledLengthField
        {
            get
            {
                if (hmigeometryscaledlengthfield == null)
                {
                    // Comes from the geometry category, the same one as HMIGeometry, not from
                    // Physical.
                    hmigeometryscaledlengthfield = (DomainElementField("HMIGeometryScaledLength", "HmiDataSetGeometry"));
                }
                return hmigeometryscaledlengthfield;
            }
            set
            {
                hmigeometryscaledlengthfield = value;
            }
        }

        private IEditField hmitopologystartnodeidfield;
        /// <summary>
        /// Looked up in HMIDataSetTopology, a different category from the HMIActiveTopology flag
        /// above.
        /// </summary>
        public IEditField HMITopologyStartNodeIDField
        {
            get
            {
                if (hmitopologystartnodeidfield == null)
                {
                    // A stored null here is read by the element as node id 0.
                    hmitopologystartnodeidfield = (IEditField)(DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology"));
                }
                return hmitopologystartnodeidfield;
            }
            set
            {
                hmitopologystartnodeidfield = value;
            }
        }

        private IEditField physical_SetInvertToUpStreamField;
        /// <summary>
        /// Holds the flag that PressurePipeElement exposes as Physical_SetInvertToUpstream and
        /// unboxes as bool, so the field must return a boxed bool for each element.
        /// </summary>
        public IEditField Physical_SetInvertToUpStreamField
        {
            get
            {
                if (physical_SetInvertToUpStreamField == null)
                {
                    physical_SetInvertToUpStreamField = (IEditField)(DomainElementField("Physical_SetInvertToUpstream", "Physical"));
                }
                return physical_SetInvertToUpStreamField;
            }
            set
            {
                physical_SetInvertToUpStreamField = value;
            }
        }

        private IEditField physical_SetInvertToDownStreamField;
        /// <summary>
        /// Downstream counterpart of the flag above, resolved under its own name in the same
        /// Physical category.
        /// </summary>
        public IEditField Physical_SetInvertToDownStreamField
        {
            get
            {
                if (physical_SetInvertToDownStreamField == null)
                {
                    physical_SetInvertToDownStreamField = (IEditField)(DomainElementField("Physical_SetInvertToDownstream", "Physical"));
                }
                return physical_SetInvertToDownStreamField;
            }
            set
            {
                physical_SetInvertToDownStreamField = value;
            }
        }

        private IEditField physical_UpstreamInvertField;
        /// <summary>
        /// Read and written as a double by PressurePipeElement.Physical_LinkUpstreamInvert.
        /// </summary>
        public IEditField Physical_UpstreamInvertField
        {
            get
            {
                if (physical_UpstreamInvertField == null)
                {
                    physical_UpstreamInvertField = (IEditField)(DomainElementField("Physical_UpstreamInvert", "Physical"));
                }
                return physical_UpstreamInvertField;
            }
            set
            {
                physical_UpstreamInvertField = value;
            }
        }

        private IEditField physical_DownstreamInvertField;
        /// <summary>
        /// Downstream counterpart of the upstream invert field, also unboxed as double by the
        /// element.
        /// </summary>
        public IEditField Physical_DownstreamInvertField
        {
            get
            {
                if (physical_DownstreamInvertField == null)
                {
                    physical_DownstreamInvertField = (IEditField)(DomainElementField("Physical_DownstreamInvert", "Physical"));
                }
                return physical_DownstreamInvertField;
            }
            set
            {
                physical_DownstreamInvertField = value;
            }
        }

        private IEditField hmitopologystopnodeidfield;
        /// <summary>
        /// Resolved like the start node field, from HMITopologyStopNodeID in HMIDataSetTopology;
        /// the element applies the same null-to-0 read.
        /// </summary>
        public IEditField HMITopologyStopNodeIDField
        {
            get
            {
                if (hmitopologystopnodeidfield == null)
                {
                    hmitopologystopnodeidfield = (IEditField)(DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology"));
                }
                return hmitopologystopnodeidfield;
            }
            set
            {
                hmitopologystopnodeidfield = value;
            }
        }

        private IEditField physical_pipediameterfield;
        /// <summary>
        /// Backs PressurePipeElement.Physical_PressurePipeDiameter and the Physical_PipeDiameters
        /// dictionary; the lookup name is Physical_PipeDiameter.
        /// </summary>
        public IEditField Physical_PipeDiameterField
        {
            get
            {
                if (physical_pipediameterfield == null)
                {
                    physical_pipediameterfield = (IEditField)(DomainElementField("Physical_PipeDiameter", "Physical"));
                }
                return physical_pipediameterfield;
            }
            set
            {
                physical_pipediameterfield = value;
            }
        }

        private IEditField physical_hazenwilliamscfield;
        /// <summary>
        /// Backs Physical_PressurePipeHazenWilliamsC on the element, which unboxes it as double.
        /// </summary>
        public IEditField Physical_HazenWilliamsCField
        {
            get
            {
                if (physical_hazenwilliamscfield == null)
                {
                    physical_hazenwilliamscfield = (IEditField)(DomainElementField("Physical_HazenWilliamsC", "Physical"));
                }
                return physical_hazenwilliamscfield;
            }
            set
            {
                physical_hazenwilliamscfield = value;
            }
        }

        private IEditField physical_manningsnfield;
        /// <summary>
        /// Backs Physical_PressurePipeManningsN on the element, unboxed as double.
        /// </summary>
        public IEditField Physical_ManningsNField
        {
            get
            {
                if (physical_manningsnfield == null)
                {
                    physical_manningsnfield = (IEditField)(DomainElementField("Physical_ManningsN", "Physical"));
                }
                return physical_manningsnfield;
            }
            set
            {
                physical_manningsnfield = value;
            }
        }

        private IEditField physical_materialfield;
        /// <summary>
        /// The element casts this field's value to string, so a stored null reads as null.
        /// </summary>
        public IEditField Physical_MaterialField
        {
            get
            {
                if (physical_materialfield == null)
                {
                    physical_materialfield = (IEditField)(DomainElementField("Physical_Material", "Physical"));
                }
                return physical_materialfield;
            }
            set
            {
                physical_materialfield = value;
            }
        }

        private IEditField physical_isuserdefinedlengthfield;
        /// <summary>
        /// Getter only, like the user-defined length field below: once resolved, this field can't
        /// be replaced or cleared.
        /// </summary>
        public IEditField Physical_IsUserDefinedLengthField
        {
            get
            {
                if (physical_isuserdefinedlengthfield == null)
                {
                    physical_isuserdefinedlengthfield = (IEditField)(DomainElementField("Physical_IsUserDefinedLength", "Physical"));
                }
                return physical_isuserdefinedlengthfield;
            }
        }

        private IEditField physical_userdefinedlengthfield;
        /// <summary>
        /// Resolved from Physical_UserDefinedLength in Physical and read through
        /// Physical_UserDefinedLengths; no setter is offered.
        /// </summary>
        public IEditField Physical_UserDefinedLengthField
        {
            get
            {
                if (physical_userdefinedlengthfield == null)
                {
                    physical_userdefinedlengthfield = (IEditField)(DomainElementField("Physical_UserDefinedLength", "Physical"));
                }
                return physical_userdefinedlengthfield;
            }
        }
        #endregion

        #region Implementation
    
        /// <summary>
        /// Override that creates the element for an id; the element gets this manager and its
        /// private property casts it back to PressurePipeElementManager. There is no cross-element
        /// list manager override here, so collection fields use the base behavior.
        /// </summary>
        protected override IModelingElement NewModelingElement(int aid)
        {
            return new PressurePipeElement(aid, this, DomainElementManagerDataBroker);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Empty; the constructor calls it, and every field is resolved lazily by its getter.
        /// </summary>
        private void AssignFields()
        {
        }
        #endregion
    }
}
