/*
 * Implements the constraint, capacity, flooding and tracing queries of PredefinedQueries, each
 * returning an HmIDCollection of element ids that pass a test. The two parameterized queries check
 * a single query parameter, turn it into an existing element id and hand it to trace or isolate
 * helpers of the same class. The constraint queries load per-element fields in bulk with GetValues
 * and read Design alternative system settings for the active scenario. For each element marked for
 * design they pick local or system bounds and collect the ids whose results fall outside those
 * bounds. The capacity and bypass queries compare flow results against stored capacities or
 * against zero.
 */
#region Using Directives

using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Mapping;
using Syrofen.Mapping.Support;
using Syrofen.NetworkBuilder;
using Syrofen.Support.NumericalMethods.Interpolation;
using Syrofen.Support.Support;

#endregion

namespace Syrofen.Drawing.Domain
{
	///-----------------------------------------------------------------------
	/// <summary>
	/// Predefined queries to be used in the <see cref="PredefinedQueryEditorForm"/>
	/// </summary>
    public partial class PredefinedQueries : IPredefinedQueries
	{
		#region IPredefinedQueries Members

		///-------------------------------------------------------------------
		/// <summary>
		/// Get a collection of ids for the Trace Downstream analysis.	
		/// </summary>
		/// <param name="drawingQueryType">The type of query to use in the search.</param>
		/// <param name="project">Project to use in the search.</param>
		/// <param name="queryParameters">Search parameters required to determine valid data.</param>
		/// <param name="errorMessage">Error message out.</param>		
		/// <returns>HmIDCollection of ids.</returns>
		///-------------------------------------------------------------------
		public HmIDCollection FindTraceDownstreamIds(DrawingQueryType drawingQueryType, IDomainProject project, IQueryParameter[] queryParameters, out string errorMessage)
		{
			// Each early exit below returns an empty collection and leaves errorMessage null;
			// exactly one query parameter is accepted.
			errorMessage = null;
			if (queryParameters == null || queryParameters.Length != 1)
				return new HmIDCollection();

			int organizationId = (int)queryParameters[0].DefaultValue;

			// Both DBNull and null mean no element was chosen, so the query yields nothing instead
			// of casting the value.
			if (queryParameters[0].Value == DBNull.Value)
				return new HmIDCollection();

			if (queryParameters[0].Value == null)
				return new HmIDCollection();

			organizationId = (int)queryParameters[0].Value;

			// An id that is not in the domain data set ends the query with an empty result.
			if (!project.DomainDataSet.Exists(organizationId))
				return new HmIDCollection();
			
		
			// Water traces run on a network built from the data set; every other query type falls
			// through to GetTraceDownstreamIdsWithoutResults.
			if (drawingQueryType == DrawingQueryType.WaterTraceDownstream)
			{
				// A pressure pipe or gas pipe id is replaced by its stop node id, so the trace
				// starts from that node rather than from the link itself.
				if (project.DomainDataSet.DomainElementTypeID(organizationId) == (int)DomainElementType.PressurePipeElementManager
					|| project.DomainDataSet.DomainElementTypeID(organizationId) == (int)DomainElementType.GasPipe)
				{
					// The topology field is read through the base link manager, so the same field
					// serves both pipe types.
					IDomainElementManager feManager = project.DomainDataSet.DomainElementManager((int)DomainElementType.BaseLinkElementManager);
					IField stopNodeIdField = feManager.DomainElementField(
						"HMITopologyStopNodeID", "HMIDataSetTopology");
					organizationId = (int)stopNodeIdField.GetValue(organizationId);
				}				

				// The cast requires the project's ApplicationModel to be an
				// IMappingApplicationModel; otherwise it throws InvalidCastException before any
				// tracing starts.
				INetworkFactory factory = ((IMappingApplicationModel)project.ProjectManager.ApplicationModel).FactoryModel.NetworkFactory;
				NetworkBuilderBase mapNetworkBuilder = factory.NewNetworkBuilder(project.DomainDataSet);
				return GetTraceDownstreamIds(project, mapNetworkBuilder, organizationId, project.DomainDataSet);
			}

			else if (project.DomainDataSet.DomainElementTypeID(organizationId) == (int)DomainElementType.ConduitElementManager
				|| project.DomainDataSet.DomainElementTypeID(organizationId) == (int)DomainElementType.ChannelElementManager)
			{
				// For non-water queries, conduit and channel ids are likewise swapped for their
				// stop node id; any other element type is traced from the id as given.
				IDomainElementManager feManager = project.DomainDataSet.DomainElementManager((int)DomainElementType.BaseLinkElementManager);
				IField stopNodeIdField = feManager.DomainElementField(
					"HMITopologyStopNodeID", "HMIDataSetTopology");
				organizationId = (int)stopNodeIdField.GetValue(organizationId);
			}
			
			return GetTraceDownstreamIdsWithoutResults(project, organizationId);
		}

		/// <summary>
		/// Flags each conduit marked for design whose slope result lies outside its slope bounds by
		/// more than CONSTRAINT_TOLERANCE, and returns an empty collection when the active scenario
		/// has no slope results.
		/// </summary>
		public HmIDCollection FindFailsSlopeConstraints(IDomainProject project)
		{
			HmIDCollection conduits = new HmIDCollection();
			IDomainElementManager manager = project.DomainDataSet.DomainElementManager( (int)DomainElementType.ConduitElementManager );
			HmIDCollection ids = manager.ElementIDs();
			IField designedField = manager.DomainElementField("Design_DesignConduit", "Design");
			IField shapeField = manager.DomainElementField("ConduitShape", "Physical");
			IField riseField = manager.DomainElementField("ConduitRise", "Physical");
			IField diameterField = manager.DomainElementField("ConduitDiameter", "Physical");
			IField constrainedField = manager.DomainElementField("Design_SpecifyLocalConduitConstraint", "Design");
			IField slopeField = manager.ResultField("DerivedLinkResults_Slope", "DerivedLinkResults");
			// Without slope results for the active scenario there is nothing to compare, so the
			// query returns before any system settings are read.
			if( !((IResultField)slopeField).HasResults( project.DomainDataSet.ScenarioManager.ActiveScenarioID ) )
			{
				return new HmIDCollection();
			}
			IField localMinField = manager.DomainElementField("Design_LocalMinSlope", "Design");
			IField localMaxField = manager.DomainElementField("Design_LocalMaxSlope", "Design");
			// System-wide bounds live on the Design alternative used by the active scenario; altID
			// selects that alternative's record for every system field read below.
			int altID = ((IScenario)project.DomainDataSet.ScenarioManager.Element( project.DomainDataSet.ScenarioManager.ActiveScenarioID ) ).AlternativeID("Design");
			IField systemTypeField = project.DomainDataSet.AlternativeManager("Design").SystemRecordField("SystemSlopeConstraintType");
			IField systemMinField = project.DomainDataSet.AlternativeManager("Design").SystemRecordField("Design_SystemMinSlope");
			IField systemMaxField = project.DomainDataSet.AlternativeManager("Design").SystemRecordField("Design_SystemMaxSlope");
			// The slope-versus-rise table is a collection held in the system record; its rows are
			// read by index, starting at row 0.
			ICollectionFieldListManager systemTableManager = (ICollectionFieldListManager) project.DomainDataSet.AlternativeManager("Design").SystemRecordField("SystemSlopeVersusRiseTable").GetValue( altID );
			IField systemTableMinField = systemTableManager.Field( "SystemSlopeVersusRiseTable_MinimumSlope" );
			IField systemTableMaxField = systemTableManager.Field( "SystemSlopeVersusRiseTable_MaximumSlope" );
			IField systemTableRiseField = systemTableManager.Field( "SystemSlopeVersusRiseTable_Rise" );
			// A systemType of 0 selects the single system minimum and maximum; any other value
			// selects the rise table.
			int systemType = (int)systemTypeField.GetValue( altID );
			double systemMin = (double)systemMinField.GetValue( altID );
			double systemMax = (double)systemMaxField.GetValue( altID );
			// Values are fetched once for all conduits and then looked up by id in the loop;
			// shape, rise and diameter are still read per element inside the table branch.
			IDictionary designed = designedField.GetValues(ids);
			IDictionary constrained = constrainedField.GetValues(ids);
			IDictionary slopes = slopeField.GetValues(ids);
			IDictionary localMins = localMinField.GetValues(ids);
			IDictionary localMaxs = localMaxField.GetValues(ids);

			foreach (int id in ids)
			{
				// Conduits not marked for design are never flagged, whatever their slope.
				bool design = (bool)designed[id];
				if ( design )
				{
					double min = 0.0;
					double max = 0.0;
					double slope = (double)slopes[id];
					bool localConstraint = (bool)constrained[id];
					// Local constraints take precedence over both system options.
					if( localConstraint )
					{
						min = (double)localMins[id];
						max = (double)localMaxs[id];
					}
					else if( systemType == 0 )
					{
						min = systemMin;
						max = systemMax;
					}
					else
					{
						int cnt = systemTableManager.Count;
						double rise = 0.0;
						// When the shape value is 2 the rise is taken from the diameter field
						// instead of the rise field.
						if( (int)shapeField.GetValue(id) == 2)
						{
							rise = (double)diameterField.GetValue(id);
						}
						else
						{
							rise = (double)riseField.GetValue(id);
						}
						// With an empty table min and max stay 0.0, so the conduit fails whenever
						// its slope is more than CONSTRAINT_TOLERANCE away from zero.
						if( cnt > 0 )
						{
							// Row 0 is treated as the smallest rise and the last row as the
							// largest, so the table is expected in ascending rise order.
							double minRise = (double)systemTableRiseField.GetValue( 0 );
							double maxRise = (double)systemTableRiseField.GetValue( cnt - 1 );
							// Rises outside the table take the nearest end row instead of
							// extrapolating; these comparisons are strict, so a rise equal to an
							// end value goes through interpolation. Example: with rows at rises
							// 0.3 and 1.2, a rise of 1.5 takes its bounds from the 1.2 row.
							if( rise > maxRise )
							{
								min = (double)systemTableMinField.GetValue( cnt - 1 );
								max = (double)systemTableMaxField.GetValue( cnt - 1 );
							}
							else if( rise < minRise )
							{
								min = (double)systemTableMinField.GetValue( 0 );
								max = (double)systemTableMaxField.GetValue( 0 );
							}
							else
							{
								// The three columns are copied into parallel arrays because
								// Interpolator.Linear takes x and y values as arrays.
								double[] X = new double[cnt];
								double[] theMin = new double[cnt];
								double[] theMax = new double[cnt];
								double dummy = 0.0;
								for( int inx = 0; inx < cnt; inx++ )
								{
									X[inx] = (double)systemTableRiseField.GetValue( inx );
									theMin[inx] = (double)systemTableMinField.GetValue( inx );
									theMax[inx] = (double)systemTableMaxField.GetValue( inx );
								}
								// Min and max are interpolated separately against the same rise
								// column; the second ref output is not used and is written into
								// dummy.
								Syrofen.Support.NumericalMethods.Interpolation.Interpolator.Linear( X, theMin, rise, ref min, ref dummy );
								Syrofen.Support.NumericalMethods.Interpolation.Interpolator.Linear( X, theMax, rise, ref max, ref dummy );
							}
						}
						
					}
					// The tolerance widens the allowed band on both sides. Example: with a maximum
					// of 0.1, a slope of 0.1 plus half the tolerance passes, while 0.1 plus twice
					// the tolerance is flagged.
					if( slope > max + CONSTRAINT_TOLERANCE || min > slope + CONSTRAINT_TOLERANCE )
					{
						conduits.Add(id);
					}
				}
			}
			return conduits;

		}

		/// <summary>
		/// Flags each designed conduit whose inflow or outflow velocity lies outside its velocity
		/// bounds, with no tolerance. Bounds are chosen in the same order as in the slope query:
		/// local values, then the system values, then the velocity-versus-rise table.
		/// </summary>
		public HmIDCollection FindFailsVelocityConstraints( IDomainProject project )
		{
			HmIDCollection conduits = new HmIDCollection();
			IDomainElementManager manager = project.DomainDataSet.DomainElementManager( (int)DomainElementType.ConduitElementManager );
			HmIDCollection ids = manager.ElementIDs();
			IField designedField = manager.DomainElementField("Design_DesignConduit", "Design");
			IField shapeField = manager.DomainElementField("ConduitShape", "Physical");
			IField riseField = manager.DomainElementField("ConduitRise", "Physical");
			IField diameterField = manager.DomainElementField("ConduitDiameter", "Physical");
			IField constrainedField = manager.DomainElementField("Design_SpecifyLocalConduitConstraint", "Design");
			IField inField = manager.ResultField("BoundingVelocityResults_VelocityIn", "BoundingVelocityResults");
			// The presence of velocity results is tested on the inflow field only; if it has none,
			// the query returns empty.
			if( !((IResultField)inField).HasResults(project.DomainDataSet.ScenarioManager.ActiveScenarioID) )
			{
				return new HmIDCollection();
			}
			IField outField = manager.ResultField("BoundingVelocityResults_VelocityOut", "BoundingVelocityResults");
			IField localMinField = manager.DomainElementField("Design_LocalMinVelocity", "Design");
			IField localMaxField = manager.DomainElementField("Design_LocalMaxVelocity", "Design");
			// This uses the same Design alternative lookup as the slope query, but it reads the
			// velocity system settings.
			int altID = ((IScenario)project.DomainDataSet.ScenarioManager.Element( project.DomainDataSet.ScenarioManager.ActiveScenarioID ) ).AlternativeID("Design");
			IField systemTypeField = project.DomainDataSet.AlternativeManager("Design").SystemRecordField("SystemVelocityConstraintsType");
			IField systemMinField = project.DomainDataSet.AlternativeManager("Design").SystemRecordField("Design_SystemMinVelocity");
			IField systemMaxField = project.DomainDataSet.AlternativeManager("Design").SystemRecordField("Design_SystemMaxVelocity");
			ICollectionFieldListManager systemTableManager = (ICollectionFieldListManager) project.DomainDataSet.AlternativeManager("Design").SystemRecordField("SystemVelocityVersusRiseTable").GetValue( altID );
			IField systemTableMinField = systemTableManager.Field( "SystemVelocityVersusRiseTable_MinimumVelocity" );
			IField systemTableMaxField = systemTableManager.Field( "SystemVelocityVersusRiseTable_MaximumVelocity" );
			IField systemTableRiseField = systemTableManager.Field( "SystemVelocityVersusRiseTable_Rise" );
			int systemType = (int)systemTypeField.GetValue( altID );
			double systemMin = (double)systemMinField.GetValue( altID );
			double systemMax = (double)systemMaxField.GetValue( altID );
			IDictionary designed = designedField.GetValues(ids);
			IDictionary constrained = constrainedField.GetValues(ids);
			IDictionary velocityIns = inField.GetValues(ids);
			IDictionary velocityOuts = outField.GetValues(ids);
			IDictionary localMins = localMinField.GetValues(ids);
			IDictionary localMaxs = localMaxField.GetValues(ids);

			foreach (int id in ids)
			{
				bool design = (bool)designed[id];
				if ( design )
				{
					double min = 0.0;
					double max = 0.0;
					// Both ends are tested, so a conduit fails if either its inflow velocity or
					// its outflow velocity is out of range.
					double velocityIn = (double)velocityIns[id];
					double velocityOut = (double)velocityOuts[id];
					bool localConstraint = (bool)constrained[id];
					if( localConstraint )
					{
						min = (double)localMins[id];
						max = (double)localMaxs[id];
					}
					else if( systemType == 0 )
					{
						min = systemMin;
						max = systemMax;
					}
					else
					{
						// An empty table leaves min and max at 0.0, so any nonzero velocity at
						// either end flags the conduit.
						int cnt = systemTableManager.Count;
						double rise = 0.0;
						if( (int)shapeField.GetValue(id) == 2)
						{
							rise = (double)diameterField.GetValue(id);
						}
						else
						{
							rise = (double)riseField.GetValue(id);
						}
						if( cnt > 0 )
						{
							double minRise = (double)systemTableRiseField.GetValue( 0 );
							double maxRise = (double)systemTableRiseField.GetValue( cnt - 1 );
							// These end checks are inclusive, unlike the slope query, so a rise
							// equal to the first or last table rise uses that row directly without
							// interpolation.
							if( rise >= maxRise )
							{
								min = (double)systemTableMinField.GetValue( cnt - 1 );
								max = (double)systemTableMaxField.GetValue( cnt - 1 );
							}
							else if( rise <= minRise )
							{
								min = (double)systemTableMinField.GetValue( 0 );
								max = (double)systemTableMaxField.GetValue( 0 );
							}
							else
							{
								double[] X = new double[cnt];
								double[] theMin = new double[cnt];
								double[] theMax = new double[cnt];
								double dummy = 0.0;
								for( int inx = 0; inx < cnt; inx++ )
								{
									X[inx] = (double)systemTableRiseField.GetValue( inx );
									theMin[inx] = (double)systemTableMinField.GetValue( inx );
									theMax[inx] = (double)systemTableMaxField.GetValue( inx );
								}
								Syrofen.Support.NumericalMethods.Interpolation.Interpolator.Linear( X, theMin, rise, ref min, ref dummy );
								Syrofen.Support.NumericalMethods.Interpolation.Interpolator.Linear( X, theMax, rise, ref max, ref dummy );
							}
						}
						
					}
					// Both velocities must lie within min and max, and a value equal to a bound
					// passes. Example: with bounds 0.6 to 3.0, an inflow of 0.9 and an outflow of
					// 3.2 flag the conduit.
					if( velocityIn > max || min > velocityIn || velocityOut > max || min > velocityOut )
					{
						conduits.Add(id);
					}
				}
			}
			return conduits;

		}

		/// <summary>
		/// Flags each catch basin marked for inlet design whose gutter results break its spread,
		/// depth or efficiency limits, using local limits when they are set and the system limits
		/// otherwise.
		/// </summary>
		public HmIDCollection FindFailsInletConstraints(IDomainProject project)
		{
			HmIDCollection inlets = new HmIDCollection();
			IDomainElementManager manager = project.DomainDataSet.DomainElementManager( (int)DomainElementType.CatchBasinElementManager );
			HmIDCollection ids = manager.ElementIDs();
			IField designedField = manager.DomainElementField("Design_DesignInletDesign", "Design");
			IField constrainedField = manager.DomainElementField("Design_SpecifyLocalInletConstraints", "Design");
			IField locationField = manager.DomainElementField("InletLocation", "Physical");
			IField spreadField = manager.ResultField("CatchBasinGutterResults_Spread", "CatchBasinGutterResults");
			// Only the spread results decide whether the query runs; depth and efficiency results
			// are not tested for presence.
			if( !((IResultField)spreadField).HasResults(project.DomainDataSet.ScenarioManager.ActiveScenarioID) )
			{
				return new HmIDCollection();
			}
			IField flowDepthField = manager.ResultField("CatchBasinGutterResults_Depth", "CatchBasinGutterResults");
			IField efficiencyField = manager.ResultField("CatchbasinNodeResults_CaptureEfficiency", "CatchbasinNodeResults");
			IField localSpreadField = manager.DomainElementField("Design_LocalMaximumSpreadInSag", "Design");
			IField localFlowField = manager.DomainElementField("Design_LocalMaximumDepthInSag", "Design");
			IField localEfficiencyField = manager.DomainElementField("Design_LocalMinimumEfficiencyGrade", "Design");
			// All three system limits come from the active scenario's Design alternative record as
			// single values; inlets have no table option.
			int altID = ((IScenario)project.DomainDataSet.ScenarioManager.Element( project.DomainDataSet.ScenarioManager.ActiveScenarioID ) ).AlternativeID("Design");
			IField systemSpreadField = project.DomainDataSet.AlternativeManager("Design").SystemRecordField("Design_SystemMaximumSpreadInSag");
			IField systemFlowField = project.DomainDataSet.AlternativeManager("Design").SystemRecordField("Design_SystemMaximumDepthInSag");
			IField systemEfficiencyField = project.DomainDataSet.AlternativeManager("Design").SystemRecordField("Design_SystemMinimumEfficiencyOnGrade");
			double systemSpread = (double)systemSpreadField.GetValue( altID );
			double systemFlow = (double)systemFlowField.GetValue( altID );
			double systemEfficiency = (double)systemEfficiencyField.GetValue( altID );
			IDictionary designed = designedField.GetValues(ids);
			IDictionary constrained = constrainedField.GetValues(ids);
			IDictionary locations = locationField.GetValues(ids);
			IDictionary spreads = spreadField.GetValues(ids);
			IDictionary flowDepths = flowDepthField.GetValues(ids);
			IDictionary efficiencies = efficiencyField.GetValues(ids);
			IDictionary localSpreads = localSpreadField.GetValues(ids);
			IDictionary localFlows = localFlowField.GetValues(ids);
			IDictionary localEfficiencies = localEfficiencyField.GetValues(ids);

			foreach (int id in ids)
			{
				bool design = (bool)designed[id];
				if ( design )
				{
					double spread = 0.0;
					double flow = 0.0;
					double efficiency = 0.0;
					// A location value of 0 is treated as sag; any other value takes the non-sag
					// branch.
					bool sag = (int)locations[id] == 0;
					double sagSpread = (double)spreads[id];
					double sagFlow = (double)flowDepths[id];
					double sagEfficiency = (double)efficiencies[id];
					bool localConstraint = (bool)constrained[id];
					// Local limits replace all three system limits together.
					if( localConstraint )
					{
						spread = (double)localSpreads[id];
						flow = (double)localFlows[id];
						efficiency = (double)localEfficiencies[id];
					}
					else
					{
						spread = systemSpread;
						flow = systemFlow;
						efficiency = systemEfficiency;
					}
					// For a sag inlet only capture efficiency is tested, against a minimum; for
					// other inlets depth and spread are tested against maximums, so a sag inlet is
					// never flagged for spread or depth here. Example: an efficiency of 0.72
					// against a minimum of 0.8 flags the inlet.
					if( sag )
					{
						if( sagEfficiency < efficiency )
						{
							inlets.Add(id);
						}

					}
					else if( sagFlow > flow || sagSpread > spread )
					{
						inlets.Add(id);
					}
				}
			}
			return inlets;

		}

		/// <summary>
		/// Flags each designed conduit whose cover at either end lies outside its cover bounds,
		/// where cover is the end node's ground elevation minus the conduit crown elevation.
		/// </summary>
		public HmIDCollection FindFailsCoverConstraints(IDomainProject project)
		{
			HmIDCollection conduits = new HmIDCollection();
			IDomainElementManager manager = project.DomainDataSet.DomainElementManager( (int)DomainElementType.ConduitElementManager );
			// Ground elevations come from the gravity node manager and are keyed by each conduit's
			// start and stop node ids.
			IDomainElementManager dendManager = project.DomainDataSet.DomainElementManager((int)DomainElementType.GravityNodeElementManager);
			HmIDCollection ids = manager.ElementIDs();
			IField designedField = manager.DomainElementField("Design_DesignConduit", "Design");
			IField shapeField = manager.DomainElementField("ConduitShape", "Physical");
			IField riseField = manager.DomainElementField("ConduitRise", "Physical");
			// These fields hold the invert elevations; the crown is computed below by adding the
			// rise.
			IField upstreamCrown = manager.DomainElementField("Physical_UpstreamInvert", "Physical");
			IField downstreamCrown = manager.DomainElementField("Physical_DownstreamInvert", "Physical");
			IField upstreamNode = manager.DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology");
			IField downstreamNode = manager.DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology");
			IField elevationField = dendManager.DomainElementField("Physical_GroundElevation", "Physical");
			IField diameterField = manager.DomainElementField("ConduitDiameter", "Physical");
			IField constrainedField = manager.DomainElementField("Design_SpecifyLocalConduitConstraint", "Design");
			IField localMinField = manager.DomainElementField("Design_LocalMinCover", "Design");
			IField localMaxField = manager.DomainElementField("Design_LocalMaxCover", "Design");
			int altID = ((IScenario)project.DomainDataSet.ScenarioManager.Element( project.DomainDataSet.ScenarioManager.ActiveScenarioID ) ).AlternativeID("Design");
			IField systemTypeField = project.DomainDataSet.AlternativeManager("Design").SystemRecordField("SystemCoverConstraintsType");
			IField systemMinField = project.DomainDataSet.AlternativeManager("Design").SystemRecordField("Design_SystemMinCover");
			IField systemMaxField = project.DomainDataSet.AlternativeManager("Design").SystemRecordField("Design_SystemMaxCover");
			ICollectionFieldListManager systemTableManager = (ICollectionFieldListManager) project.DomainDataSet.AlternativeManager("Design").SystemRecordField("SystemCoverVersusRiseTable").GetValue( altID );
			IField systemTableMinField = systemTableManager.Field( "SystemCoverVersusRiseTable_MinimumCover" );
			IField systemTableMaxField = systemTableManager.Field( "SystemCoverVersusRiseTable_MaximumCover" );
			IField systemTableRiseField = systemTableManager.Field( "SystemCoverVersusRiseTable_Rise" );
			int systemType = (int)systemTypeField.GetValue( altID );
			double systemMin = (double)systemMinField.GetValue( altID );
			double systemMax = (double)systemMaxField.GetValue( altID );
			IDictionary designed = designedField.GetValues(ids);
			IDictionary constrained = constrainedField.GetValues(ids);
			IDictionary localMins = localMinField.GetValues(ids);
			IDictionary localMaxs = localMaxField.GetValues(ids);
			foreach ( int id in ids)
			{
				bool design = (bool)designed[id];
				if (design)
				{
					double min = 0.0;
					double max = 0.0;
					double rise = 0.0;
					// Rise is needed for every designed conduit here, not only in the table case,
					// because the crown elevation depends on it.
					if ((int)shapeField.GetValue(id) == 2)
					{
						rise = (double)diameterField.GetValue(id);
					}
					else
					{
						rise = (double)riseField.GetValue(id);
					}
					// Node ids are read per conduit and then used as keys into the node elevation
					// field.
					int upID = (int)upstreamNode.GetValue(id);
					int downID = (int)downstreamNode.GetValue(id);
					double upElev = (double)elevationField.GetValue(upID);
					double downElev = (double)elevationField.GetValue(downID);
					// Example: an invert of 95.0 and a rise of 1.5 give a crown of 96.5; with
					// ground at 100.0 the cover is 3.5.
					double upCover = (double)upstreamCrown.GetValue(id) + rise;
					double downCover = (double)downstreamCrown.GetValue(id) + rise;
					double upCover2 = upElev - upCover;
					double downCover2 = downElev - downCover;
					bool localConstraint = (bool)constrained[id];
					if( localConstraint )
					{
						min = (double)localMins[id];
						max = (double)localMaxs[id];
					}
					else if( systemType == 0 )
					{
						min = systemMin;
						max = systemMax;
					}
					else
					{
						int cnt = systemTableManager.Count;
						// An empty table leaves min and max at 0.0, so any cover other than
						// exactly zero at either end fails.
						if( cnt > 0 )
						{
							double minRise = (double)systemTableRiseField.GetValue( 0 );
							double maxRise = (double)systemTableRiseField.GetValue( cnt - 1 );
							if( rise >= maxRise )
							{
								min = (double)systemTableMinField.GetValue( cnt - 1 );
								max = (double)systemTableMaxField.GetValue( cnt - 1 );
							}
							else if( rise <= minRise )
							{
								min = (double)systemTableMinField.GetValue( 0 );
								max = (double)systemTableMaxField.GetValue( 0 );
							}
							else
							{
								double[] X = new double[cnt];
								double[] theMin = new double[cnt];
								double[] theMax = new double[cnt];
								double dummy = 0.0;
								for( int inx = 0; inx < cnt; inx++ )
								{
									X[inx] = (double)systemTableRiseField.GetValue( inx );
									theMin[inx] = (double)systemTableMinField.GetValue( inx );
									theMax[inx] = (double)systemTableMaxField.GetValue( inx );
								}
								Syrofen.Support.NumericalMethods.Interpolation.Interpolator.Linear( X, theMin, rise, ref min, ref dummy );
								Syrofen.Support.NumericalMethods.Interpolation.Interpolator.Linear( X, theMax, rise, ref max, ref dummy );
							}
						}
						
					}
					// Both end covers must lie within min and max; a value equal to a bound
					// passes, and no tolerance is applied.
					if( upCover2 > max || 
						min > upCover2 ||
						downCover2 > max ||
						min > downCover2)
					{
						conduits.Add(id);
					}
				}
			}
			return conduits;
		}

		/// <summary>
		/// Flags gravity surface structures whose inflow or outflow hydraulic grade comes within
		/// 0.01 below the test elevation or rises above it; bolted elements with type id 1 are
		/// skipped.
		/// </summary>
		public HmIDCollection FindFloodedNodes( IDomainProject project )
		{
			HmIDCollection nodes = new HmIDCollection();
			IDomainElementManager manager = project.DomainDataSet.DomainElementManager((int)DomainElementType.GravitySurfaceStructureElementManager);
			HmIDCollection ids = manager.ElementIDs();
			IField rimField = manager.DomainElementField("Physical_RimElevation", "Physical");
			IField groundField = manager.DomainElementField("Physical_GroundElevation", "Physical");
			IField setField = manager.DomainElementField("Physical_SetRimToGroundElevation", "Physical");
			IField inField = manager.ResultField("BoundingHydraulicGradeResults_HydraulicGradeLineIn", "BoundingHydraulicGradeResults");
			IField outField = manager.ResultField("BoundingHydraulicGradeResults_HydraulicGradeLineOut", "BoundingHydraulicGradeResults");
			// The bolted flag is fetched through the field manager rather than through this
			// element manager, and its GetValues call takes no id list.
			IField isBolted = project.DomainDataSet.FieldManager.DomainElementField( "Physical_IsBolted", 4 ,1 );

			IDictionary rims = rimField.GetValues(ids);
			IDictionary grounds = groundField.GetValues(ids);
			IDictionary sets = setField.GetValues(ids);
			IDictionary RENDATIAIns = inField.GetValues(ids);
			IDictionary RENDATIAOuts = outField.GetValues(ids);
			IDictionary bolted = isBolted.GetValues();
			// The tolerance counts a grade just below the test elevation as flooding. Example:
			// with a rim of 100.00, a grade of 99.995 gives 100.005 > 100.00, so the node is
			// flagged.
			double tolerance = 0.01;
			foreach (int id in ids)
			{
				int type = project.DomainDataSet.DomainElementTypeID(id);
				// Because || short-circuits, the bolted dictionary is consulted only for elements
				// whose type id is 1, and those that are bolted are skipped.
				if (type != 1 || !(bool)bolted[id])
				{
					double test;
					// When the set-rim-to-ground flag is true, the ground elevation is the test
					// elevation; otherwise the rim elevation is used.
					if ((bool)sets[id])
					{
						test = (double)grounds[id];
					}
					else
					{
						test = (double)rims[id];
					}
					double upRENDATIA = (double)RENDATIAIns[id];
					double downRENDATIA = (double)RENDATIAOuts[id];
					if (upRENDATIA + tolerance > test || downRENDATIA + tolerance > test)
					{
						nodes.Add(id);
					}
				}

			}
			return nodes;

		}

        /// <summary>
        /// Flags conduits whose flow exceeds design capacity, either in the current flow result or
        /// at any time step of the active scenario.
        /// </summary>
        public HmIDCollection FindConduitsThatExceedDesignCapacity(IDomainProject domainProject, bool shouldCheckAllTimeSteps)
        {
			HmIDCollection overCapacityConduits = new HmIDCollection();
			IDomainElementManager conduitManager = domainProject.DomainDataSet.DomainElementManager( (int)DomainElementType.ConduitElementManager );

			HmIDCollection ids = conduitManager.ElementIDs();
			IField designCapacityField = conduitManager.ResultField( "GravityDerivedCapacityResults_DesignCapacity", "GravityDerivedCapacityResults" );
			IField flowField = conduitManager.ResultField( "BasicFlowResults_Flow", "BasicFlowResults" );

			IDictionary designCapacitys = designCapacityField.GetValues( ids );

			IDictionary flows = null;
			// Only one flow source is loaded: bulk current values for a single-step check, or the
			// time-variant field when all steps are checked.
			if ( !shouldCheckAllTimeSteps )
			{
				flows = flowField.GetValues( ids );
			}

			IResultTimeVariantField timeVariantFlowField = null;

			if ( shouldCheckAllTimeSteps )
			{
				// This cast throws InvalidCastException if the flow field does not implement
				// IResultTimeVariantField.
				timeVariantFlowField = (IResultTimeVariantField) flowField;
			}

			foreach ( int id in ids )
			{
                // Design capacity is one value per conduit, and every time step is compared
                // against it.
                double designCapacity = (double)designCapacitys[id];

                if ( !shouldCheckAllTimeSteps )
                {
                    double flow = (double)flows[id];
                    // The comparison is strict, so a flow equal to design capacity passes.
                    if ( flow > designCapacity )
                    {
                        overCapacityConduits.Add( id );
                    }
                }
                else
                {
                    // The whole time series for the active scenario is fetched per conduit, so the
                    // cost grows with the number of conduits times the number of steps.
                    double[] flowValues = (double[])timeVariantFlowField.GetValuesOverTime( id, domainProject.DomainDataSet.ScenarioManager.ActiveScenarioID );

                    foreach ( double flowValue in flowValues )
                    {
                        if ( flowValue > designCapacity )
                        {
                            overCapacityConduits.Add( id );
                            // Stopping at the first exceedance adds each conduit at most once.
                            break;
                        }
                    }
                }

			}

			return overCapacityConduits;
		}

		/// <summary>
		/// Flags catch basins with any bypassed flow; a positive value in any one of the four
		/// bypassed flow components is enough.
		/// </summary>
		public HmIDCollection FindInletsWithBypassedFlow( IDomainProject domainProject )
		{
			HmIDCollection bypassedInlets = new HmIDCollection();
			IDomainElementManager inletManager = domainProject.DomainDataSet.DomainElementManager( (int)DomainElementType.CatchBasinElementManager );

			HmIDCollection ids = inletManager.ElementIDs();
			IField  bypassedAdditionalFlowField = inletManager.ResultField( "GVFBypassedFlowResults_BypassedAdditionalFlow", "GVFBypassedFlowResults" );
            IField bypassedKnownFlowField = inletManager.ResultField( "GVFBypassedFlowResults_BypassedKnownFlow", "GVFBypassedFlowResults" );
            IField bypassedFixedFlowField = inletManager.ResultField( "GVFBypassedFlowResults_BypassedFixedFlow", "GVFBypassedFlowResults" );
            IField bypassedRationalFlowField = inletManager.ResultField( "GVFBypassedFlowResults_BypassedRationalFlow", "GVFBypassedFlowResults" );

			IDictionary bypassedAdditionalFlows = bypassedAdditionalFlowField.GetValues( ids );
			IDictionary bypassedKnownFlows = bypassedKnownFlowField.GetValues( ids );
			IDictionary bypassedFixedFlows = bypassedFixedFlowField.GetValues( ids );
			IDictionary bypassedRationalFlows = bypassedRationalFlowField.GetValues( ids );

			foreach ( int inletId in ids )
			{
					double bypassedAdditionalFlow = (double)bypassedAdditionalFlows[inletId];
					double bypassedKnownFlow = (double)bypassedKnownFlows[inletId];
					double bypassedFixedFlow = (double)bypassedFixedFlows[inletId];
					double bypassedRationalFlow = (double)bypassedRationalFlows[inletId];


					// Zero or negative values in all four components leave the inlet out. Example:
					// additional 0.0, known 0.0, fixed 0.02 and rational 0.0 flag the inlet.
					if ( bypassedAdditionalFlow > 0.0 ||
						 bypassedKnownFlow > 0.0 ||
						 bypassedFixedFlow > 0.0 ||
						 bypassedRationalFlow > 0.0 )
					{
						bypassedInlets.Add( inletId );
					}
			}

			return bypassedInlets;
		}
        
        /// <summary>
        /// Mirrors FindConduitsThatExceedDesignCapacity, with the full flow capacity result as the
        /// limit in place of design capacity.
        /// </summary>
        public HmIDCollection FindConduitsThatExceedFullCapacity( IDomainProject domainProject, bool shouldCheckAllTimeSteps )
		{
            HmIDCollection overCapacityConduits = new HmIDCollection();
			IDomainElementManager conduitManager = domainProject.DomainDataSet.DomainElementManager( (int)DomainElementType.ConduitElementManager );

			HmIDCollection ids = conduitManager.ElementIDs();
			IField fullFlowCapacityField = conduitManager.ResultField( "GravityDerivedCapacityResults_FullFlowCapacity", "GravityDerivedCapacityResults" );
			IField flowField = conduitManager.ResultField( "BasicFlowResults_Flow", "BasicFlowResults" );

			IDictionary fullFlowCapacitys = fullFlowCapacityField.GetValues( ids );

			IDictionary flows = null;
			if ( !shouldCheckAllTimeSteps )
			{
				flows = flowField.GetValues( ids );
			}

			IResultTimeVariantField timeVariantFlowField = null;

			if ( shouldCheckAllTimeSteps )
			{
				timeVariantFlowField = (IResultTimeVariantField) flowField;
			}

			foreach ( int id in ids )
			{
                double fullFlowCapacity = (double)fullFlowCapacitys[id];

				if ( !shouldCheckAllTimeSteps )
				{
                    double flow = (double)flows[id];
					// The comparison is strict, so a flow equal to full flow capacity passes.
					if ( flow > fullFlowCapacity )
					{
                        overCapacityConduits.Add( id );
					}
				}
				else
				{
					double[] flowValues = (double[])timeVariantFlowField.GetValuesOverTime( id, domainProject.DomainDataSet.ScenarioManager.ActiveScenarioID );

					foreach ( double flowValue in flowValues )
					{
                        if ( flowValue > fullFlowCapacity )
						{
                            overCapacityConduits.Add( id );
							// Breaking after the first exceedance keeps each conduit in the result
							// at most once.
							break;
						}
					}
				}

			}

			return overCapacityConduits;


		}

		/// <summary>
		/// Retrieves a connected set of link and junctions in a Framework-agnostic fashion.
		/// </summary>
		/// <param name="project">The project.</param>
		/// <param name="queryParameters">Search parameters holding the input identifier.</param>
		/// <param name="errorMessage">Error message out.</param>
		/// <returns></returns>
		public HmIDCollection FindIsolateIds(IDomainProject project, IQueryParameter[] queryParameters, out string errorMessage)
		{
			// The checks match FindTraceDownstreamIds: one parameter, a value that is neither null
			// nor DBNull, and an existing id; anything else yields an empty collection with
			// errorMessage null.
			errorMessage = null;
			if (queryParameters == null || queryParameters.Length != 1)
				return new HmIDCollection();

			int inputId = (int)queryParameters[0].DefaultValue;

			if (queryParameters[0].Value == DBNull.Value)
				return new HmIDCollection();

			if (queryParameters[0].Value == null)
				return new HmIDCollection();

			inputId = (int)queryParameters[0].Value;

			if (!project.DomainDataSet.Exists(inputId))
				return new HmIDCollection();

			// The checked id goes to GetIsolateIds unchanged, with no element-type remapping such
			// as the trace query applies.
			return GetIsolateIds(inputId, project);
		}
       
		#endregion 
	}
}
