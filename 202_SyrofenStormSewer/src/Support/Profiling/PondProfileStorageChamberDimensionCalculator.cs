/*
 * Reads storage chamber fields from the project's data set and combines them into layout
 * dimensions: row length, outer width and height, header size and fill depth. All methods are
 * static IDomainProject extensions with no shared state. Methods taking an elementId read fields
 * of a chamber-system element. Methods taking a chamberId read storage chamber support-element
 * fields, and GetStorageChamberID or the header id field supplies that chamber id.
 * GetStorageChamberType yields the category id that thickness, width and height branch on, and
 * each unitized read first sets the field's working unit to the caller's index.
 */
using System;
using System.Collections.Generic;

using Syrofen.Support.Units;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer.Library;
using Syrofen.Framework.Application;

namespace Syrofen.StormSewer.Support.Profiling
{
    public static class PondProfileStorageChamberDimensionCalculator
    {
        /// <summary>
        /// Reads the chamber id stored on a chamber-system element; the result is the chamberId
        /// that the chamber-level methods below expect. The cast unboxes the field value, so a
        /// stored value that is not a boxed int throws InvalidCastException.
        /// </summary>
        public static int GetStorageChamberID(this IDomainProject project, int elementId)
        {
            IField storageChamberIdField = project.DomainDataSet.FieldManager.DomainElementField(
                "StorageChamberSystemType_StorageChamberID",
                4,
                7 );

            return (int)(storageChamberIdField.GetValue(elementId));
        }

        public static int GetStorageChamberType(this IDomainProject project, int chamberId)
        {
            // Rebuilt on every call, this map turns the stored StorageChamberTypeEnum into the
            // matching StorageChamberElementCategoryIds value as an int. A stored type outside
            // these five keys makes the final indexer throw KeyNotFoundException.
            Dictionary<StorageChamberTypeEnum, int> chamberCategoryIdDictionary = new Dictionary<StorageChamberTypeEnum, int>()
            {
                {StorageChamberTypeEnum.CircularPipeStorageType, ( int ) StorageChamberElementCategoryIds.CircularPipeStorageType},
                {StorageChamberTypeEnum.BoxPipeStorageType    , ( int ) StorageChamberElementCategoryIds.BoxPipeStorageType    },
                {StorageChamberTypeEnum.LevelWidthStorageType , ( int ) StorageChamberElementCategoryIds.LevelWidthStorageType },
                {StorageChamberTypeEnum.PipeArchStorageType   , ( int ) StorageChamberElementCategoryIds.PipeArchStorageType   },
                {StorageChamberTypeEnum.VolumePerLengthStorageType , (int) StorageChamberElementCategoryIds.VolumePerLengthStorageType }
            };

            // The chamber type is read from the storage chamber support-element manager by chamber
            // id rather than through FieldManager.
            ISupportElementManager supportElementManager = project.DomainDataSet.SupportElementManager((int)SupportElementType.StorageChamber);

            IField storageChamberTypeField = supportElementManager.SupportElementField("StorageChamberType");

            StorageChamberTypeEnum storageChamberType = (StorageChamberTypeEnum)storageChamberTypeField.GetValue(chamberId);

            return chamberCategoryIdDictionary[storageChamberType];
        }

        /// <summary>
        /// Returns one wall's thickness in the index unit. Level-width and volume-per-length
        /// chambers yield 0.0 without reading a field, while circular, box and pipe-arch chambers
        /// read PipeStorage_Thickness. GetMaxWidth and GetHeaderHeight add twice this value, one
        /// wall per side.
        /// </summary>
        public static double GetWallThickness(this IDomainProject project, int chamberId, UnitConversionManager.UnitIndex index)
        {
            double thickness; 
            int type = project.GetStorageChamberType(chamberId);

            if(type != (int) StorageChamberElementCategoryIds.LevelWidthStorageType 
                && type != (int)StorageChamberElementCategoryIds.VolumePerLengthStorageType)
            { 
                IUnitizedField thicknessField = ( IUnitizedField) project.DomainDataSet.FieldManager.SupportElementField( 
                                                                    "PipeStorage_Thickness",
                                                                   124 );
                // The working unit must be set before GetDoubleValue, because the read returns the
                // value in the unit this index selects.
                thicknessField.WorkingUnitIndex = index;
                thickness = thicknessField.GetDoubleValue(chamberId);
            }
            else
            {
                thickness = 0.0 ;
            }

            return thickness;
        }

        /// <summary>
        /// Reads one chamber's effective length, converted to lengthUnits.
        /// </summary>
        public static double GetEffectiveLength(this IDomainProject project, int chamberId, UnitConversionManager.UnitIndex lengthUnits)
        {
            IUnitizedField effectiveLengthField = (IUnitizedField ) project.DomainDataSet.FieldManager.SupportElementField(
                 "StorageChamber_EffectiveLength",
                 124 );
            effectiveLengthField.WorkingUnitIndex = lengthUnits; 
            return effectiveLengthField.GetDoubleValue(chamberId);
        }

        /// <summary>
        /// Reads the end fill of a chamber-system element, addressed by element id rather than
        /// chamber id, in lengthUnits.
        /// </summary>
        public static double GetEndFill(this IDomainProject project, int elementId,UnitConversionManager.UnitIndex lengthUnits)
        {
            IUnitizedField endFillField = (IUnitizedField) project.DomainDataSet.FieldManager.DomainElementField(
                                                            "StorageChamberSystemType_EndFill",
                                                            4,
                                                            7);

            endFillField.WorkingUnitIndex = lengthUnits;
            return endFillField.GetDoubleValue(elementId);
        }

        /// <summary>
        /// Computes the length of one row of chambers. With uniform sections it is count times
        /// effectiveLength. When section lengths vary, the first chamber uses the start section
        /// length, the last uses the end section length, and each chamber between them uses
        /// effectiveLength. Example with varying sections, start 3.0, end 2.5, effectiveLength 2.0
        /// and four chambers: 3.0 + 2.5 + 2 × 2.0 = 9.5; uniform sections give 4 × 2.0 = 8.0.
        /// effectiveLength comes from the caller and must be in lengthUnits to add up with the two
        /// section lengths read here.
        /// </summary>
        public static double GetChamberArrayLength(this IDomainProject project, int chamberId,int numberOfChambersInRow,double effectiveLength, UnitConversionManager.UnitIndex lengthUnits)
        {
            IField    sectionLengthsVariesField = project.DomainDataSet.FieldManager.SupportElementField( "StorageChamber_SectionLengthVaries",
                                                                                                      124) ;
            bool sectionLengthsVary = (bool) sectionLengthsVariesField.GetValue(chamberId);

            IUnitizedField startSectionLengthField = ( IUnitizedField ) project.DomainDataSet.FieldManager.SupportElementField( "StorageChamber_StartSectionLength",
                                                                                                                             124 );
            startSectionLengthField.WorkingUnitIndex = lengthUnits;
            double startLength = startSectionLengthField.GetDoubleValue(chamberId);

            IUnitizedField endSectionLengthField = (IUnitizedField)project.DomainDataSet.FieldManager.SupportElementField( "StorageChamber_EndSectionLength",
                                                                                                                            124 );
            endSectionLengthField.WorkingUnitIndex = lengthUnits;

            double endLength = endSectionLengthField.GetDoubleValue(chamberId);

            double arrayLength = 0.0;

            // The three fields above are read before this check, so their reads happen even for a
            // zero or negative count, which returns 0.0.
            if(numberOfChambersInRow <= 0 )
            {
                return arrayLength;
            }
            if(sectionLengthsVary == false)
            {
                arrayLength = numberOfChambersInRow * effectiveLength; 
            }
            else if(numberOfChambersInRow == 1)
            {
                // A single chamber with varying sections takes only the start section length; the
                // end section length is not used.
                arrayLength = startLength;
            }
            else if(numberOfChambersInRow == 2)
            {
                arrayLength = startLength + endLength; 
            }
            else
            {
                // Start and end sections account for two chambers, so the rest count n − 2; with
                // three chambers that is start + end + one effectiveLength.
                arrayLength = startLength + endLength + (numberOfChambersInRow - 2) * effectiveLength; 
            }

            return arrayLength;
        }

        /// <summary>
        /// Reads the fill side slope of a chamber-system element. The working unit is fixed to
        /// HorizontalPerVertical, so unlike the length readers the caller cannot pick the unit; the
        /// local thicknessField holds the FillSideSlope field.
        /// </summary>
        public static double GetSideSlope(this IDomainProject project, int elementId)
        {
            IUnitizedField thicknessField = (IUnitizedField)project.DomainDataSet.FieldManager.DomainElementField(
                                                                               "StorageChamberSystemType_FillSideSlope",
                                                                              4,
                                                                              7);
            thicknessField.WorkingUnitIndex = UnitConversionManager.UnitIndex.HorizontalPerVertical;
            return thicknessField.GetDoubleValue(elementId);
        }

        /// <summary>
        /// Returns a chamber's outer width: the inner width for its category plus one wall
        /// thickness on each side. Circular chambers use the diameter, box and pipe-arch chambers
        /// use the span, and volume-per-length chambers use their maximum width field. Level-width
        /// chambers use the widest point of their level-width curve. Example: circular, diameter
        /// 1.2 and thickness 0.1 give 1.2 + 2 × 0.1 = 1.4. Level-width and volume-per-length
        /// chambers have zero wall thickness, so their inner width is returned as is.
        /// </summary>
        public static double GetMaxWidth(this IDomainProject project, int chamberId, UnitConversionManager.UnitIndex index)
        {
            // The 1.0 start value is replaced on both branches before it is used.
            double width = 1.0;

            Int32 type = project.GetStorageChamberType(chamberId);

            IUnitizedField unitizedDataField;

            // Thickness is looked up separately, so GetStorageChamberType runs a second time for
            // the same chamber.
            double wallThickness = GetWallThickness(project, chamberId, index);

            if ( type == (int) StorageChamberElementCategoryIds.LevelWidthStorageType)
            {
                width = project.GetMaxWidthFromLevelWidthCurve(chamberId, index);
            }
            else
            {
                switch (type)
                {
                    case (int)StorageChamberElementCategoryIds.CircularPipeStorageType:
                        unitizedDataField = (IUnitizedField)project.DomainDataSet.FieldManager.SupportElementField(
                            "CircularPipeStorageType_Diameter",
                            124 );
                        break;
                    case (int)StorageChamberElementCategoryIds.BoxPipeStorageType:
                        unitizedDataField = (IUnitizedField)project.DomainDataSet.FieldManager.SupportElementField(
                            "PipeStorage_Span",
                            124);
                        break;
                    case (int)StorageChamberElementCategoryIds.PipeArchStorageType:
                        unitizedDataField = (IUnitizedField)project.DomainDataSet.FieldManager.SupportElementField(
                            "PipeStorage_Span",
                            124);
                        break; 
                    case (int)StorageChamberElementCategoryIds.VolumePerLengthStorageType:
                        unitizedDataField = (IUnitizedField)project.DomainDataSet.FieldManager.SupportElementField(
                            "VolumePerLengthStorageType_MaximumWidth",
                            124);
                        break;
                    default:
                        unitizedDataField = null;
                        break;
                }

                // The field is set to the caller's unit before its value is read, so width and
                // wall thickness are added in the same unit.
                unitizedDataField.WorkingUnitIndex = index;
                width = unitizedDataField.GetDoubleValue(chamberId);
            } 

            width = width + 2.0 * wallThickness;

            return width;
        }

        /// <summary>
        /// Scans rows 0 to curveCount − 1 of the chamber's level-width curve and returns the
        /// largest LevelWidthCurve_OuterWidth, in the index unit. Rows are read by position i in
        /// the collection, not by chamber id, and the row count comes from the separate
        /// LevelWidthCurveCount field. Because the maximum starts at 0.0, an empty curve or one
        /// with only negative widths yields 0.0. Example: widths 1.0, 2.5 and 1.8 give 2.5.
        /// </summary>
        public static double GetMaxWidthFromLevelWidthCurve(this IDomainProject project, int chamberId, UnitConversionManager.UnitIndex index)
        {
            double maxWidth = 0.0;

            ISupportElementManager supportElementManager = project.DomainDataSet.SupportElementManager((int)SupportElementType.StorageChamber);

            IField levelWidthCurveField = supportElementManager.SupportElementField("LevelWidthCurve");

            ICollectionFieldListManager outerWidthList = (ICollectionFieldListManager) levelWidthCurveField.GetValue(chamberId);

            IField levelWidthCurveCountField = supportElementManager.SupportElementField("LevelWidthCurveCount");
            
            int curveCount = (int)levelWidthCurveCountField.GetValue(chamberId);

            IUnitizedField outerWidthField = (IUnitizedField)outerWidthList.Field("LevelWidthCurve_OuterWidth");
            outerWidthField.WorkingUnitIndex = index;

            double outerWidth; 
            for(int i = 0 ; i < curveCount ; i++ )
            { 
                outerWidth = outerWidthField.GetDoubleValue(i); 
                if(outerWidth >= maxWidth)
                {
                    maxWidth = outerWidth;
                }
            }

            return maxWidth; 
        }

        /// <summary>
        /// Reads the header distance of a chamber-system element in lengthUnits; GetHeaderWidth
        /// adds it to the header chamber's width.
        /// </summary>
        public static double GetHeaderDistance(this IDomainProject project, int elementId, UnitConversionManager.UnitIndex lengthUnits)
        {
         
            IUnitizedField headerDistanceField = (IUnitizedField)project.DomainDataSet.FieldManager.DomainElementField(
                                                                            "StorageChamberSystemType_HeaderDistance",
                                                                            4,
                                                                            7);
            headerDistanceField.WorkingUnitIndex = lengthUnits;
            
            return headerDistanceField.GetDoubleValue(elementId);
        }

        /// <summary>
        /// Returns the width a header takes in the layout: the header chamber's outer width plus
        /// the header distance, or 0.0 when the system element does not include headers. The header
        /// chamber id is read from the system element and passed to the chamber-level GetMaxWidth.
        /// Both values are read in the same index unit. Example: header width 1.4 and distance 0.5
        /// give 1.9.
        /// </summary>
        public static double GetHeaderWidth(this IDomainProject project, int elementId, UnitConversionManager.UnitIndex index)
        {

            IField includeHeaderField = project.DomainDataSet.FieldManager.DomainElementField(
                                                "StorageChamberSystemType_IncludeHeader",
                                                4,
                                                7);

            bool includeHeaders =  (bool) includeHeaderField.GetValue(elementId);
 
            if(includeHeaders)
            {
                IField headerIDField = project.DomainDataSet.FieldManager.DomainElementField(
                                                "StorageChamberSystemType_HeaderStorageChamberID",
                                                4,
                                                7);

                int headerId = (int)headerIDField.GetValue(elementId);

                double maxWidth = GetMaxWidth(project, headerId, index);
                double distance = GetHeaderDistance(project, elementId, index);
                return maxWidth + distance; 

            }
            
            return 0.0;
        }

        /// <summary>
        /// Returns a chamber's inside height in the index unit, chosen by category. Circular
        /// chambers use the diameter, and box and pipe-arch chambers use the rise. Level-width
        /// chambers use the highest LevelWidthCurve_Level row, volume-per-length chambers use the
        /// largest DepthVolumePerLengthCurve_Depth row, and any other category gives 0.0. Both
        /// curve scans start at 0.0, so an empty curve gives 0.0. GetHeaderHeight adds the wall
        /// thickness to this value.
        /// </summary>
        public static double GetInternalContainerHeight(this IDomainProject project,int chamberId, UnitConversionManager.UnitIndex index)
        {
            double height; 
            int type = project.GetStorageChamberType(chamberId);

            IUnitizedField unitizedDataField ;

            if (type == ( int ) StorageChamberElementCategoryIds.CircularPipeStorageType)
            {
                unitizedDataField = (IUnitizedField)project.DomainDataSet.FieldManager.SupportElementField(
                    "CircularPipeStorageType_Diameter",
                    124);
                unitizedDataField.WorkingUnitIndex = index;
                height = unitizedDataField.GetDoubleValue(chamberId);
            }
            else if (type == ( int ) StorageChamberElementCategoryIds.BoxPipeStorageType )
            {
                unitizedDataField = (IUnitizedField)project.DomainDataSet.FieldManager.SupportElementField(
                    "PipeStorage_Rise",
                    124);
                unitizedDataField.WorkingUnitIndex = index;
                height = unitizedDataField.GetDoubleValue(chamberId);
            }
            else if (type == ( int ) StorageChamberElementCategoryIds.LevelWidthStorageType)
            {
                ISupportElementManager supportElementManager = project.DomainDataSet.SupportElementManager((int)SupportElementType.StorageChamber);

                IField levelWidthCurveField = supportElementManager.SupportElementField("LevelWidthCurve");

                ICollectionFieldListManager outerWidthList = (ICollectionFieldListManager)levelWidthCurveField.GetValue(chamberId);

                IField levelWidthCurveCountField = supportElementManager.SupportElementField("LevelWidthCurveCount");

                int curveCount = (int)levelWidthCurveCountField.GetValue(chamberId);

                // The local outerWidthField holds the curve's LevelWidthCurve_Level column here,
                // and the loop keeps the highest level.
                IUnitizedField outerWidthField = (IUnitizedField)outerWidthList.Field("LevelWidthCurve_Level");
                outerWidthField.WorkingUnitIndex = index;

                height = 0.0; 
                for (int i = 0; i < curveCount; i++)
                {
                    double currentHeight = outerWidthField.GetDoubleValue(i);
                    if (currentHeight >= height)
                    {
                        height = currentHeight;
                    }
                }
            }
            else if ( type == ( int )StorageChamberElementCategoryIds.PipeArchStorageType ) 
            {

                unitizedDataField = (IUnitizedField)project.DomainDataSet.FieldManager.SupportElementField(
                    "PipeStorage_Rise",
                    124);
                unitizedDataField.WorkingUnitIndex = index;
                height = unitizedDataField.GetDoubleValue(chamberId);


            }
            else if ( type == (int)StorageChamberElementCategoryIds.VolumePerLengthStorageType)
            {
                ISupportElementManager supportElementManager = project.DomainDataSet.SupportElementManager((int)SupportElementType.StorageChamber);

                IField depthVolumePerLengthCurveField = supportElementManager.SupportElementField("DepthVolumePerLengthCurve");

                ICollectionFieldListManager depthVolumePerLengthList = (ICollectionFieldListManager)depthVolumePerLengthCurveField.GetValue(chamberId);

                IField depthVolumePerLengthCurveCountField = supportElementManager.SupportElementField("DepthVolumePerLengthCurveCount");

                int curveCount = (int)depthVolumePerLengthCurveCountField.GetValue(chamberId);

                // Rows are read by position i up to the count field, as in the level-width branch;
                // example depths 0.4, 1.1 and 0.9 give 1.1.
                IUnitizedField depthField = (IUnitizedField)depthVolumePerLengthList.Field("DepthVolumePerLengthCurve_Depth");
                depthField.WorkingUnitIndex = index;

                height = 0.0;
                for (int i = 0; i < curveCount; i++)
                {
                    double currentHeight = depthField.GetDoubleValue(i);
                    if (currentHeight >= height)
                    {
                        height = currentHeight;
                    }
                }
            }
            else
            {
                height = 0.0; 
            }

            return height; 
        }

        /// <summary>
        /// Returns the header's outer height: the header chamber's inside height plus one wall on
        /// top and one on the bottom, or 0.0 without headers. Example: a box header with rise 1.0
        /// and thickness 0.1 gives 1.0 + 2 × 0.1 = 1.2. A level-width or volume-per-length header
        /// adds nothing because its thickness is 0.0.
        /// </summary>
        public static double GetHeaderHeight(this IDomainProject project, int elementId, UnitConversionManager.UnitIndex index)
        {
            double height = 0.0; 
            IField includeHeaderField = project.DomainDataSet.FieldManager.DomainElementField(
                                                "StorageChamberSystemType_IncludeHeader",
                                                4,
                                                7);

            bool includeHeaders = (bool)includeHeaderField.GetValue(elementId);

            if (includeHeaders)
            {
                IField headerIDField = project.DomainDataSet.FieldManager.DomainElementField(
                                                "StorageChamberSystemType_HeaderStorageChamberID",
                                                4,
                                                7);

                int headerId = (int)headerIDField.GetValue(elementId);

              
                double headerHeight = project.GetInternalContainerHeight(headerId, index);
                double headerThickness = project.GetWallThickness(headerId, index);
                height = headerHeight + 2.0 * headerThickness; 
                
            }
            
            return height;
        }

        /// <summary>
        /// Returns the total fill depth of a chamber-system element as cover depth plus base depth,
        /// both read in the index unit; example 0.5 + 0.3 = 0.8.
        /// </summary>
        public static double GetVerticalFill(this IDomainProject project,int elementId, UnitConversionManager.UnitIndex index)
        {
            IUnitizedField coverDepthField = (IUnitizedField)project.DomainDataSet.FieldManager.DomainElementField( "StorageChamberSystemType_FillCoverDepth" ,
                                                                                                                   4,
                                                                                                                   7 );
            IUnitizedField fillBaseDepthField = (IUnitizedField)project.DomainDataSet.FieldManager.DomainElementField("StorageChamberSystemType_FillBaseDepth",
                                                                                                                   4,
                                                                                                                   7);
            coverDepthField.WorkingUnitIndex = index;
            fillBaseDepthField.WorkingUnitIndex = index;

            double fillCoverDepth = coverDepthField.GetDoubleValue(elementId);
            double fillBaseDepth = fillBaseDepthField.GetDoubleValue(elementId);

            return fillCoverDepth + fillBaseDepth; 
        }
    }
}
