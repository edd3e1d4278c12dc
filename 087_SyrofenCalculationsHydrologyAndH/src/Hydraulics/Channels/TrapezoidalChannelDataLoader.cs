/*
 * Loads a trapezoidal channel cross-section for a conduit and validates its geometry.
 * GetFieldMapping decides where the values come from: the conduit's catalog entry for a catalog
 * conduit, otherwise the conduit itself. It also returns the element type and active id to read
 * at. ReadDataImpl reads rise, bottom width and both side slopes through that mapping after the
 * common channel data, then reads spot elevations. ValidateCriticalData reports rise, slope and
 * width errors against the same element type and id.
 */
using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Hydraulics.Channels;
using Syrofen.Calculations.HHSolver.Domain.Support;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydraulics.Channels
{
	/// <summary>
	/// Data Loader for converting model data to a Trapezoidal Channel open channel type.
	/// </summary>
	public class TrapezoidalChannelDataLoader : ChannelCrossSectionDataLoaderBase
	{
		#region Constants

		private const int CHANNELTYPE = 1;
		private const int SOLVE = 1;
		private const int CALCTABLE = 1;
		/// <summary>
		/// TOPELEVATION through RIGHTSLOPE are keys into the field mapping dictionary.
		/// </summary>
		private const int TOPELEVATION = 11;
		private const int BASEWIDTH = 12;
		private const int LEFTSLOPE = 13;
		private const int RIGHTSLOPE = 14;

		#endregion

		public TrapezoidalChannelDataLoader(int ownerId, int id, IDomainDataSet domainDataSet, INumericalEngineInput engineInput, IDataLoaderCache dataLoaderCache)
			: base(ownerId, id, domainDataSet, engineInput, dataLoaderCache)
		{
		}

		#region Overrides of HHDomainElementLoaderBase

		protected override IHHElement ReadDataImpl(params object[] args)
		{
			IChannelTrapezoidal trapezoidalChannel = new TrapezoidalChannel(OwnerID, ID);

			base.ReadCommonData(trapezoidalChannel, true);

			int elementTypeID;
			int baseActiveID;
			int activeID;

			// activeID is either the catalog conduit id or this element's id, depending on the
			// mapping, and every value below is read at that id.
			IDictionary<int, IUnitizedField> d = GetFieldMapping(out elementTypeID, out baseActiveID, out activeID);

			// Trapezoidal
			trapezoidalChannel.Rise = d[TOPELEVATION].GetDoubleValue(activeID);
			trapezoidalChannel.BottomWidth = d[BASEWIDTH].GetDoubleValue(activeID);
			trapezoidalChannel.LeftSideSlope = d[LEFTSLOPE].GetDoubleValue(activeID);
			trapezoidalChannel.RightSideSlope = d[RIGHTSLOPE].GetDoubleValue(activeID);

			this.ReadSpotElevations(trapezoidalChannel);

			if (!this.IsValidating)
			{
				ValidateCriticalData(trapezoidalChannel, elementTypeID, activeID);
			}

			return trapezoidalChannel;
		}

		/// <summary>
		/// Rebuilds the channel through ReadData, then redoes the mapping to get the element type
		/// and id that the checks report against.
		/// </summary>
		protected override void ValidateImpl(bool isComputing)
		{
			var channel = ReadData() as IChannel;

			int elementTypeID;
			int baseActiveID;
			int activeID;

			GetFieldMapping(out elementTypeID, out baseActiveID, out activeID);

			// Common data is checked before the trapezoid-specific checks, so its notifications
			// come first.
			ValidateCommonData(channel, true, elementTypeID, activeID);
			ValidateCriticalData(channel, elementTypeID, activeID);

		}

		protected override void ValidateCriticalData(IChannel channel, int elementTypeID, int activeID)
		{
			var trapezoidalChannel = channel as IChannelTrapezoidal;

			int mappedElementTypeID;
			int mappedBaseActiveID;
			int mappedActiveID;

			// The mapping is fetched again only for the side slope field labels used in messages;
			// notifications still use the elementTypeID and activeID passed in.
			var fields = GetFieldMapping(out mappedElementTypeID, out mappedBaseActiveID, out mappedActiveID);

			// Rise must exceed 1e-08 and must not be NaN; a zero rise is reported as an invalid
			// top.
			if (trapezoidalChannel.Rise <= 1e-08 || double.IsNaN(trapezoidalChannel.Rise))
			{
				AddUserNotification(elementTypeID, NotificationLevel.Error, "ChannelTopChannelInvalid", "PreCalculationSource", activeID, DomainDataSet.ScenarioManager.ActiveScenarioID);
			}

			// Side slopes may be zero but not negative or NaN; the message shows the field's
			// lower-cased label and a bound of 0.
			if (trapezoidalChannel.LeftSideSlope < 0 || double.IsNaN(trapezoidalChannel.LeftSideSlope))
			{
				AddUserNotification(elementTypeID,
									NotificationLevel.Error,
									"ChannelSideSlopeInvalid",
									"PreCalculationSource",
									activeID,
									DomainDataSet.ScenarioManager.ActiveScenarioID,
									new object[] { fields[LEFTSLOPE].Label.ToLower(), 0.0, },
									new Unit[] { Unit.None, Unit.FootPerFoot },
									new string[] { null, "slope" });
			}

			if (trapezoidalChannel.RightSideSlope < 0 || double.IsNaN(trapezoidalChannel.RightSideSlope))
			{
				AddUserNotification(elementTypeID,
									NotificationLevel.Error,
									"ChannelSideSlopeInvalid",
									"PreCalculationSource",
									activeID,
									DomainDataSet.ScenarioManager.ActiveScenarioID,
									new object[] { fields[RIGHTSLOPE].Label.ToLower(), 0.0, },
									new Unit[] { Unit.None, Unit.FootPerFoot },
									new string[] { null, "slope" });
			}

			// A bottom width at or below 1e-08 is accepted only when both side slopes are strictly
			// positive, which gives a V-shaped section. Width 0 with slopes 2 and 3 passes; width
			// 0 with a left slope of 0 is reported.
			if (trapezoidalChannel.BottomWidth <= 1e-08 || double.IsNaN(trapezoidalChannel.BottomWidth))
			{
				// Check if both side slopes are valid if the bottom width is zero
				if (trapezoidalChannel.RightSideSlope <= 0 || trapezoidalChannel.LeftSideSlope <= 0 ||
					double.IsNaN(trapezoidalChannel.RightSideSlope) || double.IsNaN(trapezoidalChannel.LeftSideSlope))
				{
					AddUserNotification(elementTypeID,
										NotificationLevel.Error,
										"ChannelTranepzoidalWidthAndSlopesInvalid",
										"PreCalculationSource",
										activeID,
										DomainDataSet.ScenarioManager.ActiveScenarioID,
										new object[] { trapezoidalChannel.BottomWidth, trapezoidalChannel.LeftSideSlope, 0.0 },
										new Unit[] { Unit.Feet, Unit.FootPerFoot, Unit.FootPerFoot },
										new string[] { "diameter", "slope", "slope" });

				}
			}
		}

		/// <summary>
		/// Starts from the base mapping and adds the four trapezoid fields, also setting
		/// elementTypeID and activeID for the caller.
		/// </summary>
		protected override IDictionary<int, IUnitizedField> GetFieldMapping(out int elementTypeID, out int baseActiveID, out int activeID)
		{
			var d = base.GetFieldMapping(out elementTypeID, out baseActiveID, out activeID);

			IDomainElementManager dem = DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager); //Conduit

			if (IsCatalogConduit())
			{
				// For a catalog conduit, values are read from the catalog support element
				// referenced by the owner, under element type 106.
				int catalogID = GetCatalogConduitID(dem, this.OwnerID);
				activeID = catalogID;
				elementTypeID = 106; //CatalogConduit

				ISupportElementManager sem = DomainDataSet.SupportElementManager(elementTypeID);

				d.Add(TOPELEVATION, sem.SupportElementField("CatalogConduitRise") as IUnitizedField); //CatalogConduitRise
				d.Add(BASEWIDTH, sem.SupportElementField("TrapezoidalChannelType_BottomWidth") as IUnitizedField); //TrapezoidalChannelType_BottomWidth
				d.Add(LEFTSLOPE, sem.SupportElementField("TrapezoidalChannelType_LeftSideSlope") as IUnitizedField); //TrapezoidalChannelType_LeftSideSlope
				// Slope fields get a working unit of horizontal per vertical, so GetDoubleValue
				// returns slopes in that unit in both branches.
				d[LEFTSLOPE].WorkingUnitIndex = (UnitConversionManager.UnitIndex.HorizontalPerVertical);
				d.Add(RIGHTSLOPE, sem.SupportElementField("TrapezoidalChannelType_RightSideSlope") as IUnitizedField); //TrapezoidalChannelType_RightSideSlope
				d[RIGHTSLOPE].WorkingUnitIndex = (UnitConversionManager.UnitIndex.HorizontalPerVertical);
			}
			else
			{
				// Otherwise the conduit's own physical fields are used, read at this element's id.
				elementTypeID = 3; //Conduit
				activeID = this.ID;

				d.Add(TOPELEVATION, dem.DomainElementField("ConduitRise", "Physical") as IUnitizedField); //Conduit Rise
				d.Add(BASEWIDTH, dem.DomainElementField("TrapezoidalChannelType_BaseWidth", "Physical") as IUnitizedField); //TrapezoidalChannelType_BaseWidth
				d.Add(LEFTSLOPE, dem.DomainElementField("TrapezoidalChannelType_LeftSideSlope", "Physical") as IUnitizedField); //TrapezoidalChannelType_LeftSideSlope
				d[LEFTSLOPE].WorkingUnitIndex = (UnitConversionManager.UnitIndex.HorizontalPerVertical);
				d.Add(RIGHTSLOPE, dem.DomainElementField("TrapezoidalChannelType_RightSideSlope", "Physical") as IUnitizedField); //TrapezoidalChannelType_RightSideSlope
				d[RIGHTSLOPE].WorkingUnitIndex = (UnitConversionManager.UnitIndex.HorizontalPerVertical);
			}

			return d;
		}

		#endregion 
	}
}
