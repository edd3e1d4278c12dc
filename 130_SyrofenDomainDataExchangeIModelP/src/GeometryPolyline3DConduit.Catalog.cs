using System;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataExchange.IModelPlugIn
{
    // The half of GeometryPolyline3DConduit that reads a catalog conduit's shape and, from the
    // catalog row of the conduit's size, its equivalent diameter, rise, span and side slopes.
    public partial class GeometryPolyline3DConduit
    {
        protected int GetShapeTypeFromCatalog(int catalogID, int domainElementId)
        {
            int shapeType = (int)m_catalogConduitShapeField.GetValue(catalogID);
            object size = m_catalogPipeSizeField.GetValue(domainElementId);
            double[] sizeData = size == null ? null : GetCatalogConduitData(catalogID, size.ToString());
            if (sizeData != null)
            {
                m_equivalentDiameter = sizeData[0];
                m_equivalentRise = sizeData[1];
                m_equivalentSpan = sizeData[2];
                m_leftSlope = sizeData[3];
                m_rightSlope = sizeData[4];
            }
            return shapeType;
        }
    }
}
