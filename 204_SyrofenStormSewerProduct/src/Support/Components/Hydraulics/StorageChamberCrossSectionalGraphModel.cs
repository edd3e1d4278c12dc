/*
 * Builds a shape-chart graph model of a storage chamber's cross section from a prepared X field
 * and Y field, with both axes formatted by the "length" numeric formatter. It also keeps the
 * storage (inner) and spatial (outer) coordinate lists, held in feet, and converts them on request
 * into the formatter's current display unit, as it does for the maximum extents. The constructor
 * stores every argument before calling Initialize, because Initialize reads the two fields and
 * caches the formatter that the conversion members depend on.
 */
using System;
using System.Collections.Generic;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Units;
using Syrofen.Domain;

namespace Syrofen.StormSewerProduct.Support.Components.Hydraulics
{
    /// <summary>
    /// This class is responsible for generating a <see cref="IGraphModel"/> 
    /// which can be used for generating a Cross-Section of a 
    /// <see cref="Syrofen.StormSewer.StorageChamber"/>.
    /// </summary>
    public class StorageChamberCrossSectionalGraphModel : GraphModelBase
    {
        #region Private Members

        private IUnitizedField _XField;

        private IUnitizedField _YField;

        /// <summary>
        /// Largest X of the plotted outline in feet; MaxX converts it to the display unit on every
        /// read.
        /// </summary>
        private readonly double _MaxX;

        private readonly double _MaxY;

        private List<double> _StorageXValues;

        private List<double> _StorageYValues;

        /// <summary>
        /// Outer outline points in feet; the builder passes null here when the chamber has no
        /// thickness, so read them only when HasThickness is true.
        /// </summary>
        private List<double> _SpatialXValues;

        private List<double> _SpatialYValues;

        private bool _hasThickness = false;

        private NumericFormatter _LengthFormatter;

        #endregion

        public StorageChamberCrossSectionalGraphModel(NumericPresentationManager numericPresentationManager,
            IUnitizedField xField, IUnitizedField yField, List<double> storageXValues, List<double> storageYValues,
            List<double> spatialXvalues, List<double> spatialYValues, double maxX, double maxY, bool hasThickness)
            : base(numericPresentationManager)
        {
            _XField = xField;
            _YField = yField;
            _MaxX = maxX;
            _MaxY = maxY;

            _StorageXValues = storageXValues;
            _StorageYValues = storageYValues;
            _SpatialXValues = spatialXvalues;
            _SpatialYValues = spatialYValues;
            _hasThickness = hasThickness;

            Initialize();
        }

        #region Public Methods

        public void Initialize()
        {
            // Cached because ConvertValsToWorkingUnits, MaxX and MaxY all read its DisplayUnit.
            _LengthFormatter = NumericPresentationManager["length"];

            IGraphFieldDefinition xFieldDefinition
                = new UnitizedGraphFieldDefinition(AxisType.BottomAxis, this, _XField, NumericPresentationManager["length"]);

            IGraphFieldDefinition yFieldDefinition
                = new UnitizedGraphFieldDefinition(AxisType.LeftAxis, this, _YField, NumericPresentationManager["length"]);

            IGraphFieldDefinition[] fieldDefinitions = new IGraphFieldDefinition[] { xFieldDefinition, yFieldDefinition };

            SetFieldDefinitions(fieldDefinitions);
            
            // Uses series id -1 and an empty title. Each call to Initialize adds one more series,
            // and the constructor has already made one call.
            IGraphSeriesModel seriesModel = new GraphSeriesModel(-1, string.Empty, ChartType.Shape, fieldDefinitions);
            GraphSeriesModels.Add(seriesModel);
        }

        public void GetStorageValuesInWorkingUnits(out List<double> xVals, out List<double> yVals)
        {
            xVals = ConvertValsToWorkingUnits(_StorageXValues);
            yVals = ConvertValsToWorkingUnits(_StorageYValues);
        }

        public void GetSpatialValuesInWorkingUnits(out List<double> xVals, out List<double> yVals)
        {
            xVals = ConvertValsToWorkingUnits(_SpatialXValues);
            yVals = ConvertValsToWorkingUnits(_SpatialYValues);
        }

        private List<double> ConvertValsToWorkingUnits(List<double> vals)
        {
            // When the display unit is feet, the stored list is returned as is and not copied, so
            // a caller's edits reach this model's data. In any other unit, each value is converted
            // from feet; for example, 1 ft shown in inches becomes 12.
            if (_LengthFormatter.DisplayUnit == Unit.Feet)
            {
                return vals;
            }
            List<double> convertedVals = new List<double>(vals.Count);
            foreach (double feetVal in vals)
            {
                convertedVals.Add(_LengthFormatter.DisplayUnit.ConvertFrom(feetVal, Unit.Feet));
            }
            return convertedVals;
        }

        #endregion

        #region Properties

        public bool HasThickness
        {
            get
            {
                return _hasThickness;
            }
        }

        public double MaxX
        {
            get
            {
                // Recomputed on each read, so it follows any later change to the length display
                // unit.
                return _LengthFormatter.DisplayUnit.ConvertFrom(_MaxX, Unit.Feet);
            }
        }

        public double MaxY
        {
            get
            {
                return _LengthFormatter.DisplayUnit.ConvertFrom(_MaxY, Unit.Feet);
            }
        }
        #endregion
    }
}
