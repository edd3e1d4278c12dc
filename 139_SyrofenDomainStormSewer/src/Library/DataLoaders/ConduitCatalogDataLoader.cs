/*
 * Loads conduit catalog classes from the catalog support element of the data manager and caches
 * each one by ID, so a class is read once per loader. GetCatalogClass checks the cache and
 * otherwise reads the class's shape. Irregular channels get a station-elevation curve and a rise
 * taken from its elevation range. Every other shape reads its size collection row by row. For
 * those, InitializeCollectionFields first registers only the columns that shape uses, setting
 * their working units, and returns the reader method that then pulls each row through
 * CollectionVal. _CurrentSizes and _CollectionFieldMap are replaced on each sized class load, so
 * they describe only the class being loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using Syrofen.Support.Units;


namespace Syrofen.Domain.StormSewer.Library.DataLoaders
{
    public class ConduitCatalogDataLoader
    {
        /// <summary>
        /// Source of the support-element fields; it is consulted only when FieldMap is first read.
        /// </summary>
        private DataManager _DataManager;
        /// <summary>
        /// Cache of fully built classes, keyed by class ID; a class is added only after its shape
        /// data has been loaded.
        /// </summary>
        private ConduitCatalogData _CatalogData = new ConduitCatalogData();
        /// <summary>
        /// Size collection of the class currently being loaded; the fields registered in
        /// _CollectionFieldMap come from it.
        /// </summary>
        private ICollectionFieldListManager _CurrentSizes;
        /// <summary>
        /// Column label to field for the current size collection, holding only the columns the
        /// current shape registered.
        /// </summary>
        private IDictionary<string, IField> _CollectionFieldMap;
        /// <summary>
        /// Backing store for FieldMap; it stays null until the first lookup triggers
        /// InitializeFields.
        /// </summary>
        private IDictionary<string, IField> _FieldMap;

        public ConduitCatalogDataLoader(DataManager manager)
        {
            _DataManager = manager;
        }

        /// <summary>
        /// Returns the cached class for the ID, or builds, caches and returns it on the first
        /// request, so later calls with the same ID get the same instance.
        /// </summary>
        public ConduitCatalogClass GetCatalogClass(int id)
        {
            if (_CatalogData.ContainsClass(id))
            {
                return _CatalogData[id];
            }
            return InitalizeClassData(id);
        }

        /// <summary>
        /// Builds a class from the per-class fields, where the class ID is the row index passed to
        /// each field's GetValue.
        /// </summary>
        private ConduitCatalogClass InitalizeClassData(int classID)
        {
            ConduitCatalogClass catClass = new ConduitCatalogClass();
            catClass.ID = classID;
            // The stored shape value is cast straight to the enum, and it decides which of the two
            // loading paths runs.
            catClass.ConduitShape = (CatalogConduitShapeEnum)FieldMap["CatalogConduitShape"].GetValue(classID);
            
            if (catClass.ConduitShape == CatalogConduitShapeEnum.IrregularChannel)
            {
                InitializeIrregularChannelData(catClass);
            }
            else
            {
                InitializeSizesForMap(catClass);
            }
            // Caching happens only after loading completes, so if reading the sizes throws,
            // nothing is cached and the next request reads the class again.
            _CatalogData.AddClass(catClass);
            return catClass;
        }

        private void InitializeIrregularChannelData(ConduitCatalogClass catClass)
        {
            // The channel's geometry is a nested collection stored on the class row.
            ICollectionFieldListManager irregularChannelData = (ICollectionFieldListManager)FieldMap["IrregularChannelCollection"].GetValue(catClass.ID);
            // Stations become X and elevations become Y, both read in meters.
            catClass.IrregularStationElevationCurve = DataLoaderHelperLibrary.ConvertCollectionToCurve(irregularChannelData, "IrregularChannelCollection_Station", UnitConversionManager.UnitIndex.Meters, "IrregularChannelCollection_Elevation", UnitConversionManager.UnitIndex.Meters);
            // Double.MinValue is the most negative double, so the first point replaces both
            // sentinels. Example: elevations 3.0, 1.0 and 4.0 give a rise of 4.0 - 1.0 = 3.0. With
            // no points the sentinels remain and the difference overflows to negative infinity.
            double minVal = Double.MaxValue;
            double maxVal = Double.MinValue;
            foreach (GeometryPoint pnt in catClass.IrregularStationElevationCurve)
            {
                minVal = Math.Min(pnt.Y, minVal);
                maxVal = Math.Max(pnt.Y, maxVal);
            }
            catClass.IrregularChannelRise = maxVal - minVal;
        }

        private void InitializeSizesForMap(ConduitCatalogClass catClass)
        {
            // A count of zero or less adds no sizes and leaves the previous class's _CurrentSizes
            // and _CollectionFieldMap untouched.
            int sizeCount = (int)FieldMap["ClassSizeCollectionCount"].GetValue(catClass.ID);
            if (sizeCount > 0)
            {
                _CurrentSizes = (ICollectionFieldListManager)FieldMap["ClassSizeCollection"].GetValue(catClass.ID);
                // A fresh map is needed for each class because InitializeCollectionField uses Add,
                // which throws on a label that is already present.
                _CollectionFieldMap = new Dictionary<string, IField>(10);
                // Registers the shape's columns before the loop runs; the returned reader calls
                // CollectionVal, which fails for any label not registered here.
                Func<int, ConduitCatalogSize> sizeFunc = InitializeCollectionFields(catClass.ConduitShape);
                for (int i = 0; i < sizeCount; i++)
                {
                    // Each row index i becomes one size object, built by the reader chosen for the
                    // shape.
                    var size = sizeFunc(i);
                    // The Guid column is registered for every shape, so each size gets its
                    // identifier here rather than inside the readers.
                    size.Identifier = (string)CollectionVal("ClassSizeCollection_Guid", i);
                    catClass.AddSize(size);
                }
            }
        }
       
        /// <summary>
        /// Default reader for shapes without a dedicated case; it sets only rise and span.
        /// </summary>
        private ConduitCatalogSize GetBasicShapeData(int index)
        {
            ConduitCatalogSize size = new ConduitCatalogSize();
            size.Rise = (double)CollectionVal("ClassSizeCollection_Rise", index);
            size.Span = (double)CollectionVal("ClassSizeCollection_Span", index);
            return size;
        }

        private ConduitCatalogSize GetCircularShapeData(int index)
        {
            ConduitCatalogSize size = new ConduitCatalogSize();
            // A circular section is as tall as it is wide, so rise and span both take the inside
            // diameter.
            size.Rise = size.Span = (double)CollectionVal("ClassSizeCollection_InsideDiameter", index);
            return size;
        }
 
        /// <summary>
        /// Span holds the bottom width, and both side slopes are read in the meter-per-meter
        /// working unit.
        /// </summary>
        private ConduitCatalogSize GetTrapezoidalShapeData(int index)
        {
            TrapezoidalCatalogSize size = new TrapezoidalCatalogSize();
            size.Rise = (double)CollectionVal("ClassSizeCollection_Rise", index);
            size.RightSideSlope = (double)CollectionVal("ClassSizeCollection_RightSideSlope", index);
            size.LeftSideSlope = (double)CollectionVal("ClassSizeCollection_LeftSideSlope", index);
            size.Span = (double)CollectionVal("ClassSizeCollection_BottomWidth", index);
            return size;
        }

        private ConduitCatalogSize GetRectangularRoundShapeData(int index)
        {
            RectangularRoundSize size = new RectangularRoundSize();
            size.Rise = (double)CollectionVal("ClassSizeCollection_Rise", index);
            size.Span = (double)CollectionVal("ClassSizeCollection_Span", index);
            size.BottomRadius = (double)CollectionVal("ClassSizeCollection_RectBottomRadius", index);
            return size;
        }

        private ConduitCatalogSize GetRectangualrTriangularShapeData(int index)
        {
            RectangularTriangularSize size = new RectangularTriangularSize();
            size.Rise = (double)CollectionVal("ClassSizeCollection_Rise", index);
            size.Span = (double)CollectionVal("ClassSizeCollection_Span", index);
            size.TriangleHeight = (double)CollectionVal("ClassSizeCollection_RectTriangleTriangleHeight", index);
            return size;
        }

        /// <summary>
        /// Each value is read in the working unit registered for it in InitializeCollectionFields:
        /// square meters for the full area and meters for the rest.
        /// </summary>
        private ConduitCatalogSize GetPipeArchShapeData(int index)
        {
            PipeArchConduitCatalogSize size = new PipeArchConduitCatalogSize();
            size.Rise = (double)CollectionVal("ClassSizeCollection_Rise", index);
            size.Span = (double)CollectionVal("ClassSizeCollection_Span", index);
            size.FullAreaInSqFeet = (double)CollectionVal("ClassSizeCollection_FullArea", index);
            size.BottomDistanceInFeet = (double)CollectionVal("ClassSizeCollection_BottomDistance", index);
            size.BottomRadiusInFeet = (double)CollectionVal("ClassSizeCollection_BottomRadius", index);
            size.CornerRadiusInFeet = (double)CollectionVal("ClassSizeCollection_CornerRadius", index);
            size.TopRadiusInFeet = (double)CollectionVal("ClassSizeCollection_TopRadius", index);
            return size;
        }

        private ConduitCatalogSize GetPowerChannelData(int index)
        {
            PowerChannelSize size = new PowerChannelSize();
            size.Rise = (double)CollectionVal("ClassSizeCollection_Rise", index);
            size.Span = (double)CollectionVal("ClassSizeCollection_Span", index);
            // The exponent column is registered without a unit, so its value is read as stored.
            size.Exponent = (double)CollectionVal("ClassSizeCollection_PowerExponenet", index);
            return size;
        }

        private ConduitCatalogSize GetIrregularClosedSectionData(int index)
        {
            IrregularClosedSectionSize size = new IrregularClosedSectionSize();
            // Each size row carries its own nested depth-width collection.
            ICollectionFieldListManager irregularCurveData = (ICollectionFieldListManager)CollectionVal("IrregClosedDepthWidthCurve", index);
            // The curve's X is elevation and its Y is width, both in meters.
            size.DepthWidthCurve = DataLoaderHelperLibrary.ConvertCollectionToCurve(irregularCurveData,
                                                                                    "IrregClosedDepthWidthCurve_IrregClosedElevation", UnitConversionManager.UnitIndex.Meters,
                                                                                    "IrregClosedDepthWidthCurve_IrregClosedWidth", UnitConversionManager.UnitIndex.Meters);

            // Despite their names, minY and maxY track the curve's X values (the elevations) and
            // maxX tracks the widths. Example: elevations 2.0, 2.5 and 3.2 with widths 0.0, 1.1
            // and 0.6 give a rise of 3.2 - 2.0 = 1.2 and a span of 1.1.
            double minY = Double.MaxValue;
            double maxY = Double.MinValue;
            double maxX = Double.MinValue;
            foreach (GeometryPoint pnt in size.DepthWidthCurve)
            {
                minY = Math.Min(minY, pnt.X);
                maxY = Math.Max(maxY, pnt.X);
                maxX = Math.Max(maxX, pnt.Y);
            }
            size.Rise = maxY - minY;
            size.Span = maxX;
            return size;
        }

        /// <summary>
        /// Circular pipes keep their rise in the inside diameter column; all other shapes use the
        /// rise column.
        /// </summary>
        private string GetRiseFieldLabel(CatalogConduitShapeEnum shape)
        {
            if (shape == CatalogConduitShapeEnum.CircularPipe)
            {
                return "ClassSizeCollection_InsideDiameter";
            }
            return "ClassSizeCollection_Rise";
        }
     
        #region shortcut fields
        /// <summary>
        /// Fetches the support-element fields on first access and reuses them afterwards.
        /// </summary>
        private IDictionary<string, IField> FieldMap
        {
            get
            {
                if (_FieldMap == null)
                {
                    InitializeFields();
                }
                return _FieldMap;
            }
        }

        /// <summary>
        /// Registers the columns that the given shape's reader needs and returns that reader. Any
        /// shape without its own case gets rise and span plus the basic reader. The rise and span
        /// locals only hold column labels.
        /// </summary>
        private Func<int, ConduitCatalogSize> InitializeCollectionFields(CatalogConduitShapeEnum shape)
        {
            string span, rise;
            //This will always be included
            InitializeCollectionField("ClassSizeCollection_Guid");
            
            switch (shape)
	        {
                case CatalogConduitShapeEnum.PipeArch:
                    rise = "ClassSizeCollection_Rise";
                    span = "ClassSizeCollection_Span";
                    InitializeCollectionField(rise,UnitConversionManager.UnitIndex.Meters);
                    InitializeCollectionField(span, UnitConversionManager.UnitIndex.Meters);
                    InitializeCollectionField("ClassSizeCollection_FullArea",UnitConversionManager.UnitIndex.SquareMeters);
                    InitializeCollectionField("ClassSizeCollection_BottomDistance", UnitConversionManager.UnitIndex.Meters);
                    InitializeCollectionField("ClassSizeCollection_BottomRadius", UnitConversionManager.UnitIndex.Meters);
                    InitializeCollectionField("ClassSizeCollection_CornerRadius", UnitConversionManager.UnitIndex.Meters);
                    InitializeCollectionField("ClassSizeCollection_TopRadius", UnitConversionManager.UnitIndex.Meters);
                    return GetPipeArchShapeData;
                case CatalogConduitShapeEnum.IrregularClosedSectionPipe:
                    InitializeCollectionField("IrregClosedDepthWidthCurve");
                    return GetIrregularClosedSectionData;
                case CatalogConduitShapeEnum.CircularPipe:
                    rise = "ClassSizeCollection_InsideDiameter";
                    InitializeCollectionField(rise,UnitConversionManager.UnitIndex.Meters);
                    return GetCircularShapeData;
                case CatalogConduitShapeEnum.TrapezoidalChannel:
                    rise = "ClassSizeCollection_Rise";
                    InitializeCollectionField(rise, UnitConversionManager.UnitIndex.Meters);
                    InitializeCollectionField("ClassSizeCollection_BottomWidth", UnitConversionManager.UnitIndex.Meters);
                    InitializeCollectionField("ClassSizeCollection_RightSideSlope", UnitConversionManager.UnitIndex.MeterPerMeter);
                    InitializeCollectionField("ClassSizeCollection_LeftSideSlope", UnitConversionManager.UnitIndex.MeterPerMeter);
                    return GetTrapezoidalShapeData;
                case CatalogConduitShapeEnum.RectTriangleChannel:
                    rise = "ClassSizeCollection_Rise";
                    span = "ClassSizeCollection_Span";
                    InitializeCollectionField(rise, UnitConversionManager.UnitIndex.Meters);
                    InitializeCollectionField(span, UnitConversionManager.UnitIndex.Meters);
                    InitializeCollectionField("ClassSizeCollection_RectTriangleTriangleHeight", UnitConversionManager.UnitIndex.Meters);
                    return GetRectangualrTriangularShapeData;
                case CatalogConduitShapeEnum.RectRoundChannel:
                    rise = "ClassSizeCollection_Rise";
                    span = "ClassSizeCollection_Span";
                    InitializeCollectionField(rise, UnitConversionManager.UnitIndex.Meters);
                    InitializeCollectionField(span, UnitConversionManager.UnitIndex.Meters);
                    InitializeCollectionField("ClassSizeCollection_RectBottomRadius", UnitConversionManager.UnitIndex.Meters);
                    return GetRectangularRoundShapeData;
                case CatalogConduitShapeEnum.PowerChannel:
                    rise = "ClassSizeCollection_Rise";
                    span = "ClassSizeCollection_Span";
                    InitializeCollectionField(rise, UnitConversionManager.UnitIndex.Meters);
                    InitializeCollectionField(span, UnitConversionManager.UnitIndex.Meters);
                    InitializeCollectionField("ClassSizeCollection_PowerExponenet");
                    return GetPowerChannelData;
                default:
                    rise = "ClassSizeCollection_Rise";
                    span = "ClassSizeCollection_Span";
                    InitializeCollectionField(rise, UnitConversionManager.UnitIndex.Meters);
                    InitializeCollectionField(span, UnitConversionManager.UnitIndex.Meters);
                    return GetBasicShapeData;
	        }
        }
        
        /// <summary>
        /// Looks the column up in the current size collection and, when a unit is given, sets the
        /// field's working unit before any value is read. With None the field is left as it is.
        /// When a unit is passed, the field must be unitized for the cast to succeed.
        /// </summary>
        private void InitializeCollectionField(string fieldLabel, UnitConversionManager.UnitIndex unit = UnitConversionManager.UnitIndex.None)
        {
            IField field = _CurrentSizes.Field(fieldLabel);
            
            if (unit != UnitConversionManager.UnitIndex.None)
            {
                ((IUnitizedField)field).WorkingUnitIndex = unit;
            }

            // Add throws if the label was already registered for this class.
            _CollectionFieldMap.Add(fieldLabel, field);
        }

        /// <summary>
        /// Reads the given row from a registered column; an unregistered label throws from the
        /// dictionary lookup.
        /// </summary>
        private object CollectionVal(string fieldLabel, int index)
        {
            return _CollectionFieldMap[fieldLabel].GetValue(index);
        }
        #endregion
        
        #region Initialize Methods

        /// <summary>
        /// Requests the shape field, the size collection with its count, and the irregular channel
        /// collection with its count, all for the catalog conduit element type in one call.
        /// </summary>
        private void InitializeFields()
        {
            _FieldMap = _DataManager.GetSupportElementFields(SupportElementType.CatalogConduitElementManager, 
                                                             "CatalogConduitShape", 
                                                             "ClassSizeCollection",
                                                             "ClassSizeCollectionCount",
                                                             "IrregularChannelCollection",
                                                             "IrregularChannelCollectionCount");
        }

        #endregion
    }
}
