/*
 * Creates pressure junction elements and owns the field objects their properties read and write.
 * Each field is resolved on first use by name and category through DomainElementField and cached
 * in a private field; the dictionary methods return one field's values for every element at once.
 * NewModelingElement builds the element around this manager, and NewCrossElementFieldListManager
 * gives the SanitaryLoads and InflowList collections their own list managers while other
 * collection fields go to the base class.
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

    public class PressureJunctionElementManager : DomainElementManagerBase
    {    
        #region Constructor

        public PressureJunctionElementManager(IDomainDataSet domainDataSet, int domainElementTypeID, IDomainElementManagerDataBroker domainElementManagerDataBroker)
            : base(domainDataSet, domainElementTypeID, domainElementManagerDataBroker)
        {
            this.AssignFields();
        }

        #region Field Dictionaries

        /// <summary>
        /// Each of these triggers the lazy field lookup if needed and calls GetValues with no ids,
        /// returning that field's values for all elements as one IDictionary.
        /// </summary>
        public IDictionary HmiActiveTopologyIsActives()
        {
            return HmiActiveTopologyIsActiveField.GetValues();
        }

        public IDictionary Geometrys()
        {
            return GeometryField.GetValues();
        }

        public IDictionary Physical_PressureJunctionElevations()
        {
            return Physical_PressureJunctionElevationField.GetValues();
        }

        #endregion

        #endregion

        #region Element Fields

        private IGeometryPointField geometryfield;
        /// <summary>
        /// Getter only, so once resolved the geometry field stays cached for the manager's
        /// lifetime; it is cast to a point field, one coordinate pair per junction.
        /// </summary>
        public IGeometryPointField GeometryField
        {
            get
            {
                if (geometryfield == null)
                {
                    geometryfield = (IGeometryPointField)(DomainElementField("HMIGeometry", "HmiDataSetGeometry"));
                }
                return geometryfield;
            }
        }

        /// <summary>
        /// This setter and those below replace the cached field object; assigning null makes the
        /// next get resolve it again from its name and category.
        /// </summary>
        private IEditField HmiActiveTopologyisactivefield;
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

        private IEditField inflowlistfield;
        public IEditField InflowListField
        {
            get
            {
                if (inflowlistfield == null)
                {
                    inflowlistfield = (IEditField)(DomainElementField("InflowList", "InfiltrationAndInflow"));
                }
                return inflowlistfield;
            }
            set
            {
                inflowlistfield = value;
            }
        }

        private IEditField physical_pressurejunctionelevationfield;
        public IEditField Physical_PressureJunctionElevationField
        {
            get
            {
                if (physical_pressurejunctionelevationfield == null)
                {
                    physical_pressurejunctionelevationfield = (IEditField)(DomainElementField("Physical_PressureJunctionElevation", "Physical"));
                }
                return physical_pressurejunctionelevationfield;
            }
            set
            {
                physical_pressurejunctionelevationfield = value;
            }
        }

        private IEditField sanitaryloadsfield;
        public IEditField SanitaryLoadsField
        {
            get
            {
                if (sanitaryloadsfield == null)
                {
                    sanitaryloadsfield = (IEditField)(DomainElementField("SanitaryLoads", "SanitaryLoading"));
                }
                return sanitaryloadsfield;
            }
            set
            {
                sanitaryloadsfield = value;
            }
        }

        private IEditField groundelevationfield;
        public IEditField Physical_GroundElevationField
        {
            get
            {
                if (groundelevationfield == null)
                {
                    // Shares the Physical category with the junction elevation field but is looked
                    // up by its own name, so the two are separate fields.
                    groundelevationfield = (IEditField)(DomainElementField("Physical_GroundElevation", "Physical"));
                }
                return groundelevationfield;
            }
            set
            {
                groundelevationfield = value;
            }
        }
        #endregion

        #region Implementation

        /// <summary>
        /// Override that creates the element object for an id; the element receives this manager,
        /// which its private property casts back to PressureJunctionElementManager.
        /// </summary>
        protected override IModelingElement NewModelingElement(int aid)
        {
            return new PressureJunctionElement(aid, this, DomainElementManagerDataBroker);
        }

        protected override ICrossElementFieldListManager NewCrossElementFieldListManager(IFieldType fieldType, ICrossElementFieldListManagerDataBroker broker)
        {
            // Picks the list manager by the field type's name: "SanitaryLoads" and "InflowList"
            // get dedicated managers, and any other name goes to the base implementation.
            switch (fieldType.Name)
            {
                case "SanitaryLoads":
                    // Both dedicated managers receive the data set, the collection's field type,
                    // the FieldType of the domain-element ElementID field (looked up with 0 as the
                    // last argument), the broker, and this manager's element type id.
                    return new SanitaryLoadsCrossElementFieldListManager(DomainDataSet, fieldType, ((IDomainField)DomainDataSet.FieldManager.ModelingElementField("ElementID", ModelingElementType.DomainElement, 0)).FieldType, broker, ElementTypeID);
                case "InflowList":
                    return new InflowListCrossElementFieldListManager(DomainDataSet, fieldType, ((IDomainField)DomainDataSet.FieldManager.ModelingElementField("ElementID", ModelingElementType.DomainElement, 0)).FieldType, broker, ElementTypeID);
                default:
                    return base.NewCrossElementFieldListManager(fieldType, broker);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Empty; the constructor still calls it, and every field is resolved lazily by its getter
        /// instead.
        /// </summary>
        private void AssignFields()
        {
        }

        #endregion
    }
}
