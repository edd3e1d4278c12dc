/*
 * Reports gutter spread (top width) at the start and stop of a gutter link for one scenario, per
 * time step or as a series. Sectional depression gutters are answered by a gutter-section broker
 * built on the gutter output reader. Other mapped links branch on the routing method, but every
 * branch computes the start spread from the link's SWMM depth using a lazily created solver. Every
 * branch takes the stop spread from the "CatchBasinGutterResults" broker when the stop node is a
 * catch basin. The dynamic-wave branch also requires the SW2 reader to be open, and anything
 * unresolved gives NaN or a NaN series.
 */
using System;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.NumericalMethods;
using Syrofen.Calculations.SWMMResultReader;
using Syrofen.Calculations.SWMMResultReader.SW2Results;

namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{
    public class SwmmBoundingSpreadResults : SwmmGutterLinkResultRecordDataBrokerBase
    {
        /// <summary>
        /// The solver is created on first use through GutterSolver and is reused for every later
        /// call on this broker.
        /// </summary>
        private GutterResultSolverFromDepth _GutterResultSolver;

        public SwmmBoundingSpreadResults(SWMMResultDataConnection resultDataConnection)
            : base(resultDataConnection, "BoundingTopWidthResults")
        {
        }

        /// <summary>
        /// The sectional check comes before the link-mapping check, so sectional depression gutters
        /// are answered even when they are not mapped links.
        /// </summary>
        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            SWMMResultReader reader = SWMMResultDataConnection.OutputReader(scenarioID);
            if (reader.IsOpen())
            {
                var gutterType = GetGutterType(scenarioID, elementID);
                if (gutterType == GutterLinkGutterType.SectionalDepression)
                    return GetSectionalBoundingValues(elementID, scenarioID, timeStep, fieldTypeName);
                if (SWMMResultDataConnection.IsMappedLink(elementID, scenarioID))
                {
                    var routing = GetRoutingMethodForScenario(scenarioID);
                    // Routing methods other than the three listed fall through to NaN.
                    switch (routing)
                    {
                        case CivilStormDynamicEngine_SwmmRoutingMethodEnum.UniformFlowType:
                        case CivilStormDynamicEngine_SwmmRoutingMethodEnum.KinematicWaveType:
                            return GetUniformValueAtTime(elementID, scenarioID, timeStep, fieldTypeName, reader);
                        case CivilStormDynamicEngine_SwmmRoutingMethodEnum.DynamicWaveType:
                            return GetDynamicValueAtTime(elementID, scenarioID, timeStep, fieldTypeName);
                    }
                }
            }
            return double.NaN;
        }

        /// <summary>
        /// The result is valid only if the section broker has gutter results for this element;
        /// otherwise NaN is returned.
        /// </summary>
        private object GetSectionalBoundingValues(int elementID, int scenarioID, int timeStep, string fieldTypeName)
        {
            var reader = SWMMResultDataConnection.GutterOutputReader(scenarioID);
            var broker = Syrofen.Calculations.StormSewer.Domain.BoundingGutterSectionResultsDataBroker.GetBoundingSpreadDataBroker(reader);
            if (broker.HasValidGutterResults(elementID))
                return broker.GetValue(fieldTypeName, elementID, timeStep);

            return double.NaN;
        }

        /// <summary>
        /// The SW2 reader must be open, even though the start spread is solved from the SWMM
        /// reader's link depth; the stop spread comes from the stop node's catch-basin results.
        /// </summary>
        private double GetDynamicValueAtTime(int elementID, int scenarioID, int timeStep, string fieldTypeName)
        {
            int linkIndex = SWMMResultDataConnection.LinkIndex(elementID, scenarioID);
            SW2ResultReader sw2Reader = SWMMResultDataConnection.SWOutputReader(scenarioID);
            if (sw2Reader.IsOpen())
            {
                switch (fieldTypeName)
                {
                    case "BoundingTopWidthResults_StartTopWidth":
                        // The start spread is solved from the link depth, as in the uniform path.
                        return GetUniformStartSpread(elementID, scenarioID, timeStep, SWMMResultDataConnection.OutputReader(scenarioID));
                    case "BoundingTopWidthResults_StopTopWidth":
                        return GetStopSpread(elementID, scenarioID, timeStep);
                }
            }
            return double.NaN;
        }

        /// <summary>
        /// The active alternative is set before the stop node is read, so the node ID belongs to
        /// the scenario's alternative. This changes state on the shared field and affects its later
        /// reads.
        /// </summary>
        private double GetStopSpread(int elementID, int scenarioID, int timeStep)
        {
            StopNodeField.ActiveAlternativeID = GetTopAltID(scenarioID);
            int stopNode = (int)StopNodeField.GetValue(elementID);
            DomainElementType stopNodeDomainType = (DomainElementType)ResultDataConnection.DomainDataSet.DomainElementTypeID(stopNode);
            // Only catch-basin stop nodes have a spread to report; any other stop node type yields
            // NaN.
            if (stopNodeDomainType == DomainElementType.CatchBasinElementManager)
            {
                return (double)ResultDataConnection.ResultRecordDataBroker("CatchBasinGutterResults").GetValue(stopNode, scenarioID, "CatchBasinGutterResults_Spread", timeStep);
            }
            return double.NaN;
        }

        private double GetUniformValueAtTime(int elementID, int scenarioID, int timeStep, string fieldTypeName, SWMMResultReader reader)
        {
            switch (fieldTypeName)
            {
                case "BoundingTopWidthResults_StartTopWidth":
                    return GetUniformStartSpread(elementID, scenarioID, timeStep, reader);
                case "BoundingTopWidthResults_StopTopWidth":
                    return GetStopSpread(elementID, scenarioID, timeStep);
            }
            return double.NaN;
        }

        /// <summary>
        /// Lazy creation ties the solver to the connection's domain data set at the time of first
        /// use.
        /// </summary>
        private GutterResultSolverFromDepth GutterSolver
        {
            get
            {
                if (_GutterResultSolver == null)
                    _GutterResultSolver = new GutterResultSolverFromDepth(ResultDataConnection.DomainDataSet);
                return _GutterResultSolver;
            }
        }

        /// <summary>
        /// Reads the link depth at the step, widens it to double, and solves the spread from it as
        /// a catch-basin gutter, passing 0 for both trailing arguments.
        /// </summary>
        private double GetUniformStartSpread(int elementID, int scenarioID, int timeStep, SWMMResultReader reader)
        {
            float depth, flow, velocity, pollutants, froude, capacity;
            float[] pollutant;
            int linkIndex = SWMMResultDataConnection.LinkIndex(elementID, scenarioID);
            reader.DynamicResults.LinkResult.GetValues(linkIndex, timeStep, out depth, out flow, out velocity, out pollutants, out froude, out capacity, out pollutant);

            return GutterSolver.SolveForSpread(elementID, DomainElementType.CatchBasinElementManager, scenarioID, (double)depth, 0, 0);
        }

        /// <summary>
        /// The series version checks conditions in the same order as GetValue and returns NaN
        /// series where GetValue returns NaN.
        /// </summary>
        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            SWMMResultReader reader = SWMMResultDataConnection.OutputReader(scenarioID);
            if (reader.IsOpen())
            {
                var gutterType = GetGutterType(scenarioID, elementID);
                if (gutterType == GutterLinkGutterType.SectionalDepression)
                    return GetSectionalValuesOverTime(elementID, scenarioID, fieldTypeName);
                if (SWMMResultDataConnection.IsMappedLink(elementID, scenarioID))
                {
                    var routing = GetRoutingMethodForScenario(scenarioID);
                    switch (routing)
                    {
                        case CivilStormDynamicEngine_SwmmRoutingMethodEnum.UniformFlowType:
                        case CivilStormDynamicEngine_SwmmRoutingMethodEnum.KinematicWaveType:
                            return GetUniformGutterResultOverTime(elementID, scenarioID, fieldTypeName, reader);
                        case CivilStormDynamicEngine_SwmmRoutingMethodEnum.DynamicWaveType:
                            return GetDynamicSpreadsOverTime(elementID, scenarioID, fieldTypeName);
                    }
                }
            }
            return NaNDoubleArray(scenarioID);
        }

        private double[] GetDynamicSpreadsOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            int linkIndex = SWMMResultDataConnection.LinkIndex(elementID, scenarioID);
            SW2ResultReader sw2Reader = SWMMResultDataConnection.SWOutputReader(scenarioID);
            // A closed SW2 reader returns the NaN series before any field dispatch.
            if (!sw2Reader.IsOpen())
                return NaNDoubleArray(scenarioID);
            switch (fieldTypeName)
            {
                case "BoundingTopWidthResults_StartTopWidth":
                    // Like the single-step path, the start series is solved from the link depths.
                    return GetUniformStartSpreadsOverTime(elementID, scenarioID, SWMMResultDataConnection.OutputReader(scenarioID));
                case "BoundingTopWidthResults_StopTopWidth":
                    return GetStopSpreadsOverTime(elementID, scenarioID);
            }

            return NaNDoubleArray(scenarioID);
        }

        /// <summary>
        /// This is the series form of GetStopSpread, with the same alternative setup and
        /// catch-basin check.
        /// </summary>
        private double[] GetStopSpreadsOverTime(int elementID, int scenarioID)
        {
            StopNodeField.ActiveAlternativeID = GetTopAltID(scenarioID);
            int stopNode = (int)StopNodeField.GetValue(elementID);
            DomainElementType stopNodeDomainType = (DomainElementType)ResultDataConnection.DomainDataSet.DomainElementTypeID(stopNode);
            if (stopNodeDomainType == DomainElementType.CatchBasinElementManager)
            {
                return (double[])ResultDataConnection.ResultRecordDataBroker("CatchBasinGutterResults").GetValuesOverTime(stopNode, scenarioID, "CatchBasinGutterResults_Spread");
            }

            return NaNDoubleArray(scenarioID);
        }

        private double[] GetUniformGutterResultOverTime(int elementID, int scenarioID, string fieldTypeName, SWMMResultReader reader)
        {
            switch (fieldTypeName)
            {
                case "BoundingTopWidthResults_StartTopWidth":
                    return GetUniformStartSpreadsOverTime(elementID, scenarioID, reader);
                case "BoundingTopWidthResults_StopTopWidth":
                    return GetStopSpreadsOverTime(elementID, scenarioID);
            }
            return NaNDoubleArray(scenarioID);
        }

        /// <summary>
        /// The whole depth series is converted to double and solved in one call rather than step by
        /// step.
        /// </summary>
        private double[] GetUniformStartSpreadsOverTime(int elementID, int scenarioID, SWMMResultReader reader)
        {
            int linkIndex = SWMMResultDataConnection.LinkIndex(elementID, scenarioID);
            double[] depths = FloatArrayToDoubleArray(reader.DynamicResults.LinkResult.GetDepthOverTime(linkIndex));
            return GutterSolver.SolveForSpreadOverTime(elementID, DomainElementType.CatchBasinElementManager, scenarioID, depths, 0, 0);
        }

        /// <summary>
        /// The NaN-series builder is passed as a callback, so the section broker can return the
        /// scenario's NaN array from its own fallback paths.
        /// </summary>
        private Array GetSectionalValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            var reader = SWMMResultDataConnection.GutterOutputReader(scenarioID);
            var broker = Syrofen.Calculations.StormSewer.Domain.BoundingGutterSectionResultsDataBroker.GetBoundingSpreadDataBroker(reader);
            if (broker.HasValidGutterResults(elementID))
                return broker.GetValuesOverTime(fieldTypeName, elementID, () => NaNDoubleArray(scenarioID));

            return NaNDoubleArray(scenarioID);
        }
    }
}
