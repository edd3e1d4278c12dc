/*
 * Builds a pond's elevation–area storage table and its infiltration settings from the pond's
 * Pond/Physical fields. ReadDataImpl picks the source from the pond's volume type. A user table is
 * copied row by row. A volume function has its coefficients checked and is then turned into a
 * curve by VolumeFunctionCalculator. Any other type leaves the table empty. Infiltration is filled
 * in last in every case. Problems found here are reported as user notifications and do not stop
 * loading, so the returned table may be partly filled or empty.
 */
#region Using Statements

using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Hydraulics.Volumes;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydraulics.Volumes;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Library;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Support.Components.Hydraulics;
using Syrofen.Hydraulics.VolumeElements;
using Syrofen.Garvivik.Tools.SwmmInputBuilder;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using System;
using System.Collections.Generic;

#endregion

namespace Syrofen.Calculations.HandH.Loading.PondRoute.Hydraulics.Volumes
{
    /// <summary>
    /// Data loader for pond route elevation area volume.
    /// </summary>
    /// <remarks>
    /// The logic for reading elevation area volume data has been isolated from the elevation area volume 
    /// data loader to differentiate the main methods used for reading, creating, and loading links from 
    /// the helper methods. When necessary, all relevant logic for a specific link type can be located in one place.
    /// </remarks>
    public class PondRouteElevationAreaVolumeDataLoader : ElevationAreaVolumeDataLoader
    {
        #region Constants

        /// <summary>
        /// Minimum number of rows of elevation area data required.
        /// </summary>
        protected const int MINROWS = 3;

        /// <summary>
        /// No rows.
        /// </summary>
        protected const int NOROWS = 0;

        #endregion

        #region Constructors

        public PondRouteElevationAreaVolumeDataLoader(int ownerId,
                                                 int id,
                                                 IDomainDataSet domainDataSet,
                                                 INumericalEngineInput engineInput,
                                                 IDataLoaderCache dataLoaderCache)
            : base(ownerId, id, domainDataSet, engineInput, dataLoaderCache)
        { }

        #endregion
        #region Data Accessor Members

        /// <summary>
        /// Reads the volume type once and dispatches on it. VolumeFunctionMethod and
        /// VolumeFunctionMethod2 both go through LoadVolumeFunction, which converts coefficients
        /// only for the second. A type matching neither branch returns an element with no rows but
        /// with infiltration set.
        /// </summary>
        protected override IHHElement ReadDataImpl(params object[] args)
        {
            ElevationAreaVolume elevationArea = new ElevationAreaVolume(this.OwnerID, this.ID);
            DynamicVolumeType type = (DynamicVolumeType)GetDomainElementValue("Pond", "Physical", "VolumeType", this.ID);

            if (type == DynamicVolumeType.ElevationAreaMethod)
            {
                LoadElevationArea(elevationArea);
            }
            else if (type == DynamicVolumeType.VolumeFunctionMethod || type == DynamicVolumeType.VolumeFunctionMethod2)
            {
                LoadVolumeFunction(elevationArea, type);
            }

            // Infiltration is loaded through the override below, which reads the pond settings.
            this.LoadInfiltration(this.ID, elevationArea);
            return elevationArea;
        }
        #endregion

        #region Hydraulic Validator Members

        /// <summary>
        /// Checks only the volume-function parameters, and only when the pond uses one of the two
        /// function types. Table problems are reported while reading instead, in LoadElevationArea.
        /// The parameters are read here without conversion, so for VolumeFunctionMethod2 they are
        /// not the SI-converted values that LoadVolumeFunction validates before building the curve.
        /// </summary>
        protected override void ValidateImpl(bool isComputing)
        {
            IVolumeElevationArea elevationAreaVolume = this.ReadData() as IVolumeElevationArea;

            DynamicVolumeType type = (DynamicVolumeType)GetDomainElementValue("Pond", "Physical", "VolumeType", this.ID);
            if (type == DynamicVolumeType.VolumeFunctionMethod || type == DynamicVolumeType.VolumeFunctionMethod2)
            {
                ValidateVolumeFunction(false);
            }

        }
        #endregion
        /// <summary>
        /// Maps the pond's infiltration choice onto the solver enum: Constant to Constant,
        /// AverageLinearFunction to Average, and No or any unrecognised value to None. The constant
        /// flow (cubic feet per second) and the average value (unitless) are both read and stored
        /// whatever the method is, so consumers must look at InfiltrationMethod to know which one
        /// applies.
        /// </summary>
        protected override void LoadInfiltration(int id, IPondInfiltration infiltration)
        {
            InfiltrationMethodEnum method = InfiltrationMethodEnum.None;
            switch ((int)GetDomainElementValue("Pond", "Physical", "PondInfiltrationMethod", this.ID))
            {
                case (int)PondInfiltrationMethod.Constant:
                    method = InfiltrationMethodEnum.Constant;
                    break;

                case (int)PondInfiltrationMethod.AverageLinearFunction:
                    method = InfiltrationMethodEnum.Average;
                    break;

                case (int)PondInfiltrationMethod.No:
                default:
                    method = InfiltrationMethodEnum.None;
                    break;
            }

            infiltration.InfiltrationMethod = method;
            infiltration.ConstantInfiltration = GetDomainElementDoubleValue("Pond", "Physical", "ConstantFlowType_Flow", this.ID, UnitConversionManager.UnitIndex.CubicFeetPerSecond);
            infiltration.AverageInfiltration = GetDomainElementDoubleValue("Pond", "Physical", "AverageInfiltrationType_AverageInfiltration", this.ID, UnitConversionManager.UnitIndex.UnitlessUnit);
        }

        /// <summary>
        /// Copies the pond's elevation–area rows into the table. Before that it reports an empty or
        /// unsorted table. Those checks only add notifications; the rows are still added in index
        /// order afterwards, so an unsorted table is loaded as stored.
        /// </summary>
        private void LoadElevationArea(ElevationAreaVolume elevationArea)
        {
            ICollectionFieldListManager collection = GetDomainElementValue("Pond", "Physical", "ElevationAreaListItem", this.ID) as ICollectionFieldListManager;
            // Working units are set on each field before any GetDoubleValue call, so every value
            // read in the loop comes back in feet, square feet and the void-space unit
            // respectively.
            IUnitizedField elevationField = collection.Field("ElevationAreaListItem_PondElevation") as IUnitizedField;
            elevationField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
            IUnitizedField areaField = collection.Field("ElevationAreaListItem_PondArea") as IUnitizedField;
            areaField.WorkingUnitIndex = UnitConversionManager.UnitIndex.SquareFeet;
            IUnitizedField voidSpaceField = collection.Field("ElevationAreaListItem_VoidSpace") as IUnitizedField;
            voidSpaceField.WorkingUnitIndex = UnitConversionManager.UnitIndex.PercentPercent;

            // Only a completely empty table raises this error; MINROWS is passed only as a value
            // for the message text.
            if (collection.Count == 0)
            {
                AddUserNotification((int)DomainElementType.PondElementManager, NotificationLevel.Error, "TableNoItems", PreCalculationSource,
                                    this.ID, base.EngineInput.ActiveScenario,
                                       new object[] { MINROWS, TextManager.Current["ElevationAreaListItem"].ToLowerInvariant() },
                                       new Unit[] { Unit.None, Unit.None },
                                       new string[2]);
            }

            // Row order is judged on the elevation column.
            if (!CollectionValidationLibrary.ValidateSortedFieldCounterFieldCollectionOrder(collection, elevationField, null))
            {
                AddUserNotification((int)DomainElementType.PondElementManager, NotificationLevel.Error, "TableNotSorted", PreCalculationSource,
                                    this.ID, base.EngineInput.ActiveScenario,
                                       new object[] { elevationField.Label.ToLowerInvariant() },
                                       new Unit[] { Unit.None },
                                       new string[1]);
            }

            // The flag turns true at the first row whose void space is below 1.0 and then stays
            // true. For example, void spaces 1.0, 1.0, 0.4 set it on the third row, while an
            // all-1.0 or empty table leaves it false.
            bool useVoidSpace = false;
            for (int index = 0; index < collection.Count; index++)
            {
                double elevation = elevationField.GetDoubleValue(index);
                double area = areaField.GetDoubleValue(index);
                double voidSpace = voidSpaceField.GetDoubleValue(index);

                elevationArea.ElevationArea.Add(elevation, area, voidSpace);

                if (!useVoidSpace && voidSpace < 1.0)
                {
                    useVoidSpace = true;
                }
            }

            // One flag drives both properties, so a single row below 1.0 marks the whole table as
            // using variable void space.
            elevationArea.UseVoidSpace = useVoidSpace;
            elevationArea.IsVariableVoidSpace = useVoidSpace;
        }

        /// <summary>
        /// Reads the five function parameters from the pond in the same units LoadVolumeFunction
        /// uses, but without the VolumeFunctionMethod2 conversion, then delegates the checks.
        /// </summary>
        private bool ValidateVolumeFunction(bool isComputing)
        {
            double coeffA = GetDomainElementDoubleValue("Pond", "Physical", "VolumeFunctionType_PondCoeff", this.ID, UnitConversionManager.UnitIndex.UnitlessUnit);
            double exponent = GetDomainElementDoubleValue("Pond", "Physical", "VolumeFunctionType_PondExponent", this.ID, UnitConversionManager.UnitIndex.UnitlessUnit);
            double constant = GetDomainElementDoubleValue("Pond", "Physical", "VolumeFunctionType_PondConstant", this.ID, UnitConversionManager.UnitIndex.UnitlessUnit);
            double maximumDepth = GetDomainElementDoubleValue("Pond", "Physical", "VolumeFunctionType_PondMaxDepth", this.ID, UnitConversionManager.UnitIndex.Feet);
            double invert = GetDomainElementDoubleValue("Pond", "Physical", "VolumeFunctionType_PondInvertElevation", this.ID, UnitConversionManager.UnitIndex.Feet);

            return ValidateVolumeFunction(isComputing, coeffA, exponent, constant, maximumDepth, invert);
        }

        /// <summary>
        /// Returns false if any check fails. Each failing check adds its own notification, so all
        /// failures are reported together rather than stopping at the first. For example, coeffA 0
        /// with constant -1 gives two errors, while coeffA 2, constant 0 and maximum depth 5 pass.
        /// </summary>
        private bool ValidateVolumeFunction(bool isComputing, double coeffA, double exponent, double constant, double maximumDepth, double invert)
        {
            bool isValid = true;
            // Maximum depth and coefficient A must be strictly positive and the constant must not be
            // negative; the exponent and the invert are not checked.
            if (maximumDepth <= 0.0)
            {
                AddUserNotification((int)DomainElementType.PondElementManager, NotificationLevel.Error, "VolumeFunctionInvertInvalid",
                                       "HydraulicsValidationSource", this.ID, DomainDataSet.ScenarioManager.ActiveScenarioID,
                                       new object[] { maximumDepth, 0.0 },
                                       new Unit[] { Unit.Feet, Unit.Feet },
                                       new string[] { "depth_large", "depth_large" }
                                       );

                isValid = false;
            }

            if (coeffA <= 0.0)
            {
                AddUserNotification((int)DomainElementType.PondElementManager, NotificationLevel.Error, "VolumeFunctionCoeffAInvalid",
                                       "HydraulicsValidationSource", this.ID, DomainDataSet.ScenarioManager.ActiveScenarioID,
                                       new object[] { coeffA, 0.0 },
                                       new Unit[] { Unit.UnitlessUnit, Unit.UnitlessUnit },
                                       new string[] { "coefficient", "coefficient" }
                                       );

                isValid = false;
            }

            if (constant < 0.0)
            {
                AddUserNotification((int)DomainElementType.PondElementManager, NotificationLevel.Error, "VolumeFunctionCoeffCInvalid",
                                       "HydraulicsValidationSource", this.ID, DomainDataSet.ScenarioManager.ActiveScenarioID,
                                       new object[] { constant, 0.0 },
                                       new Unit[] { Unit.UnitlessUnit, Unit.UnitlessUnit },
                                       new string[] { "coefficient", "coefficient" }
                                       );

                isValid = false;
            }

            return isValid;
        }

        /// <summary>
        /// Builds the table from the volume function instead of from user rows. The parameters are
        /// read, converted for VolumeFunctionMethod2, validated, and only if valid sampled into an
        /// elevation–area curve by VolumeFunctionCalculator.
        /// </summary>
        private void LoadVolumeFunction(ElevationAreaVolume elevationArea, DynamicVolumeType volumeType)
        {
            double coeffA = GetDomainElementDoubleValue("Pond", "Physical", "VolumeFunctionType_PondCoeff", this.ID, UnitConversionManager.UnitIndex.UnitlessUnit);
            double exponent = GetDomainElementDoubleValue("Pond", "Physical", "VolumeFunctionType_PondExponent", this.ID, UnitConversionManager.UnitIndex.UnitlessUnit);
            double constant = GetDomainElementDoubleValue("Pond", "Physical", "VolumeFunctionType_PondConstant", this.ID, UnitConversionManager.UnitIndex.UnitlessUnit);

            //  Need to convert coefficient A and C based on volume type because the storage function depth calculation is handled separately for SWMM.
            if (volumeType == DynamicVolumeType.VolumeFunctionMethod2)
            {
                // The conversion runs before validation, so the checks below see the converted
                // coefficient A and constant. The exponent is passed by value, so the local
                // exponent keeps its read value.
                SwmmInputCalculator.ConvertStorageFunctionUnits(UnitConversionManager.UnitSystemIndex.UsCustomary,
                                                                UnitConversionManager.UnitSystemIndex.Si,
                                                                ref coeffA,
                                                                ref constant,
                                                                exponent);
            }

            double maximumDepth = GetDomainElementDoubleValue("Pond", "Physical", "VolumeFunctionType_PondMaxDepth", this.ID, UnitConversionManager.UnitIndex.Feet);
            double invert = GetDomainElementDoubleValue("Pond", "Physical", "VolumeFunctionType_PondInvertElevation", this.ID, UnitConversionManager.UnitIndex.Feet);

            // When validation fails, its notifications are already added and the table stays
            // empty; ReadDataImpl still loads infiltration afterwards.
            if (ValidateVolumeFunction(true, coeffA, exponent, constant, maximumDepth, invert))
            {
                IVolumeFunctionCalculator calculator = new VolumeFunctionCalculator();

                IList<Point> curve = calculator.ComputeElevationAreaCurve(coeffA, exponent, constant, invert, 0.1, maximumDepth);
                

                // Each curve point becomes one row, with X as elevation and Y as area. Void space
                // is fixed at 1.0, and UseVoidSpace is not set on this path.
                for (int index = 0; index < curve.Count; index++)
                {
                    double tmpElev = curve[index].X;
                    double tmpArea = curve[index].Y;
                    elevationArea.ElevationArea.Add(tmpElev, tmpArea, 1.0);
                }
            }
        }
    }
}
