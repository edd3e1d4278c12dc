/*
 * Wraps a GDI+ Graphics in one GraphicsWrapper that it shares with lazily created draw, transform,
 * string and camera drivers, and with a drawing resource manager set to round pen caps and joins.
 * SetupCoordinateSystem, in plain or metafile form, hands world extents and viewport size to the
 * wrapper and stores the base scale the wrapper reports in the resource manager. Registered fonts
 * get a text scale worked out from their GDI metrics and the base text height. GDIDrawDriver reads
 * that scale back through IScaleInfo.GetBaseScaleForFont, which multiplies it by the current base
 * scale. Dispose tears down the wrapper and every part that was created.
 */
using System.Collections.Generic;
using System.Drawing;
using Syrofen.CanvasLibrary.Framework;
using Syrofen.GraphicsLibrary.GDI.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using static Syrofen.Support.Win32Api.Gdi32Dll;

namespace Syrofen.CanvasLibrary.Drivers.GDI
{
    public sealed class GDICanvasDriver : ICanvasDriver, IScaleInfo
    {
        #region Class Data

        private GraphicsWrapper m_graphicsWrapper;
        private bool m_disposeGraphicsWhenDisposing;
        private double m_viewportWidth;
        private double m_viewportHeight;
        private GDIDrawingResourceManager m_drawingResourceManager;

        /// <summary>
        /// Target text height in inches; RecalculateBaseScalesForText divides it by 12 before
        /// comparing it with a font's ascent.
        /// </summary>
        private double m_baseTextHeightInInches = 1.2;
        private GDIDrawDriver m_drawDriver;
        private GDITransformDriver m_transformDriver;
        private GDIStringDriver m_stringDriver;
        private GDICameraDriver m_cameraDriver;
        /// <summary>
        /// Each registered font maps to its text scale, with the same value for X and Y. Keys are
        /// looked up by Font equality.
        /// </summary>
        private Dictionary<Font, GeometryPoint> m_fontToBaseScaleForTextMap = new Dictionary<Font,GeometryPoint>();

        #endregion


        #region Properties

        public GeometryPoint BaseScale
        {
            // Reading this creates the resource manager if it does not exist yet.
            get { return this.DrawingResourceManager.BaseScale; }
        }

        public double HorizontalDrawingScale
        {
            get { return this.GraphicsWrapper.HorizontalDrawingScale; }
        }

        public double VerticalDrawingScale
        {
            get { return this.GraphicsWrapper.VerticalDrawingScale; }
        }

        public double BaseTextHeightInInches
        {
            get { return m_baseTextHeightInInches; }
        }

        public double ViewportWidth
        {
            get { return m_viewportWidth; }
        }

        public double ViewportHeight
        {
            get { return m_viewportHeight; }
        }

        public Graphics Graphics
        {
            get
            {
                // Returns null once Dispose has cleared the wrapper.
                return this.GraphicsWrapper == null ? null : this.GraphicsWrapper.TargetGraphics;
            }
        }

        public IDrawDriver DrawDriver
        {
            get
            {
                if (m_drawDriver == null)
                {
                    // Building the draw driver also creates the string driver, transform driver
                    // and resource manager if they are missing. It passes this canvas as the
                    // IScaleInfo, so text scaling stays tied to this canvas's registered fonts.
                    m_drawDriver = new GDIDrawDriver(this.GraphicsWrapper, this.DrawingResourceManager,
                        this.StringDriver, this.TransformDriver, this);
                }

                return m_drawDriver;
            }
        }

        public ITransformDriver TransformDriver
        {
            get
            {
                if (m_transformDriver == null)
                {
                    m_transformDriver = new GDITransformDriver(this.GraphicsWrapper);
                }

                return m_transformDriver;
            }
        }

        public IStringDriver StringDriver
        {
            get
            {
                if (m_stringDriver == null)
                {
                    m_stringDriver = new GDIStringDriver(this.GraphicsWrapper);
                }

                return m_stringDriver;
            }
        }

        public ICameraDriver CameraDriver
        {
            get
            {
                if (m_cameraDriver == null)
                {
                    // The camera receives the same wrapper as the other drivers.
                    m_cameraDriver = new GDICameraDriver(this.GraphicsWrapper);
                }

                return m_cameraDriver;
            }
        }

        #endregion

        private GraphicsWrapper GraphicsWrapper
        {
            get { return m_graphicsWrapper; }
        }

        private bool DisposeGraphicsWhenDisposing
        {
            get { return m_disposeGraphicsWhenDisposing; }
        }

        private GDIDrawingResourceManager DrawingResourceManager
        {
            get
            {
                if (m_drawingResourceManager == null)
                {
                    // The manager is created on first use and then reused by the draw driver and
                    // by SetBaseScale.
                    m_drawingResourceManager = NewGDIDrawingResourceManager();
                }

                return m_drawingResourceManager;
            }
        }

        private Dictionary<Font, GeometryPoint> FontToBaseScaleForTextMap
        {
            get { return m_fontToBaseScaleForTextMap; }
        }


        #region Construction

        public GDICanvasDriver(Graphics graphics, bool disposeGraphicsWhenDisposing)
        {
            // disposeGraphicsWhenDisposing tells Dispose whether the Graphics itself is passed on
            // for disposal along with its wrapper.
            m_graphicsWrapper = new GraphicsWrapper(graphics);
            m_disposeGraphicsWhenDisposing = disposeGraphicsWhenDisposing;
        }

        #endregion


        #region Deterministic Finalization

        #region ICanvasDriver Implementation

        public void Dispose()
        {
            // The wrapper is disposed first and then set to null, so a second call to Dispose
            // would dereference null.
            this.GraphicsWrapper.DisposeWrapper(this.DisposeGraphicsWhenDisposing);

            m_graphicsWrapper = null;
            // Each lazily created part is handed by reference to SafeDispose, including parts that
            // were never created.
            DisposeLibrary.SafeDispose(ref m_drawingResourceManager);
            DisposeLibrary.SafeDispose(ref m_drawDriver);
            DisposeLibrary.SafeDispose(ref m_transformDriver);
            DisposeLibrary.SafeDispose(ref m_stringDriver);
            DisposeLibrary.SafeDispose(ref m_cameraDriver);
        }

        #endregion

        #endregion


        #region Driver Methods

        /// <summary>
        /// The same wrapper object is re-pointed at the new Graphics, so drivers already holding it
        /// follow along. Font scales are not recalculated here.
        /// </summary>
        public void ReInitializeOnGraphics(Graphics graphics, bool disposeGraphicsWhenDisposing)
        {
            m_disposeGraphicsWhenDisposing = disposeGraphicsWhenDisposing;
            this.GraphicsWrapper.ReInitializeOnGraphics(graphics);
        }

        public void SetupCoordinateSystem(GeometryRectangle extents,
            double viewportWidth, double viewportHeight, double horizontalDrawingScale, double verticalDrawingScale)
        {
            SetupCoordinateSystem(extents, viewportWidth, viewportHeight, horizontalDrawingScale, verticalDrawingScale, false);
        }

        public void SetupCoordinateSystemForMetafile(GeometryRectangle extents,
            double viewportWidth, double viewportHeight, double horizontalDrawingScale, double verticalDrawingScale)
        {
            SetupCoordinateSystem(extents, viewportWidth, viewportHeight, horizontalDrawingScale, verticalDrawingScale, true);
        }

        public void SetBaseTextHeight(double baseTextHeightInInches)
        {
            // Changing the base height recomputes the scale of every registered font at once.
            m_baseTextHeightInInches = baseTextHeightInInches;
            RecalculateBaseScalesForText();
        }

        public void RegisterFont(Font font)
        {
            // The 1, 1 value only puts the font into the map. The recalculation that follows
            // replaces it, along with every other font's scale. Registering the same font twice
            // overwrites its entry and recalculates.
            FontToBaseScaleForTextMap[font] = new GeometryPoint(1.0, 1.0);
            RecalculateBaseScalesForText();
        }

        public void UnregisterFont(Font font)
        {
            // Removing a font that was never registered does nothing.
            FontToBaseScaleForTextMap.Remove(font);
        }

        public bool IsFontRegistered(Font font)
        {
            return FontToBaseScaleForTextMap.ContainsKey(font);
        }

        /// <summary>
        /// Multiplies the font's text scale by the canvas base scale, one axis at a time.
        /// Unregistered fonts use 1, 1. Example: text scale 0.5 and base scale (2, -2) give (1,
        /// -1). Because the base scale is applied here when read, a new coordinate setup needs no
        /// font recalculation.
        /// </summary>
        public GeometryPoint GetBaseScaleForFont(Font font)
        {
            GeometryPoint result;
            if (FontToBaseScaleForTextMap.ContainsKey(font))
            {
                result = FontToBaseScaleForTextMap[font];
            }
            else
            {
                result = new GeometryPoint(1.0, 1.0);
            }

            result.X *= this.BaseScale.X;
            result.Y *= this.BaseScale.Y;

            return result;
        }

        private void SetBaseScale(double baseScaleX, double baseScaleY)
        {
            this.DrawingResourceManager.BaseScale = new GeometryPoint(baseScaleX, baseScaleY);
        }

        private void RecalculateBaseScalesForText()
        {
            // The matrix is pushed before it is reset and popped in finally, so measuring fonts in
            // inches leaves the caller's transform in place even if a measurement throws.
            this.GraphicsWrapper.PushMatrix();
            try
            {
                this.GraphicsWrapper.ResetTransform();
                this.GraphicsWrapper.PageUnit = GraphicsUnit.Inch;
                this.GraphicsWrapper.PageScale = 1.0f;
                // The keys are copied into an array first because the loop below writes into the
                // dictionary, and writing into a Dictionary during enumeration can invalidate the
                // enumerator.
                Font[] fonts = new Font[FontToBaseScaleForTextMap.Keys.Count];
                int counter = 0;
                foreach (KeyValuePair<Font, GeometryPoint> kvp in m_fontToBaseScaleForTextMap)
                {
                    fonts[counter++] = kvp.Key;
                }
                for (int i = 0; i < fonts.Length; i++)
                {
                    Font font = fonts[i];
                    float resultFontHeightInInches = this.GraphicsWrapper.GetFontHeight(font);
                    TextMetric textMetric = this.GraphicsWrapper.GetFontMetrics(font);
                    // Scales the font height in inches by (Ascent - InternalLeading) / Height from
                    // the font's text metrics, which gives the ascent without internal leading, in
                    // inches.
                    float fontAscentHeightInInches = resultFontHeightInInches * (textMetric.Ascent - textMetric.InternalLeading) / textMetric.Height;
                    // Example: the default 1.2 becomes 1.2 / 12 = 0.1 inch. A font ascent of 0.2
                    // inch then gives a scale of 0.5, used for both axes.
                    double scale = BaseTextHeightInInches / 12.0 / fontAscentHeightInInches;
                    FontToBaseScaleForTextMap[font] = new GeometryPoint(scale, scale);
                }
            }
            finally
            {
                this.GraphicsWrapper.PopMatrix();
            }
        }

        private GDIDrawingResourceManager NewGDIDrawingResourceManager()
        {
            GDIDrawingResourceManager newManager = new GDIDrawingResourceManager(true);
            // These round caps and joins apply to the pens the draw driver gets from this manager.
            newManager.PenCapAndJoinState.PenStartCap = System.Drawing.Drawing2D.LineCap.Round;
            newManager.PenCapAndJoinState.PenEndCap = System.Drawing.Drawing2D.LineCap.Round;
            newManager.PenCapAndJoinState.PenLineJoin = System.Drawing.Drawing2D.LineJoin.Round;

            return newManager;
        }

        /// <summary>
        /// World extents, viewport size and drawing scales are narrowed to float for the wrapper,
        /// which returns the base scales through out parameters. The viewport size is stored only
        /// after the wrapper call returns.
        /// </summary>
        private void SetupCoordinateSystem(GeometryRectangle extents,
            double viewportWidth, double viewportHeight, double horizontalDrawingScale, double verticalDrawingScale, bool forMetafile)
        {
            float baseScaleX, baseScaleY;
            if (forMetafile)
            {
                this.GraphicsWrapper.SetupCoordinateSystemForMetafile((float)extents.Left, (float)extents.Right, (float)extents.Bottom, (float)extents.Top,
                    (float)viewportWidth, (float)viewportHeight, (float)horizontalDrawingScale, (float)verticalDrawingScale, out baseScaleX, out baseScaleY);
            }
            else
            {
                this.GraphicsWrapper.SetupCoordinateSystem((float)extents.Left, (float)extents.Right, (float)extents.Bottom, (float)extents.Top,
                    (float)viewportWidth, (float)viewportHeight, (float)horizontalDrawingScale, (float)verticalDrawingScale, out baseScaleX, out baseScaleY);
            }

            SetBaseScale(baseScaleX, baseScaleY);
            m_viewportWidth = viewportWidth;
            m_viewportHeight = viewportHeight;
        }

        #endregion
    }
}
