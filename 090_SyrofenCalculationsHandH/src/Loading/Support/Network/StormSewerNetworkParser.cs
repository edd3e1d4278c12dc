/*
 * Adapts the base network parser to storm-sewer models. It adds catchment and LID validation,
 * builds add-link headers that join LIDs to the nodes they drain to, and narrows which catchments
 * and rainfall notices reach the engine. The constructor stores a data-loader cache, which later
 * methods query for outflow IDs, runoff method types and LID underdrain targets, and a map of
 * catchment pairs already reported. ValidateCatchments returns a mixed infiltration method as an
 * immediate error, queues other findings on UserNotifications, runs ValidateLIDs and then defers
 * to the base class. ProcessLIDs passes each qualifying LID to CreateAddLink, which appends to the
 * shared NODES and LINKS header lists. Several overrides read the active engine's type name to
 * choose between SwmmEngine-specific and general behaviour.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Network.Links;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Support;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Support.Network;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Support.Rainfall;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HandH.Loading.Support.Network
{
    // The storm-sewer enumeration (139), not 137's root-namespace copy of the same name.
    using RunoffMethodTypeEnum = Syrofen.Domain.StormSewer.RunoffMethodTypeEnum;
    using LossMethodTypeEnum = Syrofen.Domain.StormSewer.LossMethodTypeEnum;
    ///<summary>
		/// Parses the StormSewer element topology and loads the calculation tables.
		///</summary>
		///<Remarks>
		/// Query the dictionary to get the headers for a particular type of calculation element.
		/// Calculation elements are nodes and links.
		/// 
		///Here is the keyword in the dictionary for each type of element:
		/// <c>NODES</c>
		/// <c>LINKS</c>
		/// <c>PUMPS</c>
		/// <c>ORIFICES</c>
		/// <c>WEIRS</c>
		/// <c>VALVES</c>
		/// 
		///</Remarks>
		public class StormSewerNetworkParser : NetworkParser
		{
			#region Constructors

			///<summary>
			/// Initializes a <see cref="StormSewerNetworkParser"/> object.
			///</summary>
			public StormSewerNetworkParser( IDataLoaderFactory dataReader, IDomainDataSet domainDataSet, IEngineFeedback engineFeedback,
				INumericalEngineInput engineInput, IStormSewerDataLoaderCache dataLoaderCache,
				IDictionary<string, IList<IDataHeader>> headers )
				: base( dataReader, domainDataSet, engineFeedback, engineInput, headers )
			{
				// Set only here; IsCatchmentValid, ProcessLIDs and ValidateLIDs-related checks
				// read outflow, runoff method and underdrain data from this cache rather than from
				// the data set.
				DataLoaderCache = dataLoaderCache;
				// Starts empty for each parser; IsCatchmentValid records every reported
				// catchment/outflow pair here in both directions, so the same pair is not reported
				// twice.
				ValidatedCatchmentMap = new Dictionary<int, int>();
			}

			#endregion //Constructors

			/// <summary>
			/// Gets the active LIDs whose parent is the given catchment.
			/// </summary>
			/// <param name="domainDataSet"></param>
			/// <param name="parentCatchmentDomainElementID"></param>
			/// <returns></returns>
			public static HmIDCollection GetLIDsGivenParentCatchment(IDomainDataSet domainDataSet, int parentCatchmentDomainElementID)
			{
				// Alternative type ID passed when resolving the LID active-topology flag field
				// below.
				const int activeTopologyAlternativeTypeID = 3;

				IField parentCatchmentField = domainDataSet.FieldManager.DomainElementField("LID_ParentCatchment", (int)DomainElementType.LIDElementManager);
				IField isActiveField = domainDataSet.FieldManager.DomainElementField("HMIActiveTopologyIsActive", activeTopologyAlternativeTypeID, (int)DomainElementType.LIDElementManager);

				FilterContext parentCatchmentIDFilter = new FilterContext(parentCatchmentField, ComparisonOperator.EqualTo, parentCatchmentDomainElementID);
				FilterContext isActiveFilter = new FilterContext(isActiveField, ComparisonOperator.EqualTo, true);
				// Both conditions sit in one collection, so only LIDs that reference the given
				// catchment and are flagged active are selected.
				FilterContextCollection combinedFilter = new FilterContextCollection(2);
				combinedFilter.Add(parentCatchmentIDFilter);
				combinedFilter.Add(isActiveFilter);

				// No sort order is applied, and the result is cast straight to HmIDCollection.
				return (HmIDCollection)domainDataSet.DomainElementManager((int)DomainElementType.LIDElementManager).SelectElementIDs(new SortContextCollection(), combinedFilter);
			}

			/// <summary>
			/// Runs storm-sewer checks before the base validation. A mixed infiltration method
			/// returns its error at once, skipping the later checks and the base call. A Modified
			/// Rational UK catchment only adds an error to UserNotifications, and validation
			/// continues.
			/// </summary>
			protected override IUserNotification ValidateCatchments(HmIDCollection catchmentIDs)
			{
				IDomainElementManager catchmentManager = DomainDataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager);
				IField catchmentIsActiveField = catchmentManager.DomainElementField("HMIActiveTopologyIsActive", HMIActiveTopologyConstants.FieldFullName);
				IField catchmentIsWillRunoffField = catchmentManager.DomainElementField("RunoffMethodType", HydrologicAlternativeConstants.FieldFullName);
				IField lossMethodField = catchmentManager.DomainElementField("LossMethodType", HydrologicAlternativeConstants.FieldFullName);
				// Reads the engine-wide default infiltration option. GetCatchmentLossMethod turns
				// it into the loss method that the selected catchments must match, and it throws
				// on an unhandled option before any query runs.
				int catchmentLossMethod = (int)EngineInput.GetCalculationOptionsValue("IxsalioProductEngine", "SwmmDefaultInfiltration");
				

				// Selects active catchments whose runoff method value is 1 and whose loss method
				// differs from the derived one; any match at all is a mixed-method error.
				FilterContextCollection filterContext = new FilterContextCollection();
				filterContext.Add(catchmentIsActiveField, ComparisonOperator.EqualTo, true);
				filterContext.Add(catchmentIsWillRunoffField, ComparisonOperator.EqualTo, 1);
				filterContext.Add(lossMethodField, ComparisonOperator.NotEqualTo, GetCatchmentLossMethod(catchmentLossMethod));

				// The delayed selection is disposed when the block ends, so only its count is
				// used.
				using (IHmIDDelayedCollection wrongLossMethod = catchmentManager.SelectElementIDs(new SortContextCollection(), filterContext))
				{
					// if we have catchments with the mixed infiltration method return the message
					if (wrongLossMethod.Count > 0)
					{
						// Raised against the network and the active scenario rather than a single
						// catchment, with empty argument, unit and string arrays.
						IUserNotification n = new CalculationUserNotification((int)DomainElementType.Network, NotificationLevel.Error, "MixedSwmmInfiltrationMethods", 
						"PreCalculationSource", EngineInput.ActiveScenario, string.Empty, EngineInput.ActiveScenario,
						new object[0], new Unit[0], new string[0], -1);
						return n;
					}
				}

				// The filter collection is reused; clearing it drops all three earlier conditions
				// before the second query is built.
				filterContext.Clear();
				filterContext.Add(catchmentIsActiveField, ComparisonOperator.EqualTo, true);
				filterContext.Add(catchmentIsWillRunoffField, ComparisonOperator.EqualTo, (int)RunoffMethodTypeEnum.ModifiedRational_UK);
				using (IHmIDDelayedCollection modifiedRationalUkCatchments = catchmentManager.SelectElementIDs(new SortContextCollection(), filterContext))
				{
					if (modifiedRationalUkCatchments.Count > 0)
					{
						IUserNotification n = new CalculationUserNotification((int)DomainElementType.Network, NotificationLevel.Error, "ModifiedRationalUKMethodNotSupported",
						"HydrologyValidationSource", EngineInput.ActiveScenario, string.Empty, EngineInput.ActiveScenario,
						new object[0], new Unit[0], new string[0], -1);
						// Added to the shared list rather than returned, so ValidateLIDs and the
						// base validation still run afterwards.
						UserNotifications.Add(n);
					}
				}

				// LID errors also go to UserNotifications and do not change the value returned
				// below.
				ValidateLIDs();

				return base.ValidateCatchments(catchmentIDs);
			}

			/// <summary>
			/// The count comes from a fresh query over the whole catchment manager, filtered on the
			/// plain Rational runoff method and the active flag.
			/// </summary>
			protected override int ValidateRationalMethodImpl(HmIDCollection catchmentIDs)
			{
				IDomainElementManager catchmentManager = DomainDataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager);
				IField catchmentIsWillRunoffField = catchmentManager.DomainElementField("RunoffMethodType", HydrologicAlternativeConstants.FieldFullName);
				IField catchmentIsActiveField = catchmentManager.DomainElementField("HMIActiveTopologyIsActive", HMIActiveTopologyConstants.FieldFullName);

				FilterContextCollection filterContext = new FilterContextCollection();
				filterContext.Add(catchmentIsWillRunoffField, ComparisonOperator.EqualTo, (int)RunoffMethodTypeEnum.Rational);
				filterContext.Add(catchmentIsActiveField, ComparisonOperator.EqualTo, true);

				int rationalCatchmentsCount = 0;
				using(IHmIDDelayedCollection rationalCatchments = catchmentManager.SelectElementIDs(new SortContextCollection(), filterContext) )
				{
					// Read inside the using block because the delayed collection is disposed on
					// leaving it.
					rationalCatchmentsCount = rationalCatchments.Count;

				}

				return rationalCatchmentsCount;
			}

			/// <summary>
			/// Adds a storm-sewer check before the base validation: when a catchment drains into
			/// another catchment, the pair is checked for EPA-SWMM runoff. Any error goes to
			/// UserNotifications, and the base result is returned in every case.
			/// </summary>
			protected override bool IsCatchmentValid(bool isValidating, int catchmentID)
			{
                // An outflow ID of zero or less, or one missing from the data set, skips the check
                // entirely.
                int outflowNodeID = DataLoaderCache.OutflowNodeID(catchmentID);

				if (outflowNodeID > 0 && DomainDataSet.Exists(outflowNodeID))
				{
                    DomainElementType nodeType = (DomainElementType)DomainDataSet.DomainElementTypeID(outflowNodeID);

                    if (nodeType == DomainElementType.CatchmentElementManager)
                    {
                        // A catchment that drains to itself is not reported here.
                        if (catchmentID != outflowNodeID)
                        {
                            // If either ID is already in the map, the pair or one of its members
                            // was reported earlier. For example, after 10 → 20 is reported, a
                            // later check of 20 → 10 or 30 → 20 is skipped.
                            if (ValidatedCatchmentMap.ContainsKey(catchmentID) == false &&
                                ValidatedCatchmentMap.ContainsKey(outflowNodeID) == false)
                            {
                                if (DataLoaderCache.GetRunoffMethodType(catchmentID) == RunoffMethodTypeEnum.SWMM_EPA)
                                {
                                    // An EPA-SWMM catchment is reported only when its outflow
                                    // catchment uses a different runoff method.
                                    if (DataLoaderCache.GetRunoffMethodType(outflowNodeID) != RunoffMethodTypeEnum.SWMM_EPA)
                                    {
                                        IUserNotification n = new CalculationUserNotification(
                                            (int)DomainElementType.CatchmentElementManager,
                                            NotificationLevel.Error, "ReferencedCatchmentMustUseEpaSwmmRunoff",
                                            "PreCalculationSource",
                                            catchmentID, string.Empty, EngineInput.ActiveScenario);

                                        UserNotifications.Add(n);

                                        // Both directions are recorded, so a later check of either
                                        // catchment finds the pair.
                                        ValidatedCatchmentMap.Add(catchmentID, outflowNodeID);
                                        ValidatedCatchmentMap.Add(outflowNodeID, catchmentID);
                                    }
                                }
                                else if (ValidatedCatchmentMap.ContainsKey(catchmentID) == false &&
                                         ValidatedCatchmentMap.ContainsKey(outflowNodeID) == false)
                                {
                                    // Reached when the upstream catchment does not use EPA-SWMM;
                                    // the same message is raised whatever the outflow catchment
                                    // uses.
                                    IUserNotification n = new CalculationUserNotification(
                                        (int)DomainElementType.CatchmentElementManager,
                                        NotificationLevel.Error, "ReferencedCatchmentMustUseEpaSwmmRunoff",
                                        "PreCalculationSource",
                                        catchmentID, string.Empty, EngineInput.ActiveScenario);

                                    UserNotifications.Add(n);

                                    ValidatedCatchmentMap.Add(catchmentID, outflowNodeID);
                                    ValidatedCatchmentMap.Add(outflowNodeID, catchmentID);
                                }
                            }
                        }
                    }
				}

				return base.IsCatchmentValid(isValidating, catchmentID);
			}

			/// <summary>
			/// Returns a new empty list, so no orphaned-node notification is produced for
			/// storm-sewer networks.
			/// </summary>
			protected override IList<IUserNotification> ValidateForOrphanedNodes()
			{
				// don't warn about orphaned nodes in storm sewer since it is intentional
				// in most drainage networks due to the distribution of hydrology over space.
				return new List<IUserNotification>();
			}

			/// <summary>
			/// Creates an add-link from each active LID to its underdrain outflow node.
			/// CreateAddLink receives the negated parent catchment ID, so the header is tagged as
			/// virtual and later duplicates can be matched.
			/// </summary>
			protected override void ProcessLIDs(bool isValidating)
			{
				IDomainElementManager lidManager = DomainDataSet.DomainElementManager((int)DomainElementType.LIDElementManager);
				IField lidIsActiveField = lidManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
                
                FilterContextCollection filterContext = new FilterContextCollection();
                filterContext.Add(lidIsActiveField, ComparisonOperator.EqualTo, true);

                IField lidParentCatchmentIDField = new ReferenceField(lidManager.DomainElementField("LID_ParentCatchment") as IEditField);

                // Read once and compared with SwmmEngine for every LID in the loop.
                string engineTypeName = GetActiveEngineTypeName();

                using (IHmIDDelayedCollection lidCollection = lidManager.SelectElementIDs(new SortContextCollection(), filterContext))
				{
                    // Parent catchment references are read in one batch for all selected LIDs,
                    // keyed by LID ID.
                    IHmIDToObjectDictionary lidDictionary = (IHmIDToObjectDictionary)lidParentCatchmentIDField.GetValues( (HmIDCollection)lidCollection );

					for( int i = 0; i < lidCollection.Count; ++i )
					{
                        // the Id of the lid
						int lidID = lidCollection[i];

						// LIDs with no entry, a null value or a parent ID of zero are skipped
						// without a notification here.
						if( lidDictionary.Contains( lidID ) )
						{
                            // the id of the catchment
							object value = lidDictionary[lidID];

							if ( value != null )
							{
								int parentCatchmentID = (int)lidDictionary[ lidID ];

								if (parentCatchmentID != 0)
								{
                                    // The link is skipped only when the parent uses EPA-SWMM and
                                    // the active engine is SwmmEngine. Any other combination
                                    // creates it, for example a Modified Rational parent under
                                    // SwmmEngine.
                                    if (DataLoaderCache.GetRunoffMethodType(parentCatchmentID) != RunoffMethodTypeEnum.SWMM_EPA || engineTypeName != "SwmmEngine")
                                    {
                                        int lidOutflowID = DataLoaderCache.LIDUnderdrainOutflowElementID(lidID);

                                        // The outflow must be a positive ID other than the parent,
                                        // exist in the data set, not be a catchment, and be
                                        // present and true in NodeIsActiveCache, which
                                        // LoadIsActiveCaches fills.
                                        if (lidOutflowID != 0 && parentCatchmentID != lidOutflowID && lidOutflowID > 0 && DomainDataSet.Exists(lidOutflowID)
                                            && (DomainElementType) DomainDataSet.DomainElementTypeID(lidOutflowID) != DomainElementType.CatchmentElementManager &&
                                            NodeIsActiveCache.Contains(lidOutflowID) && (bool) NodeIsActiveCache[lidOutflowID])
                                        {
                                            // For example, parent catchment 40, LID 7 and outflow
                                            // 12 give link ID -40 running from 7 to 12.
                                            LoadAddLink(CreateAddLink(-parentCatchmentID, lidID, lidOutflowID, isValidating));
                                        }
                                    }
								}
							}
						}
					}
				}
			}

			/// <summary>
			/// Builds an add-link header, has its loader read the node headers, and appends them to
			/// the shared NODES list and the link to LINKS. A positive linkID is a real link; a
			/// negative one is virtual, and its absolute value is a catchment ID.
			/// </summary>
			protected override IList<IDataHeader> CreateAddLink(int linkID, int upstreamNodeID, int downstreamNodeID, bool isValidating)
			{
				// code to prevent the same link coming from subcatchment and lid control
				if (linkID < 0 && DomainDataSet.DomainElementTypeID(Math.Abs(linkID)) == (int)DomainElementType.CatchmentElementManager)
				{
					ICompositeNumericalEngine collNumEng = DomainDataSet.NumericalEngine("IxsalioProductEngine") as ICompositeNumericalEngine;
					string engineTypeName = collNumEng.GetActiveNumericalEngine(EngineInput.ActiveScenario).NumericalEngineTypeName;
					if (engineTypeName == "SwmmEngine")
					{
						var linkHeaders = (List<IDataHeader>) Headers[LINKS];
						// Matches a header whose Tag is an int equal to linkID and whose ID equals
						// the downstream node. For example, a header tagged -40 with ID 12 blocks
						// a second -40 link to node 12.
						IDataHeader existingVirtualLinkHeader = linkHeaders.Find(l => l.Tag != null
						                                                              && l.Tag is int
						                                                              && (int?)l.Tag == linkID 
																					  && l.ID == downstreamNodeID);

						// abort link creation. Link is duplicated.
						if( existingVirtualLinkHeader != null )
						{
							// An empty list tells the caller that no loader headers were created.
							return new List<IDataHeader>();
						}
					}
				}

				// For a real link, both ID arguments are the link ID; for a virtual one, they are
				// the upstream and downstream node IDs.
				IDataHeader addLinkHeader = new DataHeader(DataType.FRMLINKCOMBINE, 3, 
                                                           21, linkID > 0 ? linkID : upstreamNodeID, linkID > 0 ? linkID : downstreamNodeID);

				if (linkID > 0)
				{
					// Only real links have a stored label to look up.
					addLinkHeader.Label = DataReader.DataLoaderCache.GetLabel(linkID);
				}
				else
				{
					// Virtual links get a label built from the localised AddLinkLabel text and the
					// upstream node ID.
					addLinkHeader.Label = TextManager.Current["AddLinkLabel", upstreamNodeID.ToString()];
				}                

				// clear sub label
				addLinkHeader.Sublabel = string.Empty;

				if (linkID < 0)
				{
					// Only virtual links carry a Tag, and the duplicate search above relies on it
					// being the negative int ID.
					addLinkHeader.Tag = linkID;
				}

				IHHDataLoader dataLoader = DataReader.GetDataLoader(addLinkHeader);
				// The node headers read here are added to NODES whether or not the link itself is
				// kept below.
				IList<IDataHeader> actthLinkHeaders = dataLoader.ReadHeaders(isValidating);

				((List<IDataHeader>)Headers[NODES]).AddRange(actthLinkHeaders);
                  
				// only append the header if is valid.
				if (actthLinkHeaders.Count >= 2)
				{
					// The list stored under LINKS must be a List<IDataHeader>, because the
					// duplicate search above casts it to one.
					Headers[LINKS].Add(addLinkHeader);
				}

				// return the list of headers for which the dataloaders were created.
				return actthLinkHeaders;
			}

			/// <summary>
			/// Empty override: no virtual links are processed in this step; LID links come from
			/// ProcessLIDs.
			/// </summary>
			protected override void ProcessVirtualLinks(bool isValidating)
			{
			}

			/// <summary>
			/// Empty override: no reach routes are processed for storm-sewer networks.
			/// </summary>
			protected override void ProcessReachRoutes(bool isValidating)
			{
			}

			/// <summary>
			/// Empty override: no pond routes are processed for storm-sewer networks.
			/// </summary>
			protected override void ProcessPondRoutes(bool isValidating)
			{
			}

			protected override void LoadIsActiveCaches()
			{
				// Add All Junctions to the Cache (the storm-sewer nodes: the base node type's elements) and the ponds,
				// which catchments drain to, as the base parser does. Conduits are then added
				// without a duplicate check, so a conduit ID that matches a junction ID would
				// throw.
				base.LoadIsActiveCaches();

				// Add All Conduits to the Cache
				IDomainElementManager conduitManager = DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager);
				IField conduitIsActiveField = conduitManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
				// Each flag is stored as read, so inactive conduits are cached with false; callers
				// must check the value as well as Contains, as ProcessLIDs does.
				IDictionary conduitIsActiveDictionairy = conduitIsActiveField.GetValues();
				IDictionaryEnumerator enumerator = conduitIsActiveDictionairy.GetEnumerator();
				while (enumerator.MoveNext())
				{
					NodeIsActiveCache.Add(enumerator.Key, enumerator.Value);
				}

				// Add Catchment outflows
				IDomainElementManager catchmentManager = DomainDataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager);
				IField catchmentIsActiveField = catchmentManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
				IDictionary catchmentIsActiveDictionairy = catchmentIsActiveField.GetValues();
				enumerator = catchmentIsActiveDictionairy.GetEnumerator();
				while (enumerator.MoveNext())
				{
					// Catchments already in the cache keep their earlier value, so repeated IDs
					// here do not throw.
					if (!NodeIsActiveCache.Contains(enumerator.Key))
					{
						NodeIsActiveCache.Add(enumerator.Key, enumerator.Value);
					}
				}
			}

			/// <summary>
			/// Replaces the base check with a fixed network-level error for an invalid runoff
			/// method mix in the active scenario.
			/// </summary>
			protected override IUserNotification ValidateCatchmentCount()
			{
				IUserNotification n = new CalculationUserNotification((int)DomainElementType.Network, NotificationLevel.Error,
				            "NetworkInvalidRunoffMethodMix_STSW", "PreCalculationSource",
				            EngineInput.ActiveScenario, string.Empty, EngineInput.ActiveScenario);
				return n;
			}

			/// <summary>
			/// Under SwmmEngine, catchment IDs are narrowed to active catchments whose runoff
			/// method is not EPA-SWMM. Other element types and engines get the base result
			/// unchanged.
			/// </summary>
			protected override HmIDCollection GetActiveElementIDs(int elementTypeID)
			{
				HmIDCollection ids = base.GetActiveElementIDs(elementTypeID);
				if (elementTypeID == (int) DomainElementType.CatchmentElementManager)
				{

					ICompositeNumericalEngine collNumEng = DomainDataSet.NumericalEngine("IxsalioProductEngine") as ICompositeNumericalEngine;
					INumericalEngine numEng = collNumEng.GetActiveNumericalEngine(EngineInput.ActiveScenario);
					string engineTypeName = numEng.NumericalEngineTypeName;

					if (engineTypeName == "SwmmEngine")
					{
						FilterContextCollection filterContext = new FilterContextCollection();
						// Limits the query to the IDs the base returned, so the result is a subset
						// of them.
						filterContext.IdsToFilter = ids;
						IDomainElementManager manager = DomainDataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager);
						IField runoffField = manager.DomainElementField("RunoffMethodType", HydrologicAlternativeConstants.FieldFullName);
						IField isActiveField = manager.DomainElementField("HMIActiveTopologyIsActive", HMIActiveTopologyConstants.FieldFullName);
						filterContext.Add(isActiveField, ComparisonOperator.EqualTo, true);
						filterContext.Add(runoffField, ComparisonOperator.NotEqualTo, (int)RunoffMethodTypeEnum.SWMM_EPA);
						SortContextCollection sortContext = new SortContextCollection();
						// Sorting uses smart labels, so the order can differ from that of the base
						// result.
						sortContext.UseSmartLabels = true;

						using (IHmIDDelayedCollection filteredIds = manager.SelectElementIDs(sortContext, filterContext))
						{
							// Copied into a new collection because the delayed selection is
							// disposed when the block ends.
							ids = new HmIDCollection((HmIDCollection)filteredIds);
						}
					}					
				}

				return ids;
			}

            /// <summary>
            /// Decides whether the rainfall loader's notifications are passed on. For runoff type 1
            /// they are added only when two catchment counts differ; for any other type they are
            /// always added. The runoff type is returned unchanged either way.
            /// </summary>
            protected override int ValidateNullGlobalRainfall(int runoffType, RainfallDataLoader rainfallDataLoader)
            {
                // Is null global rainfall warning/calc error required. 
                // Only the epa swmm calc engine should produce this warning.
                if (runoffType == 1)
                {
                    IDomainElementManager catchmentManager = DomainDataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager);

                    // Each field is resolved against the active alternative of its own kind.
                    int hydrologicAltId = EngineInput.GetActiveAlternativeID("Hydrologic");
                    int hmiAltId = EngineInput.GetActiveAlternativeID(HMIActiveTopologyConstants.FieldFullName);
                    int rainfallAltId = EngineInput.GetActiveAlternativeID("RainfallRunoff");

                    IField isActiveField = DomainDataSet.FieldManager.AlternativeField("HMIActiveTopologyIsActive", "HMIActiveTopology", "Catchment", hmiAltId);
                    IField isWillRunoffField = DomainDataSet.FieldManager.AlternativeField("RunoffMethodType", "Hydrologic", "Catchment", hydrologicAltId);
                    IField useLocalRainfallField = DomainDataSet.FieldManager.AlternativeField("RainfallRunoff_UseLocalRainfall", "RainfallRunoff", "Catchment", rainfallAltId);

                    FilterContextCollection filterContext = new FilterContextCollection();

                    int activeCount = 0;
                    filterContext.Add(isActiveField, ComparisonOperator.EqualTo, true);

                    using (IHmIDDelayedCollection catchments = catchmentManager.SelectElementIDs(new SortContextCollection(), filterContext))
                    {
                        activeCount = catchments.Count;
                    }

                    int isWillRunoffcatchmentsCount = 0;

                    filterContext.Clear();
                    filterContext.Add(isActiveField, ComparisonOperator.EqualTo, true);
                    filterContext.Add(isWillRunoffField, ComparisonOperator.EqualTo, RunoffMethodTypeEnum.UserDefinedHydrograph);

                    using (IHmIDDelayedCollection isWillRunoffCatchments = catchmentManager.SelectElementIDs(new SortContextCollection(), filterContext))
                    {
                        isWillRunoffcatchmentsCount = isWillRunoffCatchments.Count;
                    }

                    // Active catchments minus those using a user-defined hydrograph; for example,
                    // 10 active with 2 user-defined gives 8.
                    int isWillRunoffMinusRainfallAvgGridRunoffTypeCount = activeCount - isWillRunoffcatchmentsCount;

                    int isRainfallAvgGridersCreated = 0;
                    filterContext.Clear();
                    filterContext.Add(isActiveField, ComparisonOperator.EqualTo, true);
                    // Counts active catchments using local rainfall whose runoff method is none of
                    // CarryOver, user-defined hydrograph, Rational or Rational_STSW. With 8
                    // expected above and 8 here, nothing is added; with 7 here, the loader's
                    // notifications are added.
                    filterContext.Add(isWillRunoffField, ComparisonOperator.NotEqualTo, RunoffMethodTypeEnum.CarryOver);
                    filterContext.Add(isWillRunoffField, ComparisonOperator.NotEqualTo, RunoffMethodTypeEnum.UserDefinedHydrograph);
                    filterContext.Add(isWillRunoffField, ComparisonOperator.NotEqualTo, RunoffMethodTypeEnum.Rational);
                    filterContext.Add(isWillRunoffField, ComparisonOperator.NotEqualTo, RunoffMethodTypeEnum.Rational_STSW);
                    filterContext.Add(useLocalRainfallField, ComparisonOperator.EqualTo, true);
                    using (IHmIDDelayedCollection isWillRunoffCatchments = catchmentManager.SelectElementIDs(new SortContextCollection(), filterContext))
                    {
                        isRainfallAvgGridersCreated = isWillRunoffCatchments.Count;
                    }

                    if (isRainfallAvgGridersCreated != isWillRunoffMinusRainfallAvgGridRunoffTypeCount)
                    {
                        ((List<IUserNotification>)UserNotifications).AddRange(rainfallDataLoader.UserNotifications);
                    }
                }
                else
                {
                    ((List<IUserNotification>)UserNotifications).AddRange(rainfallDataLoader.UserNotifications);
                }

                return runoffType;
            }

            /// <summary>
            /// Expresses the selection as a SQL condition because it needs an OR over four runoff
            /// methods. Each field used in the text is registered under its own name in
            /// AdditionalFilterStringToFieldsMap.
            /// </summary>
            protected override FilterContextCollection GetUnitHydrographFilter(IField isActiveField, IField runoffMethodTypeField)
			{
				FilterContextCollection filterContext = new FilterContextCollection();
				filterContext.AdditionalFilterStringToFieldsMap.Add(isActiveField.Name, isActiveField);
				filterContext.AdditionalFilterStringToFieldsMap.Add(runoffMethodTypeField.Name, runoffMethodTypeField);
				// For example, with fields named A and B the text reads "A = true AND (B = u OR B
				// = s OR B = h OR B = m)", where each letter is the integer of the matching enum
				// member.
				filterContext.AdditionalFilterSQL = isActiveField.Name + " = true AND (" +
													runoffMethodTypeField.Name + " = " + ((int)RunoffMethodTypeEnum.Unit_Hydrograph).ToString() +
													" OR " + runoffMethodTypeField.Name + " = " + ((int)RunoffMethodTypeEnum.SWMM_EPA).ToString() +
													" OR " + runoffMethodTypeField.Name + " = " + ((int)RunoffMethodTypeEnum.ModifiedRational_HEC).ToString() +
													" OR " + runoffMethodTypeField.Name + " = " + ((int)RunoffMethodTypeEnum.ModifiedRational).ToString() + ")";
				return filterContext;
			}
            protected override string GetActiveEngineTypeName()
            {
                // The as-cast yields null when the engine is not composite, and the next line then
                // throws NullReferenceException.
                ICompositeNumericalEngine collNumEng = DomainDataSet.NumericalEngine("IxsalioProductEngine") as ICompositeNumericalEngine;
                string engineTypeName = collNumEng.GetActiveNumericalEngine(EngineInput.ActiveScenario).NumericalEngineTypeName;
                return engineTypeName;
            }

		    protected override bool IsValidOutflowType(int catchmentID, int outflowNodeID, string engineTypeName)
		    {
		        // An Outlet is rejected as a catchment outflow only under GVFPressureEngine; every
		        // other case is decided by the base class.
		        if (DomainDataSet.DomainElementTypeID(outflowNodeID) == (int) DomainElementType.Outlet &&
		            engineTypeName == "GVFPressureEngine" )
		        {
		            return false;
		        }

		        return base.IsValidOutflowType(catchmentID, outflowNodeID, engineTypeName);
		    }

			protected override string GetDescription(int count)
			{
				// The count is not used; the same localised processing text is always returned.
				return TextManager.Current["stsw_ProcessingCatchments"];
			}

			protected override string InvalidOutflowNodeValidationKey
			{
				get { return "CatchmentOutFlowNodePointingToSelf"; }
			}

			protected override RunoffMethodTypeEnum RationalMethodType
			{
				// Supplies Rational_STSW to the base class as this parser's rational runoff
				// method.
				get { return RunoffMethodTypeEnum.Rational_STSW; }
			}

			/// <summary>
			/// Validates the LIDs before creating the LID Drain headers.
			/// </summary>
			private void ValidateLIDs()
			{
                IDomainElementManager lidManager = DomainDataSet.DomainElementManager((int)DomainElementType.LIDElementManager);
                IField isActiveField = lidManager.DomainElementField("HMIActiveTopologyIsActive", HMIActiveTopologyConstants.FieldFullName);
                IField parentCatchmentIDField = new ReferenceField(lidManager.DomainElementField("LID_ParentCatchment") as IEditField);

                FilterContextCollection filterContext = new FilterContextCollection();
                filterContext.Add(isActiveField, ComparisonOperator.EqualTo, true);
                // LIDs with a null parent reference are excluded by the query itself.
                filterContext.Add(parentCatchmentIDField, ComparisonOperator.NotEqualTo, null);

                using (IHmIDDelayedCollection lidAllParentCatchmentNotNullCollection = lidManager.SelectElementIDs(new SortContextCollection(), filterContext))
                {
                    // Copied into a plain collection before the loop reads it by index.
                    HmIDCollection lidCollection = new HmIDCollection((HmIDCollection)lidAllParentCatchmentNotNullCollection);

                    IDomainElementManager catchmentManager = DomainDataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager);
                    IField catchmentIsActiveField = catchmentManager.DomainElementField("HMIActiveTopologyIsActive", HMIActiveTopologyConstants.FieldFullName);
                    IField catchmentIsWillRunoffField = catchmentManager.DomainElementField("RunoffMethodType", HydrologicAlternativeConstants.FieldFullName);

                    IField lidUnderdrainField = new ReferenceField(lidManager.DomainElementField("Hydrologic_LIDUnderdrainOutflowElementID", HydrologicAlternativeConstants.FieldFullName) as IEditField);

                    for( int j=0; j < lidCollection.Count; j++ )
				    {
                        int parentCatchmentID = 0;

                        object tempValue = parentCatchmentIDField.GetValue(lidCollection[j]);

                        // A non-int value leaves the parent ID at zero, which is reported as
                        // missing below.
                        if (tempValue != null && tempValue is int)
                        {
                            parentCatchmentID = (int)tempValue;
                        }

                        if (parentCatchmentID <= 0 || catchmentManager.Exists(parentCatchmentID) == false)
                        {
                            // LID '{0}' has a missing or invalid parent catchment reference.
                            IUserNotification n = new CalculationUserNotification((int)DomainElementType.LIDElementManager,
                                NotificationLevel.Error, "SwmmLIDHasMissingParentCatchment", "SwmmValidationSource",
                                lidCollection[j], string.Empty, EngineInput.ActiveScenario);
                            UserNotifications.Add(n);
                        }
                        else
                        {
                            // Both values are read with direct casts, so a null active flag or a
                            // null runoff method would throw here.
                            bool isCatchmentActive = (bool) catchmentIsActiveField.GetValue(parentCatchmentID);
                            RunoffMethodTypeEnum isWillRunoff = (RunoffMethodTypeEnum) catchmentIsWillRunoffField.GetValue(parentCatchmentID);
                            
                            // A parent must be active and use EPA-SWMM or Modified Rational; for
                            // example, an active Rational parent is reported.
                            if (!isCatchmentActive || (isWillRunoff != RunoffMethodTypeEnum.SWMM_EPA && isWillRunoff != RunoffMethodTypeEnum.ModifiedRational ))
                            {
                                // LID '{0}' has a parent catchment that is inactive or uses neither EPA-SWMM nor Modified Rational runoff.
                                IUserNotification n = new CalculationUserNotification((int)DomainElementType.LIDElementManager,
                                    NotificationLevel.Error, "SwmmUnassociatedLIDElement", "SwmmValidationSource",
                                    lidCollection[j], string.Empty, EngineInput.ActiveScenario);
                                UserNotifications.Add(n);
                            }
                        }

                        // The underdrain check runs even when the parent was reported as missing;
                        // parentCatchmentID is then zero below.
                        int lidOutflowID = (int) lidUnderdrainField.GetValue( lidCollection[j] );

                        if ( lidOutflowID != 0 )
                        {                            
                            if (lidOutflowID > 0 && DomainDataSet.Exists(lidOutflowID) == false)
				            {
					            // LID '{0}' has a missing or invalid Underdrain outflow element reference.
					            IUserNotification n = new CalculationUserNotification((int)DomainElementType.LIDElementManager,
					                        NotificationLevel.Error, "SwmmUnderdrainElementDoesNotExist", "SwmmValidationSource",
					                        lidCollection[j], string.Empty, EngineInput.ActiveScenario);
					            UserNotifications.Add(n);
				            }
                            else
                            {
                                DomainElementType lidOutFlowNodeType = (DomainElementType)DomainDataSet.DomainElementTypeID(lidOutflowID);

				                // Only an underdrain that targets another catchment is checked.
				                // Under a Modified Rational parent, that catchment must also use
				                // Modified Rational, so a Modified Rational parent draining to an
				                // EPA-SWMM catchment is reported. An EPA-SWMM parent is never
				                // reported here.
				                if (lidOutFlowNodeType == DomainElementType.CatchmentElementManager)
				                {
					                RunoffMethodTypeEnum parentRunoff = (RunoffMethodTypeEnum)catchmentIsWillRunoffField.GetValue(parentCatchmentID);
					                RunoffMethodTypeEnum childRunoff = (RunoffMethodTypeEnum)catchmentIsWillRunoffField.GetValue(lidOutflowID);

					                if (parentRunoff == RunoffMethodTypeEnum.ModifiedRational &&
						                parentRunoff != childRunoff)
					                {
						                // LID '{0}' sends infiltration to a catchment that does not use the Modified Rational method.
						                IUserNotification n = new CalculationUserNotification((int)DomainElementType.LIDElementManager,
						                            NotificationLevel.Error, "SwmmInvalidUnderdrainElement", "SwmmValidationSource",
						                            lidCollection[j], string.Empty, EngineInput.ActiveScenario);
						                UserNotifications.Add(n);
					                }
				                }
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Maps the engine's default infiltration option to the continuous loss method that
            /// catchments must match. Green-Ampt and EPA_SWMM map to Green-Ampt, curve number
            /// and Horton map to Horton, and ConstantRate maps to constant rate.
            /// </summary>
            private int GetCatchmentLossMethod( int defaultInfiltrationMethod )
		    {
		        if ( defaultInfiltrationMethod == (int) CivilStormDynamicEngine_SwmmDefaultInfiltrationEnum.SwmmGreenAndAmptType
                    || defaultInfiltrationMethod == (int) CivilStormDynamicEngine_SwmmDefaultInfiltrationEnum.EPA_SWMM)
		        {
                    return (int) LossMethodTypeEnum.GreenAmptCONTINUOUS;
		        }
                if (defaultInfiltrationMethod == (int) CivilStormDynamicEngine_SwmmDefaultInfiltrationEnum.SwmmScsCnType
                    || defaultInfiltrationMethod == (int)CivilStormDynamicEngine_SwmmDefaultInfiltrationEnum.SwmmHortonType )
		        {
                    return (int) LossMethodTypeEnum.HortonCONTINUOUS;
		        }
                if (defaultInfiltrationMethod == (int) CivilStormDynamicEngine_SwmmDefaultInfiltrationEnum.ConstantRate)
		        {
                    return (int) LossMethodTypeEnum.ConstantRateCONTINUOUS;
                }

		        // Any other option value throws, which aborts ValidateCatchments before its first
		        // query.
		        throw new InvalidOperationException();
		    }

		    /// <summary>
		    /// Set only in the constructor.
		    /// </summary>
		    private IStormSewerDataLoaderCache DataLoaderCache { get; set; }
			/// <summary>
			/// Keys and values are catchment IDs, and each reported pair appears once per
			/// direction. The ContainsKey checks before each Add stop a repeated key from throwing.
			/// </summary>
			private IDictionary<int, int> ValidatedCatchmentMap { get; set; }
	}
}
