/*
 * Pond element that derives from DomainElement directly rather than from Node. Its fields hold an
 * outline, a volume-type choice, an elevation–area table and pipe-volume dimensions, with lengths
 * in feet. Invert and the inflow and outflow nodes are plain properties that link the pond to an
 * Outfall and a PondOutletStructure. GetCenterPoint reads the outline back to place the pond at a
 * single point.
 */
using System;
using System.Linq;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;

namespace Syrofen.FenleLix.Domain.Bentley
{
    public class Pond : DomainElement
    {
        public override DomainElementType DomElType
        {
            get { return DomainElementType.PondElementManager; }
        }

        public override string ItemType
        {
            get { return "Pond"; }
        }

        public GeometryPoint GetCenterPoint()
        {
            // Expects HMIGeometry to hold a GeometryPoint[][] whose first ring is the outline. If
            // the stored value is null, the indexing throws.
            GeometryPoint[] points= ((GeometryPoint[][])this["HMIGeometry"])[0];
            // The first point is skipped, so a ring that repeats its first point at the end counts
            // each vertex once. For example, (0,0),(4,0),(4,4),(0,4),(0,0) sums the last four
            // points to (8,8).
            GeometryPoint p = points.Skip(1).Aggregate(new GeometryPoint(0, 0), (newPoint, updatePoint) => new GeometryPoint(newPoint.X + updatePoint.X, newPoint.Y + updatePoint.Y));
            // Divides by the number of points summed, which gives their plain average rather than
            // an area centroid: (8,8)/4 = (2,2). A ring of only one point divides 0 by 0 and gives
            // NaN.
            return new GeometryPoint(p.X / (points.Length - 1), p.Y / (points.Length - 1));
        }

        /// <summary>
        /// An auto-property kept outside Fields, so it is not among the definitions that Fields
        /// holds.
        /// </summary>
        public double Invert { get; set; }

        public Outfall InflowNode{get;set;}
        public PondOutletStructure OutflowNode { get; set; }


        protected override void InitializeFields()
        {
            base.InitializeFields();
            Fields.AddPrimitiveFieldDefinition(new FieldDefinition("HMIGeometry", null, FieldDataType.Real, AlternativeType.HmiDataSetGeometryAlternative, UnitConversionManager.UnitIndex.Feet));
            Fields.AddChoiceFieldDefinition(new ChoiceListFieldDefinition("VolumeType", AlternativeType.PhysicalAlternative, 0));
            // Each row of this table pairs a pond elevation in feet with an area in square feet.
            Fields.AddCollectionFieldDefinition(new CollectionFieldDefinition("ElevationAreaListItem", AlternativeType.PhysicalAlternative, new[] { new FieldDefinition("ElevationAreaListItem_PondElevation", 0.0d, FieldDataType.Real, UnitConversionManager.UnitIndex.Feet), new FieldDefinition("ElevationAreaListItem_PondArea", 0.0d, FieldDataType.Real, UnitConversionManager.UnitIndex.SquareFeet) }));
            Fields.AddPrimitiveFieldDefinition(new FieldDefinition("PipeVolumeType_UpstreamInvert", 0.0d, FieldDataType.Real, AlternativeType.PhysicalAlternative, UnitConversionManager.UnitIndex.Feet));
            Fields.AddPrimitiveFieldDefinition(new FieldDefinition("PipeVolumeType_DownstreamInvert", 0.0d, FieldDataType.Real, AlternativeType.PhysicalAlternative, UnitConversionManager.UnitIndex.Feet));
            Fields.AddPrimitiveFieldDefinition(new FieldDefinition("PipeVolumeType_Length", 0.0d, FieldDataType.Real, AlternativeType.PhysicalAlternative, UnitConversionManager.UnitIndex.Feet));
            Fields.AddPrimitiveFieldDefinition(new FieldDefinition("PipeVolumeType_PipeDiameter", 0.0d, FieldDataType.Real, AlternativeType.PhysicalAlternative, UnitConversionManager.UnitIndex.Feet));
            Fields.AddPrimitiveFieldDefinition(new FieldDefinition("PipeVolumeType_NumberOfBarrels", 1, FieldDataType.Real, AlternativeType.PhysicalAlternative, UnitConversionManager.UnitIndex.UnitlessUnit));
        }
    }
}
