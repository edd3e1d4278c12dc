/*
 * Manages lateral link elements. It creates a LateralLinkElement for each ID the base class
 * requests. It also exposes geometry, scaled length, start and stop node, active flag and pipe
 * diameter fields. Each field is resolved by name on first access and cached in a private slot. A
 * matching accessor method returns that field's full GetValues dictionary, so callers can read one
 * attribute for all elements in one call.
 */
using System.Collections.Generic;
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects.Water
{
    public class LateralLinkElementManager : DomainElementManagerBase
    {
        #region Constructors
        public LateralLinkElementManager(IDomainDataSet domainDataSet, int domainElementTypeID, IDomainElementManagerDataBroker domainElementManagerDataBroker) : base(domainDataSet, domainElementTypeID, domainElementManagerDataBroker)
        {
            AssignFields();
        }

        #endregion

        #region IDomainElementManager Methods + Properties

        /// <summary>
        /// Each accessor goes through the lazy property, so the first call also resolves and caches
        /// the field.
        /// </summary>
        public IDictionary HMIActiveTopologyIsActives() { return HMIActiveTopologyIsActiveField.GetValues(); }
        public IDictionary Geometrys() { return GeometryField.GetValues(); }
        public IDictionary HMIGeometryScaledLengths() { return HMIGeometryScaledLengthField.GetValues(); }
        public IDictionary HMITopologyStartNodeIDs() { return HMITopologyStartNodeIDField.GetValues(); }
        public IDictionary HMITopologyStopNodeIDs() { return HMITopologyStopNodeIDField.GetValues(); }
        public IDictionary Physical_PipeDiameters() { return Physical_PipeDiameterField.GetValues(); }
            #endregion

        #region Properties
        /// <summary>
        /// Cache slot, null until GeometryField is first read.
        /// </summary>
        private IGeometryPolylineField geometryfield;
        /// <summary>
        /// Get-only, unlike the other field properties, and cast to a polyline geometry field.
        /// </summary>
        public IGeometryPolylineField GeometryField
        {
            get
            {
                // Resolved once through DomainElementField and cached; the cast throws
                // InvalidCastException if the resolved field is not a polyline field.
                if (geometryfield == null) {geometryfield = (IGeometryPolylineField)DomainElementField("HMIGeometry", "HmiDataSetGeometry");}
                return geometryfield;
            }
        }
        private IEditField hmiactivetopologyisactivefield;
        public IEditField HMIActiveTopologyIsActiveField
        {
            get
            {
                if (hmiactivetopologyisactivefield == null) {hmiactivetopologyisactivefield = (IEditField)DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");}
                return hmiactivetopologyisactivefield;
            }
            // Replaces the cached field, and assigning null makes the next get resolve it again by
            // name.
            set { hmiactivetopologyisactivefield = value; }
        }
        private IEditField hmigeometryscaledlengthfield;
        public IEditField HMIGeometryScaledLengthField
        {
            get
            {
                // Resolved by name on first read and cached thereafter.
                if (hmigeometryscaledlengthfield == null) {hmigeometryscaledlengthfield = (IEditField)DomainElementField("HMIGeometryScaledLength", "HmiDataSetGeometry");}
                return hmigeometryscaledlengthfield;
            }
            set { hmigeometryscaledlengthfield = value; }
        }
        private IEditField hmitopologystartnodeidfield;
        public IEditField HMITopologyStartNodeIDField
        {
            get
            {
                // Start node field, resolved and cached on first read.
                if (hmitopologystartnodeidfield == null) {hmitopologystartnodeidfield = (IEditField)DomainElementField("HMITopologyStartNodeID", "HMIActiveTopology");}
                return hmitopologystartnodeidfield;
            }
            set { hmitopologystartnodeidfield = value; }
        }
        private IEditField hmitopologystopnodeidfield;
        public IEditField HMITopologyStopNodeIDField
        {
            get
            {
                // Stop node field, resolved and cached on first read.
                if (hmitopologystopnodeidfield == null) {hmitopologystopnodeidfield = (IEditField)DomainElementField("HMITopologyStopNodeID", "HMIActiveTopology");}
                return hmitopologystopnodeidfield;
            }
            set { hmitopologystopnodeidfield = value; }
        }
        private IEditField physical_pipediameterfield;
        public IEditField Physical_PipeDiameterField
        {
            get
            {
                // Pipe diameter field, resolved and cached on first read.
                if (physical_pipediameterfield == null) {physical_pipediameterfield = (IEditField)DomainElementField("Physical_PipeDiameter", "Physical");}
                return physical_pipediameterfield;
            }
            set { physical_pipediameterfield = value; }
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Factory that the base manager calls to build the element object for an ID.
        /// </summary>
        protected override IModelingElement NewModelingElement(int aid)
        {
            return new LateralLinkElement(aid, this, DomainElementManagerDataBroker);
        }

        #endregion

    #region Helper Methods
    private void AssignFields()
    {
    }
    #endregion
}
}
