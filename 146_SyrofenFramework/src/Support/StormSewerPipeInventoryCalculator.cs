/*
 * Builds an inventory of active conduits and formats display labels for conduit shapes. The
 * inventory path selects active conduits, optionally of one shape, and loads per-conduit material,
 * shape label, barrel count and length. From these it builds sorted material and shape-label lists
 * and a shape-by-material table of lengths in feet multiplied by barrels. The static label
 * formatter turns named tokens in a format string into numbered placeholders and reads the
 * conduit's dimensions in caller-chosen units; for a catalog pipe with one matching class size, it
 * first copies that size's values onto the conduit. Formatter lookups go through a static
 * presentation manager that both the constructor and the label formatter overwrite, so the most
 * recent one set is used by all callers.
 */
using System;
using System.Collections;
using System.Globalization;

using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.Framework.Manager;

// This class takes a subset of active conduits and discovers the information
// about them.

namespace Syrofen.Framework.Support
{
	/// <summary>
	/// This class is used to calculate the various paramters of pipes in this
	/// project.
	/// </summary>
	public class StormSewerPipeInventoryCalculator
	{
		#region Private Fields
		/// <summary>
		/// Cached display text for a conduit whose material is null; filled on the first read of
		/// NullMaterial.
		/// </summary>
		private string				m_nullMaterial;
		
		/// <summary>
		/// Length table indexed [shape label index, material index]. Each cell sums length in feet
		/// times barrel count for the selected conduits with that label and material. Allocated in
		/// GetAllDictionaries once both lists are known.
		/// </summary>
		private double[,]			m_pipeLengths;

        /// <summary>
        /// Data set the inventory reads conduits from; the static label formatter does not use it.
        /// </summary>
        private IDomainDataSet              m_domainDataSet;
		/// <summary>
		/// Static, so every instance and the static label formatter share one presentation manager;
		/// the constructor and FormatConduitShapeLabel each replace it.
		/// </summary>
		private static NumericPresentationManager 
									m_npm;

		/// <summary>
		/// Display names of distinct materials, sorted; index i here matches index i of
		/// m_materialsLowCase and column i of m_pipeLengths.
		/// </summary>
		private ArrayList			m_materials;
		/// <summary>
		/// Trimmed lower-case keys parallel to m_materials, so names that differ only in case or
		/// surrounding spaces count as one material.
		/// </summary>
		private ArrayList			m_materialsLowCase;
		/// <summary>
		/// Sorted distinct shape labels; index i is row i of m_pipeLengths and entry i of m_counts.
		/// </summary>
		private ArrayList			m_shapeLabels;
		/// <summary>
		/// Number of ids, one per barrel, for each shape label in the order of m_shapeLabels;
		/// replaced each time GetAllUniqueDiameters runs.
		/// </summary>
		private ArrayList			m_counts;
		/// <summary>
		/// Per-conduit values keyed by element id for the selected conduits: material here, then
		/// shape label, barrel count and length in feet below.
		/// </summary>
		private IHmIDToObjectDictionary 
									m_materialDic = null;
		private IHmIDToObjectDictionary
										m_shapeLabelsDic = null;
		private IHmIDToObjectDictionary
										m_barrelsDic = null;
        private IHmIDToDoubleDictionary
										m_lengthDic = null;
		/// <summary>
		/// Maps each shape label to an HmIDCollection holding each conduit id once per barrel.
		/// </summary>
		private IDictionary				m_shapeLabelToIdsDic;

		/// <summary>
		/// Conduit manager resolved by GetAllDictionaries on each inventory run.
		/// </summary>
		private IDomainElementManager		m_pipeManager = null;
		private IHmIDToObjectDictionary
										m_pipeActiveDic;

		#endregion

		#region Constructors
		/// <summary>
		/// npm goes into the static field, so creating an instance also changes the manager used by
		/// the static label formatter. The four lists start empty and are filled by
		/// CalculatePipeInventory.
		/// </summary>
		public StormSewerPipeInventoryCalculator(IDomainDataSet domainDataSet, NumericPresentationManager npm)
		{
			m_npm = npm;
			m_domainDataSet = domainDataSet;
			m_materials = new ArrayList();
			m_materialsLowCase = new ArrayList();
			m_shapeLabels = new ArrayList();
			m_counts = new ArrayList();
		}
		#endregion

		#region Public Methods

		/// <summary>
		/// Remove format parameters from the supplied conduit data and replace with shape label
		/// compliant data. This serves as the exclusive mechanism to format conduit shapes.
		/// </summary>
		/// <param name="formatString">Contains the shape label format info to replace the parameters of.</param>
		/// <param name="conduitBaseWidthField">The field that contains the bottom width for the supplied shapeType.</param>
		/// <param name="conduitCatalogIdField">The field that contains the catalog element id for the supplied conduit.</param>
		/// <param name="conduitCatalogElementManager">The manager responsible for runtime info about the catlog shape.</param>
		/// <param name="conduitDiameterField">The field that holds the diameter for the supplied shape. Also used for other custom shapes for similarly supported values.</param>
		/// <param name="leftSideSlopeField">The field that contains the left side slope for the supplied shape.</param>
		/// <param name="rightSideSlopeField">The field the contains the right side slope for the supplied shape.</param>
		/// <param name="conduitShapeField">The field the contains the conduit shape type.</param>
		/// <param name="conduitSpanField">The field that contains the span for the supplied shape.</param>
		/// <param name="conduitRiseField">The field that contains the rise for the supplied shape.</param>
		/// <param name="bottomRadiusField">The field that contains the bottom radius for the supplied shape.</param>
		/// <param name="triangleHeightField">The field that contains the triangle height for the supplied shape.</param>
		/// <param name="exponentField">The field that contains the exponent for the supplied shape.</param>
		/// <param name="diameterUnit">The unit to use for the display of diameter based values in the label.</param>
		/// <param name="elevationUnit">The unit to use for the display of elevation based values in the label.</param>
		/// <param name="sideSlopeUnit">The unit to use for the display of slope based values in the label.</param>
		/// <param name="lengthUnit">The unit to use for the display of length based values in the label.</param>
		/// <param name="stationUnit">The unit to use for the display of station based values in the label.</param>
		/// <param name="widthUnit">The unit to use for the display of width based values in the label.</param>
		/// <param name="elementId">The current conduit to format the label for.</param>
		/// <param name="npm">The local NumericPresentationManager that stores the defaults to use for formatting.</param>
		/// <param name="conduitTypeField">The field that contains the conduit type.</param>
		/// <returns>The formatted shape label.</returns>
		public static string FormatConduitShapeLabel(
			string formatString,
			IField conduitBaseWidthField, 
			IField conduitCatalogIdField, 
			ISupportElementManager conduitCatalogElementManager,
			IField conduitDiameterField, 
			IField leftSideSlopeField,
			IField rightSideSlopeField, 
			IField conduitShapeField, 
			IField conduitSpanField,
			IField conduitRiseField,
			IField bottomRadiusField,
			IField triangleHeightField,
			IField exponentField,
			Unit diameterUnit,
			Unit elevationUnit,
			Unit sideSlopeUnit,
			Unit lengthUnit,
			Unit stationUnit,
			Unit widthUnit,
			int elementId,
			NumericPresentationManager npm,
			IField conduitTypeField)
		{
			// Passes null for the thickness field, which makes the full overload skip every
			// wall-thickness step.
			return FormatConduitShapeLabel(formatString, conduitBaseWidthField, conduitCatalogIdField, conduitCatalogElementManager, conduitDiameterField, leftSideSlopeField, rightSideSlopeField, conduitShapeField, conduitSpanField, conduitRiseField, bottomRadiusField, triangleHeightField, exponentField, diameterUnit, elevationUnit, sideSlopeUnit, lengthUnit,
				stationUnit, widthUnit, elementId, npm, conduitTypeField, null);
		}

		/// <summary>
		/// Builds the label in four stages. First, numbered placeholders replace the named tokens,
		/// and working units are set on each field. Next, for a catalog pipe with exactly one class
		/// size matching the conduit's size value, that size's dimensions, Manning's n and
		/// closed-section curve are copied, and the field variables are pointed at the catalog
		/// collection. Then the conduit's shape decides which values are checked, with missing ones
		/// getting field defaults written back to the conduit. Finally, string.Format fills the
		/// placeholders. The call writes to the conduit and the catalog.
		/// </summary>
		public static string FormatConduitShapeLabel(
			string formatString,
			IField conduitBaseWidthField, 
			IField conduitCatalogIdField, 
			ISupportElementManager conduitCatalogElementManager,
			IField conduitDiameterField, 
			IField leftSideSlopeField,
			IField rightSideSlopeField, 
			IField conduitShapeField, 
			IField conduitSpanField,
			IField conduitRiseField,
			IField bottomRadiusField,
			IField triangleHeightField,
			IField exponentField,
			Unit diameterUnit,
			Unit elevationUnit,
			Unit sideSlopeUnit,
			Unit lengthUnit,
			Unit stationUnit,
			Unit widthUnit,
			int elementId,
			NumericPresentationManager npm,
			IField conduitTypeField,
			IField conduitThicknessField)
		{
			// A null thickness field turns off every wall thickness unit setting and copy below.
			bool includingConduitThickness = conduitThicknessField != null;
			
			// Overwrites the shared static manager, so the formatter lookups below, and any
			// instance created earlier, use npm from now on.
			m_npm = npm;

            // Keeps the conduit's own id. elementId may later become a catalog id and then a class
            // size row id, while currentElementId stays the conduit used for writes and for the
            // shape switch.
            int currentElementId = elementId;

			string shape;
			string formattedConduitShapeLabel;

			int locationBegin = 0;
			int parameterCount = 0;

			// Each name's position in this list becomes its placeholder number. It must match the
			// position of the matching argument in the string.Format call at the end, so adding or
			// reordering a name needs the same change there.
			ArrayList parameterNames = new ArrayList();
			parameterNames.Add(ConduitShapeLabelFormatParameterNames.Shape);
			parameterNames.Add(ConduitShapeLabelFormatParameterNames.BaseWidth);
			parameterNames.Add(ConduitShapeLabelFormatParameterNames.CatalogElementLabel);
			parameterNames.Add(ConduitShapeLabelFormatParameterNames.Diameter);
			parameterNames.Add(ConduitShapeLabelFormatParameterNames.DiameterUnit);
			parameterNames.Add(ConduitShapeLabelFormatParameterNames.ElevationUnit);
			parameterNames.Add(ConduitShapeLabelFormatParameterNames.LeftSideSlope);
			parameterNames.Add(ConduitShapeLabelFormatParameterNames.LengthUnit);
			parameterNames.Add(ConduitShapeLabelFormatParameterNames.RightSideSlope);
			parameterNames.Add(ConduitShapeLabelFormatParameterNames.Rise);
			parameterNames.Add(ConduitShapeLabelFormatParameterNames.SideSlopeUnit);
			parameterNames.Add(ConduitShapeLabelFormatParameterNames.Span);
			parameterNames.Add(ConduitShapeLabelFormatParameterNames.IrrMaxDepth);
			parameterNames.Add(ConduitShapeLabelFormatParameterNames.IrrMaxWidth);
			parameterNames.Add(ConduitShapeLabelFormatParameterNames.BottomWidth);
			parameterNames.Add(ConduitShapeLabelFormatParameterNames.BottomRadius);
			parameterNames.Add(ConduitShapeLabelFormatParameterNames.TriangleHeight);
			parameterNames.Add(ConduitShapeLabelFormatParameterNames.Exponent);
			parameterNames.Add(ConduitShapeLabelFormatParameterNames.BottomWidth_Old);
			parameterNames.Add(ConduitShapeLabelFormatParameterNames.CatalogElementLabel_Old);
			parameterNames.Add(ConduitShapeLabelFormatParameterNames.DiameterUnit_Old);
			parameterNames.Add(ConduitShapeLabelFormatParameterNames.ElevationUnit_Old);
			parameterNames.Add(ConduitShapeLabelFormatParameterNames.LengthUnit_Old);
			parameterNames.Add(ConduitShapeLabelFormatParameterNames.RightSideSlope_Old);
			parameterNames.Add(ConduitShapeLabelFormatParameterNames.LeftSideSlope_Old);
			parameterNames.Add(ConduitShapeLabelFormatParameterNames.SideSlopeUnit_Old);
			parameterNames.Add(ConduitShapeLabelFormatParameterNames.IrrMaxDepth_Old);
			parameterNames.Add(ConduitShapeLabelFormatParameterNames.IrrMaxWidth);
			parameterNames.Add(ConduitShapeLabelFormatParameterNames.StationUnit);

			// Each pass replaces every occurrence of one name. Example: Diameter is the fourth
			// name, so parameterCount is 3 for it and each Diameter token in formatString becomes
			// {3}.
			foreach(string paramName in parameterNames)
			{
				// locationBegin is 0 on entry so the loop runs; it stops once IndexOf returns -1,
				// meaning no occurrence of this name is left.
				while (locationBegin > -1)
				{
					locationBegin = formatString.IndexOf(paramName);
					if(locationBegin > -1)
					{
						formatString = formatString.Remove(locationBegin, paramName.Length);
						string numberString = "{" + parameterCount.ToString(CultureInfo.InvariantCulture) + "}";
						formatString = formatString.Insert(locationBegin, numberString);
					}
				}
				// Reset so the next name's loop runs. parameterCount advances even when a name is
				// absent, which keeps numbers tied to list positions.
				locationBegin = 0;
				parameterCount++;
			}

			// Set the units for the given element:
            ((IUnitizedField)conduitBaseWidthField).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(lengthUnit);
            ((IUnitizedField)conduitDiameterField).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(diameterUnit);
            ((IUnitizedField)leftSideSlopeField).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(sideSlopeUnit);
            ((IUnitizedField)rightSideSlopeField).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(sideSlopeUnit);
            ((IUnitizedField)conduitSpanField).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(lengthUnit);
            ((IUnitizedField)conduitRiseField).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(lengthUnit);
            ((IUnitizedField)bottomRadiusField).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(lengthUnit);
            ((IUnitizedField)triangleHeightField).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(widthUnit);
			// Wall thickness is read in the length unit, like span and rise.
			if(includingConduitThickness)
			{
				((IUnitizedField)conduitThicknessField).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(lengthUnit);
			}
			
			// Stays empty unless the conduit is a complete catalog pipe with a positive integer
			// catalog id; the CatalogPipeType case below may replace it with preview text.
			string conduitCatalogElementLabel = string.Empty;
			object catalogId = conduitCatalogIdField.GetValue(elementId);
			bool validCatalogElement = false;

            // The "is int" test guards the unboxing cast. A catalog id of another type, or one
            // that is zero or less, leaves the label empty and skips the whole catalog copy below.
            if (
				((ConduitType)conduitTypeField.GetValue(elementId)) == ConduitType.COMPLETE_CatalogPipe && 
				catalogId is int && 
				((int)catalogId) > 0)
            {
				// Reads the catalog element's Label field with the catalog id, not the conduit id.
				conduitCatalogElementLabel = (string)conduitCatalogElementManager.ModelingElementField("Label").GetValue((int)catalogId);
				validCatalogElement = true;
            }

			// Set by the two helpers below from the conduit's own curves and, in the catalog
			// branch, set again from the catalog's curves.
			double catalogMaxDepth					= 0;
			double catalogMaxWidth					= 0;
			double catalogIrregularClosedMaxDepth	= 0;
			double catalogIrregularClosedMaxWidth	= 0;
			// The conduit manager of the catalog manager's data set; the conduit's irregular
			// curves and Manning's n fields are read and written through it.
			IDomainElementManager pem = conduitCatalogElementManager.DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager);
            // The conduit's own open irregular cross-section rows; the elevation and station
            // fields are indexed by row number, which is what the helper loops over.
            ICollectionFieldListManager cflmIrregularChannelDynamic = (ICollectionFieldListManager)(pem.DomainElementField("IrregularChannelCollection", "Physical").GetValue(elementId));
			IField irregularChannelElevationField = cflmIrregularChannelDynamic.Field("IrregularChannelCollection_Elevation");
			IField irregularChannelWidthField     = cflmIrregularChannelDynamic.Field("IrregularChannelCollection_Station");
			((IUnitizedField)irregularChannelElevationField).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(elevationUnit);
			((IUnitizedField)irregularChannelWidthField).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(stationUnit);
			// Sets depth to the elevation spread and width to the station spread, in the units
			// just set.
			GetIrregularChannelMaxDepthWidth(ref catalogMaxDepth, ref catalogMaxWidth, cflmIrregularChannelDynamic, irregularChannelElevationField as IUnitizedField, irregularChannelWidthField as IUnitizedField);

			// Same as above for the closed section's elevation-width curve, whose width comes out
			// as the largest width rather than a spread.
			ICollectionFieldListManager cflmElevationWidthDynamic = (ICollectionFieldListManager)(pem.DomainElementField("ElevationWidthCurve", "Physical").GetValue(elementId));
			IField elevationWidthElevationField = cflmElevationWidthDynamic.Field("ElevationWidthCurve_IrregClosedElevation");
			IField elevationWidthWidthField     = cflmElevationWidthDynamic.Field("ElevationWidthCurve_IrregClosedWidth");
			((IUnitizedField)elevationWidthElevationField).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(elevationUnit);
			((IUnitizedField)elevationWidthWidthField).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(widthUnit);
			GetIrregularClosedChannelMaxDepthWidth( ref catalogIrregularClosedMaxDepth, ref catalogIrregularClosedMaxWidth, cflmElevationWidthDynamic, elevationWidthElevationField as IUnitizedField, elevationWidthWidthField as IUnitizedField);

			// Formatters are chosen from the conduit field types before any catalog swap. For
			// depth and width they come from the open irregular channel fields unless the
			// IrregularClosedSectionType case replaces them.
			NumericFormatter baseWidthFormatter		= NumericPresentationManager[((IDomainField)conduitBaseWidthField).FieldType.NumericFormatterName];
			NumericFormatter diameterFormatter		= NumericPresentationManager[((IDomainField)conduitDiameterField).FieldType.NumericFormatterName];
			NumericFormatter leftSlopeFormatter		= NumericPresentationManager[((IDomainField)leftSideSlopeField).FieldType.NumericFormatterName];
			NumericFormatter rightSlopeFormatter	= NumericPresentationManager[((IDomainField)rightSideSlopeField).FieldType.NumericFormatterName];
			NumericFormatter spanFormatter			= NumericPresentationManager[((IDomainField)conduitSpanField).FieldType.NumericFormatterName];
			NumericFormatter riseFormatter			= NumericPresentationManager[((IDomainField)conduitRiseField).FieldType.NumericFormatterName];
			NumericFormatter depthFormatter			= NumericPresentationManager[((IDomainField)irregularChannelElevationField).FieldType.NumericFormatterName];
			NumericFormatter widthFormatter			= NumericPresentationManager[((IDomainField)irregularChannelWidthField).FieldType.NumericFormatterName];
			// Captured from the conduit's fields before the catalog branch reassigns the IField
			// variables, so every SetValue through these writes to the conduit. Moving these lines
			// after the branch would send the writes to the class size collection instead.
			IEditField conduitBaseWidthEditField = conduitBaseWidthField as IEditField;
			IEditField conduitDiameterEditField = conduitDiameterField as IEditField;
			IEditField leftSlopeEditField = leftSideSlopeField as IEditField;
			IEditField rightSlopeEditField = rightSideSlopeField as IEditField;
			IEditField conduitRiseEditField = conduitRiseField as IEditField;
			IEditField conduitSpanEditField = conduitSpanField as IEditField;
			IEditField bottomRadiusEditField = bottomRadiusField as IEditField;
			IEditField triangleHeightEditField = triangleHeightField as IEditField;
			IEditField exponentEditField = exponentField as IEditField;
			IEditField conduitThicknessEditField = conduitThicknessField as IEditField;

            if (validCatalogElement)
			{
				// The conduit's CatalogPipeType_CatalogPipeSize value is matched against the class
				// size Guid. An empty or null value skips the copy and leaves the conduit's own
				// dimensions in the label.
				IField curlabel = conduitCatalogElementManager.DomainDataSet.FieldManager.DomainElementField("CatalogPipeType_CatalogPipeSize", "Physical", "Conduit");
				string diameterFilter = (string)curlabel.GetValue(currentElementId);
				if (!string.IsNullOrEmpty(diameterFilter))
				{
					IField popField = conduitCatalogElementManager.SupportElementField("ClassSizeCollection");
					ICollectionFieldListManager cflm = (ICollectionFieldListManager)popField.GetValue((int)catalogId);
					IField guidField = cflm.Field("ClassSizeCollection_Guid");
					FilterContextCollection fcc = new FilterContextCollection();
					fcc.Add(guidField, ComparisonOperator.EqualTo, diameterFilter);
					// Selects the rows of this catalog element's class size collection whose Guid
					// equals that value.
					HmIDCollection tempIds = (HmIDCollection)(((ISelectableManager)cflm).SelectElementIDs(new SortContextCollection(), fcc));
					// Only a unique match is copied. Zero or several matches leave the conduit's
					// dimensions unchanged, though the label still shows the catalog label.
					if (tempIds.Count == 1)
					{
						// From here elementId is the catalog element id, used to read the
						// catalog's curves and Manning's n; it becomes the class size row id at
						// the end of this block.
						elementId = (int)catalogId;
						// The field variables now point at the class size collection, which is
						// indexed by row id. Their working units are set again further down
						// because these are different field objects.
						conduitBaseWidthField = cflm.Field("ClassSizeCollection_BottomWidth"); 
						conduitDiameterField = cflm.Field("ClassSizeCollection_InsideDiameter"); 
						leftSideSlopeField = cflm.Field("ClassSizeCollection_LeftSideSlope"); 
						rightSideSlopeField = cflm.Field("ClassSizeCollection_RightSideSlope"); 
						conduitRiseField = cflm.Field("ClassSizeCollection_Rise"); 
						conduitSpanField = cflm.Field("ClassSizeCollection_Span"); 
						bottomRadiusField = cflm.Field("ClassSizeCollection_BottomRadius"); 
						triangleHeightField = cflm.Field("ClassSizeCollection_RectTriangleTriangleHeight"); 
						exponentField = cflm.Field("ClassSizeCollection_PowerExponenet"); 
						
						if(includingConduitThickness)
						{
							conduitThicknessField = cflm.Field("ClassSizeCollection_WallWidth");
						}

						IField conduitCatalogShapeField = conduitCatalogElementManager.SupportElementField("CatalogConduitShape");
						// The support element type tells whether the catalog defines Manning's n
						// fields for this element.
						ISupportElementType irregClosedSupportElementType = conduitCatalogElementManager.DomainDataSet.DomainDataSetType().SupportElementType(conduitCatalogElementManager.SupportElementTypeID);

						// Replaces the open irregular channel depth and width with those of the
						// catalog element's curve.
						cflmIrregularChannelDynamic = (ICollectionFieldListManager)conduitCatalogElementManager.SupportElementField("IrregularChannelCollection").GetValue(elementId);
						irregularChannelElevationField = cflmIrregularChannelDynamic.Field("IrregularChannelCollection_Elevation");
						irregularChannelWidthField     = cflmIrregularChannelDynamic.Field("IrregularChannelCollection_Station");
						((IUnitizedField)irregularChannelElevationField).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(elevationUnit);
						((IUnitizedField)irregularChannelWidthField).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(widthUnit);
						GetIrregularChannelMaxDepthWidth(ref catalogMaxDepth, ref catalogMaxWidth, cflmIrregularChannelDynamic, irregularChannelElevationField as IUnitizedField, irregularChannelWidthField as IUnitizedField);
						
						// The matched class size row's own closed-section curve, read with that
						// row's id.
						IField irregClosedWidthDepthCurveField = cflm.Field("IrregClosedDepthWidthCurve");
						ICollectionFieldListManager cflm2 = (ICollectionFieldListManager)irregClosedWidthDepthCurveField.GetValue(tempIds[0]);
						IField irregClosedElevationField = cflm2.Field("IrregClosedDepthWidthCurve_IrregClosedElevation");
						IField irregClosedWidthField     = cflm2.Field("IrregClosedDepthWidthCurve_IrregClosedWidth");
						((IUnitizedField)irregClosedElevationField).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(elevationUnit);
						((IUnitizedField)irregClosedWidthField).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(widthUnit);

						cflmElevationWidthDynamic = (ICollectionFieldListManager)conduitCatalogElementManager.SupportElementField("ElevationWidthCurve").GetValue(elementId);
						elevationWidthElevationField = cflmElevationWidthDynamic.Field("ElevationWidthCurve_IrregClosedElevation");
						elevationWidthWidthField     = cflmElevationWidthDynamic.Field("ElevationWidthCurve_IrregClosedWidth");
						((IUnitizedField)elevationWidthElevationField).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(elevationUnit);
						((IUnitizedField)elevationWidthWidthField).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(widthUnit);
						// Overwrites the catalog element's elevation-width curve with the class
						// size's curve, so the max depth and width computed next come from the
						// matched size.
						CopyCatalogIrregularClosedChannel(conduitCatalogElementManager, elementId, cflm2, irregClosedElevationField, irregClosedWidthField, cflmElevationWidthDynamic, elevationWidthElevationField, elevationWidthWidthField);

						GetIrregularClosedChannelMaxDepthWidth
							(ref  catalogIrregularClosedMaxDepth, 
							 ref  catalogIrregularClosedMaxWidth,
							 cflmElevationWidthDynamic,
							 elevationWidthElevationField as IUnitizedField,
							 elevationWidthWidthField     as IUnitizedField);

						// Manning's n is copied from the catalog element onto the conduit only
						// when the catalog's support element type defines these fields.
						if (irregClosedSupportElementType.FieldTypeExists("BankChannelType_LeftManningsN"))
						{
							IEditField newLeftMannings = (conduitCatalogElementManager.SupportElementField("BankChannelType_LeftManningsN") as IEditField);
							IEditField newChannelMannings = (conduitCatalogElementManager.SupportElementField("BankChannelType_ChannelManningsN") as IEditField); 
							IEditField newRightMannings = (conduitCatalogElementManager.SupportElementField("BankChannelType_RightManningsN") as IEditField); 

							IEditField leftMannings = (pem.DomainElementField("BankChannelType_LeftManningsN", "Physical") as IEditField);
							IEditField channelMannings = (pem.DomainElementField("BankChannelType_ChannelManningsN", "Physical") as IEditField); 
							IEditField rightMannings = (pem.DomainElementField("BankChannelType_RightManningsN", "Physical") as IEditField); 

							leftMannings.SetValue(currentElementId, newLeftMannings.GetValue(elementId));
							channelMannings.SetValue(currentElementId, newChannelMannings.GetValue(elementId));
							rightMannings.SetValue(currentElementId, newRightMannings.GetValue(elementId));
						} // if there is a custom manning's n value associated with this class size.

						((IUnitizedField)leftSideSlopeField).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(sideSlopeUnit);
						((IUnitizedField)rightSideSlopeField).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(sideSlopeUnit);
						((IUnitizedField)conduitBaseWidthField).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(lengthUnit);
						((IUnitizedField)conduitSpanField).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(lengthUnit);
						((IUnitizedField)conduitRiseField).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(lengthUnit);
						((IUnitizedField)conduitDiameterField).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(diameterUnit);
						((IUnitizedField)bottomRadiusField).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(lengthUnit);
						((IUnitizedField)triangleHeightField).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(widthUnit);
						if(includingConduitThickness)
						{
							((IUnitizedField)conduitThicknessField).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(lengthUnit);
						}
						
						// newid is the matched class size row. Each dimension is read from it in
						// the working units just set and written onto the conduit through the edit
						// fields captured earlier.
						int newid = tempIds[0];
						conduitBaseWidthEditField.SetValue(currentElementId, conduitBaseWidthField.GetValue(newid));
						conduitDiameterEditField.SetValue(currentElementId, conduitDiameterField.GetValue(newid));
						leftSlopeEditField.SetValue(currentElementId, leftSideSlopeField.GetValue(newid));
						rightSlopeEditField.SetValue(currentElementId, rightSideSlopeField.GetValue(newid));
						conduitRiseEditField.SetValue(currentElementId, conduitRiseField.GetValue(newid));
						conduitSpanEditField.SetValue(currentElementId, conduitSpanField.GetValue(newid));
						bottomRadiusEditField.SetValue(currentElementId, bottomRadiusField.GetValue(newid));
						triangleHeightEditField.SetValue(currentElementId, triangleHeightField.GetValue(newid));
						exponentEditField.SetValue(currentElementId, exponentField.GetValue(newid));
						if(includingConduitThickness)
						{
							conduitThicknessEditField.SetValue(currentElementId, conduitThicknessField.GetValue(newid));
						}
						elementId = newid; // reassigned because of direct reads in the label generation for dynamic fields.
					} // only one class size with specified diameter
				}
			} // catalog type link.

			// NaN marks a value the shape case did not read. Only radius, triHeight and
			// powerExponent go into string.Format as raw doubles, and depth and width go in
			// through formatters. The others serve only the NaN checks, because the label strings
			// are read from the fields again.
			double diameter			= Double.NaN;
			double span				= Double.NaN;
			double rise				= Double.NaN;
			double depth			= Double.NaN;
			double width			= Double.NaN;
			double radius			= Double.NaN;
			double triHeight		= Double.NaN;
			double powerExponent	= Double.NaN;
			
			// Stays empty if the shape matches no case, which leads to the text key
			// "conduitshape_".
			string shapeLabel = string.Empty;

            // The shape is read from the conduit itself. In each case, a value read as NaN gets
            // the field's DefaultValue written to the conduit; when no class size was copied, the
            // label reads below see that default.
            switch ((ConduitShapeType)conduitShapeField.GetValue(currentElementId))
			{
				// Shapes sized by span and rise: both are checked.
				case ConduitShapeType.BoxPipeType:
				case ConduitShapeType.EllipticalPipeType:
				case ConduitShapeType.PipeArchType:
				case ConduitShapeType.ModBasketHandlePipeType:
				case ConduitShapeType.ParabolicChannel:
				case ConduitShapeType.TriangularChannel:
				case ConduitShapeType.RectangularChannel:
				case ConduitShapeType.Arch:
					span =  ((IUnitizedField)conduitSpanEditField).GetDoubleValue(currentElementId);
					rise =	((IUnitizedField)conduitRiseEditField).GetDoubleValue(currentElementId);
					if (Double.IsNaN(rise))
					{
						conduitRiseEditField.SetValue(currentElementId, conduitRiseEditField.DefaultValue);
					}
					if (Double.IsNaN(span))
					{
						conduitSpanEditField.SetValue(currentElementId, conduitSpanEditField.DefaultValue);
					}
					shapeLabel = ((ConduitShapeType)conduitShapeField.GetValue(currentElementId)).ToString();
					break;
				// Shapes sized by rise alone.
				case ConduitShapeType.BasketHandlePipeType:
				case ConduitShapeType.HorseshoePipeType:
				case ConduitShapeType.EggPipeType:
				case ConduitShapeType.SemiEllipsePipeType:
				case ConduitShapeType.SemiCircularPipeType:
				case ConduitShapeType.CatenaryPipeType:
				case ConduitShapeType.GothicPipeType:
					rise =	((IUnitizedField)conduitRiseEditField).GetDoubleValue(currentElementId);
					if (Double.IsNaN(rise))
					{
						conduitRiseEditField.SetValue(currentElementId, conduitRiseEditField.DefaultValue);
					}
					shapeLabel = ((ConduitShapeType)conduitShapeField.GetValue(currentElementId)).ToString();
					break;
				// Also checks bottom radius. The label receives the radius as read here, before
				// any default is written.
				case ConduitShapeType.RectRoundChannelType:
					rise    = ((IUnitizedField)conduitRiseEditField).GetDoubleValue(currentElementId);
					span    = ((IUnitizedField)conduitSpanEditField).GetDoubleValue(currentElementId);
					radius  = ((IUnitizedField)bottomRadiusEditField).GetDoubleValue(currentElementId);
					if (Double.IsNaN(rise))
					{
						conduitRiseEditField.SetValue(currentElementId, conduitRiseEditField.DefaultValue);
					}
					if (Double.IsNaN(span))
					{
						conduitSpanEditField.SetValue(currentElementId, conduitSpanEditField.DefaultValue);
					}
					if (Double.IsNaN(radius))
					{
						bottomRadiusEditField.SetValue(currentElementId, bottomRadiusEditField.DefaultValue);
					}
					shapeLabel = ((ConduitShapeType)conduitShapeField.GetValue(currentElementId)).ToString();
					break;
				// Also checks triangle height. The label receives it as read here, before any
				// default is written.
				case ConduitShapeType.RectTriangleChannelType:
					rise      = ((IUnitizedField)conduitRiseEditField).GetDoubleValue(currentElementId);
					span      = ((IUnitizedField)conduitSpanEditField).GetDoubleValue(currentElementId);
					triHeight = ((IUnitizedField)triangleHeightEditField).GetDoubleValue(currentElementId);
					if (Double.IsNaN(rise))
					{
						conduitRiseEditField.SetValue(currentElementId, conduitRiseEditField.DefaultValue);
					}
					if (Double.IsNaN(span))
					{
						conduitSpanEditField.SetValue(currentElementId, conduitSpanEditField.DefaultValue);
					}
					if (Double.IsNaN(triHeight))
					{
						triangleHeightEditField.SetValue(currentElementId, triangleHeightEditField.DefaultValue);
					}
					shapeLabel = ((ConduitShapeType)conduitShapeField.GetValue(currentElementId)).ToString();
					break;
				// Also checks the exponent. The label receives it as read here, before any default
				// is written.
				case ConduitShapeType.PowerChannelType:
					rise      = ((IUnitizedField)conduitRiseEditField).GetDoubleValue(currentElementId);
					span      = ((IUnitizedField)conduitSpanEditField).GetDoubleValue(currentElementId);
					powerExponent = ((IUnitizedField)exponentEditField).GetDoubleValue(currentElementId);
					if (Double.IsNaN(rise))
					{
						conduitRiseEditField.SetValue(currentElementId, conduitRiseEditField.DefaultValue);
					}
					if (Double.IsNaN(span))
					{
						conduitSpanEditField.SetValue(currentElementId, conduitSpanEditField.DefaultValue);
					}
					if (Double.IsNaN(powerExponent))
					{
						exponentEditField.SetValue(currentElementId, exponentEditField.DefaultValue);
					}
					shapeLabel = ((ConduitShapeType)conduitShapeField.GetValue(currentElementId)).ToString();
					break;
				// The label's max depth and width come from the open irregular channel curve.
				case ConduitShapeType.IrregularChannelType:
					depth = catalogMaxDepth;
					width = catalogMaxWidth;
					shapeLabel = ((ConduitShapeType)conduitShapeField.GetValue(currentElementId)).ToString();
					break;
			  	// Switches depth and width to the closed elevation-width curve, including its
			  	// formatters and units. stationUnit is replaced with widthUnit, so the StationUnit
			  	// placeholder shows the width unit's label.
			  	case ConduitShapeType.IrregularClosedSectionType:
					depthFormatter = NumericPresentationManager[((IDomainField)elevationWidthElevationField).FieldType.NumericFormatterName];
					widthFormatter = NumericPresentationManager[((IDomainField)elevationWidthWidthField).FieldType.NumericFormatterName];
					irregularChannelElevationField = elevationWidthElevationField;
					irregularChannelWidthField = elevationWidthWidthField;
					depth = catalogIrregularClosedMaxDepth;
					width = catalogIrregularClosedMaxWidth;
					stationUnit = widthUnit;
					shapeLabel = ((ConduitShapeType)conduitShapeField.GetValue(currentElementId)).ToString();
					break;
			 	// Only the diameter is checked.
			 	case ConduitShapeType.CircularPipeType:
					diameter = ((IUnitizedField)conduitDiameterEditField).GetDoubleValue(currentElementId);
					if (Double.IsNaN(diameter))
					{
						conduitDiameterEditField.SetValue(currentElementId, conduitDiameterEditField.DefaultValue);
					}
					shapeLabel = ((ConduitShapeType)conduitShapeField.GetValue(currentElementId)).ToString();
					break;
				// Diameter and span are cleared on the conduit before reading, so span is read as
				// NaN. Rise, both side slopes and bottom width get defaults when missing.
				case ConduitShapeType.TrapezoidalChannel:
					conduitDiameterEditField.SetValue(currentElementId, Double.NaN);
					conduitSpanEditField.SetValue(currentElementId, Double.NaN);
					
					rise = ((IUnitizedField)conduitRiseEditField).GetDoubleValue(currentElementId);
					span = ((IUnitizedField)conduitSpanEditField).GetDoubleValue(currentElementId);
					double leftSlope  = ((IUnitizedField)leftSlopeEditField).GetDoubleValue(currentElementId);
					double rightSlope = ((IUnitizedField)rightSlopeEditField).GetDoubleValue(currentElementId);
					double bottomWidth = ((IUnitizedField)conduitBaseWidthEditField).GetDoubleValue(currentElementId);

					if (Double.IsNaN(rise))
					{
						conduitRiseEditField.SetValue(currentElementId, conduitRiseEditField.DefaultValue);
					}

					if (Double.IsNaN(leftSlope))
					{
						leftSlopeEditField.SetValue(currentElementId, leftSlopeEditField.DefaultValue);
					}
					if (Double.IsNaN(rightSlope))
					{
						rightSlopeEditField.SetValue(currentElementId, rightSlopeEditField.DefaultValue);
					}
					if (Double.IsNaN(bottomWidth))
					{
						conduitBaseWidthEditField.SetValue(currentElementId, conduitBaseWidthEditField.DefaultValue);
					}
					shapeLabel = ((ConduitShapeType)conduitShapeField.GetValue(currentElementId)).ToString();
					break;
				// Only the shape name, with no value checks.
				case ConduitShapeType.VirtualType:
					shapeLabel = ((ConduitShapeType)conduitShapeField.GetValue(currentElementId)).ToString();
					break;
		  		// Shape name plus preview text in place of the catalog label.
		  		case ConduitShapeType.CatalogPipeType:
					shapeLabel = ((ConduitShapeType)conduitShapeField.GetValue(currentElementId)).ToString();
					conduitCatalogElementLabel = TextManager.Current["conduitCatalogElementLabelPreview"];
					break;
			}

			// Replace the catalog label and shape labels with new versions.
			shape = TextManager.Current["conduitshape_" + shapeLabel.ToLowerInvariant()];
			// The shape text key is "conduitshape_" plus the lower-case enum name, for example
			// conduitshape_circularpipetype. Each value is read at elementId, which is the conduit
			// id or, after a class size copy, that size's row id. It is formatted in the unit at
			// its field's working index.
			string localConduitBaseWidth	= baseWidthFormatter.StringFromDoubleUnit(((IUnitizedField)conduitBaseWidthField).GetDoubleValue(elementId), UnitConversionManager.Current.UnitAt(((IUnitizedField)conduitBaseWidthField).WorkingUnitIndex));
			string localConduitDiameter		= diameterFormatter.StringFromDoubleUnit(((IUnitizedField)conduitDiameterField).GetDoubleValue(elementId), UnitConversionManager.Current.UnitAt(((IUnitizedField)conduitDiameterField).WorkingUnitIndex));
			string localLeftSideSlope		= leftSlopeFormatter.StringFromDoubleUnit(((IUnitizedField)leftSideSlopeField).GetDoubleValue(elementId), UnitConversionManager.Current.UnitAt(((IUnitizedField)leftSideSlopeField).WorkingUnitIndex));
			string localRightSideSlope		= rightSlopeFormatter.StringFromDoubleUnit(((IUnitizedField)rightSideSlopeField).GetDoubleValue(elementId), UnitConversionManager.Current.UnitAt(((IUnitizedField)rightSideSlopeField).WorkingUnitIndex));
			string localConduitRise			= riseFormatter.StringFromDoubleUnit(((IUnitizedField)conduitRiseField).GetDoubleValue(elementId), UnitConversionManager.Current.UnitAt(((IUnitizedField)conduitRiseField).WorkingUnitIndex));
			string localConduitSpan			= spanFormatter.StringFromDoubleUnit(((IUnitizedField)conduitSpanField).GetDoubleValue(elementId), UnitConversionManager.Current.UnitAt(((IUnitizedField)conduitSpanField).WorkingUnitIndex));
			// Depth and width are the computed values, shown in the units of whichever irregular
			// fields the shape case left in place.
			string localConduitMaxDepth		= depthFormatter.StringFromDoubleUnit(depth, UnitConversionManager.Current.UnitAt(((IUnitizedField)irregularChannelElevationField).WorkingUnitIndex));
			string localConduitMaxWidth		= widthFormatter.StringFromDoubleUnit(width, UnitConversionManager.Current.UnitAt(((IUnitizedField)irregularChannelWidthField).WorkingUnitIndex));

			// Argument order mirrors parameterNames: shape is {0}, base width {1}, catalog label
			// {2}, diameter {3}, and so on up to {28}, which gets the station unit's full Label
			// rather than its ShortLabel. Base width fills {1}, {14} and {18}. Radius, triangle
			// height and exponent use string.Format's own double formatting in the current
			// culture.
			formattedConduitShapeLabel = string.Format
			(
				formatString,
				shape,
				localConduitBaseWidth,
				conduitCatalogElementLabel,
				localConduitDiameter,
				diameterUnit.ShortLabel,
				elevationUnit.ShortLabel,
				localLeftSideSlope,
				lengthUnit.ShortLabel,
				localRightSideSlope,
				localConduitRise,
				sideSlopeUnit.ShortLabel,
				localConduitSpan,
				localConduitMaxDepth,
                localConduitMaxWidth,
				localConduitBaseWidth,
				radius,
				triHeight,
				powerExponent,
				localConduitBaseWidth,
				conduitCatalogElementLabel,
				diameterUnit.ShortLabel,
				elevationUnit.ShortLabel,
				lengthUnit.ShortLabel,
				localRightSideSlope,
				localLeftSideSlope,
				sideSlopeUnit.ShortLabel,
				localConduitMaxDepth,
				localConduitMaxWidth,
				stationUnit.Label
			);

			return formattedConduitShapeLabel;
        }

		/// <summary>
		/// -1 means no shape filter.
		/// </summary>
		public void CalculatePipeInventory()
		{
			CalculatePipeInventory(-1);
		}

		/// <summary>
		/// A value above -1 limits the inventory to conduits whose ConduitShape equals it. Results
		/// are left in Materials, ShapeLabels, Counts and PipeLengths.
		/// </summary>
		public void CalculatePipeInventory(int conduitShape)
		{
			GetAllDictionaries(conduitShape);
		}

		/// <summary>
		/// maxDepth gets the spread between the lowest and highest elevation over all rows, and
		/// maxWidth the spread between the lowest and highest station. Example: elevations 2, 5, 3
		/// and stations 0, 10, 4 give depth 3 and width 10. An empty collection gives 0 for both.
		/// </summary>
		public static void GetIrregularChannelMaxDepthWidth(ref double maxDepth, ref double maxWidth, ICollectionFieldListManager collectionFieldListManager, IUnitizedField unitizedFieldDepth, IUnitizedField unitizedFieldWidth)
		{
			if (collectionFieldListManager.Count == 0)
			{
				maxWidth = 0;
				maxDepth = 0;
				return;
			}
           
			// Start at the opposite extremes so the first row sets both minimum and maximum. A NaN
			// value fails every comparison and so changes neither.
			double tempDepthMin = double.MaxValue;
			double tempDepthMax = double.MinValue;
			double tempWidthMin = double.MaxValue;
			double tempWidthMax = double.MinValue;

			// Rows are addressed by index 0 to Count-1, the numbering the field getters take.
			for (int ix = 0; ix < collectionFieldListManager.Count; ix++)
			{
				double tempDepth = unitizedFieldDepth.GetDoubleValue(ix);
				double tempWidth = unitizedFieldWidth.GetDoubleValue(ix);
		
				if (tempDepth < tempDepthMin) { tempDepthMin = tempDepth; }
				if (tempDepth > tempDepthMax) { tempDepthMax = tempDepth; }
				if (tempWidth < tempWidthMin) { tempWidthMin = tempWidth; }
				if (tempWidth > tempWidthMax) { tempWidthMax = tempWidth; }
			}

			// Abs keeps the spread non-negative.
			maxDepth = Math.Abs(tempDepthMax - tempDepthMin);
			maxWidth = Math.Abs(tempWidthMax - tempWidthMin);
		}

		/// <summary>
		/// Depth is the elevation spread as in the open channel helper, but maxWidth is the
		/// absolute value of the largest width, not a spread. Example: widths 0, 4, 6, 4, 0 give 6.
		/// An empty collection gives 0 for both.
		/// </summary>
		public static void GetIrregularClosedChannelMaxDepthWidth(ref double maxDepth, ref double maxWidth, ICollectionFieldListManager collectionFieldListManager, IUnitizedField unitizedFieldDepth, IUnitizedField unitizedFieldWidth)
		{
			if (collectionFieldListManager.Count == 0)
			{
				maxWidth = 0;
				maxDepth = 0;
				return;
			}
           
			double tempDepthMin = double.MaxValue;
			double tempDepthMax = double.MinValue;
			double tempWidthMax = double.MinValue;

			for (int ix = 0; ix < collectionFieldListManager.Count; ix++)
			{
				double tempDepth = unitizedFieldDepth.GetDoubleValue(ix);
				double tempWidth = unitizedFieldWidth.GetDoubleValue(ix);
		
				if (tempDepth < tempDepthMin) { tempDepthMin = tempDepth; }

				if (tempDepth > tempDepthMax) { tempDepthMax = tempDepth; }

				if (tempWidth > tempWidthMax) { tempWidthMax = tempWidth; }
			}

			maxDepth = Math.Abs(tempDepthMax - tempDepthMin);
			maxWidth = Math.Abs(tempWidthMax);
		}

		/// <summary>
		/// Valid after CalculatePipeInventory has run.
		/// </summary>
		public int NumberOfMaterials
		{
			get
			{
				return m_materials.Count;
			}
		}
		/// <summary>
		/// Returns the list the class itself adds to, not a copy; changes made by callers alter the
		/// lookups in GetMaterialIndex.
		/// </summary>
		public ArrayList MaterialsLowerCase
		{
			get
			{
				return m_materialsLowCase;
			}
		}
		public int NumberOfShapeLabels
		{
			get
			{
				return m_shapeLabels.Count;
			}
		}

		public ArrayList Materials
		{
			get
			{
				return m_materials;
			}
		}
		public ArrayList ShapeLabels
		{
			get
			{
				return m_shapeLabels;
			}
		}
		public ArrayList Counts
		{
			get
			{
				return m_counts;
			}
		}
		/// <summary>
		/// The public setter replaces the table; GetAllDictionaries allocates a new one on each
		/// run.
		/// </summary>
		public double[ , ] PipeLengths
		{
			get
			{
				return m_pipeLengths;
			}
			set
			{
				m_pipeLengths = value;
			}
		}
		#endregion

		#region Private Methods

		/// <summary>
		/// Selects the conduits, loads their values into the maps, builds the material and
		/// shape-label lists, and then sums lengths into PipeLengths.
		/// </summary>
		private void GetAllDictionaries(int conduitShape)
		{
			m_pipeManager = m_domainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager);
            IField pipeActiveField = m_pipeManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
            IField conduitShapeField = m_pipeManager.DomainElementField("ConduitShape", "Physical");

			// The active filter is always applied; the shape filter is added only when a shape is
			// given.
			FilterContextCollection fcc = new FilterContextCollection();
            fcc.Add(pipeActiveField, ComparisonOperator.EqualTo, true);
        
			if (conduitShape > -1)
				fcc.Add(conduitShapeField, ComparisonOperator.EqualTo, conduitShape);
			
			// The delayed id collection is disposed when the block ends, so every per-id map is
			// filled inside it.
			using(IHmIDDelayedCollection delayedIds = m_pipeManager.SelectElementIDs(new SortContextCollection(), fcc)) { HmIDCollection idc = (HmIDCollection)delayedIds;
            
				// Active flags for the selected ids, reachable through ActivePipeMap.
				m_pipeActiveDic = (IHmIDToObjectDictionary)pipeActiveField.GetValues(idc);

				IField materialField = m_pipeManager.DomainElementField("Physical_Material", "Physical");
				m_materialDic = (IHmIDToObjectDictionary)materialField.GetValues(idc);

				IField shapeLabelField = m_pipeManager.DomainElementField("Physical_ConduitShapeLabel", "Physical");
				m_shapeLabelsDic = (IHmIDToObjectDictionary)shapeLabelField.GetValues(idc);

				IField barrelsField = m_pipeManager.DomainElementField("Physical_NumberOfBarrels", "Physical");
				m_barrelsDic = (IHmIDToObjectDictionary)barrelsField.GetValues(idc);
            
				// Length is read in feet, so PipeLengths cells are in feet whatever unit the
				// project displays.
				IUnitizedField lengthField = StandardFieldNameLibrary.GetUnifiedLengthField((int)DomainElementType.ConduitElementManager, m_domainDataSet);
				lengthField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
				m_lengthDic = (IHmIDToDoubleDictionary)lengthField.GetValues(idc);

				// Both lists must exist before the table is sized from their counts and before the
				// index lookups below.
				GetAllMaterials();
				GetAllUniqueDiameters();

				// A new zero-filled table on each run; a shape and material pair that no conduit
				// has stays 0.
				PipeLengths = new double[NumberOfShapeLabels, NumberOfMaterials];
            
				IDictionaryEnumerator materialEnumerator = MaterialMap.GetEnumerator();
				while (materialEnumerator.MoveNext()) 
				{
					int    key         = (int   )materialEnumerator.Key;
					string material    = (string)materialEnumerator.Value;

					if (material == null)
					{
						material = NullMaterial;
					}
					// A blank or "None" material is renamed the same way as in GetAllMaterials, so
					// it is found in the list.
					if (material.Length == 0 || material == TextManager.Current["hfe.None"])
					{
						material = TextManager.Current["UnassignedConduitMaterial"];
					}

					// The label may be null here. GetShapeLabelIndex then finds no match and
					// returns 0, and the empty label that GetAllUniqueDiameters stores for null
					// sorts ahead of non-empty labels, so such conduits land in row 0.
					string shapeLabel = (string) ShapeLabelsMap[key];
					double length     = (double) LengthMap[key];
					int shapeLabelIndex = GetShapeLabelIndex(shapeLabel);
					int materialIndex   = GetMaterialIndex(material);
					int barrels = (int)BarrelsMap[key];
					// Example: a 120 ft conduit with 3 barrels adds 360 to its cell.
					length *= barrels;
					PipeLengths[shapeLabelIndex, materialIndex] += length;
				} // foreach member of the material dictionary.
			} // end using IDC
		} 
		
		/// <summary>
		/// Builds the distinct material list. Null becomes the noNameMaterial text, and an empty
		/// value or the hfe.None text becomes the UnassignedConduitMaterial text.
		/// </summary>
		private void GetAllMaterials()
		{
			IDictionaryEnumerator materialEnumerator = MaterialMap.GetEnumerator();
			while (materialEnumerator.MoveNext()) 
			{
				int    key         = (int)materialEnumerator.Key;

				string material    = string.Empty;

                if (materialEnumerator.Value != null)
                {
                    material = (string)materialEnumerator.Value;
                }
                else
                {
                    material = NullMaterial;
                }

				if (material.Length == 0)
				{
					material = TextManager.Current["UnassignedConduitMaterial"];
				}

				if (material == TextManager.Current["hfe.None"])
				{
					material = TextManager.Current["UnassignedConduitMaterial"];
				}

				// The uniqueness key is trimmed and lower-case, so "Concrete" and " concrete"
				// count once; the first spelling seen is the one kept for display.
				string lowerCaseMaterial = material.Trim().ToLowerInvariant();

				if (false == MaterialsLowerCase.Contains(lowerCaseMaterial))
				{
					MaterialsLowerCase.Add(lowerCaseMaterial);
					Materials.Add(material);
				}
			} // while enumerating material map

			if (Materials.Count > 0)
			{
				string[] mat       = (string[])Materials          .ToArray(typeof(string));
				string[] matLow    = (string[])MaterialsLowerCase .ToArray(typeof(string));
      
				// Sorts the display names and moves the lower-case keys in step, so index i names
				// the same material in both lists.
				Array.Sort(mat, matLow);

				Materials.Clear();
				Materials.AddRange(mat);

				MaterialsLowerCase.Clear();
				MaterialsLowerCase.AddRange(matLow);
			}

		}
		/// <summary>
		/// Builds the sorted shape-label list and, for each label, the number of ids stored once
		/// per barrel. Null labels are grouped under the empty string.
		/// </summary>
		private void GetAllUniqueDiameters()
		{
			// Populates a dictionary with keys shape label and values element ids
			
			m_shapeLabelToIdsDic = new Hashtable(ShapeLabelsMap.Count);
			
			IDictionaryEnumerator shapeLabelEnumerator = ShapeLabelsMap.GetEnumerator();
			while (shapeLabelEnumerator.MoveNext()) 
			{
				int key = (int)shapeLabelEnumerator.Key;

				string shapeLabelKey = (string)shapeLabelEnumerator.Value;
				if (shapeLabelKey == null)
				{
					shapeLabelKey = string.Empty;
				}
				// Both branches add the id once per barrel; the else branch only creates the
				// collection first. Example: a label on two conduits with 1 and 2 barrels holds
				// three ids and gets a count of 3.
				if (ShapeLabelToIdMap.Contains(shapeLabelKey))
				{
					int barrels = (int)BarrelsMap[key];
					// A barrel count of 0 adds no id, but the label is still listed, with a count
					// of 0.
					for (int i = 0; i < barrels; i++)
					{
						((HmIDCollection)ShapeLabelToIdMap[shapeLabelKey]).Add(key);
					}
				}
				else
				{
					ShapeLabelToIdMap[shapeLabelKey] = new HmIDCollection();
					int barrels = (int)BarrelsMap[key];
					for (int i = 0; i < barrels; i++)
					{
						((HmIDCollection)ShapeLabelToIdMap[shapeLabelKey]).Add(key);
					}
				}

				if (!ShapeLabels.Contains(shapeLabelKey))
				{
					ShapeLabels.Add(shapeLabelKey);
				}
			} // end while enumerating shape label map.

			// Sorted before the counts are built so that Counts lines up with ShapeLabels index
			// for index.
			ShapeLabels.Sort();

			// Replaces the counts list, so Counts reflects only this run's labels.
			m_counts = new ArrayList(ShapeLabels.Count);

			foreach (string shapeLabel in ShapeLabels)
			{
				int cnt = ((HmIDCollection)ShapeLabelToIdMap[shapeLabel]).Count;
				Counts.Add(cnt);
			}
		}

		/// <summary>
		/// Returns the position of the trimmed, lower-case lookup string in MaterialsLowerCase. It
		/// returns 0 when nothing matches, which puts that length under the first sorted material.
		/// </summary>
		private int GetMaterialIndex(string material)
		{
			string lookupString = string.Empty;

			if (material == null)
			{
				// Look for material with null value
				lookupString = NullMaterial;
			}
			else
			{
				lookupString = material;
			}
			if (material.Length == 0)
			{
				// Look for material with null ("none") value
				material = TextManager.Current["noneString"];
			}
			// Linear scan; the list is short, holding one entry per distinct material.
			for (int i = 0; i < MaterialsLowerCase.Count; i++)
			{
				if (lookupString.Trim().ToLowerInvariant().Equals((string)MaterialsLowerCase[i]))
				{
					return i;
				}
			}
			return 0;
		}
		/// <summary>
		/// Exact, case-sensitive match against ShapeLabels; returns 0 when nothing matches.
		/// </summary>
		private int GetShapeLabelIndex(string shapeLabel)
		{
			for (int i = 0; i < ShapeLabels.Count; i++)
			{
				string shapeLabelThis = (string)ShapeLabels[i];
				if (shapeLabelThis == shapeLabel)
				{
					return i;
				}
			}
			return 0;
		}

		/// <summary>
		/// Replaces all rows of cflm with copies of the source's elevation and width rows. It then
		/// stores cflm as the ElevationWidthCurve of catalog element elementId.
		/// </summary>
		private static void CopyCatalogIrregularClosedChannel(ISupportElementManager conduitCatalogElementManager, int elementId, ICollectionFieldListManager source, IField sourceElevationField, IField sourceWidthField, ICollectionFieldListManager cflm, IField elevationField, IField widthField)
		{
			// Remove dynamic field values
			while (cflm.Count > 0)
			{
				// Deleting row 0 until the count reaches 0 empties the collection whatever its
				// size.
				cflm.Delete(0);
			}
			// Copy values from catalog fields to dynamic fields
			for (int i = 0; i < source.Count; i++)
			{
				// Add returns the new row's index, which the two writes below use.
				int newItem = cflm.Add();
				((IEditField)elevationField).SetValue(newItem, sourceElevationField.GetValue(i));
				((IEditField)widthField)    .SetValue(newItem, sourceWidthField    .GetValue(i));
			}
			// Writes the refilled collection back so the catalog element keeps the copied curve.
			IEditField cflmField = (conduitCatalogElementManager.SupportElementField("ElevationWidthCurve") as IEditField);
			cflmField.SetValue(elementId, cflm);
		}

		#endregion

		#region Private Properties

		/// <summary>
		/// Static so the static label formatter can reach it; it returns whichever manager was set
		/// last.
		/// </summary>
		private static NumericPresentationManager NumericPresentationManager
		{
			get
			{
				return m_npm;
			}
		}

		/// <summary>
		/// Looked up once per instance and then cached.
		/// </summary>
		private string NullMaterial
		{
			get
			{
				if (m_nullMaterial == null)
				{
					m_nullMaterial = TextManager.Current["noNameMaterial"];
				}
				return m_nullMaterial;
			}
		}

		private IHmIDToObjectDictionary MaterialMap
		{
			get
			{
				return m_materialDic;
			}
		}
		private IHmIDToObjectDictionary ShapeLabelsMap
		{
			get
			{
				return m_shapeLabelsDic;
			}
		}
		private IHmIDToObjectDictionary BarrelsMap
		{
			get
			{
				return m_barrelsDic;
			}
		}
		private IHmIDToDoubleDictionary LengthMap
		{
			get
			{
				return m_lengthDic;
			}
		}
		private IDictionary ShapeLabelToIdMap
		{
			get
			{
				return m_shapeLabelToIdsDic;
			}
		}
		/// <summary>
		/// Active flag map from the most recent inventory run.
		/// </summary>
		private IHmIDToObjectDictionary ActivePipeMap
		{
			get
			{
				return m_pipeActiveDic;
			}
		}
		private IDomainElementManager PipeManager
		{
			get
			{
				return m_pipeManager;
			}
		}

		#endregion
	} // class StormSewerPipeInventoryCalculator
}
