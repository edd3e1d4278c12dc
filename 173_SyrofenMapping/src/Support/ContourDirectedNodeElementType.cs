/*
 * Turns node elements that carry an intake value and a discharge value into TIN points for
 * contouring, placing each point a short distance along the node's downstream link. The protected
 * GetTinPoints calls the private overload once per side, with offsets of -1 and +1, so one node
 * can give two points with different elevations. GetMinAndMax merges the two sides' ranges from
 * the base class. The downstream link and link geometry fields are fetched lazily through virtual
 * getters.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.SurfaceModeling;


namespace Syrofen.Mapping.Support
{
    public class ContourDirectedNodeElementType : ContourElementTypeBase
    {
        /// <summary>
        /// Cached by DownstreamLinkField; a null lookup is not cached and is retried on the next
        /// access.
        /// </summary>
        private IField m_downstreamLinkField;
        private IGeometryPolylineField m_linkGeometryField;

        /// <summary>
        /// Intake points use the negative of this distance and discharge points the positive.
        /// </summary>
        private const double DEFAULT_OFFSET_FROM_CENTER = 1;

        public ContourDirectedNodeElementType(int elementTypeId, IDomainDataSet domainDataSet)
            : base(elementTypeId, domainDataSet)
        {
        }

        protected IField DownstreamLinkField
        {
            get
            {
                if(m_downstreamLinkField == null)
                {
                    m_downstreamLinkField = GetDownstreamLinkField();
                }
                return m_downstreamLinkField;
            }
        }

        protected IGeometryPolylineField LinkGeometryField
        {
            get
            {
                if(m_linkGeometryField == null)
                {
                    m_linkGeometryField = GetLinkGeometryField();
                }
                return m_linkGeometryField;
            }
        }

        /// <summary>
        /// Both calls append to the same list, so a node can add an intake point, a discharge
        /// point, both or neither.
        /// </summary>
        protected void GetTinPoints(IDomainField intakeDomainField, IDomainField dischargeDomainField, int scenarioId,
                                    IHmIDToObjectDictionary selectionSetElementIds, 
                                    ref IList tinPoints)
        {
            //Don't select multiple selection set here - elements such as Output CS use this logic, and elements in the set
            //only should be included if both pts are there.
            GetTinPoints(intakeDomainField, scenarioId, -DEFAULT_OFFSET_FROM_CENTER, selectionSetElementIds, ref tinPoints);
            GetTinPoints(dischargeDomainField, scenarioId, DEFAULT_OFFSET_FROM_CENTER, selectionSetElementIds, ref tinPoints);
        }

        /// <summary>
        /// Example: intake 2..8 and discharge 5..12 give min 2 and max 12. If only discharge
        /// succeeds, 5..12 is returned. If neither succeeds, the result is false with both values
        /// 0.
        /// </summary>
        protected bool GetMinAndMax(IDomainField intakeDomainField, IDomainField dischargeDomainField, 
                                    out double min, out double max, bool estimate)
        {
            min = 0;
            max = 0;

            double intakeMin;
            double intakeMax;
            bool gotIntake = base.GetMinAndMax(intakeDomainField, out intakeMin, out intakeMax, estimate);

            double dischargeMin;
            double dischargeMax;
            bool gotDischarge = base.GetMinAndMax(dischargeDomainField, out dischargeMin, out dischargeMax, estimate);
            if(gotIntake)
            {
                min = intakeMin;
                max = intakeMax;
                if(gotDischarge)
                {
                    min = Math.Min(min, dischargeMin);
                    max = Math.Max(max, dischargeMax);
                }
                return true;
            }
            if(gotDischarge)
            {
                min = dischargeMin;
                max = dischargeMax;
                return true;
            }
            return false;
        }

        protected virtual IField GetDownstreamLinkField()
        {
            return DomainDataSet.FieldManager.DomainElementField(FieldStrings.HMITopologyDownstreamLinkID, 
                                                   FieldTypes.Int32, ElementTypeID);
        }

        /// <summary>
        /// The geometry is read for the link structure type, not this element type, because the
        /// offset is measured along the link's polyline.
        /// </summary>
        protected virtual IGeometryPolylineField GetLinkGeometryField()
        {
            return (IGeometryPolylineField)DomainDataSet.FieldManager.DomainElementField(FieldStrings.HMIGeometry, 
                                                                           FieldTypes.Geometry, StructureTypes.Link);
        }

        /// <summary>
        /// Adds a point for each node that is in the selection set (or every node when the set is
        /// null), is active and has a valid Z value. X and Y come from the offset position and Z
        /// comes from the field value.
        /// </summary>
        private void GetTinPoints(IDomainField domainField, int scenarioId, double distanceOffset, 
                                  IHmIDToObjectDictionary selectionSetElementIds,
                                  ref IList tinPoints)
        {
            IHmIDToDoubleDictionary values = GetFieldValuesForScenario(domainField, scenarioId);
            // If the field has no values for this scenario, this side adds no points.
            if(values == null)
            {
                return;
            }
            IScenario scenario = (IScenario)DomainDataSet.ScenarioManager.Element(scenarioId);
            int activeAlt = scenario.AlternativeID(AlternativeTypes.Active);
            IHmIDToObjectDictionary points = GeometryPointField.GetValues();
            // Active state depends on the scenario's active alternative, so that alternative must
            // be set before the values are read.
            IsActiveField.ActiveAlternativeID = activeAlt;
            IHmIDToObjectDictionary isActiveValues = IsActiveField.GetValues();
            IHmIDToObjectDictionaryEnumerator e = points.GetEnumerator();
            while(e.MoveNext())
            {
                if(selectionSetElementIds == null || selectionSetElementIds.Contains(e.Int32Key))
                {
                    bool isActive = (bool)isActiveValues[e.Int32Key];
                    if(isActive)
                    {
                        double fieldValue = values[e.Int32Key];
                        if(IsValidZValue(fieldValue))
                        {
                            GeometryPoint point = (GeometryPoint)e.Value;
                            // Replaces the node's own position with a point on its downstream
                            // link, so the intake and discharge points fall at different XY
                            // positions.
                            point = OffsetFromDownstreamPipe(e.Int32Key, distanceOffset, point);
                            tinPoints.Add(new PointStruct(point.X, point.Y, fieldValue));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the point unchanged when the node has no downstream link or the link's polyline
        /// has fewer than two vertices.
        /// </summary>
        private GeometryPoint OffsetFromDownstreamPipe(int id, double distanceOffset, GeometryPoint geometryPoint)
        {
            object downstreamLinkID = DownstreamLinkField.GetValue(id);
            if(downstreamLinkID == null)
            {
                return geometryPoint;
            }
            GeometryPoint[] linkGeom = LinkGeometryField.GetPoints((int)downstreamLinkID);
            if(linkGeom == null || linkGeom.Length < 2)
            {
                return geometryPoint;
            }
            GeometryPoint offsetPoint;
            // The node is taken to sit at whichever end of the link is nearer, and a tie picks the
            // first vertex. The offset is then measured from that end toward the neighbouring
            // vertex.
            if(Math.Abs(MathLibrary.CalculateLineLength(geometryPoint, linkGeom[0])) <=
                Math.Abs(MathLibrary.CalculateLineLength(geometryPoint, linkGeom[linkGeom.Length - 1])))
            {
                offsetPoint = MathLibrary.GetPointAtDistanceIntoLine(linkGeom[0], linkGeom[1], distanceOffset);
            }
            else 
            {
                offsetPoint = MathLibrary.GetPointAtDistanceIntoLine(linkGeom[linkGeom.Length - 1], linkGeom[linkGeom.Length - 2], distanceOffset);
            }
            return offsetPoint;
        }
    }
}
