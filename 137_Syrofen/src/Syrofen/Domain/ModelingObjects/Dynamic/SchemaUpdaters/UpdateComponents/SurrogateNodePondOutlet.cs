using System;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.UpdateComponents
{
    public class SurrogateNodePondOutlet : SurrogateNode
    {
        private int _PondID;
        // Contstructor
        public SurrogateNodePondOutlet(PumpStationData data, IDomainDataSet dataSet, int pondID)
            : base( data, dataSet, DomainElementType.PondOutletStructureElementManager )
        {
            _PondID = pondID;
            // Must come after _PondID is assigned, because GetGeometryPoint reads the pond's
            // geometry by that ID. It also has to happen before CreateNodeAndPopulate, which
            // writes GeometryPoint to the element.
            this.GeometryPoint = GetGeometryPoint();
        }

        protected override string ElevationFieldLabel
        {
            get { return "Physical_GroundElevation"; }
        }

        // Fields
        private IAlternativeField _PondIDField;
        private IField _PondGeometryField;

        protected override void InitializeFields()
        {
            base.InitializeFields();

            _PondIDField = (IAlternativeField)DataSet.FieldManager.AlternativeField("Physical_UpstreamPondID",
                                                                                    (int)AlternativeType.PhysicalAlternative,
                                                                                    (int)DomainElementType.PondOutletStructureElementManager,
                                                                                    0 );

            // This is looked up against the pond element type, not the outlet type, because the
            // geometry read here is the pond's.
            _PondGeometryField = DataSet.FieldManager.DomainElementField("HMIGeometry",
                                                                         (int)AlternativeType.HmiDataSetGeometryAlternative,
                                                                         (int)DomainElementType.PondElementManager);
        }

        protected override void SetPhysicalData(int altID, PumpStationPhysicalAlternativeData data)
        {
            base.SetPhysicalData(altID, data);

            _PondIDField.ActiveAlternativeID = altID;
            ((IEditField)_PondIDField).SetValue(ID, _PondID);
        }

        // Helper methods
    
        private GeometryPoint GetGeometryPoint()
        {
            // The value is cast to an array of point rings, and only ring 0 is searched.
            GeometryPoint[][] polygonPoints = (GeometryPoint[][])_PondGeometryField.GetValue(_PondID);
            return GetPondPoint(polygonPoints[0]);
        }

        private GeometryPoint GetPondPoint( GeometryPoint[] polygonPoints )
        {
            GeometryPoint stationGeom = SourcePumpStation.Geometry;
            double minDist = double.MaxValue;
            // An empty ring leaves this (0,0) default in place, because no vertex ever replaces
            // it.
            GeometryPoint pondPoint = new GeometryPoint(0,0);

            double currDist = 0.0;
            foreach (GeometryPoint ptGeom in polygonPoints)
            {
                currDist = Distance(ptGeom, stationGeom);

                // The strict less-than keeps the first vertex when two are equally close. Example:
                // with the station at (0,0) and vertices (3,4) then (1,1), the distances are 5 and
                // about 1.41, so (1,1) is returned.
                if ( currDist < minDist )
                {
                    minDist = currDist;
                    pondPoint = ptGeom;
                }
            }

            return pondPoint;
        }

        private double Distance(GeometryPoint point1, GeometryPoint point2)
        {
            double diffY = (point1.Y - point2.Y);
            double diffX = (point1.X - point2.X);

            // This is the plain Euclidean distance in the X/Y plane.
            double dist = Math.Sqrt((diffX * diffX) + (diffY * diffY));
            return dist;
        }
    }
}
