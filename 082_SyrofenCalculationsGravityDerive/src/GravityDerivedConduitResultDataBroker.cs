/*
 * Computes derived conduit result values on demand, choosing the calculation by the requested
 * field type name. Each call first refreshes the current topology, physical and design alternative
 * IDs for the scenario. The helpers then point shared fields at the right alternative before
 * reading them, so these refreshes must come before any read. Crown elevation is built from the
 * link invert plus shape parameters taken from the derived engine library, and cover is ground
 * elevation minus crown. Minimum and average cover come from the scenario's conduit cover result
 * reader, and average cover falls back to computing it from the ends when the reader has no value.
 * Bend angle is the user's value when flagged, otherwise the calculated result.
 */
using System;
using Syrofen.Domain;
using Syrofen.Framework.Support;
using ConduitShapeType = Syrofen.Framework.Support.ConduitShapeType;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.GravityDerived
{
    /// <summary>
    /// Used for the calculated extra alternatives values.
    /// </summary>
    public class GravityDerivedConduitResultDataBroker : GravityGenericLinkResultDataBroker
    {
        /// <summary>
        /// Set in InitializeLinkFields and read only in GetUnifiedBendAngle, under the physical
        /// alternative.
        /// </summary>
        private IField m_HasUserDefinedBendAngleField;
        private IField m_UserDefinedBendAngleField;
        private IField m_LinkGeometryField;
        /// <summary>
        /// Result field from the derived engine library's current calculation engine; used whenever
        /// the conduit has no user-defined bend angle.
        /// </summary>
        private IField m_CalculatedBendAngleField;

        /// <summary>
        /// Registers this broker under the record type "GravityDerivedConduitResults", which every
        /// field type name handled in GetValue uses as its prefix.
        /// </summary>
        public GravityDerivedConduitResultDataBroker(GravityDerivedResultDataConnection resultDataConnection)
            : base(resultDataConnection, "GravityDerivedConduitResults")
        {
        }

        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            // Must run before the switch, because every helper below reads
            // CurrentTopologyAlternativeID, CurrentPhysicalAlternativeID or
            // CurrentDesignAlternativeID for this scenario.
            InitializeAlternativeIDs(scenarioID);

            switch (fieldTypeName)
            {
                case "GravityDerivedConduitResults_AverageConduitCover":
                    // Always computes the average from the start and stop cover here, without
                    // consulting the cover result reader as the "AverageCover" case does.
                    return GetAverageCover(elementID);
                case "GravityDerivedConduitResults_UnifiedBendAngle":
                    return GetUnifiedBendAngle(elementID, scenarioID);
                case "GravityDerivedConduitResults_StartGroundElevation":
                    {
                        // A node ID of zero or below is treated as "no connected node" and
                        // reported as NaN instead of reading a ground elevation.
                        int nodeid = GetNodeID(elementID, NodePositionEnum.Start);
                        if (nodeid > 0)
                        {
                            return GetGroundElevation(nodeid);
                        }
                        return double.NaN;
                    }
                case "GravityDerivedConduitResults_StopGroundElevation":
                    {
                        int nodeid = GetNodeID(elementID, NodePositionEnum.Stop);
                        if (nodeid > 0)
                        {
                            return GetGroundElevation(nodeid);
                        }
                        return double.NaN;
                    }
                case "GravityDerivedConduitResults_StartCrownElevation":
                    return GetCrownElevation(elementID, NodePositionEnum.Start);
                case "GravityDerivedConduitResults_StopCrownElevation":
                    return GetCrownElevation(elementID, NodePositionEnum.Stop);
                case "GravityDerivedConduitResults_StartCover":
                    return GetCoverElevation(elementID, NodePositionEnum.Start);
                case "GravityDerivedConduitResults_StopCover":
                    return GetCoverElevation(elementID, NodePositionEnum.Stop);
                case "GravityDerivedConduitResults_MinimumCover":
                    {
                        // The reader comes from the connection's result file manager for this
                        // scenario; the same lookup is repeated in each cover case.
                        var reader = ((GravityDerivedResultDataConnection)ResultDataConnection).ConduitCoverResultReader(scenarioID);
                        return reader.GetResult(elementID, Support.TerrainModel.CoverResultTypeEnum.MinimumCover);
                    }
                case "GravityDerivedConduitResults_MinimumCoverDistance":
                    {
                        var reader = ((GravityDerivedResultDataConnection)ResultDataConnection).ConduitCoverResultReader(scenarioID);
                        return reader.GetResult(elementID, Support.TerrainModel.CoverResultTypeEnum.MinimumCoverDistanceFromStart);
                    }
                case "GravityDerivedConduitResults_AverageCover":
                    {
                        var reader = ((GravityDerivedResultDataConnection)ResultDataConnection).ConduitCoverResultReader(scenarioID);
                        double value = reader.GetResult(elementID, Support.TerrainModel.CoverResultTypeEnum.AverageCover);
                        // A NaN from the reader means no stored average exists for this conduit,
                        // so the value is computed from the start and stop cover instead.
                        if (double.IsNaN(value))
                            return GetAverageCover(elementID);
                        return value;
                    }
            }

            // Any field type name not listed above throws, with the offending name as the message.
            throw new IndexOutOfRangeException(fieldTypeName);
        }

        /// <summary>
        /// Points the base class's shared start or stop node field at the topology alternative
        /// before the lookup, because an earlier call may have left it on another alternative. Any
        /// position other than Start or Stop gives -1.
        /// </summary>
        private int GetNodeID(int linkID, NodePositionEnum nodepos)
        {
            switch (nodepos)
            {
                case NodePositionEnum.Start:
                    ((IAlternativeField)StartNodeField).ActiveAlternativeID = CurrentTopologyAlternativeID;
                    return GetStartNodeID(linkID);
                case NodePositionEnum.Stop:
                    ((IAlternativeField)StopNodeField).ActiveAlternativeID = CurrentTopologyAlternativeID;
                    return GetStopNodeID(linkID);
                default: return -1;
            }
        }

        /// <summary>
        /// Ground elevation is a physical property of the node, so the field is switched to the
        /// physical alternative before each read.
        /// </summary>
        private double GetGroundElevation(int nodeid)
        {
            ((IAlternativeField)GroundElevationField).ActiveAlternativeID = CurrentPhysicalAlternativeID;
            return GroundElevationField.GetDoubleValue(nodeid);
        }

        /// <summary>
        /// Crown = invert + rise (shapeData[0]) + shapeData[2] when there are more than two shape
        /// parameters, otherwise invert + rise. For example, invert 100.0, rise 1.5 and
        /// shapeData[2] 0.2 give 101.7. No shape parameters gives NaN.
        /// </summary>
        private double GetCrownElevation(int linkid, NodePositionEnum nodepos)
        {
            var derivedFactory = Support.DerivedEngineLibrary.Instance(ResultDataConnection.DomainDataSet);
            ConduitShapeType shape;
            var shapeData = derivedFactory.GetShapeParameters(linkid, CurrentPhysicalAlternativeID, out shape);

            if (shapeData.Length > 2)
            {
                double riseValue = shapeData[0];
                double invertValue = GetInvertValue(linkid, nodepos);
                double modifierValue = shapeData[2];
                return invertValue + riseValue + modifierValue;
            }
            else if (shapeData.Length > 0)
            {
                double riseValue = shapeData[0];
                double invertValue = GetInvertValue(linkid, nodepos);
                return invertValue + riseValue;
            }

            return double.NaN;
        }

        /// <summary>
        /// Cover = ground − crown, plus shapeData[2] when cover is measured with option 0 and there
        /// are at least three shape parameters. For example, ground 105.0, crown 101.7 and
        /// shapeData[2] 0.2 give 3.3 with any other option, and 3.5 with option 0. No shape
        /// parameters gives NaN.
        /// </summary>
        private double GetCoverElevation(int linkid, NodePositionEnum nodepos)
        {
            var derivedFactory = Support.DerivedEngineLibrary.Instance(ResultDataConnection.DomainDataSet);
            ConduitShapeType shape;
            var shapeData = derivedFactory.GetShapeParameters(linkid, CurrentPhysicalAlternativeID, out shape);

            if (shapeData.Length > 0)
            {
                int nodeid = GetNodeID(linkid, nodepos);
                double groundelevation = GetGroundElevation(nodeid);
                double crownelevation = GetCrownElevation(linkid, nodepos);
                double belowElevation = 0;
                
                int cvroption = -1;
                // A link-level constraint setting takes precedence. Only when the link does not
                // specify local constraints is the design alternative's global measure-cover
                // option used.
                bool specifyLocalCvrOption = derivedFactory.SpecifyLocalConstraints(linkid, CurrentDesignAlternativeID);
                if (specifyLocalCvrOption)
                {
                    cvroption = derivedFactory.MeasureCoverTo(linkid, CurrentDesignAlternativeID);
                }
                else
                {
                    cvroption = derivedFactory.MeasureCoverTo(CurrentDesignAlternativeID);
                }

                // Only option 0 adds shapeData[2] back. Any other value leaves belowElevation at
                // 0, so cover stays ground minus crown.
                if (cvroption == 0)
                {
                    if (shapeData.Length > 2)
                    {
                        belowElevation = shapeData[2];
                    }                    
                }
                
                return groundelevation - crownelevation + belowElevation;
            }

            return double.NaN;
        }

        /// <summary>
        /// Both bend angle fields are set to the physical alternative, and the flag is unboxed as
        /// bool before choosing the source.
        /// </summary>
        private object GetUnifiedBendAngle(int elementID, int scenarioID)
        {
            ((IAlternativeField)m_UserDefinedBendAngleField).ActiveAlternativeID = CurrentPhysicalAlternativeID;
            ((IAlternativeField)m_HasUserDefinedBendAngleField).ActiveAlternativeID = CurrentPhysicalAlternativeID;

            bool hasUserBendAngle = (bool)m_HasUserDefinedBendAngleField.GetValue(elementID);

            if (hasUserBendAngle)
            {
                return m_UserDefinedBendAngleField.GetValue(elementID);
            }

            // The calculated angle is a non-time-variant result, so it is read by element and
            // scenario only.
            return ((IResultNonTimeVariantField)m_CalculatedBendAngleField).GetValue(elementID, scenarioID);
        }

        /// <summary>
        /// Elements whose domain element type ID is 10 get NaN. Otherwise the result is the mean of
        /// the end covers, e.g. 3.5 and 2.5 give 3.0. A NaN at either end makes the average NaN.
        /// </summary>
        double GetAverageCover(int elementID)
        {
            int elementType = ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);
            if (elementType == 10)
                return double.NaN;

            double cvrStart = this.GetCoverElevation(elementID, NodePositionEnum.Start);
            double cvrStop = this.GetCoverElevation(elementID, NodePositionEnum.Stop);

            return (cvrStart + cvrStop) / 2.0;
        }

        /// <summary>
        /// The base fields are initialized first, then the bend angle and geometry fields are
        /// obtained from the domain data set's field manager.
        /// </summary>
        protected override void InitializeLinkFields()
        {
            base.InitializeLinkFields();

            m_HasUserDefinedBendAngleField =
                ResultDataConnection.DomainDataSet.FieldManager.AlternativeField(
                    "Physical_HasUserDefinedBendAngle",
                    4,
                    3,
                    0);

            m_UserDefinedBendAngleField =
                ResultDataConnection.DomainDataSet.FieldManager.AlternativeField(
                    "Physical_UserDefinedBendAngle",
                    4,
                    3,
                    0);

            m_LinkGeometryField =
                ResultDataConnection.DomainDataSet.FieldManager.AlternativeField(
                    "HMIGeometry",
                    1,
                    3,
                    0);

            m_CalculatedBendAngleField =
                ResultDataConnection.DomainDataSet.FieldManager.ResultField(
                "GVFConduitResults_CalculatedBendAngle",
                Support.DerivedEngineLibrary.Instance(ResultDataConnection.DomainDataSet).CurrenCalcEngine,
                "GVFConduitResults");
        }
    }
}
