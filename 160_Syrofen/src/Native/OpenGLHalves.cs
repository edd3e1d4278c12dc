// Stand-in for the native half of the OpenGL device's helpers. The calls they made into the native
// OpenGL renderer have nothing to reach on this machine: drawing calls do nothing, settings are
// kept so that they read back, and queries answer from what was set. The program draws through
// the GDI device here.
using System;
using System.Collections;
using System.Drawing;
using Syrofen.GraphicsFileLibrary.RasterFileLibrary.Image;
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Support.Support;

namespace Syrofen.GraphicsLibrary.OpenGL
{
    internal partial class Camera
    {
        /// <summary>
        /// Of the members here, only ZoomExtents and Pan change this field; the other camera calls
        /// leave it as it was.
        /// </summary>
        private GeometryRectangle m_extents;

        public virtual GeometryRectangle Extents { get { return m_extents; } }

        public virtual void ZoomExtents(double left, double right, double bottom, double top)
        {
            // The rectangle gets left, top, right - left and -|top - bottom| as its arguments, so
            // ZoomExtents(0, 100, 0, 50) gives (0, 50, 100, -50). Because of Math.Abs the last
            // value is never positive, whichever of top and bottom is larger, while right < left
            // yields a negative width.
            m_extents = new GeometryRectangle(left, top, right - left, -Math.Abs(top - bottom));
            OnExtentsChanged();
        }

        /// <summary>
        /// Both zooms ignore percent and leave the extents unchanged, yet still call
        /// OnExtentsChanged, so whatever responds to that call runs as though a zoom happened.
        /// </summary>
        public virtual void ZoomIn(double percent) { OnExtentsChanged(); }
        public virtual void ZoomOut(double percent) { OnExtentsChanged(); }
        /// <summary>
        /// The directional pans set signs before calling Pan: PanLeft(10) offsets x by +10 and
        /// PanRight(10) by -10, while PanDown adds to y and PanUp subtracts. So PanLeft(10)
        /// followed by PanRight(10) returns to the start, and overriding Pan changes all four.
        /// </summary>
        public virtual void PanLeft(double amount) { Pan(amount, 0.0); }
        public virtual void PanRight(double amount) { Pan(-amount, 0.0); }
        public virtual void PanDown(double amount) { Pan(0.0, amount); }
        public virtual void PanUp(double amount) { Pan(0.0, -amount); }

        public virtual void Pan(double x, double y)
        {
            // The offset is applied before OnExtentsChanged, so code run from that call sees the
            // moved extents.
            m_extents.Offset(x, y);
            OnExtentsChanged();
        }

        /// <summary>
        /// These projection and sizing calls do nothing and never touch m_extents, so Extents keeps
        /// reporting the last ZoomExtents or Pan result after them.
        /// </summary>
        public virtual void AdjustCameraSize(double offsetX, double offsetY, double originalAspectRatio, double windowAspectRatio) { }
        public virtual void LookAt(double eyeX, double eyeY, double eyeZ, double targetX, double targetY, double targetZ, double upX, double upY, double upZ) { }
        public virtual void Frustum(double left, double right, double bottom, double top, double nearZ, double farZ) { }
        public virtual void Perspective(double fovY, double aspectRatio, double nearZ, double farZ) { }
        public virtual void Orthographic(double left, double right, double bottom, double top, double nearZ, double farZ) { }
        public virtual void Orthographic2D(double left, double right, double bottom, double top) { }
    }

    internal partial class Transform
    {
        /// <summary>
        /// No matrix is kept, so PushMatrix and PopMatrix need not balance and Identity resets
        /// nothing.
        /// </summary>
        public virtual void Identity() { }
        public virtual void Translate(double x, double y) { }
        public virtual void Scale(double x, double y) { }
        public virtual void PushMatrix() { }
        public virtual void PopMatrix() { }
    }

    internal partial class Viewport
    {
        /// <summary>
        /// The four fields start at 0, so GetViewport before any SetViewport yields 0, 0, 0, 0.
        /// </summary>
        private int m_x, m_y, m_width, m_height;

        /// <summary>
        /// Values are stored without checks; a negative width or height reads back unchanged.
        /// </summary>
        public virtual void SetViewport(int x, int y, int width, int height)
        {
            m_x = x;
            m_y = y;
            m_width = width;
            m_height = height;
        }

        public virtual void GetViewport(out int x, out int y, out int width, out int height)
        {
            x = m_x;
            y = m_y;
            width = m_width;
            height = m_height;
        }
    }

    internal partial class CoordinateSystem
    {
        /// <summary>
        /// The mapping is the identity: window (12, 40) becomes world (12.0, 40.0), with no y flip
        /// and no scaling.
        /// </summary>
        public virtual void WindowToWorld(int winX, int winY, out double worldX, out double worldY)
        {
            worldX = winX;
            worldY = winY;
        }

        /// <summary>
        /// Delegates to the two-axis form, so an override of that form also changes this one; z is
        /// always 0.
        /// </summary>
        public virtual void WindowToWorld(int winX, int winY, out double worldX, out double worldY, out double worldZ)
        {
            WindowToWorld(winX, winY, out worldX, out worldY);
            worldZ = 0.0;
        }

        /// <summary>
        /// No rounding happens: world (3.7, 2.2) stays (3.7, 2.2), so a caller going back through
        /// WindowToWorld has to convert to int itself.
        /// </summary>
        public virtual void WorldToWindow(double worldX, double worldY, out double winX, out double winY)
        {
            winX = worldX;
            winY = worldY;
        }

        /// <summary>
        /// Like the three-axis WindowToWorld, this goes through the two-axis form and always sets z
        /// to 0.
        /// </summary>
        public virtual void WorldToWindow(double worldX, double worldY, double worldZ, out double winX, out double winY, out double winZ)
        {
            WorldToWindow(worldX, worldY, out winX, out winY);
            winZ = 0.0;
        }
    }

    internal partial class LineDetails
    {
        /// <summary>
        /// Defaults are width 1, factor 1 and a pattern with all sixteen bits set; LineStipple and
        /// LineAntialiasing start false.
        /// </summary>
        private float m_lineWidth = 1.0f;
        private int m_factor = 1;
        private ushort m_pattern = ushort.MaxValue;

        public virtual float LineWidth { get { return m_lineWidth; } set { m_lineWidth = value; } }
        public virtual bool LineStipple { get; set; }
        public virtual bool LineAntialiasing { get; set; }

        public virtual void GetLineStipplePattern(out int factor, out ushort pattern)
        {
            factor = m_factor;
            pattern = m_pattern;
        }

        /// <summary>
        /// Factor and pattern are stored as given with no range check, and only
        /// GetLineStipplePattern reads them back.
        /// </summary>
        public virtual void SetLineStipplePattern(int factor, ushort pattern)
        {
            m_factor = factor;
            m_pattern = pattern;
        }
    }

    internal partial class FragmentTests
    {
        private int m_scissorLeftX, m_scissorLowerY, m_scissorWidth, m_scissorHeight;

        /// <summary>
        /// Reads back the four scissor fields, which start at 0.
        /// </summary>
        public unsafe void GetScissorBox(out int leftX, out int lowerY, out int width, out int height)
        {
            leftX = m_scissorLeftX;
            lowerY = m_scissorLowerY;
            width = m_scissorWidth;
            height = m_scissorHeight;
        }
    }

    internal partial class ColorStateManager
    {
        /// <summary>
        /// Starts as DrawingColor(0, 0, 0, 255): red, green and blue 0 with alpha 255, in the same
        /// argument order the byte SetColor uses.
        /// </summary>
        private DrawingColor m_color = new DrawingColor(0, 0, 0, 255);

        /// <summary>
        /// The clear colour is not stored, so this call has no effect.
        /// </summary>
        public virtual void SetClearColor(float red, float green, float blue, float alpha) { }
        public virtual void SetColor(DrawingColor color) { m_color = color; }
        /// <summary>
        /// Color's R, G, B and A are bytes, so this call binds directly to the four-byte overload.
        /// </summary>
        public virtual void SetColor(Color color) { SetColor(color.R, color.G, color.B, color.A); }
        /// <summary>
        /// Each channel is scaled by 255 and truncated by the byte cast: 0.5 gives 127.5, stored as
        /// 127, and 1.0 gives 255. Only inputs from 0 to 1 land in 0..255; outside that range, C#
        /// leaves the unchecked double-to-byte result unspecified.
        /// </summary>
        public virtual void SetColor(float red, float green, float blue, float alpha) { SetColor((byte)(red * 255.0), (byte)(green * 255.0), (byte)(blue * 255.0), (byte)(alpha * 255.0)); }
        /// <summary>
        /// Fills alpha with 1.0, so the stored colour is fully opaque, with alpha 255.
        /// </summary>
        public virtual void SetColor(float red, float green, float blue) { SetColor(red, green, blue, 1.0f); }
        public virtual void SetColor(byte red, byte green, byte blue, byte alpha) { m_color = new DrawingColor(red, green, blue, alpha); }
        /// <summary>
        /// Without an alpha argument, the byte form likewise stores alpha 255.
        /// </summary>
        public virtual void SetColor(byte red, byte green, byte blue) { SetColor(red, green, blue, 255); }
        /// <summary>
        /// These three properties only store what is set, and each starts at its type's default.
        /// </summary>
        public virtual LogicOp LogicOp { get; set; }
        public virtual bool LogicOpEnabled { get; set; }
        public virtual ShadeModel ShadeModel { get; set; }
    }

    internal partial class FontInfo
    {
        /// <summary>
        /// All three return false for any input and create no outline. The characters are never
        /// read, so a null array or zero pointer raises nothing here.
        /// </summary>
        public virtual bool CreateFontOutlineForChar(char character) { return false; }
        public virtual bool CreateFontOutlineForChars(IntPtr characters, IntPtr lengths, int numStrings) { return false; }
        public virtual bool CreateFontOutlineForChars(char[] characters) { return false; }
    }

    internal partial class GlyphMetrics
    {
        /// <summary>
        /// The answer comes from a single MeasureString call on "W" rather than a scan of every
        /// character, so it is whatever that call reports for that one letter.
        /// </summary>
        public virtual void GetMaxCharacterWidthAndHeight(out double width, out double height)
        {
            MeasureString("W", out width, out height);
        }
    }

    internal partial class DrawingRecorder
    {
        /// <summary>
        /// No tessellation is done: the arrays go straight to DrawSolidPolygon, so the result
        /// matches a plain solid polygon.
        /// </summary>
        public virtual void DrawSolidTessellatedPolygon(double[] xValues, double[] yValues)
        {
            DrawSolidPolygon(xValues, yValues);
        }
    }

    internal partial class LegendDrawingHelper
    {
        /// <summary>
        /// Both legend Draw overloads return at once; no buffer behind any IntPtr is read.
        /// </summary>
        public override void Draw(IDictionary idToDrawingIdMap, IntPtr ids, int numLegends, IntPtr coordinates, IntPtr colors, IntPtr isActives,
            IntPtr scales, IntPtr rotations, DrawingColor colorKey, DrawingColor colorValue, IntPtr isSelecteds, DrawingColor selectionColor,
            double selectionOffsetX, double selectionOffsetY, double globalScale)
        {
        }

        public override void Draw(IDictionary idToDrawingIdMap, IntPtr ids, int numLegends, IntPtr coordinates, IntPtr colors, IntPtr isActives,
            IntPtr scales, IntPtr rotations, DrawingColor colorKey, DrawingColor colorValue, double globalScale)
        {
        }

        /// <summary>
        /// The legend data and both colours are not used; the only effect is the GetNextID call,
        /// whose value is returned.
        /// </summary>
        protected override uint GenerateColorCodingLegendDrawing(LegendDrawingData legendDrawingData, DrawingColor colorKey, DrawingColor colorValue)
        {
            return GetNextID();
        }
    }

    internal partial class RasterFileDrawingHelper
    {
        public virtual void DeleteAllBitmapDrawings()
        {
            // The keys are copied into a new ArrayList before the loop, so DeleteBitmapDrawing may
            // change m_idToBitmapDrawingDataMap while the loop runs. Enumerating the live Keys of
            // a standard dictionary while it changes throws InvalidOperationException. An empty
            // map means no calls.
            foreach (uint drawingId in new ArrayList(m_idToBitmapDrawingDataMap.Keys))
                DeleteBitmapDrawing(drawingId);
        }

        /// <summary>
        /// Both are empty, so drawing or moving a bitmap by id has no effect, whether or not the id
        /// exists.
        /// </summary>
        public virtual void DrawBitmap(uint drawingId) { }
        public virtual void UpdateDrawingOffset(uint drawingId, GeometryPoint oldDrawingOffset, GeometryPoint newDrawingOffset) { }
    }

    internal partial class ARBFramebufferObject
    {
        /// <summary>
        /// The supported flag is ignored and no entry point is looked up.
        /// </summary>
        protected override void InitializeExtension(bool supported) { }
    }

    internal partial class ARBTextureCompression
    {
        protected override void InitializeExtension(bool supported) { }
    }

    internal partial class PrimitiveDrawing
    {
        /// <summary>
        /// The drawing overrides all return at once. Their arrays and IntPtr buffers are never
        /// read, so null arrays or zero pointers pass through.
        /// </summary>
        public override void DrawPointsBasic(GeometryPoint[] coords, DrawingColor[] colors) { }
        public override void DrawSelectedPoints(IntPtr coords, IntPtr lengths, int numPoints, IntPtr isVisibles, IntPtr isSelecteds, IntPtr indexGroups,
            bool ignoreEndPoints, bool convertTwoPointsToMidpoint, GeometryPoint[] offsets, IntPtr localSelectionOffsets) { }
        public override void DrawLine(double x1, double y1, double x2, double y2, Color color) { }
        public override void DrawPolyline(GeometryPoint[] points) { }
        public override void DrawPolylinesBasic(GeometryPoint[] coordinates, int[] lengths, DrawingColor[] colors) { }
        public override void DrawStrings(IFontInfo fontInfo, IntPtr text, IntPtr coords, IntPtr rotations, IntPtr scales, IntPtr colors, IntPtr lengths,
            int numStrings, IntPtr isVisibles, double scaleX, double scaleY, IntPtr translations, GeometryPoint[] offsets, IntPtr isSelecteds,
            bool ignoreGlobalSelectionOffset, IntPtr localSelectionOffsets) { }
        public override void DrawStringsBasic(IFontInfo fontInfo, char[] text, int[] lengths, GeometryPoint[] coords, double[] rotations,
            GeometryPoint[] scales, DrawingColor[] colors, int numStrings, double scaleX, double scaleY) { }
        public override void DrawElementsFromSymbolGroup(IntPtr symbols, ISymbologyManager symbologyManager, IntPtr lengths, IntPtr coordinates,
            IntPtr colors, IntPtr isVisibles, IntPtr scales, IntPtr rotations, double scaleX, double scaleY, int numElements, IntPtr isSelecteds) { }

        /// <summary>
        /// Each Select method reports no hit: it returns 0 and sets selectedIndices to an empty
        /// array rather than null. The count therefore always equals the array's length, and a
        /// caller can loop over it at once.
        /// </summary>
        public override int SelectElements(IntPtr coords, int numPoints, IntPtr isVisibles, IntPtr scales, double scaleX, double scaleY,
            int xInPixels, int yInPixels, out int[] selectedIndices)
        {
            selectedIndices = new int[0];
            return 0;
        }

        public override int SelectStrings(IntPtr coords, IntPtr scales, IntPtr lengths, int numStrings, IntPtr isVisibles, double scaleX,
            double scaleY, IntPtr translations, GeometryPoint[] offsets, int xInPixels, int yInPixels, out int[] selectedIndices)
        {
            selectedIndices = new int[0];
            return 0;
        }

        public override int SelectPolylines(IntPtr coords, IntPtr lengths, int numObjects, IntPtr isVisibles, IntPtr scales, bool loops,
            int xInPixels, int yInPixels, out int[] selectedIndices)
        {
            selectedIndices = new int[0];
            return 0;
        }

        public override int SelectPolygons(IntPtr coords, IntPtr lengths, int numObjects, IntPtr isVisibles, IntPtr scales, int xInPixels,
            int yInPixels, out int[] selectedIndices)
        {
            selectedIndices = new int[0];
            return 0;
        }
    }
}

namespace Syrofen.GraphicsLibrary.OpenGL
{
    internal partial class Transform
    {
        /// <summary>
        /// These overloads also do nothing. Translate(1, 2) with int arguments binds to the float
        /// form, because float converts implicitly to double and so is the better target.
        /// </summary>
        public virtual void Translate(double x, double y, double z) { }
        public virtual void Translate(float x, float y, float z) { }
        public virtual void Translate(float x, float y) { }
        public virtual void Scale(double x, double y, double z) { }
        public virtual void Scale(float x, float y, float z) { }
        public virtual void Scale(float x, float y) { }
        public virtual void RotateAboutXAxis(double angleInDeg) { }
        public virtual void RotateAboutXAxis(float angleInDeg) { }
        public virtual void RotateAboutYAxis(double angleInDeg) { }
        public virtual void RotateAboutYAxis(float angleInDeg) { }
        public virtual void RotateAboutZAxis(double angleInDeg) { }
        public virtual void RotateAboutZAxis(float angleInDeg) { }
        public virtual void Rotate(double angleInDeg, double xVec, double yVec, double zVec) { }
        public virtual void Rotate(float angleInDeg, float xVec, float yVec, float zVec) { }

        private partial class ScaleState
        {
            /// <summary>
            /// Copies the three fields out as they stand.
            /// </summary>
            public void GetState(out double x, out double y, out double z)
            {
                x = m_x;
                y = m_y;
                z = m_z;
            }
        }
    }

    internal partial class DrawableImageNode
    {
        /// <summary>
        /// Stores both arguments as given, with no null check.
        /// </summary>
        public DrawableImageNode(NodeType nodeType, ImageNode imageNode)
        {
            m_nodeType = nodeType;
            m_imageNode = imageNode;
        }

        /// <summary>
        /// Both Draw overloads ignore the position and draw nothing.
        /// </summary>
        public virtual void Draw(double x, double y, double z) { }
        public virtual void Draw(float x, float y, float z) { }
    }

    internal partial class DrawingRecorder
    {
        /// <summary>
        /// The only work is CheckIfDisposed. The arrays are never read, so null arrays or unequal
        /// lengths raise nothing here.
        /// </summary>
        public void DrawPolyline(double[] xValues, double[] yValues, double[] zValues) { CheckIfDisposed(); }
        public void DrawPolylineLoop(double[] xValues, double[] yValues, double[] zValues) { CheckIfDisposed(); }
        public void DrawSolidPolygon(double[] xValues, double[] yValues, double[] zValues, bool drawBorder) { CheckIfDisposed(); }
    }

    internal partial class PrimitiveDrawing
    {
        /// <summary>
        /// These DrawString and DrawTessellatedPolygons forms return at once; winding rule,
        /// tolerance and visibility flags have no effect.
        /// </summary>
        public virtual void DrawString(IFontInfo fontInfo, string text, double x, double y, double z, double angle, double scaleX, double scaleY,
            double scaleZ, DrawingColor color) { }
        public virtual void DrawString(IFontInfo fontInfo, string text, double x, double y, double z, double angle, double scaleX, double scaleY,
            double scaleZ) { }
        public virtual void DrawTessellatedPolygons(GeometryPoint[] coordinates, DrawingColor[] colors, int[] lengths, int numPolygons,
            bool[] isVisibles, GeometryPoint[] scales, bool boundaryOnly, double tolerance, WindingRule windingRule, bool ignoreAlpha) { }
        public virtual void DrawTessellatedPolygons(GeometryPoint[] coordinates, DrawingColor[] colors, int[] lengths, int numPolygons,
            bool[] isVisibles, bool boundaryOnly, double tolerance, WindingRule windingRule, bool ignoreAlpha) { }
        public virtual void DrawTessellatedPolygons(GeometryPoint[] coordinates, DrawingColor[] colors, int[] lengths, int numPolygons,
            bool[] isVisibles) { }
        private void DestroyPrimitiveDrawing() { }
    }

    internal partial class Feedback
    {
        // Nothing is rendered by GL here, so the feedback buffer never holds entries.
        public virtual void SetFeedbackBuffer(int size, FeedbackType type) { }
        public virtual void BeginFeedback() { }
        /// <summary>
        /// Returns m_numEntries as it is; none of the feedback methods here changes it.
        /// </summary>
        public virtual int EndFeedback() { return m_numEntries; }
        /// <summary>
        /// No file is written and the device context is not used.
        /// </summary>
        public virtual void WriteFeedbackBuffer(string fileName, IntPtr hDC, FeedbackType type, double scaleX, double scaleY, Rectangle clipRectangle) { }
    }

    internal partial class GlyphMetrics
    {
        /// <summary>
        /// Every character measures 0 wide and 0 high, with its origin at GeometryPoint.Empty.
        /// </summary>
        private double GetCellWidth(char character) { return 0.0; }
        private double GetBlackBoxHeight(char character) { return 0.0; }
        private GeometryPoint GetGlyphOrigin(char character) { return GeometryPoint.Empty; }
    }

    internal partial class FontInfo
    {
        /// <summary>
        /// Each stored argument is kept exactly as given, with no null or range check.
        /// </summary>
        public unsafe FontInfo(GlyphMetrics glyphMetrics, uint listBaseId, int charCount, Font font, IntPtr hFont, float deviation,
            float extrusion, FontOutlineFormat format, bool createdLazily)
        {
            m_glyphMetrics = glyphMetrics;
            m_listBaseId = listBaseId;
            m_charCount = charCount;
            m_font = font;
            m_hFont = hFont;
            m_deviation = deviation;
            m_extrusion = extrusion;
            m_format = format;
        }
    }

    public partial class ImageNode
    {
        /// <summary>
        /// Copies size and colour into the node's fields.
        /// </summary>
        private void InitializeFields(SizeF size, Color color)
        {
            m_size = size;
            m_color = color;
        }

        /// <summary>
        /// No texture is made: neither the bitmap nor any filter, wrap or colour-key setting is
        /// read.
        /// </summary>
        private void CreateImageFromBitmap(Bitmap bitmap, bool genMipmaps, WrapStyle wrapS, WrapStyle wrapT, MagnificationFilter magFilter,
            MinificationFilter minFilter, EnvironmentMode envMode, Color colorKey, bool useColorKey) { }

        /// <summary>
        /// As with the bitmap form, the byte array, dimensions and format are ignored.
        /// </summary>
        private void CreateImageFromByteArray(byte[] imageData, int width, int height, PixelFormat pixelFormat, bool genMipmaps,
            WrapStyle wrapS, WrapStyle wrapT, MagnificationFilter magFilter, MinificationFilter minFilter, EnvironmentMode envMode) { }
    }

    internal partial class TexturedElementHelper
    {
        /// <summary>
        /// Always returns IntPtr.Zero, whatever the bitmap, and allocates no pixel memory for a
        /// caller to free.
        /// </summary>
        private IntPtr GetImageData(Bitmap bitmap, bool isAlphaMask) { return IntPtr.Zero; }
    }

    internal partial class RasterFileDrawingHelper
    {
        /// <summary>
        /// Both return drawing id 0 for any bitmap and point arrays, so every generated drawing
        /// gets the same id.
        /// </summary>
        private uint GenerateDrawingFromBitmapFromFile(IBitmapFromFile bitmap, GeometryPoint[] imageSpacePoints, GeometryPoint[] worldSpacePoints) { return 0; }
        private uint GenerateDrawingFromBitmapFromMemory(IBitmapFromMemory bitmap, GeometryPoint[] imageSpacePoints, GeometryPoint[] worldSpacePoints) { return 0; }
    }

    internal partial class ARBTextureCompression
    {
        /// <summary>
        /// These fields start at 0 and nothing here assigns them.
        /// </summary>
        private long m_glCompressedTexImage1DARB;
        private long m_glCompressedTexImage2DARB;
        private long m_glCompressedTexImage3DARB;
        private long m_glCompressedTexSubImage1DARB;
        private long m_glCompressedTexSubImage2DARB;
        private long m_glCompressedTexSubImage3DARB;
        private long m_glGetCompressedTexImageARB;
    }

    internal partial class ARBFramebufferObject
    {
        /// <summary>
        /// Starts at 0, and nothing here assigns it.
        /// </summary>
        private long m_glGenerateMipmap;
    }

    public partial class GLDevice
    {
        /// <summary>
        /// The native device that would render into the window can't be made here: false.
        /// </summary>
        public virtual bool InitializeDevice(IntPtr windowHandle) { return false; }
        /// <summary>
        /// swapBuffers is ignored; ending a frame does nothing.
        /// </summary>
        public virtual void EndRender(bool swapBuffers) { }
        public virtual void CopyFrontBufferToBackBuffer() { }
        /// <summary>
        /// Releasing does nothing, so repeated calls have no effect.
        /// </summary>
        private void ReleaseDevice() { }
    }

    internal partial class LegendDrawingHelper
    {
        /// <summary>
        /// Passes the symbology manager to the base constructor and adds nothing.
        /// </summary>
        public LegendDrawingHelper(ISymbologyManager symbologyManager)
            : base(symbologyManager)
        {
        }
    }
}
