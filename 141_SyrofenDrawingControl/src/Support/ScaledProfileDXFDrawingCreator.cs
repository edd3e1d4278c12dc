/*
 * Converts a scaled profile drawing data object into DXF entities: grid lines with value labels
 * and axis titles, open polylines, closed polygons, multi-line text blocks, a title and, when a
 * second data object is supplied, an annotation table below the horizontal axis with row headers
 * and separator lines. CreateDXFFile fixes the order. The grid is written first because it yields
 * the scaled minY and maxY that later place the annotation table and size its vertical separators.
 * Each writer scales its points with inherited helpers, adds an offset, adds entities to one
 * shared DXFWriter and lowers a shared bottomLeftBasePoint passed by ref. Nothing reaches disk
 * until writer.Write() runs at the end, and its result is returned.
 */
using System;
using System.Globalization;
using System.Text;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Support.Export.DXFWriter;
using Syrofen.Framework.Support.Export.DXFWriter.Shapes;
using Syrofen.Framework.Windows.Forms.Steema.Tools.Profiling;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Drawing.Control.Support
{
   /// <summary>
   /// Builds on ScaledProfileDrawingCreatorBase, whose inherited members (ScalePoint, ScaleValueX,
   /// ScaleValueY, ScaleValueXArray, ConvertToUnit, CalculateIncrementalValuesInclusive,
   /// BreakStringIntoLines and IsSI) do the scaling, unit conversion and line splitting used
   /// throughout.
   /// </summary>
   public class ScaledProfileDXFDrawingCreator : ScaledProfileDrawingCreatorBase
   {
      
      #region Private readonly members

      /// <summary>
      /// Line pitch for multi-line text is this value times the text scale; at the default scale
      /// 4.0 and a factor of 1 the lines are 8 units apart.
      /// </summary>
      private const double VERTICAL_TEXT_SPACING_INCREMENT = 2.0;
      /// <summary>
      /// Line weight is (width - 1) times this value, so width 1 gives weight 0 and width 3 gives
      /// 0.2.
      /// </summary>
      private const double POLYLINE_SCALE_INCREMENT = .1;
      private const double POLYGON_SCALE_INCREMENT = .1;

      /// <summary>
      /// Distance of the title above Extents.Top in data units, multiplied by the feet conversion
      /// factor before the point is scaled.
      /// </summary>
      private const double TITLE_VERTICAL_DISTANCE_ABOVE_PROFILE = 10.0;

      /// <summary>
      /// Base text scale for grid labels and text blocks; axis titles use 1.5 times this value and
      /// the main title uses a literal 8.0, all multiplied by the feet conversion factor.
      /// </summary>
      private const double DEFAULT_TEXT_SCALE = 4.0;
      /// <summary>
      /// Gap between a grid line end and its value label after scaling; CreateDXFFile also adds it
      /// to maxY to set the top of the annotation table's vertical separators.
      /// </summary>
      private const double GRID_LINE_TEXT_SPACING = 15.0;
      /// <summary>
      /// Distance left of the left grid bound for the vertical axis title; the same value is also
      /// passed as that title's fourth DXFText argument, which is 0.0 for every other text.
      /// </summary>
      private const double VERTICAL_AXIS_TITLE_SPACING = 90.0;
      /// <summary>
      /// Drop below the lowest horizontal grid line for the horizontal axis title; CreateDXFFile
      /// also subtracts it from minY to place the annotation table under that title.
      /// </summary>
      private const double HORIZONTAL_AXIS_TITLE_SPACING = 67.5;


      /// <summary>
      /// X component of the annotation table offset that CreateDXFFile builds.
      /// </summary>
      private const double GLOBAL_ANNOTATION_TABLE_OFFSET_X = 0.0;
      /// <summary>
      /// Added to the row-header anchor before scaling, which moves the headers left of the table
      /// text.
      /// </summary>
      private const double ANNOTATION_TABLE_ROW_HEADER_TEXT_OFFSET_X = -40.0;
      private const double ANNOTATION_TABLE_ROW_HEADER_TEXT_OFFSET_Y = 0.0;

      /// <summary>
      /// Gap right of the rightmost row-header anchor where the vertical header separator and the
      /// horizontal separators start.
      /// </summary>
      private const double ANNOTATION_TABLE_SEPERATOR_HORIZONTAL_PADDING = 3.0;
      /// <summary>
      /// Extra length above and below the row-header text for the header separator, and the drop
      /// below the lowest header that becomes verticalSeperatorMinY.
      /// </summary>
      private const double ANNOTATION_TABLE_SEPERATOR_VERTICAL_PADDING = 15.0;
      private const double ANNOTATION_TABLE_SEPERATOR_LINE_WEIGHT = 1.0;

      /// <summary>
      /// Multiplier on the row number in the row-height correction; at 1.0 it leaves the row number
      /// unchanged.
      /// </summary>
      private const double ANNOTATION_TABLE_VERTICAL_TEXT_SPACING_SCALE = 1.0;
      private const double DEFAULT_ANNOTATION_TABLE_TEXT_SCALE = 2.668; //11 point text.
      private const double ANNOTATION_TABLE_WIDTH_PER_CHARACTER = 2.668; //11 point text -> approximately 1/6 inch per character.
      /// <summary>
      /// Used only to place horizontal separators halfway between consecutive row headers.
      /// </summary>
      private const double ANNOTATION_TABLE_HEIGHT_PER_CHARACTER = 4.002000000000001; //16 point text -> approximately 1/4 inch per character.
      #endregion

      #region Constructors

      /// <summary>
      /// isSI goes to the base class, which exposes it as IsSI; here it selects the default
      /// vertical scale and the sign and size of GLOBAL_ANNOTATION_TABLE_OFFSET_Y.
      /// </summary>
      public ScaledProfileDXFDrawingCreator(bool isSI)
         : base(isSI)
      {
      }

      #endregion

      #region Public methods

      /// <summary>
      /// Returns writer.Write()'s result. bottomLeftBasePoint reports the componentwise minimum of
      /// the positions that were recorded. When annotationTableDrawingData is null, no table, row
      /// headers or separators are written.
      /// </summary>
      public bool CreateDXFFile(string filePath, ScaledProfileDrawingData drawingData, ScaledProfileDrawingData annotationTableDrawingData, bool useAxesMinimumsAsOrigin, out GeometryPoint bottomLeftBasePoint)
      {
         // Starting at double.MaxValue lets any recorded point lower it; if nothing is recorded it
         // stays at MaxValue.
         bottomLeftBasePoint = new GeometryPoint(double.MaxValue, double.MaxValue);
         // In data units and not yet scaled; each writer scales it itself. With axis minimums 100
         // and 50 the offset is (-100, -50), so those minimums land at the origin.
         GeometryPoint globalOffset = useAxesMinimumsAsOrigin ? new GeometryPoint(-1 * drawingData.HorizontalAxisMinimum, -1 * drawingData.VerticalAxisMinimum) : GeometryPoint.Empty;

         ColorIndexLookupMap colorLookup = new ColorIndexLookupMap();
         // Passed as the origin argument to every ScalePoint call for the main drawing.
         GeometryPoint scaleOrigin = GeometryPoint.Empty;
         GeometryPoint drawingScale = new GeometryPoint(drawingData.HorizontalDrawingScale, drawingData.VerticalDrawingScale);

         DXFWriter writer = new DXFWriter(filePath);

         double minY;
         double maxY;
         // Must run before the annotation table, because minY and maxY come only from here; they
         // stay 0.0 when the horizontal scale is not positive.
         WriteGridLinesAndText(writer, drawingData, colorLookup, globalOffset, scaleOrigin, drawingScale, ref bottomLeftBasePoint, out minY, out maxY);
         WritePolylineData(writer, drawingData, colorLookup, globalOffset, scaleOrigin, drawingScale, ref bottomLeftBasePoint);
         WritePolygonData(writer, drawingData, colorLookup, globalOffset, scaleOrigin, drawingScale, ref bottomLeftBasePoint);
         WriteTextData(writer, drawingData, colorLookup, globalOffset, scaleOrigin, drawingScale, ref bottomLeftBasePoint);
         WriteTitle(writer, drawingData, colorLookup, globalOffset, scaleOrigin, drawingScale, ref bottomLeftBasePoint);

         if (annotationTableDrawingData != null)
         {
            GeometryPoint annotationTableOffset = GeometryPoint.Empty;
            GeometryPoint annotationTableDrawingScale = new GeometryPoint(annotationTableDrawingData.HorizontalDrawingScale, annotationTableDrawingData.VerticalDrawingScale);

            // Vertical table separators sit at the main drawing's node structure centers, but they
            // are scaled with the annotation table's horizontal scale.
            double[] seperatorXs = drawingData.NodeStructureCenterXs.ToArray();
            seperatorXs = ScaleValueXArray(seperatorXs, annotationTableDrawingScale);

            // minY is already scaled, so dividing by the main drawing's scaled unit height turns
            // it back into data units. Example: if ScaleValueY(1.0) is 0.5 and minY is -20, the Y
            // is (-20 - 67.5) * 2 = -175, which the table writers then scale with the table's own
            // scale.
            GeometryPoint annotationTableGlobalOffset = new GeometryPoint(GLOBAL_ANNOTATION_TABLE_OFFSET_X, (minY - HORIZONTAL_AXIS_TITLE_SPACING) * (1.0 / ScaleValueY(1.0, new GeometryPoint(drawingData.HorizontalDrawingScale, drawingData.VerticalDrawingScale))));
            // From here on the axis-minimum shift no longer applies; table positions come from
            // annotationTableGlobalOffset only.
            globalOffset = GeometryPoint.Empty;

            double maxX;
            // The table writers take annotationTableOffset as their scale origin and
            // annotationTableGlobalOffset as their offset parameter. maxX is the estimated right
            // edge of the table text and becomes the right end of the horizontal separators.
            WriteAnnotationTableTextData(writer, annotationTableDrawingData, colorLookup, globalOffset, annotationTableOffset, annotationTableDrawingScale, annotationTableGlobalOffset, ref bottomLeftBasePoint, out maxX);

            double seperatorMinX;
            double[] seperatorYs;
            double seperatorMinY;
            // Returns the X where horizontal separators start, the Y of each separator between row
            // headers, and the bottom of the vertical separators.
            WriteAnnotationTableRowHeaderTextDataAndSeperator(writer, annotationTableDrawingData, colorLookup, globalOffset, annotationTableOffset, annotationTableDrawingScale, annotationTableGlobalOffset, ref bottomLeftBasePoint, out seperatorMinX, out seperatorYs, out seperatorMinY);
            // Vertical separators run from below the lowest row header to just above the highest
            // horizontal grid line.
            WriteAnnotationTableSeperatorLines(writer, colorLookup, globalOffset, seperatorMinX, maxX, seperatorYs, seperatorXs, seperatorMinY, maxY + GRID_LINE_TEXT_SPACING, ref bottomLeftBasePoint);
         }

         return writer.Write();
      }

      #endregion

      #region Private methods

      /// <summary>
      /// The points array holds every polyline's points back to back; pointCounts[i] says how many
      /// belong to polyline i, while colors and widths are indexed per polyline. nextPointIndex
      /// walks the flat array across all polylines.
      /// </summary>
      private void WritePolylineData(DXFWriter writer, ScaledProfileDrawingData drawingData, ColorIndexLookupMap colorLookup, GeometryPoint globalOffset, GeometryPoint scaleOrigin, GeometryPoint drawingScale, ref GeometryPoint bottomLeftBasePoint)
      {
         // The offset is scaled once so it can be added to every scaled point; the other writers
         // do the same.
         globalOffset = ScalePoint(globalOffset, scaleOrigin, drawingScale);

         GeometryPoint[] points;
         DrawingColor[] colors;
         int[] pointCounts;
         int[] widths;
         int numberOfPolylines = drawingData.GetPolylineData(out points, out colors, out pointCounts, out widths);
         int nextPointIndex = 0;
         for (int polylineIndex = 0; polylineIndex < numberOfPolylines; polylineIndex++)
         {
            int pointCount = pointCounts[polylineIndex];

            // A polyline needs two points to form a line. Skipped ones still advance the index so
            // later polylines read their own points: with counts [3, 1, 2] the second is skipped
            // and the third reads points 4 and 5.
            if (pointCount < 2)
            {
               nextPointIndex += pointCount;
               continue;
            }

            // This does not advance nextPointIndex, so the loop below reads the start point again
            // as the first vertex.
            GeometryPoint startPoint = ScalePoint(points[nextPointIndex], scaleOrigin, drawingScale);
            startPoint.MoveBy(globalOffset.X, globalOffset.Y);

            int dxfColorIndex = colorLookup.ConvertDrawingColorToColorIndex(colors[polylineIndex]);
            DXFPolyLine dxfPolyLine = new DXFPolyLine(startPoint.X, startPoint.Y, "0", dxfColorIndex);
            dxfPolyLine.LineWeight = (widths[polylineIndex] - 1)*POLYLINE_SCALE_INCREMENT;

            for (int pointIndex = 0; pointIndex < pointCount; pointIndex++)
            {
               GeometryPoint nextPoint = ScalePoint(points[nextPointIndex++], scaleOrigin, drawingScale);
               nextPoint.MoveBy(globalOffset.X, globalOffset.Y);
               dxfPolyLine.AddVertex(nextPoint.X, nextPoint.Y);
               // Every vertex can lower the reported bottom-left point.
               UpdateBottomLeftBasePoint(nextPoint.X, nextPoint.Y, ref bottomLeftBasePoint);
            }

            writer.AddEntity(dxfPolyLine);
         }
      }

      /// <summary>
      /// Same flat layout as the polylines. At least four points are required, which leaves three
      /// or more vertices once the final point is dropped; with five points, four vertices are
      /// written and the entity is closed.
      /// </summary>
      private void WritePolygonData(DXFWriter writer, ScaledProfileDrawingData drawingData, ColorIndexLookupMap colorLookup, GeometryPoint globalOffset, GeometryPoint scaleOrigin, GeometryPoint drawingScale, ref GeometryPoint bottomLeftBasePoint)
      {
         globalOffset = ScalePoint(globalOffset, scaleOrigin, drawingScale);

         GeometryPoint[] points;
         DrawingColor[] colors;
         int[] pointCounts;
         int[] widths;
         int numberOfPolygons = drawingData.GetPolygonData(out points, out colors, out pointCounts, out widths);
         int nextPointIndex = 0;
         for (int polygonIndex = 0; polygonIndex < numberOfPolygons; polygonIndex++)
         {
            int pointCount = pointCounts[polygonIndex];

            if (pointCount < 4)
            {
               nextPointIndex += pointCount;
               continue;
            }

            GeometryPoint startPoint = ScalePoint(points[nextPointIndex], scaleOrigin, drawingScale);
            startPoint.MoveBy(globalOffset.X, globalOffset.Y);

            int dxfColorIndex = colorLookup.ConvertDrawingColorToColorIndex(colors[polygonIndex]);
            DXFPolyLine dxfPolyLine = new DXFPolyLine(startPoint.X, startPoint.Y, "0", dxfColorIndex);
            dxfPolyLine.LineWeight = (widths[polygonIndex] - 1) * POLYGON_SCALE_INCREMENT;

            // The final point is excluded, and the entity is closed by setting Closed instead. The
            // closing point is still consumed, so nextPointIndex advances by the full pointCount
            // for emitted and skipped polygons alike.
            for (int pointIndex = 0; pointIndex < pointCount - 1; pointIndex++)
            {
               GeometryPoint nextPoint = ScalePoint(points[nextPointIndex++], scaleOrigin, drawingScale);
               nextPoint.MoveBy(globalOffset.X, globalOffset.Y);
               dxfPolyLine.AddVertex(nextPoint.X, nextPoint.Y);
               UpdateBottomLeftBasePoint(nextPoint.X, nextPoint.Y, ref bottomLeftBasePoint);
            }

            nextPointIndex++;

            dxfPolyLine.Closed = true;

            writer.AddEntity(dxfPolyLine);
         }
      }

      /// <summary>
      /// The text array holds every block's characters back to back, with textLengths giving each
      /// block's length, while points and colors are indexed by block. Each block is split into
      /// lines that stack upward from its anchor.
      /// </summary>
      private void WriteTextData(DXFWriter writer, ScaledProfileDrawingData drawingData, ColorIndexLookupMap colorLookup, GeometryPoint globalOffset, GeometryPoint scaleOrigin, GeometryPoint drawingScale, ref GeometryPoint bottomLeftBasePoint)
      {
         // Default scale times the feet-to-storage factor, so text size follows the storage unit.
         double textScale = DEFAULT_TEXT_SCALE * GetFeetToStorageConversionFactor(drawingData);

         globalOffset = ScalePoint(globalOffset, scaleOrigin, drawingScale);

         GeometryPoint[] points;
         DrawingColor[] colors;
         char[] text;
         int[] textLengths;
         int numberOfTextblocks = drawingData.GetTextData(out points, out colors, out text, out textLengths);
         int nextTextIndex = 0;
         for (int textblockIndex = 0; textblockIndex < numberOfTextblocks; textblockIndex++)
         {
            int length = textLengths[textblockIndex];

            // Empty blocks write nothing; at length 0, leaving nextTextIndex unchanged keeps later
            // blocks aligned.
            if (length <= 0)
            {
               continue;
            }

            GeometryPoint startPoint = ScalePoint(points[textblockIndex], scaleOrigin, drawingScale);
            startPoint.MoveBy(globalOffset.X, globalOffset.Y);

            int dxfColorIndex = colorLookup.ConvertDrawingColorToColorIndex(colors[textblockIndex]);
            // Reads this block's slice of the shared character array.
            string textblock = FixupUnsupportedCharacters(new string(text, nextTextIndex, length));
            string[] lines = BreakStringIntoLines(textblock);

            // The first line is placed highest and the last at the anchor. With 3 lines and a text
            // scale of 4 the pitch is 8 and totalTextHeight is 16, so the lines sit at Y+16, Y+8
            // and Y.
            double continuingTextLinesVerticalDistance = VERTICAL_TEXT_SPACING_INCREMENT * textScale;
            double totalTextHeight = continuingTextLinesVerticalDistance * (lines.Length - 1);

            for (int lineIndex = 0; lineIndex < lines.Length; lineIndex++)
            {
               string line = lines[lineIndex];

               DXFText dxfText = new DXFText(line, startPoint.X, startPoint.Y + totalTextHeight - (continuingTextLinesVerticalDistance * lineIndex), 0.0, "0", dxfColorIndex);
               dxfText.Justification = 1;
               dxfText.Scale = textScale;

               writer.AddEntity(dxfText);
               // Only the insertion point is recorded, not the glyph extents.
               UpdateBottomLeftBasePoint(startPoint.X, startPoint.Y + totalTextHeight - (continuingTextLinesVerticalDistance * lineIndex), ref bottomLeftBasePoint);
            }

            nextTextIndex += length;
         }
      }

      /// <summary>
      /// Writes the title in black, centered horizontally on Extents and set above Extents.Top, at
      /// 8 times the feet factor; a null or empty title writes nothing.
      /// </summary>
      private void WriteTitle(DXFWriter writer, ScaledProfileDrawingData drawingData, ColorIndexLookupMap colorLookup, GeometryPoint globalOffset, GeometryPoint scaleOrigin, GeometryPoint drawingScale, ref GeometryPoint bottomLeftBasePoint)
      {
         if (drawingData.Title == null || drawingData.Title.Length <= 0)
         {
            return;
         }

         double textScale = 8.0 * GetFeetToStorageConversionFactor(drawingData);

         globalOffset = ScalePoint(globalOffset, scaleOrigin, drawingScale);

         // Computed in data units (midpoint of Left and Right, Top plus the scaled distance) and
         // then scaled as a whole.
         GeometryPoint titlePoint = ScalePoint(new GeometryPoint(drawingData.Extents.Left + .5 * (drawingData.Extents.Right - drawingData.Extents.Left), drawingData.Extents.Top + TITLE_VERTICAL_DISTANCE_ABOVE_PROFILE * GetFeetToStorageConversionFactor(drawingData)), scaleOrigin, drawingScale);
         titlePoint.MoveBy(globalOffset.X, globalOffset.Y);

         int dxfColorIndex = colorLookup.ConvertDrawingColorToColorIndex(new DrawingColor(0, 0, 0, 255));
         DXFText dxfText = new DXFText(FixupUnsupportedCharacters(drawingData.Title), titlePoint.X, titlePoint.Y, 0.0, "0", dxfColorIndex);
         dxfText.Justification = 1;
         dxfText.Scale = textScale;

         writer.AddEntity(dxfText);
         UpdateBottomLeftBasePoint(titlePoint.X, titlePoint.Y, ref bottomLeftBasePoint);
      }

      /// <summary>
      /// Draws horizontal and vertical grid lines, a value label on each, and the two axis titles.
      /// It outputs the scaled, offset Y of the lowest and highest horizontal lines. With a
      /// non-positive horizontal scale it writes nothing and both outputs stay 0.0.
      /// </summary>
      private void WriteGridLinesAndText(DXFWriter writer, ScaledProfileDrawingData drawingData, ColorIndexLookupMap colorLookup, GeometryPoint globalOffset, GeometryPoint scaleOrigin, GeometryPoint drawingScale, ref GeometryPoint bottomLeftBasePoint, out double minY, out double maxY)
      {
         minY = 0.0;
         maxY = 0.0;

         if (drawingData.HorizontalDrawingScale <= 0)
         {
            return;
         }

         double textScale = DEFAULT_TEXT_SCALE * GetFeetToStorageConversionFactor(drawingData);
         double titleTextScale = 1.5 * DEFAULT_TEXT_SCALE * GetFeetToStorageConversionFactor(drawingData);

         globalOffset = ScalePoint(globalOffset, scaleOrigin, drawingScale);

         // Extents are stored in the storage unit, so they are converted to each axis's original
         // unit; grid values then step in that unit.
         double minX = ConvertToUnit(drawingData.Extents.Left, drawingData.StorageUnit, drawingData.OriginalHorizontalAxisUnit);
         double maxX = ConvertToUnit(drawingData.Extents.Right, drawingData.StorageUnit, drawingData.OriginalHorizontalAxisUnit);
         // horizontalMinimum and horizontalMaximum hold the vertical range (Bottom and Top); they
         // bound the Y values of the horizontal grid lines.
         double horizontalMinimum = ConvertToUnit(drawingData.Extents.Bottom, drawingData.StorageUnit, drawingData.OriginalVerticalAxisUnit);
         double horizontalMaximum = ConvertToUnit(drawingData.Extents.Top, drawingData.StorageUnit, drawingData.OriginalVerticalAxisUnit);

         // HorizontalGridLineIncrement spaces the horizontal lines along Y;
         // VerticalGridLineIncrement spaces the vertical lines along X.
         double horizontalIncrement = drawingData.HorizontalGridLineIncrement;
         double verticalIncrement = drawingData.VerticalGridLineIncrement;

         double adjustedHorizontalMinimum;
         double adjustedHorizontalMaximum;
         // Returns the line values in axis units and writes adjusted bounds to the out parameters.
         double[] horizontalValues = CalculateIncrementalValuesInclusive(horizontalMinimum, horizontalMaximum, horizontalIncrement, out adjustedHorizontalMinimum, out adjustedHorizontalMaximum);

         double adjustedLeftMinimum;
         double adjustedRightMaximum;
         double[] verticalValues = CalculateIncrementalValuesInclusive(minX, maxX, verticalIncrement, out adjustedLeftMinimum, out adjustedRightMaximum);

         // The adjusted bounds go back to the storage unit, matching Extents and the other drawing
         // data, before they are scaled.
         adjustedLeftMinimum = ConvertToUnit(adjustedLeftMinimum, drawingData.OriginalHorizontalAxisUnit, drawingData.StorageUnit);
         adjustedRightMaximum = ConvertToUnit(adjustedRightMaximum, drawingData.OriginalHorizontalAxisUnit, drawingData.StorageUnit);
         adjustedHorizontalMinimum = ConvertToUnit(adjustedHorizontalMinimum, drawingData.OriginalVerticalAxisUnit, drawingData.StorageUnit);
         adjustedHorizontalMaximum = ConvertToUnit(adjustedHorizontalMaximum, drawingData.OriginalVerticalAxisUnit, drawingData.StorageUnit);

         // Grid lines use a grey color and labels use black.
         int dxfColorIndex = colorLookup.ConvertDrawingColorToColorIndex(new DrawingColor(80, 80, 80, 255));
         int dxfTextColorIndex = colorLookup.ConvertDrawingColorToColorIndex(new DrawingColor(0, 0, 0, 255));

         // These scaled, offset values are what CreateDXFFile receives to position the annotation
         // table.
         minY = ScaleValueY(adjustedHorizontalMinimum, drawingScale);
         minY = minY + globalOffset.Y;

         maxY = ScaleValueY(adjustedHorizontalMaximum, drawingScale);
         maxY = maxY + globalOffset.Y;

         for (int gridLineIndex = 0; gridLineIndex < horizontalValues.Length; gridLineIndex++)
         {
            double horizontalValue = horizontalValues[gridLineIndex];
            // The label shows the value in the axis unit, while the position uses the storage-unit
            // conversion.
            double scaledHorizontalValue = ConvertToUnit(horizontalValue, drawingData.OriginalVerticalAxisUnit, drawingData.StorageUnit);

            GeometryPoint gridLineStartPoint = ScalePoint(new GeometryPoint(adjustedLeftMinimum, scaledHorizontalValue), scaleOrigin, drawingScale);
            GeometryPoint gridLineEndPoint = ScalePoint(new GeometryPoint(adjustedRightMaximum, scaledHorizontalValue), scaleOrigin, drawingScale);

            gridLineStartPoint.MoveBy(globalOffset.X, globalOffset.Y);
            gridLineEndPoint.MoveBy(globalOffset.X, globalOffset.Y);

            DXFPolyLine dxfPolyLine = new DXFPolyLine(gridLineStartPoint.X, gridLineStartPoint.Y, "0", dxfColorIndex);
            dxfPolyLine.AddVertex(gridLineStartPoint.X, gridLineStartPoint.Y);
            dxfPolyLine.AddVertex(gridLineEndPoint.X, gridLineEndPoint.Y);

            writer.AddEntity(dxfPolyLine);
            UpdateBottomLeftBasePoint(gridLineStartPoint.X, gridLineStartPoint.Y, ref bottomLeftBasePoint);
            UpdateBottomLeftBasePoint(gridLineEndPoint.X, gridLineEndPoint.Y, ref bottomLeftBasePoint);

            // The label sits to the left of the line start by GRID_LINE_TEXT_SPACING times the
            // feet factor, measured after scaling; at factor 1 that is 15 units.
            DXFText dxfText = new DXFText(FixupUnsupportedCharacters(horizontalValue.ToString(CultureInfo.CurrentCulture)), gridLineStartPoint.X - (GRID_LINE_TEXT_SPACING * GetFeetToStorageConversionFactor(drawingData)), gridLineStartPoint.Y, 0.0, "0", dxfTextColorIndex);
            dxfText.Justification = 2;
            dxfText.VerticalJustification = 2;
            dxfText.Scale = textScale;

            writer.AddEntity(dxfText);
            UpdateBottomLeftBasePoint(gridLineStartPoint.X - (GRID_LINE_TEXT_SPACING * GetFeetToStorageConversionFactor(drawingData)), gridLineStartPoint.Y, ref bottomLeftBasePoint);
         }

         for (int gridLineIndex = 0; gridLineIndex < verticalValues.Length; gridLineIndex++)
         {
            double verticalValue = verticalValues[gridLineIndex];
            double scaledVerticalValue = ConvertToUnit(verticalValue, drawingData.OriginalHorizontalAxisUnit, drawingData.StorageUnit);

            GeometryPoint gridLineStartPoint = ScalePoint(new GeometryPoint(scaledVerticalValue, adjustedHorizontalMinimum), scaleOrigin, drawingScale);
            GeometryPoint gridLineEndPoint = ScalePoint(new GeometryPoint(scaledVerticalValue, adjustedHorizontalMaximum), scaleOrigin, drawingScale);

            gridLineStartPoint.MoveBy(globalOffset.X, globalOffset.Y);
            gridLineEndPoint.MoveBy(globalOffset.X, globalOffset.Y);

            DXFPolyLine dxfPolyLine = new DXFPolyLine(gridLineStartPoint.X, gridLineStartPoint.Y, "0", dxfColorIndex);
            dxfPolyLine.AddVertex(gridLineStartPoint.X, gridLineStartPoint.Y);
            dxfPolyLine.AddVertex(gridLineEndPoint.X, gridLineEndPoint.Y);
            // Vertical grid lines set weight 0 explicitly; horizontal grid lines keep the
            // polyline's default.
            dxfPolyLine.LineWeight = 0;

            writer.AddEntity(dxfPolyLine);
            UpdateBottomLeftBasePoint(gridLineStartPoint.X, gridLineStartPoint.Y, ref bottomLeftBasePoint);
            UpdateBottomLeftBasePoint(gridLineEndPoint.X, gridLineEndPoint.Y, ref bottomLeftBasePoint);

            // The label sits below the line's lower end by the same gap.
            DXFText dxfText = new DXFText(FixupUnsupportedCharacters(verticalValue.ToString(CultureInfo.CurrentCulture)), gridLineStartPoint.X, gridLineStartPoint.Y - (GRID_LINE_TEXT_SPACING * GetFeetToStorageConversionFactor(drawingData)), 0.0, "0", dxfTextColorIndex);
            dxfText.Justification = 1;
            dxfText.VerticalJustification = 3;
            dxfText.Scale = textScale;

            writer.AddEntity(dxfText);
            UpdateBottomLeftBasePoint(gridLineStartPoint.X, gridLineStartPoint.Y - (GRID_LINE_TEXT_SPACING * GetFeetToStorageConversionFactor(drawingData)), ref bottomLeftBasePoint);
         }

         if (drawingData.HorizontalAxisTitle != null && drawingData.HorizontalAxisTitle.Length > 0)
         {
            // Centered between the adjusted left and right bounds and dropped below the lowest
            // grid line, at 1.5 times the default text scale.
            GeometryPoint horizontalGridTitlePoint = ScalePoint(new GeometryPoint(adjustedLeftMinimum + .5 * (adjustedRightMaximum - adjustedLeftMinimum), adjustedHorizontalMinimum), scaleOrigin, drawingScale);
            horizontalGridTitlePoint.MoveBy(globalOffset.X, globalOffset.Y);

            DXFText dxfText = new DXFText(FixupUnsupportedCharacters(drawingData.HorizontalAxisTitle), horizontalGridTitlePoint.X, horizontalGridTitlePoint.Y - (HORIZONTAL_AXIS_TITLE_SPACING * GetFeetToStorageConversionFactor(drawingData)), 0.0, "0", dxfTextColorIndex);
            dxfText.Justification = 1;
            dxfText.VerticalJustification = 3;
            dxfText.Scale = titleTextScale;

            writer.AddEntity(dxfText);
            UpdateBottomLeftBasePoint(horizontalGridTitlePoint.X, horizontalGridTitlePoint.Y - (HORIZONTAL_AXIS_TITLE_SPACING * GetFeetToStorageConversionFactor(drawingData)), ref bottomLeftBasePoint);
         }

         if (drawingData.VerticalAxisTitle != null && drawingData.VerticalAxisTitle.Length > 0)
         {
            // Placed at the vertical middle of the grid, left of the left bound.
            GeometryPoint verticalGridTitlePoint = ScalePoint(new GeometryPoint(adjustedLeftMinimum, adjustedHorizontalMinimum + .5 * (adjustedHorizontalMaximum - adjustedHorizontalMinimum)), scaleOrigin, drawingScale);
            verticalGridTitlePoint.MoveBy(globalOffset.X, globalOffset.Y);

            DXFText dxfText = new DXFText(FixupUnsupportedCharacters(drawingData.VerticalAxisTitle), verticalGridTitlePoint.X - (VERTICAL_AXIS_TITLE_SPACING * GetFeetToStorageConversionFactor(drawingData)), verticalGridTitlePoint.Y, VERTICAL_AXIS_TITLE_SPACING, "0", dxfTextColorIndex);
            dxfText.Justification = 1;
            dxfText.VerticalJustification = 1;
            dxfText.Scale = titleTextScale;

            writer.AddEntity(dxfText);
            UpdateBottomLeftBasePoint(verticalGridTitlePoint.X - (VERTICAL_AXIS_TITLE_SPACING * GetFeetToStorageConversionFactor(drawingData)), verticalGridTitlePoint.Y, ref bottomLeftBasePoint);
         }
      }

      /// <summary>
      /// Writes the annotation table's text blocks. Each block's X is scaled with the table scale,
      /// while its Y stays in data units relative to the highest block. The final position then
      /// adds the scaled offset, offsetY and globalOffset. maxX returns the largest estimated right
      /// edge of the text.
      /// </summary>
      private void WriteAnnotationTableTextData(DXFWriter writer, ScaledProfileDrawingData drawingData, ColorIndexLookupMap colorLookup, GeometryPoint globalOffset, GeometryPoint scaleOrigin, GeometryPoint drawingScale, GeometryPoint offset, ref GeometryPoint bottomLeftBasePoint, out double maxX)
      {
         double textScale = DEFAULT_ANNOTATION_TABLE_TEXT_SCALE * GetFeetToStorageConversionFactor(drawingData);

         double offsetX = 0.0;
         // With the storage unit in feet the Y offset is used as is; otherwise it becomes sign
         // times |off - off*f|. For -100 and f = 0.5 that gives -50. For SI the offset is -0.0,
         // Math.Sign returns 0 and offsetY is 0.
         double offsetY = drawingData.StorageUnit != Unit.Feet ? Math.Sign(GLOBAL_ANNOTATION_TABLE_OFFSET_Y) * Math.Abs(GLOBAL_ANNOTATION_TABLE_OFFSET_Y - (GLOBAL_ANNOTATION_TABLE_OFFSET_Y * GetFeetToStorageConversionFactor(drawingData))) : GLOBAL_ANNOTATION_TABLE_OFFSET_Y;
         // Used only to estimate how far the text reaches to the right.
         double textWidthPerCharacter = ANNOTATION_TABLE_WIDTH_PER_CHARACTER * GetFeetToStorageConversionFactor(drawingData);
         double rowHeightScale = ANNOTATION_TABLE_VERTICAL_TEXT_SPACING_SCALE;

         globalOffset = ScalePoint(globalOffset, scaleOrigin, drawingScale);

         GeometryPoint[] points;
         DrawingColor[] colors;
         char[] text;
         int[] textLengths;
         int numberOfTextblocks = drawingData.GetTextData(out points, out colors, out text, out textLengths);

         double defaultVerticalFrameScale = ScaledProfileDrawingData.GetDefaultVerticalDrawingScale(IsSI);

         // rowHeightIncrement is the increment times (1 - default scale / current vertical scale);
         // it is 0 when the table uses the default vertical scale.
         double frameScale = defaultVerticalFrameScale / drawingScale.Y;
         double effectiveRowHeightIncrement = frameScale * drawingData.AnnotationTableRowHeightIncrement;
         double rowHeightIncrement = drawingData.AnnotationTableRowHeightIncrement - effectiveRowHeightIncrement;

         // Stays double.MinValue when every block is empty.
         maxX = double.MinValue;

         // previousPointY is the largest block Y, counting empty blocks, and is used as the top
         // reference for every row.
         double previousPointY = double.MinValue;
         for (int i = 0; i < numberOfTextblocks; i++)
         {
            previousPointY = Math.Max(previousPointY, points[i].Y);
         }

         int nextTextIndex = 0;
         for (int textblockIndex = 0; textblockIndex < numberOfTextblocks; textblockIndex++)
         {
            int length = textLengths[textblockIndex];

            if (length <= 0)
            {
               continue;
            }

            GeometryPoint drawingDomainStartPoint = points[textblockIndex];
            // May be fractional; it measures the block's height above Extents.Bottom in row
            // increments.
            double rowNumber = (drawingDomainStartPoint.Y - drawingData.Extents.Bottom) / drawingData.AnnotationTableRowHeightIncrement;
            // The correction subtracted here is added back by the MoveBy two steps below. The net
            // Y shift is therefore the block's Y minus the highest block Y, so the top block lands
            // at 0.
            drawingDomainStartPoint.Y -= (rowHeightIncrement * rowNumber * rowHeightScale + previousPointY);
            drawingDomainStartPoint.X = ScaleValueX(drawingDomainStartPoint.X, drawingScale);

            GeometryPoint startPoint = offset;
            startPoint = ScalePoint(startPoint, scaleOrigin, drawingScale);
            startPoint.MoveBy(offsetX, offsetY);
            startPoint.MoveBy(drawingDomainStartPoint.X, drawingDomainStartPoint.Y);
            startPoint.MoveBy(0, rowHeightIncrement * (rowNumber * rowHeightScale));
            startPoint.MoveBy(globalOffset.X, globalOffset.Y);

            int dxfColorIndex = colorLookup.ConvertDrawingColorToColorIndex(colors[textblockIndex]);
            string textblock = FixupUnsupportedCharacters(new string(text, nextTextIndex, length));
            string[] lines = BreakStringIntoLines(textblock);

            // The right edge is the anchor plus half the block length times the character width;
            // 10 characters at a width of 2.668 reach 13.34 past the anchor.
            double textWidth = Math.Max(maxX, (startPoint.X + .5 * length * textWidthPerCharacter));

            maxX = textWidth;

            double continuingTextLinesVerticalDistance = VERTICAL_TEXT_SPACING_INCREMENT * textScale;
            double totalTextHeight = continuingTextLinesVerticalDistance * (lines.Length - 1);

            for (int lineIndex = 0; lineIndex < lines.Length; lineIndex++)
            {
               string line = lines[lineIndex];

               // Lines stack upward from the anchor, as in WriteTextData.
               GeometryPoint nextPoint = new GeometryPoint(startPoint.X, startPoint.Y + totalTextHeight - (continuingTextLinesVerticalDistance * lineIndex));

               DXFText dxfText = new DXFText(line, nextPoint.X, nextPoint.Y, 0.0, "0", dxfColorIndex);
               dxfText.Justification = 1;
               dxfText.VerticalJustification = 1;
               dxfText.Scale = textScale;

               writer.AddEntity(dxfText);
               UpdateBottomLeftBasePoint(nextPoint.X, nextPoint.Y, ref bottomLeftBasePoint);
            }

            nextTextIndex += length;
         }
      }

      /// <summary>
      /// Writes the row headers with the same vertical placement as the table text. Their offset is
      /// moved left before scaling, while their X comes from the data unscaled. It draws one black
      /// vertical line right of the headers. It reports where horizontal separators start, the Y of
      /// each separator between consecutive headers, and the bottom for vertical separators.
      /// </summary>
      private void WriteAnnotationTableRowHeaderTextDataAndSeperator(DXFWriter writer, ScaledProfileDrawingData drawingData, ColorIndexLookupMap colorLookup, GeometryPoint globalOffset, GeometryPoint scaleOrigin, GeometryPoint drawingScale, GeometryPoint offset, ref GeometryPoint bottomLeftBasePoint, out double horizontalSeperatorMinX, out double[] horizontalSeperatorYs, out double verticalSeperatorMinY)
      {
         double textScale = DEFAULT_ANNOTATION_TABLE_TEXT_SCALE * GetFeetToStorageConversionFactor(drawingData);

         double offsetX = 0.0;
         double offsetY = drawingData.StorageUnit != Unit.Feet ? Math.Sign(GLOBAL_ANNOTATION_TABLE_OFFSET_Y) * Math.Abs(GLOBAL_ANNOTATION_TABLE_OFFSET_Y - (GLOBAL_ANNOTATION_TABLE_OFFSET_Y * GetFeetToStorageConversionFactor(drawingData))) : GLOBAL_ANNOTATION_TABLE_OFFSET_Y;
         double textHeightPerCharacter = ANNOTATION_TABLE_HEIGHT_PER_CHARACTER * GetFeetToStorageConversionFactor(drawingData);
         double rowHeightScale = ANNOTATION_TABLE_VERTICAL_TEXT_SPACING_SCALE;

         globalOffset = ScalePoint(globalOffset, scaleOrigin, drawingScale);

         GeometryPoint[] points;
         DrawingColor[] colors;
         char[] text;
         int[] textLengths;
         int numberOfTextblocks = drawingData.GetAnnotationTableRowHeaderTextData(out points, out colors, out text, out textLengths);

         double defaultVerticalFrameScale = ScaledProfileDrawingData.GetDefaultVerticalDrawingScale(IsSI);

         double frameScale = defaultVerticalFrameScale / drawingScale.Y;
         double effectiveRowHeightIncrement = frameScale * drawingData.AnnotationTableRowHeightIncrement;
         double rowHeightIncrement = drawingData.AnnotationTableRowHeightIncrement - effectiveRowHeightIncrement;

         double maxTextX = double.MinValue;
         double minTextY = double.MaxValue;
         double maxTextY = double.MinValue;
         // Holds the previous block's final anchor Y, used to place the separator between it and
         // the current block.
         double previousdrawingDomainStartPointY = 0.0;
         // Collects separator Ys in header order; it becomes the horizontalSeperatorYs output.
         DoubleCollection localSeperatorYs = new DoubleCollection();

         double previousPointY = double.MinValue;
         for (int i = 0; i < numberOfTextblocks; i++)
         {
            previousPointY = Math.Max(previousPointY, points[i].Y);
         }

         int nextTextIndex = 0;
         for (int textblockIndex = 0; textblockIndex < numberOfTextblocks; textblockIndex++)
         {
            int length = textLengths[textblockIndex];

            if (length <= 0)
            {
               continue;
            }

            GeometryPoint drawingDomainStartPoint = points[textblockIndex];
            double rowNumber = (drawingDomainStartPoint.Y - drawingData.Extents.Bottom) / drawingData.AnnotationTableRowHeightIncrement;
            drawingDomainStartPoint.Y -= (rowHeightIncrement * rowNumber * rowHeightScale + previousPointY);

            GeometryPoint startPoint = offset;
            startPoint.MoveBy(ANNOTATION_TABLE_ROW_HEADER_TEXT_OFFSET_X, ANNOTATION_TABLE_ROW_HEADER_TEXT_OFFSET_Y);
            startPoint = ScalePoint(startPoint, scaleOrigin, drawingScale);
            startPoint.MoveBy(offsetX, offsetY);
            startPoint.MoveBy(drawingDomainStartPoint.X, drawingDomainStartPoint.Y);
            startPoint.MoveBy(0, rowHeightIncrement * (rowNumber * rowHeightScale));
            startPoint.MoveBy(globalOffset.X, globalOffset.Y);

            int dxfColorIndex = colorLookup.ConvertDrawingColorToColorIndex(colors[textblockIndex]);
            string textblock = FixupUnsupportedCharacters(new string(text, nextTextIndex, length));
            string[] lines = BreakStringIntoLines(textblock);

            // The separator sits halfway between the two anchors plus half a character height.
            // With a previous anchor at 100, the current at 80 and a height of 4.002: 80 + 0.5 *
            // (20 + 4.002) = 92.001.
            if (textblockIndex > 0)
            {
               localSeperatorYs.Add(Math.Min(previousdrawingDomainStartPointY, startPoint.Y) + .5 * (Math.Abs(previousdrawingDomainStartPointY - startPoint.Y) + textHeightPerCharacter));
            }

            double continuingTextLinesVerticalDistance = VERTICAL_TEXT_SPACING_INCREMENT * textScale;
            double totalTextHeight = continuingTextLinesVerticalDistance * (lines.Length - 1);

            for (int lineIndex = 0; lineIndex < lines.Length; lineIndex++)
            {
               string line = lines[lineIndex];

               GeometryPoint nextPoint = new GeometryPoint(startPoint.X, startPoint.Y + totalTextHeight - (continuingTextLinesVerticalDistance * lineIndex));

               DXFText dxfText = new DXFText(line, nextPoint.X, nextPoint.Y, 0.0, "0", dxfColorIndex);
               // Extents track line anchors only; they set the header separator's X and its
               // vertical span.
               maxTextX = Math.Max(maxTextX, nextPoint.X);
               minTextY = Math.Min(minTextY, nextPoint.Y);
               maxTextY = Math.Max(maxTextY, nextPoint.Y);

               dxfText.Justification = 2;
               dxfText.VerticalJustification = 1;
               dxfText.Scale = textScale;

               writer.AddEntity(dxfText);
               UpdateBottomLeftBasePoint(nextPoint.X, nextPoint.Y, ref bottomLeftBasePoint);
            }

            previousdrawingDomainStartPointY = startPoint.Y;
            nextTextIndex += length;
         }

         // The rightmost header anchor plus padding; it is also the left end of every horizontal
         // separator.
         horizontalSeperatorMinX = maxTextX + ANNOTATION_TABLE_SEPERATOR_HORIZONTAL_PADDING;

         if (numberOfTextblocks > 0)
         {
            // The line runs from 15 units above the highest header anchor to 15 units below the
            // lowest.
            GeometryPoint horizontalSeperatorStartPoint = new GeometryPoint(horizontalSeperatorMinX, maxTextY + ANNOTATION_TABLE_SEPERATOR_VERTICAL_PADDING);
            GeometryPoint horizontalSeperatorEndPoint = new GeometryPoint(horizontalSeperatorMinX, minTextY - ANNOTATION_TABLE_SEPERATOR_VERTICAL_PADDING);

            int dxfColorIndex = colorLookup.ConvertDrawingColorToColorIndex(new DrawingColor(0, 0, 0, 255));
            DXFPolyLine dxfPolyLine = new DXFPolyLine(horizontalSeperatorStartPoint.X, horizontalSeperatorStartPoint.Y, "0", dxfColorIndex);
            dxfPolyLine.AddVertex(horizontalSeperatorStartPoint.X, horizontalSeperatorStartPoint.Y);
            dxfPolyLine.AddVertex(horizontalSeperatorEndPoint.X, horizontalSeperatorEndPoint.Y);
            dxfPolyLine.LineWeight = ANNOTATION_TABLE_SEPERATOR_LINE_WEIGHT;

            writer.AddEntity(dxfPolyLine);
            UpdateBottomLeftBasePoint(horizontalSeperatorStartPoint.X, horizontalSeperatorStartPoint.Y, ref bottomLeftBasePoint);
            UpdateBottomLeftBasePoint(horizontalSeperatorEndPoint.X, horizontalSeperatorEndPoint.Y, ref bottomLeftBasePoint);
         }

         horizontalSeperatorYs = localSeperatorYs.ToArray();
         // Vertical table separators start at the same level where the header separator ends.
         verticalSeperatorMinY = minTextY - ANNOTATION_TABLE_SEPERATOR_VERTICAL_PADDING;
      }

      /// <summary>
      /// Draws grey horizontal lines at each given Y, from the minimum X to the maximum X, and grey
      /// vertical lines at each given X, from the minimum Y to the maximum Y. Coordinates are used
      /// as given, with no scaling or offset.
      /// </summary>
      private void WriteAnnotationTableSeperatorLines(DXFWriter writer, ColorIndexLookupMap colorLookup, GeometryPoint globalOffset, double horizontalSeperatorMinX, double horizontalSeperatorMaxX, double[] horizontalSeperatorYs, double[] verticalSeperatorXs, double verticalSeperatorMinY, double verticalSeperatorMaxY, ref GeometryPoint bottomLeftBasePoint)
      {
         int dxfColorIndex = colorLookup.ConvertDrawingColorToColorIndex(new DrawingColor(80, 80, 80, 255));

         for (int i = 0; i < horizontalSeperatorYs.Length; i++)
         {
            DXFPolyLine dxfPolyLine = new DXFPolyLine(horizontalSeperatorMinX, horizontalSeperatorYs[i], "0", dxfColorIndex);
            dxfPolyLine.AddVertex(horizontalSeperatorMinX, horizontalSeperatorYs[i]);
            dxfPolyLine.AddVertex(horizontalSeperatorMaxX, horizontalSeperatorYs[i]);

            writer.AddEntity(dxfPolyLine);
            UpdateBottomLeftBasePoint(horizontalSeperatorMinX, horizontalSeperatorYs[i], ref bottomLeftBasePoint);
            UpdateBottomLeftBasePoint(horizontalSeperatorMaxX, horizontalSeperatorYs[i], ref bottomLeftBasePoint);
         }

         for (int i = 0; i < verticalSeperatorXs.Length; i++)
         {
            DXFPolyLine dxfPolyLine = new DXFPolyLine(verticalSeperatorXs[i], verticalSeperatorMinY, "0", dxfColorIndex);
            dxfPolyLine.AddVertex(verticalSeperatorXs[i], verticalSeperatorMinY);
            dxfPolyLine.AddVertex(verticalSeperatorXs[i], verticalSeperatorMaxY);

            writer.AddEntity(dxfPolyLine);
            UpdateBottomLeftBasePoint(verticalSeperatorXs[i], verticalSeperatorMinY, ref bottomLeftBasePoint);
            UpdateBottomLeftBasePoint(verticalSeperatorXs[i], verticalSeperatorMaxY, ref bottomLeftBasePoint);
         }
      }

      /// <summary>
      /// X and Y are minimized independently, so the result can combine coordinates from different
      /// points: (5, 9) then (7, 2) gives (5, 2).
      /// </summary>
      private void UpdateBottomLeftBasePoint(double x, double y, ref GeometryPoint bottomLeftBasePoint)
      {
         bottomLeftBasePoint.X = Math.Min(x, bottomLeftBasePoint.X);
         bottomLeftBasePoint.Y = Math.Min(y, bottomLeftBasePoint.Y);
      }

      /// <summary>
      /// The factor from feet to the drawing's storage unit; every text size and gap above that is
      /// written in feet is multiplied by it.
      /// </summary>
      private double GetFeetToStorageConversionFactor(ScaledProfileDrawingData drawingData)
      {
         return Unit.Feet.ConversionFactor(drawingData.StorageUnit);
      }

      /// <summary>
      /// Replaces superscript two and three with caret notation, so "m²" becomes "m^ 2"; null or
      /// empty input is returned unchanged.
      /// </summary>
      private string FixupUnsupportedCharacters(string text)
      {
         if (text == null || text.Length <= 0)
         {
            return text;
         }

         char[] textChars = text.ToCharArray();

         StringBuilder newTextStringBuilder = new StringBuilder(textChars.Length);

         for (int i = 0; i < textChars.Length; i++)
         {
            if (textChars[i] == '²')
            {
               newTextStringBuilder.Append("^ 2");
            }
            else if (textChars[i] == '³')
            {
               newTextStringBuilder.Append("^ 3");
            }
            else
            {
               newTextStringBuilder.Append(textChars[i]);
            }
         }

         return newTextStringBuilder.ToString();
      }

      /// <summary>
      /// Base Y offset for the annotation table: -0.0 for SI and -100.0 otherwise; the table
      /// writers rescale it through offsetY.
      /// </summary>
      private double GLOBAL_ANNOTATION_TABLE_OFFSET_Y
      {
         get 
         {
            return IsSI ? -0.0 : -100.0;
         }
      }

      #endregion
   }
}
