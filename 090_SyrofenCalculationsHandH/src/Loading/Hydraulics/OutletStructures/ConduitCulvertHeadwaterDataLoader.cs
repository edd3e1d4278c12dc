/*
 * Builds the headwater elevation range for a conduit treated as a culvert. The range starts from
 * the library's conduit-derived lower and upper headwater, and the increment is adjusted from
 * those two values. A conduit with an overtopping weir then replaces the bounds with its upstream
 * invert and roadway crest, while keeping the increment. NaN bounds become 0 and suppress
 * validation, and the topology is attached to the headwater as its Tag.
 */
using Syrofen.Calculations.HandH.Library;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Hydraulics.OutletStructures;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydraulics.OutletStructures;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer.Support.Components.Hydraulics;
using Syrofen.Support.Library;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using UnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex;

namespace Syrofen.Calculations.HandH.Loading.Hydraulics.OutletStructures
{
	public class ConduitCulvertHeadwaterDataLoader : HeadwaterDataLoader
	{
        public ConduitCulvertHeadwaterDataLoader(int ownerId, int id, IDomainDataSet domainDataSet,
			INumericalEngineInput engineInput, IOutletStructureTopologyData topology, IDataLoaderCache dataLoaderCache)
			: base(ownerId, id, domainDataSet, engineInput, dataLoaderCache)
		{
			Topology = topology;
		}

		protected override IHHElement ReadDataImpl(params object[] args)
		{
			// As in the culvert loaders, a single bool argument switches on validating mode, which
			// skips the checks at the end.
			if ((args != null) && (args.Length == 1) && (args[0] is bool))
				IsValidating = (bool)args[0];
            
			Headwater headwater = new Headwater(ID, this.Label);

			double conduit_upper_hw;
			double conduit_lower_hw;
			PpkDynamicCulvertHWTWRangeLibrary.GetHeadwaterFromConduitAsCulvert(base.DomainDataSet,
				Topology, out conduit_lower_hw, out conduit_upper_hw);

			headwater.Minimum = conduit_lower_hw;
			headwater.Maximum = conduit_upper_hw;
			// The increment is derived from the library bounds before any weir override, so it is
			// not recomputed for the invert-to-crest range.
			headwater.Increment = PpkDynamicCulvertHWTWRangeLibrary.AdjustHeadwaterIncrement(conduit_lower_hw, conduit_upper_hw, 6);
			
			// Weir data is read by this loader's ID, not by Topology.LinkId.
			bool owX = (bool)GetDomainElementValue("Conduit", "Physical", "Physical_HasOvertoppingWeir", this.ID);
			if (owX)
			{
				double roadwayLowPointElevation = GetDomainElementDoubleValue("Conduit", "Physical",
					"Physical_UpstreamInvert", this.ID, UnitIndex.Feet);
				headwater.Minimum = roadwayLowPointElevation;

				double roadwayCrestLocation = GetDomainElementDoubleValue("Conduit", "Physical",
					"Physical_RoadwayCrestElevation", this.ID, UnitIndex.Feet);
				headwater.Maximum = roadwayCrestLocation;
			}

			// A NaN bound is replaced by 0 and marks the range as unusable, which skips
			// validation. A NaN increment also becomes 0, but that alone does not skip validation.
			bool goodConduitHW = true;
			if (double.IsNaN(headwater.Minimum))
			{
				headwater.Minimum = 0;
				goodConduitHW = false;
			}

			if (double.IsNaN(headwater.Maximum))
			{
				headwater.Maximum = 0;
				goodConduitHW = false;
			}

			if (double.IsNaN(headwater.Increment))
			{
				headwater.Increment = 0;
			}

			if (!IsValidating && goodConduitHW)
				this.ValidateStructure(headwater);

			headwater.Tag = Topology;
			return headwater;
		}

		/// <summary>
		/// Reports at most one error, checked in this order: a non-positive increment, then a
		/// minimum at or above the maximum within precision 4, then more than 3000 rows from
		/// minimum to maximum by increment. For example, a minimum of 105 ft, a maximum of 100 ft
		/// and a step of 0.5 ft report only the min/max error.
		/// </summary>
		protected override void ValidateStructure(IOutletHeadwater outletStructure)
		{
			IOutletHeadwater headwater = outletStructure;

			if (double.IsNaN(headwater.Minimum) && double.IsNaN(headwater.Maximum))
				return;

			if (headwater.Increment <= 0)
			{
				AddUserNotification(2, NotificationLevel.Error, "OutletStructureHWStepInvalid".ToString(), "PreCalculationSource", base.ID, base.DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { headwater.Increment, 0.0 }, new Unit[] { Unit.Feet, Unit.Feet }, new string[] { "elevation", "elevation" });
			}
			else if (((headwater.Minimum > headwater.Maximum) || 
				(MathLibrary.EqualsWithinPrecision(headwater.Minimum, headwater.Maximum, 4))))
			{
				AddUserNotification(2, NotificationLevel.Error, "OutletStructureMinHWGreaterThanEqualMaxHW".ToString(), "PreCalculationSource", base.ID, base.DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { headwater.Minimum, headwater.Maximum }, new Unit[] { Unit.Feet, Unit.Feet }, new string[] { "elevation", "elevation" });
			}
			else if (headwater.Increment > 0 && MathLibrary.GetRowCount(headwater.Minimum, headwater.Increment, headwater.Maximum, 4) > 3000)
			{
				AddUserNotification(2, NotificationLevel.Error, "OutletStructureHWCountExceeded".ToString(), "PreCalculationSource", base.ID, base.DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { headwater.Increment, 3000 }, new Unit[] { Unit.Feet, Unit.None }, new string[] { "elevation", null });
			}

		}

		/// <summary>
		/// Passed to the library when computing the range, and attached to the headwater as its
		/// Tag.
		/// </summary>
		IOutletStructureTopologyData Topology
		{
			get;
			set;
		}
	}
}
