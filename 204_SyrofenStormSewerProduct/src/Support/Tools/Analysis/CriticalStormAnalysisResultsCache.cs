/*
 * Holds a set of analysis results grouped by an int key, which the existing property comment
 * describes as the scenario, along with a few lookups that are not grouped that way. The
 * constructor stores each incoming collection by reference, so whoever built a collection and
 * whoever reads the matching property share the same instance. New builds an instance where every
 * collection starts empty, so callers fill it afterwards. The class has no behaviour beyond
 * construction and reading, and it keeps no agreement between its collections, such as every map
 * holding the same set of keys.
 */
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.StormSewerProduct.Support.Tools.Analysis.Wizard;

namespace Syrofen.StormSewerProduct.Support.Tools.Analysis
{
    public class CriticalStormAnalysisResultsCache
    {
        /// <summary>
        /// Parameters are positional and many neighbouring ones share the same type, so reordering
        /// them here or in any call, including the one in New, still compiles but silently moves
        /// data into the wrong property. Keep this list, the assignments below and the argument
        /// list in New aligned one to one.
        /// </summary>
        public CriticalStormAnalysisResultsCache(IDictionary<int, double[]> timeStepsInSeconds,
            IDictionary<int,IHmIDToDoubleDictionary> rendatiaOut,
            IDictionary<int,IHmIDToDoubleDictionary> rimElevation,
            IDictionary<int, IHmIDToDoubleDictionary> freeboardElevation,
            IDictionary<int, IHmIDToObjectDictionary> activeTopology,
            IDictionary<int, IHmIDToDoubleDictionary> overflowVolume,
            IDictionary<int, IHmIDToDoubleDictionary> maxOverflow,
            IDictionary<int, string> scenarioToEventLabel,
            IDictionary<int, string> scenarioToRPDurationProfile,
            IDictionary<int, IHmIDToDoubleDictionary> meanOrMedianRENDATIAMap,
            IDictionary<int, IHmIDToDoubleDictionary> meanRENDATIAMap,
            IDictionary<int, IHmIDToDoubleDictionary> medianRENDATIAMap,
            IDictionary<int, IHmIDToDoubleDictionary> flowOutMap,
            IDictionary<int, GenericPair<ScenarioCreatorElement, IEngineeringReference>> scenarioMap,
            IDictionary<int, IDictionary<int, double[]>> pipeFlow,
            IDictionary<int, IHmIDToDoubleDictionary> maxVelocity,
            IDictionary<int, IHmIDToDoubleDictionary> maxPipeFlow,
            IDictionary<int, IHmIDToDoubleDictionary> fullCapacity,
            IDictionary<int, string> scenarioLabels,
            IDictionary<int, IHmIDToDoubleDictionary> pipeSoffit,
            IDictionary<int, IHmIDToDoubleDictionary> nodePeakIn,
            IDictionary<int, IHmIDToDoubleDictionary> conduitStartInverts,
            IDictionary<int, IHmIDToDoubleDictionary> conduitStopInverts,
            IDictionary<int, IHmIDToDoubleDictionary> nodeGroundElevation,
            IDictionary<int, IHmIDToObjectDictionary> conduitElementType,
            IDictionary<int, IHmIDToDoubleDictionary> conduitRise,
            IDictionary<int, IHmIDToDoubleDictionary> meanOrMedianValueMap,
            IDictionary<int, IHmIDToDoubleDictionary> meanOrMedianFlowMap,
            IDictionary<int, IDictionary<int, double[]>> pipeRENDATIAIn,
            IDictionary<int, IDictionary<int, double[]>> pipeRENDATIAOut,
            IHmIDToObjectDictionary startNodeIDs,
            IHmIDToObjectDictionary stopNodeIDs,
            IDictionary<int,IHmIDToDoubleDictionary> startGroundElevation,
            IDictionary<int,IHmIDToDoubleDictionary> stopGroundElevation,
            IDictionary<int, HmIDCollection> criticalScenarioIDs)
        {
            // Each argument is kept as given, with no copy and no null check. A null argument
            // leaves its property null, and later changes to a passed-in dictionary show through
            // the matching property.
            TimeStepsInSeconds = timeStepsInSeconds;
            RENDATIAOut = rendatiaOut;
            // OriginalRENDATIAOut is the one collection not taken from the caller. Every instance,
            // whichever way it is built, starts it as a new empty Dictionary.
            OriginalRENDATIAOut = new Dictionary<int, IHmIDToDoubleDictionary>();
            RimElevation = rimElevation;
            // The freeboardElevation argument is exposed under the name RequiredFreeboard.
            RequiredFreeboard = freeboardElevation;
            ActiveTopology = activeTopology;
            OverflowVolume = overflowVolume;
            MaxOverflow = maxOverflow;
            ScenarioToEventLabel = scenarioToEventLabel;
            ScenarioToRPDurationProfile = scenarioToRPDurationProfile;
            MeanOrMedianRENDATIAMap = meanOrMedianRENDATIAMap;
            MeanRENDATIAMap = meanRENDATIAMap;
            MedianRENDATIAMap = medianRENDATIAMap;
            FlowOutMap = flowOutMap;
            ScenarioMap = scenarioMap;
            PipeFlow = pipeFlow;
            MaxVelocity = maxVelocity;
            MaxPipeFlow = maxPipeFlow;
            FullCapacity = fullCapacity;
            ScenarioLabels = scenarioLabels;
            PipeSoffit = pipeSoffit;
            NodePeakIn = nodePeakIn;
            ConduitStartInverts = conduitStartInverts;
            ConduitStopInverts = conduitStopInverts;
            NodeGroundElevation = nodeGroundElevation;
            ConduitElementType = conduitElementType;
            ConduitRise = conduitRise;
            MeanOrMedianValueMap = meanOrMedianValueMap;
            MeanOrMedianFlowMap = meanOrMedianFlowMap;
            PipeRENDATIAIn = pipeRENDATIAIn;
            PipeRENDATIAOut = pipeRENDATIAOut;
            StartNodeIDs = startNodeIDs;
            StopNodeIDs = stopNodeIDs;
            StartGroundElevation = startGroundElevation;
            StopGroundElevation = stopGroundElevation;
            CriticalScenarioIDs = criticalScenarioIDs;
        }

        /// <summary>
        /// Returns a cache whose collections are all fresh and empty, one per parameter in the same
        /// order as the constructor, with the two node-ID lookups built as HmIDToObjectHashtable
        /// instances. Because the properties are get-only and cannot be replaced, the cache is
        /// populated by adding entries to these collections.
        /// </summary>
        public static CriticalStormAnalysisResultsCache New()
        {
            return new CriticalStormAnalysisResultsCache(
                new Dictionary<int, double[]>(),
                new Dictionary<int, IHmIDToDoubleDictionary>(),
                new Dictionary<int, IHmIDToDoubleDictionary>(),
                new Dictionary<int, IHmIDToDoubleDictionary>(),
                new Dictionary<int, IHmIDToObjectDictionary>(),
                new Dictionary<int, IHmIDToDoubleDictionary>(),
                new Dictionary<int, IHmIDToDoubleDictionary>(),
                new Dictionary<int, string>(),
                new Dictionary<int, string>(),
                new Dictionary<int, IHmIDToDoubleDictionary>(),
                new Dictionary<int, IHmIDToDoubleDictionary>(),
                new Dictionary<int, IHmIDToDoubleDictionary>(),
                new Dictionary<int, IHmIDToDoubleDictionary>(),
                new Dictionary<int, GenericPair<ScenarioCreatorElement, IEngineeringReference>>(),
                new Dictionary<int, IDictionary<int, double[]>>(),
                new Dictionary<int, IHmIDToDoubleDictionary>(),
                new Dictionary<int, IHmIDToDoubleDictionary>(),
                new Dictionary<int, IHmIDToDoubleDictionary>(),
                new Dictionary<int, string>(),
                new Dictionary<int, IHmIDToDoubleDictionary>(),
                new Dictionary<int, IHmIDToDoubleDictionary>(),
                new Dictionary<int, IHmIDToDoubleDictionary>(),
                new Dictionary<int, IHmIDToDoubleDictionary>(),
                new Dictionary<int, IHmIDToDoubleDictionary>(),
                new Dictionary<int, IHmIDToObjectDictionary>(),
                new Dictionary<int, IHmIDToDoubleDictionary>(),
                new Dictionary<int, IHmIDToDoubleDictionary>(),
                new Dictionary<int, IHmIDToDoubleDictionary>(),
                new Dictionary<int, IDictionary<int, double[]>>(),
                new Dictionary<int, IDictionary<int, double[]>>(),
                new HmIDToObjectHashtable(),
                new HmIDToObjectHashtable(),
                new Dictionary<int, IHmIDToDoubleDictionary>(),
                new Dictionary<int, IHmIDToDoubleDictionary>(),
                new Dictionary<int, HmIDCollection>()
                );
        }
        /// <summary>
        /// Per-scenario array of time steps. The series in PipeFlow, PipeRENDATIAIn and PipeRENDATIAOut are
        /// double arrays keyed by scenario and then by an int ID, and are presumably read against
        /// these time steps.
        /// </summary>
        public IDictionary<int, double[]> TimeStepsInSeconds { get; }
        /// <summary>
        /// Like most properties here, a map from the int key to a per-HmID value dictionary. Only
        /// the outer reference is read-only; both the outer map and its inner dictionaries remain
        /// writable.
        /// </summary>
        public IDictionary<int, IHmIDToDoubleDictionary> RENDATIAOut { get; }
        /// <summary>
        /// Starts empty regardless of constructor input. It has the same shape as RENDATIAOut, and
        /// nothing in this class copies values between the two.
        /// </summary>
        public IDictionary<int, IHmIDToDoubleDictionary> OriginalRENDATIAOut { get; }
        public IDictionary<int, IHmIDToDoubleDictionary> RimElevation { get; }
        public IDictionary<int, IHmIDToDoubleDictionary> RequiredFreeboard { get; }
        public IDictionary<int, IHmIDToObjectDictionary> ActiveTopology { get; }
        public IDictionary<int, IHmIDToDoubleDictionary> OverflowVolume { get; }
        public IDictionary<int, IHmIDToDoubleDictionary> MaxOverflow { get; }
        public IDictionary<int, string> ScenarioToEventLabel { get; }
        public IDictionary<int, string> ScenarioToRPDurationProfile { get; }
        public IDictionary<int, IHmIDToDoubleDictionary> MeanOrMedianRENDATIAMap { get; }
        public IDictionary<int, IHmIDToDoubleDictionary> MeanRENDATIAMap { get; }
        public IDictionary<int, IHmIDToDoubleDictionary> MedianRENDATIAMap { get; }
        public IDictionary<int, IHmIDToDoubleDictionary> FlowOutMap { get; }
        /// <summary>
        /// Pairs each key with a ScenarioCreatorElement and an IEngineeringReference, stored
        /// exactly as supplied.
        /// </summary>
        public IDictionary<int, GenericPair<ScenarioCreatorElement, IEngineeringReference>> ScenarioMap { get; }
        public IDictionary<int, string> ScenarioLabels { get; }
        /// <summary>
        /// Its outer keys are not required to match those of TimeStepsInSeconds, and nothing here
        /// checks that its array lengths line up with the time-step arrays.
        /// </summary>
        public IDictionary<int, IDictionary<int, double[]>> PipeFlow { get; }
        public IDictionary<int, IHmIDToDoubleDictionary> MaxVelocity { get; }
        public IDictionary<int, IHmIDToDoubleDictionary> MaxPipeFlow { get; }
        public IDictionary<int, IHmIDToDoubleDictionary> FullCapacity { get; }
        public IDictionary<int, IHmIDToDoubleDictionary> PipeSoffit { get; }
        public IDictionary<int, IHmIDToDoubleDictionary> NodePeakIn { get; }
        public IDictionary<int, IHmIDToDoubleDictionary> ConduitStartInverts { get; }
        public IDictionary<int, IHmIDToDoubleDictionary> ConduitStopInverts { get; }
        public IDictionary<int, IHmIDToDoubleDictionary> NodeGroundElevation { get; }
        public IDictionary<int, IHmIDToObjectDictionary> ConduitElementType { get; }
        public IDictionary<int, IHmIDToDoubleDictionary> ConduitRise { get; }
        public IDictionary<int, IHmIDToDoubleDictionary> MeanOrMedianValueMap { get; }
        public IDictionary<int, IHmIDToDoubleDictionary> MeanOrMedianFlowMap { get; }
        public IDictionary<int, IDictionary<int, double[]>> PipeRENDATIAIn { get; }
        public IDictionary<int, IDictionary<int, double[]>> PipeRENDATIAOut { get; }
        /// <summary>
        /// Unlike the surrounding properties, StartNodeIDs and StopNodeIDs are single
        /// HmID-to-object lookups with no outer int key, so one table serves every key of the other
        /// maps.
        /// </summary>
        public IHmIDToObjectDictionary StartNodeIDs { get; }
        public IHmIDToObjectDictionary StopNodeIDs { get; }
        /// <summary>
        /// StartGroundElevation and StopGroundElevation are keyed per int like the other maps,
        /// while the start and stop node lookups above them are not.
        /// </summary>
        public IDictionary<int, IHmIDToDoubleDictionary> StartGroundElevation { get; }
        public IDictionary<int, IHmIDToDoubleDictionary> StopGroundElevation { get; }
        /// <summary>
        /// Maps each int key to an HmIDCollection. An empty collection and a missing key are
        /// different states, and this class does not turn one into the other.
        /// </summary>
        public IDictionary<int, HmIDCollection> CriticalScenarioIDs { get; }
    }
}
