/*
 * Computes how much water a pond element stores at a given elevation, using the element's volume
 * type read from its physical alternative. The elevation-area, elevation-volume and
 * storage-equation types expose elevation, void space and incremental volume by row index through
 * the base-class hooks. Pipe and storm-chamber types are solved straight from a target elevation
 * instead. The volume type must be read in InitializeValues before InitializeCollectionFields and
 * InitializeCount, since both switch on it. SolvePipeSlope records the pipe orientation in shared
 * state that GetPipeVolume switches on right after. Storm-chamber volumes come from a range
 * finder, may be scaled by void space, and are then interpolated quadratically.
 */
using System;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Units;
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Calculations.StormSewer.Support.Hydraulics.Volumes;
using H = Syrofen.Support.NumericalMethods;

namespace Syrofen.Calculations.Support
{
    /// <summary>
    /// Pond flavour of CalculatedStorageResult: each override picks its behaviour from
    /// m_VolumeType, so one instance serves every pond volume type.
    /// </summary>
    public class CalculatedPondStorageResult : CalculatedStorageResult
    {

        /// <summary>
        /// Volume type of the current element, set only by InitializeValues; every switch in this
        /// class branches on it.
        /// </summary>
        private VolumeTypeEnum m_VolumeType;
        /// <summary>
        /// Fields resolved once per physical alternative in InitializeFields and then read per
        /// element.
        /// </summary>
        private Syrofen.Support.Support.IField m_VolumeTypeField;
        private Syrofen.Support.Support.IField m_ElevationAreaField;
        private Syrofen.Support.Support.IField m_ElevationVolumeField;
        private Syrofen.Support.Support.IField m_UpInvertField;
        private Syrofen.Support.Support.IField m_DownInvertField;
        private Syrofen.Support.Support.IField m_DiameterField;
        private Syrofen.Support.Support.IField m_LengthField;
        private Syrofen.Support.Support.IField m_NumBarrelsField;
        /// <summary>
        /// Void-space flag and value, resolved only when the element type is the pond manager;
        /// ReadStorageChamberResults reads them.
        /// </summary>
        private Syrofen.Support.Support.IField m_useVoidSpace;
        private Syrofen.Support.Support.IField m_voidSpace;

        /// <summary>
        /// Elevation-area table of the current element; its elevation, area and void columns are
        /// bound in InitializeCollectionFields in feet, square feet and percent.
        /// </summary>
        private Syrofen.Domain.ICollectionFieldListManager m_ElevAreaCurve;
        private Syrofen.Support.Support.IField m_AreaCurveElevationField;
        private Syrofen.Support.Support.IField m_AreaCurveAreaField;
        private Syrofen.Support.Support.IField m_AreaCurveVoidField;

        /// <summary>
        /// Elevation-volume table of the current element; its columns are bound in feet, cubic feet
        /// and percent.
        /// </summary>
        private Syrofen.Domain.ICollectionFieldListManager m_ElevVolumeCurve;
        private Syrofen.Support.Support.IField m_VolumeCurveElevationField;
        private Syrofen.Support.Support.IField m_VolumeCurveVolumeField;
        private Syrofen.Support.Support.IField m_VolumeCurveVoidField;

        /// <summary>
        /// Storage-equation data (area = coefficient * (elevation - invert)^exponent + constant,
        /// plus the invert and max depth), filled only for the two storage-equation types.
        /// </summary>
        private PondVolumeFunctionData m_VolumeFunctionData;

        /// <summary>
        /// Written as a side effect of SolvePipeSlope and read immediately afterwards by
        /// GetPipeVolume.
        /// </summary>
        private PipeOrientation m_PipeOrientation;

        private enum PipeOrientation
        {
            Sloped = 0,
            Horizontal,
            Vertical
        }
		
		/// <summary>
		/// Number of equal depth intervals used to sample a storage equation; Count becomes 21, so
		/// index 0 is the invert and index 20 is invert plus max depth.
		/// </summary>
		private const int VOLUME_ELEVATION_SLICES = 20;

        public CalculatedPondStorageResult(Syrofen.Domain.IDomainDataSet project)
            : base(project, DomainElementType.PondElementManager)
        {

        }

        protected override void InitializeFields()
        {
            m_VolumeTypeField = DomainDataSet.FieldManager.AlternativeField("VolumeType", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType, PhysicalAltID);
            m_ElevationAreaField = DomainDataSet.FieldManager.AlternativeField("ElevationAreaListItem", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType, PhysicalAltID);
            m_ElevationVolumeField = DomainDataSet.FieldManager.AlternativeField("ElevationVolumeListItem", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType, PhysicalAltID);
            m_UpInvertField = DomainDataSet.FieldManager.AlternativeField("PipeVolumeType_UpstreamInvert", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType, PhysicalAltID);
            m_DownInvertField = DomainDataSet.FieldManager.AlternativeField("PipeVolumeType_DownstreamInvert", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType, PhysicalAltID);
            m_DiameterField = DomainDataSet.FieldManager.AlternativeField("PipeVolumeType_PipeDiameter", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType, PhysicalAltID);
            m_LengthField = DomainDataSet.FieldManager.AlternativeField("PipeVolumeType_Length", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType, PhysicalAltID);
            m_NumBarrelsField = DomainDataSet.FieldManager.AlternativeField("PipeVolumeType_NumberOfBarrels", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType, PhysicalAltID);

            // if this is in the pond base class instead of the derived class it's all borked up
            if (this.DomainElementType == DomainElementType.PondElementManager)
            {
                m_useVoidSpace = DomainDataSet.FieldManager.AlternativeField("Physical_UseVoidSpace", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType, PhysicalAltID);
                m_voidSpace = DomainDataSet.FieldManager.AlternativeField("Physical_VoidSpace", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType, PhysicalAltID);
                ((IUnitizedField)m_voidSpace).WorkingUnitIndex = UnitConversionManager.UnitIndex.None;
            }
        }

        /// <summary>
        /// Pipe and storm-chamber volumes are computed here; elevation-area returns 0.0, and the
        /// other types return NaN, since their volumes come from the indexed rows.
        /// </summary>
        protected override double GetVolumeAtElevation(int elementID, int scenarioID, double elevation)
        {
            switch (m_VolumeType)
            {
                case VolumeTypeEnum.PipeVolumeType:
                    return GetPipeVolume(elevation);
                case VolumeTypeEnum.StormChamberDefinition:
                    return GetStorageChamberVolume(elementID, scenarioID, elevation);
                case VolumeTypeEnum.ElevationAreaType:
                    return 0.0;
            }

            return Double.NaN;
        }

        /// <summary>
        /// Tabular types return the stored row elevation. Storage equations return evenly spaced
        /// synthetic elevations, e.g. invert 100, max depth 10, index 5 gives 100 + 10/20*5 =
        /// 102.5. Pipe and other types return 0.0.
        /// </summary>
        protected override double GetElevationAtIndex(int index)
        {
            switch (m_VolumeType)
            {
                case VolumeTypeEnum.ElevationAreaType:
                    return (double)m_AreaCurveElevationField.GetValue(index);

                case VolumeTypeEnum.ElevationVolumeType:
                    return (double)m_VolumeCurveElevationField.GetValue(index);

                case VolumeTypeEnum.StorageEquationType1:
                case VolumeTypeEnum.StorageEquationType2:
                    // we're hijacking this a tad, fake the user into getting elevations by again using the count, but now we're returning results that don't intersect with the original elevations
                    return m_VolumeFunctionData.invertElevation + m_VolumeFunctionData.maxDepth / VOLUME_ELEVATION_SLICES * index;

                case VolumeTypeEnum.PipeVolumeType:
                default:
                    break;
            }
            return 0.0;
        }

        /// <summary>
        /// Types without a void column (equations, pipe, chamber) report 100, meaning the full
        /// volume counts.
        /// </summary>
        protected override double GetVoidSpaceAtIndex(int index)
        {
            switch (m_VolumeType)
            {
                case VolumeTypeEnum.ElevationAreaType:
                    return (double)m_AreaCurveVoidField.GetValue(index);

                case VolumeTypeEnum.ElevationVolumeType:
                    return (double)m_VolumeCurveVoidField.GetValue(index);
            }
            return 100.0;
        }

        /// <summary>
        /// vol1 is the cumulative volume at el1. For elevation-area, the area is interpolated
        /// linearly to the target and a trapezoid is taken from el1, scaled by the upper row's void
        /// percent. E.g. areas 100 and 200 at elevations 10 and 12 with target 11 and void 100 give
        /// areaTemp 150 and vol1 + 125. Other types interpolate volume linearly.
        /// </summary>
        protected override double InterpolateVolume(int index, double el1, double el2, double vol1, double vol2, double targetElevation)
        {
            if (m_VolumeType == VolumeTypeEnum.ElevationAreaType)
            {
                double area1 = (double)m_AreaCurveAreaField.GetValue(index - 1);
                double area2 = (double)m_AreaCurveAreaField.GetValue(index);
                double voidSpace = (double)m_AreaCurveVoidField.GetValue(index);
                double areaTemp = area1 + ((area2 - area1) / (el2 - el1)) * (targetElevation - el1);
                return vol1 + (area1 + areaTemp) / 2.0 * (targetElevation - el1) * voidSpace / 100.0;
            }

            return (vol2 - vol1) / (el2 - el1) * (targetElevation - el1) + vol1;
        }

        /// <summary>
        /// Returns the incremental volume between rows index-1 and index, not a cumulative total,
        /// so index must be at least 1.
        /// </summary>
        protected override double GetVolumeAtIndex(int index)
        {
            switch (m_VolumeType)
            {
                case VolumeTypeEnum.ElevationAreaType:
                    double area1 = (double)m_AreaCurveAreaField.GetValue(index - 1);
                    double area2 = (double)m_AreaCurveAreaField.GetValue(index);
                    double el1 = (double)m_AreaCurveElevationField.GetValue(index - 1);
                    double el2 = (double)m_AreaCurveElevationField.GetValue(index);
                    double voidSpace = (double)m_AreaCurveVoidField.GetValue(index);
                    // Average-end-area rule: areas 100 and 200 over 2 ft at 40% void give
                    // 150*2*0.4 = 120.
                    return (area1 + area2) / 2.0 * (el2 - el1) * voidSpace / 100.0;

                case VolumeTypeEnum.ElevationVolumeType:
                    double volume1 = (double)m_VolumeCurveVolumeField.GetValue(index - 1);
                    double volume2 = (double)m_VolumeCurveVolumeField.GetValue(index);
                    double voidSpace2 = (double)m_VolumeCurveVoidField.GetValue(index);
                    // Each row's void percent scales only the increment that ends at that row.
                    return (volume2 - volume1) * voidSpace2 / 100.0;

                case VolumeTypeEnum.StorageEquationType1:
                case VolumeTypeEnum.StorageEquationType2:
                    // Storage equations use the synthetic elevations from GetElevationAtIndex, so
                    // each slice is maxDepth/20 tall.
                    double el3 = GetElevationAtIndex(index - 1);
                    double el4 = GetElevationAtIndex(index);
                    double ar1 = CalcAreaAtElevation(el3);
                    double ar2 = CalcAreaAtElevation(el4);
                    return SolveForVolumeFromArea(el3, el4, ar1, ar2, 100);

                case VolumeTypeEnum.PipeVolumeType:
                default:
                    break;
            }
            return 0.0;
        }

        /// <summary>
        /// E.g. coefficient 2, exponent 1.5, constant 10, invert 100 at elevation 104 gives 2*4^1.5
        /// + 10 = 26. Math.Pow returns NaN for a negative depth with a fractional exponent, so
        /// callers sample only at or above the invert.
        /// </summary>
        private double CalcAreaAtElevation(double elevation)
        {
            double area = m_VolumeFunctionData.coefficient * Math.Pow(elevation - m_VolumeFunctionData.invertElevation, m_VolumeFunctionData.exponent) + m_VolumeFunctionData.constant;
            return area;
        }

        /// <summary>
        /// Geometry is read for ElementID, not for the elementID passed to GetVolumeAtElevation.
        /// SolvePipeSlope must run before the switch because it sets m_PipeOrientation. The
        /// one-barrel volume is then multiplied by the barrel count.
        /// </summary>
        private double GetPipeVolume(double targetElevation)
        {
            double upInvert = (double)m_UpInvertField.GetValue(ElementID);
            double downInvert = (double)m_DownInvertField.GetValue(ElementID);
            double length = (double)m_LengthField.GetValue(ElementID);
            double diameter = (double)m_DiameterField.GetValue(ElementID);
            double slope = SolvePipeSlope(upInvert, downInvert, length);
            int numBarrels = (int)m_NumBarrelsField.GetValue(ElementID);

            switch (m_PipeOrientation)
            {
                case PipeOrientation.Horizontal:
                    // For a horizontal pipe, depth is measured from the upstream invert.
                    return numBarrels * SolveHorizontalPipeVolume(length, diameter, targetElevation - upInvert);

                case PipeOrientation.Vertical:
                    return numBarrels * SolveVerticalPipeVolume(upInvert, downInvert, diameter, targetElevation);

                case PipeOrientation.Sloped:
                    return numBarrels * SolveSlopedPipeVolume(slope, length, diameter, upInvert, downInvert, targetElevation);

                default:
                    return double.NaN;
            }
        }

        /// <summary>
        /// The crowns are taken as invert plus diameter*cos(angle). At or below the upstream crown,
        /// any fully submerged stretch at the downstream end is added as whole cylinders. The
        /// remaining partly filled stretch is then integrated between its end depths. Above the
        /// upstream crown, the full pipe volume is returned.
        /// </summary>
        private double SolveSlopedPipeVolume(double slope, double length, double diameter,
                                             double upInvert, double downInvert, double targetElevation)
        {
            double pipeAngle = Math.Atan(slope);
            double pipeCorrection = Math.Cos(pipeAngle) * diameter;
            double pipeUpCrown = upInvert + pipeCorrection;
            double pipeDownCrown = downInvert + pipeCorrection;

            if (targetElevation <= pipeUpCrown)
            {
                //the current "target" start depth, is less than the elementary bottom invert in y, but must correlate to the alond-the-pipe angled invert
                // true means we want the y on the downspan, false means its like a normal pipe

                bool linkOrigin = false;
                double elDown = 0.0;
                double lengthDownStart = 0.0;
                bool linkDestination = false;
                double elUp = 0.0;
                double lengthUpEnd = 0.0;

                // Water surface between the two crowns: the downstream stretch runs full for a
                // horizontal reach of (target - downCrown)/slope, converted to a length along the
                // pipe by dividing by cos(angle).
                if (pipeDownCrown < targetElevation && targetElevation < pipeUpCrown)
                {
                    linkOrigin = true;
                    elDown = (targetElevation - pipeDownCrown) / slope;
                    lengthDownStart = elDown / Math.Cos(pipeAngle);
                }

                // Water surface between the two inverts: the wetted part ends lengthUpEnd along
                // the pipe from the downstream end, where the depth reaches zero.
                if (downInvert < targetElevation && targetElevation < upInvert)
                {
                    linkDestination = true;
                    elUp = (targetElevation - downInvert) / slope;
                    lengthUpEnd = elUp / Math.Cos(pipeAngle);
                }

                double accruedVolume = 0.0;
                double lengthStart = 0.0;
                double lengthEnd = 0.0;
                double depthAtStart = 0.0;
                double depthAtEnd = 0.0;
                double lengthEndFull = length;

                // The full stretch contributes its cylinder volume, and the partial section starts
                // there at full-diameter depth.
                if (linkOrigin)
                {
                    lengthStart = lengthDownStart;
                    depthAtStart = diameter;
                    accruedVolume += lengthDownStart * Math.PI * diameter * diameter / 4.0;
                }
                else // linkdestination, just a normal pipe
                {
                    // Without a full stretch, the starting depth is the vertical depth over the
                    // downstream invert turned into a depth normal to the pipe.
                    double el1 = targetElevation - downInvert;
                    depthAtStart = el1 / Math.Cos(pipeAngle);
                }

                // If the surface ends inside the pipe, the partial section runs from lengthStart
                // to lengthUpEnd with depthAtEnd left at 0.
                if (linkDestination)
                {
                    lengthEnd = lengthUpEnd;
                    lengthEndFull = lengthEnd - lengthStart;
                }
                else
                {
                    // Otherwise the partial section reaches the upstream end, and its depth there
                    // is the vertical depth over the upstream invert turned into a normal depth.
                    lengthEnd = length;
                    lengthEndFull = lengthEnd - lengthStart;

                    double el2 = (targetElevation - upInvert);
                    depthAtEnd = el2 / Math.Cos(pipeAngle);
                }

                // the angled parts, could go either direction now
                accruedVolume += SolveForIrregularVolume(depthAtStart, depthAtEnd, diameter, lengthEndFull);

                return accruedVolume;
            }
            else // red line, this is too far above the pipe, its just going to return the full volume of the pipe
            {
                return length * Math.PI * diameter * diameter / 4.0;
            }
        }

        private double SolveForIrregularVolume(double startDepth, double endDepth, double diameter, double length)
        {
            // split the length into 100 slices between the start and end, calculate the area at their depths via theta
            // then average it

            CircularSection section = new CircularSection();
            // Depth change per unit length; each slice's depth falls linearly from startDepth
            // toward endDepth.
            double slope = (startDepth-endDepth) / length;

            int numSlices = 100;
            double deltaLength = length / numSlices;
            double volume = 0.0;

            // The flow area at each depth comes from the circular section's theta for that depth.
            double theta = section.CalculateTheta(diameter, startDepth);
            double startArea = section.CalculateFlowArea(diameter, theta);
            double currentDepth = startDepth;

            for (int i = 1; i <= numSlices; i++)
            {
                currentDepth = startDepth - i * deltaLength * slope;
                theta = section.CalculateTheta(diameter, currentDepth);
                double currentArea = section.CalculateFlowArea(diameter, theta);

                // Trapezoid rule: each slice adds its length times the mean of its two end areas.
                volume += 0.5 * deltaLength * (currentArea + startArea);
                startArea = currentArea;
            }

            return volume;
        }

        /// <summary>
        /// Depth at or above the diameter counts as a full pipe; otherwise the flow area for that
        /// depth times the length.
        /// </summary>
        private double SolveHorizontalPipeVolume(double length, double diameter, double depth)
        {
            if (depth >= diameter)
                return length * Math.PI * diameter * diameter / 4.0;
            else
            {
                CircularSection section = new CircularSection();
                double theta = section.CalculateTheta(diameter, depth);
                return length * section.CalculateFlowArea(diameter, theta);
            }
        }

        /// <summary>
        /// The water column is measured from the downstream invert and capped at the pipe height.
        /// E.g. inverts 100 and 110, target 104 and diameter 2 give 4*π*1 ≈ 12.57.
        /// </summary>
        private double SolveVerticalPipeVolume(double upInvert, double downInvert,
                                              double diameter, double target)
        {
            double height = 0;
            if (target >= upInvert)
                height = upInvert - downInvert;
            else
                height = target - downInvert;

            return height * Math.PI * diameter * diameter / 4.0;
        }

        /// <summary>
        /// Orientation is classified with a 0.0001 tolerance, vertical being checked first. Length
        /// equal to the rise means vertical, and equal inverts mean horizontal. Otherwise the slope
        /// is rise/run with run = sqrt(length² - rise²), e.g. length 5 and rise 3 give run 4 and
        /// slope 0.75.
        /// </summary>
        private double SolvePipeSlope(double upInvert, double downInvert, double length)
        {
            if (Math.Abs(length - (upInvert - downInvert)) < 0.0001)
            {
                m_PipeOrientation = PipeOrientation.Vertical;
                return 0.0;
            }
            else if (Math.Abs(upInvert - downInvert) < 0.0001)
            {
                m_PipeOrientation = PipeOrientation.Horizontal;
                return 0.0;
            }
            else
            {
                double lengthDiff = upInvert - downInvert;
                double lengthAdjacent = Math.Sqrt(length * length - lengthDiff * lengthDiff);
                m_PipeOrientation = PipeOrientation.Sloped;
                return lengthDiff / lengthAdjacent;
            }
        }

        /// <summary>
        /// Both curve tables are bound whatever the volume type. Equation coefficients are read
        /// only for the storage-equation types, which requires m_VolumeType to be set already.
        /// </summary>
        protected override void InitializeCollectionFields()
        {
            m_ElevAreaCurve = (Syrofen.Domain.ICollectionFieldListManager)m_ElevationAreaField.GetValue(ElementID);
            m_AreaCurveElevationField = m_ElevAreaCurve.Field("ElevationAreaListItem_PondElevation");
            ((IUnitizedField)m_AreaCurveElevationField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
            m_AreaCurveAreaField = m_ElevAreaCurve.Field("ElevationAreaListItem_PondArea");
            ((IUnitizedField)m_AreaCurveAreaField).WorkingUnitIndex = UnitConversionManager.UnitIndex.SquareFeet;
            m_AreaCurveVoidField = m_ElevAreaCurve.Field("ElevationAreaListItem_VoidSpace");
            ((IUnitizedField)m_AreaCurveVoidField).WorkingUnitIndex = UnitConversionManager.UnitIndex.PercentPercent;

            m_ElevVolumeCurve = (Syrofen.Domain.ICollectionFieldListManager)m_ElevationVolumeField.GetValue(ElementID);
            m_VolumeCurveElevationField = m_ElevVolumeCurve.Field("ElevationVolumeListItem_PondElevation");
            ((IUnitizedField)m_VolumeCurveElevationField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
            m_VolumeCurveVolumeField = m_ElevVolumeCurve.Field("ElevationVolumeListItem_PondVolume");
            ((IUnitizedField)m_VolumeCurveVolumeField).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeet;
            m_VolumeCurveVoidField = m_ElevVolumeCurve.Field("ElevationVolumeListItem_VoidSpace");
            ((IUnitizedField)m_VolumeCurveVoidField).WorkingUnitIndex = UnitConversionManager.UnitIndex.PercentPercent;

            if (m_VolumeType == VolumeTypeEnum.StorageEquationType1 || m_VolumeType == VolumeTypeEnum.StorageEquationType2)
            {
                Syrofen.Domain.IDomainElementManager manager = DomainDataSet.DomainElementManager((int)DomainElementType);
                Syrofen.Support.Support.IField invert = manager.DomainElementField("VolumeFunctionType_PondInvertElevation", "Physical");
                Syrofen.Support.Support.IField maxDepth = manager.DomainElementField("VolumeFunctionType_PondMaxDepth", "Physical");
                Syrofen.Support.Support.IField dCoeff = manager.DomainElementField("VolumeFunctionType_PondCoeff", "Physical");
                Syrofen.Support.Support.IField dExp = manager.DomainElementField("VolumeFunctionType_PondExponent", "Physical");
                Syrofen.Support.Support.IField dCons = manager.DomainElementField("VolumeFunctionType_PondConstant", "Physical");

                double coeff = (double)dCoeff.GetValue(ElementID);
                double cons = (double)dCons.GetValue(ElementID);
                double exp = (double)dExp.GetValue(ElementID);

                // Only StorageEquationType2 converts its coefficient and constant from SI to US
                // customary, using the exponent; invert and max depth are taken as stored.
                if (m_VolumeType == VolumeTypeEnum.StorageEquationType2)
                    Syrofen.Garvivik.Tools.SwmmInputBuilder.SwmmInputCalculator.ConvertStorageFunctionUnits(
                            UnitConversionManager.UnitSystemIndex.Si, UnitConversionManager.UnitSystemIndex.UsCustomary,
                            ref coeff, ref cons, exp);

                m_VolumeFunctionData.invertElevation = (double)invert.GetValue(ElementID);
                m_VolumeFunctionData.maxDepth = (double)maxDepth.GetValue(ElementID);
                m_VolumeFunctionData.exponent = exp;
                m_VolumeFunctionData.coefficient = coeff;
                m_VolumeFunctionData.constant = cons;
            }
        }

        /// <summary>
        /// Row count is the table length for tabular types and 21 sampled points for equations;
        /// pipe, chamber and unknown types get 0.
        /// </summary>
        protected override void InitializeCount()
        {
            switch (m_VolumeType)
            {
                case VolumeTypeEnum.ElevationAreaType:
                    Count = m_ElevAreaCurve.Count;
                    break;

                case VolumeTypeEnum.ElevationVolumeType:
                    Count = m_ElevVolumeCurve.Count;
                    break;

                case VolumeTypeEnum.StorageEquationType1:
                case VolumeTypeEnum.StorageEquationType2:
                    Count = VOLUME_ELEVATION_SLICES + 1;
                    break;

                default:
                    Count = 0;
                    break;
            }
        }

        /// <summary>
        /// Tabular and equation types go through the indexed rows. Pipe and chamber are solved
        /// directly, and so is any unlisted type, because retVal starts true.
        /// </summary>
        protected override bool IsDirectlySolvable()
        {
            bool retVal = true;

            switch (m_VolumeType)
            {
                case VolumeTypeEnum.ElevationAreaType:
                case VolumeTypeEnum.ElevationVolumeType:
                case VolumeTypeEnum.StorageEquationType1:
                case VolumeTypeEnum.StorageEquationType2:
                    retVal = false;
                    break;

                case VolumeTypeEnum.PipeVolumeType:
                case VolumeTypeEnum.StormChamberDefinition:
                    retVal = true;
                    break;

                default:
                    break;
            }

            return retVal;
        }

        /// <summary>
        /// For storm chambers the range-finder table is read once and quadratically interpolated at
        /// each target; all other types defer to the base implementation.
        /// </summary>
        protected override double[] GetDirectlySolvableVolumeResults(int elementID, int scenarioID, double[] targetElevations)
        {
            double[] volumes = new double[targetElevations.Length];
            if (m_VolumeType == VolumeTypeEnum.StormChamberDefinition)
            {
                object[] data = ReadStorageChamberResults(elementID, scenarioID);
                double[] storageElevations = (double[])data[0];
                double[] volumeResults = (double[])data[1];
                double empty = 0.001;

                for (int i = 0; i < targetElevations.Length; i++)
                {
                    H.Interpolation.Interpolator.Quadratic(
                       storageElevations, volumeResults, targetElevations[i], ref volumes[i], ref empty);
                }
            }
            else 
                volumes = base.GetDirectlySolvableVolumeResults(elementID, scenarioID, targetElevations);

            return volumes;
        }

        /// <summary>
        /// Rebuilds the chamber table on every call and interpolates it at one elevation; the batch
        /// path in GetDirectlySolvableVolumeResults avoids repeated reads.
        /// </summary>
        private double GetStorageChamberVolume(int elementID, int scenarioID, double elevation)
        {
            double volume = double.NaN;

            object[] data = ReadStorageChamberResults(elementID, scenarioID);
            
            double[] storageElevations = (double[])data[0];
            double[] volumeResults = (double[])data[1];


            double empty = 0.001;

            H.Interpolation.Interpolator.Quadratic(storageElevations, volumeResults, elevation, ref volume, ref empty);

            return volume;
        }

        /// <summary>
        /// Returns a two-item array with elevations at index 0 and volumes at index 1, which
        /// callers cast back to double arrays. When the element's use-void-space flag is set, every
        /// volume is multiplied in place by the void-space value.
        /// </summary>
        private object[] ReadStorageChamberResults(int elementID, int scenarioID)
        {
            double[] elevation;
            double[] stage;

            StorageChamberRangeFinder range = new StorageChamberRangeFinder();
            range.GetStorageChamberElevationVolume(DomainDataSet, elementID, scenarioID, out elevation, out stage);

            if ((bool)m_useVoidSpace.GetValue(elementID))
            {
                double voidSpace = ((IUnitizedField)m_voidSpace).GetDoubleValue(elementID);

                for (int i = 0; i < stage.Length; i++)
                    stage[i] *= voidSpace;
            }

            return new object[] { elevation, stage };
        }

        /// <summary>
        /// Must run before InitializeCollectionFields and InitializeCount, both of which switch on
        /// the type read here.
        /// </summary>
        protected override void InitializeValues()
        {
            m_VolumeType = (VolumeTypeEnum)m_VolumeTypeField.GetValue(ElementID);

        }
    }
}
