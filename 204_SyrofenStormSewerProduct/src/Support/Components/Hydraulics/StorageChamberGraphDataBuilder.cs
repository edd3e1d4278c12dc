/*
 * Reads a storage chamber's stored properties for the element selected in the editor model, builds
 * a volume object for its shape, and from that object derives either a level-volume curve or a
 * cross-section outline. Each public method first copies the element id from the editor model,
 * then rebuilds the volume through InitializeVolumeComponent, which resets and re-sets the
 * validity and thickness flags, and only then reads points. Because of that order, the flags they
 * test belong to the current element. Field handles are looked up once in the constructor and kept
 * in a name-keyed map with fixed working units, so later reads come back in feet, percent or
 * acres. An id of -1 or an invalid shape yields a null model or empty point lists.
 */
using Syrofen.Support.Units;
using System;
using System.Collections.Generic;
using Syrofen.Hydraulics.VolumeElements;
using Syrofen.Support.Support;
using Syrofen.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Domain;
using Syrofen.StormSewerProduct.EditorModel.Components.Hydraulics;

namespace Syrofen.StormSewerProduct.Support.Components.Hydraulics
{
    /// <summary>
    /// This class is responsible for taking a Storage Chamber element, building a <see cref="IVolumeComponent"/> based on it 
    /// and create graph models such as the <see cref="StorageChamberLevelVolumeGraphModel"/> and 
    /// <see cref="StorageChamberCrossSectionalGraphModel"/>
    /// </summary>
    public class StorageChamberGraphDataBuilder
    {
        /// <summary>
        /// Replaced by InitializeVolumeComponent on every public call; the cross-section and
        /// level-volume helpers read it right after.
        /// </summary>
        private IStorageChamber _Volume = null;

        /// <summary>
        /// Keyed by stored field name; filled once by InitializeFields and read by GetValue and
        /// GetDoubleValue.
        /// </summary>
        private Dictionary<string, IField> _FieldMap = new Dictionary<string, IField>();

        private StorageChamberListViewEditorModel _editorModel = null;

        /// <summary>
        /// The value -1 means no element is selected, and every public method then returns null or
        /// empty results.
        /// </summary>
        private int _CurrentElementID = -1;

        /// <summary>
        /// Set to true at the start of each rebuild. The Build methods clear it when a checked
        /// dimension is out of range, when the effective length is zero, or when a point table has
        /// fewer than two rows.
        /// </summary>
        private bool _isValid = false;

        /// <summary>
        /// Cleared only for the volume-per-length shape, which builds no CrossSectionalAreaVolume
        /// and so gives no depth-width curve to draw.
        /// </summary>
        private bool _isValidCrossSection = false;

        private IDomainDataSet _DataSet;

        /// <summary>
        /// Set by the Build methods. When it is true, the drawn outline is the spatial curve rather
        /// than the storage curve.
        /// </summary>
        private bool _HasThickness = false;

        public StorageChamberGraphDataBuilder(StorageChamberListViewEditorModel editorModel)
        {
            _editorModel = editorModel;
            // Must be assigned before InitializeFields, which resolves every field through this
            // data set's field manager.
            _DataSet = _editorModel.ActiveProject().DomainDataSet;
            InitializeFields();
        }

        public StorageChamberCrossSectionalGraphModel GetCrossSectionGraphModel()
        {
            // Reading the id again on each call lets one builder follow the editor's current
            // selection.
            _CurrentElementID = _editorModel.ElementId;
            if (_CurrentElementID != -1)
            {
                InitializeVolumeComponent();

                if (_isValid && _isValidCrossSection)
                {
                    double maxX, maxY;
                    bool hasThickness;
                    List<double> xStorageVals, yStorageVals, xSpatialVals, ySpatialVals;

                    GetCrossSectionalData(out hasThickness, out xStorageVals, out yStorageVals, out xSpatialVals, out ySpatialVals, out maxX, out maxY);

                    IUnitizedField xStorageField = null;
                    IUnitizedField yStorageField = null;

                    // With thickness, the chart draws the outer spatial outline, while the inner
                    // storage points are still passed to the model for
                    // GetStorageValuesInWorkingUnits. Without thickness, the spatial lists are
                    // null here.
                    if (hasThickness)
                    {
                        xStorageField = new StorageChamberCrossSectionXField(xSpatialVals);
                        yStorageField = new StorageChamberCrossSectionYField(ySpatialVals);
                    }
                    else
                    {
                        xStorageField = new StorageChamberCrossSectionXField(xStorageVals);
                        yStorageField = new StorageChamberCrossSectionYField(yStorageVals);
                    }
                    
                    // When there is thickness, maxX and maxY hold the spatial curve's extents,
                    // because GetCrossSectionalData overwrites them on its second pass.
                    StorageChamberCrossSectionalGraphModel model = new StorageChamberCrossSectionalGraphModel(
                        _editorModel.NumericPresentationManager,
                        xStorageField, yStorageField,
                        xStorageVals, yStorageVals, xSpatialVals, ySpatialVals,
                        maxX, maxY, hasThickness);

                    return model;
                }
            }
            return null;
        }

        /// <summary>
        /// Follows the same steps as GetCrossSectionGraphModel but returns the raw points in feet.
        /// A missing or invalid element gives false, empty lists and zero extents rather than null.
        /// A valid element without thickness still returns null spatial lists.
        /// </summary>
        public void GetCrossSectionPoints(out bool hasThickness, out List<double> xStorageVals, out List<double> yStorageVals, out List<double> xSpatialVals,
            out List<double> ySpatialVals, out double maxX, out double maxY)
        {
            _CurrentElementID = _editorModel.ElementId;
            if (_CurrentElementID != -1)
            {
                InitializeVolumeComponent();

                if (_isValid && _isValidCrossSection)
                {
                    GetCrossSectionalData(out hasThickness, out xStorageVals, out yStorageVals, out xSpatialVals, out ySpatialVals, out maxX, out maxY);
                }
                else
                {
                    hasThickness = false;
                    xStorageVals = new List<double>();
                    yStorageVals = new List<double>();
                    xSpatialVals = new List<double>();
                    ySpatialVals = new List<double>();
                    maxX = 0.0;
                    maxY = 0.0;
                }
            }
            else
            {
                hasThickness = false;
                xStorageVals = new List<double>();
                yStorageVals = new List<double>();
                xSpatialVals = new List<double>();
                ySpatialVals = new List<double>();
                maxX = 0.0;
                maxY = 0.0;
            }
        }

        /// <summary>
        /// Requires only _isValid, so the volume-per-length shape, which has no cross section, can
        /// still give a level-volume curve.
        /// </summary>
        public StorageChamberLevelVolumeGraphModel GetLevelVolumeGraphModel()
        {
            _CurrentElementID = _editorModel.ElementId;
            if (_CurrentElementID != -1)
            {
                InitializeVolumeComponent();
                if (_isValid)
                {
                    List<double> levels;
                    List<double> volumes;
                    GetLevelsVolumes(out levels, out volumes);

                    IUnitizedField levelField = new StorageChamberLevelField(levels);
                    IUnitizedField volumeField = new StorageChamberVolumeField(volumes);

                    StorageChamberLevelVolumeGraphModel model = new StorageChamberLevelVolumeGraphModel(_editorModel.NumericPresentationManager, levelField,
                        volumeField);

                    return model;
                }
            }
            return null;
        }

        /// <summary>
        /// Each name is registered once, since Dictionary.Add throws on a repeated key. Where a
        /// unit is given, the field's working unit is fixed so later reads arrive in that unit; for
        /// example, rise and span come back in feet and the full area in acres.
        /// </summary>
        private void InitializeFields()
        {
            AddField("StorageChamberType");
            AddField("StorageChamber_EffectiveLength", UnitConversionManager.UnitIndex.Feet);
            AddField("StorageChamber_StorageMultiplier", UnitConversionManager.UnitIndex.PercentPercent);
            AddField("PipeStorage_Thickness", UnitConversionManager.UnitIndex.Feet);

            AddField("PipeStorage_Rise", UnitConversionManager.UnitIndex.Feet);

            AddField("PipeStorage_Span", UnitConversionManager.UnitIndex.Feet);

            AddField("CircularPipeStorageType_Diameter", UnitConversionManager.UnitIndex.Feet);

            AddField("ArchPipeStorageType_BottomDistance", UnitConversionManager.UnitIndex.Feet);

            AddField("ArchPipeStorageType_BottomRadius", UnitConversionManager.UnitIndex.Feet);

            AddField("ArchPipeStorageType_CornerRadius", UnitConversionManager.UnitIndex.Feet);

            AddField("ArchPipeStorageType_FullArea", UnitConversionManager.UnitIndex.Acres);

            AddField("ArchPipeStorageType_TopRadius", UnitConversionManager.UnitIndex.Feet);

            AddField("LevelWidthCurve");

            AddField("DepthVolumePerLengthCurve");
        }

        #region Cross Section Methods

        private void GetCrossSectionalData(out bool hasThickness, out List<double> xStorageVals,
            out List<double> yStorageVals, out List<double> xSpatialVals, out List<double> ySpatialVals,
            out double maxX, out double maxY)
        {
            // The storage outline is always built. With thickness, the second GetPointsFromCurve
            // call replaces maxX and maxY with the spatial curve's extents.
            hasThickness = _HasThickness;

            Curve storageCurve = _Volume.GetStorageDepthWidthCurve();
            GetPointsFromCurve(storageCurve, out xStorageVals, out yStorageVals, out maxX, out maxY);

            if (hasThickness)
            {
                Curve spatialCurve = _Volume.GetSpatialDepthWidthCurve();
                GetPointsFromCurve(spatialCurve, out xSpatialVals, out ySpatialVals, out maxX, out maxY);
            }
            else
            {
                // Null, rather than empty lists, marks that there is no outer outline.
                xSpatialVals = null;
                ySpatialVals = null;
            }
        }

        /// <summary>
        /// Turns a curve into a closed outline that is symmetric about zero. Each point's X becomes
        /// the vertical coordinate, and its Y is halved and placed on both sides. The first pass
        /// runs forward on the negative side and the second runs backward on the positive side,
        /// giving 2 * Count points. For example, (0, 2) and (1, 4) give x = -1, -2, 2, 1 and y = 0,
        /// 1, 1, 0, with maxX 2 and maxY 1. An empty curve leaves both maxima at double.MinValue.
        /// </summary>
        private void GetPointsFromCurve(Curve curve, out List<double> xVals, out List<double> yVals, out double maxX, 
            out double maxY)
        {
            xVals = new List<double>();
            yVals = new List<double>();
            maxX = double.MinValue;
            maxY = double.MinValue;

            for (int i = 0; i < curve.Count; i++)
            {
                Curve.CurvePoint p = curve[i];
                double newX = (-p.Y) / 2.0;
                double newY = p.X;

                maxX = Math.Max(newX, maxX);
                maxY = Math.Max(newY, maxY);

                xVals.Add(newX);
                yVals.Add(newY);
            }


            // Running in reverse makes the last negative-side point connect to the mirror of that
            // same curve point, so the outline wraps around instead of jumping back to the first
            // point.
            for (int i = curve.Count - 1; i >= 0.0d; i--)
            {
                Curve.CurvePoint p = curve[i];
                double newX = p.Y / 2.0;
                double newY = p.X;

                maxX = Math.Max(newX, maxX);
                maxY = Math.Max(newY, maxY);

                xVals.Add(newX);
                yVals.Add(newY);
            }
        }
        #endregion

        #region Level Volumn Methods

        /// <summary>
        /// Samples 100 equal steps from level 0 up to the chamber's maximum elevation, then asks
        /// the volume object for the storage at each sampled level. For example, a maximum of 5
        /// gives an increment of 0.05. A maximum of 0 returns empty lists, and a negative maximum
        /// leaves the loop with no levels.
        /// </summary>
        private void GetLevelsVolumes(out List<double> levels, out List<double> volumes)
        {
            levels = new List<double>();
            int numberOfPoints = 100;
            double minLevel = 0.0;
            double curLevel;
            double maxLevel = _Volume.GetMaximumElevation();
            double increment = (maxLevel - minLevel) / numberOfPoints;

            // Returns before the loop, which would never advance with a zero increment.
            if (minLevel == maxLevel)
            {
                volumes = new List<double>();
                return;
            }

            for (curLevel = minLevel; curLevel <= maxLevel; curLevel += increment)
            {
                levels.Add(curLevel);
            }

            volumes = _Volume.GetStorageVolumesForElevations(levels);
        }
        #endregion

        #region InitializeVolumeComponent

        /// <summary>
        /// The flags are reset first because the Build methods only clear _isValid, and each shape
        /// sets the thickness flag afresh for the new element.
        /// </summary>
        private void InitializeVolumeComponent()
        {
            _isValid = true;
            _isValidCrossSection = true;
            _HasThickness = false;
            StorageChamberTypeEnum type = (StorageChamberTypeEnum)GetValue("StorageChamberType");
            switch (type)
            {
                case StorageChamberTypeEnum.CircularPipeStorageType:
                    _Volume = BuildCircular();
                    break;
                case StorageChamberTypeEnum.BoxPipeStorageType:
                    _Volume = BuildBox();
                    break;
                case StorageChamberTypeEnum.LevelWidthStorageType:
                    _Volume = BuildLevelWidth();
                    break;
                case StorageChamberTypeEnum.PipeArchStorageType:
                    _Volume = BuildArch();
                    break;
                case StorageChamberTypeEnum.VolumePerLengthStorageType:
                    _Volume = BuildVolumePerUnitLength();
                    _isValidCrossSection = false;
                    break;
                default:
                    // Reached for any type value outside the five shapes handled above.
                    throw new ArgumentOutOfRangeException("Invalid Storage Chamber Shape");
            }
        }

        /// <summary>
        /// Used by the circular, box, arch and level-width builders. Any positive thickness turns
        /// on _HasThickness, and a zero length marks the element invalid. The three values are
        /// copied onto the volume in either case.
        /// </summary>
        private void SetCrossSectionalSharedData(CrossSectionalAreaVolume volume)
        {
            double length = (double)GetDoubleValue("StorageChamber_EffectiveLength");
            double multiplier = (double)GetDoubleValue("StorageChamber_StorageMultiplier");
            double thickness = (double)GetDoubleValue("PipeStorage_Thickness");

            if (thickness > 0.0d)
            {
                _HasThickness = true;
            }

            if (length == 0.0d)
            {
                _isValid = false;
            }
            volume.LengthInFeet = length;
            volume.ThicknessInFeet = thickness;
            volume.StorageMultiplierInPercent = multiplier;
        }

        private CrossSectionalAreaVolume BuildLevelWidth()
        {
            DepthWidthVolume v = new DepthWidthVolume();
            // The level-width table for the element; its three column fields are switched to feet
            // before any value is read.
            ICollectionFieldListManager levelWidths =
                (ICollectionFieldListManager)GetValue("LevelWidthCurve");
            IUnitizedField levelField = (IUnitizedField)levelWidths.Field("LevelWidthCurve_Level");
            IUnitizedField widthField = (IUnitizedField)levelWidths.Field("LevelWidthCurve_Width");
            IUnitizedField outerWidthField = (IUnitizedField)levelWidths.Field("LevelWidthCurve_OuterWidth");

            levelField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
            widthField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
            outerWidthField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

            int count = levelWidths.Count;
            // A table with zero or one row marks the element invalid, but the loop still adds
            // whatever rows exist.
            if (count <= 1)
            {
                _isValid = false;
            }
            for (int i = 0; i < count; i++)
            {
                double level = (double)levelField.GetValue(i);
                double width = (double)widthField.GetValue(i);
                double outerWidth = (double)outerWidthField.GetValue(i);
                v.AddDepthWidthPoint(level, width, outerWidth);
            }

            SetCrossSectionalSharedData(v);

            // Forced to true after the shared data, so this shape draws its outer-width outline
            // even when the thickness is zero.
            _HasThickness = true;

            return v;
        }

        private IStorageChamber BuildVolumePerUnitLength()
        {
            double length = (double)GetDoubleValue("StorageChamber_EffectiveLength");
            VolumePerUnitLength v = new VolumePerUnitLength(0.0, 0.0, length);

            ICollectionFieldListManager points = (ICollectionFieldListManager)GetValue("DepthVolumePerLengthCurve");
            IUnitizedField depthField = (IUnitizedField)points.Field("DepthVolumePerLengthCurve_Depth");
            // Working units are set before reading, so depths come back in feet and volumes
            // in cubic feet per foot (square feet).
            depthField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

            IUnitizedField volumeField = (IUnitizedField)points.Field("DepthVolumePerLengthCurve_VolumePerLength");
            volumeField.WorkingUnitIndex = UnitConversionManager.UnitIndex.SquareFeet;

            int count = points.Count;
            // As with the level-width table, fewer than two rows mark the element invalid, while
            // any existing rows are still added.
            if (count <= 1)
            {
                _isValid = false;
            }
            for (int i = 0; i < count; i++)
            {
                double depth = (double)depthField.GetValue(i);
                double volume = (double)volumeField.GetValue(i);

                v.AddPoint(depth, volume);
            }
            return v;
        }

        private CrossSectionalAreaVolume BuildArch()
        {
            double rise = (double)GetDoubleValue("PipeStorage_Rise");
            double span = (double)GetDoubleValue("PipeStorage_Span");
            double topRadius = (double)GetDoubleValue("ArchPipeStorageType_TopRadius");
            double cornerRadius = (double)GetDoubleValue("ArchPipeStorageType_CornerRadius");
            double bottomDistance = (double)GetDoubleValue("ArchPipeStorageType_BottomDistance");
            double fullArea = (double)GetDoubleValue("ArchPipeStorageType_FullArea");
            double bottomRadius = (double)GetDoubleValue("ArchPipeStorageType_BottomRadius");

            // Each non-positive value only clears _isValid. Construction continues, so a volume
            // object is still returned.
            CheckValueNotZeroOrNegative(rise);
            CheckValueNotZeroOrNegative(span);
            CheckValueNotZeroOrNegative(topRadius);
            CheckValueNotZeroOrNegative(cornerRadius);
            CheckValueNotZeroOrNegative(bottomDistance);
            CheckValueNotZeroOrNegative(fullArea);
            CheckValueNotZeroOrNegative(bottomRadius);

            ArchAreaVolume v = new ArchAreaVolume(rise, span, bottomRadius, bottomDistance,
                cornerRadius, topRadius, fullArea);

            SetCrossSectionalSharedData(v);
            // Assigned after the shared data, so a positive thickness never switches this shape to
            // the outer outline.
            _HasThickness = false;

            return v;
        }

        private void CheckValueNotZeroOrNegative(double val)
        {
            if (val <= 0.0)
            {
                _isValid = false;
            }
        }

        private CrossSectionalAreaVolume BuildBox()
        {
            double rise = (double)GetDoubleValue("PipeStorage_Rise");
            double span = (double)GetDoubleValue("PipeStorage_Span");

            // Unlike the arch, the box reads only rise and span; any thickness still comes through
            // SetCrossSectionalSharedData.
            CheckValueNotZeroOrNegative(rise);
            CheckValueNotZeroOrNegative(span);

            BoxAreaVolume v = new BoxAreaVolume(rise, span);

            SetCrossSectionalSharedData(v);
            return v;
        }

        private CrossSectionalAreaVolume BuildCircular()
        {
            double diameter = (double)GetDoubleValue("CircularPipeStorageType_Diameter");

            // Only an exact zero diameter marks the element invalid here.
            if (diameter == 0.0d)
            {
                _isValid = false;
            }

            CircularAreaVolume v = new CircularAreaVolume(diameter);
            SetCrossSectionalSharedData(v);

            return v;
        }
        #endregion

        #region Helper Methods
        private object GetValue(string fieldName)
        {
            // Reads the named field for the current element; a name that InitializeFields did not
            // register throws KeyNotFoundException.
            return _FieldMap[fieldName].GetValue(_CurrentElementID);
        }

        private double GetDoubleValue(string fieldName)
        {
            // Unboxing to double requires the stored value to be a boxed double; any other numeric
            // type throws InvalidCastException.
            return (double)_FieldMap[fieldName].GetValue(_CurrentElementID);
        }

        private void AddField(string fieldName)
        {
            // Every field is resolved against the storage-chamber support element type.
            IField field = _DataSet.FieldManager.SupportElementField(fieldName, (int)SupportElementType.StorageChamber);
            _FieldMap.Add(fieldName, field);
        }

        private void AddField(string fieldName, UnitConversionManager.UnitIndex unit)
        {
            IUnitizedField field = (IUnitizedField)_DataSet.FieldManager.SupportElementField(fieldName, (int)SupportElementType.StorageChamber);
            // Setting the working unit here fixes the unit of every later read of this field.
            field.WorkingUnitIndex = unit;

            _FieldMap.Add(fieldName, field);
        }
        #endregion
    }
}
