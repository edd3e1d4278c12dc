/*
 * Builds a stage-storage table for a buried system of storage chambers laid out in parallel rows.
 * The solve step first assembles a chamber geometry from the volume's settings: one chamber shape,
 * a row built from it, an optional header row, and the surrounding fill. It then picks a sorted
 * set of elevations and asks that geometry for the storage volume and plan area at each one. These
 * three parallel lists are kept on the instance so the base class's ReadTableData call, made
 * afterwards, can copy them into the 1-based elevation and contour tables. SolveArea is left
 * empty, so areas come only from the chamber geometry.
 */
using System;
using System.Collections.Generic;
using Syrofen.Support.NumericalMethods;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Calculations.HHSolver.Support.Hydraulics.Volumes;
using Syrofen.Hydraulics.VolumeElements;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.Volumes
{
    /// <summary>
    /// Volume calculator that represents a system of storage chambers aligned in parallel rows and buried underground.
    /// </summary>
    public class StorageChamberSystemCalculator : TableVolumeCalculatorBase
    {
        #region Properties
        /// <summary>
        /// Casts the generic volume to the storage chamber interface; if the volume does not
        /// implement it, the cast yields null and every helper below that reads it throws.
        /// </summary>
        private IVolumeStorageChamber StorageChamberSystem
        {
            get { return Volume as IVolumeStorageChamber; }
        }

        /// <summary>
        /// Elevations, volumes and areas are parallel lists: entry i of each refers to the same
        /// stage. They are set in SolveImpl and must be filled before ReadTableData runs.
        /// </summary>
        private List<double> StorageChamberElevations { get; set; }
        private List<double> StorageChamberVolumes { get; set; }
        private List<double> StorageChamberAreas { get; set; }

        #endregion

        /// <summary>
        /// Initializes an instance of the storage chamber system calculator class
        /// </summary>
        /// <param name="uid">Identifier for the created storage chamber system calculator instance.</param>
        /// <param name="volume">The underlying storage chamber system volume.</param>
        public StorageChamberSystemCalculator(object uid, IVolume volume)
            : base(uid, volume)
        {
        }

        protected override void LoadVolumeData(CalcDataType vol)
        {
            vol.Voltype = 3;
            
            // Stored as a 1/0 flag rather than a bool, followed by the void percentage it switches
            // on.
            vol.PondVoidsType = (Volume.UseVoidSpace) ? 1 : 0;
            vol.PondVoids = Volume.VoidSpace;
            LoadInfiltration(Volume, vol);
        }

        protected override void SolveImpl(CalcDataType vol)
        {
            // Create a storage chamber system with the values of this calculator
            EmbeddedStorageChamberArray chamberSystem = ConstructStorageChamberSystem();

            //Set the elevations we want to solve for
            StorageChamberElevations = GetElevations(chamberSystem);
            // Volumes and areas are requested for exactly the same elevation list, which keeps the
            // three lists index-aligned.
            StorageChamberVolumes = chamberSystem.GetStorageVolumesForElevations(StorageChamberElevations);
            StorageChamberAreas = chamberSystem.ComputePlanAreasInSquareFeetForElevationsInFeet(StorageChamberElevations);
            
            // Must come last: the base implementation calls ReadTableData, which reads the three
            // lists set just above, and then SolveArea.
            base.SolveImpl(vol);
        }
        
        protected override void ReadTableData(CalcDataType vol)
        {
            // Elevations are already sorted, so entry 1 holds the lowest stage and the minimum
            // tracked below ends up equal to it.
            vol.nElevTable = StorageChamberElevations.Count;
            ElevTable = new PondVolumeType[vol.nElevTable + 1]; //Add one so the vol.nElevTable could be start at 1, not zero
            // Seeded with double.MaxValue so the first elevation always replaces it.
            vol.MinElevVol = double.MaxValue;

            //Insert elevation, surface area, and stage-surface volume for each data point in the declared range.
            for (int i = 0; i < StorageChamberElevations.Count; i++)
            {
                ElevTable[i + 1].Elev = StorageChamberElevations[i];
                vol.MinElevVol = Math.Min(ElevTable[i + 1].Elev, vol.MinElevVol);

                ElevTable[i + 1].Area = StorageChamberAreas[i];
                ElevTable[i + 1].VolumeSum = StorageChamberVolumes[i];
            }

            // if storage volume is zero for bottom boundary, skip for stagearea tables
            double volSum = 0.0;
            // Copies rows into the contour table, growing it by one slot per accepted row. A row
            // is taken when no contour row exists yet, or when its cumulative volume exceeds 1e-8.
            // With volumes 0, 0, 0.5, 1.2 and an empty contour table, rows 1, 3 and 4 are taken,
            // so only the first zero-volume row survives.
            for (int i = 1; i <= vol.nElevTable; i++)
            {
                volSum = ElevTable[i].VolumeSum;

                if (vol.nElevContour == 0 || volSum > 0.00000001)
                {
                    vol.nElevContour = vol.nElevContour + 1;
                    // Array.Resize allocates a new array when ElevContour is null, and slot 0
                    // stays unused to keep the 1-based indexing.
                    Array.Resize(ref ElevContour, vol.nElevContour + 1);
                    InitializeElevData(ElevContour[vol.nElevContour]);
                    ElevContour[vol.nElevContour] = ElevTable[i].Clone();
                }
            }
        }
        
        /// <summary>
        /// Left empty because the areas were already supplied per elevation by the chamber geometry
        /// in SolveImpl.
        /// </summary>
        protected override void SolveArea(CalcDataType vol)
        {
        }

        #region Helper methods
        private List<double> GetElevations(EmbeddedStorageChamberArray chamberSystem)
        {
            // The overall range spans the whole embedded system, fill included, while the next two
            // values bound only the chambers. Both sets are needed so the chamber bottom and top
            // become table rows.
            double minElev = chamberSystem.GetMinimumElevation();
            double maxElev = chamberSystem.GetMaximumElevation();
            double minStorageElev = chamberSystem.StorageChamberArray.GetMinimumElevation();
            double maxStorageElev = chamberSystem.StorageChamberArray.GetMaximumElevation();
            double elevIncrement = StorageChamberSystem.ElevationVolumeIncrement;
            
            List<double> elevArray = new List<double>();
            int lastIndex = (int)((maxElev - minElev) / elevIncrement);
            double currElevation = minElev;
            // Steps up from the minimum by the fixed increment, so the increment must be positive
            // for this loop to end. With min 100, max 105.5 and increment 1, this yields 100 to
            // 105.
            while (currElevation <= maxElev)
            {
                elevArray.Add(currElevation);

                currElevation += elevIncrement;
            }

            if (elevArray.Count > 0)
            {
                // add the highest elevation which may not be covered by elevation volume increment
                double lastElevation = elevArray[elevArray.Count - 1];
                // Repeated additions can drift slightly, so the top is appended only when the last
                // step misses it by more than 0.0001. In the example above, 105.5 is added.
                if (Math.Abs(maxElev - lastElevation) > 0.0001)
                {
                    elevArray.Add(maxElev);
                }

                // add elevations for bottom and top elevations
                if (!IsDivisible(minStorageElev - minElev, elevIncrement))
                {
                    elevArray.Add(minStorageElev);
                }
                if (!IsDivisible(maxStorageElev - minElev, elevIncrement))
                {
                    elevArray.Add(maxStorageElev);
                }

                // Restores ascending order after the out-of-grid values were appended. Duplicates
                // are not removed, so a value added by more than one of the checks above appears
                // more than once.
                elevArray.Sort();
            }

            return elevArray;
        }

        private bool IsDivisible(double val, double increment)
        {
            double precision = 0.0001;
            // The tolerance applies to the quotient, not to a distance in feet. For 0.75 and 1 the
            // quotient is 0.75, giving distances 0.75 and 0.25 to the nearest integers, so the
            // result is false. For 4 and 1, floor and ceiling are both 4 and the result is true.
            double remainder = val / increment;
            double lowerRemainder = remainder - Math.Floor(remainder);
            double upperRemainder = Math.Ceiling(remainder) - remainder;
            return lowerRemainder < precision || upperRemainder < precision;
        }

        private EmbeddedStorageChamberArray ConstructStorageChamberSystem()
        {
            double voidSpaceInPercent = StorageChamberSystem.FillVoidSpace;
            double distance = StorageChamberSystem.RowSpacing;
            double sideFill = StorageChamberSystem.SideFill;
            double fillCoverDepthInFeet = StorageChamberSystem.FillCoverDepth;
            double sideSlopeHV = StorageChamberSystem.FillSideSlope;
            double endFillInFeet = StorageChamberSystem.EndFill;

            double invertElevationInFeet = StorageChamberSystem.Elevation;
            // The same invert elevation feeds both the chamber array and the embedded system set
            // just below.
            StorageChamberArray chamberArray = GetStorageChamberArray(invertElevationInFeet);
            chamberArray.SpacingInFeet = distance;

            // Wraps the chamber array with the fill parameters (side fill, slope, cover, end fill,
            // void percentage). The min/max elevations used in GetElevations come from this
            // wrapper and from the inner array.
            EmbeddedStorageChamberArray chamberSystem = new EmbeddedStorageChamberArray(chamberArray);
            chamberSystem.InvertElevationInFeet = invertElevationInFeet;
            chamberSystem.SideFillInFeet = sideFill;
            chamberSystem.SideSlopeHV = sideSlopeHV;
            chamberSystem.FillCoverDepthInFeet = fillCoverDepthInFeet;
            chamberSystem.VoidSpace = voidSpaceInPercent;
            chamberSystem.EndFillInFeet = endFillInFeet;

            return chamberSystem;
        }

        private StorageChamberArray GetStorageChamberArray(double elevation)
        {
            StorageChamberArray scArray = null;

            double baseDepth = StorageChamberSystem.FillBaseDepth;
            int numberOfRows = StorageChamberSystem.NumberOfRows;
            int chambersPerRow = StorageChamberSystem.ChambersPerRow;

            // Row
            StorageChamberArrayRow scArrayRow = GetStorageChamberArrayRow(StorageChamberSystem.StorageChamber, chambersPerRow,
                                                                     elevation, baseDepth);

            bool includesHeader = StorageChamberSystem.IncludesHeader;
            // Array
            if (includesHeader)
            {
                int chambersInHeader = StorageChamberSystem.ChambersInHeader;
                double headerDistance = StorageChamberSystem.HeaderDistance;

                // The header row uses its own chamber definition and chamber count but shares the
                // same invert and base depth as the main rows.
                StorageChamberArrayRow scHeader = GetStorageChamberArrayRow(StorageChamberSystem.ChamberSystemHeader, chambersInHeader,
                                                                         elevation, baseDepth);

                scArray = new StorageChamberArrayWithHeader(scArrayRow, numberOfRows, scHeader);
                ((StorageChamberArrayWithHeader) scArray).HeaderDistance = headerDistance;
            }
            else
            {
                scArray = new StorageChamberArray(scArrayRow, numberOfRows);
            }
            return scArray;
        }

        private StorageChamberArrayRow GetStorageChamberArrayRow(IStorageChamberSystem storageChamber, int chambersPerRow, double elevation, double baseDepth)
        {
            IStorageChamber scItem = GetStorageChamber(storageChamber, elevation, baseDepth);
            StorageChamberArrayRow scArrayRow = null;
            bool sectionLengthVaries = storageChamber.SectionLengthVaries;
            if (sectionLengthVaries)
            {
                double startSectionLength = storageChamber.StartSectionLength;
                double endSectionLength = storageChamber.EndSectionLength;

                // Start and end chambers are clones with only their length overridden, so the
                // middle chamber scItem keeps its own length.
                IStorageChamber startScItem = scItem.Clone() as IStorageChamber;
                startScItem.LengthInFeet = startSectionLength;

                IStorageChamber endScItem = scItem.Clone() as IStorageChamber;
                endScItem.LengthInFeet = endSectionLength;

                scArrayRow = new StorageChamberArrayRowVariant(chambersPerRow, scItem, startScItem, endScItem);
            }
            else
            {
                scArrayRow = new StorageChamberArrayRowConstant(chambersPerRow, scItem);
            }

            return scArrayRow;
        }

        private IStorageChamber GetStorageChamber(IStorageChamberSystem storageChamber, double invert, double baseDepth)
        {
            // Chambers sit on top of the base fill layer: an invert of 100 with a base depth of
            // 0.5 puts the chamber invert at 100.5.
            double storageChamberInvert = invert + baseDepth;
            StorageChamberType scType = storageChamber.StorageChamberType;

            IStorageChamber scItem = null;
            // A chamber type not listed in this switch leaves scItem null, and that null is what
            // the row builders receive.
            switch (scType)
            {
                case StorageChamberType.Circular:
                    scItem = GetCircularStorageVolume(storageChamber, storageChamberInvert);
                    break;
                case StorageChamberType.Box:
                    scItem = GetBoxStorageVolume(storageChamber, storageChamberInvert);
                    break;
                case StorageChamberType.LevelWidth:
                    scItem = GetLevelWidthStorageVolume(storageChamber, storageChamberInvert);
                    break;
                case StorageChamberType.PipeArch:
                    scItem = GetPipeArchStorageVolume(storageChamber, storageChamberInvert);
                    break;
                case StorageChamberType.VolumerPerLength:
                    scItem = GetVolumePerUnitLength(storageChamber, storageChamberInvert);
                    break;
            }

            return scItem;
        }

        /// <summary>
        /// Copies the settings shared by the cross-section shapes: effective length, storage
        /// multiplier and wall thickness. The callers set the invert separately afterwards.
        /// </summary>
        private void InitializeCommonStorageVolume(IStorageChamberSystem storageChamber, CrossSectionalAreaVolume volume)
        {
            double effectiveLengthInFeet = storageChamber.EffectiveLength;
            double storageMultiplier = storageChamber.StorageMultiplier;
            double wallThickness = storageChamber.WallThickness;

            volume.StorageMultiplierInPercent = storageMultiplier;
            volume.LengthInFeet = effectiveLengthInFeet;
            volume.ThicknessInFeet = wallThickness;
        }
        
        private IStorageChamber GetCircularStorageVolume(IStorageChamberSystem storageChamberSystem, double storageChamberInvert)
        {
            double diameterInFeet = storageChamberSystem.Diameter;

            CircularAreaVolume cavc = new CircularAreaVolume(diameterInFeet);
            InitializeCommonStorageVolume(storageChamberSystem, cavc);
            cavc.InvertElevationInFeet = storageChamberInvert;

            return cavc;
        }

        private IStorageChamber GetBoxStorageVolume(IStorageChamberSystem storageChamberSystem, double storageChamberInvert)
        {
            double riseInFeet = storageChamberSystem.Rise;
            double spanInFeet = storageChamberSystem.Span;

            BoxAreaVolume bavc = new BoxAreaVolume(riseInFeet, spanInFeet);
            InitializeCommonStorageVolume(storageChamberSystem, bavc);
            bavc.InvertElevationInFeet = storageChamberInvert;

            return bavc;
        }

        private IStorageChamber GetLevelWidthStorageVolume(IStorageChamberSystem storageChamberSystem, double storageChamberInvert)
        {
            int pointCount = storageChamberSystem.LevelWidthCurve.Count;
            DepthWidthVolume dwvc = new DepthWidthVolume();
            
            List<double> nonEmptyValues = new List<double>();
            bool encounteredNonEmptyLevel = false;
            bool encounteredEmptyLevel = false;
            // Every point is added to the curve, but nonEmptyValues collects only the first
            // unbroken run of positive widths, stopping at the first zero after that run. Widths
            // 0, 2, 3, 0, 1 give a run of two values (2 and 3); the trailing 1 is not counted.
            for (int i = 0; i < pointCount; i++)
            {
                double depth = storageChamberSystem.LevelWidthCurve[i].Level;
                double levelWidth = storageChamberSystem.LevelWidthCurve[i].Width;
                if (levelWidth > 0 && !encounteredNonEmptyLevel)
                {
                    encounteredNonEmptyLevel = true;
                    nonEmptyValues.Add(levelWidth);
                }
                else if (levelWidth > 0 && !encounteredEmptyLevel)
                {
                    nonEmptyValues.Add(levelWidth);
                }
                else if (levelWidth == 0 && encounteredNonEmptyLevel && !encounteredEmptyLevel)
                {
                    encounteredEmptyLevel = true;
                }

                double outerWidth = storageChamberSystem.LevelWidthCurve[i].OuterWidth;
                dwvc.AddDepthWidthPoint(depth, levelWidth, outerWidth);
            }

            InitializeCommonStorageVolume(storageChamberSystem, dwvc);
            dwvc.InvertElevationInFeet = storageChamberInvert;

            Curve dwCurve = dwvc.GetStorageDepthWidthCurve();
            // Both checks only record fatal messages against the system ID; the chamber is still
            // built and returned.
            if (dwCurve.Count < 2)
            {
                Engine.Current.DataReader.Messages.AddFatalErrorMessage(FatalErrorMessageKeys.StorageChamberParameterNotDefined, storageChamberSystem.ID);
            }
            // A mismatch between the built curve's point count and the length of the unbroken
            // positive-width run is reported as a width-succession error.
            if (dwCurve.Count != nonEmptyValues.Count)
            {
                Engine.Current.DataReader.Messages.AddFatalErrorMessage(FatalErrorMessageKeys.NonEmptyWidthSuccession, storageChamberSystem.ID);
            }
            return dwvc;
        }

        private IStorageChamber GetPipeArchStorageVolume(IStorageChamberSystem storageChamberSystem, double storageChamberInvert)
        {
            double riseInFeet = storageChamberSystem.Rise;
            double spanInFeet = storageChamberSystem.Span;
            double cornerRadiusInFeet = storageChamberSystem.CornerRadius;
            double bottomRadiusInFeet = storageChamberSystem.BottomRadius;
            double fullAreaInSquareFeet = storageChamberSystem.FullArea;
            double bottomDistanceInFeet = storageChamberSystem.BottomDistance;
            double topRadiusInFeet = storageChamberSystem.TopRadius;

            // The constructor's argument order differs from the order the values are read above:
            // rise, span, bottom radius, bottom distance, corner radius, top radius, full area.
            ArchAreaVolume aavc = new ArchAreaVolume(riseInFeet,
                                                      spanInFeet,
                                                      bottomRadiusInFeet,
                                                      bottomDistanceInFeet,
                                                      cornerRadiusInFeet,
                                                      topRadiusInFeet,
                                                      fullAreaInSquareFeet);
            InitializeCommonStorageVolume(storageChamberSystem, aavc);
            aavc.InvertElevationInFeet = storageChamberInvert;
            return aavc;
        }

        private IStorageChamber GetVolumePerUnitLength(IStorageChamberSystem storageChamberSystem, double storageChamberInvert)
        {
            double lengthInFeet = storageChamberSystem.EffectiveLength;
            double maximumWidth = storageChamberSystem.MaximumWidth;
            int pointCount = storageChamberSystem.DepthVolumePerLengthCurve.Count;
            // Unlike the other shapes, this one receives invert, maximum width and effective
            // length through its constructor and does not call InitializeCommonStorageVolume, so
            // the storage multiplier and wall thickness are not applied to it.
            VolumePerUnitLength vol = new VolumePerUnitLength(storageChamberInvert, maximumWidth, lengthInFeet);
            for (int i = 0; i < pointCount; i++)
            {
                double depth = storageChamberSystem.DepthVolumePerLengthCurve[i].Depth;
                double volumePerLength = storageChamberSystem.DepthVolumePerLengthCurve[i].VolumePerLength;
                vol.AddPoint(depth, volumePerLength);
            }
            return vol;
        }
        #endregion
    }
}
