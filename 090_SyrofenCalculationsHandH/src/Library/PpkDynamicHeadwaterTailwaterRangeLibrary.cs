/*
 * Works out the lowest and highest water-surface elevations (headwater and tailwater) for storm
 * sewer elements by reading their fields from an IDomainDataSet. The public methods find the type
 * of the relevant node or link and pass it to a private reader for that type: pond, manhole, catch
 * basin, outfall, cross-section node, headwall, wet well or junction chamber. Most readers start
 * both outputs at NaN, so an unhandled type or setting leaves NaN. Pond ranges go through
 * GetHeadwaterRangeImpl with a field accessor picked by the caller, so pond and pond-maker records
 * share one code path. Outfall and headwall boundary conditions can point at another element and
 * re-enter these readers. AdjustRangeIncrement and RoundoffRange then choose a step size and widen
 * the range so that the step divides it evenly.
 */
using System;
using System.Linq;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Support.Components.Hydraulics;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.HandH.Library
{	
	/// <summary>
	/// Static class for calculating Min and Max Ranges for Headwater and Tailwater values
	/// </summary>
	public static class PpkDynamicHeadwaterTailwaterRangeLibrary
	{
		/// <summary>
		/// Reads the pond's volume settings through a PpkDynamicFieldAccessorFromPond, so pondID
		/// must be a pond element in domainDataSet.
		/// </summary>
		public static void GetHeadwaterRange(IDomainDataSet domainDataSet, int pondID, out double minimum, out double maximum)
		{
			IStormSewerPondFieldAccessor pondFieldAccessor = new PpkDynamicFieldAccessorFromPond(domainDataSet);
			GetHeadwaterRangeImpl(domainDataSet, pondFieldAccessor, pondID, out minimum, out maximum);
		}

		/// <summary>
		/// Same calculation as GetHeadwaterRange, but the fields are read through a
		/// PpkDynamicFieldAccessorFromPondMaker, so pondMakerID is looked up as a pond-maker record
		/// rather than a pond.
		/// </summary>
		public static void GetHeadwaterRangeFromPondMakerPond(IDomainDataSet domainDataSet, int pondMakerID, out double minimum, out double maximum)
		{
			IStormSewerPondFieldAccessor pondFieldAccessor = new PpkDynamicFieldAccessorFromPondMaker(domainDataSet);
			GetHeadwaterRangeImpl(domainDataSet, pondFieldAccessor, pondMakerID, out minimum, out maximum);
		}

		/// <summary>
		/// Finds the tailwater range at the downstream end of an outlet structure, keyed on
		/// topology.StopNodeID. A conduit or channel stop element gives a pond-based maximum and an
		/// invert-based minimum. A pond stop element gives its own pond range. Anything else is
		/// resolved through the link type and then the stop node type.
		/// </summary>
		public static void GetTailwaterRange(IDomainDataSet domainDataSet, IOutletStructureTopologyData topology, out double minimum, out double maximum)
		{
			minimum = Double.NaN;
			maximum = Double.NaN;
			DomainElementType elemType;

			// Both branches only need a positive stop node ID. They read its element type, which
			// decides every later branch.
			if (topology.HasTopology && topology.StopNodeID > 0)
			{
				elemType = (DomainElementType) domainDataSet.DomainElementTypeID(topology.StopNodeID);
			}
			else if (topology.StopNodeID > 0)
			{
				elemType = (DomainElementType)domainDataSet.DomainElementTypeID(topology.StopNodeID);
			}
			else
			{
				// With no stop node the range is 0 to 0, not NaN, so callers get a usable
				// zero-width range.
				minimum = 0;
				maximum = 0;
				return;
			}

			switch(elemType)
			{
				case DomainElementType.ConduitElementManager:
				case DomainElementType.ChannelElementManager:
					// The maximum comes from the upstream pond's headwater range when PondId is
					// positive, otherwise it is 0. The minimum set here is always overwritten just
					// below.
					if (topology.PondId > 0)
					{
						GetHeadwaterRange(domainDataSet, topology.PondId, out minimum, out maximum);
					}
					else
					{
						minimum = 0;
						maximum = 0;
					}
					// The field is looked up under the standard type name of the stop element
					// (conduit or channel), so the same code serves both link kinds.
					IUnitizedField upstreamInvertField = domainDataSet.FieldManager.DomainElementField("Physical_UpstreamInvert", "Physical", StandardDomainElementTypeName.GetStandardDomainElementTypeName((int)elemType)) as IUnitizedField;
					// The stop link's upstream invert replaces the pond minimum. Example: a pond
					// range of 100 to 105 and an upstream invert of 98 give a tailwater range of
					// 98 to 105.
					minimum = upstreamInvertField.GetDoubleValue(topology.StopNodeID);
					break;
				case DomainElementType.PondElementManager:
					GetHeadwaterRangeImpl(domainDataSet, new PpkDynamicFieldAccessorFromPond(domainDataSet), topology.StopNodeID, out minimum, out maximum);
					break;
				// The stop node is neither a link nor a pond. A conduit link hands off to
				// GetTailwaterFromConduit. Otherwise the stop node type is read again and sent to
				// a per-type reader. Types not listed here, such as wet well or junction chamber,
				// stay NaN on this path.
				default:
					DomainElementType linkType = topology.LinkType;

					switch (linkType)
					{
						case DomainElementType.ConduitElementManager:
							GetTailwaterFromConduit(domainDataSet, topology, out minimum, out maximum);
							break;
						default:
							switch ((DomainElementType)domainDataSet.DomainElementTypeID(topology.StopNodeID))
							{
								case DomainElementType.ManholeElementManager:
									GetMinMaxFromManhole(domainDataSet, topology.StopNodeID, out minimum, out maximum);
									break;
								case DomainElementType.CatchBasinElementManager:
									GetMinMaxFromCatchbasin(domainDataSet, topology.StopNodeID, out minimum, out maximum);
									break;
								case DomainElementType.OutfallElementManager:
									GetMinMaxFromOutfallNode(domainDataSet, topology, topology.StopNodeID, out minimum, out maximum);
									break;
								case DomainElementType.CrossSectionNodeElementManager:
									GetMinMaxFromCrossSectionNode(domainDataSet, topology.StopNodeID, out minimum, out maximum);
									break;
								case DomainElementType.Headwall:
									GetMinMaxFromHeadwallNode(domainDataSet, topology.StopNodeID, out minimum, out maximum);
									break;
								case DomainElementType.PondElementManager:
									GetHeadwaterRangeImpl(domainDataSet, new PpkDynamicFieldAccessorFromPond(domainDataSet), topology.StopNodeID, out minimum, out maximum);
									break;
							}
							break;
					}
					break;
			}

		}

		/// <summary>
		/// Helper method to find the Headwater Range from an input Conduit ID
		/// </summary>
		/// <param name="domainDataSet"></param>
		/// <param name="conduitID"></param>
		/// <param name="minimum"></param>
		/// <param name="maximum"></param>
		public static void GetHeadwaterFromConduit(IDomainDataSet domainDataSet, int conduitID, out double minimum, out double maximum)
		{
			// Builds a topology record for a bare conduit ID from its stored start and stop node
			// IDs. The overload below can then dispatch on the start node the same way it does for
			// an outlet structure.
			IDomainElementManager conduitManager = domainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager);
			IField startNodeField = conduitManager.DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology");
			IField stopNodeField = conduitManager.DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology");
			// The conduit becomes the link, with DomainElementType.ConduitElementManager as its
			// link type. The start and stop node fields are cast to int, so they must hold integer
			// IDs.
			IOutletStructureTopologyData dataSet = new OutletStructureTopologyData(false, true, 0, 0, conduitID, DomainElementType.ConduitElementManager, 0, (int)startNodeField.GetValue(conduitID), (int)stopNodeField.GetValue(conduitID));

			GetHeadwaterFromConduit(domainDataSet, dataSet, out minimum, out maximum);
		}

		/// <summary>
		/// Helper method for discovering the minimum and maximum headwater values for a conduit
		/// </summary>
		/// <param name="domainDataSet"></param>
		/// <param name="topology"></param>
		/// <param name="minimum"></param>
		/// <param name="maximum"></param>
		public static void GetHeadwaterFromConduit(IDomainDataSet domainDataSet, IOutletStructureTopologyData topology, out double minimum, out double maximum)
		{
			// Finds the headwater range at the upstream end of topology.LinkId by looking at the
			// element attached at StartNodeID.
			minimum = Double.NaN;
			maximum = Double.NaN;

			// The conduit's shape decides whether a range is looked up. Only circular and box
			// conduits read the start node. Culvert, sag, weir, orifice and natural shapes, and
			// any shape not listed, leave both values NaN.
			IField shapeField = domainDataSet.FieldManager.DomainElementField("ConduitShape", "Physical", "Conduit");
			ConduitShapeEnum shape = (ConduitShapeEnum)shapeField.GetValue(topology.LinkId);
			switch(shape)
			{
				case ConduitShapeEnum.CircularConduitType:
				case ConduitShapeEnum.BoxConduitType:
					// Sends the work to the reader for the start node's element type. A start node
					// type not listed here leaves NaN.
					switch((DomainElementType)domainDataSet.DomainElementTypeID(topology.StartNodeID))
					{
						case DomainElementType.ManholeElementManager:
							GetMinMaxFromManhole(domainDataSet, topology.StartNodeID, out minimum, out maximum);
							break;
						case DomainElementType.CatchBasinElementManager:
							GetMinMaxFromCatchbasin(domainDataSet, topology.StartNodeID, out minimum, out maximum);
							break;
						case DomainElementType.OutfallElementManager:
							GetMinMaxFromOutfallNode(domainDataSet, topology, topology.StartNodeID, out minimum, out maximum);
							break;
						case DomainElementType.CrossSectionNodeElementManager:
							GetMinMaxFromCrossSectionNode(domainDataSet, topology.StartNodeID, out minimum, out maximum);
							break;
						case DomainElementType.Headwall:
							GetMinMaxFromHeadwallNode(domainDataSet, topology.StartNodeID, out minimum, out maximum);
							break;
						case DomainElementType.WetWellElementManager:
							GetMinMaxFromWetWell(domainDataSet, topology.StartNodeID, out minimum, out maximum);
							break;
						// For a pond outlet structure, the headwater is the range of the pond it
						// draws from. That pond's ID is read through the structure's
						// Physical_UpstreamPondID reference.
						case DomainElementType.PondOutletStructureElementManager:
							ReferenceField ponding = new ReferenceField(domainDataSet.FieldManager.DomainElementField("Physical_UpstreamPondID", "Physical", "PondOutletStructure") as IEditField);
							GetHeadwaterRange(domainDataSet, (int)ponding.GetValue(topology.StartNodeID), out minimum, out maximum);
							break;
						case DomainElementType.JunctionChamberElementManager:
							GetMinMaxFromJunctionChamber(domainDataSet, topology.StartNodeID, out minimum, out maximum);
							break;
					}
					break;
				case ConduitShapeEnum.Culvert:
				case ConduitShapeEnum.Sag:
				case ConduitShapeEnum.Weir:
				case ConduitShapeEnum.Orifice:
				case ConduitShapeEnum.Natural:
					break;
			}
		}

		/// <summary>
		/// Helper method for discovering the minimum and maximum tailwater values for a conduit
		/// </summary>
		/// <param name="domainDataSet"></param>
		/// <param name="topology"></param>
		/// <param name="minimum"></param>
		/// <param name="maximum"></param>
		public static void GetTailwaterFromConduit(IDomainDataSet domainDataSet, IOutletStructureTopologyData topology, out double minimum, out double maximum)
		{
			// Finds the tailwater range from the node at topology.StopNodeID. Unlike the headwater
			// overload, this does not check the conduit shape.
			minimum = Double.NaN;
			maximum = Double.NaN;

			IField shapeField = domainDataSet.FieldManager.DomainElementField("ConduitShape", "Physical", "Conduit");
			// Dispatch depends only on the stop node's type. Ponds and pond outlet structures are
			// not handled here and stay NaN.
			DomainElementType elemType = (DomainElementType) domainDataSet.DomainElementTypeID(topology.StopNodeID);

			switch (elemType)
			{
				case DomainElementType.ManholeElementManager:
					GetMinMaxFromManhole(domainDataSet, topology.StopNodeID, out minimum, out maximum);
					break;
				case DomainElementType.CatchBasinElementManager:
					GetMinMaxFromCatchbasin(domainDataSet, topology.StopNodeID, out minimum, out maximum);
					break;
				case DomainElementType.OutfallElementManager:
					GetMinMaxFromOutfallNode(domainDataSet, topology, topology.StopNodeID, out minimum, out maximum);
					break;
				case DomainElementType.CrossSectionNodeElementManager:
					GetMinMaxFromCrossSectionNode(domainDataSet, topology.StopNodeID, out minimum, out maximum);
					break;
				case DomainElementType.Headwall:
					GetMinMaxFromHeadwallNode(domainDataSet, topology.StopNodeID, out minimum, out maximum);
					break;
				case DomainElementType.WetWellElementManager:
					GetMinMaxFromWetWell(domainDataSet, topology.StopNodeID, out minimum, out maximum);
					break;
				case DomainElementType.JunctionChamberElementManager:
					GetMinMaxFromJunctionChamber(domainDataSet, topology.StopNodeID, out minimum, out maximum);
					break;
			}
		}

		/// <summary>
		/// Helper method for discovering the minimum and maximum tailwater values for a conduit
		/// </summary>
		/// <param name="domainDataSet"></param>
		/// <param name="topology"></param>
		/// <param name="minimum"></param>
		/// <param name="maximum"></param>
		public static void GetTailwaterFromConduitAsCulvert(IDomainDataSet domainDataSet, IOutletStructureTopologyData topology, out double minimum, out double maximum)
		{
			// This culvert variant covers ponds but not wet wells or junction chambers. A pond
			// stop node returns its full headwater range, read through the pond accessor.
			minimum = Double.NaN;
			maximum = Double.NaN;

			switch ((DomainElementType)domainDataSet.DomainElementTypeID(topology.StopNodeID))
			{
				case DomainElementType.ManholeElementManager:
					GetMinMaxFromManhole(domainDataSet, topology.StopNodeID, out minimum, out maximum);
					break;
				case DomainElementType.CatchBasinElementManager:
					GetMinMaxFromCatchbasin(domainDataSet, topology.StopNodeID, out minimum, out maximum);
					break;
				case DomainElementType.CrossSectionNodeElementManager:
					GetMinMaxFromCrossSectionNode(domainDataSet, topology.StopNodeID, out minimum, out maximum);
					break;
				case DomainElementType.Headwall:
					GetMinMaxFromHeadwallNode(domainDataSet, topology.StopNodeID, out minimum, out maximum);
					break;
				case DomainElementType.OutfallElementManager:
					GetMinMaxFromOutfallNode(domainDataSet, topology, topology.StopNodeID, out minimum, out maximum);
					break;
				case DomainElementType.PondElementManager:
					GetHeadwaterRange(domainDataSet, topology.StopNodeID, out minimum, out maximum);
					break;
			}
		}

		/// <summary>
		/// Helper method for discovering the minimum and maximum headwater values for a conduit
		/// </summary>
		/// <param name="domainDataSet"></param>
		/// <param name="topology"></param>
		/// <param name="minimum"></param>
		/// <param name="maximum"></param>
		public static void GetHeadwaterFromConduitAsCulvert(IDomainDataSet domainDataSet, IOutletStructureTopologyData topology, out double minimum, out double maximum)
		{
			// Mirrors GetTailwaterFromConduitAsCulvert, but uses the start node. A pond start node
			// returns that pond's headwater range.
			minimum = Double.NaN;
			maximum = Double.NaN;

			switch ((DomainElementType)domainDataSet.DomainElementTypeID(topology.StartNodeID))
			{
				case DomainElementType.ManholeElementManager:
					GetMinMaxFromManhole(domainDataSet, topology.StartNodeID, out minimum, out maximum);
					break;
				case DomainElementType.CatchBasinElementManager:
					GetMinMaxFromCatchbasin(domainDataSet, topology.StartNodeID, out minimum, out maximum);
					break;
				case DomainElementType.CrossSectionNodeElementManager:
					GetMinMaxFromCrossSectionNode(domainDataSet, topology.StartNodeID, out minimum, out maximum);
					break;
				case DomainElementType.Headwall:
					GetMinMaxFromHeadwallNode(domainDataSet, topology.StartNodeID, out minimum, out maximum);
					break;
				case DomainElementType.OutfallElementManager:
					GetMinMaxFromOutfallNode(domainDataSet, topology, topology.StartNodeID, out minimum, out maximum);
					break;
				case DomainElementType.PondElementManager:
					GetHeadwaterRange(domainDataSet, topology.StartNodeID, out minimum, out maximum);
					break;
			}
		}

		/// <summary>
		/// Uses a default limit of 11 rows.
		/// </summary>
		public static double AdjustRangeIncrement(double minimum, double maximum)
		{
			return AdjustRangeIncrement(minimum, maximum, 11);
		}

		/// <summary>
		/// Finds the smallest step, to two decimals, whose row count over the range is at most
		/// aintLimit. The first value tried is 0.5, and each later try adds 0.1, so the result is
		/// never below 0.5.
		/// </summary>
		public static double AdjustRangeIncrement(double minimum, double maximum, int aintLimit)
		{
			int rowSize = 0;
			double incrementSize = 0.4;
			double incrementStep = 0.1;

			do
			{
				// Rounding to two decimals on each pass stops floating-point drift from repeatedly
				// adding 0.1. The tries stay exactly 0.5, 0.6, 0.7 and so on.
				incrementSize = Math.Round(incrementSize + incrementStep, 2);
				// MathLibrary.GetRowCount is asked for the count with two decimals of precision.
				// The loop ends at the first step whose count is within aintLimit.
				rowSize = MathLibrary.GetRowCount(minimum, incrementSize, maximum, 2);
			}while(rowSize > aintLimit);

			return Math.Round(incrementSize,2);
		}

        /// <summary>
        /// Move minimum and maximum to the next lowest or highest standard value if needed e.g. (0.1, 1.0, 0.5) to (0.0, 1.0, 0.5) or standard 10
        /// </summary>
        /// <param name="twMinimum"></param>
        /// <param name="twMaximum"></param>
        /// <param name="twIncrement"></param>
        public static void RoundoffRange(ref double twMinimum, ref double twMaximum, ref double twIncrement)
        {
            // The minimum moves only when the step does not already divide the span evenly and the
            // minimum is not a multiple of the step. Example: (0.1, 1.0, 0.5) has a span of 1.8
            // steps and 0.1 % 0.5 = 0.1, so the minimum drops to 0.0.
            if (!IsStandard(twMinimum,twMaximum,twIncrement))
            {
                if (!IsStandard(twMinimum,twIncrement))
                {
                    double cToRound = twMinimum;
                    double cRounded = NextElevationDown(cToRound, twIncrement);
                    twMinimum = cRounded;
                }
            }

            // The check runs again because moving the minimum may already have made the span
            // whole. For (0.1, 1.0, 0.5) the span becomes 2 steps and the maximum stays. For (0.2,
            // 1.3, 0.5) the span becomes 2.6 steps, and 1.3 rises to 1.5.
            if (!IsStandard(twMinimum,twMaximum,twIncrement))
            {
                if (!IsStandard(twMaximum,twIncrement))
                {
                    double cToRound = twMaximum;
                    double cRounded = NextElevationUp(cToRound, twIncrement);
                    twMaximum = cRounded;
                }
            }
        }

		/// <summary>
		/// Sorts the table's rows by columnName in ascending order and reads the first row, which
		/// holds the smallest value. An empty table gives NaN.
		/// </summary>
		public static void GetMinimumTableValue(int id, ICollectionFieldListManager cflm, string columnName, Syrofen.Support.Units.UnitConversionManager.UnitIndex unitIndex, out double minimum)
		{
			IUnitizedField cfield = cflm.Field(columnName) as IUnitizedField;
			SortContextCollection sortContexts = new SortContextCollection();
			sortContexts.Add(cfield, SortOrder.Ascending);

			HmIDCollection hmIdCollection = (HmIDCollection)((ISelectableManager)cflm).SelectElementIDs(sortContexts, new FilterContextCollection());
			if(hmIdCollection.Count > 0)
			{
				// The working unit is set before the read, so the value comes back in unitIndex.
				// Callers here pass meters.
				cfield.WorkingUnitIndex = unitIndex;
				minimum = cfield.GetDoubleValue(hmIdCollection[0]);
			}
			else
			{
				minimum = Double.NaN;
			}
		}

		/// <summary>
		/// Mirror of GetMinimumTableValue: a descending sort puts the largest value in the first
		/// row. An empty table gives NaN.
		/// </summary>
		public static void GetMaximumTableValue(int id, ICollectionFieldListManager cflm, string columnName, Syrofen.Support.Units.UnitConversionManager.UnitIndex unitIndex, out double maximum)
		{
			IUnitizedField cfield = cflm.Field(columnName) as IUnitizedField;
			SortContextCollection sortContexts = new SortContextCollection();
			sortContexts.Add(cfield, SortOrder.Descending);

			HmIDCollection hmIdCollection = (HmIDCollection)((ISelectableManager)cflm).SelectElementIDs(sortContexts, new FilterContextCollection());
			if(hmIdCollection.Count > 0)
			{
				cfield.WorkingUnitIndex = unitIndex;
				maximum = cfield.GetDoubleValue(hmIdCollection[0]);
			}
			else
			{
				maximum = Double.NaN;
			}
		}

		#region Private Static Helper Methods
		/// <summary>
		/// Reads the element's VolumeType through the supplied accessor and passes the element to
		/// the matching reader. The accessor decides whether elementID is treated as a pond or a
		/// pond maker. A volume type not listed leaves NaN.
		/// </summary>
		private static void GetHeadwaterRangeImpl(IDomainDataSet domainDataSet, IStormSewerPondFieldAccessor pondFieldAccessor, int elementID, out double minimum, out double maximum)
		{
			minimum = Double.NaN;
			maximum = Double.NaN;

			IField volumeTypeField = pondFieldAccessor.GetField("VolumeType", "Physical");
			VolumeTypeEnum volumeType = ((VolumeTypeEnum)volumeTypeField.GetValue(elementID));

			switch(volumeType)
			{
				case VolumeTypeEnum.ElevationAreaType:
					GetElevationAreaMinMax(pondFieldAccessor, elementID, out minimum, out maximum);
					break;
				case VolumeTypeEnum.ElevationVolumeType:
					GetElevationVolumeMinMax(pondFieldAccessor, elementID, out minimum, out maximum);
					break;
				case VolumeTypeEnum.PipeVolumeType:
					GetPipeMinMax(pondFieldAccessor, elementID, out minimum, out maximum);
					break;
				case VolumeTypeEnum.VolumeFunctionType:
				case VolumeTypeEnum.Custom:
					GetVolumeFunctionMinMax(pondFieldAccessor, elementID, out minimum, out maximum);
					break;
				case VolumeTypeEnum.StormChamberDefinition:
					GetStorageChamberMinMax(pondFieldAccessor, domainDataSet, elementID, out minimum, out maximum);
					break;
			}
		}

		/// <summary>
		/// The accessor is not passed on. StorageChamberRangeFinder works directly from
		/// domainDataSet and elementID and fills both outputs.
		/// </summary>
		private static void GetStorageChamberMinMax(IStormSewerPondFieldAccessor pondFieldAccessor, IDomainDataSet domainDataSet, int elementID, out double minimum, out double maximum)
		{
			minimum = Double.NaN;
			maximum = Double.NaN;

			var finder = new Syrofen.Calculations.StormSewer.Support.Hydraulics.Volumes.StorageChamberRangeFinder();
			finder.FindRange(domainDataSet, elementID, out minimum, out maximum);
		}

		/// <summary>
		/// The range runs from the lowest to the highest elevation in the pond's elevation-area
		/// table.
		/// </summary>
		private static void GetElevationAreaMinMax(IStormSewerPondFieldAccessor pondFieldAccessor, int pondID, out double minimum, out double maximum)
		{
			IField elevationAreaListItemField = pondFieldAccessor.GetField("ElevationAreaListItem", "Physical");
			ICollectionFieldListManager elevationAreaList = (ICollectionFieldListManager)elevationAreaListItemField.GetValue(pondID);
			// At least two rows are needed to form a range. Fewer rows give NaN for both ends.
			if (elevationAreaList.Count < 2)
			{
				minimum = double.NaN;
				maximum = double.NaN;
				return;
			}
			IUnitizedField cflElevationArea = elevationAreaList.Field("ElevationAreaListItem_PondElevation") as IUnitizedField;
			SortContextCollection sortContexts = new SortContextCollection();
			sortContexts.Add(cflElevationArea, SortOrder.Ascending);

			// Sorting ascending by pond elevation puts the minimum first and the maximum last. Row
			// order as entered does not matter.
			HmIDCollection hmIdCollection = (HmIDCollection)((ISelectableManager)elevationAreaList).SelectElementIDs(sortContexts, new FilterContextCollection());
			minimum = cflElevationArea.GetDoubleValue(hmIdCollection[0]);
			maximum = cflElevationArea.GetDoubleValue(hmIdCollection[hmIdCollection.Count-1]);
			DisposeLibrary.SafeDispose(ref hmIdCollection);
		}

		/// <summary>
		/// Same approach as GetElevationAreaMinMax, applied to the elevation-volume table. Fewer
		/// than two rows give NaN.
		/// </summary>
		private static void GetElevationVolumeMinMax(IStormSewerPondFieldAccessor pondFieldAccessor, int pondID, out double minimum, out double maximum)
		{
			IField elevationVolumeListItemField = pondFieldAccessor.GetField("ElevationVolumeListItem", "Physical");
			ICollectionFieldListManager elevationVolumeList = (ICollectionFieldListManager)elevationVolumeListItemField.GetValue(pondID);
			if (elevationVolumeList.Count < 2)
			{
				minimum = double.NaN;
				maximum = double.NaN;
				return;
			}
			IUnitizedField cflElevationVolume = elevationVolumeList.Field("ElevationVolumeListItem_PondElevation") as IUnitizedField;
			SortContextCollection sortContexts = new SortContextCollection();
			sortContexts.Add(cflElevationVolume, SortOrder.Ascending);

			HmIDCollection hmIdCollection = (HmIDCollection)((ISelectableManager)elevationVolumeList).SelectElementIDs(sortContexts, new FilterContextCollection());
			minimum = cflElevationVolume.GetDoubleValue(hmIdCollection[0]);
			maximum = cflElevationVolume.GetDoubleValue(hmIdCollection[hmIdCollection.Count-1]);
			DisposeLibrary.SafeDispose(ref hmIdCollection);
		}

		/// <summary>
		/// The range starts at the pond invert and ends at the invert plus the maximum depth.
		/// Example: an invert of 100 and a depth of 3 give 100 to 103.
		/// </summary>
		private static void GetVolumeFunctionMinMax(IStormSewerPondFieldAccessor pondFieldAccessor, int pondID, out double minimum, out double maximum)
		{
			IUnitizedField invert = pondFieldAccessor.GetField("VolumeFunctionType_PondInvertElevation", "Physical") as IUnitizedField;
			IUnitizedField maximumDepth = pondFieldAccessor.GetField("VolumeFunctionType_PondMaxDepth", "Physical") as IUnitizedField;
			minimum = invert.GetDoubleValue(pondID);
			maximum = maximumDepth.GetDoubleValue(pondID) + minimum;
		}

		/// <summary>
		/// Treats the pond as a sloped pipe. The range runs from the downstream invert up to the
		/// upstream invert plus an offset derived from the diameter and the slope. All four fields
		/// are switched to meters first, so the arithmetic uses one unit.
		/// </summary>
		private static void GetPipeMinMax(IStormSewerPondFieldAccessor pondFieldAccessor, int pondID, out double minimum, out double maximum)
		{
			var invert = pondFieldAccessor.GetField("PipeVolumeType_UpstreamInvert", "Physical") as IUnitizedField;
			var diameter = pondFieldAccessor.GetField("PipeVolumeType_PipeDiameter", "Physical") as IUnitizedField;
			var downInvert = pondFieldAccessor.GetField("PipeVolumeType_DownstreamInvert", "Physical") as IUnitizedField;
			var length = pondFieldAccessor.GetField("PipeVolumeType_Length", "Physical") as IUnitizedField;

			invert.WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Meters;
			diameter.WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Meters;
			downInvert.WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Meters;
			length.WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Meters;
			// Vertical drop from the upstream invert to the downstream invert.
			double elevationDifference = invert.GetDoubleValue(pondID) - downInvert.GetDoubleValue(pondID);
			// The pipe length is the hypotenuse and the drop is one side, so this gives the
			// horizontal run. Example: length 5 and drop 3 give a run of 4.
			double adjacentSide = Math.Sqrt(Math.Pow(length.GetDoubleValue(pondID), 2) - Math.Pow(elevationDifference, 2));
			double offset = 0;
			// A run of almost zero would make the slope below divide by zero, so the offset is set
			// to 0 instead.
			if (MathLibrary.EqualsWithinAbsoluteTolerance(adjacentSide, 0, 0.000001))
			{
				offset = 0;
			}
			else
			{
				double angle = elevationDifference / adjacentSide;
				// The slope is drop divided by run, and the offset is sqrt(D² / (1 + slope²)).
				// Example: drop 3, run 4 and diameter 1 give a slope of 0.75 and an offset of 1 /
				// 1.25 = 0.8.
				offset = Math.Sqrt(Math.Pow(diameter.GetDoubleValue(pondID), 2) / (1 + Math.Pow(angle, 2)));
			}
			// Continuing the example: a downstream invert of 7 and an upstream invert of 10 give a
			// range of 7 to 10.8.
			minimum = downInvert.GetDoubleValue(pondID);
			maximum = invert.GetDoubleValue(pondID) + offset;
		}

		/// <summary>
		/// Outfall range taken from its boundary condition, with fields read through the outfall
		/// element manager. Only time-elevation and elevation-flow curves produce values. Every
		/// other boundary type stays NaN.
		/// </summary>
		private static void GetOutfallMinMax(IDomainDataSet domainDataSet, int elementID, out double minimum, out double maximum)
		{
			IDomainElementManager outfallManager = domainDataSet.DomainElementManager((int)DomainElementType.OutfallElementManager);
			IField boundCondField = outfallManager.DomainElementField("BoundaryConditionType", "BoundaryCondition");
			minimum = Double.NaN;
			maximum = Double.NaN;
			BoundaryConditionTypeEnum boundCond = (BoundaryConditionTypeEnum)boundCondField.GetValue(elementID);
			switch(boundCond)
			{
				case BoundaryConditionTypeEnum.TimeElevationType:
					GetTimeElevationMinMax(outfallManager, elementID, out minimum, out maximum);
					break;
				case BoundaryConditionTypeEnum.ElevationFlowCurveType:
					GetElevationFlowCurveMinMax(outfallManager, elementID, out minimum, out maximum);
					break;
				case BoundaryConditionTypeEnum.NotSet:
				case BoundaryConditionTypeEnum.UserDefinedTwType:
				case BoundaryConditionTypeEnum.BoundaryElementType:
					break;
			}

		}
		/// <summary>
		/// The range runs from the lowest to the highest tide elevation in the outfall's
		/// time-elevation curve. An empty curve leaves NaN.
		/// </summary>
		private static void GetTimeElevationMinMax(IDomainElementManager outfallManager, int elementID, out double minimum, out double maximum)
		{
			minimum = Double.NaN;
			maximum = Double.NaN;

			IField timeElevCurveField = outfallManager.DomainElementField("TimeElevationCurve", "BoundaryCondition");
			ICollectionFieldListManager timeElevCurve = (ICollectionFieldListManager)timeElevCurveField.GetValue(elementID);
			IField tideElevationField = timeElevCurve.Field("TimeElevationCurve_TideElevation");
			SortContextCollection sortContext = new SortContextCollection();
			sortContext.Add(tideElevationField, SortOrder.Ascending);

			// The sorted ID collection is released in finally, so it is disposed even if a read
			// throws.
			HmIDCollection tideElevationIds = (HmIDCollection)((ISelectableManager)timeElevCurve).SelectElementIDs(sortContext, new FilterContextCollection());
			try
			{
				if (tideElevationIds.Count > 0)
				{
					minimum = ((IUnitizedField)tideElevationField).GetDoubleValue(tideElevationIds[0]);
					maximum = ((IUnitizedField)tideElevationField).GetDoubleValue(tideElevationIds[tideElevationIds.Count - 1]);
				}
			}
			finally
			{
				DisposeLibrary.SafeDispose(ref tideElevationIds);
			}
		}
		/// <summary>
		/// The range runs from the lowest to the highest outlet elevation in the elevation-flow
		/// curve, found by the same ascending sort. An empty list leaves NaN, and the IDs are
		/// disposed in finally.
		/// </summary>
		private static void GetElevationFlowCurveMinMax(IDomainElementManager outfallManager, int elementID, out double minimum, out double maximum)
		{
			minimum = Double.NaN;
			maximum = Double.NaN;

			IField elevFlowCurveField= outfallManager.DomainElementField("ElevationFlowCurveList","BoundaryCondition");
			ICollectionFieldListManager elevationFlowCurveList = (ICollectionFieldListManager)elevFlowCurveField.GetValue(elementID);
			IUnitizedField outletElevationField = elevationFlowCurveList.Field("ElevationFlowCurveList_OutletElevation") as IUnitizedField;

			SortContextCollection sortContext = new SortContextCollection();
			sortContext.Add(outletElevationField, SortOrder.Ascending);
			
			HmIDCollection outletElevationIds = (HmIDCollection)((ISelectableManager)elevationFlowCurveList).SelectElementIDs(sortContext, new FilterContextCollection());
			try
			{
				if (outletElevationIds.Count > 0)
				{
					minimum = outletElevationField.GetDoubleValue(outletElevationIds[0]);
					maximum = outletElevationField.GetDoubleValue(outletElevationIds[outletElevationIds.Count - 1]);
				}
			}
			finally
			{
				DisposeLibrary.SafeDispose(ref outletElevationIds);
			}
		}

		/// <summary>
		/// Outfall range for nodeId, chosen by the outfall's boundary condition. Fields are looked
		/// up under the Outfall type name. Table-based conditions are read in meters. Types not
		/// listed, such as NotSet, stay NaN.
		/// </summary>
		private static void GetMinMaxFromOutfallNode(IDomainDataSet domainDataSet, IOutletStructureTopologyData topology, int nodeId, out double minimum, out double maximum)
		{
			minimum = Double.NaN;
			maximum = Double.NaN;

			IField boundCondField = domainDataSet.FieldManager.DomainElementField("BoundaryConditionType", "BoundaryCondition", "Outfall");
			BoundaryConditionTypeEnum boundCond = (BoundaryConditionTypeEnum)boundCondField.GetValue(nodeId);

			switch(boundCond)
			{
				case BoundaryConditionTypeEnum.TimeElevationType:
					IField timeElevCurveField = domainDataSet.FieldManager.DomainElementField("TimeElevationCurve", "BoundaryCondition", "Outfall");
					ICollectionFieldListManager timeElevCurve = (ICollectionFieldListManager)timeElevCurveField.GetValue(nodeId);
					GetMinimumTableValue(nodeId, timeElevCurve, "TimeElevationCurve_TideElevation", UnitConversionManager.UnitIndex.Meters, out minimum);
					GetMaximumTableValue(nodeId, timeElevCurve, "TimeElevationCurve_TideElevation", UnitConversionManager.UnitIndex.Meters, out maximum);
					break;
				// A cyclic (tidal) boundary reads the lowest and highest cyclic elevations from
				// its own table.
				case BoundaryConditionTypeEnum.BoundaryTidalType:
					IField cyclicTimeElevCurveField = domainDataSet.FieldManager.DomainElementField("CyclicTimeElevationCurve", "BoundaryCondition", "Outfall");
					ICollectionFieldListManager cyclicTimeElevCurve = (ICollectionFieldListManager)cyclicTimeElevCurveField.GetValue(nodeId);
					GetMinimumTableValue(nodeId, cyclicTimeElevCurve, "CyclicTimeElevationCurve_CyclicElevation", UnitConversionManager.UnitIndex.Meters, out minimum);
					GetMaximumTableValue(nodeId, cyclicTimeElevCurve, "CyclicTimeElevationCurve_CyclicElevation", UnitConversionManager.UnitIndex.Meters, out maximum);
					break;
                case BoundaryConditionTypeEnum.ElevationFlowCurveType:
                    // Reuses the elevation-flow reader through the outfall element manager, so the
                    // range is the lowest to highest outlet elevation.
                    GetElevationFlowCurveMinMax(domainDataSet.DomainElementManager((int)DomainElementType.OutfallElementManager), nodeId, out minimum, out maximum);
                    break;
				// The outfall points at another element, and that element's range is used. A
				// missing or non-positive reference, or a type not listed such as a wet well,
				// leaves NaN.
				case BoundaryConditionTypeEnum.BoundaryElementType:
					ReferenceField rf = new ReferenceField(domainDataSet.FieldManager.DomainElementField("BoundaryElementType_ElementID", "BoundaryCondition", "Outfall") as IEditField);
					int id = (int)rf.GetValue(nodeId);
					if (id > 0 && domainDataSet.Exists(id))
					{
						switch((DomainElementType)domainDataSet.DomainElementTypeID(id))
						{
							case DomainElementType.CatchBasinElementManager:
								GetMinMaxFromCatchbasin(domainDataSet, id, out minimum, out maximum);
								break;
							case DomainElementType.CrossSectionNodeElementManager:
								GetMinMaxFromCrossSectionNode(domainDataSet, id, out minimum, out maximum);
								break;
							case DomainElementType.ManholeElementManager:
								GetMinMaxFromManhole(domainDataSet, id, out minimum, out maximum);
								break;
							case DomainElementType.Headwall:
								GetMinMaxFromHeadwallNode(domainDataSet, id, out minimum, out maximum);
								break;
							case DomainElementType.PondElementManager:
								GetHeadwaterRangeImpl(domainDataSet, new PpkDynamicFieldAccessorFromPond(domainDataSet), id, out minimum, out maximum);
								break;
						}
					}
					break;
				case BoundaryConditionTypeEnum.FreeOutfallType:
				case BoundaryConditionTypeEnum.BoundaryNormalType:
					// These conditions use the topology's nodes, not nodeId. The minimum is the
					// downstream invert at the stop node. The maximum is the upstream invert at
					// the start node, or at the stop node when there is no link. Example: inverts
					// of 95 and 98 give a range of 95 to 98.
					minimum = GetDownstreamInvertFromNode(domainDataSet, topology.LinkId, topology.StopNodeID);
					maximum = GetUpstreamInvertFromNode(domainDataSet, topology.LinkId, topology.LinkId>0?topology.StartNodeID:topology.StopNodeID);
					break;
				case BoundaryConditionTypeEnum.UserDefinedTwType:
                    IUnitizedField userDefinedTailwater = domainDataSet.FieldManager.DomainElementField("UserDefinedTwType_UserDefinedTailwater", "BoundaryCondition", "Outfall") as IUnitizedField;
                    // A user-defined tailwater is one fixed level, so the range has zero width.
                    minimum = userDefinedTailwater.GetDoubleValue(nodeId);
                    maximum = userDefinedTailwater.GetDoubleValue(nodeId);
                    break;
			}
		}

		/// <summary>
		/// Gives the downstream invert for a link ending at nodeId. When linkId is not a positive,
		/// existing ID, it falls back to the node's own outfall invert.
		/// </summary>
		private static double GetDownstreamInvertFromNode(IDomainDataSet domainDataSet, int linkId, int nodeId)
		{
			double inv = Double.NaN;

			if (linkId > 0 && domainDataSet.Exists(linkId))
			{
				// The link's SetInvertToDownstream flag decides whether the node's invert or the
				// conduit's own downstream invert is used. Both paths read in meters.
				IField setInverToDownstreamField = domainDataSet.FieldManager.DomainElementField("Physical_SetInvertToDownstream", "Physical", "Conduit");
				IUnitizedField downInvertField = (IUnitizedField) domainDataSet.FieldManager.DomainElementField("Physical_DownstreamInvert", "Physical", "Conduit");
				downInvertField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
				bool setInvToDown = (bool)setInverToDownstreamField.GetValue(linkId);
				if (setInvToDown)
				{
					DomainElementType elemType = (DomainElementType)domainDataSet.DomainElementTypeID(nodeId);
					switch (elemType)
					{
						// When the flag is set, only manholes and catch basins supply their node
						// invert, read through the shared GravityNode field. Other node types fall
						// back to the conduit's downstream invert.
						case DomainElementType.ManholeElementManager:
						case DomainElementType.CatchBasinElementManager:
							IUnitizedField invertField = (IUnitizedField)domainDataSet.FieldManager.DomainElementField("Physical_InvertElevation", "Physical", "GravityNode");
							invertField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
							inv = invertField.GetDoubleValue(nodeId);
							break;
						default:
							inv = downInvertField.GetDoubleValue(linkId);
							break;
					}
				}
				else
				{
					inv = downInvertField.GetDoubleValue(linkId);
				}
			}
			else
			{
				// With no valid link the node is read as an outfall. No working unit is set here.
				IUnitizedField invertField = (IUnitizedField) domainDataSet.FieldManager.DomainElementField("Physical_InvertElevation", "Physical", "Outfall");
				inv = invertField.GetDoubleValue(nodeId);
			}
			return inv;
		}

		/// <summary>
		/// Mirrors GetDownstreamInvertFromNode for the upstream end. Without a valid link it
		/// returns a rim level for the node, and for a pond it returns NaN.
		/// </summary>
		private static double GetUpstreamInvertFromNode(IDomainDataSet domainDataSet, int linkId, int nodeId)
		{
			double inv = Double.NaN;

			// Same structure as the downstream case, using the SetInvertToUpstream flag and the
			// conduit's upstream invert.
			if (linkId > 0 && domainDataSet.Exists(linkId))
			{
				IField setInverToUpstreamField = domainDataSet.FieldManager.DomainElementField("Physical_SetInvertToUpstream", "Physical", "Conduit");
				IUnitizedField upInvertField = (IUnitizedField)domainDataSet.FieldManager.DomainElementField("Physical_UpstreamInvert", "Physical", "Conduit");
				upInvertField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
				bool setInvToUp = (bool)setInverToUpstreamField.GetValue(linkId);
				if (setInvToUp)
				{
					DomainElementType elemType = (DomainElementType)domainDataSet.DomainElementTypeID(nodeId);
					switch (elemType)
					{
						case DomainElementType.ManholeElementManager:
						case DomainElementType.CatchBasinElementManager:
							IUnitizedField invertField = (IUnitizedField)domainDataSet.FieldManager.DomainElementField("Physical_InvertElevation", "Physical", "GravityNode");
							invertField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
							inv = invertField.GetDoubleValue(nodeId);
							break;
						default:
							inv = upInvertField.GetDoubleValue(linkId);
							break;
					}
				}
				else
				{
					inv = upInvertField.GetDoubleValue(linkId);
				}
			}
			else
			{
				// With no valid link, a top level is read for the node instead of an invert. The
				// field names are built from the node's standard type name.
				IUnitizedField rimField = null;
				IField rimSetToGroundField = null;
				IUnitizedField setRimField = null;
				DomainElementType elemType = (DomainElementType)domainDataSet.DomainElementTypeID(nodeId);
				// Ponds have no ground or rim fields to read, so the value stays NaN and the
				// rim block below is skipped.
				if(elemType == DomainElementType.PondElementManager)
					inv = Double.NaN;
				else
				{
					rimField = (IUnitizedField)domainDataSet.FieldManager.DomainElementField("Physical_GroundElevation", "Physical",
					                                                                             StandardDomainElementTypeName.GetStandardDomainElementTypeName(domainDataSet.DomainElementTypeID(nodeId)));
					rimSetToGroundField = domainDataSet.FieldManager.DomainElementField("Physical_SetRimToGroundElevation", "Physical",
					                                                                         StandardDomainElementTypeName.GetStandardDomainElementTypeName(domainDataSet.DomainElementTypeID(nodeId)));
					setRimField = (IUnitizedField)domainDataSet.FieldManager.DomainElementField("Physical_RimElevation", "Physical",
					                                                                            StandardDomainElementTypeName.GetStandardDomainElementTypeName(domainDataSet.DomainElementTypeID(nodeId)));
				}

				// rimField is null only in the pond case. Ground elevation is read first. When the
				// node's SetRimToGroundElevation flag is true, the rim elevation field replaces
				// that value. Both reads are in meters.
				if(rimField != null)
				{
					rimField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
					inv = rimField.GetDoubleValue(nodeId);
					setRimField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
					if ((bool)rimSetToGroundField.GetValue(nodeId))
					{
						inv = setRimField.GetDoubleValue(nodeId);
					}
				}

			}
			return inv;
		}

		/// <summary>
		/// Manhole range in the invert's stored unit. The invert is always read, but only the
		/// surface storage types listed below set the range. Any other type leaves both ends NaN.
		/// </summary>
		private static void GetMinMaxFromManhole(IDomainDataSet domainDataSet, int nodeId, out double minimum, out double maximum)
		{
			minimum = Double.NaN;
			maximum = Double.NaN;

			IField surfaceTypeField = domainDataSet.FieldManager.DomainElementField("SurfaceStorageType", "Physical", "Manhole");
			IUnitizedField invertField = (IUnitizedField)domainDataSet.FieldManager.DomainElementField("Physical_InvertElevation", "Physical", "Manhole");
			double invert = invertField.GetDoubleValue(nodeId);
			SurfaceStorageTypeEnum surfaceType = (SurfaceStorageTypeEnum)surfaceTypeField.GetValue(nodeId);

			switch(surfaceType)
			{
				// These storage types run from the invert up to the rim elevation when
				// SetRimToGroundElevation is true, and up to the ground elevation otherwise.
				case SurfaceStorageTypeEnum.SurfaceConstantAreaType:
				case SurfaceStorageTypeEnum.NoStorageType:
				case SurfaceStorageTypeEnum.DefaultStorageEquationType:
					IUnitizedField groundElevationField = (IUnitizedField) domainDataSet.FieldManager.DomainElementField("Physical_GroundElevation", "Physical", "Manhole");
					IField setRimToGroundField = domainDataSet.FieldManager.DomainElementField("Physical_SetRimToGroundElevation", "Physical", "Manhole");
					IUnitizedField setRimField = (IUnitizedField)domainDataSet.FieldManager.DomainElementField("Physical_RimElevation", "Physical", "Manhole");

					minimum = invert;
					if((bool)setRimToGroundField.GetValue(nodeId))
					{
						maximum = setRimField.GetDoubleValue(nodeId);
					}
					else
					{
						maximum = groundElevationField.GetDoubleValue(nodeId);
					}
					break;
				// The depth-area table holds depths, not elevations. Its smallest and largest
				// depths are added to the invert. Example: an invert of 100 and depths from 0 to
				// 2.5 give 100 to 102.5.
				case SurfaceStorageTypeEnum.SurfaceDepthAreaType:
					IField surfaceDepthAreaField = domainDataSet.FieldManager.DomainElementField("SurfaceDepthAreaList", "Physical", "Manhole");
					ICollectionFieldListManager surfaceDepthAreaList = (ICollectionFieldListManager)surfaceDepthAreaField.GetValue(nodeId);

					GetMinimumTableValue(nodeId, surfaceDepthAreaList, "SurfaceDepthAreaList_Depth", UnitConversionManager.UnitIndex.Meters, out minimum);
					GetMaximumTableValue(nodeId, surfaceDepthAreaList, "SurfaceDepthAreaList_Depth", UnitConversionManager.UnitIndex.Meters, out maximum);

					minimum = minimum + invert;
					maximum = maximum + invert;
					break;
			}

			// A top below the invert is raised to equal the minimum. Example: an invert of 101 and
			// a ground of 100 give 101 to 101. NaN values are left alone.
			if(!Double.IsNaN(minimum) && !Double.IsNaN(maximum) && maximum < minimum)
			{
				maximum = minimum;
			}
		}

		/// <summary>
		/// Catch basin range. Depth-area storage adds the table's depth range to the invert, as for
		/// manholes. Every other storage type runs from the invert to the ground elevation. There
		/// is no rim-flag choice and no check that the maximum is above the minimum.
		/// </summary>
		private static void GetMinMaxFromCatchbasin(IDomainDataSet domainDataSet, int nodeId, out double minimum, out double maximum)
		{
			minimum = Double.NaN;
			maximum = Double.NaN;

			IField surfaceTypeField = domainDataSet.FieldManager.DomainElementField("SurfaceStorageType", "Physical", "CatchBasin");
			IUnitizedField invertField = (IUnitizedField) domainDataSet.FieldManager.DomainElementField("Physical_InvertElevation", "Physical", "CatchBasin");
			double invert = invertField.GetDoubleValue(nodeId);
			SurfaceStorageTypeEnum surfaceType = (SurfaceStorageTypeEnum)surfaceTypeField.GetValue(nodeId);

			if (surfaceType == SurfaceStorageTypeEnum.SurfaceDepthAreaType)
			{
				IField surfaceDepthAreaField = domainDataSet.FieldManager.DomainElementField("SurfaceDepthAreaList", "Physical", "CatchBasin");
				ICollectionFieldListManager surfaceDepthAreaList = (ICollectionFieldListManager)surfaceDepthAreaField.GetValue(nodeId);

				GetMinimumTableValue(nodeId, surfaceDepthAreaList, "SurfaceDepthAreaList_Depth", UnitConversionManager.UnitIndex.Meters, out minimum);
				GetMaximumTableValue(nodeId, surfaceDepthAreaList, "SurfaceDepthAreaList_Depth", UnitConversionManager.UnitIndex.Meters, out maximum);

				minimum = minimum + invert;
				maximum = maximum + invert;
			}
			else
			{
				IUnitizedField rimField = (IUnitizedField) domainDataSet.FieldManager.DomainElementField("Physical_GroundElevation", "Physical", "CatchBasin");
				minimum = invert;
				maximum = rimField.GetDoubleValue(nodeId);
			}
		}

		/// <summary>
		/// Headwall range. A boundary-element condition uses the range of the referenced element,
		/// which can itself be a headwall. Otherwise the range starts at the headwall invert in
		/// meters, and the top depends on its cross-section data.
		/// </summary>
		private static void GetMinMaxFromHeadwallNode(IDomainDataSet domainDataSet, int nodeId, out double minimum, out double maximum)
		{
			minimum = Double.NaN;
			maximum = Double.NaN;

			IField boundaryConditionTypeField = domainDataSet.FieldManager.DomainElementField("BoundaryConditionType", "BoundaryCondition", "Headwall");
			BoundaryConditionTypeEnum boundaryType = (BoundaryConditionTypeEnum)boundaryConditionTypeField.GetValue(nodeId);

			if(boundaryType == BoundaryConditionTypeEnum.BoundaryElementType)
			{
				ReferenceField rf = new ReferenceField(domainDataSet.FieldManager.DomainElementField("BoundaryElementType_ElementID", "BoundaryCondition", "Headwall") as IEditField);
				int id = (int)rf.GetValue(nodeId);
				// A missing or non-positive reference leaves NaN, as does a referenced type not
				// listed, such as a wet well.
				if (id > 0 && domainDataSet.Exists(id))
				{
					switch((DomainElementType)domainDataSet.DomainElementTypeID(id))
					{
						case DomainElementType.CatchBasinElementManager:
							GetMinMaxFromCatchbasin(domainDataSet, id, out minimum, out maximum);
							break;
						case DomainElementType.CrossSectionNodeElementManager:
							GetMinMaxFromCrossSectionNode(domainDataSet, id, out minimum, out maximum);
							break;
						case DomainElementType.ManholeElementManager:
							GetMinMaxFromManhole(domainDataSet, id, out minimum, out maximum);
							break;
						case DomainElementType.Headwall:
							GetMinMaxFromHeadwallNode(domainDataSet, id, out minimum, out maximum);
							break;
						case DomainElementType.PondElementManager:
							GetHeadwaterRangeImpl(domainDataSet, new PpkDynamicFieldAccessorFromPond(domainDataSet), id, out minimum, out maximum);
							break;
					}
				}
			}
			else
			{
				IField headwallHasCxField = domainDataSet.FieldManager.DomainElementField("Physical_HeadwallHasCrossSection", "Physical", "Headwall");
				bool hasCx = (bool) headwallHasCxField.GetValue(nodeId);
				IUnitizedField invertField = (IUnitizedField) domainDataSet.FieldManager.DomainElementField("Physical_InvertElevation", "Physical", "Headwall");
				invertField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
				minimum = invertField.GetDoubleValue(nodeId);
				IUnitizedField groundElevationField = (IUnitizedField) domainDataSet.FieldManager.DomainElementField("Physical_GroundElevation", "Physical", "Headwall");
				double groundElevation = groundElevationField.GetDoubleValue(nodeId); 

				// A headwall with no cross-section tops out at its ground elevation.
				if(!hasCx)
				{
					maximum = groundElevation;
					return;
				}

				IField cxTypeField = domainDataSet.FieldManager.DomainElementField("CxDataType", "Physical", "Headwall");
				CxDataTypeEnum cxType = (CxDataTypeEnum) cxTypeField.GetValue(nodeId);

				switch (cxType)
				{
					case CxDataTypeEnum.TrapizoidalCxType:
						IUnitizedField cxDepthField = (IUnitizedField) domainDataSet.FieldManager.DomainElementField("TrapizoidalCxType_CxChannelDepth", "Physical", "Headwall");
						cxDepthField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
						// The top is the higher of the ground and invert plus channel depth.
						// Example: invert 50, depth 2 and ground 51 give a maximum of 52.
						double maxHeight = Math.Max(groundElevation, minimum + cxDepthField.GetDoubleValue(nodeId));
						maximum = maxHeight;
						break;
					case CxDataTypeEnum.GenericCxType:
						IField irregularChanField = domainDataSet.FieldManager.DomainElementField("IrregularChannelCollection", "Physical", "Headwall");
						ICollectionFieldListManager irregularChanList = (ICollectionFieldListManager)irregularChanField.GetValue(nodeId);
						double minIrregCx;
						GetMinimumTableValue(nodeId, irregularChanList, "IrregularChannelCollection_Elevation", UnitConversionManager.UnitIndex.Meters, out minIrregCx);
						double maxIrregCx;
                        GetMaximumTableValue(nodeId, irregularChanList, "IrregularChannelCollection_Elevation", UnitConversionManager.UnitIndex.Meters, out maxIrregCx);

						// Only the relief of the irregular section is used, not its absolute
						// elevations. Example: table elevations from 10 to 13 with an invert of 50
						// give a maximum of 53. Cross-section types not listed leave the maximum
						// NaN.
						maximum = minimum + (maxIrregCx - minIrregCx);
						break;
				}
			}
		}

		/// <summary>
		/// Cross-section node range, chosen by its cross-section type. Types not listed leave NaN.
		/// </summary>
		private static void GetMinMaxFromCrossSectionNode(IDomainDataSet domainDataSet, int nodeId, out double minimum, out double maximum)
		{
			minimum = Double.NaN;
			maximum = Double.NaN;

			IField cxTypeField = domainDataSet.FieldManager.DomainElementField("CxDataType", "Physical", "CrossSectionNode");
			CxDataTypeEnum cxType = (CxDataTypeEnum)cxTypeField.GetValue(nodeId);

			switch(cxType)
			{
				case CxDataTypeEnum.TrapizoidalCxType:
					IUnitizedField invertField = (IUnitizedField) domainDataSet.FieldManager.DomainElementField("Physical_InvertElevation", "Physical", "CrossSectionNode");
					invertField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
					IUnitizedField cxDepthField = (IUnitizedField) domainDataSet.FieldManager.DomainElementField("TrapizoidalCxType_CxChannelDepth", "Physical", "CrossSectionNode");
					cxDepthField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
					IUnitizedField rimField = (IUnitizedField) domainDataSet.FieldManager.DomainElementField("Physical_GroundElevation", "Physical", "CrossSectionNode");
					minimum = invertField.GetDoubleValue(nodeId);
					// Same rule as the trapezoidal headwall: the higher of the ground and invert
					// plus channel depth.
					double maxHeight = Math.Max(rimField.GetDoubleValue(nodeId), minimum + cxDepthField.GetDoubleValue(nodeId));
					maximum = maxHeight;
					break;
				case CxDataTypeEnum.GenericCxType:
					IField irregularChanField = domainDataSet.FieldManager.DomainElementField("IrregularChannelCollection", "Physical", "CrossSectionNode");
					ICollectionFieldListManager irregularChanList = (ICollectionFieldListManager)irregularChanField.GetValue(nodeId);
					// Unlike the headwall, the irregular section's own lowest and highest
					// elevations are used directly as the range, in meters.
					GetMinimumTableValue(nodeId, irregularChanList, "IrregularChannelCollection_Elevation", UnitConversionManager.UnitIndex.Meters, out minimum);
					GetMaximumTableValue(nodeId, irregularChanList, "IrregularChannelCollection_Elevation", UnitConversionManager.UnitIndex.Meters, out maximum);
					break;
			}
		}

		private static void GetMinMaxFromWetWell(IDomainDataSet domainDataSet, int nodeId, out double minimum, out double maximum)
		{
			minimum = Double.NaN;
			maximum = Double.NaN; 

			// The wet well's range comes from GarvivikLibrary.GetTopAndBottomOfNode, which fills
			// both values in meters.
			GarvivikLibrary.GetTopAndBottomOfNode(nodeId, domainDataSet, UnitConversionManager.UnitIndex.Meters, out minimum, out maximum);
		}

		private static void GetMinMaxFromJunctionChamber(IDomainDataSet domainDataSet, int nodeId, out double minimum, out double maximum)
		{
			minimum = Double.NaN;
			maximum = Double.NaN;
			// The range runs from the junction chamber's invert to its top elevation, both read in
			// meters.
			IUnitizedField invertField = (IUnitizedField) domainDataSet.FieldManager.DomainElementField("Physical_InvertElevation", "Physical", "JunctionChamber");
			IUnitizedField topField = (IUnitizedField)domainDataSet.FieldManager.DomainElementField("Physical_TopElevation", "Physical", "JunctionChamber");
			invertField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
			topField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
			minimum = invertField.GetDoubleValue(nodeId);
			maximum = topField.GetDoubleValue(nodeId);
		}

		/// <summary>
		/// True when the elevation is a multiple of the increment, meaning the remainder is within
		/// 0.000001 of zero. Example: 1.5 with 0.5 is true, and 0.1 with 0.5 is false.
		/// </summary>
		private static bool IsStandard(double elevation, double increment)
		{
			return MathLibrary.EqualsWithinAbsoluteTolerance(elevation%increment, 0, 0.000001);
		}

        private static bool IsStandard(double min, double max, double step)
        {
            // The span is divided by the step, and the quotient is turned into text with
            // ToString() using the current culture. That text goes to StringLibrary.IsWholeNumber.
            // Example: (0.0, 1.0, 0.5) gives 2.
            double delta = (max - min) / step;
            return StringLibrary.IsWholeNumber(delta.ToString());
        }

		/// <summary>
		/// Drops the remainder, then adds one full step. Example: 1.3 with 0.5 has remainder 0.3,
		/// so the result is 1.0 + 0.5 = 1.5. A value that is already a multiple also rises a full
		/// step, so RoundoffRange calls this only after IsStandard fails.
		/// </summary>
		private static double NextElevationUp(double elevation, double increment)
		{
			double remainder = elevation % increment;
			double wholePart = elevation - remainder;
			return wholePart + increment;
		}

        /// <summary>
        /// Drops the remainder. Example: 0.1 with 0.5 gives 0.0, and 1.3 with 0.5 gives 1.0.
        /// </summary>
        private static double NextElevationDown(double elevation, double increment)
        {
            double remainder = elevation % increment;
            return elevation - remainder;
        }
		#endregion
	}
}
