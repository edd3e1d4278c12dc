/*
 * Computes each pipe's 3D length from its plan polyline and the elevations of its start and stop
 * nodes, as the square root of planLength² plus (stopElevation − startElevation)², so the vertices
 * add no elevation of their own. For each pipe, GetValueImplBasic sets the scenario's Physical,
 * Geometry and Topology alternatives on shared cached fields. It then reads the two node IDs,
 * looks up each node's elevation by shape type and calls Compute3DLength. Batches larger than
 * GetValuesPerformanceThreshold instead read whole columns once and work from those dictionaries.
 * On every path, a pipe whose start or stop node is unset yields NaN.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain.ModelingObjects.Water
{
    /// <summary>
    /// Sealed; values are computed on demand from input fields, and IsActive and HasResults report
    /// true for any scenario.
    /// </summary>
    public sealed class IdahoPipe3DLengthResultField : ResultNonTimeVariantUnitizedFieldBase
    {
        #region Private Fields

        /// <summary>
        /// Lazily resolved, shared field caches; each computation overwrites their
        /// ActiveAlternativeID.
        /// </summary>
        private IAlternativeField pipeGeometryField;
        /// <summary>
        /// The same Physical_NodeElevation name is resolved for two element types,
        /// YardValveJunction and BasicValve. GetElevationForNode picks between them by the node's
        /// shape type.
        /// </summary>
        private IAlternativeField nodeElevationField;
        private IAlternativeField directedNodeElevationField;

        /// <summary>
        /// Topology fields holding each pipe's start and stop node IDs; a value that is not an int
        /// counts as unset.
        /// </summary>
        private IAlternativeField startNodeIDField;
        private IAlternativeField stopNodeIDField;

        #endregion

        /// <summary>
        /// Above 100 IDs, GetValuesBasic reads full columns; at 100 or fewer, it computes each pipe
        /// alone.
        /// </summary>
        private const int GetValuesPerformanceThreshold = 100;

        #region Public Methods

        /// <summary>
        /// Always works on the active scenario and unboxes the double returned by GetValueImpl.
        /// </summary>
        public override double GetDoubleValue(int elementID)
        {
            int scenarioID = DomainDataSet.ScenarioManager.ActiveScenarioID;
            CheckAndOpenResults(scenarioID);

            return (double)GetValueImpl(elementID, scenarioID);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The three unitized fields are set to the same unit, so plan length and elevation
        /// difference are combined in one unit. The node ID fields carry no unit and are left out.
        /// </summary>
        public override UnitConversionManager.UnitIndex WorkingUnitIndex
        {
            get
            {
                return ((IUnitizedField)NodeElevationField).WorkingUnitIndex;
            }
            set
            {
                ((IUnitizedField)NodeElevationField).WorkingUnitIndex = ((IUnitizedField)DirectedNodeElevationField).WorkingUnitIndex = ((IUnitizedField)PipeGeometryField).WorkingUnitIndex = value;
            }
        }

        /// <summary>
        /// IDs come from the result data connection for the given element types.
        /// </summary>
        public override IDictionary GetValues(HmIDCollection domainElementTypeIDs, int scenarioID)
        {
            HmIDCollection ids = ((ResultDataConnectionBase)ResultDataConnection).ElementIDs(domainElementTypeIDs);
            return GetValuesBasic(ids, scenarioID);
        }

        /// <summary>
        /// Uses the active scenario, unlike the overload above.
        /// </summary>
        public override IDictionary GetValues(HmIDCollection ids)
        {
            int scenarioID = DomainDataSet.ScenarioManager.ActiveScenarioID;
            return GetValuesBasic(ids, scenarioID);
        }

        #endregion

        #region SpecializedFieldBase overrides
        public override bool IsActive(int scenarioId)
        {
            return true;
        }

        public override bool HasResults(int scenarioId)
        {
            return true;
        }
        #endregion

        #region Constructor

        public IdahoPipe3DLengthResultField(IDomainDataSet domainDataSet, IFieldType fieldType, IScenarioManager scenarioManager, INumericalEngineType numericalEngineType, IResultRecordType resultRecordType, IResultRecordDataBroker resultRecordDataBroker)
            : base(domainDataSet, fieldType, scenarioManager, numericalEngineType, resultRecordType, resultRecordDataBroker)
        {
            // Resolves the three unitized fields at construction and sets them to storage units.
            WorkingUnitIndex = StorageUnitIndex;
        }
        #endregion

        #region ResultFieldBase abstract overrides
        
        /// <summary>
        /// Statistics are taken over the values of every element type that the field type supports,
        /// in the given scenario.
        /// </summary>
        protected override double[] GetStatisticsImpl(int scenarioID, StatisticType[] statTypes, HmIDCollection domainElementTypeIDs, FilterContextCollection filterContexts)
        {
            return StatisticsLibrary.GetStatisticValues(new IDictionary[] { GetValues(((IResultFieldType)FieldType).SupportedDomainElementTypeIDs(), scenarioID) }, statTypes);
        }

        /// <summary>
        /// Resolves the scenario's three alternative IDs and delegates to the per-element
        /// computation.
        /// </summary>
        protected override object GetValueImpl(int elementID, int scenarioID)
        {
            IScenario scenario = (IScenario)this.DomainDataSet.ScenarioManager.Element(scenarioID);

            int physicalAlternativeID = scenario.AlternativeID((int)StandardAlternativeType.Physical);
            int geometryAlternativeID = scenario.AlternativeID((int)StandardAlternativeType.Geometry);
            int topologyAlternativeID = scenario.AlternativeID((int)StandardAlternativeType.Topology);

            return GetValueImplBasic(elementID, physicalAlternativeID, geometryAlternativeID, topologyAlternativeID);
        }

        /// <summary>
        /// Computes pipe by pipe whatever the batch size; timeStep has no effect on the result.
        /// </summary>
        protected override IDictionary GetValuesForElementIDsImpl(HmIDCollection ids, int scenarioID, int timeStep)
        {
            IHmIDToDoubleDictionary result = DictionaryLibrary.NewHmIDToDoubleDictionary(ids.Count);

            IScenario scenario = (IScenario)this.DomainDataSet.ScenarioManager.Element(scenarioID);

            int physicalAlternativeID = scenario.AlternativeID((int)StandardAlternativeType.Physical);
            int geometryAlternativeID = scenario.AlternativeID((int)StandardAlternativeType.Geometry);
            int topologyAlternativeID = scenario.AlternativeID((int)StandardAlternativeType.Topology);

            for (int i = 0; i < ids.Count; ++i)
            {
                result.Add(ids[i], GetValueImplBasic(ids[i], physicalAlternativeID, geometryAlternativeID, topologyAlternativeID));
            }

            return result;
        }
        #endregion

        #region Private/Protected

        /// <summary>
        /// Alternatives are set before any read, because the field objects are shared and keep
        /// whichever alternative was last set on them.
        /// </summary>
        private object GetValueImplBasic(int elementID, int physicalAltID, int geometryAltID, int topologyAltID)
        {
            NodeElevationField.ActiveAlternativeID = physicalAltID;
            DirectedNodeElevationField.ActiveAlternativeID = physicalAltID;
            PipeGeometryField.ActiveAlternativeID = geometryAltID;
            StartNodeIDField.ActiveAlternativeID = StopNodeIDField.ActiveAlternativeID = topologyAltID;

            // Any value that is not a boxed int, null included, counts as unset, and the stop node
            // is then never read.
            object startNodeID = StartNodeIDField.GetValue(elementID);

            //If the start node is not set, declare it NaN
            if (startNodeID is int == false)
            {
                return Double.NaN;
            }

            int intStartNodeID = (int)startNodeID;

            object stopNodeID = StopNodeIDField.GetValue(elementID);

            //If the stop node is not set, declare it NaN
            if (stopNodeID is int == false)
            {
                return Double.NaN;
            }

            int intStopNodeID = (int)stopNodeID;

            // Each endpoint's elevation comes from the field matching its node's shape type; a
            // node of any other shape type throws.
            double startElevation = GetElevationForNode(intStartNodeID);
            double stopElevation = GetElevationForNode(intStopNodeID);
            // The geometry field is cast to IGeometryPolylineField to get the pipe's plan
            // vertices.
            GeometryPoint[] vertices = ((IGeometryPolylineField)PipeGeometryField).GetPoints(elementID);

            return Compute3DLength(vertices, startElevation, stopElevation);
        }


        /// <summary>
        /// The three alternative IDs are resolved once for the whole batch.
        /// </summary>
        private IDictionary GetValuesBasic(HmIDCollection ids, int scenarioID)
        {
            IScenario scenario = (IScenario)this.DomainDataSet.ScenarioManager.Element(scenarioID);

            int physicalAlternativeID = scenario.AlternativeID((int)StandardAlternativeType.Physical);
            int geometryAlternativeID = scenario.AlternativeID((int)StandardAlternativeType.Geometry);
            int topologyAlternativeID = scenario.AlternativeID((int)StandardAlternativeType.Topology);

            IHmIDToDoubleDictionary result = DictionaryLibrary.NewHmIDToDoubleDictionary(ids.Count);

            // Bulk path: as in the per-element path,
            // a pipe with an unset node is turned into NaN.
            if (ids.Count > GetValuesPerformanceThreshold)
            {
                // The alternatives must be set before the bulk reads, since each GetValues call
                // below reads under the active alternative.
                NodeElevationField.ActiveAlternativeID = physicalAlternativeID;
                DirectedNodeElevationField.ActiveAlternativeID = physicalAlternativeID;
                PipeGeometryField.ActiveAlternativeID = geometryAlternativeID;
                StartNodeIDField.ActiveAlternativeID = StopNodeIDField.ActiveAlternativeID = topologyAlternativeID;

                IHmIDToDoubleDictionary nodeElevations = (IHmIDToDoubleDictionary)NodeElevationField.GetValues();
                IHmIDToDoubleDictionary directedNodeElevations = (IHmIDToDoubleDictionary)DirectedNodeElevationField.GetValues();
                IHmIDToObjectDictionary geometries = (IHmIDToObjectDictionary)PipeGeometryField.GetValues();
                IHmIDToObjectDictionary startNodes = (IHmIDToObjectDictionary)StartNodeIDField.GetValues();
                IHmIDToObjectDictionary stopNodes = (IHmIDToObjectDictionary)StopNodeIDField.GetValues();

                for (int i = 0; i < ids.Count; ++i)
                {
                    int elementID = ids[i];
                    object startNode = startNodes[elementID];
                    object stopNode = stopNodes[elementID];
                    if (startNode is int == false || stopNode is int == false)
                    {
                        result[elementID] = Double.NaN;
                        continue;
                    }
                    int startNodeID = (int)startNode;
                    int stopNodeID = (int)stopNode;

                    double startElevation;
                    // Point-node elevations are tried first. An ID not found there is taken from
                    // the directed-node dictionary without checking its shape type, whereas
                    // GetElevationForNode switches on it.
                    if (nodeElevations.Contains(startNodeID))
                    {
                        startElevation = nodeElevations[startNodeID];
                    }
                    else
                    {
                        startElevation = directedNodeElevations[startNodeID];
                    }

                    double stopElevation;
                    if (nodeElevations.Contains(stopNodeID))
                    {
                        stopElevation = nodeElevations[stopNodeID];
                    }
                    else
                    {
                        stopElevation = directedNodeElevations[stopNodeID];
                    }

                    // Geometry is held as an object in the dictionary and cast to GeometryPoint[]
                    // here.
                    GeometryPoint[] geometry = (GeometryPoint[])geometries[elementID];

                    result[elementID] = Compute3DLength(geometry, startElevation, stopElevation);
                }
            }
            else
            {
                for (int i = 0; i < ids.Count; ++i)
                {
                    int elementID = ids[i];
                    // Small batches reuse the per-element method, which resets the alternatives on
                    // every call.
                    result[elementID] = (double)GetValueImplBasic(elementID, physicalAlternativeID, geometryAlternativeID, topologyAlternativeID);
                }
            }

            return result;
        }

        /// <summary>
        /// The node's element type gives its shape type, which selects the elevation field. Shape
        /// types other than Point and DirectedNode throw IndexOutOfRangeException.
        /// </summary>
        private double GetElevationForNode(int nodeID)
        {
            int domainElementTypeID = DomainDataSet.DomainElementTypeID(nodeID);
            switch (this.DomainDataSet.DomainDataSetType().DomainElementType(domainElementTypeID).DomainElementShapeType())
            {
                case DomainElementShapeType.Point:
                    return (double)NodeElevationField.GetValue(nodeID);
                case DomainElementShapeType.DirectedNode:
                    return (double)DirectedNodeElevationField.GetValue(nodeID);
                default:
                    throw new IndexOutOfRangeException("Unexpected node element type.");
            }
        }

        /// <summary>
        /// Given a set of vertices and the elevations of the end nodes, calculates the 3D length of the link in question.
        /// </summary>
        /// <param name="vertices">The points of the link in question.</param>
        /// <param name="startElevation">The elevation of the start node of the link.</param>
        /// <param name="stopElevation">The elevation of the stop node of the link.</param>
        /// <returns></returns>
        private double Compute3DLength(GeometryPoint[] vertices, double startElevation, double stopElevation)
        {
            double length2D = MathLibrary.CalculatePolylineLength(vertices);

            // Example: a plan length of 30 with elevations 100 and 140 gives a difference of 40
            // and a length of sqrt(900 + 1600) = 50. The sign of the difference is lost in
            // squaring.
            double elevationDifference = stopElevation - startElevation;
            return Math.Pow(Math.Pow(length2D, 2.0) + Math.Pow(elevationDifference, 2.0), 0.5);
        }

        private IAlternativeField NodeElevationField
        {
            get
            {
                if (nodeElevationField == null)
                {
                    nodeElevationField = DomainDataSet.FieldManager.AlternativeField("Physical_NodeElevation",
                        StandardAlternativeType.Physical, StandardDomainElementType.YardValveJunction);
                }
                return nodeElevationField;
            }
        }

        private IAlternativeField DirectedNodeElevationField
        {
            get
            {
                if (directedNodeElevationField == null)
                {
                    directedNodeElevationField = DomainDataSet.FieldManager.AlternativeField("Physical_NodeElevation",
                        StandardAlternativeType.Physical, StandardDomainElementType.BasicValve);
                }
                return directedNodeElevationField;
            }
        }

        /// <summary>
        /// Polyline geometry for IdahoPipe in the Geometry alternative; it is cast to
        /// IGeometryPolylineField when used.
        /// </summary>
        private IAlternativeField PipeGeometryField
        {
            get
            {
                if (pipeGeometryField == null)
                {
                    pipeGeometryField = DomainDataSet.FieldManager.AlternativeField("HMIGeometry",
                        StandardAlternativeType.Geometry, StandardDomainElementType.IdahoPipe);
                }
                return pipeGeometryField;
            }
        }

        private IAlternativeField StartNodeIDField
        {
            get
            {
                if (startNodeIDField == null)
                {
                    startNodeIDField = DomainDataSet.FieldManager.AlternativeField("HMITopologyStartNodeID",
                        StandardAlternativeType.Topology, StandardDomainElementType.IdahoPipe);
                }
                return startNodeIDField;
            }
        }

        private IAlternativeField StopNodeIDField
        {
            get
            {
                if (stopNodeIDField == null)
                {
                    stopNodeIDField = DomainDataSet.FieldManager.AlternativeField("HMITopologyStopNodeID",
                        StandardAlternativeType.Topology, StandardDomainElementType.IdahoPipe);
                }
                return stopNodeIDField;
            }
        }

        #endregion
    }
}
