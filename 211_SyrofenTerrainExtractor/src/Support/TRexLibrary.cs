/*
 * Decides whether a domain element shape type can act as a node.
 */
using System;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.TerrainExtractor.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Support;
using System.Security.Permissions;
using System.Security;
using Syrofen.Domain;

namespace Syrofen.TerrainExtractor.Support
{
    public sealed class TRexLibrary
    {
        public static bool IsValidNodeShapeType(DomainElementShapeType shapetype)
        {
            // Points and both node kinds count as nodes, while polylines and polygons do not. Any
            // other enum value falls out of the switch to the exception below.
            switch (shapetype)
            {
                case DomainElementShapeType.Point:
                case DomainElementShapeType.DirectedNode:
                case DomainElementShapeType.ReferenceNode:
                    return true;
                case DomainElementShapeType.Polyline:
                case DomainElementShapeType.Polygon:
                    return false;
            }

            throw new InvalidOperationException("Unrecognized DomainElementShapeType");
        }
    }
}
