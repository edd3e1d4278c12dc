/*
 * Computes the lowest and highest elevation that a pond's headwater or an element's tailwater can
 * reach, reading stored fields of the domain data set. Headwater requests wrap a pond or a pond
 * maker in a field accessor and pass it to one shared dispatcher. That dispatcher picks a reader
 * based on the pond's "VolumeType" field. Tailwater requests branch on the element type: outfalls
 * are read from their boundary-condition curve, and ponds reuse the headwater path. Every path
 * that can fail starts both outputs at NaN and leaves them there when a type or table gives no
 * range, so callers must test for NaN rather than expect an exception.
 */
using System;
using Syrofen.Domain;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain.StormSewer;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Support.Hydraulics.OutletStructures;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Library.Hydraulics.OutletStructures
{
    /// <summary>
    /// Use this class to determine the headwater/tailwater range for a given pond or outfall element. 
    /// </summary>
    public static class HeadwaterTailwaterRangeLibrary
    {
        /// <summary>
        /// Determines the headwater range for the specified pond. 
        /// </summary>
        /// <param name="domainDataSet">The domain data set that owns the specified pond element.</param>
        /// <param name="pondID">The ID of the pond. </param>
        /// <param name="minimum">The minimum local vertical datum of the headwater range. </param>
        /// <param name="maximum">The maximum local vertical datum of the headwater range.</param>
        public static void GetHeadwaterRange(IDomainDataSet domainDataSet, int pondID, out double minimum, out double maximum)
        {
            // The pond accessor resolves field names against the pond's own fields. The pond maker
            // overload differs only in the accessor class, so both entry points share
            // GetHeadwaterRangeImpl.
            IMontanaPondFieldAccessor pondFieldAccessor = new MontanaPondFieldAccessorFromPond(domainDataSet);
            GetHeadwaterRangeImpl(pondFieldAccessor, pondID, out minimum, out maximum);
        }

        /// <summary>
        /// Determines the headwater range given the ID of the associated pond maker. 
        /// </summary>
        /// <param name="domainDataSet">The domain data set that owns the specified pond maker element.</param>
        /// <param name="pondMakerID">The ID of the pond maker.</param>
        /// <param name="minimum">The minimum local vertical datum of the headwater range.</param>
        /// <param name="maximum">The maximum local vertical datum of the headwater range.</param>
        public static void GetHeadwaterRangeFromPondMakerPond(IDomainDataSet domainDataSet, int pondMakerID, out double minimum, out double maximum)
        {
            // This dispatches the same way as GetHeadwaterRange, but field names are resolved
            // against pond maker fields, so pondMakerID must be a pond maker element ID rather
            // than a pond ID.
            IMontanaPondFieldAccessor pondFieldAccessor = new MontanaPondFieldAccessorFromPondMaker(domainDataSet);
            GetHeadwaterRangeImpl(pondFieldAccessor, pondMakerID, out minimum, out maximum);
        }

        /// <summary>
        /// Determines the tailwater range for the specified element. 
        /// </summary>
        /// <param name="domainDataSet">The domain data set that owns the specified element.</param>
        /// <param name="elementID">The ID of the outfall or pond.</param>
        /// <param name="minimum">The minimum local vertical datum of the tailwater range.</param>
        /// <param name="maximum">The maximum local vertical datum of the tailwater range.</param>
        public static void GetTailwaterRange(IDomainDataSet domainDataSet, int elementID, out double minimum, out double maximum)
        {
            // Any element type other than outfall or pond falls through the switch and returns NaN
            // for both bounds.
            minimum = Double.NaN;
            maximum = Double.NaN;
            // The element type is looked up from the ID itself, so the caller does not need to
            // know whether the ID holds an outfall or a pond.
            DomainElementType elementType = (DomainElementType)domainDataSet.DomainElementTypeID(elementID);
            switch (elementType)
            {
                case DomainElementType.OutfallElementManager:
                    GetOutfallMinMax(domainDataSet, elementID, out minimum, out maximum);
                    break;
                // A pond used as a tailwater element reports exactly the range GetHeadwaterRange
                // gives for it.
                case DomainElementType.PondElementManager:
                    GetHeadwaterRange(domainDataSet, elementID, out minimum, out maximum);
                    break;
            }
        }


        /// <summary>
        /// Both headwater entry points share this method. The accessor decides whose fields are
        /// read, a pond's or a pond maker's, and this method only chooses the reader by volume
        /// type.
        /// </summary>
        private static void GetHeadwaterRangeImpl(IMontanaPondFieldAccessor pondFieldAccessor, int elementID, out double minimum, out double maximum)
        {
            minimum = Double.NaN;
            maximum = Double.NaN;

            IField volumeTypeField = pondFieldAccessor.GetField("VolumeType", "Physical");
            VolumeType volumeType = (VolumeType)volumeTypeField.GetValue(elementID);
            // Volume types without a case here leave both bounds at NaN.
            switch (volumeType)
            {
                case VolumeType.ElevationArea:
                    GetElevationAreaMinMax(pondFieldAccessor, elementID, out minimum, out maximum);
                    break;
                case VolumeType.Planimeter:
                    GetPlanimeterMinMax(pondFieldAccessor, elementID, out minimum, out maximum);
                    break;
                case VolumeType.ElevationVolume:
                    GetElevationVolumeMinMax(pondFieldAccessor, elementID, out minimum, out maximum);
                    break;
                case VolumeType.Pipe:
                    GetPipeMinMax(pondFieldAccessor, elementID, out minimum, out maximum);
                    break;
                case VolumeType.Trapezoid:
                    GetTrapezoidalMinMax(pondFieldAccessor, elementID, out minimum, out maximum);
                    break;
                case VolumeType.StorageChamber:
                    GetStorageChamberMinMax(pondFieldAccessor, elementID, out minimum, out maximum);
                    break;
            }
        }

        /// <summary>
        /// Elevation-area, elevation-volume and planimeter tables are all read the same way: rows
        /// are sorted ascending by elevation, and the first and last rows give the bounds. For rows
        /// entered as 102, 100 and 105, the sorted order is 100, 102, 105, so the minimum is 100
        /// and the maximum is 105, whatever order the rows were entered in.
        /// </summary>
        private static void GetElevationAreaMinMax(IMontanaPondFieldAccessor pondFieldAccessor, int pondID, out double minimum, out double maximum)
        {
            ICollectionFieldListManager elevAreaTableListManager = 
                (ICollectionFieldListManager)pondFieldAccessor.GetField(
                "ElevationAreaListItem",
                "Physical").GetValue(pondID);
            // Fewer than two rows counts as no range, so both bounds come back as NaN and the code
            // never indexes into an empty collection.
            if (elevAreaTableListManager.Count < 2)
            {
                minimum = Double.NaN;
                maximum = Double.NaN;
                return;
            }
            IUnitizedField dimensionsField =
                elevAreaTableListManager.Field(
                "ElevationAreaListItem_PondElevation")
                as IUnitizedField;
            SortContextCollection sortContext = new SortContextCollection();
            sortContext.Add(dimensionsField, SortOrder.Ascending);
            // Selecting with an empty filter returns every row ID, ordered by the sort context, so
            // index 0 holds the lowest elevation and the last index holds the highest.
            HmIDCollection rowIDCollection = (HmIDCollection)((ISelectableManager)elevAreaTableListManager).SelectElementIDs(sortContext, new FilterContextCollection());
            minimum = dimensionsField.GetDoubleValue(rowIDCollection[0]);
            maximum = dimensionsField.GetDoubleValue(rowIDCollection[rowIDCollection.Count - 1]);
            // The sorted ID collection is released once both values have been read from it.
            DisposeLibrary.SafeDispose(ref rowIDCollection);
        }

        private static void GetElevationVolumeMinMax(IMontanaPondFieldAccessor pondFieldAccessor, int pondID, out double minimum, out double maximum)
        {
            ICollectionFieldListManager elevVolumeTable =
                (ICollectionFieldListManager)pondFieldAccessor.GetField(
                "ElevationVolumeListItem",
                "Physical").GetValue(pondID);
            // As with the elevation-area table, fewer than two rows yields NaN for both bounds.
            if (elevVolumeTable.Count < 2)
            {
                minimum = Double.NaN;
                maximum = Double.NaN;
                return;
            }
            IUnitizedField dimensionsField =
                elevVolumeTable.Field("ElevationVolumeListItem_PondElevation")
                as IUnitizedField;
            SortContextCollection sortContext = new SortContextCollection();
            sortContext.Add(dimensionsField, SortOrder.Ascending);
            HmIDCollection rowIDCollection =
                (HmIDCollection)((ISelectableManager)elevVolumeTable).SelectElementIDs(sortContext, new FilterContextCollection());
            minimum = dimensionsField.GetDoubleValue(rowIDCollection[0]);
            maximum = dimensionsField.GetDoubleValue(rowIDCollection[rowIDCollection.Count - 1]);
            DisposeLibrary.SafeDispose(ref rowIDCollection);
        }


        private static void GetPlanimeterMinMax(IMontanaPondFieldAccessor pondFieldAccessor, int pondID, out double minimum, out double maximum)
        {
            ICollectionFieldListManager planimeterTable =
                (ICollectionFieldListManager)pondFieldAccessor.GetField(
                "PlanimeterListItem",
                "Physical").GetValue(pondID);
            // The planimeter table needs the same two rows as the other tabular storage types.
            if (planimeterTable.Count < 2)
            {
                minimum = Double.NaN;
                maximum = Double.NaN;
                return;
            }
            IUnitizedField dimensionsField = planimeterTable.Field("PlanimeterListItem_PondElevation") as IUnitizedField;
            SortContextCollection sortContext = new SortContextCollection();
            sortContext.Add(dimensionsField, SortOrder.Ascending);
            HmIDCollection rowIDCollection =
                (HmIDCollection)((ISelectableManager)planimeterTable).SelectElementIDs(sortContext, new FilterContextCollection());
            minimum = dimensionsField.GetDoubleValue(rowIDCollection[0]);
            maximum = dimensionsField.GetDoubleValue(rowIDCollection[rowIDCollection.Count - 1]);
            DisposeLibrary.SafeDispose(ref rowIDCollection);
        }

        /// <summary>
        /// A trapezoidal pond stores its bottom and top elevations directly, so no table or
        /// row-count check is involved and the bounds are whatever those two fields hold.
        /// </summary>
        private static void GetTrapezoidalMinMax(IMontanaPondFieldAccessor pondFieldAccessor, int pondID, out double minimum, out double maximum)
        {
            IUnitizedField bottomElevationField = 
                pondFieldAccessor.GetField("TrapezoidalType_BottomElevation", "Physical") 
                as IUnitizedField;
            IUnitizedField topEleveationField = 
                pondFieldAccessor.GetField("TrapezoidalType_TopElevation", "Physical") 
                as IUnitizedField;
            minimum = bottomElevationField.GetDoubleValue(pondID);
            maximum = topEleveationField.GetDoubleValue(pondID);
        }

        /// <summary>
        /// The fields come from the accessor, so they match the kind of element that the ID
        /// refers to, a pond or a pond maker.
        /// </summary>
        private static void GetStorageChamberMinMax(IMontanaPondFieldAccessor pondFieldAccessor, int pondID, out double minimum, out double maximum)
        {
            minimum = Double.NaN;
            maximum = Double.NaN;

            IUnitizedField bottomElevationField =
                pondFieldAccessor.GetField("StorageChamberSystemType_StorageSystemElevation", "Physical") as IUnitizedField;
            IUnitizedField fillCoverDepthField = 
                pondFieldAccessor.GetField("StorageChamberSystemType_FillCoverDepth", "Physical") as IUnitizedField;
            // Both fields are switched to meters before reading, so the bottom elevation and the
            // cover depth are added in the same unit. For a bottom of 100 m and a fill cover depth
            // of 1.5 m, the range is 100 to 101.5 m.
            bottomElevationField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
            fillCoverDepthField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
            
            minimum = bottomElevationField.GetDoubleValue(pondID);
            maximum = minimum + fillCoverDepthField.GetDoubleValue(pondID);
        }

        /// <summary>
        /// The pipe's length is treated as the sloped distance between its inverts. The rise is the
        /// upstream invert minus the downstream invert, and the horizontal run follows from
        /// Pythagoras. The maximum is the upstream invert plus a vertical offset derived from the
        /// diameter and the slope.
        /// </summary>
        private static void GetPipeMinMax(IMontanaPondFieldAccessor pondFieldAccessor, int pondID, out double minimum, out double maximum)
        {
            IUnitizedField downstreamInvertElevationField = pondFieldAccessor.GetField("PipeType_DownstreamInvert", "Physical") as IUnitizedField;
            IUnitizedField upstreamInvertElevationField = pondFieldAccessor.GetField("PipeType_UpstreamInvert", "Physical") as IUnitizedField;
            IUnitizedField diameterField = pondFieldAccessor.GetField("PipeType_PipeDiameter", "Physical") as IUnitizedField;
            IUnitizedField lengthField = pondFieldAccessor.GetField("PipeType_Length", "Physical") as IUnitizedField;

            double height = upstreamInvertElevationField.GetDoubleValue(pondID) - downstreamInvertElevationField.GetDoubleValue(pondID);
            // If the stored length is shorter than the rise, the squared difference is negative
            // and Math.Sqrt yields NaN for the run.
            double horizontalDistance = Math.Sqrt(Math.Pow(lengthField.GetDoubleValue(pondID), 2) - Math.Pow(height, 2));

            double verticalDistanceOffset = 0.0;
            // A run within 1e-6 of zero would make the slope a division by zero, so the offset is
            // taken as zero instead.
            if (MathLibrary.EqualsWithinAbsoluteTolerance(horizontalDistance, 0.0, 0.000001))
            {
                verticalDistanceOffset = 0.0;
            }
            else
            {
                double slope = height / horizontalDistance;
                // The offset is the diameter divided by the square root of one plus the slope
                // squared. For example, an upstream invert of 10, a downstream invert of 7 and a
                // length of 5 give a rise of 3, a run of 4 and a slope of 0.75. With a diameter of
                // 2 the offset is sqrt(4 / 1.5625) = 1.6, so the range is 7 to 11.6.
                verticalDistanceOffset = Math.Sqrt((Math.Pow(diameterField.GetDoubleValue(pondID), 2) / (1 + Math.Pow(slope, 2))));
            }

            minimum = downstreamInvertElevationField.GetDoubleValue(pondID);
            maximum = upstreamInvertElevationField.GetDoubleValue(pondID) + verticalDistanceOffset;
        }

        /// <summary>
        /// Only time-elevation and elevation-flow boundary conditions are read here; any other
        /// boundary condition leaves both bounds at NaN.
        /// </summary>
        private static void GetOutfallMinMax(IDomainDataSet domainDataSet, int elementID, out double minimum, out double maximum)
        {
            // Fields are read through the outfall element manager, so elementID must refer to an
            // outfall.
            IDomainElementManager outfallManager = domainDataSet.DomainElementManager((int)DomainElementType.OutfallElementManager);

            IField outfallBoundaryCondEnumField = outfallManager.DomainElementField("BoundaryConditionType", "BoundaryCondition");

            minimum = double.NaN;
            maximum = double.NaN;
            BoundaryConditionTypeEnum boundaryCondition = (BoundaryConditionTypeEnum)outfallBoundaryCondEnumField.GetValue(elementID);
            switch (boundaryCondition)
            {
                case BoundaryConditionTypeEnum.TimeElevationType:
                    GetTimeElevationMinMax(outfallManager, elementID, out minimum, out maximum);
                    break;
                case BoundaryConditionTypeEnum.ElevationFlowCurveType:
                    GetElevationFlowCurveMinMax(outfallManager, elementID, out minimum, out maximum);
                    break;
            }
        }

        private static void GetTimeElevationMinMax(IDomainElementManager outfallManager, int elementID, out double minimum, out double maximum)
        {
            minimum = double.NaN;
            maximum = double.NaN;

            ICollectionFieldListManager elevFlowCollFieldMgr =
                (ICollectionFieldListManager)outfallManager.DomainElementField("TimeElevationCurve", "BoundaryCondition").GetValue(elementID);

            IField elevField = elevFlowCollFieldMgr.Field("TimeElevationCurve_TideElevation");
            SortContextCollection sortCtx = new SortContextCollection();
            sortCtx.Add(elevField, SortOrder.Ascending);
            // All curve rows are returned sorted ascending by tide elevation, and the first and
            // last rows give the bounds.
            HmIDCollection filteredIDs = (HmIDCollection)((ISelectableManager)elevFlowCollFieldMgr).SelectElementIDs(sortCtx, new FilterContextCollection());
            try
            {
                // Unlike the pond tables, a single row is enough here and gives an equal minimum
                // and maximum; an empty curve leaves both bounds at NaN.
                if (filteredIDs.Count > 0)
                {
                    minimum = ((IUnitizedField)elevField).GetDoubleValue(filteredIDs[0]);
                    maximum = ((IUnitizedField)elevField).GetDoubleValue(filteredIDs[filteredIDs.Count - 1]);
                }
            }
            finally
            {
                // The finally block releases the ID collection even if reading a value throws.
                DisposeLibrary.SafeDispose(ref filteredIDs);
            }
        }

        /// <summary>
        /// This mirrors GetTimeElevationMinMax, but sorts the boundary elevation-flow curve by its
        /// elevation column.
        /// </summary>
        private static void GetElevationFlowCurveMinMax(IDomainElementManager outfallManager, int elementID, out double minimum, out double maximum)
        {
            minimum = double.NaN;
            maximum = double.NaN;

            ICollectionFieldListManager elevFlowCollFieldMgr =
                (ICollectionFieldListManager)outfallManager.DomainElementField("BoundaryElevationFlowCurve", "BoundaryCondition").GetValue(elementID);

            // The field is cast once here, so both reads below use the same unitized field.
            IUnitizedField elevField = elevFlowCollFieldMgr.Field("BoundaryElevationFlowCurve_Elevation") as IUnitizedField;
            SortContextCollection sortCtx = new SortContextCollection();
            sortCtx.Add(elevField, SortOrder.Ascending);
            HmIDCollection filteredIDs = (HmIDCollection)((ISelectableManager)elevFlowCollFieldMgr).SelectElementIDs(sortCtx, new FilterContextCollection());
            try
            {
                if (filteredIDs.Count > 0)
                {
                    minimum = elevField.GetDoubleValue(filteredIDs[0]);
                    maximum = elevField.GetDoubleValue(filteredIDs[filteredIDs.Count - 1]);
                }
            }
            finally
            {
                DisposeLibrary.SafeDispose(ref filteredIDs);
            }
        }
    }
}
