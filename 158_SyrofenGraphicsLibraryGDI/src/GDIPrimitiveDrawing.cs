/*
 * Draws points, lines, polylines and outline rectangles through a GDI+ graphics wrapper, as the
 * GDI implementation of PrimitiveDrawingBase. The constructor receives the graphics wrapper and
 * the managers for drawing resources, color state, shading, points, lines and symbology. Drawing
 * methods read the pen style from the line details and the current color from the color state
 * manager, then create a pen or brush through the resource manager and release it in a finally
 * block. When clipping is enabled and the visible clip is not empty, each method first tests a
 * bounding box against the clip and skips work that falls outside. Long point runs are split into
 * chunks before reaching the graphics object, several overrides forward to richer overloads with
 * default arguments, and the selection methods report nothing selected.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;

using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.GraphicsLibrary.Support;
using Syrofen.GraphicsLibrary.GDI.Support;

namespace Syrofen.GraphicsLibrary.GDI
{
    partial class GDIPrimitiveDrawing : PrimitiveDrawingBase
    {
        #region Private Enumerators

        /// <summary>
        /// Identifies which kind of color the five-argument GetColorToUseFromInput overload picked;
        /// the four-argument wrapper below receives it as an out value and discards it.
        /// </summary>
        private enum ColorSource
        {
            UnknownSource,
            DrawingColorSource,
            ColorKeyingSource,
            InactiveColorSource,
            SelectionColorSource,
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Stores the collaborators as given, with no null checks; the Target properties hand them
        /// back unchanged, so every drawing method depends on these being set. The window origin
        /// starts empty and is only computed when LockView runs.
        /// </summary>
        public GDIPrimitiveDrawing(GraphicsWrapper graphicsWrapper, GDIDrawingResourceManager drawingResourceManager,
            GDIColorStateManager colorStateManager, GDIShadeModelManager shadeModelManager, GDIPointDetails pointDetails,
            GDILineDetails lineDetails, GDISymbologyManager symbologyManager)
        {
            m_graphicsWrapper = graphicsWrapper;
            m_drawingResourceManager = drawingResourceManager;
            m_pointDetails = pointDetails;
            m_colorStateManager = colorStateManager;
            m_shadeModelManager = shadeModelManager;
            m_lineDetails = lineDetails;
            m_symbologyManager = symbologyManager;
            m_winOrigin = PointF.Empty;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Drops every collaborator reference after the base class has disposed, so any drawing
        /// call made afterwards dereferences null through the Target properties. The collaborators
        /// themselves are not disposed here.
        /// </summary>
        public override void Dispose()
        {
            //
            // Call base class.
            //
            base.Dispose();


            m_graphicsWrapper = null;
            m_drawingResourceManager = null;
            m_pointDetails = null;
            m_colorStateManager = null;
            m_shadeModelManager = null;
            m_lineDetails = null;
            m_symbologyManager = null;
            m_winOrigin = PointF.Empty;
        }

        /// <summary>
        /// Fills one rectangle per point, sized from the point size scaled by the world-to-device
        /// transform, with the color taken from the same index. Both arrays must be non-empty, and
        /// colors must have at least as many entries as coords, because colors[pointIndex] is read
        /// for each coordinate.
        /// </summary>
        public override void DrawPointsBasic(GeometryPoint[] coords, DrawingColor[] colors)
        {

            PointF[] p2D = null;
            Brush pointBrush = null;

            if (coords == null || colors == null || coords.Length <= 0 || colors.Length <= 0)
            {
                return;
            }

            // A unit step from (0,0) to (1,1) is transformed from world to device space to measure
            // how many device units one world unit spans on each axis.
            p2D = new PointF[2];
            p2D[0] = new PointF(0.0f, 0.0f);
            p2D[1] = new PointF(1.0f, 1.0f);

            TargetGraphics.TransformPoints(CoordinateSpace.World, CoordinateSpace.Device, p2D);

            // Example: if the transform maps (0,0) to (10,20) and (1,1) to (12,23) and PointSize
            // is 4, the rectangle is 2 * 4 = 8 wide and 3 * 4 = 12 high.
            float deviceSpacePointSize = (float)(Math.Abs(p2D[1].X - p2D[0].X) * TargetPointDetails.PointSize);
            float pointRadius = (float)(Math.Abs(p2D[1].Y - p2D[0].Y) * TargetPointDetails.PointSize);

            for (int pointIndex = 0; pointIndex < coords.Length; ++pointIndex)
            {
                // Subtracting half the size centers the rectangle on the coordinate; with a width
                // of 8 and X = 100 the left edge is 96.
                float curLeft = (float)(coords[pointIndex].X - (0.5f * deviceSpacePointSize));
                float curTop = (float)(coords[pointIndex].Y - (0.5f * pointRadius));

                bool drawPoint = true;

                // The visibility test runs only when clipping is on and the visible clip is
                // non-empty; otherwise every point is drawn.
                if (ClippingEnabled && ! TargetGraphics.IsVisibleClipEmpty)
                {
                    drawPoint = TargetGraphics.IsVisible(curLeft, curTop, deviceSpacePointSize, pointRadius);
                }

                if (drawPoint)
                {
                    // A brush is created for each drawn point and released in finally, so a
                    // failing fill does not leave it held.
                    pointBrush = TargetDrawingResourceManager.CreateBrush(colors[pointIndex]);
                    try
                    {
                        TargetGraphics.FillRectangle(pointBrush, curLeft, curTop, deviceSpacePointSize, pointRadius);
                    }
                    finally
                    {
                        TargetDrawingResourceManager.ReleaseBrush(pointBrush);
                    }
                }
            }
        }

        /// <summary>
        /// Forwards to the overload that takes a null and a zero pointer as its two extra trailing
        /// arguments.
        /// </summary>
        public override void DrawSelectedPoints(IntPtr coords, IntPtr lengths, int numPoints, IntPtr isVisibles, 
            IntPtr isSelecteds, IntPtr indexGroups, bool ignoreEndPoints, bool convertTwoPointsToMidpoint)
        {
            DrawSelectedPoints(coords, lengths, numPoints, isVisibles, isSelecteds, indexGroups, ignoreEndPoints, 
                convertTwoPointsToMidpoint, null, IntPtr.Zero);
        }

        /// <summary>
        /// Draws one segment in the given color after passing it through the color selection with
        /// visibility on, selection off and color keying considered, so the color drawn may differ
        /// from the argument.
        /// </summary>
        public override void DrawLine(double x1, double y1, double x2, double y2, Color color)
        {
            Pen pen = null;

            bool drawLine = true;

            if (ClippingEnabled && ! TargetGraphics.IsVisibleClipEmpty)
            {
                // The bounding box is built from the endpoints in either order.
                float l = (float)Math.Min(x1, x2);
                float r = (float)Math.Max(x1, x2);
                float b = (float)Math.Min(y1, y2);
                float t = (float)Math.Max(y1, y2);

                float width = r - l;
                float height = t - b;

                // Extents below one unit are raised to one so horizontal and vertical segments
                // still have area to test; for (5,2) to (5,9) the box is 1 wide and 7 high.
                float height2 = (height < 1.0f) ? 1.0f : height;
                float width2 = (width < 1.0f) ? 1.0f : width;

                float bboxWidth = width2;
                float bboxHeight = height2;

                // A segment whose box misses the clip is skipped without creating a pen.
                drawLine = TargetGraphics.IsVisible(l, b, bboxWidth, bboxHeight);
            }

            if (drawLine)
            {
                //
                // Draw line.
                //
                DrawingColor drawingColor = new DrawingColor(color.R, color.G, color.B, color.A);
                Color colorToUse = GetColorToUseFromInput(drawingColor, true, false, true);


                //
                // Get Pen.
                //
                pen = TargetDrawingResourceManager.CreatePen(TargetGraphics, colorToUse, TargetLineDetails.LineWidth,
                    TargetLineDetails.TargetDashStyle, TargetLineDetails.TargetDashOffset, TargetLineDetails.TargetDashPattern);
                try
                {
                    //
                    // Draw path.
                    //
                    TargetGraphics.DrawLine(pen, (float)x1, (float)y1, (float)x2, (float)y2);
                }
                finally
                {
                    // The pen is released even if drawing throws.
                    TargetDrawingResourceManager.ReleasePen(pen);
                }
            }
        }

        /// <summary>
        /// Uses the same visibility test as the colored overload, but the pen takes the color state
        /// manager's current color directly, without the color selection step.
        /// </summary>
        public override void DrawLine(double x1, double y1, double x2, double y2)
        {
            Pen pen = null;

            bool drawLine = true;

            if (ClippingEnabled && ! TargetGraphics.IsVisibleClipEmpty)
            {
                float l = (float)Math.Min(x1, x2);
                float r = (float)Math.Max(x1, x2);
                float b = (float)Math.Min(y1, y2);
                float t = (float)Math.Max(y1, y2);

                float width = r - l;
                float height = t - b;

                float height2 = (height < 1.0f) ? 1.0f : height;
                float width2 = (width < 1.0f) ? 1.0f : width;

                float bboxWidth = width2;
                float bboxHeight = height2;

                drawLine = TargetGraphics.IsVisible(l, b, bboxWidth, bboxHeight);
            }

            if (drawLine)
            {
                //
                // Draw line.
                //
                DrawingColor colorToUse = TargetColorStateManager.TargetColor;

                //
                // Get Pen.
                //
                pen = TargetDrawingResourceManager.CreatePen(TargetGraphics, colorToUse, TargetLineDetails.LineWidth,
                    TargetLineDetails.TargetDashStyle, TargetLineDetails.TargetDashOffset, TargetLineDetails.TargetDashPattern);
                try
                {
                    //
                    // Draw path.
                    //
                    TargetGraphics.DrawLine(pen, (float)x1, (float)y1, (float)x2, (float)y2);
                }
                finally
                {
                    TargetDrawingResourceManager.ReleasePen(pen);
                }
            }
        }

        /// <summary>
        /// Draws the connected segments of a polyline in the current color and line style; null or
        /// fewer than two points draws nothing.
        /// </summary>
        public override void DrawPolyline(GeometryPoint[] points)
        {
            //
            // Check parameters.
            //
            if (points == null || points.Length < 2)
            {
                return;
            }

            //
            // Convert points.
            //
            PointF[] pointsF = null;
            // The box starts inverted so the first point sets all four edges; it is only
            // accumulated when the clip test below will use it.
            float l = float.MaxValue;
            float r = float.MinValue;
            float b = float.MaxValue;
            float t = float.MinValue;
            pointsF = new PointF[points.Length];
            for (int index = 0; index < points.Length; ++index)
            {
                pointsF[index] = new PointF((float)points[index].X, (float)points[index].Y);

                //
                // Get bounding box.
                //
                if (ClippingEnabled && ! TargetGraphics.IsVisibleClipEmpty)
                {
                    l = Math.Min(l, pointsF[index].X);
                    r = Math.Max(r, pointsF[index].X);
                    b = Math.Min(b, pointsF[index].Y);
                    t = Math.Max(t, pointsF[index].Y);
                }
            }


            //
            // If visible...
            //
            bool drawPoints = true;
            // Unlike DrawLine, the box is compared with the visible clip bounds rectangle rather
            // than tested against the clip region itself.
            if (ClippingEnabled && ! TargetGraphics.IsVisibleClipEmpty)
            {
                float width = r - l;
                float height = t - b;

                // As in DrawLine, extents below one unit are raised to one so straight horizontal
                // or vertical runs still intersect.
                float height2 = (height < 1.0f) ? 1.0f : height;
                float width2 = (width < 1.0f) ? 1.0f : width;

                RectangleF rectangleF = new RectangleF(l, b, width2, height2);
                RectangleF bounds = TargetGraphics.VisibleClipBounds;

                drawPoints = rectangleF.IntersectsWith(bounds);
            }


            if (drawPoints)
            {
                //
                // Get color.
                //
                DrawingColor drawingColor = TargetColorStateManager.TargetColor;

                Pen pen = TargetDrawingResourceManager.CreatePen(TargetGraphics, drawingColor, TargetLineDetails.LineWidth, TargetLineDetails.TargetDashStyle,
                    TargetLineDetails.TargetDashOffset, TargetLineDetails.TargetDashPattern);

                // Drawing goes through the chunking helper so very long polylines are split across
                // several calls.
                try
                {
                    //
                    // Draw lines.
                    //
                    DrawLinesWithLimitCheck(pen, pointsF);
                }
                finally
                {
                    TargetDrawingResourceManager.ReleasePen(pen);
                }
            }
        }

        /// <summary>
        /// Forwards with 1.0 as the extra trailing argument of the richer overload.
        /// </summary>
        public override void DrawPolylines(IntPtr coords, IntPtr colors, IntPtr lengths, int numPolylines, 
            IntPtr isVisibles, IntPtr scales, IntPtr isSelecteds, IntPtr indexGroups)
        {
            DrawPolylines(coords, colors, lengths, numPolylines, isVisibles, scales, isSelecteds, indexGroups, 1.0);
        }

        /// <summary>
        /// Forwards with a zero selection pointer, which then reaches the overload that adds 1.0.
        /// </summary>
        public override void DrawPolylines(IntPtr coords, IntPtr colors, IntPtr lengths, int numPolylines,
            IntPtr isVisibles, IntPtr scales, IntPtr indexGroups)
        {
            DrawPolylines(coords, colors, lengths, numPolylines, isVisibles, scales, IntPtr.Zero, indexGroups);
        }

        /// <summary>
        /// Fills through the tessellation overload with a zero extra pointer, the odd winding rule
        /// and the boolean options off, passing the selection pointer through.
        /// </summary>
        public override void DrawPolygons(IntPtr coords, IntPtr colors, IntPtr lengths, int numPolygons, 
            IntPtr isVisibles, IntPtr isSelecteds)
        {
            DrawTessellatedPolygons(coords, colors, lengths, numPolygons, isVisibles, IntPtr.Zero, false, 0.0, WindingRule.Odd, false, isSelecteds);
        }

        /// <summary>
        /// Outlines an axis-aligned rectangle in the current color, passed through the color
        /// selection with color keying not considered.
        /// </summary>
        public override void DrawOutlineRect(double left, double right, double bottom, double top)
        {
            PointF[] p;
            int i;
            float l;
            float r;
            float b;
            float t;
            float width, height;

            Pen pen = null;

            p = null;

            DrawingColor colorToUse = TargetColorStateManager.TargetColor;

            Color penColor = GetColorToUseFromInput(colorToUse, true, false, false);

            //
            // Get Pen.
            //
            pen = TargetDrawingResourceManager.CreatePen(TargetGraphics, penColor, TargetLineDetails.LineWidth,
                TargetLineDetails.TargetDashStyle, TargetLineDetails.TargetDashOffset, TargetLineDetails.TargetDashPattern);
            try
            {
                //
                // Get points.
                //
                p = new PointF[5];

                // Five points walk the corners and return to the first, so DrawLines closes the
                // outline without a separate closing call.
                p[0] = new PointF((float)left, (float)bottom);
                p[1] = new PointF((float)left, (float)top);
                p[2] = new PointF((float)right, (float)top);
                p[3] = new PointF((float)right, (float)bottom);
                p[4] = p[0];

                bool drawLine = true;

                if (ClippingEnabled && ! TargetGraphics.IsVisibleClipEmpty)
                {
                    l = float.MaxValue;
                    r = float.MinValue;
                    b = float.MaxValue;
                    t = float.MinValue;

                    // Only the four distinct corners feed the bounding box; the fifth repeats the
                    // first.
                    for (i = 0; i < 4; ++i)
                    {
                        l = Math.Min(l, p[i].X);
                        r = Math.Max(r, p[i].X);
                        b = Math.Min(b, p[i].Y);
                        t = Math.Max(t, p[i].Y);
                    }

                    width = r - l;
                    height = t - b;

                    // The box here is the rectangle's own extent, with no one-unit minimum.
                    drawLine = TargetGraphics.IsVisible(l, b, width, height);
                }

                if (drawLine)
                {
                    //
                    // Draw polyline.
                    //
                    DrawLinesWithLimitCheck(pen, p);
                }
            }
            finally
            {
                TargetDrawingResourceManager.ReleasePen(pen);
            }
        }

        /// <summary>
        /// Forwards with zero pointers for the two extra pointer arguments and an empty point as
        /// the final argument.
        /// </summary>
        public override void DrawElements(uint symbolId, IntPtr coords, IntPtr colors, int numPoints, IntPtr isVisibles, double scaleX,
            double scaleY, IntPtr isSelecteds)
        {
            GeometryPoint emptyPoint = GeometryPoint.Empty;

            DrawElements(symbolId, coords, colors, numPoints, isVisibles, IntPtr.Zero, IntPtr.Zero, scaleX, scaleY, isSelecteds,
                emptyPoint);
        }

        /// <summary>
        /// Forwards with null, false and a zero pointer for the extra trailing arguments.
        /// </summary>
        public override void DrawStrings(IFontInfo fontInfo, IntPtr text, IntPtr coords, IntPtr rotations, IntPtr scales, IntPtr colors,
            IntPtr lengths, int numStrings, IntPtr isVisibles, double scaleX, double scaleY, IntPtr translations, IntPtr isSelecteds)
        {
            DrawStrings(fontInfo, text, coords, rotations, scales, colors, lengths, numStrings, isVisibles, scaleX, scaleY,
                translations, null, isSelecteds, false, IntPtr.Zero);
        }


        /// <summary>
        /// Forwards with the same defaults as DrawPolygons but with a zero selection pointer.
        /// </summary>
        public override void DrawTessellatedPolygons(IntPtr coords, IntPtr colors, IntPtr lengths, int numPolygons, 
            IntPtr isVisibles)
        {
            DrawTessellatedPolygons(coords, colors, lengths, numPolygons, isVisibles, IntPtr.Zero, false, 0.0, WindingRule.Odd, 
                false, IntPtr.Zero);
        }

        public override void DrawViewWindowDecoration(GeometryPoint viewWindowLowerLeft, GeometryPoint viewWindowUpperRight, 
            GeometryPoint controlLowerLeft, GeometryPoint controlUpperRight)
        {
        }

        /// <summary>
        /// Selection is not supported here: each Select method returns 0 and an empty, non-null
        /// index array, so callers can iterate the result without a null check.
        /// </summary>
        public override int SelectElements(IntPtr coords, int numPoints, IntPtr isVisibles, IntPtr scales, double scaleX, 
            double scaleY, int xInPixels, int yInPixels, out int[] selectedIndices)
        {
            //
            // Init.
            //
            selectedIndices = new int[0];

            //
            // No support.
            //
            int result = 0;

            return result;
        }

        public override int SelectStrings(IntPtr coords, IntPtr scales, IntPtr lengths, int numStrings, IntPtr isVisibles, 
            double scaleX, double scaleY, IntPtr translations, GeometryPoint[] offsets, int xInPixels, int yInPixels, 
            out int[] selectedIndices)
        {
            //
            // Init.
            //
            selectedIndices = new int[0];

            //
            // No support.
            //
            int result = 0;

            return result;
        }

        public override int SelectPolylines(IntPtr coords, IntPtr lengths, int numObjects, IntPtr isVisibles, IntPtr scales,
            bool loops, int xInPixels, int yInPixels, out int[] selectedIndices)
        {
            //
            // Init.
            //
            selectedIndices = new int[0];

            //
            // No support.
            //
            int result = 0;

            return result;
        }

        public override int SelectPolygons(IntPtr coords, IntPtr lengths, int numObjects, IntPtr isVisibles, 
            IntPtr scales, int xInPixels, int yInPixels, out int[] selectedIndices)
        {
            //
            // Init.
            //
            selectedIndices = new int[0];

            //
            // No support.
            //
            int result = 0;


            return result;
        }

        /// <summary>
        /// Recomputes the window origin after the base lock so it matches the transform in effect
        /// while the view is locked.
        /// </summary>
        public override void LockView()
        {
            base.LockView();


            CalculateWinOrigin();
        }

        public override void UnlockView()
        {
            base.UnlockView();
        }
        #endregion

        #region Private Properties

        /// <summary>
        /// Each Target property returns its field unchanged; all of them are null after Dispose.
        /// </summary>
        private GraphicsWrapper TargetGraphics
        {
            [DebuggerStepThrough()]
            get
            {
                return m_graphicsWrapper;
            }
        }


        private GDIDrawingResourceManager TargetDrawingResourceManager
        {
            [DebuggerStepThrough()]
            get
            {
                return m_drawingResourceManager;
            }
        }


        private GDIPointDetails TargetPointDetails
        {
            [DebuggerStepThrough()]
            get
            {
                return m_pointDetails;
            }
        }


        private GDIColorStateManager TargetColorStateManager
        {
            [DebuggerStepThrough()]
            get
            {
                return m_colorStateManager;
            }
        }


        private GDIShadeModelManager TargetShadeModelManager
        {
            [DebuggerStepThrough()]
            get
            {
                return m_shadeModelManager;
            }
        }

        private GDILineDetails TargetLineDetails
        {
            [DebuggerStepThrough()]
            get
            {
                return m_lineDetails;
            }
        }

        private GDISymbologyManager TargetSymbologyManager
        {
            [DebuggerStepThrough()]
            get
            {
                return m_symbologyManager;
            }
        }


        /// <summary>
        /// Holds the device origin expressed in world coordinates, as last computed by
        /// CalculateWinOrigin.
        /// </summary>
        private PointF WinOrigin
        {
            [DebuggerStepThrough()]
            get
            {
                return m_winOrigin;
            }

            [DebuggerStepThrough()]
            set
            {
                m_winOrigin = value;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Delegates to the five-argument overload and drops the color source it reports, returning
        /// only the color.
        /// </summary>
        private Color GetColorToUseFromInput(DrawingColor drawingColor, bool isVisible, bool isSelected, bool considerColorKeying)
        {
            //
            // Init.
            //
            Color result;
            ColorSource colorSource;


            result = GetColorToUseFromInput(drawingColor, isVisible, isSelected, considerColorKeying, out colorSource);


            return result;
        }


        /// <summary>
        /// Maps the device-space point (0,0), the top-left of the drawing surface, back into world
        /// coordinates using the current transform.
        /// </summary>
        private void CalculateWinOrigin()
        {
            PointF[] winOriginArray = null;

            //
            // Convert sreen origin to world coordinates
            //
            winOriginArray = new PointF[1];
            winOriginArray[0] = PointF.Empty;
            TargetGraphics.TransformPoints(CoordinateSpace.Device, CoordinateSpace.World, winOriginArray);

            WinOrigin = winOriginArray[0];
        }


        /// <summary>
        /// Splits the points into runs of at most 5001 that share their boundary point, so
        /// consecutive DrawLines calls join into one continuous line. Null or fewer than two points
        /// draws nothing.
        /// </summary>
        private void DrawLinesWithLimitCheck(Pen pen, PointF[] points)
        {
            int chunk;
            int numChunks;
            PointF[] pointsSubArray = null;

            if (points == null || points.Length < 2)
            {
                return;
            }

            //
            // Do this to get around GDI+ limit on number of points that can be passed to some methods.  Found this out the hard way -- apparently,
            // the only way to find out if a limit exists is through trial and error.
            //

            numChunks = (points.Length / 5001) + 1;
            // Removes the extra chunk the division adds when the length is an exact multiple of
            // 5001, so 5001 points give one chunk instead of two.
            if (points.Length == ((numChunks - 1) * 5001))
            {
                numChunks -= 1;
            }


            for (chunk = 0; chunk < numChunks; chunk++)
            {
                if (chunk == numChunks - 1)
                {
                    // Chunk k starts at index k * 5000 because of the one-point overlap. Example
                    // with 12000 points: three chunks cover 0..5000, 5000..10000 and 10000..11999,
                    // the last being 12000 - 10000 = 2000 points long.
                    pointsSubArray = new PointF[points.Length - (chunk * 5001) + chunk];
                }
                else
                {
                    pointsSubArray = new PointF[5001];
                }

                Array.Copy(points,(chunk * 5001) - chunk, pointsSubArray, 0, pointsSubArray.Length);

                //
                // Draw lines.
                //
                TargetGraphics.DrawLines(pen, pointsSubArray);
            }
        }

        /// <summary>
        /// Outlines a closed polygon by appending a copy of the first vertex to a new array and
        /// drawing the result as a polyline. Fewer than three points draws nothing, and the input
        /// array is left unchanged.
        /// </summary>
        private void DrawPolygonWithLimitCheck(Pen pen, PointF[] points)
        {
            PointF[] newPoints = null;

            if (points == null || points.Length < 3)
            {
                return;
            }


            //
            // Create a new array with first point appended at the end.
            //
            newPoints = new PointF[points.Length + 1];
            Array.Copy(points, newPoints, points.Length);
            newPoints[newPoints.Length - 1] = newPoints[0];


            DrawLinesWithLimitCheck(pen, newPoints);
        }

        /// <summary>
        /// Fills a polygon. Input too large for one call is split into pieces, each a run of
        /// consecutive vertices closed through the polygon's centroid.
        /// </summary>
        private void FillPolygonWithLimitCheck(Brush brush, PointF[] points, FillMode fillMode)
        {
            int chunk;
            int numChunks;
            int numPoints;
            PointF[] pointsSubArray = null;
            GeometryPoint[] gPoints = null;

            pointsSubArray = null;

            if (points == null || points.Length < 3)
            {
                return;
            }

            // Up to 5003 points stay in one chunk, because the check below also removes the extra
            // chunk when the length is a multiple of 5002 plus one.
            numChunks = (points.Length / 5002) + 1;

            if (points.Length == ((numChunks - 1) * 5002) || points.Length == ((numChunks - 1) * 5002) + 1)
            {
                numChunks -= 1;
            }

            double area = 0.0; 
            PointF centroid = PointF.Empty;
            // The centroid is needed only when splitting; with a single chunk the points are
            // filled unchanged.
            if (numChunks > 1)
            {
                gPoints = new GeometryPoint[points.Length];
                for (int i = 0; i < points.Length; ++i)
                {
                    gPoints[i] = new GeometryPoint(points[i].X, points[i].Y);
                }
                GeometryPoint tmpCentroid;
                MathLibrary.CalculatePolygonAreaAndCentroid(gPoints, out area, out tmpCentroid);
                centroid = new PointF((float)tmpCentroid.X, (float)tmpCentroid.Y);
            }

            for (chunk = 0; chunk < numChunks; chunk++)
            {
                if (chunk == numChunks - 1)
                {
                    numPoints = points.Length - (chunk * 5002);
                }
                else
                {
                    numPoints = 5002;
                }

                //
                // Make room for the closing point and the centroid.
                //
                numPoints += (numChunks > 1) ? ((chunk == numChunks - 1) ? 3 : 1) : 0;



                // Pieces other than the last get one extra slot, which the centroid overwrites.
                // The last piece gets three extra slots, filled after copying by the first vertex
                // and the centroid.
                pointsSubArray = new PointF[numPoints];

                // Example with 12000 points: chunk 0 copies 5003 points from index 0 and replaces
                // the last with the centroid, giving vertices 0..5001 plus the centroid. The last
                // chunk has 1996 + 3 slots, copies the 1997 vertices 10003..11999, then appends
                // vertex 0 and the centroid.
                if (numPoints + (chunk * 5002) > points.Length )
                {
                    Array.Copy(points, (chunk * 5002) - ((chunk >0) ? 1 : 0), pointsSubArray, 0, numPoints - ((chunk == numChunks - 1) ? 1 : 0) - 1);
                }
                else
                {
                    Array.Copy(points, (chunk * 5002) - ((chunk > 0) ? 1 : 0), pointsSubArray, 0, numPoints);
                }

                if (numChunks > 1)
                {
                    if (chunk == numChunks - 1)
                    {
                        pointsSubArray[pointsSubArray.Length - 2] = points[0];
                    }
                    pointsSubArray[pointsSubArray.Length - 1] = centroid;
                }


                // Each piece is filled separately with the caller's fill mode.
                TargetGraphics.FillPolygon(brush, pointsSubArray, fillMode);

            }
        }


        #endregion

        /// <summary>
        /// These collaborators are supplied by the constructor and cleared by Dispose.
        /// </summary>
        GraphicsWrapper m_graphicsWrapper;
        GDIDrawingResourceManager m_drawingResourceManager;
        GDIPointDetails m_pointDetails;
        GDIColorStateManager m_colorStateManager;
        GDIShadeModelManager m_shadeModelManager;
        GDILineDetails m_lineDetails;
        GDISymbologyManager m_symbologyManager;
        /// <summary>
        /// Reset to empty by the constructor and Dispose, and set by LockView.
        /// </summary>
        PointF m_winOrigin;
    }
}
