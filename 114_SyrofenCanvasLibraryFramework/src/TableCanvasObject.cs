/*
 * Draws a grid-style annotation table on the canvas and exports the same layout as DXF elements.
 * Rows and columns are kept in lists created on first use. Their summed heights and widths are
 * cached in Height and Width until another row or column is added. The grid of cell text holders
 * is built from the row and column counts on its first read and is never resized after that, so
 * every row and column must be added before any cell text is added or the table is drawn. Draw and
 * GetDXFElements follow the same layout: one horizontal line per row with an optional row label,
 * the two outer vertical borders, and then the cell text. Right-to-left mode mirrors every x
 * coordinate about zero.
 */
using System.Collections.Generic;
using System.Drawing;
using Syrofen.Support.Units;
using Syrofen.Framework.Support.Export.DXFWriter;
using Syrofen.Support.Support;

namespace Syrofen.CanvasLibrary.Framework
{
    public class TableCanvasObject : CanvasObjectBase, ITableCanvasObject
    {
        #region Constructors

        /// <summary>
        /// Registers with the base class as an AnnotationTableCanvasObject. The table starts with
        /// no rows, columns or cells, and its color and visibility settings start null.
        /// </summary>
        public TableCanvasObject(int id, ICanvasLayer canvasLayer)
            : base(CanvasObjectType.AnnotationTableCanvasObject, id, canvasLayer)
        { }

        #endregion

        #region ITableCanvasObject members

        /// <summary>
        /// Empties the row and column lists in place, drops the cell grid so it is built again on
        /// its next read, and leaves the cached Width and Height as they are, so they keep their
        /// old totals until another row or column is added.
        /// </summary>
        public void Clear()
        {
            if (m_listColumnCanvasObject != null)
                m_listColumnCanvasObject.Clear();

            if (m_listRowCanvasObject != null)
                m_listRowCanvasObject.Clear();

            if (m_listTableCellCanvasObject != null)
                m_listTableCellCanvasObject = null;
        }

        /// <summary>
        /// Appends the row below the existing ones and clears the cached Height. A cell grid that
        /// has already been built keeps its old row count, so this row gets cells only if the grid
        /// is first read after this call.
        /// </summary>
        public void AddTableRowCanvasObjects(ITableRowCanvasObject tableRowCanvasObject)
        {
            RowCanvasObjects.Add(tableRowCanvasObject);
            InvalidateHeight();
        }

        /// <summary>
        /// Appends the column after the existing ones, rightward or leftward in right-to-left mode,
        /// and clears the cached Width. A cell grid that has already been built keeps its old
        /// column count.
        /// </summary>
        public void AddTableColumnCanvasObjects(ITableColumnCanvasObject columnRowCanvasObject)
        {
            ColumnCanvasObjects.Add(columnRowCanvasObject);
            InvalidateWidth();
        }

        /// <summary>
        /// Indexes are zero-based, row first and then column. The first call builds the grid from
        /// the current counts, and an index outside that grid throws ArgumentOutOfRangeException. A
        /// cell can hold several data objects.
        /// </summary>
        public void AddTableCellDataObject(int row, int column, ITableCellDataObject tableCellDataObject)
        {
            TableCellCanvasObject[row][column].AddTableCellDataObject(tableCellDataObject);
        }

        public override void Draw(ICanvasDriver canvasDriver, GeometryPoint selectionOffset)
        {
            // With no rows or no columns there is nothing to frame, so nothing is drawn and the
            // smoothing mode is left untouched.
            if (RowCanvasObjects.Count == 0 || ColumnCanvasObjects.Count == 0)
                return;

            // Selection changes only the line color; cell text and row labels keep their own
            // annotation colors.
            DrawingColor tableDrawingColor = IsSelected ? GetSelectionColor() : GetDrawColor();
            double lineWidth = GetLineWidth();
            lineWidth = ConvertLineWidthToWorldUnits(lineWidth, canvasDriver, true);

            // The driver's smoothing mode is shared state, so the previous mode is saved here and
            // restored in the finally block even if drawing throws.
            System.Drawing.Drawing2D.SmoothingMode oldSmoothingMode = canvasDriver.DrawDriver.SmoothingMode;
            canvasDriver.DrawDriver.SetSmoothingMode(GetSmoothingMode());

            try
            {
                // Lines are drawn before the text, so the text lands on top of the grid.
                DrawTableRows(canvasDriver, tableDrawingColor, lineWidth);
                DrawTableColumns(canvasDriver, tableDrawingColor, lineWidth);
                DrawText(canvasDriver);
            }
            finally
            {
                canvasDriver.DrawDriver.SetSmoothingMode(oldSmoothingMode);
            }
        }

        /// <summary>
        /// Unlike Draw, this has no early return. A table with no rows still yields one horizontal
        /// line along its top edge and two vertical borders of zero length.
        /// </summary>
        public override IDXFElement[] GetDXFElements(ICanvasDriver canvasDriver, GeometryPoint origin, Unit horizontalLengthUnit, Unit verticalLengthUnit)
        {
            // Elements are appended in order: each row's label followed by its line, then the
            // closing bottom line, the two borders, and finally the cell text.
            List<IDXFElement> listDXFElements = new List<IDXFElement>();
            DrawingColor tableDrawingColor = IsSelected ? GetSelectionColor() : GetDrawColor();
            double lineWidth = GetLineWidth();
            lineWidth = ConvertLineWidthToWorldUnits(lineWidth, canvasDriver, true);

            System.Drawing.Drawing2D.SmoothingMode oldSmoothingMode = canvasDriver.DrawDriver.SmoothingMode;
            canvasDriver.DrawDriver.SetSmoothingMode(GetSmoothingMode());

            try
            {
                GetTableRowsDXFElements(canvasDriver, origin, tableDrawingColor, lineWidth, horizontalLengthUnit, verticalLengthUnit, listDXFElements);
                GetTableColumnsDXFElements(canvasDriver, origin, tableDrawingColor, lineWidth, horizontalLengthUnit, verticalLengthUnit, listDXFElements);
                GetTextDXFElements(canvasDriver, origin, horizontalLengthUnit, verticalLengthUnit, listDXFElements);
            }
            finally
            {
                canvasDriver.DrawDriver.SetSmoothingMode(oldSmoothingMode);
            }

            return listDXFElements.ToArray();
        }

        /// <summary>
        /// Hit by a point inside its bounding box; the table has no handles.
        /// </summary>
        public override bool ContainsPoint(GeometryPoint point, ICanvasDriver canvasDriver, out ICanvasObjectHandle canvasObjectHandle)
        {
            canvasObjectHandle = null;
            GeometryRectangle boundingBox = GetBoundingBox(canvasDriver);
            // Y grows upward here, so the box's Top lies above its Bottom, just as the table hangs
            // below Point.
            return point.X >= boundingBox.Left && point.X <= boundingBox.Right && point.Y >= boundingBox.Bottom && point.Y <= boundingBox.Top;
        }

        public override void MoveBy(GeometryPoint offset)
        {
            // The table is placed by UpdateGeometryPoint, under the profile it annotates.
        }

        /// <summary>
        /// Handle drags are ignored as well; ContainsPoint always reports a null handle, and
        /// GetHandles returns null.
        /// </summary>
        public override void MoveBy(GeometryPoint offset, int handleIndex)
        {
        }

        /// <summary>
        /// Sets the anchor corner that the next Draw, export or bounding box calculation reads
        /// directly.
        /// </summary>
        public void UpdateGeometryPoint(GeometryPoint point)
        {
            m_point = point;
        }

        /// <summary>
        /// Draw reads this color only while annotation text is visible. If it is still null at that
        /// point, the cast in AnnotaitonTextColor throws.
        /// </summary>
        public void UpdateAnnotationTextColor(DrawingColor? color)
        {
            m_annotationTextColor = color;
        }

        /// <summary>
        /// This color is used for row labels whenever labels are visible, and for cell text in the
        /// DXF export whenever text is visible, so it must be non-null in those cases.
        /// </summary>
        public void UpdateAnnotationLabelTextColor(DrawingColor? color)
        {
            m_annotationLabelColor = color;
        }

        /// <summary>
        /// Null is accepted here, but it must be replaced before any GetDXFElements call and before
        /// drawing a table that has rows and columns, because the private getter casts the value to
        /// bool and throws on null.
        /// </summary>
        public void UpdateAnnotationTextIsVisible(bool? isVisible)
        {
            m_isAnnotationTextVisible = isVisible;
        }

        /// <summary>
        /// Must be non-null before drawing or exporting a table that has rows, because the value is
        /// read once per row through a cast to bool.
        /// </summary>
        public void UpdateAnnotationLabelTextIsVisible(bool? isVisible)
        {
            m_isAnnotationLabelVisible = isVisible;
        }

        /// <summary>
        /// Takes effect on the next draw or export. The cached Width and Height do not depend on
        /// it.
        /// </summary>
        public void UpdateShouldDrawRightToLeft(bool shouldDrawRightToLeft)
        {
            m_shouldDrawRightToLeft = shouldDrawRightToLeft;
        }
        #endregion

        #region StorageAtom members

        public override string Name
        {
            get { return "TableCanvasObject"; }
        }

        #endregion
        #region Public Properties

        public int Rows
        {
            get { return RowCanvasObjects.Count; }
        }
        
        public int Columns
        {
            get { return ColumnCanvasObjects.Count; }
        }

        /// <summary>
        /// Summed from the column widths on first read and then cached. Adding a column clears the
        /// cache, but a column width changed through UpdateWidth after a read is not picked up
        /// until then. Example: columns of 20 and 30 give 50.
        /// </summary>
        public double Width
        {
            get
            {
                if (m_width == null)
                {
                    m_width = CalculateTableWidth();
                }
                return m_width.Value;
            }
        }

        /// <summary>
        /// Summed from the row heights and cached, with the same rules as Width. Example: rows of
        /// 10 and 15 give 25.
        /// </summary>
        public double Height
        {
            get
            {
                if (m_height == null)
                {
                    m_height = CalculateTableHeight();
                }
                return m_height.Value;
            }
        }

        /// <summary>
        /// The table's top-left corner in left-to-right mode. Rows extend downward to smaller y,
        /// and columns extend to larger x.
        /// </summary>
        public GeometryPoint Point
        {
            get { return m_point; }
        }

        #endregion

        #region protected methods

        /// <summary>
        /// The box is grown by the full converted line width on every side. Example: Point (10,
        /// 100), Width 50, Height 30 and a line width of 1 give left 9, right 61, top 101 and
        /// bottom 69.
        /// </summary>
        protected override GeometryRectangle CalculateBoundingBox(ICanvasDriver canvasDriver)
        {
            double lineWidth = GetLineWidth();
            lineWidth = ConvertLineWidthToWorldUnits(lineWidth, canvasDriver, false);
            double left = Point.x - lineWidth;
            double right = Point.x + Width + lineWidth;

            double bottom = Point.y - Height - lineWidth;
            double top = Point.y + lineWidth;

            return GeometryRectangle.FromLTRB(left, top, right, bottom);
        }

        protected override ICanvasObjectHandle[] GetHandles()
        {
            return null;
        }

        #endregion

        #region ITableCanvasObject private methods

        /// <summary>
        /// Draws a line at the top of each row plus one below the last row, so n rows give n + 1
        /// lines. Example: Point.y 100 with row heights 10 and 15 puts lines at 100, 90 and 75. In
        /// right-to-left mode, Point.x 10 and Width 30 run the lines from -10 to -40 instead of
        /// from 10 to 40.
        /// </summary>
        private void DrawTableRows(ICanvasDriver canvasDriver, DrawingColor tableColor, double lineWidth)
        {
            double pointX = ShouldDrawRightToLeft ? -Point.x : Point.x;
            double originalPointX = pointX;
            double pointY = Point.y;
            double width = ShouldDrawRightToLeft ? pointX - Width : pointX + Width;

            for (int i = 0; i < RowCanvasObjects.Count; i++)
            {
                if (IsAnnotationLabelVisible)
                {
                    // The label is anchored at the end with the smaller x: the end at width in
                    // right-to-left mode, and the start otherwise. With Point.x 10 and Width 30,
                    // the anchor is -40 or 10 respectively.
                    if (ShouldDrawRightToLeft)
                    {
                        DrawRowLabel(canvasDriver, RowCanvasObjects[i], width, pointY);
                    }
                    
                    else
                    {
                        DrawRowLabel(canvasDriver, RowCanvasObjects[i], originalPointX, pointY);
                    }
                }

                // The label and the line both use pointY before it moves down, so each label hangs
                // from its own row's top line.
                canvasDriver.DrawDriver.DrawLine(new GeometryPoint(pointX, pointY), new GeometryPoint(width, pointY), tableColor, lineWidth);
                pointY -= RowCanvasObjects[i].Height;
            }

            canvasDriver.DrawDriver.DrawLine(new GeometryPoint(pointX, pointY), new GeometryPoint(width, pointY), tableColor, lineWidth);
        }

        /// <summary>
        /// Only the two outer vertical borders are drawn; no lines are drawn between columns.
        /// </summary>
        private void DrawTableColumns(ICanvasDriver canvasDriver, DrawingColor tableColor, double lineWidth)
        {
            double pointX = ShouldDrawRightToLeft ? -Point.x : Point.x;
            double pointY = Point.y;
            double width = ShouldDrawRightToLeft ? pointX - Width : pointX + Width;
            double height = pointY - Height;

            canvasDriver.DrawDriver.DrawLine(new GeometryPoint(pointX, pointY), new GeometryPoint(pointX, height), tableColor, lineWidth);
            canvasDriver.DrawDriver.DrawLine(new GeometryPoint(width, pointY), new GeometryPoint(width, height), tableColor, lineWidth);
        }

        /// <summary>
        /// Walks the cells row by row. startX resets to the table's start x for each row and
        /// advances by each column's width, a negative step in right-to-left mode. Text sits at the
        /// vertical middle of its row; for example, a row from y 90 down to 75 puts its text at
        /// 82.5.
        /// </summary>
        private void DrawText(ICanvasDriver canvasDriver)
        {
            if (!IsAnnotationTextVisible)
                return;

            Font autoSizeFont = GetFont();
            // Both scale components use the layer's total text height multiplier, so text scales
            // evenly in x and y.
            GeometryPoint annotationTransformationToTextHeightPoint = new GeometryPoint(CanvasLayer.GetTotalTextHeightMultiplier(), CanvasLayer.GetTotalTextHeightMultiplier());
            double pointX = ShouldDrawRightToLeft ? -Point.X : Point.X;
            double pointY = Point.Y;
            
            double startX = 0;
            double columnWidth = 0;
            double rowHeight = 0;

            for (int i = 0; i < RowCanvasObjects.Count; i++)
            {
                startX = pointX;

                for (int j = 0; j < ColumnCanvasObjects.Count; j++)
                {
                    columnWidth = ColumnCanvasObjects[j].Width;
                    rowHeight = RowCanvasObjects[i].Height;

                    foreach (ITableCellDataObject tableCellDataObject in this.TableCellCanvasObject[i][j].TableCellDataObjects)
                    {
                        string text = tableCellDataObject.Text;
                        HorizontalJustification horizontalJustification = tableCellDataObject.HorizontalJustification;
                        // Cells carry only a horizontal justification. Vertical justification
                        // starts as Middle and changes only for vertical text.
                        VerticalJustification verticalJustification = VerticalJustification.Middle;
                        HorizontalJustification adjustedHorizontalJustification;
                        VerticalJustification adjustedVerticalJustification;
                        AdjustJustification(tableCellDataObject.IsVertical, horizontalJustification, verticalJustification, out adjustedHorizontalJustification, out adjustedVerticalJustification);
                        double textAngle = tableCellDataObject.IsVertical ? DEFAULT_VERTICAL_ROTATION_ANGLE : 0;

                        // Null or empty text draws nothing, but the column still advances below.
                        if (!string.IsNullOrEmpty(text))
                        {
                            double adjustedPointX = 0.0;
                            // The x offset uses the cell's own justification rather than the
                            // adjusted one, so vertical text still moves toward the cell's left or
                            // right edge.
                            GetHorizontalAlignedLocation(columnWidth, horizontalJustification, ref adjustedPointX);
                            double textPointX = startX + adjustedPointX;
                            double textPointY = pointY - (rowHeight / 2);
                            GeometryPoint drawPoint = new GeometryPoint(textPointX, textPointY);
                            TextFormat format = new TextFormat(adjustedHorizontalJustification, adjustedVerticalJustification);

                            canvasDriver.DrawDriver.DrawString(text, autoSizeFont, drawPoint, AnnotaitonTextColor, annotationTransformationToTextHeightPoint, textAngle, format);
                        }
                    }
                    
                    // The step happens after all data objects in the cell, so they all share this
                    // cell's startX.
                    startX = ShouldDrawRightToLeft ? startX - columnWidth : startX + columnWidth;
                }

                pointY -= rowHeight;
            }
        }

        /// <summary>
        /// For vertical text, the rotated string is centred horizontally, and the cell's Left or
        /// Right becomes Top or Bottom; anything else becomes Middle. Horizontal text passes
        /// through unchanged. Example: a vertical cell marked Right yields Center and Bottom.
        /// </summary>
        private void AdjustJustification(bool IsVertical, HorizontalJustification horizontalJustification, VerticalJustification verticalJustification, 
            out HorizontalJustification adjustedHorizontalJustification, out VerticalJustification adjustedVerticalJustification)
        {
            if (IsVertical)
            {
                switch (horizontalJustification)
                {
                    case HorizontalJustification.Left:
                        adjustedVerticalJustification = VerticalJustification.Top;
                        break;

                    case HorizontalJustification.Right:
                        adjustedVerticalJustification = VerticalJustification.Bottom;
                        break;

                    default:
                        adjustedVerticalJustification = VerticalJustification.Middle;
                        break;
                }
                adjustedHorizontalJustification = HorizontalJustification.Center;
            }
            else
            {
                adjustedHorizontalJustification = horizontalJustification;
                adjustedVerticalJustification = verticalJustification;
            }
        }

        /// <summary>
        /// Returns the offset from the column's start x. In right-to-left mode the column runs from
        /// startX down to startX - columnWidth, so Left maps to -columnWidth and Right to 0,
        /// keeping their on-screen sides; width 20 gives Center -10. Any other justification leaves
        /// adjustedX as passed in, which is 0 from both callers.
        /// </summary>
        private void GetHorizontalAlignedLocation(double columnWidth, HorizontalJustification horizantalJustification, ref double adjustedX)
        {
            switch (horizantalJustification)
            {
                case HorizontalJustification.Center:
                    adjustedX = ShouldDrawRightToLeft ? -columnWidth / 2 : columnWidth / 2;
                    break;

                case HorizontalJustification.Left:
                    adjustedX = ShouldDrawRightToLeft ? -columnWidth : 0;
                    break;

                case HorizontalJustification.Right:
                    adjustedX = ShouldDrawRightToLeft ? 0 : columnWidth;
                    break;
            }
        }

        /// <summary>
        /// Setting the cache to null makes the next Width read sum the columns again.
        /// </summary>
        private void InvalidateWidth()
        {
            m_width = null;
        }

        private void InvalidateHeight()
        {
            m_height = null;
        }

        /// <summary>
        /// Returns 0 when there are no columns.
        /// </summary>
        private double? CalculateTableWidth()
        {
            double width = 0.0;
            for (int i = 0; i < ColumnCanvasObjects.Count; i++)
            {
                width += ColumnCanvasObjects[i].Width;
            }

            return width;
        }

        private double? CalculateTableHeight()
        {
            double height = 0.0;
            for (int i = 0; i < RowCanvasObjects.Count; i++)
            {
                height += RowCanvasObjects[i].Height;
            }

            return height;
        }

        /// <summary>
        /// Draws the label right-justified, DEFAULT_ROW_LABEL_HORIZONTAL_SPACING to the left of x
        /// and half the row height below y. Example: x 10, y 100 and row height 10 give a text
        /// point of (5, 95), so the label ends just outside the table's left side.
        /// </summary>
        private void DrawRowLabel(ICanvasDriver canvasDriver, ITableRowCanvasObject rowCanvasObject, 
            double x, double y)
        {
            string text = rowCanvasObject.Label;
            Font autoSizeFont = GetFont();
            GeometryPoint anchorPoint = new GeometryPoint(x, y);
            
            GeometryPoint annotationTransformationToTextHeightPoint = new GeometryPoint(CanvasLayer.GetTotalTextHeightMultiplier(), CanvasLayer.GetTotalTextHeightMultiplier());
            x -= DEFAULT_ROW_LABEL_HORIZONTAL_SPACING;
            double rowCanvasObjectHalfHeight = rowCanvasObject.Height / 2;
            y -= rowCanvasObjectHalfHeight;
            GeometryPoint textDrawPoint = new GeometryPoint(x, y);

            TextFormat format = new TextFormat(HorizontalJustification.Right, VerticalJustification.Middle);
            canvasDriver.DrawDriver.DrawString(text, autoSizeFont, textDrawPoint, AnnotationLabelColor, annotationTransformationToTextHeightPoint, 0, format);
        }
        
        /// <summary>
        /// Follows DrawTableRows, but converts coordinates through UnitizeDouble with the
        /// horizontal or vertical unit and shifts each point by -origin. Each row height is
        /// converted on its own before being subtracted from the already converted pointY.
        /// </summary>
        private void GetTableRowsDXFElements(ICanvasDriver canvasDriver, GeometryPoint origin, DrawingColor tableColor, 
            double lineWidth, Unit horizontalLengthUnit, Unit verticalLengthUnit, IList<IDXFElement> listDXFElements)
        {
            double pointX = ShouldDrawRightToLeft ? -Point.x : Point.x;
            double pointY = Point.y;
            double width = ShouldDrawRightToLeft ? pointX - Width : pointX + Width;
            double pointHeight = 0.0;

            pointX = UnitizeDouble(pointX, horizontalLengthUnit);
            pointY = UnitizeDouble(pointY, verticalLengthUnit);
            width = UnitizeDouble(width, horizontalLengthUnit);

            for (int i = 0; i < RowCanvasObjects.Count; i++)
            {
                if (IsAnnotationLabelVisible)
                {
                    // The anchor end is chosen as in DrawTableRows, but from coordinates that are
                    // already converted.
                    if (ShouldDrawRightToLeft)
                    {
                        listDXFElements.Add(GetRowLabelElement(canvasDriver, origin, RowCanvasObjects[i], width, pointY, 
                            horizontalLengthUnit, verticalLengthUnit, listDXFElements));
                    }
                    
                    else
                    {
                        listDXFElements.Add(GetRowLabelElement(canvasDriver, origin, RowCanvasObjects[i], pointX, pointY, 
                            horizontalLengthUnit, verticalLengthUnit, listDXFElements));
                    }
                }

                listDXFElements.Add(CanvasDXFElementHelperLibrary.CreateDXFPolyLine(canvasDriver, MoveGeometryPoint(new GeometryPoint(pointX, pointY), -origin),
                    MoveGeometryPoint(new GeometryPoint(width, pointY), -origin), tableColor, lineWidth, false));

                pointHeight = UnitizeDouble(RowCanvasObjects[i].Height, verticalLengthUnit);
                pointY -= pointHeight;
            }

            listDXFElements.Add(CanvasDXFElementHelperLibrary.CreateDXFPolyLine(canvasDriver, MoveGeometryPoint(new GeometryPoint(pointX, pointY), -origin),
                    MoveGeometryPoint(new GeometryPoint(width, pointY), -origin), tableColor, lineWidth, false));
            
        }

        /// <summary>
        /// Like DrawTableColumns, this yields only the two outer borders, converted to the output
        /// units and made relative to origin.
        /// </summary>
        private void GetTableColumnsDXFElements(ICanvasDriver canvasDriver, GeometryPoint origin, DrawingColor tableColor, double lineWidth, Unit horizontalLengthUnit, Unit verticalLengthUnit, IList<IDXFElement> listDXFElements)
        {
            double pointX = ShouldDrawRightToLeft ? -Point.x : Point.x;
            double pointY = Point.y;
            double width = ShouldDrawRightToLeft ? pointX - Width : pointX + Width;
            double height = pointY - Height;

            pointX = UnitizeDouble(pointX, horizontalLengthUnit);
            pointY = UnitizeDouble(pointY, verticalLengthUnit);
            width = UnitizeDouble(width, horizontalLengthUnit);
            height = UnitizeDouble(height, verticalLengthUnit);

            listDXFElements.Add(CanvasDXFElementHelperLibrary.CreateDXFPolyLine(canvasDriver, MoveGeometryPoint(new GeometryPoint(pointX, pointY), -origin),
                    MoveGeometryPoint(new GeometryPoint(pointX, height), -origin), tableColor, lineWidth, false));

            listDXFElements.Add(CanvasDXFElementHelperLibrary.CreateDXFPolyLine(canvasDriver, MoveGeometryPoint(new GeometryPoint(width, pointY), -origin),
                    MoveGeometryPoint(new GeometryPoint(width, height), -origin), tableColor, lineWidth, false));
        }

        /// <summary>
        /// Follows DrawText, but in output units, with each text point shifted by -origin.
        /// </summary>
        private void GetTextDXFElements(ICanvasDriver canvasDriver, GeometryPoint origin, Unit horizontalLengthUnit, Unit verticalLengthUnit, IList<IDXFElement> listDXFElements)
        {
            if (!IsAnnotationTextVisible)
                return;

            Font autoSizeFont = GetFont();
            // The base text height is converted from inches to feet, scaled by
            // VerticalDrawingScale, and then converted to the vertical unit. Example: a 0.1 inch
            // base at scale 120 gives 1 foot before the last conversion.
            double textHeight = verticalLengthUnit.ConvertFrom(Syrofen.Support.Units.Unit.Feet.ConvertFrom(canvasDriver.BaseTextHeightInInches, Support.Units.Unit.Inches)
                * canvasDriver.VerticalDrawingScale, Unit.Feet);
            GeometryPoint annotationTransformationToTextHeightPoint = new GeometryPoint(textHeight, textHeight);
            TextFormat format = new TextFormat(HorizontalJustification.Center, VerticalJustification.Middle);
            
            double pointX = ShouldDrawRightToLeft ? -Point.X : Point.X;
            double pointY = Point.Y;

            pointX = UnitizeDouble(pointX, horizontalLengthUnit);
            
            double startX = 0;
            double startY = UnitizeDouble(pointY, verticalLengthUnit);
            
            double columnWidth = 0;
            double rowHeight = 0;

            for (int i = 0; i < RowCanvasObjects.Count; i++)
            {
                startX = pointX;

                for (int j = 0; j < ColumnCanvasObjects.Count; j++)
                {
                    // Column width and row height are converted per cell, so startX and startY
                    // advance in output units.
                    columnWidth = UnitizeDouble(ColumnCanvasObjects[j].Width, horizontalLengthUnit);
                    rowHeight = UnitizeDouble(RowCanvasObjects[i].Height, verticalLengthUnit);

                    foreach (ITableCellDataObject tableCellDataObject in this.TableCellCanvasObject[i][j].TableCellDataObjects)
                    {
                        string text = tableCellDataObject.Text;
                        HorizontalJustification horizontalJustification = tableCellDataObject.HorizontalJustification;
                        VerticalJustification verticalJustification = VerticalJustification.Middle;
                        HorizontalJustification adjustedHorizontalJustification;
                        VerticalJustification adjustedVerticalJustification;
                        AdjustJustification(tableCellDataObject.IsVertical, horizontalJustification, verticalJustification, out adjustedHorizontalJustification, out adjustedVerticalJustification);
                        double textAngle = tableCellDataObject.IsVertical ? DEFAULT_VERTICAL_ROTATION_ANGLE : 0;

                        if (!string.IsNullOrEmpty(text))
                        {
                            double adjustedPointX = 0.0;
                            GetHorizontalAlignedLocation(columnWidth, horizontalJustification, ref adjustedPointX);
                            double textPointX = startX + adjustedPointX;
                            double textPointY = startY - (rowHeight / 2);
                            GeometryPoint drawPoint = MoveGeometryPoint(new GeometryPoint(textPointX, textPointY), -origin);

                            listDXFElements.Add(CanvasDXFElementHelperLibrary.CreateDXFText(canvasDriver, text, drawPoint, textAngle,
                                AnnotationLabelColor, adjustedHorizontalJustification, adjustedVerticalJustification, annotationTransformationToTextHeightPoint));
                        }
                    }
                    
                    startX = ShouldDrawRightToLeft ? startX - columnWidth : startX + columnWidth;
                }

                startY -= rowHeight;
            }
        }

        /// <summary>
        /// Expects x and y to be converted already. Only the spacing and the row height are
        /// converted here, giving a right-justified text point to the left of x and half the row
        /// height below y, shifted by -origin and drawn at angle 0.
        /// </summary>
        private IDXFElement GetRowLabelElement(ICanvasDriver canvasDriver, GeometryPoint origin, ITableRowCanvasObject tableRowCanvasObject, 
            double x, double y, Unit horizontalLengthUnit, Unit verticalLengthUnit, IList<IDXFElement> listDXFElements)
        {
            string text = tableRowCanvasObject.Label;
            Font autoSizeFont = GetFont();
            GeometryPoint anchorPoint = new GeometryPoint(x, y);
            double textHeight = verticalLengthUnit.ConvertFrom(Syrofen.Support.Units.Unit.Feet.ConvertFrom(canvasDriver.BaseTextHeightInInches, Support.Units.Unit.Inches) 
                * canvasDriver.VerticalDrawingScale, Unit.Feet);
            GeometryPoint annotationTransformationToTextHeightPoint = new GeometryPoint(textHeight, textHeight);
            double tableCanvasHeight = UnitizeDouble(tableRowCanvasObject.Height, verticalLengthUnit);
            
            double unitizedX = x - UnitizeDouble(DEFAULT_ROW_LABEL_HORIZONTAL_SPACING, horizontalLengthUnit);
            double rowCanvasObjectHalfHeight = tableCanvasHeight / 2;
            double unitizedY = y - rowCanvasObjectHalfHeight;
            GeometryPoint textDrawPoint = MoveGeometryPoint(new GeometryPoint(unitizedX, unitizedY), -origin);

            return CanvasDXFElementHelperLibrary.CreateDXFText(canvasDriver, text, textDrawPoint, 0, AnnotationLabelColor,
                HorizontalJustification.Right, VerticalJustification.Middle, annotationTransformationToTextHeightPoint);
        }

        #endregion

        #region Private members

        /// <summary>
        /// Created on first read, so the counts and the loops never see null.
        /// </summary>
        private IList<ITableRowCanvasObject> RowCanvasObjects
        {
            get
            {
                if (m_listRowCanvasObject == null)
                {
                    m_listRowCanvasObject = new List<ITableRowCanvasObject>();
                }
                return m_listRowCanvasObject;
            }
        }

        private IList<ITableColumnCanvasObject> ColumnCanvasObjects
        {
            get
            {
                if (m_listColumnCanvasObject == null)
                {
                    m_listColumnCanvasObject = new List<ITableColumnCanvasObject>();
                }
                return m_listColumnCanvasObject;
            }
        }

        /// <summary>
        /// Casting the nullable field throws InvalidOperationException while it is null; the three
        /// cast getters below behave the same way.
        /// </summary>
        private DrawingColor AnnotaitonTextColor
        {
            get
            {
                return (DrawingColor)m_annotationTextColor;
            }
        }

        private bool IsAnnotationTextVisible
        {
            get
            {
                return (bool)m_isAnnotationTextVisible;
            }
        }

        private DrawingColor AnnotationLabelColor
        {
            get
            {
                return (DrawingColor)m_annotationLabelColor;
            }
        }

        private bool IsAnnotationLabelVisible
        {
            get
            {
                return (bool)m_isAnnotationLabelVisible;
            }
        }

        /// <summary>
        /// Builds a Rows × Columns grid of empty cells on first read, using the counts at that
        /// moment. Later row or column additions do not resize it, and only Clear drops it.
        /// Example: 2 rows and 3 columns give two lists of three cells, indexed [row][column].
        /// </summary>
        private IList<IList<ITableCellCanvasObject>> TableCellCanvasObject
        {
            get
            {
                if (m_listTableCellCanvasObject == null)
                {
                    m_listTableCellCanvasObject = new List<IList<ITableCellCanvasObject>>();
                    for (int r = 0; r < RowCanvasObjects.Count; r++)
                    {
                        m_listTableCellCanvasObject.Add(new List<ITableCellCanvasObject>());
                        for (int c = 0; c < ColumnCanvasObjects.Count; c++)
                        {
                            m_listTableCellCanvasObject[r].Add(new TableCellCanvasObject());
                        }
                    }
                }
                return m_listTableCellCanvasObject;
            }
        }

        private bool ShouldDrawRightToLeft
        {
            get
            {
                return m_shouldDrawRightToLeft;
            }
        }

        #endregion

        #region Fields

        /// <summary>
        /// The text angle used for cells marked vertical; horizontal cells use 0.
        /// </summary>
        readonly double DEFAULT_VERTICAL_ROTATION_ANGLE = 90;

        /// <summary>
        /// The gap between a row label's right end and the table's left side, in drawing units. The
        /// DXF export converts it with UnitizeDouble.
        /// </summary>
        readonly double DEFAULT_ROW_LABEL_HORIZONTAL_SPACING = 5;

        /// <summary>
        /// The nullable settings below stay null until their Update methods run, and the getters
        /// that read them require a value.
        /// </summary>
        private DrawingColor? m_annotationTextColor = null;

        private DrawingColor? m_annotationLabelColor = null;

        private bool m_shouldDrawRightToLeft = false;

        private bool? m_isAnnotationTextVisible = null;

        private bool? m_isAnnotationLabelVisible = null;

        /// <summary>
        /// Cached totals; null means the next read recomputes them.
        /// </summary>
        private double? m_width = null;

        private double? m_height = null;
        
        private GeometryPoint m_point;

        private IList<ITableRowCanvasObject> m_listRowCanvasObject = null;

        private IList<ITableColumnCanvasObject> m_listColumnCanvasObject = null;

        /// <summary>
        /// The outer list holds rows, and each inner list holds that row's cells by column.
        /// </summary>
        private IList<IList<ITableCellCanvasObject>> m_listTableCellCanvasObject = null;
        #endregion
    }
}
