/*
 * Builds the SWMM input for one wet well element: a STORAGE row with invert, maximum and initial
 * depth, evaporation and ponded area, a matching storage curve or set of functional parameters,
 * and a water quality row. The constructor loads a data chunk of wet well fields and caches the
 * CURVES and STORAGE sections. BuildSwmmInputSections turns the element's operating range into a
 * base elevation and depths, picks a geometry by tank section type, and writes curve points
 * through CreateCurveRow before handing over to the base class. Area and elevation units follow
 * the input file's unit system, SI or otherwise US customary.
 */
using System;
using System.Globalization;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Domain.StormSewer;
using Syrofen.Hydraulics.Volume;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.SwmmInputBuilder;
using static Syrofen.SwmmInputBuilder.SwmmDataHelper;

namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
    public class WetWellSwmmInputAdapter : StorageNodeSwmmInputAdapter
    {
        #region Fields

        /// <summary>
        /// Holds the values for the entries registered in InitializeFieldsAndMap; the build,
        /// variable volume and water quality methods read them by field name and element id.
        /// </summary>
        private DataChunk _WetWellData;

        /// <summary>
        /// Backing field for VolumeTranslator; it stays null until the variable area case first
        /// needs a translator.
        /// </summary>
        private PondElevationVolumeTranslator _VolumeTrans;

        private SwmmStorageInputSection _StorageInputSection;

        /// <summary>
        /// CURVES section cached by the constructor; every point written by CreateCurveRow is
        /// appended here.
        /// </summary>
        private SwmmCurvesInputSection _CurveSection;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// The base constructor runs first, so InputFile is available when the two sections are
        /// looked up below.
        /// </summary>
        public WetWellSwmmInputAdapter(IDomainElement el,
                                       DynamicDomainDataSet domainDataSet,
                                       SwmmInputFile file,
                                       Syrofen.Calculations.StormSewer.IHydrologyHydraulicsRunner hhRunner,
                                       GarvivikSwmmInputBuilder builder)
            : base(el, domainDataSet, file, hhRunner, builder)
        {
            // Must run before any build call, because _WetWellData stays null until this fills it.
            InitializeFieldsAndMap();
            _CurveSection = (SwmmCurvesInputSection)InputFile.GetSection("CURVES");
            _StorageInputSection = (SwmmStorageInputSection)InputFile.GetSection("STORAGE");
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Registers each wet well field with the alternative it belongs to (physical, rainfall
        /// runoff or water quality), and two entries also carry message keys. The helper then
        /// returns one data chunk holding all of them, and water quality setup runs for the same
        /// element type.
        /// </summary>
        private void InitializeFieldsAndMap()
        {
            DataManager dataManger = new DataManager();

            dataManger.AddEntry("DepthRatioVolumeRatioCurve", DomainElementType.WetWellElementManager, 
                                AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual);
            dataManger.AddEntry("DepthRatioVolumeRatioCurveCount", DomainElementType.WetWellElementManager, 
                                AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual, Syrofen.Support.User.MessageKeys.DEPTH_RATIO_VOLUME_RATIO_CURVE_COUNT);
            dataManger.AddEntry("VariableAreaTankSectionType_TotalActiveVolume", DomainElementType.WetWellElementManager, 
                                AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual, Syrofen.Support.User.MessageKeys.VARIABLE_AREA_TANK_SECTION_TYPE_TOTAL_ACTIVE_VOLUME);
            dataManger.AddEntry("RainfallRunoff_EvapFactor", DomainElementType.WetWellElementManager, 
                                AlternativeType.RainfallRunoffAlternative, false, DataChunkletType.Individual);
            dataManger.AddEntry("Physical_WetWellPondedArea", DomainElementType.WetWellElementManager, 
                                AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual);
            dataManger.AddEntry("WaterQuality_H2SRrate", DomainElementType.WetWellElementManager, 
                                AlternativeType.WaterQualityAlternative, false, DataChunkletType.Individual);
            dataManger.AddEntry("WaterQuality_H2SNodeTemperature", DomainElementType.WetWellElementManager, 
                                AlternativeType.WaterQualityAlternative, false, DataChunkletType.Individual);
            dataManger.AddEntry("VolumeFunctionTankSectionType_Coefficient", DomainElementType.WetWellElementManager,
                                AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual);
            dataManger.AddEntry("VolumeFunctionTankSectionType_Exponent", DomainElementType.WetWellElementManager, 
                                AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual);
            dataManger.AddEntry("VolumeFunctionTankSectionType_Constant", DomainElementType.WetWellElementManager,
                                AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual);

            _WetWellData = SwmmDataHelper.Instance.GetDataChunk(dataManger);
            InitializeWaterQuality(DomainElementType.WetWellElementManager);
        }

        /// <summary>
        /// Reports this adapter's element kind as the wet well element manager type, cast to int.
        /// </summary>
        protected override int ElementType
        {
            get
            {
                return (int)DomainElementType.WetWellElementManager;
            }
        }

        #endregion Properties

        #region Methods

        public override void BuildSwmmInputSections()
        {
            ResetState();

            SetCoordinatesForNode();
            SwmmInputRow row = _StorageInputSection.NewInputRow();
            row.SetValue("Name", GetSwmmElementLabel());
            // Records the node id in the builder's StorageNodes collection.
            Builder.StorageNodes.Add(CurrentID);

            double baseElevation = 0;
            double maxDepth = 0;
            double initialDepth = 0;
            double tankBase = WetWellElement.Physical_TankBaseElevation;
            // Example, elevation type: minimum 100, maximum 112, initial 103 give base 100, max
            // depth 12 and initial depth 3. Level type: levels are measured from the tank base, so
            // base 95 with minimum level 2, maximum 10 and initial 5 gives base 97, max depth 8
            // and initial depth 3. For any other range type all three stay 0.
            switch (WetWellElement.OperatingRangeType)
            {
                case OperatingRangeTypeEnum.OperatingRange_ElevationType:
                    baseElevation = WetWellElement.Physical_TankMinimumElevation;
                    maxDepth = WetWellElement.Physical_TankMaximumElevation - baseElevation;
                    initialDepth = WetWellElement.InitialSettings_TankInitialElevation - baseElevation;
                    break;
                case OperatingRangeTypeEnum.OperatingRange_LevelType:
                    double minDepth = WetWellElement.Physical_TankMinimumLevel;
                    baseElevation = tankBase + minDepth;
                    double maxElev = WetWellElement.Physical_TankMaximumLevel;
                    double intialElev = WetWellElement.InitialSettings_TankInitialLevel;
                    initialDepth = intialElev - minDepth;
                    maxDepth = maxElev - minDepth;
                    break;
            }
            // The node cache spans from the base elevation to base plus max depth, so 97 to 105 in
            // the level example.
            CurrentNodeCache.BottomElevation = baseElevation;
            CurrentNodeCache.TopElevation = baseElevation + maxDepth;


            // The depths and invert are passed as feet; evaporation is copied unchanged and ponded
            // area is mapped as square feet.
            MapUnitizedValueToSection(baseElevation, row, "Invert", Unit.Feet);
            MapUnitizedValueToSection(maxDepth, row, "MaxDepth", Unit.Feet);
            MapValueToSection(_WetWellData, row, "RainfallRunoff_EvapFactor", "Evap");
            MapUnitizedValueToSection(_WetWellData, row, "Physical_WetWellPondedArea", "PondedArea", Unit.SquareFeet);
            MapUnitizedValueToSection(initialDepth, row, "InitDepth", Unit.Feet);

            // The same name goes into the storage row's CurveName and into every curve row, which
            // is how the storage node refers to its curve.
            string curveName = GetSwmmElementLabel() + "_Curve";
            // Passed as the curve type: on the first point in the constant area case and to the
            // depth area mapping.
            string curveSectionName = "STORAGE";
            switch (WetWellElement.TankSection)
            {
                // The two volume function cases read the same coefficient, constant and exponent
                // fields and differ only in the unit system passed in.
                case TankSectionType.VolumeFunctionTankSectionType:
                    BuildFunctionalPond(row, Syrofen.Support.Units.UnitConversionManager.UnitSystemIndex.UsCustomary,
                                       _WetWellData,
                                       "VolumeFunctionTankSectionType_Coefficient",
                                       "VolumeFunctionTankSectionType_Constant",
                                       "VolumeFunctionTankSectionType_Exponent");
                    break;
                case TankSectionType.VolumeFunctionSI:
                    BuildFunctionalPond(row, Syrofen.Support.Units.UnitConversionManager.UnitSystemIndex.Si,
                                        _WetWellData,
                                        "VolumeFunctionTankSectionType_Coefficient",
                                        "VolumeFunctionTankSectionType_Constant",
                                        "VolumeFunctionTankSectionType_Exponent");
                    break;

                // The depth area table is copied straight into a curve, then the curve's top depth
                // is looked up; its bottom value is not used.
                case TankSectionType.DepthAreaTankSectionType:
                    SwmmExportLibrary.MapCollectionFieldManagerToCurve(WetWellElement.TankDepthAreaCurve,
                                                                     "TankDepthAreaCurve_Depth",
                                                                     ElevationUnitIndex,
                                                                     "TankDepthAreaCurve_Area", 
                                                                     AreaUnitIndex, 
                                                                     InputFile, 
                                                                     curveSectionName, 
                                                                     curveName);
                    double dummyMin, dummyMax;
                    Syrofen.Domain.ModelingObjects.Dynamic.GarvivikLibrary.GetTopAndBottomOfCurve(
                                                                     this.IDomainElement,
                                                                     ElevationUnitIndex,
                                                                     "TankDepthAreaCurve",
                                                                     "Physical",
                                                                     "TankDepthAreaCurve_Depth",
                                                                     this.DynamicDomainDataSet.ScenarioManager.ActiveScenarioID,
                                                                     out dummyMin,
                                                                     out dummyMax);
                    // A zero max depth from the operating range falls back to the curve's top
                    // depth, e.g. a curve running to 15 gives MaxDepth 15. Otherwise MaxDepth is
                    // set again from the range.
                    if (maxDepth == 0)
                    {
                        row.SetValue("MaxDepth", dummyMax, Unit.Feet, InputFile.UnitSystem);
                    }
                    else
                    {
                        row.SetValue("MaxDepth", maxDepth, Unit.Feet, InputFile.UnitSystem);
                    }
                    row.SetValue("Geometry", "TABULAR");
                    row.SetValue("CurveName", curveName);
                    break;
                case TankSectionType.CircularTankSectionType:
                    // Plan area of a circle, πd²/4; a diameter of 10 gives about 78.54.
                    double diam = WetWellElement.CircularTankSectionType_TankDiameter;
                    double area = Math.PI * diam * diam / 4;
                    SetConstantAreaData(row, maxDepth, area, curveName, curveSectionName);
                    break;
                case TankSectionType.NonCircularTankSectionType:
                    SetConstantAreaData(row, maxDepth, WetWellElement.NonCircularTankSectionType_TankAverageArea, curveName, curveSectionName);
                    break;
                case TankSectionType.VariableAreaTankSectionType:
                    // Total active volume is read with validation, then used to scale the volume
                    // ratios of the ratio curve.
                    double totalVol = (double)_WetWellData.GetValueAndValidate("VariableAreaTankSectionType_TotalActiveVolume", IDomainElement.Id, (int)DomainElementType.WetWellElementManager);
                    SetVariableVolumeData(row, maxDepth, totalVol, curveName);
                    break;
            }

            // These run after the geometry is set, and the base build runs last.
            SetNodeRTKUnitHydrographData();
            MapBentleyWaterQualityData(GetNewWaterQualityRow());
            base.BuildSwmmInputSections();
        }

        /// <summary>
        /// Scales each point of the depth ratio and volume ratio curve by the max depth and total
        /// volume, then lets the translator convert the depth and volume pairs into elevation and
        /// area points. Example: ratios 0.5 and 0.4 with max depth 8 and volume 1000 give depth 4
        /// and volume 400. When the count is zero or less, only Geometry and CurveName are set and
        /// no curve rows are written.
        /// </summary>
        private void SetVariableVolumeData(SwmmInputRow storageRow, double maxDepth, double maxVolume, string curveName)
        {
            storageRow.SetValue("Geometry", "TABULAR");
            storageRow.SetValue("CurveName", curveName);

            int numRows = (int)_WetWellData.GetValueAndValidate("DepthRatioVolumeRatioCurveCount", IDomainElement.Id, (int)DomainElementType.WetWellElementManager);
            if (numRows > 0)
            {
                ICollectionFieldListManager curves = (ICollectionFieldListManager)_WetWellData.GetValue("DepthRatioVolumeRatioCurve", IDomainElement.Id);

                IField depthRatios, volRatios;
                depthRatios = curves.Field("DepthRatioVolumeRatioCurve_DepthRatio");
                volRatios = curves.Field("DepthRatioVolumeRatioCurve_VolumeRatio");
                double[] depths = new double[numRows];
                double[] vols = new double[numRows];
                // Every point gets the flag value 1 before going to the translator.
                double[] focalPointFlags = new double[numRows];

                for (int i = 0; i < numRows; ++i)
                {
                    double depthRatio = (double)depthRatios.GetValue(i);
                    double volRatio = (double)volRatios.GetValue(i);
                    depths[i] = depthRatio * maxDepth;
                    vols[i] = volRatio * maxVolume;
                    focalPointFlags[i] = 1;
                }
                double[] elevations, areas;
                // The output arrays may differ in length from the input, so the loop below runs
                // over the elevations returned.
                VolumeTranslator.Calculate(depths, vols, focalPointFlags, out elevations, out areas);
                for (int i = 0; i < elevations.Length; ++i)
                {
                    // Translator elevations are passed as feet and areas as acres, each converted
                    // against the file's elevation or area unit.
                    double elevInFeet = ElevationUnit.ConvertFrom(elevations[i], Unit.Feet);
                    double areaInFeet = AreaUnit.ConvertFrom(areas[i], Unit.Acres);
                    // Only the first point carries the "Storage" type; later points leave it
                    // empty.
                    CreateCurveRow(curveName, i == 0 ? "Storage" : string.Empty, elevInFeet, areaInFeet);
                }
            }
        }

        /// <summary>
        /// Describes a prism: two curve points at depth 0 and at max depth with the same area. For
        /// example, max depth 8 and area 50 give (0, 50) and (8, 50). The curve type goes on the
        /// first point only.
        /// </summary>
        public void SetConstantAreaData(SwmmInputRow storageRow, double maxDepth, double constArea, string curveName, string curveType)
        {
            storageRow.SetValue("Geometry", "TABULAR");
            storageRow.SetValue("CurveName", curveName);

            SwmmCurvesInputSection curveSection = (SwmmCurvesInputSection)InputFile.GetSection("CURVES");
            SwmmInputRow curveRow = curveSection.NewInputRow();
            // Max depth is converted against the file's elevation unit with feet as the other
            // unit, and the area against its area unit with square feet.
            double convertedMaxDepth = Unit.FromIndex(ElevationUnitIndex).ConvertFrom(maxDepth, Unit.Feet);
            double convertedCurveArea = Unit.FromIndex(AreaUnitIndex).ConvertFrom(constArea, Unit.SquareFeet);

            CreateCurveRow(curveName, curveType, 0, convertedCurveArea);
            CreateCurveRow(curveName, string.Empty, convertedMaxDepth, convertedCurveArea);
        }

        /// <summary>
        /// Appends one point to the CURVES section. Values are formatted with the invariant culture
        /// so the decimal separator is a period whatever the machine's culture.
        /// </summary>
        public void CreateCurveRow(string curveName, string curveType, double x, double y)
        {
            SwmmInputRow newSectionRow = _CurveSection.NewInputRow();
            newSectionRow.SetValue("Name", curveName);
            newSectionRow.SetValue("Type", curveType);
            newSectionRow.SetValue("X-Value", x.ToString(CultureInfo.InvariantCulture));
            newSectionRow.SetValue("Y-Value", y.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// The name is set before the base mapping runs, then the H2S reaction rate is added per
        /// hour and the node temperature in degrees Fahrenheit.
        /// </summary>
        protected override void MapBentleyWaterQualityData(SwmmInputRow row)
        {
            row.SetValue("Name", GetSwmmElementLabel());
            base.MapBentleyWaterQualityData(row);
            MapUnitizedValueToSection(_WetWellData, row, "WaterQuality_H2SRrate", "RRate", Unit.PerHour);
            MapUnitizedValueToSection(_WetWellData, row, "WaterQuality_H2SNodeTemperature", "Temp", Unit.Fahrenheit);
        }

        protected override void ApplyNodeSpecificData(DataChunk dataChunk)
        {
            //This is not const flow wet well.
        }

        /// <summary>
        /// Square meters for an SI input file, square feet for any other unit system; ElevationUnit
        /// below follows the same rule with meters and feet.
        /// </summary>
        private Unit AreaUnit
        {
            get
            {
                if (InputFile.UnitSystem == Syrofen.Support.Units.UnitConversionManager.UnitSystemIndex.Si)
                {
                    return Unit.SquareMeters;
                }
                return Unit.SquareFeet;
            }
        }

        private Unit ElevationUnit
        {
            get
            {
                if (InputFile.UnitSystem == Syrofen.Support.Units.UnitConversionManager.UnitSystemIndex.Si)
                {
                    return Unit.Meters;
                }
                return Unit.Feet;
            }
        }

        /// <summary>
        /// Index forms of the same units, for the calls that take a unit index instead of a Unit.
        /// </summary>
        private Syrofen.Support.Units.UnitConversionManager.UnitIndex AreaUnitIndex
        {
            get
            {
                if (InputFile.UnitSystem == Syrofen.Support.Units.UnitConversionManager.UnitSystemIndex.Si)
                {
                    return Syrofen.Support.Units.UnitConversionManager.UnitIndex.SquareMeters;
                }
                return Syrofen.Support.Units.UnitConversionManager.UnitIndex.SquareFeet;
            }
        }

        private Syrofen.Support.Units.UnitConversionManager.UnitIndex ElevationUnitIndex
        {
            get
            {
                if (InputFile.UnitSystem == Syrofen.Support.Units.UnitConversionManager.UnitSystemIndex.Si)
                {
                    return Syrofen.Support.Units.UnitConversionManager.UnitIndex.Meters;
                }
                return Syrofen.Support.Units.UnitConversionManager.UnitIndex.Feet;
            }
        }

        /// <summary>
        /// An explicit cast, so an element that is not a WetWellElement throws
        /// InvalidCastException.
        /// </summary>
        private WetWellElement WetWellElement
        {
            get
            {
                return (WetWellElement)IDomainElement;
            }
        }

        /// <summary>
        /// Created on first access with the Delta volume type and then reused by later calls on
        /// this adapter.
        /// </summary>
        private PondElevationVolumeTranslator VolumeTranslator
        {
            get
            {
                if (_VolumeTrans == null)
                {
                    _VolumeTrans = new PondElevationVolumeTranslator(VolumeTypeEnum.Delta, -1, -1);
                }
                return _VolumeTrans;
            }
        }

        #endregion Methods
    }
}
