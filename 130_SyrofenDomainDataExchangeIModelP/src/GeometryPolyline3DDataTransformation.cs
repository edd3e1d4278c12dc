/*
 * Builds a 3D link from a 2D polyline. It takes the end elevations from the nodes at each end of
 * the link and a diameter from the link. TransformValueImpl gets the end elevations, converts the
 * diameter and every point to UORs, interpolates vertex elevations along the line and hands
 * everything to New3DLink. Node elevations are read through a field resolved by name for each node
 * type and cached in m_elevationFieldMap, so links between different node types each use the
 * matching field.
 */
using System.Collections.Generic;
using Syrofen.Framework;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataExchange.IModelPlugIn
{
    public partial class GeometryPolyline3DDataTransformation : GeometryPolyline2DDataTransformation
    {
        string m_nodeElevationFieldName;
        string m_nodeElevationAlternativeTypeName;
        IUnitizedField m_linkDiameterField;
        IField m_startNodeIdField;
        IField m_stopNodeIdField;
        /// <summary>
        /// Maps a node element type id to that type's elevation field. An entry is added the first
        /// time a node of that type is seen.
        /// </summary>
        Dictionary<int, IUnitizedField> m_elevationFieldMap;
       
        #region Constructors

        #endregion
        #region Overrides

        protected override object TransformValueImpl(DataTransformationContext context, object sourceValue)
        {            
            double startElevation, stopElevation;
            startElevation = stopElevation = 0.0;
            GetStartStopElevationsInUors(context, ref startElevation, ref stopElevation);
            // The diameter is in working units until converted. Subclasses can substitute an
            // equivalent diameter by overriding GetLinkDiameter.
            double diameter = ConvertToUors(GetLinkDiameter(context.OldElementID));
            GeometryPoint[] pnts = (GeometryPoint[])sourceValue;
            for (int i = 0; i < pnts.Length; ++i)
            {
                pnts[i] = ConvertToUors(pnts[i]);
            }

            // New3DLink is virtual, so subclasses can adjust the elevations, for example by
            // raising them, before the link is built.
            return New3DLink(pnts, GetExtrapolatedElevations(pnts, startElevation, stopElevation), diameter);
        }

        /// <summary>
        /// A missing start or stop node leaves that elevation at the caller's value, which
        /// TransformValueImpl sets to 0.0.
        /// </summary>
        protected override void GetStartStopElevationsInUors(DataTransformationContext context, ref double startElevation, ref double stopElevation)
        {
            int? startNodeId = null;
            int? stopNodeId = null;
            GetStartStopNodeIds(context, ref startNodeId, ref stopNodeId);
            //set the start node elevation
            if (startNodeId != null)
            {
                int id = (int)startNodeId;
                startElevation = ConvertToUors(GetNodeElevation(id));                               
            }
            //set the stop node elevation
            if (stopNodeId != null)
            {
                int id = (int)stopNodeId;
                stopElevation = ConvertToUors(GetNodeElevation(id));
            }
        }

        protected virtual double GetNodeElevation(int nodeId)
        {
            
            IUnitizedField nodeElevationField = null;
            int typeID = m_importer.DomainDataSet.DomainElementTypeID(nodeId);
            // The first node of a given type resolves the elevation field by the configured name
            // and alternative for that type's name and sets it to the transformed field's unit.
            // Later nodes of that type reuse the cached field.
            if (!m_elevationFieldMap.TryGetValue(typeID, out nodeElevationField))
            {                
                IDomainElementType domainElementType = m_importer.DomainDataSet.DomainDataSetType().DomainElementType(typeID);
                nodeElevationField = (IUnitizedField)m_importer.DomainDataSet.FieldManager.DomainElementField(m_nodeElevationFieldName,
                    m_nodeElevationAlternativeTypeName, domainElementType.Name);
                nodeElevationField.WorkingUnitIndex = ((IUnitizedField)m_field).WorkingUnitIndex;
                m_elevationFieldMap.Add(typeID, nodeElevationField);
                
            }
            
            return nodeElevationField.GetDoubleValue(nodeId);
        }

        protected virtual double GetLinkDiameter(int linkId)
        {
            return m_linkDiameterField.GetDoubleValue(linkId);
            
        }

        protected void GetStartStopNodeIds(DataTransformationContext context, ref int? startNodeId, ref int? stopNodeId)
        {
            object value = m_startNodeIdField.GetValue(context.OldElementID);
            // A null node id leaves the ref argument unchanged, which is how
            // GetStartStopElevationsInUors detects a missing node.
            if (value != null)
            {
                int nodeId = (int)value;
                startNodeId = nodeId;
            }

            value = m_stopNodeIdField.GetValue(context.OldElementID);
            if (value != null)
            {
                int nodeId = (int)value;
                stopNodeId = nodeId;
            }
        }
        #endregion
    }
}
