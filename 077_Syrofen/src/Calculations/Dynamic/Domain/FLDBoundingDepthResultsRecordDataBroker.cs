/*
 * Computes bounding inflow and outflow depths, selected by the field names
 * "BoundingDepthResults_DepthIn" and "BoundingDepthResults_DepthOut", from dynamic-engine output.
 * GetValue returns one time step and GetValuesOverTime returns a whole series. Both first redirect
 * a headwall or outfall whose boundary condition names another element, and then branch on element
 * type: headwalls by their boundary type, outfalls through a scan of connected links, other nodes
 * and links by subtracting a bottom or invert from bounding hydraulic grade results, and gutters
 * through gutter or catch-basin results. Bolted manholes cap the water level at the manhole top,
 * and link depths are held between zero and the closed link rise. IsBoltedManhole changes the
 * current physical alternative on the shared FieldCache before it reads the bolted flag.
 */
using Syrofen.Calculations.Dynamic.OutputReader;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.NumericalMethods.Interpolation;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using System;
using System.Collections;
using System.Windows.Forms;
using System.Collections.Generic;

namespace Syrofen.Calculations.Dynamic.Domain
{
	/// <summary>
	/// Result broker for the "BoundingDepthResults" record type. Branches that switch on
	/// fieldTypeName answer only the DepthIn and DepthOut names. Branches that don't switch, such
	/// as pond-outlet, depth-boundary and outfall headwalls, return the same value whatever name is
	/// asked for.
	/// </summary>
	public class FLDBoundingDepthResultsRecordDataBroker : FLDResultRecordDataBrokerBase
	{
		// Field IDs from the field cache:
		private readonly int IS_BOLTED_FLD;
		/// <summary>
		/// OUTFALL_TYPE_FLD and BOUNDARY_ELEMENT_FLD hold FieldCache indexes registered in the
		/// constructor for outfall nodes under the boundary condition alternative. IS_BOLTED_FLD is
		/// registered for manholes under the physical alternative, and IsBoltedManhole reads it.
		/// </summary>
		private readonly int OUTFALL_TYPE_FLD;
		private readonly int BOUNDARY_ELEMENT_FLD;

		/// <summary>
		/// Passes the record type name to the base broker, then registers three fields in the
		/// inherited FieldCache. Each one is tied to an alternative type and an element type. The
		/// returned indexes are kept in readonly fields, so later reads index FieldCache by number.
		/// </summary>
		public FLDBoundingDepthResultsRecordDataBroker(FLDResultDataConnection resultDataConnection)
			: base(resultDataConnection, "BoundingDepthResults")
		{
			IS_BOLTED_FLD = FieldCache.AddField("Physical_IsBolted", AlternativeType.PhysicalAlternative, DomainElementType.ManholeElementManager);
			OUTFALL_TYPE_FLD = FieldCache.AddField("BoundaryConditionType", AlternativeType.BoundaryConditionAlternative, DomainElementType.OutfallNode);
			BOUNDARY_ELEMENT_FLD = FieldCache.AddField("BoundaryElementType_ElementID", AlternativeType.BoundaryConditionAlternative, DomainElementType.OutfallNode);
		}

		public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
		{
			DWOutputReader reader = FLDResultDataConnection.OutputReader(scenarioID);
			// If elementID is a headwall or outfall whose boundary condition points at another
			// element, all later work uses that element. For example, a headwall 42 whose boundary
			// element is 17 reports the depths of 17. A result of 0 means no redirect.
			int outfall = BoundaryElementOutfall(elementID, scenarioID);
			if (outfall > 0)
			{
				elementID = outfall;
			}

			// The type is looked up after the redirect, so a redirected element can fall into the
			// node or link branches below instead of the headwall branch.
			DomainElementType domainType = (DomainElementType)ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);

			// With no open output file there are no results, so this method returns NaN.
			if (reader.IsOpen())
			{
				if (domainType == DomainElementType.Headwall)
				{
					IDomainElementManager nodeManager = ResultDataConnection.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall);
					IField boundaryType = nodeManager.ResultField("HeadwallBoundaryType", "HeadwallNodeDerivedResults");
					// The headwall boundary type comes from a derived result field and is cast
					// straight to int, so it must hold a value for this element.
					bool usePondWSEL =
						(int)boundaryType.GetValue(elementID) == (int)HeadwallBoundaryType.PondOutlet;
					// A pond-outlet headwall reports the inflow depth of the pond's outlet link.
					// It gets this by calling GetValue recursively on that link with DepthIn,
					// whichever field was requested. If there is no int pond ID or no outlet link
					// with a positive ID, the answer is NaN.
					if (usePondWSEL)
					{
						IField pondIDField = nodeManager.DomainElementField("Physical_UpstreamPondID", "Physical");
						object pondIDVar = pondIDField.GetValue(elementID);
						if (pondIDVar != null && pondIDVar is int)
						{
							int outletLinkID = GetPondOuletLink(scenarioID, elementID);
							if (outletLinkID > 0)
							{
								return GetValue(outletLinkID, scenarioID, "BoundingDepthResults_DepthIn", timeStep);
							}
						}
						return double.NaN;
					}

					// A depth boundary passes the request to the BasicDepthResults broker's depth
					// field for the same step.
					if ((int)boundaryType.GetValue(elementID) == (int)HeadwallBoundaryType.Depth)
					{
						IResultRecordDataBroker recordDB = ResultDataConnection.ResultRecordDataBroker("BasicDepthResults");
						return recordDB.GetValue(elementID, scenarioID, "BasicDepthResults_Depth", timeStep);
					}
					else if ((int)boundaryType.GetValue(elementID) == (int)HeadwallBoundaryType.TailwaterElevation)
					{
						// A tailwater-elevation boundary is handled the same way as an outfall
						// node.
						return GetDepthAtOutfall( elementID, scenarioID, timeStep, reader );
					}
					IField hasCrossSection = nodeManager.DomainElementField("Physical_HeadwallHasCrossSection", "Physical");
					// With a cross section, the node's section elevation result for the step is
					// turned into a depth. No zero floor is applied on this path.
					if ((bool)hasCrossSection.GetValue(elementID))
					{
						return GetDepthFromRENDATIA(elementID, scenarioID, reader.NodeResults.GetDoubleNodeResult(timeStep, elementID, SectionResultFields.Elevation));
					}
					else
					{
						// Without a cross section, the bounding hydraulic grade in or out is read
						// from its own broker. It is converted to a depth against the node bottom,
						// or against the bolted top, and floored at zero. For example, a grade of
						// 98.0 over an invert of 100.0 gives -2.0, which becomes 0.
						IResultRecordDataBroker boundingHGLDB = ResultDataConnection.ResultRecordDataBroker("BoundingHydraulicGradeResults");
						switch (fieldTypeName)
						{
							case "BoundingDepthResults_DepthIn":
								double rendatiaIn = (double)boundingHGLDB.GetValue(elementID, scenarioID, "BoundingHydraulicGradeResults_HydraulicGradeLineIn", timeStep);
								double rendatiaInDepth = GetDepthFromRENDATIA(elementID, scenarioID, rendatiaIn);
								return Math.Max(rendatiaInDepth, 0);
							case "BoundingDepthResults_DepthOut":
								double rendatiaOut = (double)boundingHGLDB.GetValue(elementID, scenarioID, "BoundingHydraulicGradeResults_HydraulicGradeLineOut", timeStep);
								double rendatiaOutDepth = GetDepthFromRENDATIA(elementID, scenarioID, rendatiaOut);
								return Math.Max(rendatiaOutDepth, 0);
							default:
								return double.NaN;
						}
					}
				}
				else if (domainType == DomainElementType.OutfallNode)
				{
					// Outfall depths come from the connected-link scan in GetDepthAtOutfall.
					return GetDepthAtOutfall(elementID, scenarioID, timeStep, reader);
				}
				else if (reader.IsNodeValid(elementID))
				{
					// Any other node the reader knows gets the same calculation as a headwall
					// without a cross section: bounding grade minus bottom, floored at zero.
					IResultRecordDataBroker boundingHGLDB = ResultDataConnection.ResultRecordDataBroker("BoundingHydraulicGradeResults");
					switch (fieldTypeName)
					{
						case "BoundingDepthResults_DepthIn":
							double rendatiaIn = (double)boundingHGLDB.GetValue(elementID, scenarioID, "BoundingHydraulicGradeResults_HydraulicGradeLineIn", timeStep);
							double rendatiaInDepth = GetDepthFromRENDATIA(elementID, scenarioID, rendatiaIn);
							return Math.Max(rendatiaInDepth, 0);
						case "BoundingDepthResults_DepthOut":
							double rendatiaOut = (double)boundingHGLDB.GetValue(elementID, scenarioID, "BoundingHydraulicGradeResults_HydraulicGradeLineOut", timeStep);
							double rendatiaOutDepth = GetDepthFromRENDATIA(elementID, scenarioID, rendatiaOut);
							return Math.Max(rendatiaOutDepth, 0);
						default:
							return double.NaN;
					}
				}
				else if (domainType == DomainElementType.GutterLinkElementManager && reader.IsLinkValid(elementID))
				{
					// Gutters with sectional geometry are answered entirely by the section results
					// broker, which receives the field name itself.
					if (GetGutterType(scenarioID, elementID) == GutterLinkGutterType.SectionalGeometry)
					{
						return GetSectionalGutterValueAtTimeStep(elementID, timeStep, scenarioID, fieldTypeName);
					}

					switch (fieldTypeName)
					{
						case "BoundingDepthResults_DepthIn":
							IResultRecordDataBroker gutterResultDB = ResultDataConnection.ResultRecordDataBroker("GutterFlowResults");
							// A NaN start flow returns NaN. A start flow under 0.00001 counts as
							// dry and returns 0.0 without reading the depth. For example, 0.000005
							// gives 0.0, while 0.01 gives the stored StartFlowDepth for the step.
							double gutterFlow = (double)gutterResultDB.GetValue(elementID, scenarioID, "GutterFlowResults_StartFlow", timeStep);
							if (double.IsNaN(gutterFlow))
							{
								return double.NaN;
							}

							if (gutterFlow < 0.00001)
							{
								return 0.0;
							}

							return reader.LinkResults.GetDoubleGutterResult(
								timeStep,
								elementID,
								GutterResultFields.StartFlowDepth);
						case "BoundingDepthResults_DepthOut":
							// The outflow depth of a gutter is the catch-basin gutter depth at the
							// element recorded as the gutter's stop node in the topology data set.
							// The stop node ID is cast straight to int, so it must be set.
							IDomainElementManager gutterManager = ResultDataConnection.DomainDataSet.DomainElementManager((int)DomainElementType.GutterLinkElementManager);
							IField stratStopElementIDField = gutterManager.DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology");
							int stopStructID = (int)stratStopElementIDField.GetValue(elementID);

							IResultRecordDataBroker catchBasinGutterDB = ResultDataConnection.ResultRecordDataBroker("CatchBasinGutterResults");
							return catchBasinGutterDB.GetValue(stopStructID, scenarioID, "CatchBasinGutterResults_Depth", timeStep);
						default:
							return double.NaN;
					}
				}
				else if (reader.IsLinkValid(elementID))
				{
					switch (fieldTypeName)
					{
						case "BoundingDepthResults_DepthIn":
							// Other links use GetDepth. The result is the bounding grade at the
							// upstream or downstream end minus that end's invert, limited to the
							// range from zero to the closed link rise. Math.Max repeats the zero
							// floor that GetDepth already applies.
							double inUpstreamInverst = GetUpstreamInvertElevationInFeet(elementID, scenarioID);
							double upstreamDepth = GetDepth(elementID, scenarioID, timeStep, "BoundingHydraulicGradeResults_HydraulicGradeLineIn", inUpstreamInverst);
							return Math.Max(upstreamDepth, 0);
						case "BoundingDepthResults_DepthOut":
							double outDownstreamInverst = GetDownstreamInvertElevationInFeet(elementID, scenarioID);
							double downstreamDepth = GetDepth(elementID, scenarioID, timeStep, "BoundingHydraulicGradeResults_HydraulicGradeLineOut", outDownstreamInverst);
							return Math.Max(downstreamDepth, 0);
						default:
							return double.NaN;
					}
				}
				else
				{
					// An element that is not a headwall, an outfall, a valid node or a valid link
					// has no bounding depth.
					return double.NaN;
				}
			}
			return double.NaN;
		}

		/// <summary>
		/// Mirrors GetValue branch for branch, but each source is read through its over-time
		/// method. Where GetValue returns NaN, this method returns NaNDoubleArray for the scenario.
		/// </summary>
		public override System.Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
		{
			DWOutputReader reader = FLDResultDataConnection.OutputReader(scenarioID);
			int outfall = BoundaryElementOutfall(elementID, scenarioID);
			if (outfall > 0)
			{
				elementID = outfall;
			}

			DomainElementType domainType = (DomainElementType)ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);
			if (reader.IsOpen())
			{
				if (domainType == DomainElementType.Headwall)
				{
					IDomainElementManager nodeManager = ResultDataConnection.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall);
					IField boundaryType = nodeManager.ResultField("HeadwallBoundaryType", "HeadwallNodeDerivedResults");
					bool usePondWSEL =
						(int)boundaryType.GetValue(elementID) == (int)HeadwallBoundaryType.PondOutlet;
					if (usePondWSEL)
					{
						IField pondIDField = nodeManager.DomainElementField("Physical_UpstreamPondID", "Physical");
						object pondIDVar = pondIDField.GetValue(elementID);
						if (pondIDVar != null && pondIDVar is int)
						{
							int outletLinkID = GetPondOuletLink(scenarioID, elementID);
							if (outletLinkID > 0)
							{
								// The recursion on the outlet link again always requests DepthIn.
								return GetValuesOverTime(outletLinkID, scenarioID, "BoundingDepthResults_DepthIn");
							}
						}
						return NaNDoubleArray(scenarioID);
					}

					if ((int)boundaryType.GetValue(elementID) == (int)HeadwallBoundaryType.Depth)
					{
						IResultRecordDataBroker recordDB = ResultDataConnection.ResultRecordDataBroker("BasicDepthResults");
						return recordDB.GetValuesOverTime(elementID, scenarioID, "BasicDepthResults_Depth");
					}
					else if ((int)boundaryType.GetValue(elementID) == (int)HeadwallBoundaryType.TailwaterElevation)
					{
						return GetDepthAtOutfallsOverTime(elementID, scenarioID, reader);
					}
					IField hasCrossSection = nodeManager.DomainElementField("Physical_HeadwallHasCrossSection", "Physical");
					if ((bool)hasCrossSection.GetValue(elementID))
					{
						// A cross-section headwall turns its whole elevation series into depths
						// through GetDepthsFromHGLs, with no zero floor.
						return GetDepthsFromHGLs(elementID, scenarioID, reader.NodeResults.GetDoubleNodeResultOverTime(elementID, SectionResultFields.Elevation));
					}
					else
					{
						IResultRecordDataBroker boundingHGLDB = ResultDataConnection.ResultRecordDataBroker("BoundingHydraulicGradeResults");
						switch (fieldTypeName)
						{
							case "BoundingDepthResults_DepthIn":
								// The broker's over-time result is cast to double[], so that
								// broker must return a double array. Each converted depth is then
								// floored at zero in place.
								double[] rendatiaIn = (double[])boundingHGLDB.GetValuesOverTime(elementID, scenarioID, "BoundingHydraulicGradeResults_HydraulicGradeLineIn");
								double[] rendatiaDepthIn = GetDepthsFromHGLs(elementID, scenarioID, rendatiaIn);
								for (int i = 0; i < rendatiaDepthIn.Length; i++)
								{
									rendatiaDepthIn[i] = Math.Max(rendatiaDepthIn[i], 0);
								}

								return rendatiaDepthIn;
							case "BoundingDepthResults_DepthOut":
								double[] rendatiaOut = (double[])boundingHGLDB.GetValuesOverTime(elementID, scenarioID, "BoundingHydraulicGradeResults_HydraulicGradeLineOut");
								double[] rendatiaDepthOut = GetDepthsFromHGLs(elementID, scenarioID, rendatiaOut);
								for (int i = 0; i < rendatiaDepthOut.Length; i++)
								{
									rendatiaDepthOut[i] = Math.Max(rendatiaDepthOut[i], 0);
								}
								return rendatiaDepthOut;
							default:
								return NaNDoubleArray(scenarioID);
						}
					}
				}
				else if (domainType == DomainElementType.OutfallNode)
				{
					return GetDepthAtOutfallsOverTime(elementID, scenarioID, reader);
				}
				else if (reader.IsNodeValid(elementID))
				{
					// Same calculation as the headwall without a cross section, applied to any
					// other valid node.
					IResultRecordDataBroker boundingHGLDB = ResultDataConnection.ResultRecordDataBroker("BoundingHydraulicGradeResults");		
					switch (fieldTypeName)
					{
						case "BoundingDepthResults_DepthIn":
							double[] rendatiaIn = (double[])boundingHGLDB.GetValuesOverTime(elementID, scenarioID, "BoundingHydraulicGradeResults_HydraulicGradeLineIn");
							double[] rendatiaDepthIn = GetDepthsFromHGLs(elementID, scenarioID, rendatiaIn);
							for (int i = 0; i < rendatiaDepthIn.Length; i++)
							{
								rendatiaDepthIn[i] = Math.Max(rendatiaDepthIn[i], 0);
							}

							return rendatiaDepthIn;
						case "BoundingDepthResults_DepthOut":
							double[] rendatiaOut = (double[])boundingHGLDB.GetValuesOverTime(elementID, scenarioID, "BoundingHydraulicGradeResults_HydraulicGradeLineOut");
							double[] rendatiaDepthOut = GetDepthsFromHGLs(elementID, scenarioID, rendatiaOut);
							for (int i = 0; i < rendatiaDepthOut.Length; i++)
							{
								rendatiaDepthOut[i] = Math.Max(rendatiaDepthOut[i], 0);
							}
							return rendatiaDepthOut;
						default:
							return NaNDoubleArray(scenarioID);
					}
				}
				else if (domainType == DomainElementType.GutterLinkElementManager && reader.IsLinkValid(elementID))
				{
					DWOutputReader resDB = FLDResultDataConnection.OutputReader(scenarioID);
					if (GetGutterType(scenarioID, elementID) == GutterLinkGutterType.SectionalGeometry)
					{
						// The section broker builds the sectional gutter series.
						return GetSectionalValuesOverTime(elementID, scenarioID, fieldTypeName);
					}

					switch (fieldTypeName)
					{
						case "BoundingDepthResults_DepthIn":
							return resDB.LinkResults.GetDoubleGutterResultOverTime(elementID, GutterResultFields.StartFlowDepth);
						case "BoundingDepthResults_DepthOut":
							IDomainElementManager gutterManager = ResultDataConnection.DomainDataSet.DomainElementManager((int)DomainElementType.GutterLinkElementManager);
							IField stratStopElementIDField = gutterManager.DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology");
							int stopStructID = (int)stratStopElementIDField.GetValue(elementID);

							IResultRecordDataBroker catchBasinGutterDB = ResultDataConnection.ResultRecordDataBroker("CatchBasinGutterResults");
							// Same stop-node lookup as in GetValue, but it returns the catch
							// basin's depth series.
							return catchBasinGutterDB.GetValuesOverTime(stopStructID, scenarioID, "CatchBasinGutterResults_Depth");
						default:
							return NaNDoubleArray(scenarioID);
					}
				}
				else if (reader.IsLinkValid(elementID))
				{
					switch (fieldTypeName)
					{
						case "BoundingDepthResults_DepthIn":
							double inUpstreamInverst = GetUpstreamInvertElevationInFeet(elementID, scenarioID);
							// GetDepthOverTime reads the hydraulic grade series through the field
							// manager's CivilStormDynamicEngine result field, not through the
							// broker that GetValue uses. It subtracts the invert of the matching
							// end.
							return GetDepthOverTime(elementID, scenarioID, "BoundingHydraulicGradeResults_HydraulicGradeLineIn", "BoundingHydraulicGradeResults", inUpstreamInverst);
						case "BoundingDepthResults_DepthOut":
							double outDownstreamInverst = GetDownstreamInvertElevationInFeet(elementID, scenarioID);
							return GetDepthOverTime(elementID, scenarioID, "BoundingHydraulicGradeResults_HydraulicGradeLineOut", "BoundingHydraulicGradeResults", outDownstreamInverst);
						default:
							// Here an unrecognised field name throws IndexOutOfRangeException
							// instead of returning a NaN array.
							throw new IndexOutOfRangeException();
					}
				}
				else
				{
					return NaNDoubleArray(scenarioID);
				}
			}
			return NaNDoubleArray(scenarioID);
		}

		/// <summary>
		/// Gets the gutter detail output reader for the scenario and a bounding-depth section
		/// broker over it. An element with no valid gutter results gives NaN.
		/// </summary>
		private object GetSectionalGutterValueAtTimeStep(int elementID, int timeStep, int scenarioID, string fieldTypeName)
		{
			GutterDetailsOutputReader reader = GetGutterResultOutputReader(scenarioID);
			BoundingGutterSectionResultsDataBroker boundingGutterSectionResultsDataBroker = BoundingGutterSectionResultsDataBroker.GetBoundingDepthDataBroker(reader);
			if (boundingGutterSectionResultsDataBroker.HasValidGutterResults(elementID))
			{
				return boundingGutterSectionResultsDataBroker.GetValue(fieldTypeName, elementID, timeStep);
			}

			return double.NaN;
		}

		private Array GetSectionalValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
		{
			GutterDetailsOutputReader reader = GetGutterResultOutputReader(scenarioID);
			BoundingGutterSectionResultsDataBroker boundingGutterSectionResultsDataBroker = BoundingGutterSectionResultsDataBroker.GetBoundingDepthDataBroker(reader);
			if (boundingGutterSectionResultsDataBroker.HasValidGutterResults(elementID))
			{
				// The section broker receives a factory for a NaN series rather than a ready
				// array, so the array is built only if the broker calls the factory.
				return boundingGutterSectionResultsDataBroker.GetValuesOverTime(fieldTypeName, elementID, () => NaNDoubleArray(scenarioID));
			}

			return NaNDoubleArray(scenarioID);
		}		

		/// <summary>
		/// Finds the link leaving a pond-outlet headwall in the scenario's active topology
		/// alternative. It takes the first outgoing polyline-type link if there is one, otherwise
		/// the first incoming one. Callers treat an ID of 0 or less as no link.
		/// </summary>
		private int GetPondOuletLink(int scenarioID, int pondOutletHeadwallNodeID)
		{
			int outletLinkID = 0;
			// Only element types drawn as polylines are passed to the topology searches, so point
			// elements are never returned as links.
			HmIDCollection linkIDs = GetSupportedLinkTypes();
			IScenario scenario = (IScenario)ResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);
			int canalAlt = scenario.AlternativeID((int)AlternativeType.HMIActiveTopologyAlternative);
			IDomainDataSetSearch domainSearch = ResultDataConnection.DomainDataSet as IDomainDataSetSearch;
			HmIDCollection ids = domainSearch.GetOutcomingLinkIDsFromNode(pondOutletHeadwallNodeID, canalAlt, linkIDs);
			if (ids.Count > 0)
			{
				outletLinkID = ids[0];
			}
			else
			{
				HmIDCollection incids = domainSearch.GetIncomingLinkIDsToNode(pondOutletHeadwallNodeID, canalAlt, linkIDs);
				outletLinkID = incids[0];
			}
			return outletLinkID;
		}
		/// <summary>
		/// Returns a per-step dictionary of depths for a batch of nodes. A batch of outfalls,
		/// judged by its first ID, returns null. Otherwise the bolted tops and inverts are gathered
		/// once and passed to the overload below.
		/// </summary>
		private IHmIDToDoubleDictionary GetNodeDepths(DWOutputReader reader, HmIDCollection ids, int scenarioID, int timeStep)
		{
			if (IsOutfallCollection(ids))
			{
				return null;
			}

			double[] boltedTops;
			GetBoltedManholeTops(ids, scenarioID, out boltedTops);
			double[] inverts;
			GetNodeInverts(ids, scenarioID, out inverts);
			return GetNodeDepths(reader, ids, timeStep, boltedTops, inverts);
		}
		/// <summary>
		/// Reads the step's hydraulic grade for all IDs in one call, then overwrites each entry
		/// with a depth in place. boltedManholeTops and inverts must line up index for index with
		/// ids.
		/// </summary>
		private IHmIDToDoubleDictionary GetNodeDepths(DWOutputReader reader, HmIDCollection ids, int timeStep, double[] boltedManholeTops, double[] inverts)
		{
			IHmIDToDoubleDictionary depths = null;
			// Files whose header version is 108 or above are read through the NodeRENDATIA node
			// result. Older files are read through the section elevation field.
			if (reader.Header.Version >= 108)
			{
				depths = reader.NodeResults.GetDoubleNodeResults(timeStep, ids, NodeResultFields.NodeRENDATIA);
			}
			else
			{
				depths = reader.NodeResults.GetDoubleNodeResults(timeStep, ids, SectionResultFields.Elevation);
			}
			for (int i = 0; i < ids.Count; i++)
			{
				// double.MinValue is the marker that GetBoltedManholeTops writes for nodes that
				// are not bolted manholes.
				if (boltedManholeTops[i] == double.MinValue)
				{
					//non-bolted manhole-compute depth from invert and result
					depths[ids[i]] = depths[ids[i]] - inverts[i];
				}
				else
				{
					// For a bolted manhole the depth is capped at top minus invert. For example,
					// with top 105 and invert 100, a grade of 107 gives 5 and a grade of 103 gives
					// 3.
					depths[ids[i]] = GetBoltedManholeDepth(boltedManholeTops[i], inverts[i], depths[ids[i]]);
				}
			}

			return depths;
		}

		/// <summary>
		/// Scans every time step and every node for the smallest and largest depth. A batch of
		/// outfalls goes through GetMinMaxFromOverTimeMethods with DepthIn instead, and that call's
		/// result is returned. Otherwise the method returns true.
		/// </summary>
		private bool GetNodeMinMax(int scenarioID, HmIDCollection ids, out double max, out double min)
		{
			DWOutputReader outReader = FLDResultDataConnection.OutputReader(scenarioID);
			max = double.MinValue;
			min = double.MaxValue;
			if (IsOutfallCollection(ids))
			{
				return GetMinMaxFromOverTimeMethods(scenarioID, ids, "BoundingDepthResults_DepthIn", out max, out min);
			}

			double[] boltedManholeTops;
			GetBoltedManholeTops(ids, scenarioID, out boltedManholeTops);
			double[] inverts;
			GetNodeInverts(ids, scenarioID, out inverts);
			// Bolted tops and inverts are fetched once, outside the step loop, and reused for
			// every step.
			for (int timeStep = 0; timeStep < outReader.Footer.NumberOfTimeSteps; timeStep++)
			{
				IHmIDToDoubleDictionary depths = GetNodeDepths(outReader, ids, timeStep, boltedManholeTops, inverts);
				for (int i = 0; i < ids.Count; i++)
				{
					double value = depths[ids[i]];
					max = Math.Max(value, max);
					min = Math.Min(value, min);
				}
			}
			// max starts at double.MinValue and min at double.MaxValue. If there are no time steps
			// or no IDs, max is untouched and both are set to 0.0 instead of keeping the extreme
			// start values.
			if (max == double.MinValue)
			{
				max = min = 0.0;
			}
			return true;
		}
		/// <summary>
		/// Runs the same step-by-node scan as GetNodeMinMax, but over raw hydraulic grades with no
		/// invert subtracted. A batch of outfalls is read through
		/// StandardNodeResults_HydraulicGrade over time. The same 0.0 fallback applies when nothing
		/// was scanned.
		/// </summary>
		private bool GetRENDATIAMinMax(int scenarioID, HmIDCollection ids, out double max, out double min)
		{
			DWOutputReader outReader = FLDResultDataConnection.OutputReader(scenarioID);
			max = double.MinValue;
			min = double.MaxValue;
			if (IsOutfallCollection(ids))
			{
				return GetMinMaxFromOverTimeMethods(scenarioID, ids, "StandardNodeResults_HydraulicGrade", out max, out min);
			}

			for (int timeStep = 0; timeStep < outReader.Footer.NumberOfTimeSteps; timeStep++)
			{
				IHmIDToDoubleDictionary hydraulicGrades = null;
				if (outReader.Header.Version >= 108)
				{
					hydraulicGrades = outReader.NodeResults.GetDoubleNodeResults(timeStep, ids, NodeResultFields.NodeRENDATIA);
				}
				else
				{
					hydraulicGrades = outReader.NodeResults.GetDoubleNodeResults(timeStep, ids, SectionResultFields.Elevation);
				}

				for (int i = 0; i < ids.Count; i++)
				{
					double value = hydraulicGrades[ids[i]];
					max = Math.Max(value, max);
					min = Math.Min(value, min);
				}
			}
			if (max == double.MinValue)
			{
				max = min = 0.0;
			}
			return true;
		}
		/// <summary>
		/// Only headwalls and outfalls are checked. The BoundaryConditionType value is cast to
		/// BoundaryConditionTypeEnum, so it must be present. When that value is BoundaryElementType
		/// and the element field is not null, the stored ID is returned. Every other case returns
		/// 0.
		/// </summary>
		private int BoundaryElementOutfall( int elementID, int scenarioID )
		{
			DomainElementType domainType = (DomainElementType)ResultDataConnection.DomainDataSet.DomainElementTypeID( elementID );
			if( domainType == DomainElementType.Headwall || domainType == DomainElementType.OutfallNode )
			{
				IDomainElementManager manager = ResultDataConnection.DomainDataSet.DomainElementManager( (int)domainType );
				IField boundaryType = manager.DomainElementField("BoundaryConditionType", "BoundaryCondition");
				BoundaryConditionTypeEnum boundaryConditionType = (BoundaryConditionTypeEnum)boundaryType.GetValue( elementID );
				if( boundaryConditionType == BoundaryConditionTypeEnum.BoundaryElementType )
				{
					IField boundaryElementField = manager.DomainElementField("BoundaryElementType_ElementID", "BoundaryCondition");
					object boundaryElementID = boundaryElementField.GetValue( elementID );
					if( boundaryElementID != null )
					{
						return (int)boundaryElementID;
					}
				}
			}
			return 0;
		}

		/// <summary>
		/// Converts a hydraulic grade series into depths for one node. The bolted check runs once,
		/// so every step uses the same rule. A bolted manhole clamps each grade at the node top
		/// before subtracting the bottom; other nodes subtract the bottom only. No zero floor is
		/// applied, so callers add one where they need it.
		/// </summary>
		private double[] GetDepthsFromHGLs(int elementID, int scenarioID, double[] hgls)
		{
			double[] depths = new double[hgls.Length];
			if (IsBoltedManhole(elementID, scenarioID))
			{
				double topZ, bottomZ;
				// GetTopAndBottomOfNode returns bottom first, then top, both requested in feet.
				GarvivikLibrary.GetTopAndBottomOfNode(elementID, ResultDataConnection.DomainDataSet, UnitConversionManager.UnitIndex.Feet, scenarioID, out bottomZ, out topZ);
				for (int i = 0; i < depths.Length; i++)
				{
					depths[i] = GetBoltedManholeDepth(topZ, bottomZ, hgls[i]);
				}
			}
			else
			{
				double bottom = GetInvertElevation(elementID, scenarioID);
				for (int i = 0; i < depths.Length; i++)
				{
					depths[i] = Convert.ToDouble(hgls[i], System.Globalization.CultureInfo.InvariantCulture) - bottom;
				}
			}
			return depths;
		}

		/// <summary>
		/// Single-value form of GetDepthsFromHGLs. For example, an unbolted node with invert 100.0
		/// and grade 101.2 gives a depth of about 1.2, and a grade below the invert gives a
		/// negative depth.
		/// </summary>
		private double GetDepthFromRENDATIA(int elementID, int scenarioID, double rendatia)
		{
			if (IsBoltedManhole(elementID, scenarioID))
			{
				double topZ, bottomZ;
				GarvivikLibrary.GetTopAndBottomOfNode(elementID, ResultDataConnection.DomainDataSet, UnitConversionManager.UnitIndex.Feet, scenarioID, out bottomZ, out topZ);
				return GetBoltedManholeDepth(topZ, bottomZ, rendatia);
			}
			return rendatia - GetInvertElevation(elementID, scenarioID);
		}
		/// <summary>
		/// Caps the water surface at the manhole top. Above the top, the depth is top minus bottom.
		/// Otherwise it is grade minus bottom, which is negative when the grade lies below the
		/// bottom.
		/// </summary>
		private double GetBoltedManholeDepth(double top, double bottom, double rendatia)
		{
			if (rendatia > top)
			{
				return (top - bottom);
			}
			else
			{
				return (rendatia - bottom);
			}
		}
		/// <summary>
		/// Inverts are filled in the same order as ids, so later loops can pair them by index.
		/// </summary>
		private void GetNodeInverts(HmIDCollection ids, int scenarioID, out double[] inverts)
		{
			inverts = new double[ids.Count];
			for (int i = 0; i < ids.Count; i++)
			{
				inverts[i] = GetInvertElevation(ids[i], scenarioID);
			}
		}
		/// <summary>
		/// Non-bolted entries get double.MinValue as a marker, because a real top elevation is
		/// never expected to equal it.
		/// </summary>
		private void GetBoltedManholeTops(HmIDCollection ids, int scenarioID, out double[] boltedTops)
		{
			boltedTops = new double[ids.Count];
			for (int i = 0; i < ids.Count; i++)
			{
				if (IsBoltedManhole(ids[i], scenarioID))
				{
					boltedTops[i] = GetNodeTopElevation(ids[i], scenarioID);
				}
				else
				{
					boltedTops[i] = double.MinValue;
				}
			}
		}
		/// <summary>
		/// Only manhole elements can be bolted. For a manhole, the scenario's physical alternative
		/// is made current on the shared FieldCache before the bolted flag is read, so the flag
		/// matches that scenario. The cache stays on that alternative afterwards.
		/// </summary>
		private bool IsBoltedManhole(int elementID, int scenarioID)
		{
			DomainElementType type = (DomainElementType)ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);
			if (type != DomainElementType.ManholeElementManager)
			{
				return false;
			}
			IScenario scen = (IScenario)ResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);
			int physAlt = scen.AlternativeID((int)AlternativeType.PhysicalAlternative);
			FieldCache.SetCurrentAlternativeID(AlternativeType.PhysicalAlternative, physAlt);
			return (bool)FieldCache[IS_BOLTED_FLD].GetValue(elementID);
		}

		/// <summary>
		/// GarvivikLibrary supplies both the bottom and the top of a node, each requested in feet.
		/// </summary>
		private double GetInvertElevation(int elementID, int scenarioID)
		{
			return GarvivikLibrary.GetBottomOfNode(elementID, ResultDataConnection.DomainDataSet, UnitConversionManager.UnitIndex.Feet, scenarioID);
		}
		private double GetNodeTopElevation(int elementID, int scenarioID)
		{
			return GarvivikLibrary.GetTopOfNode(elementID, ResultDataConnection.DomainDataSet, UnitConversionManager.UnitIndex.Feet, scenarioID);
		}
		/// <summary>
		/// Only the first ID is looked at, so a batch is assumed to hold a single element type.
		/// </summary>
		private bool IsOutfallCollection(HmIDCollection ids)
		{
			return ResultDataConnection.DomainDataSet.DomainElementTypeID(ids[0]) == (int)DomainElementType.OutfallNode;
		}

		/// <summary>
		/// Gathers every polyline link that enters or leaves the outfall in the active topology
		/// alternative. If any of them is a gutter, unit inlet or catch basin inflow element, the
		/// scan stops there. The depth then comes from the outfall's section elevation result for
		/// the step, converted through GetDepthFromRENDATIA.
		/// </summary>
		private double GetDepthAtOutfall(int elementID, int scenarioID, int timeStep, DWOutputReader outReader)
		{
			IScenario scenario = (IScenario)ResultDataConnection.DomainDataSet.ScenarioManager.Element( scenarioID );
			int nodeAltID = scenario.AlternativeID( (int)AlternativeType.HMIActiveTopologyAlternative );
			int linkAltID = scenario.AlternativeID( (int)AlternativeType.HMIActiveTopologyAlternative );
			IField activeTopologyField = ResultDataConnection.DomainDataSet.FieldManager.AlternativeField("HMIActiveTopologyIsActive", (int)AlternativeType.HMIActiveTopologyAlternative, (int)DomainElementType.GutterLinkElementManager, linkAltID );
			IDomainDataSet dset=ResultDataConnection.DomainDataSet;
			HmIDCollection linkIDs = GetSupportedLinkTypes();
			IDomainDataSetSearch domainSearch = dset as IDomainDataSetSearch;
			HmIDCollection incomingLinkIDs = domainSearch.GetIncomingLinkIDsToNode( elementID, nodeAltID, linkIDs );
			HmIDCollection ids = incomingLinkIDs;
			HmIDCollection outgoingLinkIDs = domainSearch.GetOutcomingLinkIDsFromNode( elementID, nodeAltID, linkIDs );
			// ids and incomingLinkIDs are the same object, so the outgoing IDs are appended to the
			// incoming collection itself.
			ids.AddRange( outgoingLinkIDs );
			bool haveGutter = true;
			System.Collections.ArrayList activeGutters = new System.Collections.ArrayList( ids.Count );
			double activeMax = double.NaN;
			for( int i = 0; i < ids.Count; i++ )
			{
				int id = ids[i];
				DomainElementType domType=(DomainElementType)dset.DomainElementTypeID(id);
				if(domType==DomainElementType.GutterLinkElementManager||domType==DomainElementType.UnitInlet|| domType==DomainElementType.CatchBasinInflowNode)
				{
					haveGutter = false;
					break;
				}
				if(domType!=DomainElementType.GutterLinkElementManager)
					continue;
				bool activeTopology = (bool)activeTopologyField.GetValue( id );
				if( activeTopology )
				{
					activeGutters.Add( id );
					double gutter = outReader.LinkResults.GetDoubleGutterResult( timeStep, id, GutterResultFields.StartFlowDepth );
					if( activeGutters.Count == 1 )
					{
						activeMax = gutter;
					}
					else if( gutter > activeMax )
					{
						activeMax = gutter;
					}
				}
			}
			if( haveGutter )
			{
				return activeMax;
			}
			return GetDepthFromRENDATIA( elementID, scenarioID, outReader.NodeResults.GetDoubleNodeResult( timeStep, elementID, SectionResultFields.Elevation ) );
		}

		/// <summary>
		/// Computes the outfall depth series. Its field lookups use the element type of elementID,
		/// so tailwater headwalls can come through here as well. A time-elevation boundary takes
		/// the grade series from GetRENDATIAAtOutfallsOverTime and subtracts the
		/// Physical_InvertElevation read under the physical alternative. Any other boundary scans
		/// the connected links as GetDepthAtOutfall does.
		/// </summary>
		private double[] GetDepthAtOutfallsOverTime(int elementID, int scenarioID, DWOutputReader outReader)
		{
			DomainElementType outfallDeEleType=(DomainElementType)ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);
			IScenario scenario = (IScenario)ResultDataConnection.DomainDataSet.ScenarioManager.Element( scenarioID );
			int nodeAltID = scenario.AlternativeID( (int)AlternativeType.HMIActiveTopologyAlternative );
			int outfallAltID = scenario.AlternativeID( (int)AlternativeType.BoundaryConditionAlternative );
			int physAltID = scenario.AlternativeID( (int)AlternativeType.PhysicalAlternative );
			int linkAltID = scenario.AlternativeID( (int)AlternativeType.HMIActiveTopologyAlternative );
			
			IField activeTopologyField = ResultDataConnection.DomainDataSet.FieldManager.AlternativeField("HMIActiveTopologyIsActive", (int)AlternativeType.HMIActiveTopologyAlternative, (int)DomainElementType.GutterLinkElementManager, linkAltID );
			IField boundaryConditionTimeElevationCurves = ResultDataConnection.DomainDataSet.FieldManager.AlternativeField("BoundaryConditionType", (int)AlternativeType.BoundaryConditionAlternative, (int)outfallDeEleType, outfallAltID);
			IUnitizedField invertField = (IUnitizedField)ResultDataConnection.DomainDataSet.FieldManager.AlternativeField("Physical_InvertElevation", (int)AlternativeType.PhysicalAlternative, (int)outfallDeEleType, physAltID);
			IDomainDataSet dset=ResultDataConnection.DomainDataSet;
			HmIDCollection linkIDs = GetSupportedLinkTypes();
			IDomainDataSetSearch domainSearch = dset as IDomainDataSetSearch;
			HmIDCollection incomingLinkIDs = domainSearch.GetIncomingLinkIDsToNode( elementID, nodeAltID, linkIDs );
			HmIDCollection ids = incomingLinkIDs;
			HmIDCollection outgoingLinkIDs = domainSearch.GetOutcomingLinkIDsFromNode( elementID, nodeAltID, linkIDs );
			ids.AddRange( outgoingLinkIDs );
			bool haveGutter = true;
			bool hasBoundaryConditionCurives = false;
			hasBoundaryConditionCurives = (BoundaryConditionTypeEnum)boundaryConditionTimeElevationCurves.GetValue( elementID ) == BoundaryConditionTypeEnum.TimeElevationType;
			if( ! hasBoundaryConditionCurives )
			{
				System.Collections.ArrayList activeGutters = new System.Collections.ArrayList( ids.Count );
				System.Collections.ArrayList gutterTimeStepResults = new System.Collections.ArrayList( ids.Count );
				for (int i = 0; i < ids.Count; i++ )
				{
					int id = ids[i];
					DomainElementType domType=(DomainElementType)dset.DomainElementTypeID(id);
					if(domType==DomainElementType.GutterLinkElementManager||domType==DomainElementType.UnitInlet|| domType==DomainElementType.CatchBasinInflowNode)
					{
						haveGutter = false;
						break;
					}
					if(domType!=DomainElementType.GutterLinkElementManager)
						continue;
					bool activeTopology = (bool)activeTopologyField.GetValue( id );
					if( activeTopology )
					{
						activeGutters.Add( id );
						double[] gutterResults = outReader.LinkResults.GetDoubleGutterResultOverTime( id, GutterResultFields.StartFlowDepth );
						gutterTimeStepResults.Add( gutterResults );
					}
				}
				if( ! haveGutter )
				{
					// When a gutter, unit inlet or catch basin inflow link is found, the node's
					// elevation series is converted to depths through GetDepthsFromHGLs.
					return GetDepthsFromHGLs( elementID, scenarioID, outReader.NodeResults.GetDoubleNodeResultOverTime( elementID, SectionResultFields.Elevation ) );
				}
				else
				{
					if( gutterTimeStepResults.Count > 0 )
					{
						double[] results = new double[ ResultDataConnection.TimeStepsInSeconds( scenarioID ).Length ];
						for( int timeStep = 0; timeStep < results.Length; timeStep++ )
						{
							double activeMax=0.0;
							for( int gutter = 0; gutter < gutterTimeStepResults.Count; gutter++ )
							{
								double value = ((double[])gutterTimeStepResults[gutter])[timeStep];
								if( gutter == 0 )
								{
									activeMax = value;
								}
								else if( value > activeMax )
								{
									activeMax = value;
								}
							}
							results[timeStep] = activeMax;
						}
						return results;
					}
					else
					{
						// If no gutter series were collected, the result is a NaN array.
						return NaNDoubleArray( scenarioID );
					}
				}
			}
			else
			{
				// For example, an invert of 10.0 and grades of 12.5 and 11.0 give depths of 2.5
				// and 1.0. No zero floor is applied.
				double zvalue = invertField.GetDoubleValue(elementID);
				double[] hgls= GetRENDATIAAtOutfallsOverTime( elementID, scenarioID, outReader );
				double[] depths=new double[hgls.Length];
				for(int i =0;i<hgls.Length;i++)
				{
					depths[i]=hgls[i]-zvalue;
				}
				return depths;
			}
		}

		/// <summary>
		/// Builds a hydraulic grade series for an outfall, with field lookups fixed to the outfall
		/// node type. The same connected-link scan chooses the path. When a gutter, unit inlet or
		/// catch basin inflow link is found, a time-elevation boundary is sampled from its curve,
		/// and any other boundary returns the node's section elevation series.
		/// </summary>
		private double[] GetRENDATIAAtOutfallsOverTime(int elementID, int scenarioID, DWOutputReader outReader)
		{
			IScenario scenario = (IScenario)ResultDataConnection.DomainDataSet.ScenarioManager.Element( scenarioID );
			int nodeAltID = scenario.AlternativeID( (int)AlternativeType.HMIActiveTopologyAlternative );
			int outfallAltID = scenario.AlternativeID( (int)AlternativeType.BoundaryConditionAlternative );
			int physAltID = scenario.AlternativeID( (int)AlternativeType.PhysicalAlternative );
			int linkAltID = scenario.AlternativeID( (int)AlternativeType.HMIActiveTopologyAlternative );
			IField activeTopologyField = ResultDataConnection.DomainDataSet.FieldManager.AlternativeField("HMIActiveTopologyIsActive", (int)AlternativeType.HMIActiveTopologyAlternative, (int)DomainElementType.GutterLinkElementManager, linkAltID );
			IField boundaryConditionTimeElevationCurves = ResultDataConnection.DomainDataSet.FieldManager.AlternativeField("BoundaryConditionType", (int)AlternativeType.BoundaryConditionAlternative, (int)DomainElementType.OutfallNode, outfallAltID );
			IUnitizedField invertField = (IUnitizedField)ResultDataConnection.DomainDataSet.FieldManager.AlternativeField("Physical_InvertElevation", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.OutfallNode, physAltID );
			IDomainDataSet dset=ResultDataConnection.DomainDataSet;
			HmIDCollection linkIDs = GetSupportedLinkTypes();
			IDomainDataSetSearch domainSearch = dset as IDomainDataSetSearch;
			HmIDCollection incomingLinkIDs = domainSearch.GetIncomingLinkIDsToNode( elementID, nodeAltID, linkIDs );
			HmIDCollection ids = incomingLinkIDs;
			HmIDCollection outgoingLinkIDs = domainSearch.GetOutcomingLinkIDsFromNode( elementID, nodeAltID, linkIDs );
			ids.AddRange( outgoingLinkIDs );
			bool haveGutter = true;
			bool hasBoundaryConditionCurives = false;
			hasBoundaryConditionCurives = (BoundaryConditionTypeEnum)boundaryConditionTimeElevationCurves.GetValue( elementID ) == BoundaryConditionTypeEnum.TimeElevationType;
			System.Collections.ArrayList activeGutters = new System.Collections.ArrayList( ids.Count );
			System.Collections.ArrayList gutterTimeStepResults = new System.Collections.ArrayList( ids.Count );
			for (int i = 0; i < ids.Count; i++ )
			{
				int id = ids[i];
				DomainElementType domType=(DomainElementType)dset.DomainElementTypeID(id);
				if(domType==DomainElementType.GutterLinkElementManager||domType==DomainElementType.UnitInlet|| domType==DomainElementType.CatchBasinInflowNode)
				{
					haveGutter = false;
					break;
				}
				if(domType!=DomainElementType.GutterLinkElementManager)
					continue;
				bool activeTopology = (bool)activeTopologyField.GetValue( id );
				if( activeTopology )
				{
					activeGutters.Add( id );
					double[] gutterResults = outReader.LinkResults.GetDoubleGutterResultOverTime( id, GutterResultFields.StartFlowDepth );
					gutterTimeStepResults.Add( gutterResults );
				}
			}
			if( ! haveGutter )
			{
				if( hasBoundaryConditionCurives )
				{
					// The curve is a collection field. Its point count and the tide time and
					// elevation of each point are read through the collection manager, indexed by
					// point number.
					IField timeElevationCurveField = ResultDataConnection.DomainDataSet.FieldManager.AlternativeField("TimeElevationCurve", (int)AlternativeType.BoundaryConditionAlternative, (int)DomainElementType.OutfallNode, outfallAltID );
					ICollectionFieldListManager curveManager = (ICollectionFieldListManager)timeElevationCurveField.GetValue( elementID );
					int pointCount = curveManager.Count;
					// The working units are set to seconds and feet before reading. This lets the
					// curve times line up with TimeStepsInSeconds and the elevations with the
					// feet-based node tops.
					IField tideTimeField = curveManager.Field("TimeElevationCurve_TideTime");
					((IUnitizedField)tideTimeField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;
					IField tideElevationField = curveManager.Field("TimeElevationCurve_TideElevation");
					((IUnitizedField)tideElevationField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					double[] tideElevations = new double[pointCount];
					double[] tideTimes = new double[pointCount];
					double[] curveHydraulicGrades = new double[ ResultDataConnection.TimeStepsInSeconds(scenarioID).Length ];
					for( int point = 0; point < pointCount; point++ )
					{
						tideElevations[point] = (double)tideElevationField.GetValue( point );
						tideTimes[point] = (double)tideTimeField.GetValue( point );
					}
					for( int timeStep = 0; timeStep < curveHydraulicGrades.Length; timeStep++ )
					{
						// Each scenario time step, in seconds, is passed with the curve arrays to
						// Interpolator.Linear. Its first output becomes that step's grade and the
						// second is discarded.
						double time = ResultDataConnection.TimeStepsInSeconds(scenarioID)[timeStep];
						double interpolatedElevation = double.NaN;
						double ignored = double.NaN;
						Interpolator.Linear( tideTimes, tideElevations, time, ref interpolatedElevation, ref ignored );
						curveHydraulicGrades[timeStep] = interpolatedElevation;
					}
					return curveHydraulicGrades;
				}
				return outReader.NodeResults.GetDoubleNodeResultOverTime( elementID, SectionResultFields.Elevation );
			}
			else
			{
				if( gutterTimeStepResults.Count > 0 )
				{
					double elevation = GetNodeTopElevation( elementID, scenarioID );
					double[] hydraulicGradeLines=new double[ ResultDataConnection.TimeStepsInSeconds(scenarioID).Length ];;
					for( int timeStep = 0; timeStep < hydraulicGradeLines.Length; timeStep++ )
					{
						double activeMax = 0.0;
						for( int gutter = 0; gutter < gutterTimeStepResults.Count; gutter++ )
						{
							double value = ((double[])gutterTimeStepResults[gutter])[timeStep];
							if( gutter == 0 )
							{
								activeMax = value;
							}
							else if( value > activeMax )
							{
								activeMax = value;
							}
						}
						hydraulicGradeLines[timeStep] = activeMax + elevation;
					}
					return hydraulicGradeLines;
				}
				else
				{
					// If no gutter series were collected, the grade series is all NaN.
					return NaNDoubleArray( scenarioID );
				}
			}
		}
		/// <summary>
		/// Single-step form of the outfall grade scan, using the same link gathering and the same
		/// classification of link types.
		/// </summary>
		private double GetRENDATIAAtOutfall(int elementID, int scenarioID, int timeStep, DWOutputReader outReader)
		{
			IScenario scenario = (IScenario)ResultDataConnection.DomainDataSet.ScenarioManager.Element( scenarioID );
			int nodeAltID = scenario.AlternativeID( (int)AlternativeType.HMIActiveTopologyAlternative );
			int linkAltID = scenario.AlternativeID( (int)AlternativeType.HMIActiveTopologyAlternative );
			IField activeTopologyField = ResultDataConnection.DomainDataSet.FieldManager.AlternativeField("HMIActiveTopologyIsActive", (int)AlternativeType.HMIActiveTopologyAlternative, (int)DomainElementType.GutterLinkElementManager, linkAltID );
			IDomainDataSet dset=ResultDataConnection.DomainDataSet;
			HmIDCollection linkIDs = GetSupportedLinkTypes();
			IDomainDataSetSearch domainSearch = dset as IDomainDataSetSearch;
			HmIDCollection incomingLinkIDs = domainSearch.GetIncomingLinkIDsToNode( elementID, nodeAltID, linkIDs );
			HmIDCollection ids = incomingLinkIDs;
			HmIDCollection outgoingLinkIDs = domainSearch.GetOutcomingLinkIDsFromNode( elementID, nodeAltID, linkIDs );
			ids.AddRange( outgoingLinkIDs );
			bool haveGutter = true;
			System.Collections.ArrayList activeGutters = new System.Collections.ArrayList( ids.Count );
			double activeMax = double.NaN;
			for( int i = 0; i < ids.Count; i++ )
			{
				int id = ids[i];
				DomainElementType domType=(DomainElementType)dset.DomainElementTypeID(id);
				if(domType==DomainElementType.GutterLinkElementManager||domType==DomainElementType.UnitInlet|| domType==DomainElementType.CatchBasinInflowNode)
				{
					haveGutter = false;
					break;
				}
				if(domType!=DomainElementType.GutterLinkElementManager)
					continue;
				bool activeTopology = (bool)activeTopologyField.GetValue( id );
				if( activeTopology )
				{
					activeGutters.Add( id );
					double gutter = outReader.LinkResults.GetDoubleGutterResult( timeStep, id, GutterResultFields.StartFlowDepth );
					if( activeGutters.Count == 1 )
					{
						activeMax = gutter;
					}
					else if( gutter > activeMax )
					{
						activeMax = gutter;
					}
				}
			}
			if( haveGutter && activeMax != double.NaN )
			{
				double elevation = GetNodeTopElevation( elementID, scenarioID );
				return activeMax + elevation;
			}
			else if( haveGutter && activeMax == double.NaN )
			{
				return double.NaN;
			}
			// Reached when a gutter, unit inlet or catch basin inflow link is connected. The
			// outfall's section elevation result for the step is returned unchanged.
			return outReader.NodeResults.GetDoubleNodeResult( timeStep, elementID, SectionResultFields.Elevation );
		}
		/// <summary>
		/// Collects the IDs of every element type in the data set type whose shape is a polyline.
		/// The list is rebuilt on each call.
		/// </summary>
		private HmIDCollection GetSupportedLinkTypes()
		{
			IDomainDataSet dset=ResultDataConnection.DomainDataSet;
			DomainElementTypeCollection typs = dset.DomainDataSetType().DomainElementTypes(false);
			HmIDCollection results = new HmIDCollection();
			foreach (IDomainElementType typ in typs)
			{
				if (typ.DomainElementShapeType() == DomainElementShapeType.Polyline)
				{
					results.Add(typ.Id);
				}
			}
			return results;
		}

		/// <summary>
		/// Both end helpers call GetInvertElevationsInFeet and keep one of its outputs. Its out
		/// parameters come downstream first, then upstream.
		/// </summary>
		private double GetUpstreamInvertElevationInFeet( int elementID, int scenarioID )
		{
			double upstreamInvert, downstreamInvert;
			GetInvertElevationsInFeet( elementID, scenarioID, out downstreamInvert, out upstreamInvert );
			return upstreamInvert;
		}
		private double GetDownstreamInvertElevationInFeet( int elementID, int scenarioID )
		{
			double upstreamInvert, downstreamInvert;
			GetInvertElevationsInFeet( elementID, scenarioID, out downstreamInvert, out upstreamInvert );
			return downstreamInvert;
		}
		/// <summary>
		/// Reads the link's start and stop section inverts from the output and orients them to the
		/// direction shown to the user. If the link's direction matches it, start is upstream;
		/// otherwise the two swap. For example, a reversed link with start 100.0 and stop 98.5
		/// gives upstream 98.5 and downstream 100.0. The direction map is indexed by elementID and
		/// unboxed to bool, so the link must be present in it.
		/// </summary>
		private void GetInvertElevationsInFeet( int elementID, int scenarioID, out double downstreamInvert, out double upstreamInvert )
		{
			DWOutputReader reader = FLDResultDataConnection.OutputReader(scenarioID);
			double startInvert, stopInvert;
			FLDResultLibrary.GetStartAndStopSectionInverts( reader, elementID, out startInvert, out stopInvert );
			bool stopsameasui = (bool)reader.ElementIDIndexMap.LinkIdSameDirectionAsUIMap[elementID];
			if( stopsameasui )
			{
				upstreamInvert = startInvert;
				downstreamInvert = stopInvert;
			}
			else
			{
				upstreamInvert = stopInvert;
				downstreamInvert = startInvert;
			}
		}
		/// <summary>
		/// Returns the depth at one link end for one step: the bounding grade minus the given
		/// invert, held between zero and the closed link rise. For example, with rise 2.0 and
		/// invert 100.0, a grade of 102.5 gives 2.0, a grade of 101.2 gives about 1.2, and a grade
		/// of 99.0 gives 0.
		/// </summary>
		private double GetDepth(int elementID, int scenarioID, int timeStep, string rendatiaFieldName, double elevation)
		{
			IResultRecordDataBroker boundingHGLDB = ResultDataConnection.ResultRecordDataBroker("BoundingHydraulicGradeResults");
			double rendatia = (double)boundingHGLDB.GetValue(elementID, scenarioID, rendatiaFieldName, timeStep );
			double maxDepth = FLDResultLibrary.GetClosedLinkRise(FLDResultDataConnection, scenarioID, elementID);
			double depth = rendatia - elevation;
			if (depth > maxDepth)
			{
				depth = maxDepth;
			}
			else if (depth < 0)
			{
				depth = 0;
				rendatia = elevation;
			}
			return depth;
		}
		/// <summary>
		/// Series form of GetDepth, with the same limits of zero and the closed link rise at each
		/// step. The rise is fetched once per link. The named result field is looked up under
		/// CivilStormDynamicEngine and the given record type, and the as-cast to
		/// IResultTimeVariantField must produce a field.
		/// </summary>
		private double[] GetDepthOverTime(int elementID, int scenarioID, string rendatiaFieldName, string rendatiaResultRecordTypeName, double elevation)
		{
			IResultTimeVariantField rendatiaField = ResultDataConnection.DomainDataSet.FieldManager.ResultField(rendatiaFieldName, "CivilStormDynamicEngine", rendatiaResultRecordTypeName) as IResultTimeVariantField;
			double[] rendatia = (double[])rendatiaField.GetValuesOverTime(elementID, scenarioID);
			double maxDepth = FLDResultLibrary.GetClosedLinkRise(FLDResultDataConnection, scenarioID, elementID);
			double[] depth = new double[rendatia.Length];
			for ( int i = 0; i < rendatia.Length; i++)
			{
				depth[i] = rendatia[i] - elevation;
				if (depth[i] > maxDepth)
				{
					depth[i] = maxDepth;
				}
				else if (depth[i] < 0)
				{
					depth[i] = 0;
					rendatia[i] = elevation;
				}
			}
			return depth;
		}
	}
}
