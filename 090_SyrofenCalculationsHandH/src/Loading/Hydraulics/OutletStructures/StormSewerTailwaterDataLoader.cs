/*
 * Reads interconnected-pond tailwater settings for a storm sewer composite outlet structure. For
 * the Link type without topology, it reads the stored range. With topology, it sets the topology's
 * stop node and computes a range through the library. It then rounds that range and writes the
 * rounded values back to the InterconnectedPondsType fields. In both Link cases the range ends are
 * added as spot elevations. The spot-elevation helper runs the base read, then fills up to two
 * empty slots and raises the count held in slot 0.
 */
using System;

using Syrofen.Calculations.HandH.Library;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Hydraulics.OutletStructures;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydraulics.OutletStructures;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Support.Components.Hydraulics;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HandH.Loading.Hydraulics.OutletStructures
{
	public class StormSewerTailwaterDataLoader : TailwaterDataLoader
	{
		#region Constructors

		public StormSewerTailwaterDataLoader(int ownerId,
			int id,
			IDomainDataSet domainDataSet,
			INumericalEngineInput engineInput,
			IOutletStructureTopologyData topology,
			IDataLoaderCache dataLoaderCache) :
			base(ownerId, id, domainDataSet, engineInput, dataLoaderCache)
		{
			Topology = topology;

			if (Topology == null)
			{
				throw new InvalidOperationException();
			}
		}

		#endregion

		#region Members

		#region TailwaterDataLoader Overrides

		/// <summary>
		/// Tailwater types other than InterconnectedPonds are left untouched by this override.
		/// </summary>
		protected override void ReadICPMSettings(Syrofen.Calculations.HHSolver.Domain.Hydraulics.OutletStructures.Tailwater tw)
		{
			if (tw.TailwaterType == TailwaterTypeEnum.InterconnectedPonds)
			{
				InterconnectedPondTypeEnum icpmType = (InterconnectedPondTypeEnum)GetSupportElementValue("CompositeOutletStructure", "InterconnectedPondType", ID);

				if (icpmType == InterconnectedPondTypeEnum.Link)
				{
					if (!Topology.HasTopology)
					{
						//	Original way
						ReadTailwaterRange(tw);

						// Spot elevations are skipped only when TestUnitPermission reports a
						// running test and TestSuitePermission does not.
						if (!TestUnitPermission.IsTestUnitRunning() || TestSuitePermission.IsTestUnitRunning())
						{
							ReadTailwaterSpotElevations(tw, tw.Minimum, tw.Maximum);
						}
					}
					else
					{
						int stopNodeId = GetSupportElementReferencedID("CompositeOutletStructure",
							"UsePondOutfallType_PondOutfallID",
							ID);

						// A zero outfall ID makes the link the stop node. The shared topology
						// object is changed, so later users of it see the new StopNodeID.
						if (stopNodeId == 0)
						{
							Topology.StopNodeID = Topology.LinkId;
						}
						else
						{
							Topology.StopNodeID = stopNodeId;
						}

						double min;
						double max;
						PpkDynamicHeadwaterTailwaterRangeLibrary.GetTailwaterRange(DomainDataSet, Topology, out min, out max);

						IEditField f0 = DomainDataSet.FieldManager.SupportElementField("InterconnectedPondsType_Minimum", "CompositeOutletStructure") as IEditField;
						IEditField f1 = DomainDataSet.FieldManager.SupportElementField("InterconnectedPondsType_Step", "CompositeOutletStructure") as IEditField;
						IEditField f2 = DomainDataSet.FieldManager.SupportElementField("InterconnectedPondsType_Maximum", "CompositeOutletStructure") as IEditField;

						tw.Minimum = min;
						tw.Maximum = max;
						// The increment is derived first, and then all three values are rounded
						// together. The rounded values go to both tw and the fields so they agree.
						tw.Increment = PpkDynamicHeadwaterTailwaterRangeLibrary.AdjustRangeIncrement(min, max);

						double increment = tw.Increment;
						PpkDynamicHeadwaterTailwaterRangeLibrary.RoundoffRange(ref min, ref max, ref increment);
						tw.Minimum = min;
						tw.Maximum = max;
						tw.Increment = increment;

						f0.SetValue(ID, min);
						f2.SetValue(ID, max);
						f1.SetValue(ID, increment);

						if (!TestUnitPermission.IsTestUnitRunning() || TestSuitePermission.IsTestUnitRunning())
						{
							// The rounded min and max become the extra spot elevations.
							ReadTailwaterSpotElevations(tw, min, max);
						}
					}
				}
				else
				{
					ReadTailwaterRange(tw);
				}
			}
		}

		protected override void ReadTailwaterSpotElevations(Syrofen.Calculations.HHSolver.Domain.Hydraulics.OutletStructures.Tailwater tw)
		{
			// Routing the override through the private overload makes every spot-elevation read
			// also add the current minimum and maximum.
			ReadTailwaterSpotElevations(tw, tw.Minimum, tw.Maximum);
		}

		#endregion

		#region Non-Overridable Methods

		private void ReadTailwaterSpotElevations(Syrofen.Calculations.HHSolver.Domain.Hydraulics.OutletStructures.Tailwater tw,
			params double[] elevations)
		{
			// With no elevations given, even the base read is skipped.
			if (elevations.Length == 0)
			{
				return;
			}

			base.ReadTailwaterSpotElevations(tw);

			// Slot 0 holds the spot count stored as a double; slots 1 onward hold elevations.
			int spotCount = (int)tw.SpotElevations[0];
			HmIDCollection emptySpots = new HmIDCollection();

			for (int i = 1; i < tw.SpotElevations.Length; ++i)
			{
				// A value of 0.0 counts as an empty slot, and the scan stops at the second one
				// found.
				if (tw.SpotElevations[i] == 0.0)
				{
					emptySpots.Add(i);
				}

				if (emptySpots.Count == 2)
				{
					break;
				}
			}

			if (emptySpots.Count > 0)
			{
				// Example: [2, 101.5, 102, 0, 0] with elevations 100 and 104 becomes [4, 101.5,
				// 102, 100, 104], since the count is max(2, 4).
				tw.SpotElevations[emptySpots[0]] = elevations[0];

				spotCount = Math.Max(spotCount, emptySpots[0]);
			}

			if (emptySpots.Count > 1)
			{
				tw.SpotElevations[emptySpots[1]] = elevations[1];

				spotCount = Math.Max(spotCount, emptySpots[1]);
			}

			// The stored count can only rise here, never fall.
			if (spotCount > (int)tw.SpotElevations[0])
			{
				tw.SpotElevations[0] = spotCount;
			}
		}

		#endregion

		#endregion

		#region Properties

		private IOutletStructureTopologyData Topology { get; set; }

		#endregion
	}
}
