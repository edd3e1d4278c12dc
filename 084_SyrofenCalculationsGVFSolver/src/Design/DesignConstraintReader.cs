/*
 * Resolves design constraint values for inlets, conduits, manholes and outfalls by choosing
 * between an element's own local constraint object and the network designer's global constraint
 * set. Each public getter takes an element and a constraint enum value and returns the result
 * boxed as object, so callers must cast it to the type they expect. An enum value that a switch
 * does not handle yields null. A local value wins only when the local object exists and its enable
 * flag is set, apart from a few settings that are read from the local object alone. For conduits,
 * a global setting may be either one value or a curve looked up by section rise.
 */
using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.GVFSolver.Design
{
	public class DesignConstraintReader
	{
		/// <summary>
		/// The only state kept; calls that fall back to global settings read them through this
		/// network's designer on each call, so later changes to the global constraints are seen by
		/// the next call.
		/// </summary>
		private GVFNetwork m_network;

		public DesignConstraintReader(GVFNetwork network)
		{
			m_network = network;
		}

		/// <summary>
		/// A local value is returned only when the inlet has a local constraint with
		/// SpecifyLocalInletConstraints set; otherwise the matching global inlet value is returned.
		/// </summary>
		public object GetInletConstraintValue(GVFInlet inlet, InletConstraints constraint)
		{
			InletLocalConstraint localConstraint = inlet.LocalConstraint;

			InletGlobalConstraint globalConstraint = Network.Designer.GlobalConstraint.InletGlobalConstraint;

			switch (constraint)
			{
				// This case ignores SpecifyLocalInletConstraints: any existing local object
				// supplies the value, and there is no global fallback.
				case InletConstraints.DesignInletOpening:
					if (localConstraint == null)
					{
						return false;  // default value
					}
					return localConstraint.DesignInletOpening;

				case InletConstraints.MaxSpread:
					if (localConstraint != null && localConstraint.SpecifyLocalInletConstraints)
					{
						return localConstraint.MaxSpreadInSag;
					}
					return globalConstraint.MaxSpreadInSag;

				case InletConstraints.MaxDepth:
					if (localConstraint != null && localConstraint.SpecifyLocalInletConstraints)						
					{
						return localConstraint.MaxDepthInSag;
					}
					return globalConstraint.MaxDepthInSag;

				case InletConstraints.MinEfficiencyOnGrade:
					if (localConstraint != null && localConstraint.SpecifyLocalInletConstraints)						
					{
						return localConstraint.MinEfficiencyOnGrade;
					}
					return globalConstraint.MinEfficiencyOnGrade;

				default:
					return null;
			}
		}

		/// <summary>
		/// selectedSectionData lets a caller evaluate rise-dependent global limits for a candidate
		/// section instead of the conduit's current one; passing null uses the conduit's own
		/// section.
		/// </summary>
		public object GetConduitConstraintValue(GVFConduit conduit, ConduitSectionData selectedSectionData, ConduitConstraints constraint)
		{
			ConduitLocalConstraint localConstraint = conduit.LocalConstraint;
			// With local constraints enabled, this switch answers every case, including null for
			// unhandled ones, and returns before any rise is computed or any global setting is
			// read.
			if (localConstraint != null && localConstraint.SpecifyLocalConstraints)
			{
				switch (constraint)
				{
					case ConduitConstraints.MinCover:
						return localConstraint.MinCover;
						
					case ConduitConstraints.MaxCover:
						return localConstraint.MaxCover;
						
					case ConduitConstraints.MinSlope:
						return localConstraint.MinSlope;
						
					case ConduitConstraints.MaxSlope:
						return localConstraint.MaxSlope;
						
					case ConduitConstraints.MinVelocity:
						return localConstraint.MinVelocity;
						
					case ConduitConstraints.MaxVelocity:
						return localConstraint.MaxVelocity;
						
					case ConduitConstraints.PerformPartFullDesign:
						return localConstraint.IsPartFullDesign;
						
					case ConduitConstraints.DesignPercentFull:
						return localConstraint.DesignPercentFull;
						
					case ConduitConstraints.AllowMultipleBarrels:
						return localConstraint.AllowMultipleSections;
						
					case ConduitConstraints.MaxBarrels:
						return localConstraint.MaxNumOfSections;
						
					case ConduitConstraints.LimitSectionRise:
						return localConstraint.LimitSectionSize;
						
					case ConduitConstraints.MaxRise:
						return localConstraint.MaxSectionRise;
						
					case ConduitConstraints.MeasureCoverType:
						return localConstraint.MeasureCoverType;
						
					case ConduitConstraints.UseVariantCover:
						return localConstraint.UseVariantCover;

					// With tractive stress design switched off, 0.0 is returned instead of the
					// stored value; the global branch does the same.
					case ConduitConstraints.MinTractiveStress:
						if (!localConstraint.IncludeTractiveStressDesign)
						{
							return 0.0;
						}
						return localConstraint.TractiveStressDesign;

					default:
						return null;
				}
			}

            // The rise is the lookup key for curve-type global constraints; it is computed for
            // every global case, even those that never use it.
            double conduitRise;

            // Without a selected section, the conduit's current ConduitSection supplies the rise.
            if (selectedSectionData == null)
            {

                // For pipe-arch shapes the stored rise is divided by 12, so a rise of 36 becomes
                // 3.0; every other shape uses the stored rise unchanged.
                if (conduit.ConduitShape == ConduitShapeEnum.PipeArchConduitType)
                {
                    conduitRise = conduit.ConduitSection.Rise / 12.0;
                }
                else
                {
                    conduitRise = conduit.ConduitSection.Rise;
                }
            }
            else if (conduit.ConduitShape == ConduitShapeEnum.PipeArchConduitType)
            {
                conduitRise = selectedSectionData.Rise / 12.0;
            }
            else
            {
                conduitRise = selectedSectionData.Rise;
            }

			// The global path is reached only when the conduit has no local constraint or its
			// SpecifyLocalConstraints flag is off.
			ConduitGlobalConstraint globalConstraint = Network.Designer.GlobalConstraint.ConduitGlobalConstraint;

			switch (constraint)
			{
				case ConduitConstraints.MinCover:
					// The Simple type returns one stored value for every conduit; any other type
					// looks up the value for conduitRise in the rise-based list through
					// GVFTools.getCurveValue. The slope, velocity and percent-full cases follow
					// the same pattern with their own type flags and lists.
					if (globalConstraint.CoverConstraintsType == ConstraintType.Simple)
					{
						return globalConstraint.MinCover;
					}
					return GVFTools.getCurveValue(globalConstraint.RiseMinCoverList, conduitRise, 0/*runs from 0 to 1 on the graph, no multiple curves*/);

				case ConduitConstraints.MaxCover:
					if (globalConstraint.CoverConstraintsType == ConstraintType.Simple)
					{
						return globalConstraint.MaxCover;
					}
					return GVFTools.getCurveValue(globalConstraint.RiseMaxCoverList, conduitRise, 0/*runs from 0 to 1 on the graph, no multiple curves*/);

				case ConduitConstraints.MinSlope:
					if (globalConstraint.SlopeConstraintsType == ConstraintType.Simple)						
					{
						return globalConstraint.MinSlope;
					}
					return GVFTools.getCurveValue(globalConstraint.RiseMinSlopeList, conduitRise, 0/*runs from 0 to 1 on the graph, no multiple curves*/);

				case ConduitConstraints.MaxSlope:
					if (globalConstraint.SlopeConstraintsType == ConstraintType.Simple)						
					{
						return globalConstraint.MaxSlope;
					}
					return GVFTools.getCurveValue(globalConstraint.RiseMaxSlopeList, conduitRise, 0/*runs from 0 to 1 on the graph, no multiple curves*/);

				case ConduitConstraints.MinVelocity:
					if (globalConstraint.VelocityConstraintsType == ConstraintType.Simple)						
					{
						return globalConstraint.MinVelocity;
					} 
					return GVFTools.getCurveValue(globalConstraint.RiseMinVelocityList, conduitRise, 0/*runs from 0 to 1 on the graph, no multiple curves*/);

				case ConduitConstraints.MaxVelocity:
					if (globalConstraint.VelocityConstraintsType == ConstraintType.Simple)						
					{
						return globalConstraint.MaxVelocity;
					}
					return GVFTools.getCurveValue(globalConstraint.RiseMaxVelocityList, conduitRise, 0/*runs from 0 to 1 on the graph, no multiple curves*/);

				// The part-full, barrel, section-rise and cover-measure settings have no
				// rise-dependent form and are returned directly.
				case ConduitConstraints.PerformPartFullDesign:
					return globalConstraint.IsPartFullDesign;

				case ConduitConstraints.DesignPercentFull:
					if (globalConstraint.PercentFullConstraintType == ConstraintType.Simple)	
					{
						return globalConstraint.PercentageFull;
					} 
					return GVFTools.getCurveValue(globalConstraint.RisePercentFullList, conduitRise, 0/*runs from 0 to 1 on the graph, no multiple curves*/);

				case ConduitConstraints.AllowMultipleBarrels:
					return globalConstraint.AllowMultipleBarrels;

				case ConduitConstraints.MaxBarrels:
					return globalConstraint.MaxNumOfBarrels;

				case ConduitConstraints.LimitSectionRise:
					return globalConstraint.LimitSectionRise;

				case ConduitConstraints.MaxRise:
					return globalConstraint.MaxSectionRise;

				case ConduitConstraints.MeasureCoverType:
					return globalConstraint.MeasureCoverType;

				case ConduitConstraints.UseVariantCover:
					return globalConstraint.UseVariantCover;

				case ConduitConstraints.MinTractiveStress:
					if (!globalConstraint.IncludeTractiveStressDesign)
					{
						return 0.0;
					}
					return globalConstraint.TractiveStressDesign;

				default:
					return null;
			}
		}
        
        /// <summary>
        /// Manholes and outfalls share one resolver, so both read their NodeConstraint against the
        /// same node global set and follow the same rules.
        /// </summary>
        public object GetNodeConstraintValue(GVFManhole manhole, NodeConstraints constraint)
		{
			NodeLocalConstraint localConstraint = manhole.NodeConstraint;

			NodeGlobalConstraint globalConstraint = Network.Designer.GlobalConstraint.NodeGlobalConstraint;

			return GetNodeOrOutfallConstraintValue(localConstraint, globalConstraint, constraint);
		}

		public object GetOutfallConstraintValue(GVFBoundary outfall, NodeConstraints constraint)
		{
			NodeLocalConstraint localConstraint = outfall.NodeConstraint;
			
			NodeGlobalConstraint globalConstraint = Network.Designer.GlobalConstraint.NodeGlobalConstraint;

			return GetNodeOrOutfallConstraintValue(localConstraint, globalConstraint, constraint);
		}

		/// <summary>
		/// For the matching and drop-structure settings, local values count only when the local
		/// object exists and has LocalConduitMatchingConstraints set; otherwise the global node
		/// value is returned.
		/// </summary>
		private object GetNodeOrOutfallConstraintValue(NodeLocalConstraint localConstraint, NodeGlobalConstraint globalConstraint, NodeConstraints constraint)
		{
			switch (constraint)
			{
				case NodeConstraints.PipeMatchingType:
					if (localConstraint != null && localConstraint.LocalConduitMatchingConstraints)
					{
						return localConstraint.ConduitMatchingType;
					}
					return globalConstraint.PipeMatchType;

				case NodeConstraints.MatchlineOffset:
					if (localConstraint != null && localConstraint.LocalConduitMatchingConstraints)
					{
						return localConstraint.MatchlineOffset;
					}
					return globalConstraint.MatchlineOffset;

				case NodeConstraints.AllowDropStructure:
					if (localConstraint != null && localConstraint.LocalConduitMatchingConstraints)
					{
						return localConstraint.AllowDropStructure;
					}
					return globalConstraint.AllowDropStructure;

				case NodeConstraints.UseDropStructureToMinimizeCover:
					if (localConstraint != null && localConstraint.LocalConduitMatchingConstraints)
					{
						return localConstraint.UseDropStructureToMinimizeCover;
					}
					return globalConstraint.UseDropStructureToMinimizeCover;


				case NodeConstraints.MinimumDropDepth:
					if (localConstraint != null && localConstraint.LocalConduitMatchingConstraints)
					{
						return localConstraint.MinimumDropDepth;
					}
					return globalConstraint.MinimumDropDepth;

				case NodeConstraints.DesignSumpElevation:
					// Sump settings have no global default: local values are used whenever a local
					// object exists, and false (0.0 for the depth) is returned otherwise.
					if (localConstraint != null)
					{
						return localConstraint.DesignStructureElevation;
					}
					return false;

				case NodeConstraints.DesiredSumpDepth:
					if (localConstraint !=null)
					{
						return localConstraint.DesiredSumpDepth;
					}
					return 0.0;

				// An unhandled enum value returns null, which a caller casting to a value type
				// cannot unbox.
				default:
					return null;
			}
		}

		#region Private Properties
		private GVFNetwork Network
		{
			get
			{
				return m_network;
			}
		}
		#endregion
	}
}
