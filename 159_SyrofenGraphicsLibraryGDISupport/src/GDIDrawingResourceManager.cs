/*
 * Hands out GDI+ pens and brushes, keeping one cached pen and one cached solid brush per ARGB
 * value and disposing them all when the manager is disposed. Solid pens come from the cache and
 * are reconfigured on every request with the requested width, dash settings and the shared
 * cap-and-join state. Gradient pens are built fresh per segment from a temporary linear gradient
 * brush and belong to the caller. Widths are converted through the wrapper's transforms, either
 * directly from inches or from 1/96-inch units scaled by the inverse of BaseScale, with the
 * wrapper's matrix pushed and popped around each conversion.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using Syrofen.Support.Support;

namespace Syrofen.GraphicsLibrary.GDI.Support
{
    /// <summary>
    /// Cached pens and brushes are disposed only by an explicit call to Dispose.
    /// </summary>
    public sealed class GDIDrawingResourceManager : IDisposable
    {
        /// <summary>
        /// Keyed by Color.ToArgb(), so a named colour and a FromArgb colour with equal components
        /// share one pen.
        /// </summary>
        Dictionary<int, Pen> m_colorToPenMap;
        /// <summary>
        /// Keyed the same way as the pen map, so equal ARGB values share one SolidBrush.
        /// </summary>
        Dictionary<int, Brush> m_colorToBrushMap;

        /// <summary>
        /// Divides the world scale in the 1/96-inch width path: a value of (2,2) halves every
        /// resulting width.
        /// </summary>
        GeometryPoint m_baseScale = new GeometryPoint(1,1);
        /// <summary>
        /// Picks which GetPenWidth overload GetPen and GetGradientPen use; it is set only by the
        /// constructors.
        /// </summary>
        bool m_penWidthsInInches = false;
        /// <summary>
        /// Supplies start, end and dash caps, line join and miter limit to every pen handed out.
        /// </summary>
        PenCapAndJoinData m_penCapAndJoinData;

        /// <summary>
        /// True makes width arguments inches; false makes them multiples of 1/96 inch divided by
        /// BaseScale.
        /// </summary>
        public GDIDrawingResourceManager(bool penWidthsInInches)
        {
            m_colorToPenMap = new Dictionary<int, Pen>();
            m_colorToBrushMap = new Dictionary<int, Brush>();
            m_baseScale = new GeometryPoint(1, 1);
            m_penWidthsInInches = penWidthsInInches;
            m_penCapAndJoinData = new PenCapAndJoinData();
        }

        /// <summary>
        /// Equivalent to passing false for penWidthsInInches.
        /// </summary>
        public GDIDrawingResourceManager()
        {
            m_colorToPenMap = new Dictionary<int, Pen>();
            m_colorToBrushMap = new Dictionary<int,Brush>();
            m_baseScale = new GeometryPoint(1, 1);
            m_penWidthsInInches = false;
            m_penCapAndJoinData = new PenCapAndJoinData();
        }

        /// <summary>
        /// Only the disposing path does any work, releasing both caches.
        /// </summary>
        void Dispose(bool disposing)
        {
            if (disposing)
                DisposeOfManagedResources();
        }

        void DisposeOfManagedResources()
        {
            ReleaseAllPens();
            ReleaseAllBrushes();
        }

        public GeometryPoint BaseScale 
        {
            get { return m_baseScale; }
            set { m_baseScale = value; }
        }

        public bool PenWidthsInInches
        {
            get { return m_penWidthsInInches; }
        }

        /// <summary>
        /// GetPen and GetGradientPen read this object's values on each call, so a pen reflects the
        /// cap and join state at the moment it is requested.
        /// </summary>
        public PenCapAndJoinData PenCapAndJoinState
        {
            get { return m_penCapAndJoinData; }
        }

        #region Methods

        #region Creation

        /// <summary>
        /// Returns the cached pen for this colour: a later request with the same ARGB value returns
        /// the same object with its width, dash and caps overwritten.
        /// </summary>
        public Pen CreatePen(GraphicsWrapper graphicsWrapper, Color color, float width, DashStyle dashStyle, float dashOffset, float[] dashPattern)
        {
            Pen pen = GetPen(graphicsWrapper, color, width, dashStyle, dashOffset, dashPattern);
            return pen;
        }

        public Pen CreatePen(GraphicsWrapper graphicsWrapper, Color color, float width)
        {
            // The default pattern goes with DashStyle.Solid, so GetPen never applies it.
            float[] dashPattern = null;
            dashPattern = GetDefaultDashPattern();
            Pen pen = GetPen(graphicsWrapper, color, width, DashStyle.Solid, 0, dashPattern);
            return pen;
        }

        public Pen CreatePen(GraphicsWrapper graphicsWrapper, Color color)
        {
            float[] dashPattern = null;
            dashPattern = GetDefaultDashPattern();
            Pen pen = GetPen(graphicsWrapper, color, 1, DashStyle.Solid, 0, dashPattern);
            return pen;
        }

        public Pen CreatePen(GraphicsWrapper graphicsWrapper, DrawingColor color, float width, DashStyle dashStyle, float dashOffset, float[] dashPattern)
        {
            // The DrawingColor components are copied into a GDI+ Color before the cache lookup.
            Pen pen = GetPen(graphicsWrapper, Color.FromArgb(color.Alpha, color.Red, color.Green, color.Blue), width, dashStyle, dashOffset, dashPattern);
            return pen;
        }

        public Pen CreatePen(GraphicsWrapper graphicsWrapper, DrawingColor color, float width)
        {
            float[] dashPattern = null;
            dashPattern = GetDefaultDashPattern();
            Pen pen = GetPen(graphicsWrapper, Color.FromArgb(color.Alpha, color.Red, color.Green, color.Blue), width, DashStyle.Solid, 0, dashPattern);
            return pen;
        }

        public Pen CreatePen(GraphicsWrapper graphicsWrapper, DrawingColor color)
        {
            float[] dashPattern = null;
            dashPattern = GetDefaultDashPattern();
            Pen pen = GetPen(graphicsWrapper, Color.FromArgb(color.Alpha, color.Red, color.Green, color.Blue), 1, DashStyle.Solid, 0, dashPattern);
            return pen;
        }

        /// <summary>
        /// Repeated colours in the array yield the same pen instance at several positions.
        /// </summary>
        public Pen[] CreatePens(GraphicsWrapper graphicsWrapper, Color[] colors, float width, DashStyle dashStyle, float dashOffset, float[] dashPattern)
        {
            Pen[] pens = GetPens(graphicsWrapper, colors, width, dashStyle, dashOffset, dashPattern);
            return pens;
        }

        public Pen[] CreatePens(GraphicsWrapper graphicsWrapper, DrawingColor[] colors, float width, DashStyle dashStyle, float dashOffset, float[] dashPattern)
        {
            Color[] pensColors = null;
            pensColors = ConvertDrawingColorsToGDIColors(colors);
            Pen[] pens = GetPens(graphicsWrapper, pensColors, width, dashStyle, dashOffset, dashPattern);
            return pens;
        }

        /// <summary>
        /// Pens are new objects owned by the caller and are meant to be released with
        /// ReleaseGradientPens.
        /// </summary>
        public Pen[] CreateGradientPens(GraphicsWrapper graphicsWrapper, PointF[] points, Color[] colors, float width, DashStyle dashStyle, float dashOffset, float[] dashPattern)
        {
            Pen[] pens = GetGradientPens(graphicsWrapper, points, colors, width, dashStyle, dashOffset, dashPattern);
            return pens;
        }

        public Pen[] CreateGradientPens(GraphicsWrapper graphicsWrapper, PointF[] points, DrawingColor[] colors, float width, DashStyle dashStyle, float dashOffset, float[] dashPattern)
        {
            Color[] pensColors = null;
            pensColors = ConvertDrawingColorsToGDIColors(colors);
            Pen[] pens = GetGradientPens(graphicsWrapper, points, pensColors, width, dashStyle, dashOffset, dashPattern);
            return pens;
        }

        /// <summary>
        /// The brush is the cached shared instance for this ARGB value, so every caller asking for
        /// that colour gets the same object.
        /// </summary>
        public Brush CreateBrush(Color color)
        {
            Brush brush = GetBrush(color);
            return brush;
        }

        public Brush CreateBrush(DrawingColor color)
        {
            Brush brush = GetBrush(Color.FromArgb(color.Alpha, color.Red, color.Green, color.Blue));
            return brush;
        }

        #endregion

        #region Releasing

        public void ReleasePen(Pen pen)
        {
        }

        public void ReleaseBrush(Brush brush)
        {
        }

        public void ReleasePens(Pen[] pens)
        {
        }

        public void ReleaseBrushes(Brush[] brushes)
        {
        }

        /// <summary>
        /// A null array is ignored and null entries skipped. Only pens from CreateGradientPens
        /// belong here; a cached pen passed in would be disposed while the cache still holds it.
        /// </summary>
        public void ReleaseGradientPens(Pen[] pens)
        {
            if (pens == null)
                return;
            foreach (Pen pen in pens)
            {
                if (pen != null)
                    pen.Dispose();
            }
        }
        #endregion
        #endregion

        #region Private Methods

        #region Creation

        Pen GetPen(GraphicsWrapper graphicsWrapper, Color color, float width, DashStyle dashStyle, float dashOffset, float[] dashPattern)
        {
            Pen pen = null;

            // Pens are created lazily, on the first request for each ARGB value.
            if (!m_colorToPenMap.ContainsKey(color.ToArgb()))
            {
                m_colorToPenMap[color.ToArgb()] = new Pen(color);
            }

            pen = m_colorToPenMap[color.ToArgb()];

            // Width path example: with PenWidthsInInches false and width 2, the base is 1/96 inch,
            // giving 2/96 inch before scaling.
            if (PenWidthsInInches)
                pen.Width = GetPenWidth(graphicsWrapper, width);
            else
                pen.Width = GetPenWidth(graphicsWrapper, 1.0f / 96.0f, width);

            pen.DashStyle = dashStyle;

            // For Solid, offset and pattern stay as they were left on the cached pen by earlier
            // calls.
            if (dashStyle != DashStyle.Solid)
            {
                pen.DashOffset = dashOffset;
                pen.DashPattern = dashPattern;
            }

            pen.StartCap = PenCapAndJoinState.PenStartCap;
            pen.EndCap = PenCapAndJoinState.PenEndCap;
            pen.DashCap = PenCapAndJoinState.PenDashCap;

            pen.LineJoin = PenCapAndJoinState.PenLineJoin;
            pen.MiterLimit = PenCapAndJoinState.PenMiterLimit;

            return pen;
        }

        Pen GetGradientPen(GraphicsWrapper graphicsWrapper, PointF startPoint, PointF stopPoint, Color startColor, Color stopColor, float width, 
            DashStyle dashStyle, float dashOffset, float[] dashPattern)
        {
            Pen pen = null;
            Brush brush = null;
            pen = null;

            // The brush runs from startPoint to stopPoint, so the colour blend follows that one
            // segment.
            brush = GetGradientBrush(startPoint, stopPoint, startColor, stopColor);
            pen = new Pen(brush);

            // The temporary brush is disposed as soon as the pen has been built from it, leaving
            // the pen as the only object returned.
            if(brush != null)
                brush.Dispose();

            brush = null;

            if (PenWidthsInInches)
                pen.Width = GetPenWidth(graphicsWrapper, width);
            else
                pen.Width = GetPenWidth(graphicsWrapper, 1.0f / 96.0f, width);

            pen.DashStyle = dashStyle;

            if (dashStyle != DashStyle.Solid)
            {
                pen.DashOffset = dashOffset;
                pen.DashPattern = dashPattern;
            }

            pen.StartCap = PenCapAndJoinState.PenStartCap;
            pen.EndCap = PenCapAndJoinState.PenEndCap;
            pen.DashCap = PenCapAndJoinState.PenDashCap;

            pen.LineJoin = PenCapAndJoinState.PenLineJoin;
            pen.MiterLimit = PenCapAndJoinState.PenMiterLimit;

            return pen;
        }

        Pen[] GetPens(GraphicsWrapper graphicsWrapper, Color[] colors, float width, DashStyle dashStyle, float dashOffset, float[] dashPattern)
        {
            Pen[] pens = null;
            // One cached pen per colour; a null colours array throws here.
            pens = new Pen[colors.Length];
            for (int i = 0; i < colors.Length; ++i)
            {
                pens[i] = GetPen(graphicsWrapper, colors[i], width, dashStyle, dashOffset, dashPattern);
            }

            return pens;
        }

        Pen[] GetGradientPens(GraphicsWrapper graphicsWrapper, PointF[] points, Color[] colors, float width, DashStyle dashStyle, float dashOffset, float[] dashPattern)
        {
            Pen[] pens = null;

            // With one colour or one point there is no segment to blend. The result then holds
            // copies of the cached solid pens, one per colour, owned by the caller.
            if (colors.Length == 1 || points.Length == 1)
            {
                pens = GetPens(graphicsWrapper, colors, width, dashStyle, dashOffset, dashPattern);
                for (int i = 0; i < pens.Length; ++i)
                    pens[i] = (Pen)pens[i].Clone();
            }
            else
            {
                // Segment i-1 blends colors[i-1] to colors[i] between points[i-1] and points[i];
                // three colours give two pens. Points must have at least as many entries as
                // colours.
                pens = new Pen[colors.Length - 1];
                for (int i = 1; i < colors.Length; ++i)
                {
                    pens[i - 1] = GetGradientPen(graphicsWrapper, points[i - 1], points[i], colors[i - 1], colors[i], width, 
                        dashStyle, dashOffset, dashPattern);
                }
            }

            return pens;
        }

        Brush GetBrush(Color color)
        {
            if (!m_colorToBrushMap.ContainsKey(color.ToArgb()))
            {
                // A new SolidBrush is created only when the ARGB value is first seen.
                m_colorToBrushMap[color.ToArgb()] = new SolidBrush(color);
            }

            Brush solidBrush = m_colorToBrushMap[color.ToArgb()];

            return solidBrush;
        }

        Brush GetGradientBrush(PointF startPoint, PointF stopPoint, Color startColor, Color stopColor)
        {
            // A new brush is made on each call; the caller owns and disposes it.
            Brush linGrBrush = new LinearGradientBrush(startPoint, stopPoint, startColor, stopColor);

            return linGrBrush;
        }
        #endregion

        #region Releasing

        void ReleaseAllPens()
        {
            this.ClearMap(m_colorToPenMap);
        }

        void ReleaseAllBrushes()
        {
            this.ClearMap(m_colorToBrushMap);
        }

		/// <summary>
		/// Disposes every value, then empties the map; a second call finds nothing to dispose.
		/// </summary>
		void ClearMap<TKey, TValue>(Dictionary<TKey, TValue> map)
		{
			foreach (KeyValuePair<TKey, TValue> pair in map)
			{
				IDisposable disposable = pair.Value as IDisposable;
				if (disposable != null)
					disposable.Dispose();
			}

			map.Clear();
		}

        #endregion

        /// <summary>
        /// Scales base*multiplier by 1/BaseScale and maps it to page units. Example: BaseScale
        /// (2,2), multiplier 3, PageScale 1, CurrentScale (1,1): 3/96 = 0.03125 becomes 0.015625.
        /// </summary>
        float GetPenWidth(GraphicsWrapper graphicsWrapper, float baseWidthInInches, float multiplier)
        {
            PointF[] points = null;

            float orgWidthInInches, widthInInches;
            widthInInches = baseWidthInInches;

            // Read before ResetTransform so the division below uses the caller's scale, not the
            // identity.
            PointF currentScale = graphicsWrapper.CurrentScale;

            // PopMatrix sits in finally, so the wrapper's matrix stack stays balanced even if a
            // transform call throws.
            graphicsWrapper.PushMatrix();
            try
            {
                graphicsWrapper.ResetTransform();

                graphicsWrapper.ScaleTransform((float)(1.0 / BaseScale.X), (float)(1.0 / BaseScale.Y), MatrixOrder.Prepend);

                // Equals baseWidthInInches*multiplier in float arithmetic; a multiplier of 0 gives
                // 1/infinity, a width of 0 rather than an exception.
                orgWidthInInches = (float)(1 / (1 / baseWidthInInches / multiplier));

                points = new PointF[2];
                points[0] = PointF.Empty;
                PointF widthPoint = new PointF(orgWidthInInches, orgWidthInInches);
                points[1] = widthPoint;

                graphicsWrapper.TransformPoints(CoordinateSpace.World, CoordinateSpace.Page, points);
                // Under a non-uniform scale the X and Y extents differ; the larger one is kept, so
                // the line is never thinner than requested along either axis.
                float widthX = (float)(Math.Abs(points[1].X - points[0].X) / (graphicsWrapper.PageScale * currentScale.X));
                float widthY = (float)(Math.Abs(points[1].Y - points[0].Y) / (graphicsWrapper.PageScale * currentScale.Y));

                widthInInches = Math.Max(widthX, widthY);
            }
            finally
            {
                graphicsWrapper.PopMatrix();
            }

            return widthInInches;
        }

        /// <summary>
        /// Maps an inch width through the page transform alone, ignoring BaseScale and the caller's
        /// current scale.
        /// </summary>
        float GetPenWidth(GraphicsWrapper graphicsWrapper, float widthInInches)
        {
            PointF[] points = null;

            float widthX, widthY;
            float w = widthInInches;

            PointF currentScale = graphicsWrapper.CurrentScale;

            graphicsWrapper.PushMatrix();
            try
            {
                // With the world transform reset, only the page transform affects the points
                // below.
                graphicsWrapper.ResetTransform();

                points = new PointF[2];
                points[0] = PointF.Empty;
                PointF widthPoint = new PointF(widthInInches, widthInInches);
                points[1] = widthPoint;

                graphicsWrapper.TransformPoints(CoordinateSpace.World, CoordinateSpace.Page, points);
                widthX = (float)(Math.Abs(points[1].X - points[0].X) / graphicsWrapper.PageScale);
                widthY = (float)(Math.Abs(points[1].Y - points[0].Y) / graphicsWrapper.PageScale);

                w = Math.Max(widthX, widthY);
            }
            finally
            {
                graphicsWrapper.PopMatrix();
            }

            return w;
        }

        /// <summary>
        /// A fresh array is returned on each call, so a caller cannot alter another caller's
        /// pattern.
        /// </summary>
        float[] GetDefaultDashPattern()
        {
            float[] dashPattern = new float[] { 1.0F };
            return dashPattern;
        }

        /// <summary>
        /// Keeps the array order, so the result lines up index for index with the gradient points.
        /// </summary>
        Color[] ConvertDrawingColorsToGDIColors(DrawingColor[] colors)
        {
            Color[] pensColors = null;

            pensColors = new Color[colors.Length];
            for (int i = 0; i < colors.Length; ++i)
            {
                pensColors[i] = Color.FromArgb(colors[i].Alpha, colors[i].Red, colors[i].Green, colors[i].Blue);
            }

            return pensColors;
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Calling this again is harmless, since the maps are already empty.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
