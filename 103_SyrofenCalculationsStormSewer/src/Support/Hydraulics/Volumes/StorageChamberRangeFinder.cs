/*
 * Builds a geometric model of an embedded storage chamber system for one storm sewer element. From
 * it, the code reports the system's elevation range, validation messages, or elevation–area and
 * elevation–volume tables. Each public method creates its own engine input and loader cache for a
 * scenario and runs a StormSewerStorageChamberVolumeDataLoader. It then releases both in a finally
 * block. Loaded chamber data goes into the private StorageChamberSystem property, which
 * ConstructStorageChamberSystem and its helpers read. ReadData must therefore set it before any
 * construction, and calls on the same instance overwrite each other's chamber data. Chambers are
 * built in one of five cross-section shapes, arranged in rows, optionally with a header row.
 */
using System;
using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Support;
using Syrofen.Calculations.StormSewer.Support.Hydraulics.Volumes;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Hydraulics.VolumeElements;
using Syrofen.Support.User;

namespace Syrofen.Calculations.StormSewer.Support.Hydraulics.Volumes
{
    public class StorageChamberRangeFinder
    {
        /// <summary>
        /// Reads the chamber for the active scenario without running validation first, unlike the
        /// table methods, then builds the system and reports its minimum and maximum elevations.
        /// Exceptions propagate to the caller after cleanup.
        /// </summary>
        public void FindRange(IDomainDataSet domainDataSet, int elementID, out double minimum, out double maximum)
        {
            minimum = Double.NaN;
            maximum = Double.NaN;

            INumericalEngineInput engineInput = new GenericNumericalEngineInput(domainDataSet, false);
            IDataLoaderCache dataLoaderCache = new DataLoaderCache(engineInput);

            try
            {
                // The scenario is set on the engine input before the loader reads anything, so the
                // data comes from that scenario.
                engineInput.SetActiveScenario(domainDataSet.ScenarioManager.ActiveScenarioID, null);
                var chamberLoader = new StormSewerStorageChamberVolumeDataLoader(elementID,
                                                                                 elementID,
                                                                                 domainDataSet,
                                                                                 engineInput,
                                                                                 dataLoaderCache);

                // If ReadData returns something that is not an IVolumeStorageChamber, the property
                // becomes null and construction fails on its first property access.
                StorageChamberSystem = (chamberLoader.ReadData(true)) as IVolumeStorageChamber;
                EmbeddedStorageChamberArray chamberSystem = ConstructStorageChamberSystem();
                minimum = chamberSystem.GetMinimumElevation();
                maximum = chamberSystem.GetMaximumElevation();
            }
            finally
            {
                // Runs whether or not loading succeeded, so the caches are released on exceptions
                // too.
                engineInput.DisposeCaches();
                dataLoaderCache.Dispose();
            }
        }

        /// <summary>
        /// Validation only: nothing is read or built. Fatal errors are listed before warnings in
        /// the returned array.
        /// </summary>
        public IUserNotification[] ValidateStorageChamber(IDomainDataSet domainDataSet, 
                                                          int elementID, 
                                                          int scenarioID)
        {
            List<IUserNotification> notifications = new List<IUserNotification>();
            INumericalEngineInput engineInput = new GenericNumericalEngineInput(domainDataSet, false);
            IDataLoaderCache dataLoaderCache = new DataLoaderCache(engineInput);

            try
            {
                engineInput.SetActiveScenario(scenarioID, null);
                var chamberLoader = new StormSewerStorageChamberVolumeDataLoader(elementID,
                                                                                 elementID,
                                                                                 domainDataSet,
                                                                                 engineInput,
                                                                                 dataLoaderCache);
                chamberLoader.Validate(false);
                notifications.AddRange(chamberLoader.FatalErrorMessages);
                notifications.AddRange(chamberLoader.WarningMessages);
            }
            finally
            {
                engineInput.DisposeCaches();
                dataLoaderCache.Dispose();
            }

            return notifications.ToArray();
        }

        /// <summary>
        /// Same as the scenario overload, using the data set's active scenario.
        /// </summary>
        public IUserNotification[] GetStorageChamberElevationArea(IDomainDataSet domainDataSet, 
                                                                  int elementID, 
                                                                  out Double[] elevations,
                                                                  out Double[] areas)
        {
            return GetStorageChamberElevationArea(domainDataSet, 
                                                  elementID,
                                                  domainDataSet.ScenarioManager.ActiveScenarioID,
                                                  out elevations,
                                                  out areas);
        }
        
        /// <summary>
        /// Returns the loader's fatal errors and warnings. The elevation and area arrays stay empty
        /// unless validation produced no fatal errors. When built, areas has one plan area per
        /// elevation from GetElevations, in the same order.
        /// </summary>
        public IUserNotification[] GetStorageChamberElevationArea(IDomainDataSet domainDataSet, 
                                                                  int elementID,
                                                                  int scenarioID,
                                                                  out Double[] elevations,
                                                                  out Double[] areas)
        {
            List<IUserNotification> notifications = new List<IUserNotification>();
            elevations = new double[0];
            areas = new double[0];

            INumericalEngineInput engineInput = new GenericNumericalEngineInput(domainDataSet, false);
            IDataLoaderCache dataLoaderCache = new DataLoaderCache(engineInput);

            try
            {
                engineInput.SetActiveScenario(scenarioID, null);
                var chamberLoader = new StormSewerStorageChamberVolumeDataLoader(elementID,
                                                                                 elementID,
                                                                                 domainDataSet,
                                                                                 engineInput,
                                                                                 dataLoaderCache);
                chamberLoader.Validate(false);
                notifications.AddRange(chamberLoader.FatalErrorMessages);
                notifications.AddRange(chamberLoader.WarningMessages);

                // Warnings alone do not stop the table from being built; only fatal errors do.
                if (chamberLoader.FatalErrorMessages.Count == 0)
                {
                    StorageChamberSystem = chamberLoader.ReadData(new object[0]) as IVolumeStorageChamber;
                    EmbeddedStorageChamberArray chamberSystem = ConstructStorageChamberSystem();
                    // The same elevation list drives the area computation, so the two output
                    // arrays line up index by index.
                    List<double> storageElevations = GetElevations(chamberSystem);

                    List<double> planAreas = chamberSystem.ComputePlanAreasInSquareFeetForElevationsInFeet(storageElevations);

                    elevations = storageElevations.ToArray();
                    areas = planAreas.ToArray();
                }
            }
            finally
            {
                engineInput.DisposeCaches();
                dataLoaderCache.Dispose();
            }

            return notifications.ToArray();
        }

        /// <summary>
        /// Same as the scenario overload, using the data set's active scenario.
        /// </summary>
        public IUserNotification[] GetStorageChamberElevationVolume(IDomainDataSet domainDataSet, 
                                                                    int elementID, 
                                                                    out double[] elevations,
                                                                    out double[] volumes)
        {
            return GetStorageChamberElevationVolume(domainDataSet,
                                                    elementID,
                                                    domainDataSet.ScenarioManager.ActiveScenarioID,
                                                    out elevations,
                                                    out volumes);
        }

        /// <summary>
        /// Same flow as the elevation–area method, but it pairs each elevation with a storage
        /// volume. Both arrays are empty when there are fatal errors.
        /// </summary>
        public IUserNotification[] GetStorageChamberElevationVolume(IDomainDataSet domainDataSet, 
                                                                    int elementID, 
                                                                    int scenarioID,
                                                                    out double[] elevations,
                                                                    out double[] volumes)
        {
            List<IUserNotification> notifications = new List<IUserNotification>();
            elevations = new double[0];
            volumes = new double[0];

            INumericalEngineInput engineInput = new GenericNumericalEngineInput(domainDataSet, false);
            IDataLoaderCache dataLoaderCache = new DataLoaderCache(engineInput);

            try
            {
                engineInput.SetActiveScenario(scenarioID, null);
                var chamberLoader = new StormSewerStorageChamberVolumeDataLoader(elementID,
                                                                                 elementID,
                                                                                 domainDataSet,
                                                                                 engineInput,
                                                                                 dataLoaderCache);
                chamberLoader.Validate(false);
                notifications.AddRange(chamberLoader.FatalErrorMessages);
                notifications.AddRange(chamberLoader.WarningMessages);

                if (chamberLoader.FatalErrorMessages.Count == 0)
                {
                    StorageChamberSystem = chamberLoader.ReadData(new object[0]) as IVolumeStorageChamber;
                    EmbeddedStorageChamberArray chamberSystem = ConstructStorageChamberSystem();
                    List<double> storageElevations = GetElevations(chamberSystem);

                    List<double> storageVolumes = chamberSystem.GetStorageVolumesForElevations(storageElevations);

                    elevations = storageElevations.ToArray();
                    volumes = storageVolumes.ToArray();
                }
            }
            finally
            {
                engineInput.DisposeCaches();
                dataLoaderCache.Dispose();
            }

            return notifications.ToArray();
        }

        /// <summary>
        /// Steps from the system's minimum to its maximum elevation by ElevationVolumeIncrement. It
        /// then adds the exact maximum if the last step missed it, and adds the chamber array's own
        /// minimum and maximum when they fall off the step grid, then sorts. Example: system
        /// 100–105, increment 2, chambers 100.5–103.5 gives 100, 100.5, 102, 103.5, 104, 105. The
        /// increment must be positive for the loop to end. If the minimum exceeds the maximum, the
        /// list is empty.
        /// </summary>
        private List<Double> GetElevations(EmbeddedStorageChamberArray chamberSystem)
        {
            double minimumElevation = chamberSystem.GetMinimumElevation();
            double maximumElevation = chamberSystem.GetMaximumElevation();
            double chamberMinimumElevation = chamberSystem.StorageChamberArray.GetMinimumElevation();
            double chamberMaximumElevation = chamberSystem.StorageChamberArray.GetMaximumElevation();
            double elevationIncrement = StorageChamberSystem.ElevationVolumeIncrement;

            List<Double> elevations = new List<double>();
            double elevation = minimumElevation;
            // Repeated addition can drift slightly, which is why the end check below uses a 0.0001
            // tolerance.
            while (elevation <= maximumElevation)
            {
                elevations.Add(elevation);
                elevation = elevation + elevationIncrement;
            }

            if (elevations.Count > 0)
            {
                double lastElevation = elevations[elevations.Count - 1];
                // The last stepped value never exceeds the maximum. A gap larger than 0.0001 means
                // the top was not reached, so it is appended.
                if (Math.Abs(maximumElevation - lastElevation) > 0.0001)
                {
                    elevations.Add(maximumElevation);
                }

                // Grid alignment is measured from the system minimum, since that is where the
                // stepping started.
                if (!IsDivisible(chamberMinimumElevation - minimumElevation, elevationIncrement))
                {
                    elevations.Add(chamberMinimumElevation);
                }

                if (!IsDivisible(chamberMaximumElevation - minimumElevation, elevationIncrement))
                {
                    elevations.Add(chamberMaximumElevation);
                }

                elevations.Sort();
            }

            return elevations;
        }

        #region Helper Methods

        /// <summary>
        /// True when val / increment is within 0.0001 of a whole number, from either side. The
        /// tolerance applies to the quotient, not to elevation units. Example: 3.5 / 2 = 1.75,
        /// which is 0.75 above 1 and 0.25 below 2, so false. 4 / 2 = 2 gives true.
        /// </summary>
        private bool IsDivisible(double val, double increment)
        {
            double error = 0.0001;
            double result = val / increment;
            double floor = result - Math.Floor(result);
            double ceiling = Math.Ceiling(result) - result;
            return (floor < error || ceiling < error);
        }

        /// <summary>
        /// Wraps the chamber array in an embedded system and copies the fill settings from
        /// StorageChamberSystem onto it. The chamber array and the system both use
        /// StorageChamberSystem.Elevation as their base. The chambers themselves sit higher by the
        /// fill base depth.
        /// </summary>
        private EmbeddedStorageChamberArray ConstructStorageChamberSystem()
        {
            double fillVoidSpace = StorageChamberSystem.FillVoidSpace;
            double rowSpacing = StorageChamberSystem.RowSpacing;
            double sideFill = StorageChamberSystem.SideFill;
            double fallCoverDepth = StorageChamberSystem.FillCoverDepth;
            double sideSlope = StorageChamberSystem.FillSideSlope;
            double endFill = StorageChamberSystem.EndFill;
            double elevation = StorageChamberSystem.Elevation;

            StorageChamberArray storageChamberArray = GetStorageChamberArray(elevation);
            // Row spacing is set on the inner array before wrapping, while the side fill, slope,
            // cover, void space and end fill go on the wrapper.
            storageChamberArray.SpacingInFeet = rowSpacing;
            EmbeddedStorageChamberArray storageChamberSystem = new EmbeddedStorageChamberArray(storageChamberArray);

            storageChamberSystem.InvertElevationInFeet = elevation;
            storageChamberSystem.SideFillInFeet = sideFill;
            storageChamberSystem.SideSlopeHV = sideSlope;
            storageChamberSystem.FillCoverDepthInFeet = fallCoverDepth;
            storageChamberSystem.VoidSpace = fillVoidSpace;
            storageChamberSystem.EndFillInFeet = endFill;

            return storageChamberSystem;
        }

        /// <summary>
        /// Builds the main row from StorageChamber with ChambersPerRow chambers and repeats it
        /// NumberOfRows times. When IncludesHeader is set, it also builds a header row from
        /// ChamberSystemHeader with ChambersInHeader chambers, and records HeaderDistance on the
        /// header-aware array.
        /// </summary>
        private StorageChamberArray GetStorageChamberArray(double elevation)
        {
            StorageChamberArray storageChamberArray = null;

            double baseDepth = StorageChamberSystem.FillBaseDepth;
            int numberOfRows = StorageChamberSystem.NumberOfRows;
            int numberOfChambersPerRow = StorageChamberSystem.ChambersPerRow;

            StorageChamberArrayRow mainRow = GetStorageChamberArrayRow(StorageChamberSystem.StorageChamber,
                                                                 numberOfChambersPerRow,
                                                                 elevation,
                                                                 baseDepth);

            bool includesHeader = StorageChamberSystem.IncludesHeader;
            if (includesHeader == true)
            {
                int numberOfChambersInHeader = StorageChamberSystem.ChambersInHeader;
                double headerDistance = StorageChamberSystem.HeaderDistance;

                StorageChamberArrayRow headerRow = GetStorageChamberArrayRow(StorageChamberSystem.ChamberSystemHeader,
                                                                             numberOfChambersInHeader,
                                                                             elevation,
                                                                             baseDepth);

                storageChamberArray = (new StorageChamberArrayWithHeader(mainRow, numberOfRows, headerRow));
                (storageChamberArray as StorageChamberArrayWithHeader).HeaderDistance = headerDistance;
            }

            else
            {
                storageChamberArray = new StorageChamberArray(mainRow, numberOfRows);
            }

            return storageChamberArray;
        }

        /// <summary>
        /// Builds one chamber at the given base. When section lengths vary, two clones get the
        /// start and end section lengths and a variant row is built from the three chambers.
        /// Otherwise the row repeats the single chamber chambersPerRow times.
        /// </summary>
        private StorageChamberArrayRow GetStorageChamberArrayRow(IStorageChamberSystem storageChamber,
                                                                int chambersPerRow,
                                                                double elevation,
                                                                double baseDepth)
        {
            IStorageChamber chamber = GetStorageChamber(storageChamber, elevation, baseDepth);
            StorageChamberArrayRow row = null;

            bool sectionLengthsVary = storageChamber.SectionLengthVaries;
            if (sectionLengthsVary == true)
            {
                double startSectionLength = storageChamber.StartSectionLength;
                double endSectionLength = storageChamber.EndSectionLength;

                IStorageChamber startChamber = (chamber.Clone() as IStorageChamber);
                startChamber.LengthInFeet = startSectionLength;

                IStorageChamber endChamber = (chamber.Clone() as IStorageChamber);
                endChamber.LengthInFeet = endSectionLength;

                row = new StorageChamberArrayRowVariant(chambersPerRow, chamber, startChamber, endChamber);
            }
            else
            {
                row = new StorageChamberArrayRowConstant(chambersPerRow, chamber);
            }

            return row;
        }

        /// <summary>
        /// The chamber invert is raised above the system base by the fill base depth; for example,
        /// base 100 with base depth 0.5 gives 100.5. A chamber type not listed in the switch leaves
        /// the result null.
        /// </summary>
        private IStorageChamber GetStorageChamber(IStorageChamberSystem storageChamber,
                                                  double invert,
                                                  double baseDepth)
        {
            double storageChamberInvert = invert + baseDepth;
            StorageChamberType chamberType = storageChamber.StorageChamberType;
            IStorageChamber chamberComponent = null;

            switch (chamberType)
            {
                case StorageChamberType.Circular:
                    chamberComponent = GetCircularStorageVolume(storageChamber, storageChamberInvert);
                    break;

                case StorageChamberType.Box:
                    chamberComponent = GetBoxStorageVolume(storageChamber, storageChamberInvert);
                    break;

                case StorageChamberType.LevelWidth:
                    chamberComponent = GetLevelWidthStorageVolume(storageChamber, storageChamberInvert);
                    break;

                case StorageChamberType.PipeArch:
                    chamberComponent = GetPipeArchStorageVolume(storageChamber, storageChamberInvert);
                    break;

                case StorageChamberType.VolumerPerLength:
                    chamberComponent = GetVolumePerUnitLength(storageChamber, storageChamberInvert);
                    break;
            }

            return chamberComponent;
        }

        /// <summary>
        /// Copies the settings shared by the cross-section shapes (effective length, storage
        /// multiplier in percent, and wall thickness) onto the volume.
        /// </summary>
        private void InitializeCommonStorageVolume(IStorageChamberSystem storageChamber,
                                                   CrossSectionalAreaVolume volume)
        {
            double effectiveLength = storageChamber.EffectiveLength;
            double storageMultiplier = storageChamber.StorageMultiplier;
            double chamberThickness = storageChamber.WallThickness;

            volume.StorageMultiplierInPercent = storageMultiplier;
            volume.LengthInFeet = effectiveLength;
            volume.ThicknessInFeet = chamberThickness;
        }

        private IStorageChamber GetCircularStorageVolume(IStorageChamberSystem storageChamberSystem,
                                                         double storageChamberInvert)
        {
            double diameter = storageChamberSystem.Diameter;

            CircularAreaVolume volume = new CircularAreaVolume(diameter);
            InitializeCommonStorageVolume(storageChamberSystem, volume);
            volume.InvertElevationInFeet = storageChamberInvert;

            return volume;
        }

        private IStorageChamber GetBoxStorageVolume(IStorageChamberSystem storageChamberSystem,
                                                    double storageChamberInvert)
        {
            double rise = storageChamberSystem.Rise;
            double span = storageChamberSystem.Span;

            BoxAreaVolume volume = new BoxAreaVolume(rise, span);
            InitializeCommonStorageVolume(storageChamberSystem, volume);
            volume.InvertElevationInFeet = storageChamberInvert;

            return volume;
        }

        /// <summary>
        /// Curve points are added in their stored order, each with its level, inner width and outer
        /// width.
        /// </summary>
        private IStorageChamber GetLevelWidthStorageVolume(IStorageChamberSystem storageChamberSystem,
                                                           double storageChamberInvert)
        {
            int count = storageChamberSystem.LevelWidthCurve.Count;
            DepthWidthVolume volume = new DepthWidthVolume();

            for (int i = 0; i < count; i++)
            {
                double level = storageChamberSystem.LevelWidthCurve[i].Level;
                double width = storageChamberSystem.LevelWidthCurve[i].Width;

                double outerWidth = storageChamberSystem.LevelWidthCurve[i].OuterWidth;
                volume.AddDepthWidthPoint(level, width, outerWidth);
            }
            
            InitializeCommonStorageVolume(storageChamberSystem, volume);
            volume.InvertElevationInFeet = storageChamberInvert;

            return volume;
        }

        private IStorageChamber GetPipeArchStorageVolume(IStorageChamberSystem storageChamberSystem, 
                                                         double storageChamberInvert)
        {
            double rise = storageChamberSystem.Rise;
            double span = storageChamberSystem.Span;
            double cornerRadius = storageChamberSystem.CornerRadius;
            double bottomRadius = storageChamberSystem.BottomRadius;
            double fullArea = storageChamberSystem.FullArea;
            double invertOffset = storageChamberSystem.BottomDistance;
            double topRadius = storageChamberSystem.TopRadius;

            ArchAreaVolume volume = new ArchAreaVolume(rise,
                                                       span,
                                                       bottomRadius,
                                                       invertOffset,
                                                       cornerRadius,
                                                       topRadius,
                                                       fullArea);

            InitializeCommonStorageVolume(storageChamberSystem, volume);
            volume.InvertElevationInFeet = storageChamberInvert;

            return volume;
        }

        /// <summary>
        /// Unlike the other shapes, this one takes its invert, maximum width and effective length
        /// through the constructor. It does not go through InitializeCommonStorageVolume, so no
        /// storage multiplier or wall thickness is set on it.
        /// </summary>
        private IStorageChamber GetVolumePerUnitLength(IStorageChamberSystem storageChamberSystem, 
                                                       double storageChamberInvert)
        {
            double effectiveLength = storageChamberSystem.EffectiveLength;
            double span = storageChamberSystem.MaximumWidth;
            int depthPerLengthCount = storageChamberSystem.DepthVolumePerLengthCurve.Count;

            VolumePerUnitLength volume = new VolumePerUnitLength(storageChamberInvert, span, effectiveLength);
            for (int i = 0; i < depthPerLengthCount; i++)
            {
                double depth = storageChamberSystem.DepthVolumePerLengthCurve[i].Depth;
                double volumePerLength = storageChamberSystem.DepthVolumePerLengthCurve[i].VolumePerLength;

                volume.AddPoint(depth, volumePerLength);
            }

            return volume;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Holds the chamber data from the most recent ReadData call. It is written by the reading
        /// methods and read by every construction helper.
        /// </summary>
        private IVolumeStorageChamber StorageChamberSystem
        {
            get;
            set;
        }

        #endregion
    }
}
