/*
 * Gives access to the per-element data of channel elements in a domain data set, and builds
 * ChannelElement instances for the base manager. Each accessor property resolves its field once,
 * through the inherited DomainElementField call with a field name and a second name string, then
 * caches it in a private field and returns that cached object on later reads. The retrieval
 * methods read through these properties and return the field's GetValues() dictionary, so calling
 * either one first is enough to trigger the lookup. Setters let callers replace a cached field,
 * and setting one to null makes the next read look it up again.
 */
using System.Collections;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.DataObjects.Water;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
  public class ChannelElementManager : DomainElementManagerBase
  {
        #region Constructor

        /// <summary>
        /// Hands every argument to the base constructor unchanged, then runs AssignFields. No field
        /// is resolved here, because each accessor resolves its own field on first read.
        /// </summary>
        public ChannelElementManager(IDomainDataSet domainDataSet, int domainElementTypeID, IDomainElementManagerDataBroker domainElementManagerDataBroker)
           : base(domainDataSet, domainElementTypeID, domainElementManagerDataBroker)
        {
            AssignFields();
        }
        #endregion

        #region Data Retrieval Methods

        /// <summary>
        /// Each retrieval method reads through its accessor property and not the backing field. The
        /// lookup therefore happens on demand, and a field swapped in through a setter is the one
        /// whose values come back. The dictionary is whatever that field's GetValues returns, and
        /// this class adds no filtering of its own.
        /// </summary>
        public IDictionary HMIActiveTopologyIsActives()
        {
            return HMIActiveTopologyIsActiveField.GetValues();
        }
        /// <summary>
        /// GeometryField has no setter, so this always reads the polyline field that the getter
        /// resolved.
        /// </summary>
        public IDictionary Geometrys()
        {
            return GeometryField.GetValues();
        }
        /// <summary>
        /// Reads a plain IField. It is the only accessor here that is typed neither as IEditField
        /// nor as IGeometryPolylineField.
        /// </summary>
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
        public IDictionary OutputOptionsTypes()
        {
            return OutputOptionsTypeField.GetValues();
        }
        public IDictionary Physical_HasFlapGates()
        {
            return Physical_HasFlapGateField.GetValues();
        }
        public IDictionary Physical_HasStartControlStructures()
        {
            return Physical_HasStartControlStructureField.GetValues();
        }
        public IDictionary Physical_HasStopControlStructures()
        {
            return Physical_HasStopControlStructureField.GetValues();
        }
        /// <summary>
        /// Reads the field resolved from "Physical_IsUserDefinedLength", as set up in
        /// Physical_IsUserDefinedField, not a field named after this method.
        /// </summary>
        public IDictionary Physical_IsUserDefineds()
        {
            return Physical_IsUserDefinedField.GetValues();
        }
        /// <summary>
        /// Reads the field resolved from "Physical_DownstreamInvert". The Link part of the method
        /// name is not part of the looked-up field name.
        /// </summary>
        public IDictionary Physical_LinkDownstreamInverts()
        {
            return Physical_LinkDownstreamInvertField.GetValues();
        }
        /// <summary>
        /// Reads the field resolved from "Physical_UpstreamInvert", matching the downstream case
        /// above.
        /// </summary>
        public IDictionary Physical_LinkUpstreamInverts()
        {
            return Physical_LinkUpstreamInvertField.GetValues();
        }
        public IDictionary Physical_Materials()
        {
            return Physical_MaterialField.GetValues();
        }
        public IDictionary Physical_SetInvertToDownstreams()
        {
            return Physical_SetInvertToDownstreamField.GetValues();
        }
        public IDictionary Physical_SetInvertToUpstreams()
        {
            return Physical_SetInvertToUpstreamField.GetValues();
        }
        public IDictionary Physical_StartControlStructureIDs()
        {
            return Physical_StartControlStructureIDField.GetValues();
        }
        /// <summary>
        /// The stop side reads "Physical_StopControlStructure", while the start side reads
        /// "Physical_StartControlStructureID". These two methods return values from differently
        /// named fields.
        /// </summary>
        public IDictionary Physical_StopControlStructures()
        {
            return Physical_StopControlStructureField.GetValues();
        }
        public IDictionary Physical_UserDefinedLengths()
        {
            return Physical_UserDefinedLengthField.GetValues();
        }

        #endregion

        #region Field Accessor Properties

        /// <summary>
        /// Read-only property. It resolves "HMIGeometry" with the second string
        /// "HmiDataSetGeometry" and casts the result to IGeometryPolylineField. That explicit cast
        /// throws InvalidCastException if the returned object does not implement the interface.
        /// </summary>
        public IGeometryPolylineField GeometryField
        {
            get
            {
                // A null cache means the field is not resolved yet. If the lookup itself returns
                // null, the cast keeps it null and the same lookup runs again on the next read.
                if (geometryfield == null)
                {
                    geometryfield = (IGeometryPolylineField)DomainElementField("HMIGeometry",
                                                                                "HmiDataSetGeometry");
                }
                return geometryfield;
            }
        }
        /// <summary>
        /// Uses the second string "HMIActiveTopology". Assigning through the setter replaces the
        /// cached field, so HMIActiveTopologyIsActives then reads the assigned object, and
        /// assigning null brings back the lookup on the next get.
        /// </summary>
        public IEditField HMIActiveTopologyIsActiveField
        {
            get
            {
                if (hmiactivetopologyisactivefield == null)
                {
                    hmiactivetopologyisactivefield = (IEditField)DomainElementField("HMIActiveTopologyIsActive",
                                                                                "HMIActiveTopology");
                }
                return hmiactivetopologyisactivefield;
            }
            set
            {
                this.hmiactivetopologyisactivefield = value;
            }
        }
        /// <summary>
        /// Stored without a cast, so whatever DomainElementField returns is accepted. It shares the
        /// "HmiDataSetGeometry" second string with GeometryField.
        /// </summary>
        public IField HMIGeometryScaledLengthField
        {
            get
            {
                if (hmigeometryscaledlengthfield == null)
                {
                    hmigeometryscaledlengthfield = DomainElementField("HMIGeometryScaledLength",
                                                                                "HmiDataSetGeometry");
                }
                return hmigeometryscaledlengthfield;
            }
            set
            {
                this.hmigeometryscaledlengthfield = value;
            }
        }
        /// <summary>
        /// The start-node and stop-node fields both pass "HMIDataSetTopology", which is cased
        /// differently from "HmiDataSetGeometry". Every string is passed to the lookup exactly as
        /// written.
        /// </summary>
        public IEditField HMITopologyStartNodeIDField
        {
            get
            {
                if (hmitopologystartnodeidfield == null)
                {
                    hmitopologystartnodeidfield = (IEditField)DomainElementField("HMITopologyStartNodeID",
                                                                                "HMIDataSetTopology");
                }
                return hmitopologystartnodeidfield;
            }
            set
            {
                this.hmitopologystartnodeidfield = value;
            }
        }
        public IEditField HMITopologyStopNodeIDField
        {
            get
            {
                if (hmitopologystopnodeidfield == null)
                {
                    hmitopologystopnodeidfield = (IEditField)DomainElementField("HMITopologyStopNodeID",
                                                                                "HMIDataSetTopology");
                }
                return hmitopologystopnodeidfield;
            }
            set
            {
                this.hmitopologystopnodeidfield = value;
            }
        }
        /// <summary>
        /// This is the only accessor that passes "Output" as the second string.
        /// </summary>
        public IEditField OutputOptionsTypeField
        {
            get
            {
                if (outputoptionstypefield == null)
                {
                    outputoptionstypefield = (IEditField)DomainElementField("OutputOptionsType",
                                                                                "Output");
                }
                return outputoptionstypefield;
            }
            set
            {
                this.outputoptionstypefield = value;
            }
        }
        /// <summary>
        /// This accessor and each Physical_ accessor below pass "Physical" as the second string.
        /// They all follow the same pattern: look up on first read when the cache is null, and
        /// replace the cache on set.
        /// </summary>
        public IEditField Physical_HasFlapGateField
        {
            get
            {
                if (physical_hasflapgatefield == null)
                {
                    physical_hasflapgatefield = (IEditField)DomainElementField("Physical_HasFlapGate",
                                                                                "Physical");
                }
                return physical_hasflapgatefield;
            }
            set
            {
                this.physical_hasflapgatefield = value;
            }
        }
        public IEditField Physical_HasStartControlStructureField
        {
            get
            {
                if (physical_hasstartcontrolstructurefield == null)
                {
                    physical_hasstartcontrolstructurefield = (IEditField)DomainElementField("Physical_HasStartControlStructure",
                                                                                "Physical");
                }
                return physical_hasstartcontrolstructurefield;
            }
            set
            {
                this.physical_hasstartcontrolstructurefield = value;
            }
        }
        public IEditField Physical_HasStopControlStructureField
        {
            get
            {
                if (physical_hasstopcontrolstructurefield == null)
                {
                    physical_hasstopcontrolstructurefield = (IEditField)DomainElementField("Physical_HasStopControlStructure",
                                                                                "Physical");
                }
                return physical_hasstopcontrolstructurefield;
            }
            set
            {
                this.physical_hasstopcontrolstructurefield = value;
            }
        }
        /// <summary>
        /// The field name looked up is "Physical_IsUserDefinedLength", not
        /// "Physical_IsUserDefined". Renaming this property does not change which field gets
        /// resolved.
        /// </summary>
        public IEditField Physical_IsUserDefinedField
        {
            get
            {
                if (physical_isuserdefinedfield == null)
                {
                    physical_isuserdefinedfield = (IEditField)DomainElementField("Physical_IsUserDefinedLength",
                                                                                "Physical");
                }
                return physical_isuserdefinedfield;
            }
            set
            {
                this.physical_isuserdefinedfield = value;
            }
        }
        /// <summary>
        /// Resolves "Physical_DownstreamInvert". The Link prefix in the property name is not part
        /// of the looked-up name.
        /// </summary>
        public IEditField Physical_LinkDownstreamInvertField
        {
            get
            {
                if (physical_linkdownstreaminvertfield == null)
                {
                    physical_linkdownstreaminvertfield = (IEditField)DomainElementField("Physical_DownstreamInvert",
                                                                                "Physical");
                }
                return physical_linkdownstreaminvertfield;
            }
            set
            {
                this.physical_linkdownstreaminvertfield = value;
            }
        }
        /// <summary>
        /// Resolves "Physical_UpstreamInvert", which is also looked up without the Link prefix.
        /// </summary>
        public IEditField Physical_LinkUpstreamInvertField
        {
            get
            {
                if (physical_linkupstreaminvertfield == null)
                {
                    physical_linkupstreaminvertfield = (IEditField)DomainElementField("Physical_UpstreamInvert",
                                                                                "Physical");
                }
                return physical_linkupstreaminvertfield;
            }
            set
            {
                this.physical_linkupstreaminvertfield = value;
            }
        }
        public IEditField Physical_MaterialField
        {
            get
            {
                if (physical_materialfield == null)
                {
                    physical_materialfield = (IEditField)DomainElementField("Physical_Material",
                                                                                "Physical");
                }
                return physical_materialfield;
            }
            set
            {
                this.physical_materialfield = value;
            }
        }
        public IEditField Physical_SetInvertToDownstreamField
        {
            get
            {
                if (physical_setinverttodownstreamfield == null)
                {
                    physical_setinverttodownstreamfield = (IEditField)DomainElementField("Physical_SetInvertToDownstream",
                                                                                "Physical");
                }
                return physical_setinverttodownstreamfield;
            }
            set
            {
                this.physical_setinverttodownstreamfield = value;
            }
        }
        public IEditField Physical_SetInvertToUpstreamField
        {
            get
            {
                if (physical_setinverttoupstreamfield == null)
                {
                    physical_setinverttoupstreamfield = (IEditField)DomainElementField("Physical_SetInvertToUpstream",
                                                                                "Physical");
                }
                return physical_setinverttoupstreamfield;
            }
            set
            {
                this.physical_setinverttoupstreamfield = value;
            }
        }
        /// <summary>
        /// Start structures are looked up by the "…ID" name. The stop counterpart below uses
        /// "Physical_StopControlStructure" with no ID suffix.
        /// </summary>
        public IEditField Physical_StartControlStructureIDField
        {
            get
            {
                if (physical_startcontrolstructureidfield == null)
                {
                    physical_startcontrolstructureidfield = (IEditField)DomainElementField("Physical_StartControlStructureID",
                                                                                "Physical");
                }
                return physical_startcontrolstructureidfield;
            }
            set
            {
                this.physical_startcontrolstructureidfield = value;
            }
        }
        public IEditField Physical_StopControlStructureField
        {
            get
            {
                if (physical_stopcontrolstructurefield == null)
                {
                    physical_stopcontrolstructurefield = (IEditField)DomainElementField("Physical_StopControlStructure",
                                                                                "Physical");
                }
                return physical_stopcontrolstructurefield;
            }
            set
            {
                this.physical_stopcontrolstructurefield = value;
            }
        }
        /// <summary>
        /// Paired with Physical_IsUserDefinedField. Both pass "Physical" as the second string but
        /// name different fields.
        /// </summary>
        public IEditField Physical_UserDefinedLengthField
        {
            get
            {
                if (physical_userdefinedlengthfield == null)
                {
                    physical_userdefinedlengthfield = (IEditField)DomainElementField("Physical_UserDefinedLength",
                                                                                "Physical");
                }
                return physical_userdefinedlengthfield;
            }
            set
            {
                this.physical_userdefinedlengthfield = value;
            }
        }

        #endregion
        #region Overridden Methods

        /// <summary>
        /// Creates the ChannelElement for element id aid. It hands the element this manager and the
        /// DomainElementManagerDataBroker inherited from the base, so the element and its manager
        /// share one broker.
        /// </summary>
        protected override IModelingElement NewModelingElement(int aid)
        {
            return new ChannelElement(aid, this, DomainElementManagerDataBroker);
        }

        private void AssignFields()
        {
        }

        #endregion

        #region Private Fields
        /// <summary>
        /// Lazily filled caches for the accessor properties above. Null means the field has not
        /// been resolved yet or was reset through a setter. geometryfield is written only by its
        /// getter.
        /// </summary>
        private IGeometryPolylineField geometryfield;
        private IEditField hmiactivetopologyisactivefield;
        private IField hmigeometryscaledlengthfield;
        private IEditField hmitopologystartnodeidfield;
        private IEditField hmitopologystopnodeidfield;
        private IEditField outputoptionstypefield;
        private IEditField physical_hasflapgatefield;
        private IEditField physical_hasstartcontrolstructurefield;
        private IEditField physical_hasstopcontrolstructurefield;
        private IEditField physical_isuserdefinedfield;
        private IEditField physical_linkdownstreaminvertfield;
        private IEditField physical_linkupstreaminvertfield;
        private IEditField physical_materialfield;
        private IEditField physical_setinverttodownstreamfield;
        private IEditField physical_setinverttoupstreamfield;
        private IEditField physical_startcontrolstructureidfield;
        private IEditField physical_stopcontrolstructurefield;
        private IEditField physical_userdefinedlengthfield;

        #endregion
    }
}
