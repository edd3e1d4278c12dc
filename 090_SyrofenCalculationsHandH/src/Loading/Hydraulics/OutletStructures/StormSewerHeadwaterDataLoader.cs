/*
 * Fills a headwater range (minimum, increment, maximum) in feet for a storm sewer composite outlet
 * structure. When topology exists and the headwater type is Pond, it finds the pond upstream of
 * the pond outlet structure node and writes that ID back into UsePondType_Pond. It then takes the
 * range from that pond and reports a link's upstream invert that lies outside the range. Otherwise
 * the stored UsePondType_Pond reference supplies the range for the Pond type, and the user-defined
 * minimum, step and maximum fields supply it in every other case.
 */
using System;

using Syrofen.Calculations.HandH.Library;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Hydraulics.OutletStructures;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydraulics.OutletStructures;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Support.Components.Hydraulics;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HandH.Loading.Hydraulics.OutletStructures
{
	public class StormSewerHeadwaterDataLoader : HeadwaterDataLoader
	{
		#region Constructors

		public StormSewerHeadwaterDataLoader(int ownerId,
			int id,
			IDomainDataSet domainDataSet,
			INumericalEngineInput engineInput,
			IOutletStructureTopologyData topology,
			IDataLoaderCache dataLoaderCache) :
			base(ownerId, id, domainDataSet, engineInput, dataLoaderCache)
		{
			Topology = topology;

			// A missing topology is rejected at construction, so ReadHeadwaterRange can read
			// HasTopology directly.
			if (Topology == null)
			{
				throw new InvalidOperationException();
			}
		}

		#endregion

		#region Members

		#region HeadwaterDataLoader Overrides

		protected override void GetHeadwaterRange(IDomainDataSet domainDataSet, int pondID, out double min, out double max)
		{
			// The range for a pond comes entirely from the shared library; the private overload
			// below adds the increment.
			PpkDynamicHeadwaterTailwaterRangeLibrary.GetHeadwaterRange(domainDataSet, pondID, out min, out max);
		}

		protected override void ReadHeadwaterRange(Headwater hw)
		{
			HeadwaterTypeEnum hwType = (HeadwaterTypeEnum)GetSupportElementValue("CompositeOutletStructure", "HeadwaterType", ID);

			// Both conditions must hold; topology with any other headwater type falls through to
			// the stored-field path.
			if (Topology.HasTopology && hwType == HeadwaterTypeEnum.Pond)
			{
				int pondId = 0;
					
				if (Topology.HasTopology)
				{
					//	update UsePondType_Pond ID
					pondId = GetDomainElementReferencedID("PondOutletStructure",
						"Physical",
						"Physical_UpstreamPondID",
						Topology.PondOutletStructureNodeId);

					// The pond ID is written back only when it is positive and valid, so an
					// invalid lookup leaves the stored field as it was.
					if (pondId > 0 && EngineInput.IsValidElementID(ModelingElementType.DomainElement, pondId))
					{
						IEditField f = DomainDataSet.FieldManager.SupportElementField("UsePondType_Pond", "CompositeOutletStructure") as IEditField;
						f.SetValue(ID, pondId);
					}
				}
				else
				{
					pondId = GetSupportElementReferencedID("CompositeOutletStructure", "UsePondType_Pond", ID);
				}

				// With no usable pond, an error notification is raised and hw keeps whatever range
				// it already had.
				if (pondId == 0 || !EngineInput.IsValidElementID(ModelingElementType.DomainElement, pondId))
				{
					AddUserNotification((int)SupportElementType.CompositeOutletStructureElementManager,
						NotificationLevel.Error,
						MessageKeys.PpkOutletStructureHWPondNotSpecified.ToString(),
						PreCalculationSource,
						ID,
						DomainDataSet.ScenarioManager.ActiveScenarioID);
				}
				else
				{
					GetHeadwaterRange(hw, pondId);
				}

				// The invert check runs only for a positive link ID that is a valid domain
				// element.
				if (Topology.LinkId > 0 && EngineInput.IsValidElementID(ModelingElementType.DomainElement, Topology.LinkId))
				{
					bool isCulvert = false;

					DomainElementType t = (DomainElementType)EngineInput.GetDomainElementTypeID(Topology.LinkId);

					if (t == DomainElementType.ConduitElementManager)
					{
						// isCulvert stays false for links that are not conduits, so those links
						// also get the invert check.
						isCulvert = (bool)GetDomainElementValue("Conduit", "Physical", "isCulvert", Topology.LinkId);
					}

					if (!isCulvert)
					{
						// The standard type name of the link selects which element's
						// Physical_UpstreamInvert is read, converted to feet.
						string typeName = StandardDomainElementTypeName.GetStandardDomainElementTypeName((int)t);

						double upstreamInvert = GetDomainElementDoubleValue(typeName,
							"Physical",
							"Physical_UpstreamInvert",
							Topology.LinkId,
							UnitConversionManager.UnitIndex.Feet);

						// An invert of exactly 0 is treated as unset and skips both checks.
						if (upstreamInvert != 0)
						{
							// Example: with a range of 100 to 110, an invert of 98 raises a
							// warning, 112 raises an error, and 105 raises nothing. The range
							// itself is not changed here.
							if (upstreamInvert < hw.Minimum)
							{
								AddUserNotification((int)t,
									NotificationLevel.Warning,
									MessageKeys.AdjustedRangeToInvert.ToString(),
									PreCalculationSource,
									Topology.LinkId,
									EngineInput.ActiveScenario);
							}
							else if (upstreamInvert > hw.Maximum)
							{
								AddUserNotification((int)t,
									NotificationLevel.Error,
									MessageKeys.AdjustedRangeToInvert.ToString(),
									PreCalculationSource,
									Topology.LinkId,
									EngineInput.ActiveScenario);
							}
						}
					}
				}
			}
			else
			{
				// This path covers a missing topology and any headwater type other than Pond.
				int pondId = GetSupportElementReferencedID("CompositeOutletStructure", "UsePondType_Pond", ID);

				// Without a pond reference, the user-defined fields are used even when the type is
				// Pond.
				if (pondId > 0)
				{
					if (hwType == HeadwaterTypeEnum.Pond)
					{
						GetHeadwaterRange(hw, pondId);
					}
					else
					{
						hw.Minimum = this.GetSupportElementDoubleValue("CompositeOutletStructure",
							"UserDefinedType_Minimum",
							this.ID,
							UnitConversionManager.UnitIndex.Feet);

						hw.Increment = this.GetSupportElementDoubleValue("CompositeOutletStructure",
							"UserDefinedType_Step",
							this.ID,
							UnitConversionManager.UnitIndex.Feet);

						hw.Maximum = this.GetSupportElementDoubleValue("CompositeOutletStructure",
							"UserDefinedType_Maximum",
							this.ID,
							UnitConversionManager.UnitIndex.Feet);
					}
				}
				else
				{
					hw.Minimum = this.GetSupportElementDoubleValue("CompositeOutletStructure",
						"UserDefinedType_Minimum",
						this.ID,
						UnitConversionManager.UnitIndex.Feet);

					hw.Increment = this.GetSupportElementDoubleValue("CompositeOutletStructure",
						"UserDefinedType_Step",
						this.ID,
						UnitConversionManager.UnitIndex.Feet);

					hw.Maximum = this.GetSupportElementDoubleValue("CompositeOutletStructure",
						"UserDefinedType_Maximum",
						this.ID,
						UnitConversionManager.UnitIndex.Feet);
				}
			}
		}

		#endregion

		#region Non-Overridable Methods

		/// <summary>
		/// Min and max come from the overridable range lookup, and the increment is then derived
		/// from them by the library.
		/// </summary>
		private void GetHeadwaterRange(Headwater hw, int pondID)
		{
			double min;
			double max;

			GetHeadwaterRange(DomainDataSet, pondID, out min, out max);

			hw.Minimum = min;
			hw.Maximum = max;
			hw.Increment = PpkDynamicHeadwaterTailwaterRangeLibrary.AdjustRangeIncrement(min, max);
		}

		#endregion

		#endregion

		#region Properties

		private IOutletStructureTopologyData Topology { get; set; }

		#endregion
	}
}
