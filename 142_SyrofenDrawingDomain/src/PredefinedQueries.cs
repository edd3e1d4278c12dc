/*
 * Answers drawing queries by turning a query type into a set of element IDs for a project. The
 * first ExecuteQuery overload fills in the project's active scenario and forwards to the virtual
 * overload. That overload switches on the query type and calls a matching worker, passing only the
 * inputs that worker takes: parameters, scenario id, message handler or a fixed flag. An unknown
 * type yields null plus a localized message. The GIS ID helper walks each element manager and
 * filters on a per-element count field, and the node-options query uses one boolean parameter to
 * decide whether tap nodes are included.
 */
namespace Syrofen.Drawing.Domain
{
    using Syrofen.Domain;
    using Syrofen.Domain.ModelingObjects;
    using Syrofen.Framework.Application;
    using Syrofen.Framework.Support;
    using Syrofen.Mapping;
    using Syrofen.Mapping.Support;
    using Syrofen.Support.Support;
    using Syrofen.Support.User;
    using System;

    public partial class PredefinedQueries : IPredefinedQueries
    {
        private const double CONSTRAINT_TOLERANCE = 1E-12;

        public PredefinedQueries()
        {
        }

        /// <summary>
        /// Reads the active scenario id from project.ScenarioManager, so project must not be null.
        /// Among the shown cases, only the controlled pump, valve, pipe and element queries use
        /// that id.
        /// </summary>
        public HmIDCollection ExecuteQuery(DrawingQueryType queryType, IDomainProject project, IQueryParameter[] queryParameters, IMessageHandler messageHandler, IProgressIndicator progressIndicator, out string errorMessage)
        {
            return this.ExecuteQuery(queryType, project, project.ScenarioManager.ActiveScenarioID, queryParameters, messageHandler, progressIndicator, out errorMessage);
        }

        /// <summary>
        /// errorMessage is set to an empty string before dispatch, so cases whose worker has no out
        /// parameter (flooded nodes, capacity and constraint checks, inflow counts and others)
        /// return with it still empty. Every out-taking worker reassigns it. A null return with a
        /// message means the type matched no case, so callers must check the result for null before
        /// use.
        /// </summary>
        public virtual HmIDCollection ExecuteQuery(DrawingQueryType queryType, IDomainProject project, int scenarioId, IQueryParameter[] queryParameters, IMessageHandler messageHandler, IProgressIndicator progressIndicator, out string errorMessage)
        {
            errorMessage = string.Empty;
            switch (queryType)
            {
                // Plain and _Melrevik variants call the same worker but pass their own query type,
                // so that one worker receives which variant was requested.
                case DrawingQueryType.FindConnected:
                    return this.FindConnectedIds(DrawingQueryType.FindConnected, project, queryParameters, out errorMessage);

                case DrawingQueryType.FindConnected_Melrevik:
                    return this.FindConnectedIds(DrawingQueryType.FindConnected_Melrevik, project, queryParameters, out errorMessage);

                // Three disconnected variants share one worker; each hands over its own enum value
                // rather than a common one.
                case DrawingQueryType.FindDisconnected:
                    return this.FindDisconnectedIds(DrawingQueryType.FindDisconnected, project, queryParameters, out errorMessage);

                case DrawingQueryType.FindDisconnected_Melrevik:
                    return this.FindDisconnectedIds(DrawingQueryType.FindDisconnected_Melrevik, project, queryParameters, out errorMessage);

                case DrawingQueryType.FindDisconnected_Zendadex:
                    return this.FindDisconnectedIds(DrawingQueryType.FindDisconnected_Zendadex, project, queryParameters, out errorMessage);

                // Both shortest-path variants pass false as the boolean argument. The _Zendadex
                // variant further down uses a different method, FindShortestPath, again with
                // false.
                case DrawingQueryType.FindShortestPath:
                    return this.FindShortestPathIds(DrawingQueryType.FindShortestPath, project, queryParameters, false, out errorMessage);

                case DrawingQueryType.FindShortestPath_Melrevik:
                    return this.FindShortestPathIds(DrawingQueryType.FindShortestPath_Melrevik, project, queryParameters, false, out errorMessage);

                case DrawingQueryType.FindTraceUpstream:
                    return this.FindTraceUpstreamIds(DrawingQueryType.FindTraceUpstream, project, queryParameters, out errorMessage);

                case DrawingQueryType.TraceUpstream_Melrevik:
                    return this.FindTraceUpstreamIds(DrawingQueryType.TraceUpstream_Melrevik, project, queryParameters, out errorMessage);

                case DrawingQueryType.FindTraceDownstream:
                    return this.FindTraceDownstreamIds(DrawingQueryType.FindTraceDownstream, project, queryParameters, out errorMessage);

                case DrawingQueryType.TraceDownstream_Melrevik:
                    return this.FindTraceDownstreamIds(DrawingQueryType.TraceDownstream_Melrevik, project, queryParameters, out errorMessage);

                // Isolation needs the query parameters for its input, while the orphaned-valve
                // query below is the only shown case that receives the message handler.
                case DrawingQueryType.Isolate:
                    return this.FindIsolateIds(project, queryParameters, out errorMessage);

                case DrawingQueryType.OrphanedIsoValves:
                    return this.GetOrphanedIsoValves(project, messageHandler, out errorMessage);

                // These four controlled-element queries are the only shown cases that take the
                // scenario id, so results can differ between scenarios.
                case DrawingQueryType.ControlledElements:
                    return this.GetControlledElements(project, scenarioId, out errorMessage);

                case DrawingQueryType.ControlledPumps:
                    return this.GetControlledPumps(project, scenarioId, out errorMessage);

                case DrawingQueryType.ControlledValves:
                    return this.GetControlledValves(project, scenarioId, out errorMessage);

                case DrawingQueryType.ControlledPipes:
                    return this.GetControlledPipes(project, scenarioId, out errorMessage);

                case DrawingQueryType.ControllingElements:
                    return this.GetControllingElements(project, out errorMessage);

                case DrawingQueryType.FireFlowNodes:
                    return this.GetFireFlowNodes(project, out errorMessage);

                case DrawingQueryType.ConstituentSourceNodes:
                    return this.GetConstituentSourceNodes(project, out errorMessage);

                // All five pipe-hyperlink types fall through to one worker, and the original
                // queryType is forwarded so it can still tell them apart; the node-hyperlink group
                // below follows the same pattern.
                case DrawingQueryType.PipesWithHyperlinks:
                case DrawingQueryType.PipesWithHyperlinks_Melrevik:
                case DrawingQueryType.PipesWithHyperlinks_CSD:
                case DrawingQueryType.PipesWithHyperlinks_SWRG:
                case DrawingQueryType.PipesWithHyperlinks_Zendadex:
                    return this.GetPipesWithHyperlinks(queryType, project, out errorMessage);

                case DrawingQueryType.NodesWithHyperlinks:
                case DrawingQueryType.NodesWithHyperlinks_Melrevik:
                case DrawingQueryType.NodesWithHyperlinks_CSD:
                case DrawingQueryType.NodesWithHyperlinks_SWRG:
                case DrawingQueryType.NodesWithHyperlinks_Zendadex:
                    return this.GetNodesWithHyperlinks(queryType, project, out errorMessage);

                case DrawingQueryType.LinksWithHyperlinksEx:
                    return this.GetLinksWithHyperlinksEx(project, out errorMessage);

                case DrawingQueryType.NodesWithHyperlinksEx:
                    return this.GetNodesWithHyperlinksEx(project, out errorMessage);

                case DrawingQueryType.PolygonsWithHyperlinksEx:
                    return this.GetPolygonsWithHyperlinksEx(project, out errorMessage);

                case DrawingQueryType.ElementsWithHyperlinksEx:
                    return this.GetElementsWithHyperlinksEx(project, out errorMessage);

                case DrawingQueryType.FailedFireFlowConstraints:
                    return this.GetFailedFireFlowConstraints(project, out errorMessage);

                case DrawingQueryType.AllInactiveElements:
                    return this.FindAllInactiveElements(project, out errorMessage);

                case DrawingQueryType.NonZeroInitialConstituentConcentration:
                    return this.GetNonZeroInitialConstituentConcentrationElements(project, out errorMessage);

                case DrawingQueryType.ElementsWithDuplicateLabels:
                    return this.FindElementsWithDuplicateLabels(project, queryParameters, out errorMessage);

                case DrawingQueryType.ElementsWithGisIDs:
                    return this.FindAllElementsWithGisIDs(project, out errorMessage);

                case DrawingQueryType.ElementsWithNoGisIDs:
                    return this.FindAllElementsWithNoGisIDs(project, out errorMessage);

                case DrawingQueryType.OvertoppingChannels:
                    return this.GetOvertoppingChannels(project, out errorMessage);

                // The surcharged-pipe pair shares one worker and differs only by the flag: false
                // for SurchargedPipes, true for SurchargedPipesEver. The design and full capacity
                // pairs below use the same false/true split for their Ever variants.
                case DrawingQueryType.SurchargedPipes:
                    return this.GetSurchargedPipes(project, false, out errorMessage);

                case DrawingQueryType.SurchargedPipesEver:
                    return this.GetSurchargedPipes(project, true, out errorMessage);

                // From here through the constraint checks the workers take no out parameter, so
                // errorMessage stays the empty string assigned at entry even if they find nothing.
                case DrawingQueryType.FloodedNodes:
                    return this.FindFloodedNodes(project);

                case DrawingQueryType.ExceedsDesignCapacity:
                    return this.FindConduitsThatExceedDesignCapacity(project, false);

                case DrawingQueryType.ExceedsDesignCapacityEver:
                    return this.FindConduitsThatExceedDesignCapacity(project, true);

                case DrawingQueryType.ExceedsFullCapacity:
                    return this.FindConduitsThatExceedFullCapacity(project, false);

                case DrawingQueryType.ExceedsFullCapacityEver:
                    return this.FindConduitsThatExceedFullCapacity(project, true);

                case DrawingQueryType.InletsWithBypassedFlow:
                    return this.FindInletsWithBypassedFlow(project);

                case DrawingQueryType.FailsCoverConstraints:
                    return this.FindFailsCoverConstraints(project);

                case DrawingQueryType.FailsSlopeConstraints:
                    return this.FindFailsSlopeConstraints(project);

                case DrawingQueryType.FailsVelocityConstraints:
                    return this.FindFailsVelocityConstraints(project);

                case DrawingQueryType.FailsInletConstraints:
                    return this.FindFailsInletConstraints(project);

                case DrawingQueryType.IsolatedNetworkElements:
                    return this.FindInitiallyIsolatedNetworkElements(project, out errorMessage);

                case DrawingQueryType.IsolatedGravityElements:
                    return this.FindIsolatedGravityElements(project, out errorMessage);

                case DrawingQueryType.PressureElementsWithoutGravityReceivingNodes:
                    return this.FindPressureElementsWithoutGravityReceivingNodes(project, out errorMessage);

                case DrawingQueryType.LoopsInNetwork:
                    return this.FindLoopsInNetwork(project, out errorMessage);

                case DrawingQueryType.ConnectedNetworkWithoutOutfall:
                    return this.FindConnectedNetworkWithoutOutfall(project, out errorMessage);

                // Each pair of trace types maps to one worker, so the WithoutResults variants get
                // exactly the same call and inputs as the plain trace.
                case DrawingQueryType.TraceUpstream:
                case DrawingQueryType.TraceUpstreamIdsWithoutResults:
                    return this.FindTraceUpstream(project, queryParameters, out errorMessage);

                case DrawingQueryType.TraceDownstream:
                case DrawingQueryType.TraceDownstreamIdsWithoutResults:
                    return this.FindTraceDownstream(project, queryParameters, out errorMessage);

                case DrawingQueryType.ConnectedElementsInSubnetwork:
                    return this.FindConnectedElementsInSubnetwork(project, queryParameters, out errorMessage);

                case DrawingQueryType.GravitySubnetworkWithMoreThanOneOutfallOrWetWell:
                    return this.FindGravitySubnetworkWithMoreThanOneOutfallOrWetWell(project, out errorMessage);

                // This shortest-path variant calls FindShortestPath, not FindShortestPathIds as
                // the other two do, and it does not forward the query type.
                case DrawingQueryType.FindShortestPath_Zendadex:
                    return this.FindShortestPath(project, queryParameters, false, out errorMessage);

                case DrawingQueryType.AllNodes_Zendadex:
                    return this.GetAllNodes_Zendadex(project);

                case DrawingQueryType.AllPressureNodes_Zendadex:
                    return this.GetAllPressureNodes_Zendadex(project);

                // Returns null, not an empty collection, when the single boolean parameter is
                // missing or unset; see GetAllNodesOptions.
                case DrawingQueryType.AllNodesOption:
                    return this.GetAllNodesOptions(project, queryParameters, out errorMessage);

                case DrawingQueryType.InflowListCount:
                    return this.GetAllNodesWithInflow(project);

                case DrawingQueryType.SanitaryLoadsCount:
                    return this.GetAllNodesWithSanitaryLoads(project);

                case DrawingQueryType.VirtualFlowDepth:
                    return this.GetVirtualFlowDepthPipes(project, out errorMessage);

                case DrawingQueryType.NodesWithInflow:
                    return this.GetNodesWithInflow(project, out errorMessage);

                // The five head-loss queries differ only in the integer value they match on the
                // HeadlossMethod field in the Headloss group. All five pass the same element-type
                // array {1, 2, 15}, so a change to that array should be made in every case.
                case DrawingQueryType.GetDarcyWeisbachPipes:
                    return this.GetElementIdsFromSimpleQuery(project, "HeadlossMethod", "Headloss", 0, new int[] { 1, 2, 15 }, out errorMessage);

                case DrawingQueryType.GetHazenWilliamsPipes:
                    return this.GetElementIdsFromSimpleQuery(project, "HeadlossMethod", "Headloss", 1, new int[] { 1, 2, 15 }, out errorMessage);

                case DrawingQueryType.GetMannings:
                    return this.GetElementIdsFromSimpleQuery(project, "HeadlossMethod", "Headloss", 2, new int[] { 1, 2, 15 }, out errorMessage);

                case DrawingQueryType.GetModifiedColebrookWhitePipes:
                    return this.GetElementIdsFromSimpleQuery(project, "HeadlossMethod", "Headloss", 3, new int[] { 1, 2, 15 }, out errorMessage);

                case DrawingQueryType.GetModifiedHazenWilliamsPipes:
                    return this.GetElementIdsFromSimpleQuery(project, "HeadlossMethod", "Headloss", 7, new int[] { 1, 2, 15 }, out errorMessage);

                // The three infiltration queries match different values of InfiltrationMethod in
                // the InfiltrationAndInflow group and share the element-type array {3, 7}.
                case DrawingQueryType.GetScsInfiltrationCatchments:
                    return this.GetElementIdsFromSimpleQuery(project, "InfiltrationMethod", "InfiltrationAndInflow", 1, new int[] { 3, 7 }, out errorMessage);

                case DrawingQueryType.GetScsUHInfiltrationCatchments:
                    return this.GetElementIdsFromSimpleQuery(project, "InfiltrationMethod", "InfiltrationAndInflow", 2, new int[] { 3, 7 }, out errorMessage);

                case DrawingQueryType.GetGreenAmptInfiltrationCatchments:
                    return this.GetElementIdsFromSimpleQuery(project, "InfiltrationMethod", "InfiltrationAndInflow", 3, new int[] { 3, 7 }, out errorMessage);

                // Each Tc case passes a literal code, and the codes do not follow case order: for
                // example Yen passes 3 and UserDefinedTc passes 6. Each literal must therefore
                // stay paired with its own case when cases are added or moved.
                case DrawingQueryType.TcMethodType_ScsLag:
                    return this.GetCatchmentsWithTcMethodInCollection(project, 0, out errorMessage);

                case DrawingQueryType.GetManningsEquationTcType:
                    return this.GetCatchmentsWithTcMethodInCollection(project, 1, out errorMessage);

                case DrawingQueryType.GetNrcsEquationsTcType:
                    return this.GetCatchmentsWithTcMethodInCollection(project, 2, out errorMessage);

                case DrawingQueryType.GetSaintVenantTcType:
                    return this.GetCatchmentsWithTcMethodInCollection(project, 4, out errorMessage);

                case DrawingQueryType.GetBransbyWilliamsEquationTcType:
                    return this.GetCatchmentsWithTcMethodInCollection(project, 5, out errorMessage);

                case DrawingQueryType.GetIowaStormDrainEquationTcType:
                    return this.GetCatchmentsWithTcMethodInCollection(project, 7, out errorMessage);

                case DrawingQueryType.TcMethodType_KerbyHathaway:
                    return this.GetCatchmentsWithTcMethodInCollection(project, 8, out errorMessage);

                case DrawingQueryType.TcMethodType_KirpichTN:
                    return this.GetCatchmentsWithTcMethodInCollection(project, 9, out errorMessage);

                case DrawingQueryType.GetTemplesEquationTcType:
                    return this.GetCatchmentsWithTcMethodInCollection(project, 10, out errorMessage);

                case DrawingQueryType.GetUsbrEquationTcType:
                    return this.GetCatchmentsWithTcMethodInCollection(project, 11, out errorMessage);

                case DrawingQueryType.GetWilliamsEquationTcType:
                    return this.GetCatchmentsWithTcMethodInCollection(project, 12, out errorMessage);

                case DrawingQueryType.GetYenEquationTcType:
                    return this.GetCatchmentsWithTcMethodInCollection(project, 3, out errorMessage);

                case DrawingQueryType.TcMethodType_UserDefinedTc:
                    return this.GetCatchmentsWithTcMethodInCollection(project, 6, out errorMessage);

                case DrawingQueryType.PondOutletsWithoutControlStructure:
                    return this.GetPondOutletsWithoutControlStructure(project, out errorMessage);

                case DrawingQueryType.CatchmentsWithNoOutflowNode:
                    return this.GetCatchmentsWithoutOutflowNode(project, out errorMessage);

                case DrawingQueryType.PondEntrancesWithoutUpstreamPond:
                    return this.GetPondOutletEntrancesWithoutUpstreamPond(project, out errorMessage);

                case DrawingQueryType.PondPackElementsWithInitialConditions:
                    return this.GetPondPackElementsWithInitialConditions(project, out errorMessage);

                // The paired queries below share one worker and differ by a trailing flag that
                // comes after the out parameter. ReceedingFlow, PondsCurrentlyFilling and
                // JunctionsBeforePeak pass true, while RisingFlow, PondsCurrentlyEmptying and
                // JunctionsAfterPeak pass false.
                case DrawingQueryType.WatershedsWithReceedingFlow:
                    return this.GetWatershedsWithReceedingFlow(project, out errorMessage, true);

                case DrawingQueryType.WatershedsWithRisingFlow:
                    return this.GetWatershedsWithReceedingFlow(project, out errorMessage, false);

                case DrawingQueryType.PondsCurrentlyFilling:
                    return this.GetPondsCurrentlyFilling(project, out errorMessage, true);

                case DrawingQueryType.PondsCurrentlyEmptying:
                    return this.GetPondsCurrentlyFilling(project, out errorMessage, false);

                case DrawingQueryType.JunctionsBeforePeak:
                    return this.GetJunctionsAfterPeak(project, out errorMessage, true);

                case DrawingQueryType.JunctionsAfterPeak:
                    return this.GetJunctionsAfterPeak(project, out errorMessage, false);

                case DrawingQueryType.TimeSeriesDataElements:
                    return this.GetElementsWithTimeSeriesData(project, out errorMessage);

                // Regulating valves use their own worker, while tank, reservoir and generic
                // element-type paths share FindPathToNearestElementType and pass their query type
                // to select the target.
                case DrawingQueryType.PathToNearestRegulatingValve:
                    return this.FindPathToNearestRegulatingValveType(project, queryParameters, out errorMessage);

                case DrawingQueryType.FindPathToNearestTank:
                    return this.FindPathToNearestElementType(project, queryParameters, DrawingQueryType.FindPathToNearestTank, out errorMessage);

                case DrawingQueryType.FindPathToNearestReservoir:
                    return this.FindPathToNearestElementType(project, queryParameters, DrawingQueryType.FindPathToNearestReservoir, out errorMessage);

                case DrawingQueryType.PathToNearestElementOfType:
                    return this.FindPathToNearestElementType(project, queryParameters, DrawingQueryType.PathToNearestElementOfType, out errorMessage);

                // Unlike the other cases, this one passes project.DomainDataSet instead of the
                // project and takes no out parameter, so errorMessage remains empty.
                case DrawingQueryType.SelfCleansingPipes:
                    return this.FindSelfCleansingPipes(project.DomainDataSet, queryParameters);

                case DrawingQueryType.CustomersWithoutAssociation:
                    return this.FindAllCustomersWithoutAssociation(project, out errorMessage);

                case DrawingQueryType.FindCustomersAssociatedWithInactiveElements:
                    return this.FindCustomersAssociatedWithInactiveElements(project, out errorMessage);

                case DrawingQueryType.ScadaElementsWithoutTarget:
                    return this.FindAllScadaElementsWithoutTarget(project, out errorMessage);

                case DrawingQueryType.IsolatePipeBreak:
                    return this.FindIsolatedPipe(project, queryParameters, out errorMessage);
            }
            // Reached only when no case returned, so the localized text marks an unsupported query
            // type and null is the signal to callers.
            errorMessage = TextManager.Current["unknownDrawingQueryType"];
            return null;
        }

        /// <summary>
        /// Keeps elements whose GIS ID count is greater than zero, meaning at least one GIS ID is
        /// attached.
        /// </summary>
        public HmIDCollection FindAllElementsWithGisIDs(IDomainProject project, out string errorMessage)
        {
            return this.SelectElementsWithGisIDCountMatching(project, ComparisonOperator.GreaterThan, out errorMessage);
        }

        /// <summary>
        /// Keeps elements whose GIS ID count equals zero; together with the method above, each
        /// counted element falls into exactly one of the two results.
        /// </summary>
        public HmIDCollection FindAllElementsWithNoGisIDs(IDomainProject project, out string errorMessage)
        {
            return this.SelectElementsWithGisIDCountMatching(project, ComparisonOperator.EqualTo, out errorMessage);
        }

        /// <summary>
        /// Delegates to the customer support library using the project's domain data set. No error
        /// text is produced here, so errorMessage is always empty.
        /// </summary>
        public HmIDCollection FindAllCustomersWithoutAssociation(IDomainProject project, out string errorMessage)
        {
            errorMessage = string.Empty;
            return CustomerSupportLibrary.GetCustomersWithoutAssociation(project.DomainDataSet);
        }


        /// <summary>
        /// Delegates to the SCADA support library the same way, again leaving errorMessage empty.
        /// </summary>
        public HmIDCollection FindAllScadaElementsWithoutTarget(IDomainProject project, out string errorMessage)
        {
            errorMessage = string.Empty;
            return ScadaElementSupportLibrary.GetScadaElementsWithoutTarget(project.DomainDataSet);
        }

        /// <summary>
        /// Builds one result by running, for each element type in the data set, a filtered ID
        /// selection on that type's manager. Each filter compares the manager's
        /// HMIModelingElementGISIDsCount field with 0 using the given operator. A failure stops the
        /// walk, but the IDs collected up to that point are still returned, with the exception text
        /// in errorMessage.
        /// </summary>
        private HmIDCollection SelectElementsWithGisIDCountMatching(IDomainProject project, ComparisonOperator comparisonOperator, out string errorMessage)
        {
            errorMessage = string.Empty;
            DomainElementTypeCollection.IDomainElementTypeCollectionEnumerator enumerator = project.DomainDataSet.DomainDataSetType().DomainElementTypes(false).GetEnumerator();
            HmIDCollection elementIDs = new HmIDCollection();
            // Holds the selection from the latest manager so it can be disposed before the next
            // selection replaces it, and once more in the finally block.
            IHmIDDelayedCollection onlyID = null;
            // One filter collection is reused for every manager; it is cleared before each use.
            Syrofen.Support.Support.FilterContextCollection filterContextCollection = new Syrofen.Support.Support.FilterContextCollection();
            try
            {
                while (enumerator.MoveNext())
                {
                    int id = enumerator.Current.Id;
                    // Element type id 70 is skipped and never queried.
                    if (id == 70) {
                        continue;
                    }
                    IDomainElementManager domainElementManager = project.DomainDataSet.DomainElementManager(id);
                    // Managers with no elements are skipped, so no field lookup or selection runs
                    // for them.
                    if (domainElementManager.Count == 0) {
                        continue;
                    }

                    // Clearing first matters: each manager supplies its own field object, and a
                    // leftover condition from the previous type would be combined with the new
                    // one.
                    filterContextCollection.Clear();
                    IField field = domainElementManager.ModelingElementField("HMIModelingElementGISIDsCount");
                    // With GreaterThan an element holding 2 GIS IDs passes (2 > 0); with EqualTo
                    // only elements holding 0 pass.
                    filterContextCollection.Add(field, comparisonOperator, 0);

                    // Disposes the previous manager's selection before it is overwritten, so at
                    // most one selection is held open at a time.
                    if (onlyID != null) {
                        onlyID.Dispose();
                    }

                    onlyID = domainElementManager.SelectElementIDs(new SortContextCollection(), filterContextCollection);
                // A null selection adds nothing, and the loop moves on to the next element type.
                if (onlyID == null) {
                    continue;
                }
                // The cast assumes the delayed collection returned by SelectElementIDs is an
                // HmIDCollection; the IDs are added to elementIDs before this selection is
                // disposed on the next pass or in finally.
                elementIDs.AddRange((HmIDCollection)onlyID);
                }
            }
            catch (Exception exception)
            {
                // The exception is turned into errorMessage rather than rethrown, so callers get a
                // partial result and must read the message to tell success from failure.
                errorMessage = exception.Message;
            }
            finally
            {
                // Disposes the last selection, including when the loop ended early because of an
                // exception.
                if (onlyID != null)
                {
                    onlyID.Dispose();
                }
            }
            return elementIDs;
        }

        /// <summary>
        /// Expects exactly one query parameter holding a boolean. It returns null when the array is
        /// null, has a length other than one, or the value is DBNull or null. Here errorMessage is
        /// null rather than empty in every path.
        /// </summary>
        public HmIDCollection GetAllNodesOptions(IDomainProject project, IQueryParameter[] queryParameters, out string errorMessage)
        {
            errorMessage = null;
            if (queryParameters == null || queryParameters.Length != 1)
            {
                return null;
            }
            bool defaultValue = (bool)queryParameters[0].DefaultValue;
            if (queryParameters[0].Value == DBNull.Value)
            {
                return null;
            }
            if (queryParameters[0].Value == null)
            {
                return null;
            }
            // The value is cast directly, so a non-boolean value throws an InvalidCastException
            // instead of returning null.
            defaultValue = (bool)queryParameters[0].Value;
            HmIDCollection hmIDCollection = new HmIDCollection();
            // IDs from the base node and directed node managers are always included; the tap node
            // manager is fetched every time but its IDs are added only when the flag is set.
            IDomainElementManager firstManager = project.DomainDataSet.DomainElementManager((int)DomainElementType.BaseNodeElementManager);
            IDomainElementManager domainElementManager = project.DomainDataSet.DomainElementManager((int)DomainElementType.BaseDirectedNodeElementManager);
            IDomainElementManager optionalManager = project.DomainDataSet.DomainElementManager((int)DomainElementType.TapNodeElementManager);
            hmIDCollection.AddRange(firstManager.ElementIDs());
            hmIDCollection.AddRange(domainElementManager.ElementIDs());
            // Example: a parameter value of true returns the IDs from all three managers, while
            // false returns only base and directed node IDs.
            if (defaultValue)
            {
                 hmIDCollection.AddRange(optionalManager.ElementIDs());
            }
            return hmIDCollection;
        }
    }
}
