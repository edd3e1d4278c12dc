/*
 * Converts an MDX storage node into a Bentley Pond and wires up its neighbours. The current
 * StorageStructure choice picks how the volume is described. Circular or double pipes become pipe
 * volume data with one or two barrels, tanks, ponds and infiltration basins become an
 * elevation-area curve, and any other structure raises a user notification. The shared factory
 * supplies the Outfall set as the pond's inflow node, the Pond that outfall refers to, and the
 * PondOutletStructure set as the outflow node. The footprint is a square centred on the node whose
 * area equals the structure's largest area.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Syrofen.Support.User;
using Syrofen.FenleLix.Domain;

using Syrofen.FenleLix.Domain.Bentley;
using Syrofen.FenleLix.Domain.MDX;

namespace Syrofen.FenleLix.Maps.MDXToBentley
{
    public class MDXNodeToPondMapper : MDXToBentleyDomainElementMapper
    {
        #region Fields

        /// <summary>
        /// Shared factory that converts the same source node into the related Outfall, Pond and
        /// PondOutletStructure elements.
        /// </summary>
        private MDXToBentleyMappersFactory _Factory;

        #endregion

        #region Constructors

        public MDXNodeToPondMapper(MDXToBentleyMappersFactory factory)
        {
            _Factory = factory;
        }

        #endregion

        #region MDXToBentleyMapperBase Members

        protected override ISchemaElement GetNewTarget()
        {
            return new Pond();
        }

        protected override void InitializeFieldMaps()
        {
            base.InitializeFieldMaps();

            // MapBoundaryOutfall copies Pond.Invert, which only the volume helpers assign, so it
            // is added after MapVolumeType.
            AddFieldMap(MapLabel);
            AddFieldMap(MapVolumeType);
            AddFieldMap(MapBoundaryOutfall);
            AddFieldMap(MapPondOutletStructure);
            AddFieldMap(MapGeometry);
        }

        private void MapVolumeType(ISchemaElement source, ISchemaElement target)
        {
            MDXNode node = source as MDXNode;

            Domain.Xml.Element currentChoice = (node.GetChild("StorageStructure") as StorageStructure).GetCurrentChoice();

            // BoxCulvert and DoubleCulvert share the default branch, so they get the
            // unsupported-structure notification and no volume data.
            switch (currentChoice.Name)
            {
                case "CircularPipe":
                    target["VolumeType"] = 2;
                    MapCircularData(currentChoice as StructurePipe, target as Pond, 1);
                    break;
                case "DoublePipe":
                    target["VolumeType"] = 2;
                    MapCircularData(currentChoice as StructurePipe, target as Pond, 2);
                    break;
                case "InfiltrationBasin":
                case "TankOrPond":
                    target["VolumeType"] = 0;
                    MapElevationAreaCurve(node, currentChoice as StructurePond, target as Pond);
                    break;
                case "BoxCulvert":
                case "DoubleCulvert":
                default:
                    MapUnsupportedPondVolume(currentChoice.Name, target as Pond);
                    break;
            }
        }

        private void MapBoxCulvertData(ISchemaElement element, ISchemaElement target)
        {
        }

        /// <summary>
        /// Slope is read as a 1-in-N value and inverted to a fall per unit length. For invert 10,
        /// slope 100 and length 50, the downstream invert is 10 - 50 × 0.01 = 9.5, and the upstream
        /// invert equals the pond invert. A slope of 0 makes the fall infinite under double
        /// division.
        /// </summary>
        private void MapCircularData(StructurePipe sourceData, Pond targetPond, int barrelCount)
        {
            targetPond.Invert = (double)sourceData["InvertLevel"];

            double slope = 1 / (double)sourceData["Slope"];
            double length = (double)sourceData["Length"];

            targetPond["PipeVolumeType_UpstreamInvert"] = targetPond.Invert;
            targetPond["PipeVolumeType_Length"] = length;
            targetPond["PipeVolumeType_DownstreamInvert"] = targetPond.Invert - length * slope;
            targetPond["PipeVolumeType_PipeDiameter"] = (double)sourceData["Diameter"];
            targetPond["PipeVolumeType_NumberOfBarrels"] = barrelCount;
        }

        /// <summary>
        /// Reports the unsupported choice through ApplyUserNotification, with StorageStructure and
        /// the choice name as message arguments; the pond gets no volume data.
        /// </summary>
        private void MapUnsupportedPondVolume(string pondChoice, Pond target)
        {
            ApplyUserNotification(7, MessageKeys.UnsupportedConverstionStructureNotSupported, target, new string[] { "StorageStructure", pondChoice });
        }        

        /// <summary>
        /// With one depth-area row, the area is held constant from the invert up to the node's
        /// cover level. With several rows they become an elevation-area curve, and with none the
        /// curve stays empty and only the invert is set.
        /// </summary>
        private void MapElevationAreaCurve(MDXNode sourceNode, StructurePond sourcePond, Pond targetPond)
        {
            targetPond.Invert = (double)sourcePond["InvertLevel"];

            CollectionFieldDefinition targetCollection = targetPond.FieldDefinitionNamed("ElevationAreaListItem") as CollectionFieldDefinition;

            DepthAreas depthArea = sourcePond.GetChild("DepthAreas") as DepthAreas;

            if (depthArea.ChildCount == 1)
            {
                var onlyDepthAssociatedAreas = depthArea.GetChildren().ToList()[0];

                double constantArea = (double)onlyDepthAssociatedAreas["Area"];
                double coverLevel = (double)sourceNode["CoverLevel"];

                ApplyConstantArea(targetPond.Invert, coverLevel, constantArea, targetCollection);
            }
            else if (depthArea.ChildCount > 1)
            {
                ApplyVariableArea(targetPond.Invert, depthArea.GetChildren().Cast<DepthArea>().ToList(), targetCollection);
            }

        }

        /// <summary>
        /// Adds two rows with the same area. Invert 10, cover level 12 and area 50 give (10, 50)
        /// and (12, 50), a body of constant plan area.
        /// </summary>
        private void ApplyConstantArea(double invert, double coverLevel, double area, CollectionFieldDefinition targetCollection)
        {
            FieldDefinitionManager invertRow = targetCollection.AddRow();
            invertRow.SetFieldValue("ElevationAreaListItem_PondElevation", invert);
            invertRow.SetFieldValue("ElevationAreaListItem_PondArea", area);

            FieldDefinitionManager coverLevelRow = targetCollection.AddRow();
            coverLevelRow.SetFieldValue("ElevationAreaListItem_PondElevation", coverLevel);
            coverLevelRow.SetFieldValue("ElevationAreaListItem_PondArea", area);
        }

        /// <summary>
        /// Keeps rows in source order and drops any row whose area is smaller than the last kept
        /// row, so the curve never shrinks as elevation rises. Areas 10, 20, 15 and 30 at depths 0,
        /// 1, 2 and 3 above invert 5 give (5, 10), (6, 20) and (8, 30); equal areas are kept.
        /// </summary>
        private void ApplyVariableArea(double invert, List<DepthArea> sourceItems, CollectionFieldDefinition targetCollection)
        {
            DepthArea previousDepthArea = null;

            foreach (DepthArea sourceDepthArea in sourceItems)
            {
                if (previousDepthArea == null || (double)sourceDepthArea["Area"] >= (double)previousDepthArea["Area"])
                {
                    FieldDefinitionManager pair = targetCollection.AddRow();
                    pair.SetFieldValue("ElevationAreaListItem_PondElevation", invert + (double)sourceDepthArea["Depth"]);
                    pair.SetFieldValue("ElevationAreaListItem_PondArea", (double)sourceDepthArea["Area"]);

                    previousDepthArea = sourceDepthArea;
                }
            }
        }

        /// <summary>
        /// Builds an Outfall from the same node with boundary condition type 4, pointing at the
        /// Pond obtained from the factory. It sets the outfall's invert to this pond's invert and
        /// attaches it as the pond's inflow node.
        /// </summary>
        private void MapBoundaryOutfall(ISchemaElement source, ISchemaElement target)
        {
            Outfall outflow = _Factory.ConvertElement("Outfall", source) as Outfall;
            outflow["BoundaryConditionType"] = 4;

            outflow["BoundaryElementType_ElementID"] = _Factory.ConvertElement("Pond", source);

            outflow["Physical_InvertElevation"] = (target as Pond).Invert;

            (target as Pond).InflowNode = outflow;
        }

        /// <summary>
        /// Fetches the outlet structure for the node, points its upstream pond at the target being
        /// built, and sets it as the pond's outflow node.
        /// </summary>
        private void MapPondOutletStructure(ISchemaElement source, ISchemaElement target)
        {
            ISchemaElement outlet = _Factory.ConvertElement("PondOutletStructure", source);
            outlet["Physical_UpstreamPondID"] = target as Pond;
            (target as Pond).OutflowNode = outlet as PondOutletStructure;
        }

        /// <summary>
        /// Draws a square whose side is the square root of the largest area. A largest area of 100
        /// gives a half side of 5, so a node at (200, 300) gets corners (195, 305), (205, 305),
        /// (205, 295) and (195, 295). The corners run top-left then clockwise and are stored as a
        /// single ring.
        /// </summary>
        private void MapGeometry(ISchemaElement source, ISchemaElement target)
        {
            MDXNode MDXnode = source as MDXNode;
            StorageStructure structure = MDXnode.GetChild("StorageStructure") as StorageStructure;
            double halfSideLength = .5 * Math.Sqrt(structure.GetMaxAreaInSquareMeters());

            Syrofen.Support.Support.GeometryPoint point = new Syrofen.Support.Support.GeometryPoint();
            point.X = (double)MDXnode["Easting"];
            point.Y = (double)MDXnode["Northing"];

            Syrofen.Support.Support.GeometryPoint corner1 = new Syrofen.Support.Support.GeometryPoint(point.X - halfSideLength, point.Y + halfSideLength);
            Syrofen.Support.Support.GeometryPoint corner2 = new Syrofen.Support.Support.GeometryPoint(point.X + halfSideLength, point.Y + halfSideLength);
            Syrofen.Support.Support.GeometryPoint corner3 = new Syrofen.Support.Support.GeometryPoint(point.X + halfSideLength, point.Y - halfSideLength);
            Syrofen.Support.Support.GeometryPoint corner4 = new Syrofen.Support.Support.GeometryPoint(point.X - halfSideLength, point.Y - halfSideLength);

            target["HMIGeometry"] = new Syrofen.Support.Support.GeometryPoint[][] { new Syrofen.Support.Support.GeometryPoint[] {corner1, corner2, corner3, corner4} };
        }
        #endregion
    }
}
