/*
 * Designs one gravity conduit at a time within a network. SetDesignConduit picks the conduit and
 * clears the cached end constrainers; the other public methods then work out its design discharge,
 * size limits and invert elevations from the node, inlet and pipe lists held by the network.
 * Discharge comes from rainfall intensity at the longest time of concentration reaching the
 * upstream node. Size limits come from the joining upstream pipes and from the rim depth at each
 * end. Most invert moves go to an upstream or downstream constrainer, built on first use, and with
 * ground profile data the whole length can be checked for cover and re-sloped for least
 * excavation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Hydraulics;
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.GVFSolver.Design
{
   /// <summary>
   /// Each instance keeps one network and one current conduit. Every instance method reads the
   /// current conduit, so SetDesignConduit must run before any of them; only the static cover
   /// helper is independent.
   /// </summary>
   public class GravityReachDesigner
   {
      /// <summary>
      /// Only the network is stored here; Conduit stays null until SetDesignConduit is called.
      /// </summary>
      public GravityReachDesigner(GVFNetwork gvfNetwork)
      {
         this.gvfNetwork = gvfNetwork;
      }

      /// <summary>
      /// Switching conduits clears both cached constrainers so that the next access rebuilds them
      /// from the new conduit's end nodes. The velocity calculator is kept because it is built only
      /// from the network. The conduit also gets a back-reference to this designer.
      /// </summary>
      public void SetDesignConduit(GVFConduit conduit)
      {
         gvfConduit = conduit;
         conduit.GravityReachDesigner = this;
         constrainerUp = null;
         constrainerDown = null;
      }

      /// <summary>
      /// Sets the conduit's discharge as non-rational flow plus 1.008 × intensity × system CA plus
      /// the inlet's carryover flow. Example: 1.5 + 1.008 × 4.0 × 2.5 + 0.3 = 11.88.
      /// </summary>
      public void StormFlowLoading()
      {
         double nonRationalFlow = Conduit.NoneRationalFlow;

         int conduitUpstreamNodeIndex = Conduit.UpNodeIndex;

         double systemCA = Conduit.SystemCA;

         // The inlet and the manhole for the upstream node share the same index in InletList and
         // NodeList.
         GVFInlet currentInlet = (GVFInlet) Network.InletList[conduitUpstreamNodeIndex];
         GVFManhole currentManhole = (GVFManhole) Network.NodeList[conduitUpstreamNodeIndex];
         double inletTc = currentInlet.InletTc;

         ArrayList joinPipeIndex = currentManhole.JoinPipeIndex;
         // External drainage counts only when its CA is above 0.00001; in that case its Tc
         // replaces the inlet's own Tc if it is longer.
         if (currentInlet.ExternalCA > 0.00001 && currentInlet.ExternalTc > inletTc)
         {
            inletTc = currentInlet.ExternalTc;
         }

         double maxTravelTime;
         // A head reach has no joining pipes, so its Tc is the inlet's Tc.
         if (joinPipeIndex.Count == 0)
         {
            maxTravelTime = inletTc;
            currentInlet.SystemTc = maxTravelTime;
         }
         else
         {
            double maximum = 0;
            for (int j = 0; j < joinPipeIndex.Count; j++)
            {
               int pipeIndex = (int) joinPipeIndex[j];
               GVFConduit currentConduit = (GVFConduit) Network.PipeList[pipeIndex];

               int upstreamInletIndex = currentConduit.UpNodeIndex;
               GVFInlet upstreamInlet = (GVFInlet) Network.InletList[upstreamInletIndex];
               // Each upstream inlet's SystemTc is written by this method on that reach's own
               // pass, so upstream reaches must be loaded before this one for the value to be
               // current.
               double upstreamSystemTc = upstreamInlet.SystemTc;
               double travelTime;
               // FlowTravelTime is set by AdjustSizeForCapacity, so with this option a joining
               // pipe adds its own travel time once it has been sized. Example: upstream SystemTc
               // 12 min plus 1.5 min of travel gives 13.5 min.
               if (Network.CalcOption.IncludeConduitFlowTravelTimeInDesign)
               {
                  travelTime = upstreamSystemTc + currentConduit.FlowTravelTime;
               }
               else
               {
                  travelTime = upstreamSystemTc;
               }
               if (travelTime > maximum)
               {
                  maximum = travelTime;
               }
            }

            // The node's Tc is the larger of the inlet Tc and the longest upstream path. Example:
            // an inlet Tc of 10 with paths of 13.5 and 9 gives 13.5, which is stored as this
            // inlet's SystemTc for reaches further down.
            if (inletTc > maximum)
            {
               maxTravelTime = inletTc;
               currentInlet.SystemTc = inletTc;
            }
            else
            {
               maxTravelTime = maximum;
               currentInlet.SystemTc = maximum;
            }
         }

         // The minimum Tc floor affects only the intensity lookup; SystemTc keeps the unclamped
         // value, so the floor does not build up down the network.
         if (maxTravelTime < Network.CalcOption.MinimumTc)
         {
            maxTravelTime = Network.CalcOption.MinimumTc;
         }

         double intensity = Network.Rainfall.ComputeIntensity(maxTravelTime);
         double stormFlow = 1.008 * intensity * systemCA;

         // Non-rational flow and the inlet's carried-over flow are added unchanged.
         Conduit.Discharge = nonRationalFlow + stormFlow + currentInlet.SystemAdditionalCarryoverFlow;
      }

      /// <summary>
      /// Sets the smallest rise and span the conduit may take. Rise and span are each the largest
      /// value found, taken separately, among non-lateral pipes joining its upstream node. Example:
      /// joining pipes of 1.5×1.5 and 1.25×2.0 give a rise of 1.5 and a span of 2.0.
      /// </summary>
      public void MinimumSize()
      {
         int upstreamNodeIndex = Conduit.UpNodeIndex;
         GVFManhole currentManhole = (GVFManhole) Network.NodeList[upstreamNodeIndex];
         ArrayList joinPipeIndex = currentManhole.JoinPipeIndex;
         // With no joining pipes there is no lower limit on size.
         if (joinPipeIndex.Count == 0)
         {
            Conduit.HasMinimumRise = false;
            Conduit.MinimumRise = 0;
            Conduit.MinimumSpan = 0;
         }
         else
         {
            double rise = 0;
            double span = 0;
            for (int i = 0; i < joinPipeIndex.Count; i++)
            {
               int pipeIndex = (int) joinPipeIndex[i];
               GVFConduit currentConduit = (GVFConduit) Network.PipeList[pipeIndex];
               // Laterals never set a minimum size for the pipe they enter.
               if (!currentConduit.IsLateral)
               {
                  double riseCompare;
                  double spanCompare;
                  // A pipe not yet designed is measured by its current section; once it is
                  // designed, its designed section data is used instead.
                  if (currentConduit.DesignedSectionData == null)
                  {
                     // Pipe arch dimensions are divided by 12 in both branches before they are
                     // compared with other shapes.
                     if (currentConduit.ConduitSection.SectionType == SectionType.PipeArch)
                     {
                        riseCompare = currentConduit.ConduitSection.Rise/12.0;
                        spanCompare = currentConduit.ConduitSection.Span/12.0;
                     }
                     else if (currentConduit.IsChannel)
                     {
                        // An undesigned channel passes on the minimum it received itself. This
                        // method stores that minimum for channels below, so a chain of channels
                        // carries the same minimum down.
                        riseCompare = currentConduit.DownstreamMinimumSize;
                        spanCompare = currentConduit.DownstreamMinimumSpan;
                     }
                     else
                     {
                        riseCompare = currentConduit.ConduitSection.Rise;
                        spanCompare = currentConduit.ConduitSection.Span;
                     }
                  }
                  else
                  {
                     if (currentConduit.ConduitSection.SectionType == SectionType.PipeArch)
                     {
                        riseCompare = currentConduit.DesignedSectionData.Rise/12.0;
                        spanCompare = currentConduit.DesignedSectionData.Span/12.0;
                     }
                     else
                     {
                        riseCompare = currentConduit.DesignedSectionData.Rise;
                        spanCompare = currentConduit.DesignedSectionData.Span;
                     }
                  }
                  // HasMinimumRise is only turned on here, never off. If every joining pipe is a
                  // lateral, rise and span are stored as 0 and the flag keeps its prior value.
                  if (riseCompare > rise)
                  {
                     Conduit.HasMinimumRise = true;
                     rise = riseCompare;
                  }
                  if (spanCompare > span)
                  {
                     Conduit.HasMinimumRise = true;
                     span = spanCompare;
                  }
               }
            }
            // A channel stores its result as its downstream minimum, which is the value the
            // channel branch above reads when the next reach down is processed.
            if (Conduit.IsChannel)
            {
               Conduit.DownstreamMinimumSize = rise;
               Conduit.DownstreamMinimumSpan = span;
            }
            else
            {
               Conduit.MinimumRise = rise;
               Conduit.MinimumSpan = span;
            }
         }
      }

      /// <summary>
      /// Sets the largest rise that fits under the surface at the conduit's ends. At each end this
      /// is rim (or ground) minus invert, and -1 means that end sets no limit.
      /// </summary>
      public void MaximumRiseInFeetFromStructure()
      {
         int upstreamNodeIndex = Conduit.UpNodeIndex;
         GVFManhole upstreamManhole = (GVFManhole) Network.NodeList[upstreamNodeIndex];
         double riseFeet = -1;
         double upstreamRimLessInvert;
         // A non-designed invert is measured from the conduit's own end. A designed invert is
         // measured from the node invert, unless the node's structure elevation is itself
         // designed, which leaves that end unlimited.
         if (!Conduit.DesignUpstreamInvert)
         {
			  upstreamRimLessInvert = upstreamManhole.RimElevation - Conduit.StartInvertElevation;
         }
         else if (upstreamManhole.NodeConstraint != null &&
                  upstreamManhole.NodeConstraint.DesignStructureElevation)
         {
            upstreamRimLessInvert = -1;
         }
         else
         {
			  upstreamRimLessInvert = upstreamManhole.RimElevation - upstreamManhole.InvertElevation;
         }

         int downstreamNodeIndex = Conduit.DownNodeIndex;
         double downstreamRimLessInvert;
         // Dsfall selects an outfall from OutfallList, measured from its ground elevation, instead
         // of a manhole.
         if (!Conduit.Dsfall)
         {
            GVFManhole downstreamManhole = (GVFManhole) Network.NodeList[downstreamNodeIndex];
            if (!Conduit.DesignDownstreamInvert)
            {
				downstreamRimLessInvert = downstreamManhole.RimElevation - Conduit.StopInvertElevation;
            }
            else if (downstreamManhole.NodeConstraint != null &&
                     downstreamManhole.NodeConstraint.DesignStructureElevation)
            {
               downstreamRimLessInvert = -1;
            }
            else
            {
				downstreamRimLessInvert = downstreamManhole.RimElevation - downstreamManhole.InvertElevation;
            }
         }
         else
         {
            GVFBoundary downstreamOutfall = (GVFBoundary) Network.OutfallList[downstreamNodeIndex];
            if (!Conduit.DesignDownstreamInvert)
            {
				downstreamRimLessInvert = downstreamOutfall.GroundElevation - Conduit.StopInvertElevation;
            }
            else if (downstreamOutfall.NodeConstraint != null &&
                     downstreamOutfall.NodeConstraint.DesignStructureElevation)
            {
               downstreamRimLessInvert = -1;
            }
            else
            {
				downstreamRimLessInvert = downstreamOutfall.GroundElevation - downstreamOutfall.Invert;
            }
         }

         // When the ends are combined, two negatives give no limit, and one positive with one
         // negative takes the positive. A value of exactly 0 matches none of the first three tests
         // and falls to the last branch, which takes the smaller value. Example: upstream 6.0 and
         // downstream 4.5 give 4.5.
         if (upstreamRimLessInvert < 0 && downstreamRimLessInvert < 0)
         {
            riseFeet = -1;
            Conduit.HasMaximumRise = false;
         }
         else if (upstreamRimLessInvert > 0 && downstreamRimLessInvert < 0)
         {
            riseFeet = upstreamRimLessInvert;
            Conduit.HasMaximumRise = true;
         }

         else if (upstreamRimLessInvert < 0 && downstreamRimLessInvert > 0)
         {
            riseFeet = downstreamRimLessInvert;
            Conduit.HasMaximumRise = true;
         }
         else
         {
            // In the final branch, HasMaximumRise is always set, and the smaller depth governs.
            riseFeet = upstreamRimLessInvert;
            Conduit.HasMaximumRise = true;
            if (riseFeet > downstreamRimLessInvert)
            {
               riseFeet = downstreamRimLessInvert;
               Conduit.HasMaximumRise = true;
            }
         }
         // MaximumRise is written even when there is no limit, as -1.
         Conduit.MaximumRise = riseFeet;
      }

      /// <summary>
      /// Upstream cover and matching rules are handled by the constrainer chosen for this conduit's
      /// upstream end.
      /// </summary>
      public void SetUpstreamToMinimumCoverUpstream()
      {
         ConstrainerUp.setToMinimumCover(Conduit);
      }

      /// <summary>
      /// Matching applies only when the upstream invert is being designed and there is an incoming
      /// pipe to match.
      /// </summary>
      public void AdjustUpstreamForMatchingUpstream()
      {
         if (!Conduit.DesignUpstreamInvert)
         {
            return;
         }

         int upNodeIndex = Conduit.UpNodeIndex;
         GVFManhole upManhole = (GVFManhole) Network.NodeList[upNodeIndex];

         if (upManhole.JoinPipeIndex.Count == 0)
         {
            return;
         }

         ConstrainerUp.adjustForMatching(Conduit);
      }

      public void SetDownstreamToMinimumCoverDownstream()
      {
         ConstrainerDown.setToMinimumCover(Conduit);
      }

      /// <summary>
      /// callIndex is passed through unchanged, together with this designer.
      /// </summary>
      public void AdjustDownstreamForMinimumSlope(int callIndex)
      {
         ConstrainerDown.adjustForMinimumSlope(this, Conduit, callIndex);
      }

      /// <summary>
      /// Keeps the downstream end inside the existing structure. The crown is brought under the rim
      /// without going below the node invert, and the invert may not sit below the node invert.
      /// Nothing is done when the structure elevation is itself designed.
      /// </summary>
      public void AdjustDownstreamForFixedStructure()
      {
         int downstreamNodeIndex = Conduit.DownNodeIndex;
         double downInvert;
         double downOutRim;
         if (!Conduit.Dsfall)
         {
            GVFManhole downManhole = (GVFManhole) Network.NodeList[downstreamNodeIndex];
            if (downManhole.NodeConstraint != null && downManhole.NodeConstraint.DesignStructureElevation)
            {
               return;
            }
			  downInvert = downManhole.InvertElevation;
			  downOutRim = downManhole.RimElevation;
         }
         else
         {
            GVFBoundary downOutfall = (GVFBoundary) Network.OutfallList[downstreamNodeIndex];
            if (downOutfall.NodeConstraint != null && downOutfall.NodeConstraint.DesignStructureElevation)
            {
               return;
            }
			  downInvert = downOutfall.Invert;
			  downOutRim = downOutfall.GroundElevation;
         }
         double downOutInvert = Conduit.StopInvertElevation;
         double rise;
         // A box conduit's rise is divided by 12 before it is added to an elevation; other shapes
         // use Rise directly.
         if (Conduit.ConduitShape == ConduitShapeEnum.BoxConduitType)
         {
            rise = Conduit.ConduitSection.Rise/12.0;
         }
         else
         {
            rise = Conduit.ConduitSection.Rise;
         }

         double comparedValue = downOutInvert + rise;
         // Example: rim 100, node invert 95, rise 3 and conduit invert 98.5. The crown at 101.5 is
         // above the rim, so the invert becomes max(97, 95) = 97.
         if (comparedValue > downOutRim)
         {
				Conduit.SetDownstreamInvertElevation(Math.Max(downOutRim - rise, downInvert));
         }
         // This test compares the invert read before any change, so it can still apply after the
         // first adjustment. Example: a conduit invert of 94 with a node invert of 95 is raised to
         // 95.
         if (downOutInvert < downInvert)
         {
				Conduit.SetDownstreamInvertElevation(downInvert);
         }
      }

      public void AdjustUpstreamForMaximumSlope()
      {
         ConstrainerUp.adjustForMaximumSlope(Conduit);
      }

      /// <summary>
      /// Follows the same rule as the downstream version, but the upstream end always sits in a
      /// manhole.
      /// </summary>
      public void AdjustUpstreamForFixedStructure()
      {
         int upstreamNodeIndex = Conduit.UpNodeIndex;
         GVFManhole upManhole = (GVFManhole) Network.NodeList[upstreamNodeIndex];
         if (upManhole.NodeConstraint != null && upManhole.NodeConstraint.DesignStructureElevation)
         {
            return;
         }
		 double upInvert = upManhole.InvertElevation;
		 double upOutRim = upManhole.RimElevation;
         double upOutInvert = Conduit.StartInvertElevation;
         double rise;
         if (Conduit.ConduitShape == ConduitShapeEnum.BoxConduitType)
         {
            rise = Conduit.ConduitSection.Rise/12.0;
         }
         else
         {
            rise = Conduit.ConduitSection.Rise;
         }

         double comparedValue = upOutInvert + rise;
         if (comparedValue > upOutRim)
         {
				Conduit.SetUpstreamInvertElevation(Math.Max(upOutRim - rise, upInvert));
         }
         if (upOutInvert < upInvert)
         {
				Conduit.SetUpstreamInvertElevation(upInvert);
         }
      }

      /// <summary>
      /// A new capacity calculator sizes the conduit on each call. When travel time is part of the
      /// design, the reach's travel time is then refreshed from the resulting velocity for use by
      /// reaches downstream.
      /// </summary>
      public void AdjustSizeForCapacity(DesignStepType designStepType)
      {
         ConduitCapacityCalculator capacityCalc = new ConduitCapacityCalculator(Network);
         capacityCalc.AdjustSize(Conduit, designStepType);

         if (Network.CalcOption.IncludeConduitFlowTravelTimeInDesign)
         {
            double velocity = VelocityCalculator.CalculateVelocity(Conduit);
            // Velocities at or below SmallValue (0.001) leave the old travel time in place rather
            // than dividing by near zero. Example: a length of 300 at 3.0 gives 100 s, stored as
            // about 1.67 min.
            if (velocity > SmallValue)
            {
               double travelTimeSeconds = Conduit.Length/velocity;
               Conduit.FlowTravelTime = Unit.Minutes.ConvertFrom(travelTimeSeconds, Unit.Seconds);
            }
         }
      }

      public void AdjustDownstreamForMinimumVelocity()
      {
         ConstrainerDown.adjustForMinimumVelocity(Conduit);
      }

      public void AdjustDownstreamForMinTractiveStress()
      {
         ConstrainerDown.adjustForMinTractiveStress(Conduit);
      }

      /// <summary>
      /// Keeps the fall of the reach while the upstream invert moves for matching. Example: start
      /// 100 and stop 98, with the upstream end moved to 99.4, puts the downstream end at 97.4.
      /// </summary>
      public void AdjustBothForMatchingUpstream()
      {
         // The fall is captured before matching changes the start invert.
         double reachSlopeRise = Conduit.StartInvertElevation - Conduit.StopInvertElevation;
         AdjustUpstreamForMatchingUpstream();

         // A downstream invert that is not designed is left alone, so in that case the fall
         // changes.
         if (Conduit.DesignDownstreamInvert)
         {
            Conduit.SetDownstreamInvertElevation(Conduit.StartInvertElevation - reachSlopeRise);
         }
      }

      public void AdjustBothForMinimumCoverUpstream()
      {
         ConstrainerUp.adjustReachForMinimumCover(Conduit);
      }

      /// <summary>
      /// Raises or lowers the downstream crown to meet minimum cover, and only when the downstream
      /// invert is designable.
      /// </summary>
      public void AdjustDownstreamForMinimumCoverDownstream()
      {
         if (!Conduit.DesignDownstreamInvert)
         {
            return;
         }

         // Despite its name, this holds the cover depth at the downstream end: ground minus crown.
         double downCrownElev = ConstrainerDown.GroundElevation(Conduit) - ConstrainerDown.CrownElevationInFeetOf(Conduit);
         MeasureCoverType measureCoverType = (MeasureCoverType)
            Network.Designer.ConstraintReader.GetConduitConstraintValue(Conduit, null, ConduitConstraints.MeasureCoverType);
         // When cover is measured from the pipe top, the wall thickness is taken off the depth
         // here and off the target crown below.
         if (measureCoverType == MeasureCoverType.PipeTop)
         {
            downCrownElev = downCrownElev - Conduit.ConduitThickness;
         }
         if (downCrownElev >= ConstrainerDown.GetConduitMinimumCover(Conduit))
         {
            return;
         }

         // Example: ground 100, minimum cover 3.5 and thickness 0.25 with PipeTop set the crown to
         // 96.25, which leaves 3.5 of cover above the outer wall.
         double idealCrownElev = ConstrainerDown.GroundElevation(Conduit) -
                                 ConstrainerDown.GetConduitMinimumCover(Conduit);
         if (measureCoverType == MeasureCoverType.PipeTop)
         {
            idealCrownElev = idealCrownElev - Conduit.ConduitThickness;
         }
         Conduit.SetDownstreamCrownElevation(idealCrownElev);
      }

      /// <summary>
      /// Applies only with valid surface data and when variant cover is enabled for this conduit.
      /// The whole reach is shifted by the shortfall at its shallowest interior point, and then it
      /// may be re-sloped for least excavation.
      /// </summary>
      public void AdjustBothForMinimumCoverEntirePipe()
      {
         if (Network.DTMSurfaceReader == null || !Network.DTMSurfaceReader.HasValidDTMData)
         {
            return;
         }

         if ((bool)Network.Designer.ConstraintReader.GetConduitConstraintValue(Conduit, null, ConduitConstraints.UseVariantCover) == false)
         {
            return;
         }
         
         int smallestCoverPointIndex;
         double smallestCoverDepth = GetSmallestCoverDepthAndPointIndex(Conduit, out smallestCoverPointIndex);
         
         double minimumCover = ConstrainerDown.GetConduitMinimumCover(Conduit);
         if (smallestCoverDepth < minimumCover)
         {
            double totalChange = minimumCover - smallestCoverDepth;
            // Example: a shallowest cover of 2.6 against a minimum of 3.0 offsets the conduit by
            // 0.4.
            ConstrainerDown.OffsetConduitByChange(Conduit, totalChange);
         }

         // OptimizeExcavation is read from the GVFNetwork type, not from this network instance.
         if (GVFNetwork.OptimizeExcavation == true)
         {
            IList<Point> pipePoints = Network.DTMSurfaceReader.ReadLinkSurfaceElevations(gvfConduit.HmiID);
            // The optimizer receives the index and depth found before the offset.
            AdjustBothToMinimzeVolumeOfExcavation(pipePoints, smallestCoverPointIndex, smallestCoverDepth);
         }
      }

      /// <summary>
      /// Finds the shallowest cover along the surface profile. Each point's X is distance along the
      /// profile, with the last point's X taken as the full length, and Y is ground elevation. Only
      /// interior points are checked, and the invert at each one is interpolated linearly between
      /// the conduit's end inverts.
      /// </summary>
      public double GetSmallestCoverDepthAndPointIndex(GVFConduit conduit, out int smallestCoverPointIndex)
      {
         IList<Point> pipePoints = Network.DTMSurfaceReader.ReadLinkSurfaceElevations(gvfConduit.HmiID);

         int count = pipePoints.Count;
         double pipeLen = pipePoints[count - 1].X;
         smallestCoverPointIndex = 1;
         double smallestCoverDepth = 99999999;
         for (int i = 1; i < count - 1; i++)
         {
            Point pipePoint = pipePoints[i];
            // Example: start invert 100 and stop invert 98 with a point at X 50 of 100 give an
            // invert of 99; ground 105 and rise 2 then give a cover of 4.
            double pipeSoffitElev = conduit.StartInvertElevation +
                                    (conduit.StopInvertElevation - conduit.StartInvertElevation)*
                                    pipePoint.X/pipeLen;
            double pipeCrownElev = pipePoint.Y;
            // The first interior point seeds the minimum, so the 99999999 start value is returned
            // only when the profile has fewer than three points.
            if (i == 1)
            {
               smallestCoverPointIndex = 1;
               smallestCoverDepth = pipeCrownElev - pipeSoffitElev - conduit.ConduitSection.Rise;
            }
            else
            {
               double coverDepth = pipeCrownElev - pipeSoffitElev - conduit.ConduitSection.Rise;
               if ( coverDepth < smallestCoverDepth)
               {
                  smallestCoverDepth = coverDepth;
                  smallestCoverPointIndex = i;
               }
            }
         }

         MeasureCoverType measureCoverType = (MeasureCoverType)
            Network.Designer.ConstraintReader.GetConduitConstraintValue(conduit, null, ConduitConstraints.MeasureCoverType);
         
         //Measure cover from pipe crown elevation
         if (measureCoverType == MeasureCoverType.PipeTop)
         {
            smallestCoverDepth = smallestCoverDepth - conduit.ConduitThickness;
         } 

         return smallestCoverDepth;
      }

      /// <summary>
      /// Static form of the same scan that also reports the deepest cover. It returns false without
      /// surface data or a profile, and it does not subtract wall thickness. The outputs are copied
      /// from locals only after the scan, so on false they stay at 0, 0 and 1.
      /// </summary>
      public static bool GetVariableCoverConduitMinMaxCoverToSiffit(GVFConduit conduit, IDTMSurfaceReader surfaceReader, out double minCover, out double maxCover, out int minCoverPointIndex)
      {

         minCover = 0;
         maxCover = 0;
         minCoverPointIndex = 1;

         if (surfaceReader == null || !surfaceReader.HasValidDTMData )
         {
            return false;
         }

         IList<Point> pipePoints = surfaceReader.ReadLinkSurfaceElevations(conduit.HmiID);
         if (pipePoints == null)
         {
            return false;
         }
         int count = pipePoints.Count;
         double pipeLen = pipePoints[count - 1].X;
         int tempMinCoverPointIndex = 1;
         double tempMinCover = 99999999;
         // tempMaxCover starts at 0 but is reset to the first interior cover, so a profile whose
         // covers are all negative still reports its true maximum.
         double tempMaxCover = 0;
         for (int i = 1; i < count - 1; i++)
         {
            Point pipePoint = pipePoints[i];
            double pipeSoffitElev = conduit.StartInvertElevation +
                                    (conduit.StopInvertElevation - conduit.StartInvertElevation)*
                                    pipePoint.X/pipeLen;
            double pipeCrownElev = pipePoint.Y;
            if (i == 1)
            {
               tempMinCoverPointIndex = 1;
               tempMinCover = pipeCrownElev - pipeSoffitElev - conduit.ConduitSection.Rise;
               tempMaxCover = tempMinCover;
            }
            else
            {
               double coverDepth = pipeCrownElev - pipeSoffitElev - conduit.ConduitSection.Rise;
               if (coverDepth < tempMinCover)
               {
                  tempMinCover = coverDepth;
                  tempMinCoverPointIndex = i;
               }

               if(coverDepth > tempMaxCover)
               {
                  tempMaxCover = coverDepth;
               }
            }
         }

         minCover = tempMinCover;
         maxCover = tempMaxCover;
         minCoverPointIndex = tempMinCoverPointIndex;
         return true;


      }

      /// <summary>
      /// Rotates the reach about its shallowest point to the slope with the smallest area between
      /// ground and pipe line. The search runs between the minimum slope and a maximum that is
      /// tightened so that cover does not fall below the minimum.
      /// </summary>
      private void AdjustBothToMinimzeVolumeOfExcavation(IList<Point> pipePoints, int smallestCoverPointIndex, double smallestCover)
      {
         double pipeMaxSlope = ConstrainerDown.GetConduitMaximumSlope(Conduit);
         double upCrownElev = Conduit.StartInvertElevation - ConstrainerUp.computeOffsetInFeetToMatch(Conduit);

         int count = pipePoints.Count;
         double pipeLen = pipePoints[count - 1].X;

         //Make sure the cover only decrease after adjust the slope 
         double endLen = Conduit.Length*pipePoints[smallestCoverPointIndex].X/pipeLen;
         // This is the invert elevation that gives exactly minimum cover at the shallowest point,
         // and the slope from the start end down to it caps the search. Example: 100.0 down to
         // 98.0 over 400 along the conduit caps the slope at 0.005.
         double minCoverEleBottom = pipePoints[smallestCoverPointIndex].Y - Conduit.ConduitSection.Rise -
                                    ConstrainerDown.GetConduitMinimumCover(Conduit);

         double maxSlope1 = (upCrownElev - minCoverEleBottom)/endLen;
         double pipeMaxSlope1 = ConstrainerDown.GetConduitMaximumSlope(Conduit);

         if (maxSlope1 < pipeMaxSlope1)
         {
            pipeMaxSlope = maxSlope1;
         }

         // Each profile point before the shallowest one adds a cap: the ground fall from that
         // point to the shallowest point, over their distance scaled to the conduit length.
         // Example: ground at 104 and 103, 200 apart, gives a cap of 0.005.
         for (int i = 1; i < smallestCoverPointIndex; i++)
         {
            double tempRise = pipePoints[i].Y - pipePoints[smallestCoverPointIndex].Y;
            double tempEndLen = Conduit.Length*(pipePoints[smallestCoverPointIndex].X - pipePoints[i].X)/pipeLen;
            double maxSlope11 = tempRise/tempEndLen;
            if (maxSlope11 < pipeMaxSlope)
            {
               pipeMaxSlope = maxSlope11;
            }
         }


         //Do search for the optimized slope 
         double curPipeMinSlope = ConstrainerDown.GetConduitMinimumSlope(Conduit);

         double orignalMinSlope = curPipeMinSlope;
         double maxSlope = pipeMaxSlope;

         // Up to 5 narrowing rounds of 10 sub-ranges each are run; the loop stops early once the
         // range is narrower than 0.00001.
         int numOfSlopeRanges = 5;
         int numOfSubSlopeRanges = 10;

         double resultPrecision = 0.00001;

         double minSlope = curPipeMinSlope;
         double maxSlope2 = pipeMaxSlope;

         for (int i = 0; i < numOfSlopeRanges; i++)
         {
            FindRangeOfSlope(curPipeMinSlope, pipeMaxSlope, numOfSubSlopeRanges, pipePoints, smallestCoverPointIndex,
                             out minSlope, out maxSlope2);
            if (maxSlope2 - minSlope < resultPrecision)
            {
               break;
            }

            curPipeMinSlope = minSlope;
            pipeMaxSlope = maxSlope2;
         }

         // The midpoint of the last range is one of the candidates.
         double optimizedSlope = (minSlope + maxSlope2)/2;

         // Five slopes are compared: the original minimum, the capped maximum, both ends of the
         // last range and its midpoint. A candidate replaces the current choice only with a
         // strictly smaller area, so ties keep the earlier one, starting with the minimum slope.
         double orignalMinSlopeExcarvationArea = CalculateExcavationArea(orignalMinSlope, pipePoints,
                                                                         smallestCoverPointIndex);

         double maxSlopeExcarvationArea = CalculateExcavationArea(maxSlope, pipePoints, smallestCoverPointIndex);
         double minSlopeExcarvationArea = CalculateExcavationArea(minSlope, pipePoints, smallestCoverPointIndex);
         double maxSlopeExcarvationArea2 = CalculateExcavationArea(maxSlope2, pipePoints, smallestCoverPointIndex);

         double optimizedSlopeExcarvationArea = CalculateExcavationArea(optimizedSlope, pipePoints,
                                                                        smallestCoverPointIndex);

         double finalSlope = orignalMinSlope;
         double tempMinArea = orignalMinSlopeExcarvationArea;

         if (maxSlopeExcarvationArea < tempMinArea)
         {
            finalSlope = maxSlope;
            tempMinArea = maxSlopeExcarvationArea;
         }

         if (minSlopeExcarvationArea < tempMinArea)
         {
            finalSlope = minSlope;
            tempMinArea = minSlopeExcarvationArea;
         }

         if (maxSlopeExcarvationArea2 < tempMinArea)
         {
            finalSlope = maxSlope2;
            tempMinArea = maxSlopeExcarvationArea2;

         }

         if (optimizedSlopeExcarvationArea < tempMinArea)
         {
            finalSlope = optimizedSlope;
         }

         // The new line passes through the ground at the shallowest point with finalSlope and
         // rises toward the start end, with X scaled to the conduit length. Each end invert is
         // that line less rise and minimum cover, so the shallowest point gets exactly minimum
         // cover.
         double conduitLen = pipePoints[count - 1].X;

         double downstreamCrownElev = pipePoints[smallestCoverPointIndex].Y + finalSlope*Conduit.Length*
                                      pipePoints[smallestCoverPointIndex].X/conduitLen;
         double upstreamCrownElev = pipePoints[smallestCoverPointIndex].Y - finalSlope*Conduit.Length*
                                    (conduitLen - pipePoints[smallestCoverPointIndex].X)/conduitLen;

         // The line's value at X = 0 goes to the start invert. Example: ground 103 at X 100 of
         // 400, length 400, slope 0.005, rise 2 and cover 3 give a start invert of 103.5 − 5 =
         // 98.5 and a stop invert of 101.5 − 5 = 96.5.
         Conduit.StartInvertElevation = downstreamCrownElev - Conduit.ConduitSection.Rise - ConstrainerDown.GetConduitMinimumCover(Conduit);
         Conduit.StopInvertElevation = upstreamCrownElev - Conduit.ConduitSection.Rise - ConstrainerDown.GetConduitMinimumCover(Conduit);

      }

      /// <summary>
      /// Splits [minSlope, maxSlope] into numOfSlopeRanges steps and walks up from minSlope until a
      /// slope's area exceeds the area at minSlope. The range returned runs from minSlope to that
      /// slope. If no slope exceeds it, the last step ending at maxSlope is returned.
      /// </summary>
      private void FindRangeOfSlope(double minSlope, double maxSlope, int numOfSlopeRanges,
                                    IList<Point> pipePoints, int smallestCoverPointIndex, out double outMinSlope,
                                    out double outMaxSlope)
      {
         outMinSlope = minSlope;
         outMaxSlope = maxSlope;

         double singleSlopeRange = (maxSlope - minSlope)/numOfSlopeRanges;
         double minSlopeExcarvationArea = CalculateExcavationArea(minSlope, pipePoints, smallestCoverPointIndex);

         double tempMinSlope = minSlope;
         double tempMinArea = minSlopeExcarvationArea;
         // preMin is never advanced, so both early returns give minSlope as the lower bound.
         // Example: 0.005 to 0.015 in 10 steps, with the first larger area at 0.008, returns
         // [0.005, 0.008].
         double preMin = tempMinSlope;
         for (int i = 1; i < numOfSlopeRanges + 1; i++)
         {
            double tempSlope = tempMinSlope + i*singleSlopeRange;
            double tempArea = CalculateExcavationArea(tempSlope, pipePoints, smallestCoverPointIndex);
            if (i == 1 && tempArea > minSlopeExcarvationArea)
            {
               outMinSlope = tempMinSlope;
               outMaxSlope = tempSlope;
               return;
            }
            else if (tempArea > minSlopeExcarvationArea)
            {
               outMinSlope = preMin;
               outMaxSlope = tempSlope;
               return;
            }

            if (i == numOfSlopeRanges)
            {
               outMinSlope = tempSlope - singleSlopeRange;
               outMaxSlope = tempSlope;
            }
         }
      }

      /// <summary>
      /// Integrates ground minus a straight line through the ground at the shallowest point, by
      /// trapezoids over every profile segment including the ends. Rise and minimum cover are left
      /// out because they would shift every area by the same amount, so comparisons between slopes
      /// are unchanged.
      /// </summary>
      private double CalculateExcavationArea(double slope, IList<Point> pipePoints, int smallestCoverPointIndex)
      {
         int count = pipePoints.Count;
         double pipeLen = pipePoints[count - 1].X;
         // These are the line's values at X = 0 and at the profile end, with the conduit length
         // used as the slope's run.
         double downstreamCrownElev = pipePoints[smallestCoverPointIndex].Y + slope*Conduit.Length*
                                      pipePoints[smallestCoverPointIndex].X/pipeLen;
         double upstreamCrownElev = pipePoints[smallestCoverPointIndex].Y - slope*Conduit.Length*
                                    (pipeLen - pipePoints[smallestCoverPointIndex].X)/pipeLen;

         double excavationArea = 0;

         for (int i = 1; i < count; i++)
         {
            double tempSlope = downstreamCrownElev -
                               (downstreamCrownElev - upstreamCrownElev)*(pipePoints[i - 1].X)/pipeLen;
            double tempSlope1 = downstreamCrownElev -
                                (downstreamCrownElev - upstreamCrownElev)*(pipePoints[i].X)/pipeLen;
            // Example: a segment from X 0 to 50 with ground at 105 and 104 over a line at 102 and
            // 101.5 adds (105 + 104 − 102 − 101.5) × 50 / 2 = 137.5.
            excavationArea += (pipePoints[i - 1].Y + pipePoints[i].Y - tempSlope - tempSlope1)*
                              (pipePoints[i].X - pipePoints[i - 1].X)/2;
         }

         return excavationArea;
      }

      /// <summary>
      /// Matches the downstream end to the structure, but may keep the original invert when a drop
      /// structure is allowed.
      /// </summary>
      public void AdjustDownstreamForMatchingDownstream()
      {
         if (!Conduit.DesignDownstreamInvert)
         {
            return;
         }

         double downOutInvert = Conduit.StopInvertElevation;

         int downNodeIndex = Conduit.DownNodeIndex;
         bool allowDropStructure;
         bool useDropStructureToMinimizeCover;
         double minimumDropDepth;
         // Drop structure rules come from the manhole, or from the outfall when Dsfall is set.
         if (!Conduit.Dsfall)
         {
            GVFManhole downManhole = (GVFManhole) Network.NodeList[downNodeIndex];
            allowDropStructure =
               (bool)Network.Designer.ConstraintReader.GetNodeConstraintValue(downManhole, NodeConstraints.AllowDropStructure);
            useDropStructureToMinimizeCover =
               (bool)Network.Designer.ConstraintReader.GetNodeConstraintValue(downManhole,
                                                 NodeConstraints.UseDropStructureToMinimizeCover);
            minimumDropDepth = (double)
                               Network.Designer.ConstraintReader.GetNodeConstraintValue(downManhole,
                                                          NodeConstraints.MinimumDropDepth);

         }
         else
         {
            GVFBoundary downOutfall = (GVFBoundary) Network.OutfallList[downNodeIndex];
            allowDropStructure =
               (bool)Network.Designer.ConstraintReader.GetOutfallConstraintValue(downOutfall, NodeConstraints.AllowDropStructure);
            useDropStructureToMinimizeCover =
               (bool)Network.Designer.ConstraintReader.GetOutfallConstraintValue(
                  downOutfall, NodeConstraints.UseDropStructureToMinimizeCover);
            minimumDropDepth = (double)
                               Network.Designer.ConstraintReader.GetOutfallConstraintValue(downOutfall,
                                                          NodeConstraints.MinimumDropDepth);
         }

         ConstrainerDown.adjustForMatching(Conduit);

         // This is the invert after matching; its difference from the earlier reading is the drop
         // a structure would take.
         double downOutInvert2 = Conduit.StopInvertElevation;

         if (allowDropStructure && useDropStructureToMinimizeCover)
         {
            // When drops are allowed to reduce cover, either a zero minimum drop or a drop of at
            // least the minimum (less SmallValue) restores the original invert. Example: 95.0
            // before and 94.2 after with a minimum drop of 0.5 gives 0.8 > 0.499, so 95.0 is
            // restored.
            if (minimumDropDepth < SmallValue ||
                downOutInvert - downOutInvert2 > minimumDropDepth - SmallValue)
            {
               Conduit.SetDownstreamInvertElevation(downOutInvert);
               return;
            }
         }

         // Otherwise, if drops are allowed and the matched conduit breaks the maximum slope, the
         // original invert is also restored.
         if (allowDropStructure && !ConstrainerDown.ConduitMeetsMaximumSlope(Conduit))
         {
            Conduit.SetDownstreamInvertElevation(downOutInvert);
         }
      }

      /// <summary>
      /// Sets discharge by summing the design rational flow already stored on each joining pipe,
      /// instead of recomputing intensity for a combined Tc. To that it adds flow from external
      /// drainage at the longer of inlet and external Tc, plus intercepted flow. No minimum Tc
      /// floor is applied here.
      /// </summary>
      private void CalculateConduitDesignDischargeIngnoringFlowTime()
      {
         int upNodeIndex = Conduit.UpNodeIndex;
         GVFInlet currentInlet = (GVFInlet) Network.InletList[upNodeIndex];
         GVFManhole currentManhole = (GVFManhole) Network.NodeList[upNodeIndex];
         ArrayList joinPipeIndex1 = currentManhole.JoinPipeIndex;

         double rationalFlowForUpstreamConduits = 0;
         for (int k = 0; k < joinPipeIndex1.Count; k++)
         {
            int joinPipeIndex = (int) joinPipeIndex1[k];
            GVFConduit upTubConduit = (GVFConduit) Network.PipeList[joinPipeIndex];
            rationalFlowForUpstreamConduits += upTubConduit.RationalFlowForDesign;
         }

         double rationalFlowForInlet = 0;
         if (currentInlet.ExternalCA > 0.00001)
         {
            double inletTc = currentInlet.InletTc;
            double tcForDrainageArea = currentInlet.ExternalTc;

            double maxTc;
            if (tcForDrainageArea > inletTc)
            {
               maxTc = tcForDrainageArea;
            }
            else
            {
               maxTc = inletTc;
            }

            double intensity = Network.Rainfall.ComputeIntensity(maxTc);
            // Example: intensity 3.0 and external CA 1.2 give 1.008 × 3.0 × 1.2 ≈ 3.63.
            rationalFlowForInlet = 1.008*intensity*currentInlet.ExternalCA;
         }
         // RationalFlowForDesign is stored separately so that the pipe below can sum it the same
         // way.
         Conduit.RationalFlowForDesign = rationalFlowForUpstreamConduits + rationalFlowForInlet +
                                         currentInlet.InterceptedFlow;
         Conduit.Discharge = Conduit.RationalFlowForDesign + Conduit.NoneRationalFlow;
      }

      #region Properties

      private GVFNetwork Network
      {
         get { return gvfNetwork; }
      }

      private GVFConduit Conduit
      {
         get { return gvfConduit; }
      }

      /// <summary>
      /// Built on first use and kept until SetDesignConduit clears it. When the upstream invert is
      /// designed, the upstream manhole's matching type picks invert or soffit matching, and any
      /// type other than Inverts gives soffit matching; otherwise the constrainer is fixed.
      /// </summary>
      public ConduitDesignConstrainer ConstrainerUp
      {
         get
         {
            if (constrainerUp == null)
            {
               int upNodeIndex = Conduit.UpNodeIndex;
               GVFManhole upManhole = (GVFManhole) Network.NodeList[upNodeIndex];
               if (Conduit.DesignUpstreamInvert)
               {
                  if ((ConduitMatchingType) Network.Designer.ConstraintReader.GetNodeConstraintValue(upManhole, NodeConstraints.PipeMatchingType) ==
                      ConduitMatchingType.Inverts)
                  {
                     constrainerUp = new ConduitUpstreamInvertMatchingConstrainer(Network);
                  }
                  else
                  {
                     constrainerUp = new ConduitUpstreamSoffitMatchingConstrainer(Network);
                  }
               }
               else
               {
                  constrainerUp = new ConduitUpstreamFixedConstrainer(Network);
               }

               // Unless the structure elevation is itself designed, the manhole invert is given to
               // the constrainer as its minimum invert.
               if (upManhole.NodeConstraint == null || !upManhole.NodeConstraint.DesignStructureElevation)
               {
                  constrainerUp.HasMinimumInvert = true;
						constrainerUp.MinimumInvert = upManhole.InvertElevation;
               }
            }
            return constrainerUp;
         }
      }

      /// <summary>
      /// Makes the same choice for the downstream end, reading the outfall's constraints when
      /// Dsfall is set.
      /// </summary>
      public ConduitDesignConstrainer ConstrainerDown
      {
         get
         {
            if (constrainerDown == null)
            {
               int downNodeIndex = Conduit.DownNodeIndex;
               if (!Conduit.Dsfall)
               {
                  GVFManhole downManhole = (GVFManhole) Network.NodeList[downNodeIndex];
                  if (Conduit.DesignDownstreamInvert)
                  {
                     if ((ConduitMatchingType) Network.Designer.ConstraintReader.GetNodeConstraintValue(downManhole, NodeConstraints.PipeMatchingType) ==
                         ConduitMatchingType.Inverts)
                     {
                        constrainerDown = new ConduitDownstreamInvertMatchingConstrainer(Network);
                     }
                     else
                     {
                        constrainerDown = new ConduitDownstreamSoffitMatchingConstrainer(Network);
                     }
                  }
                  else
                  {
                     constrainerDown = new ConduitDownstreamFixedConstrainer(Network);
                  }
                  if (downManhole.NodeConstraint == null || !downManhole.NodeConstraint.DesignStructureElevation)
                  {
                     constrainerDown.HasMinimumInvert = true;
						constrainerDown.MinimumInvert = downManhole.InvertElevation;
                  }
               }
               else
               {
                  GVFBoundary downOutfall = (GVFBoundary) Network.OutfallList[downNodeIndex];
                  if (Conduit.DesignDownstreamInvert)
                  {
                     if ((ConduitMatchingType) Network.Designer.ConstraintReader.GetOutfallConstraintValue(downOutfall, NodeConstraints.PipeMatchingType) == ConduitMatchingType.Inverts)
                     {
                        constrainerDown = new ConduitDownstreamInvertMatchingConstrainer(Network);
                     }
                     else
                     {
                        constrainerDown = new ConduitDownstreamSoffitMatchingConstrainer(Network);
                     }
                  }
                  else
                  {
                     constrainerDown = new ConduitDownstreamFixedConstrainer(Network);
                     // For an outfall, a minimum invert is given only to the fixed constrainer;
                     // matching constrainers at an outfall get none.
                     if (downOutfall.NodeConstraint == null || !downOutfall.NodeConstraint.DesignStructureElevation)
                     {
                        constrainerDown.HasMinimumInvert = true;
								constrainerDown.MinimumInvert = downOutfall.Invert;
                     }
                  }
               }
            }
            return constrainerDown;
         }
      }

      /// <summary>
      /// Created on first use and kept across conduits.
      /// </summary>
      private ConduitVelocityCalculator VelocityCalculator
      {
         get
         {
            if (velocityCalc == null)
            {
               velocityCalc = new ConduitVelocityCalculator(Network);
            }
            return velocityCalc;
         }
      }

      #endregion

      private GVFNetwork gvfNetwork;
      private GVFConduit gvfConduit;
      private ConduitDesignConstrainer constrainerUp;
      private ConduitDesignConstrainer constrainerDown;
      private ConduitVelocityCalculator velocityCalc;
      /// <summary>
      /// Tolerance used for the velocity check and for the drop-depth comparison.
      /// </summary>
      private double SmallValue = 0.001;
   }
}
