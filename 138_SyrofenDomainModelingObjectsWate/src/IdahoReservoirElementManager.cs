/*
 * Gives lazily resolved, cached access to six per-element data fields and creates the element
 * objects for this manager. Each bulk accessor, such as Physical_Zones(), calls GetValues on its
 * matching property. That property asks the base DomainElementField for the field by name and
 * category on first use, stores it in a private member and returns that member on later reads.
 * Setters, where present, replace the cached field outright. NewModelingElement passes this
 * manager and the base's data broker to each IdahoReservoirElement it creates.
 */
using System.Collections;

namespace Syrofen.Domain.ModelingObjects.Water
{
    public class IdahoReservoirElementManager : DomainElementManagerBase
    {
        /// <summary>
        /// These members back the properties below. Each starts null and is filled on the first get
        /// of its property, so no field lookup happens at construction.
        /// </summary>
        private IGeometryPointField geometryfield;
        private Syrofen.Support.Support.IEditField hmiactivetopologyisactivefield;
        private Syrofen.Support.Support.IEditField physical_hglpatternfield;
        private Syrofen.Support.Support.IEditField physical_nodeelevationfield;
        private Syrofen.Support.Support.IEditField physical_zonefield;
        private Syrofen.Support.Support.IEditField trace_initialtracefield;

        public IdahoReservoirElementManager(Syrofen.Domain.IDomainDataSet domainDataSet, int domainElementTypeID, Syrofen.Domain.DataObjects.IDomainElementManagerDataBroker domainElementManagerDataBroker)
            : base(domainDataSet, domainElementTypeID, domainElementManagerDataBroker)
        {
            AssignFields();
        }

        /// <summary>
        /// Every bulk accessor goes through its property rather than the member. The first call
        /// therefore triggers the lookup, and later calls reuse the cached field.
        /// </summary>
        public IDictionary HMIActiveTopologyIsActives()
        {
            return HMIActiveTopologyIsActiveField.GetValues();
        }

        public IDictionary Geometrys()
        {
            return GeometryField.GetValues();
        }
        
        public IDictionary Physical_RendatiaPatterns()
        {
            return Physical_RendatiaPatternField.GetValues();
        }
        
        public IDictionary Physical_NodeElevations()
        {
            return Physical_NodeElevationField.GetValues();
        }
        
        public IDictionary Physical_Zones()
        {
            return Physical_ZoneField.GetValues();
        }
        
        public IDictionary Trace_InitialTraces()
        {
            return Trace_InitialTraceField.GetValues();
        }
        

        /// <summary>
        /// This property is read-only. Unlike the others it has no setter, so its cache can only be
        /// filled by the lookup.
        /// </summary>
        public IGeometryPointField GeometryField
        {
            get
            {
                if (geometryfield == null)
                {
                    // The lookup result is cast to IGeometryPointField, and a result of another
                    // type throws InvalidCastException. A null result leaves the member null, so
                    // the next get looks it up again.
                    geometryfield = (IGeometryPointField)DomainElementField("HMIGeometry", "HmiDataSetGeometry");
                }
                return geometryfield;
            }
        }
        
        public Syrofen.Support.Support.IEditField HMIActiveTopologyIsActiveField
        {
            get
            {
                if (hmiactivetopologyisactivefield == null)
                {
                    hmiactivetopologyisactivefield = (Syrofen.Support.Support.IEditField)DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
                }
                return hmiactivetopologyisactivefield;
            }
            // Assigning null clears the cache, and the next get repeats the lookup under
            // HMIActiveTopology.
            set
            {
                hmiactivetopologyisactivefield = value;
            }
        }

        public Syrofen.Support.Support.IEditField Physical_RendatiaPatternField
        {
            get
            {
                if (physical_hglpatternfield == null)
                {
                    // This field is fetched under the Physical category, as are the elevation and
                    // zone fields below.
                    physical_hglpatternfield = (Syrofen.Support.Support.IEditField)DomainElementField("Physical_RendatiaPattern", "Physical");
                }
                return physical_hglpatternfield;
            }
            set
            {
                physical_hglpatternfield = value;
            }
        }

        public Syrofen.Support.Support.IEditField Physical_NodeElevationField
        {
            get
            {
                if (physical_nodeelevationfield == null)
                {
                    physical_nodeelevationfield = (Syrofen.Support.Support.IEditField)DomainElementField("Physical_NodeElevation", "Physical");
                }
                return physical_nodeelevationfield;
            }
            set
            {
                physical_nodeelevationfield = value;
            }
        }

        public Syrofen.Support.Support.IEditField Physical_ZoneField
        {
            get
            {
                if (physical_zonefield == null)
                {
                    physical_zonefield = (Syrofen.Support.Support.IEditField)DomainElementField("Physical_Zone", "Physical");
                }
                return physical_zonefield;
            }
            set
            {
                physical_zonefield = value;
            }
        }

        public Syrofen.Support.Support.IEditField Trace_InitialTraceField
        {
            get
            {
                if (trace_initialtracefield == null)
                {
                    // Trace_InitialTrace is the only field in this class fetched under the Trace
                    // category.
                    trace_initialtracefield = (Syrofen.Support.Support.IEditField)DomainElementField("Trace_InitialTrace", "Trace");
                }
                return trace_initialtracefield;
            }
            set
            {
                trace_initialtracefield = value;
            }
        }


        /// <summary>
        /// Creates the element object for id aid, passing it this manager and
        /// DomainElementManagerDataBroker.
        /// </summary>
        protected override IModelingElement NewModelingElement(int aid)
        {
            return new IdahoReservoirElement(aid, this, DomainElementManagerDataBroker);
        }


        private void AssignFields()
        {
            
        }

    }
}
