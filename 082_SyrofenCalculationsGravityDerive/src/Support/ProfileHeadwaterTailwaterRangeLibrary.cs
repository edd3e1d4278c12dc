/*
 * Works out elevation ranges for profiling headwater and tailwater around ponds and outlet
 * structures. A headwater range comes from a pond: GetHeadwaterRangeImpl reads the pond's
 * VolumeType and hands off to a per-type helper that fills minimum and maximum, leaving NaN when
 * no range can be formed. GetTailwaterRange picks its source from the element type of the
 * topology's stop node. GetMinimumTableValue and GetMaximumTableValue sort a pond table by one
 * column and read the first row; PondLinkHelper uses them for table-based ponds. The remaining
 * private helpers do remainder arithmetic on elevations against a fixed increment.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Support.Components.Hydraulics;
using Syrofen.Domain;

namespace Syrofen.Calculations.GravityDerived.Support
{
	public static class ProfileHeadwaterTailwaterRangeLibrary
	{
		public static void GetHeadwaterRange(IDomainDataSet domainDataSet, int pondID, out double minimum, out double maximum)
		{
			ProfilingFieldAccessorFromPond accessor = new ProfilingFieldAccessorFromPond(domainDataSet);

			GetHeadwaterRangeImpl(domainDataSet, accessor, pondID, out minimum, out maximum);
		}

		public static void GetTailwaterRange(IDomainDataSet domainDataSet, IOutletStructureTopologyData topology, out double minimum, out double maximum)
		{
			// Both outputs start as NaN, and that is what any stop node type not handled below
			// gets back.
			minimum = double.NaN;
			maximum = double.NaN;

			DomainElementType stopNodeType = DomainElementType.Null;

			if (topology.HasTopology && topology.StopNodeID > 0)
			{
				// The stop node's element type decides where the range comes from.
				stopNodeType = (DomainElementType)domainDataSet.DomainElementTypeID(topology.StopNodeID);
			}
			else
			{
				stopNodeType = (DomainElementType)domainDataSet.DomainElementTypeID(topology.StopNodeID);
			}

			// The headwater range is calculated using the pond.
			if (stopNodeType == DomainElementType.ChannelElementManager || stopNodeType == DomainElementType.Culvert)
			{
				// For channel and culvert stop nodes, the maximum comes from the outlet's pond
				// when it has one, else 0.0. The minimum is then overwritten with the stop node's
				// upstream invert, e.g. a pond range of 100.0 to 108.0 and an upstream invert of
				// 97.5 give 97.5 to 108.0.
				if (topology.PondId > 0)
					GetHeadwaterRange(domainDataSet, topology.PondId, out minimum, out maximum);
				else
				{
					minimum = 0.0;
					maximum = 0.0;
				}

				// The invert field is looked up under the standard element type name of the stop
				// node's type.
				IUnitizedField invertField =
					domainDataSet.FieldManager.DomainElementField("Physical_UpstreamInvert",
					"Physical", StandardDomainElementTypeName.GetStandardDomainElementTypeName((int)stopNodeType)) as IUnitizedField;

				minimum = invertField.GetDoubleValue(topology.StopNodeID);
			}
			else if (stopNodeType == DomainElementType.PondElementManager)
			{
				// A pond stop node supplies its own headwater range as the tailwater range.
				GetHeadwaterRangeImpl(domainDataSet, new ProfilingFieldAccessorFromPond(domainDataSet), topology.StopNodeID, out minimum, out maximum);
			}
			else
			{
				DomainElementType upstreamType = topology.LinkType;

				if (stopNodeType == DomainElementType.PondElementManager)
				{
					GetHeadwaterRangeImpl(domainDataSet, new ProfilingFieldAccessorFromPond(domainDataSet), topology.StopNodeID, out minimum, out maximum);
				}
			}
		}

		/// <summary>
		/// Finds the smallest value in one column of a pond table by sorting the row IDs ascending
		/// on that column and reading the first row in unitIndex. An empty table gives NaN, which
		/// callers replace with 0.0.
		/// </summary>
		public static void GetMinimumTableValue(int id, ICollectionFieldListManager cflm,
			string columnName, UnitConversionManager.UnitIndex unitIndex, out double minimum)
		{
			IUnitizedField minimumField = cflm.Field(columnName) as IUnitizedField;

			// Do the sort.
			SortContextCollection sortContextCollection = new SortContextCollection();
			sortContextCollection.Add(minimumField, SortOrder.Ascending);
			HmIDCollection minimumCollection = (HmIDCollection)((ISelectableManager)cflm).SelectElementIDs(sortContextCollection, new FilterContextCollection());

			if (minimumCollection.Count > 0)
			{
				// The unit is set on the field before the read so the value comes back in the
				// requested unit.
				minimumField.WorkingUnitIndex = unitIndex;
				minimum = minimumField.GetDoubleValue(minimumCollection[0]);
			}
			else
			{
				minimum = double.NaN;
			}
		}

		/// <summary>
		/// Works like GetMinimumTableValue with a descending sort, so the largest value is first,
		/// e.g. elevations 100, 104, 102 sort to 104, 102, 100 and give 104.
		/// </summary>
		public static void GetMaximumTableValue(int id, ICollectionFieldListManager cflm,
			string columnName, UnitConversionManager.UnitIndex unitIndex, out double maximum)
		{
			IUnitizedField maximumField = cflm.Field(columnName) as IUnitizedField;

			// Do the sort.
			SortContextCollection sortContextCollection = new SortContextCollection();
			sortContextCollection.Add(maximumField, SortOrder.Descending);
			HmIDCollection maximumCollection = (HmIDCollection)((ISelectableManager)cflm).SelectElementIDs(sortContextCollection, new FilterContextCollection());

			if (maximumCollection.Count > 0)
			{
				maximumField.WorkingUnitIndex = unitIndex;
				maximum = maximumField.GetDoubleValue(maximumCollection[0]);
			}
			else
			{
				maximum = double.NaN;
			}
		}

		/// <summary>
		/// Dispatches on the pond's stored VolumeType; a type without a case leaves both outputs
		/// NaN.
		/// </summary>
		private static void GetHeadwaterRangeImpl(IDomainDataSet domainDataSet, ProfilingFieldAccessorFromPond pondFieldAccessor, int elementID, out double minimum, out double maximum)
		{
			minimum = double.NaN;
			maximum = double.NaN;

			IField volumeType = pondFieldAccessor.GetField("VolumeType", "Physical");
			switch ((VolumeType)(volumeType.GetValue(elementID)))
			{
				case VolumeType.ElevationArea:
					GetElevationAreaMinMax(pondFieldAccessor, elementID, out minimum, out maximum);
					break;
				case VolumeType.ElevationVolume:
					GetElevationVolumeMinMax(pondFieldAccessor, elementID, out minimum, out maximum);
					break;
				case VolumeType.Pipe:
					GetPipeMinMax(pondFieldAccessor, elementID, out minimum, out maximum);
					break;
				case VolumeType.SurfaceAreaGeometry:
				case VolumeType.MassEquations:
					GetVolumeFunctionMinMax(pondFieldAccessor, elementID, out minimum, out maximum);
					break;
				default:
					break;
			}

			return;
		}

		private static void GetElevationAreaMinMax(ProfilingFieldAccessorFromPond pondFieldAccessor, int pondID, out double minimum, out double maximum)
		{
			IField elevationAreaListItemField = pondFieldAccessor.GetField("ElevationAreaListItem", "Physical");
			ICollectionFieldListManager clfManager = (ICollectionFieldListManager)elevationAreaListItemField.GetValue(pondID);

			// We need to handle the case where the count is less than two.
			if (clfManager.Count < 2)
			{
				minimum = double.NaN;
				maximum = double.NaN;
				return;
			}

			// Do the sort.
			IUnitizedField elevationField = clfManager.Field("ElevationAreaListItem_PondElevation") as IUnitizedField;
			SortContextCollection sortContextCollection = new SortContextCollection();
			sortContextCollection.Add(elevationField, SortOrder.Ascending);
			// Sorting ascending by pond elevation puts the lowest row first and the highest last,
			// e.g. 100, 102, 104 give minimum 100 and maximum 104. Values are read in the field's
			// current working unit, whereas GetPipeMinMax forces feet.
			HmIDCollection sortedElements = (HmIDCollection)((ISelectableManager)clfManager).SelectElementIDs(sortContextCollection, new FilterContextCollection());

			// Get the min and max.
			minimum = elevationField.GetDoubleValue(sortedElements[0]);
			maximum = elevationField.GetDoubleValue(sortedElements[sortedElements.Count - 1]);

			// The sorted ID collection is disposed once both ends have been read.
			Syrofen.Support.Library.DisposeLibrary.SafeDispose<HmIDCollection>(ref sortedElements);
		}

		private static void GetElevationVolumeMinMax(ProfilingFieldAccessorFromPond pondFieldAccessor, int pondID, out double minimum, out double maximum)
		{
			// Same steps as the elevation-area case, applied to the elevation-volume table's pond
			// elevation column.
			IField elevationVolumeListItemField = pondFieldAccessor.GetField("ElevationVolumeListItem", "Physical");

			ICollectionFieldListManager clfManager = (ICollectionFieldListManager)elevationVolumeListItemField.GetValue(pondID);

			// We need to handle the case where the count is less than two.
			if (clfManager.Count < 2)
			{
				minimum = double.NaN;
				maximum = double.NaN;
				return;
			}

			// Do the sort.
			IUnitizedField elevationField = clfManager.Field("ElevationVolumeListItem_PondElevation") as IUnitizedField;
			SortContextCollection sortContextCollection = new SortContextCollection();
			sortContextCollection.Add(elevationField, SortOrder.Ascending);
			HmIDCollection sortedElements = (HmIDCollection)((ISelectableManager)clfManager).SelectElementIDs(sortContextCollection, new FilterContextCollection());

			// Get the min and max.
			minimum = elevationField.GetDoubleValue(sortedElements[0]);
			maximum = elevationField.GetDoubleValue(sortedElements[sortedElements.Count - 1]);

			Syrofen.Support.Library.DisposeLibrary.SafeDispose<HmIDCollection>(ref sortedElements);
		}

		private static void GetVolumeFunctionMinMax(ProfilingFieldAccessorFromPond pondFieldAccessor, int pondID, out double minimum, out double maximum)
		{
			// These ponds store a depth rather than a top elevation, so the maximum is invert plus
			// depth, e.g. invert 100.0 and depth 8.0 give 100.0 to 108.0.
			IUnitizedField invertField = pondFieldAccessor.GetField("VolumeFunctionType_PondInvertElevation", "Physical") as IUnitizedField;
			IUnitizedField maxDepthField = pondFieldAccessor.GetField("VolumeFunctionType_PondMaxDepth", "Physical") as IUnitizedField;

			minimum = invertField.GetDoubleValue(pondID);
			maximum = maxDepthField.GetDoubleValue(pondID);
			maximum += minimum;
		}

		private static void GetPipeMinMax(ProfilingFieldAccessorFromPond pondFieldAccessor, int pondID, out double minimum, out double maximum)
		{
			IUnitizedField invertField = pondFieldAccessor.GetField("PipeVolumeType_UpstreamInvert", "Physical") as IUnitizedField;
			IUnitizedField pipeDiameterField = pondFieldAccessor.GetField("PipeVolumeType_PipeDiameter", "Physical") as IUnitizedField;
			// Both fields are switched to feet before reading so the sum is in one unit, e.g.
			// invert 250.0 and diameter 1.5 give 250.0 to 251.5.
			invertField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
			pipeDiameterField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

			minimum = invertField.GetDoubleValue(pondID);
			maximum = minimum + pipeDiameterField.GetDoubleValue(pondID);
		}

		/// <summary>
		/// True when the elevation is a multiple of the increment within 1e-6, e.g. 102.5 by 0.5
		/// leaves remainder 0 and is true, while 101.3 leaves about 0.3 and is false.
		/// </summary>
		private static bool IsStandard(double elevation, double increment)
		{
			return (Syrofen.Support.Library.MathLibrary.EqualsWithinAbsoluteTolerance((elevation % increment), 0.0, (1.0E-06)));
		}

		/// <summary>
		/// Checks that the span divides into whole steps by testing the quotient's text form, e.g.
		/// min 100, max 110 and step 2 give 5.
		/// </summary>
		private static bool IsStandard(double min, double max, double step)
		{
			return (Syrofen.Support.Library.StringLibrary.IsWholeNumber(((max - min) / step).ToString()));
		}

		/// <summary>
		/// Rounds down to a multiple of the increment and adds one increment, e.g. 101.3 by 0.5
		/// gives 101.0 + 0.5 = 101.5; an exact multiple such as 102.0 still moves up to 102.5.
		/// </summary>
		private static double NextElevationUp(double elevation, double increment)
		{
			double modResult = elevation % increment;
			double nextHighest = elevation - modResult;

			return (nextHighest + increment);
		}

		/// <summary>
		/// Drops the remainder, e.g. 101.3 by 0.5 gives 101.0 and 102.0 stays 102.0. The C#
		/// remainder keeps the dividend's sign, so -101.3 gives -101.0.
		/// </summary>
		private static double NextElevationDown(double elevation, double increment)
		{
			double modResult = elevation % increment;

			return (elevation - modResult);
		}
	}
}
