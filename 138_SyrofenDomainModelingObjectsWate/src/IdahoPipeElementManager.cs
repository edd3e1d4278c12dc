/*
 * Exposes one domain element type's fields to callers that read values in bulk: geometry,
 * active-topology flag, start and stop node IDs, scaled length, and a set of physical attributes.
 * Each property resolves its field by name and category through the base class's
 * DomainElementField the first time it is read, then keeps it in a private field so later reads
 * reuse the same object. Each plural method goes through the matching property and returns that
 * field's GetValues dictionary, so its first call also triggers the lookup. NewModelingElement is
 * the override that builds the per-element object, an IdahoPipeElement.
 */
using System.Collections;

using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects.Water
{
    /// <summary>
    /// Manager for the element type ID supplied by the caller; it resolves no fields itself until a
    /// property or bulk reader is first used.
    /// </summary>
    public class IdahoPipeElementManager : DomainElementManagerBase
    {
        #region **************************Fields**************************

        /// <summary>
        /// Cache for the geometry field. It has no setter behind it, so only the GeometryField
        /// getter ever fills it.
        /// </summary>
        IGeometryPolylineField geometryfield;

        /// <summary>
        /// Caches for the topology and geometry-derived fields. Each stays null until its property
        /// getter first runs or a caller assigns it.
        /// </summary>
        private IEditField hmiactivetopologyisactivefield;
        private IEditField hmigeometryscaledlengthfield;
        private IEditField hmitopologystartnodeidfield;
        private IEditField hmitopologystopnodeidfield;
        
        /// <summary>
        /// Caches for the physical-attribute fields, all resolved under the "Physical" category.
        /// </summary>
        private IEditField minorlosscollectionfield;
        private IEditField physical_compositeminorlossfield;
        private IEditField physical_darcyweisbachefield;
        private IEditField physical_hazenwilliamscfield;
        private IEditField physical_pipediameterfield;
        private IEditField physical_pipemanningsfield;
        private IEditField physical_pipematerialfield;
        private IEditField physical_installationyearfield;

        #endregion ***********************************************************

        #region Constructors

        /// <summary>
        /// All three arguments go to the base constructor first, so DomainElementField can use the
        /// base state by the time any property is read. No field is looked up here; each property
        /// resolves its own field on first access.
        /// </summary>
        public IdahoPipeElementManager(IDomainDataSet domainDataSet, int domainElementTypeID, IDomainElementManagerDataBroker domainElementManagerDataBroker) : 
            base(domainDataSet, domainElementTypeID, domainElementManagerDataBroker)
        {            

            AssignFields();
        }

        #endregion Constructors

        #region **********************public methods**********************


        /// <summary>
        /// Each bulk reader returns whatever dictionary the field's GetValues produces. Because it
        /// reads through the property, not the private field, the first call also resolves and
        /// caches the field.
        /// </summary>
        public IDictionary HMIActiveTopologyIsActives()
        {
            return HMIActiveTopologyIsActiveField.GetValues();
        }
        /// <summary>
        /// Reads through the polyline-typed geometry field rather than an IEditField.
        /// </summary>
        public IDictionary Geometrys()
        {
            return GeometryField.GetValues();
        }
        public IDictionary HMIGeometryScaledLengths()
        {
            return HMIGeometryScaledLengthField.GetValues();
        }
        public IDictionary HMITopologyStartNodeIDs()
        {
            return HMITopologyStartNodeIDField.GetValues();
        }
        public IDictionary HMITopologyStopNodeIDs()
        {
            return HMITopologyStopNodeIDField.GetValues();
        }
        public IDictionary Physical_CompositeMinorLosss()
        {
            return Physical_CompositeMinorLossField.GetValues();
        }
        public IDictionary Physical_DarcyWeisbachEs()
        {
            return Physical_DarcyWeisbachEField.GetValues();
        }
        public IDictionary Physical_HazenWilliamsCs()
        {
            return Physical_HazenWilliamsCField.GetValues();
        }
        public IDictionary Physical_PipeDiameters()
        {
            return Physical_PipeDiameterField.GetValues();
        }
        public IDictionary Physical_PipeManningss()
        {
            return Physical_PipeManningsField.GetValues();
        }
        public IDictionary Physical_PipeMaterials()
        {
            return Physical_PipeMaterialField.GetValues();
        }
        /// <summary>
        /// Same pattern as the other bulk readers, over the installation-year field.
        /// </summary>
        public IDictionary Physical_InstallationYear()
        {
            return Physical_InstallationYearField.GetValues();
        }

        #endregion *************************************************************

        #region ***********************public properties**************************


        /// <summary>
        /// Read-only. It resolves "HMIGeometry" in the "HmiDataSetGeometry" category once and casts
        /// the result to IGeometryPolylineField; the cast throws InvalidCastException if the
        /// returned field is of another type.
        /// </summary>
        public IGeometryPolylineField GeometryField
        {
            get
            {
                if (geometryfield == null)
                {
                    geometryfield = (IGeometryPolylineField)DomainElementField("HMIGeometry", "HmiDataSetGeometry");
                }

                return geometryfield;
            }
        }

        /// <summary>
        /// Same lazy pattern as GeometryField, but with a setter. Assigning a field replaces the
        /// cached one, and assigning null makes the next get look the field up again by name.
        /// </summary>
        public IEditField HMIActiveTopologyIsActiveField
        {
            get
            {
                if (hmiactivetopologyisactivefield == null)
                {
                    hmiactivetopologyisactivefield = (IEditField)DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
                }

                return hmiactivetopologyisactivefield;
            }
            set
            {
                hmiactivetopologyisactivefield = value;
            }
        }

        /// <summary>
        /// Scaled length is resolved in the "HmiDataSetGeometry" category, the same one as the
        /// geometry itself, not in the topology category.
        /// </summary>
        public IEditField HMIGeometryScaledLengthField
        {
            get
            {
                if (hmigeometryscaledlengthfield == null)
                {
                    hmigeometryscaledlengthfield = (IEditField)DomainElementField("HMIGeometryScaledLength", "HmiDataSetGeometry");
                }

                return hmigeometryscaledlengthfield;
            }
            set
            {
                hmigeometryscaledlengthfield = value;
            }
        }

        /// <summary>
        /// Start and stop node IDs both come from the "HMIActiveTopology" category, like the
        /// is-active flag.
        /// </summary>
        public IEditField HMITopologyStartNodeIDField
        {
            get
            {
                if (hmitopologystartnodeidfield == null)
                {
                    hmitopologystartnodeidfield = (IEditField)DomainElementField("HMITopologyStartNodeID", "HMIActiveTopology");
                }

                return hmitopologystartnodeidfield;
            }
            set
            {
                hmitopologystartnodeidfield = value;
            }
        }

        public IEditField HMITopologyStopNodeIDField
        {
            get
            {
                if (hmitopologystopnodeidfield == null)
                {
                    hmitopologystopnodeidfield = (IEditField)DomainElementField("HMITopologyStopNodeID", "HMIActiveTopology");
                }

                return hmitopologystopnodeidfield;
            }
            set
            {
                hmitopologystopnodeidfield = value;
            }
        }

        /// <summary>
        /// The field name has no "Physical_" prefix even though it is resolved in the "Physical"
        /// category like the fields below.
        /// </summary>
        public IEditField MinorLossCollectionField
        {
            get
            {
                if (minorlosscollectionfield == null)
                {
                    minorlosscollectionfield = (IEditField)DomainElementField("MinorLossCollection", "Physical");
                }

                return minorlosscollectionfield;
            }
            set
            {
                minorlosscollectionfield = value;
            }
        }

        /// <summary>
        /// The remaining physical fields all follow the same rule: they are resolved by their
        /// "Physical_" name in the "Physical" category on first get, and a setter can replace the
        /// cached field.
        /// </summary>
        public IEditField Physical_CompositeMinorLossField
        {
            get
            {
                if (physical_compositeminorlossfield == null)
                {
                    physical_compositeminorlossfield = (IEditField)DomainElementField("Physical_CompositeMinorLoss", "Physical");
                }

                return physical_compositeminorlossfield;
            }
            set
            {
                physical_compositeminorlossfield = value;
            }
        }

        public IEditField Physical_DarcyWeisbachEField
        {
            get
            {
                if (physical_darcyweisbachefield == null)
                {
                    physical_darcyweisbachefield = (IEditField)DomainElementField("Physical_DarcyWeisbachE", "Physical");
                }

                return physical_darcyweisbachefield;
            }
            set
            {
                physical_darcyweisbachefield = value;
            }
        }

        public IEditField Physical_HazenWilliamsCField
        {
            get
            {
                if (physical_hazenwilliamscfield == null)
                {
                    physical_hazenwilliamscfield = (IEditField)DomainElementField("Physical_HazenWilliamsC", "Physical");
                }

                return physical_hazenwilliamscfield;
            }
            set
            {
                physical_hazenwilliamscfield = value;
            }
        }

        public IEditField Physical_PipeDiameterField
        {
            get
            {
                if (physical_pipediameterfield == null)
                {
                    physical_pipediameterfield = (IEditField)DomainElementField("Physical_PipeDiameter", "Physical");
                }

                return physical_pipediameterfield;
            }
            set
            {
                physical_pipediameterfield = value;
            }
        }

        public IEditField Physical_PipeManningsField
        {
            get
            {
                if (physical_pipemanningsfield == null)
                {
                    physical_pipemanningsfield = (IEditField)DomainElementField("Physical_PipeMannings", "Physical");
                }

                return physical_pipemanningsfield;
            }
            set
            {
                physical_pipemanningsfield = value;
            }
        }

        public IEditField Physical_PipeMaterialField
        {
            get
            {
                if (physical_pipematerialfield == null)
                {
                    physical_pipematerialfield = (IEditField)DomainElementField("Physical_PipeMaterial", "Physical");
                }

                return physical_pipematerialfield;
            }
            set
            {
                physical_pipematerialfield = value;
            }
        }

        public IEditField Physical_InstallationYearField
        {
            get
            {
                if (physical_installationyearfield == null)
                {
                    physical_installationyearfield = (IEditField)DomainElementField("Physical_InstallationYear", "Physical");
                }

                return physical_installationyearfield;
            }
            set
            {
                physical_installationyearfield = value;
            }
        }

        #endregion *************************************************************

        #region **********************protected methods************************

        /// <summary>
        /// Factory override that wraps the element ID in an IdahoPipeElement carrying this manager
        /// and the manager's data broker.
        /// </summary>
        protected override IModelingElement NewModelingElement(int aid)
        {
            return new IdahoPipeElement(aid, this, DomainElementManagerDataBroker);
        }
        #endregion *************************************************************

        #region ************************private methods***********************

        void AssignFields()
        {            
		}

        #endregion *************************************************************

    }
}
