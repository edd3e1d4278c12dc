/*
 * Holds the shared drawing state for a primitive renderer and declares the draw and hit-test
 * operations that concrete renderers must supply. Public setters write that state through
 * protected virtual properties, and derived classes read it back through the same properties while
 * drawing or selecting. The draw and select methods take raw IntPtr buffers plus counts, so the
 * element data itself passes straight from caller to implementation without this class touching
 * it. Construction and Dispose both run Init, so a disposed instance holds the same defaults as a
 * new one.
 */
using System;
using Syrofen.Support.Support;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Syrofen.GraphicsLibrary.Support
{
  #region PrimitiveDrawingBase

  /// <summary>
  /// Implements the state-setting half of IPrimitiveDrawing and leaves every Draw and Select member
  /// abstract, so a concrete renderer only supplies the rendering and hit-testing over the state
  /// kept here.
  /// </summary>
  public abstract class PrimitiveDrawingBase : IPrimitiveDrawing, IDisposable
  {
    #region Construction and Disposal

    /// <summary>
    /// Init writes the backing fields directly rather than through the virtual properties, so no
    /// derived property override runs before the derived constructor has run.
    /// </summary>
    public PrimitiveDrawingBase()
    {
      Init();
    }

    /// <summary>
    /// Resets all drawing state to the Init defaults and releases nothing else; an override that
    /// does not call base.Dispose leaves the last-set state in place.
    /// </summary>
    public virtual void Dispose()
    {
      Init();
    }

    #endregion

    #region Non-Virtual Members

    /// <summary>
    /// Width and height are stored as the X and Y of a GeometryPoint; the write goes through the
    /// virtual property, so a derived override of ElementBaseSize sees every call.
    /// </summary>
    public virtual void SetElementBaseSize(double width, double height)
    {
      ElementBaseSize = new GeometryPoint(width, height);
    }

    /// <summary>
    /// The region is stored on its own and does not switch clipping on; EnableClipping and
    /// DisableClipping only toggle the flag and leave the stored region unchanged.
    /// </summary>
    public virtual void SetDeviceClippingRegion(Rectangle region)
    {
      DeviceClippingRegion = region;
    }

    public virtual void SetDeviceToWorldRatio(double ratioX, double ratioY)
    {
      DeviceToWorldRatio = new GeometryPoint(ratioX, ratioY);
    }

    public virtual void EnableClipping()
    {
      ClippingEnabled = true;
    }

    public virtual void DisableClipping()
    {
      ClippingEnabled = false;
    }

    /// <summary>
    /// Only sets the flag; nothing in this class reads IsViewLocked, so the effect of a locked view
    /// depends on the derived renderer.
    /// </summary>
    public virtual void LockView()
    {
      IsViewLocked = true;
    }

    public virtual void UnlockView()
    {
      IsViewLocked = false;
    }

    /// <summary>
    /// The flag is independent of the key and value colors: enabling keying keeps whatever
    /// SetColorKey and SetColorValue last stored, which are all-zero components after Init.
    /// </summary>
    public virtual void EnableColorKeying()
    {
      ColorKeyingEnabled = true;
    }

    public virtual void DisableColorKeying()
    {
      ColorKeyingEnabled = false;
    }

    public virtual void SetColorKey(DrawingColor colorKey)
    {
      ColorKey = colorKey;
    }

    public virtual void SetColorValue(DrawingColor colorValue)
    {
      ColorValue = colorValue;
    }

    /// <summary>
    /// As with color keying, toggling this flag does not change InactiveColor, and setting the
    /// color does not enable it.
    /// </summary>
    public virtual void EnableInactiveColoring()
    {
      InactiveColoringEnabled = true;
    }

    public virtual void DisableInactiveColoring()
    {
      InactiveColoringEnabled = false;
    }

    public virtual void SetInactiveColor(DrawingColor color)
    {
      InactiveColor = color;
    }

    public virtual void SetSelectionColor(DrawingColor color)
    {
      SelectionColor = color;
    }

    /// <summary>
    /// No range check is made, so zero or negative multipliers are stored as given; Init starts it
    /// at 1.0F.
    /// </summary>
    public virtual void SetSelectionLineWidthMultiplier(float multiplier)
    {
      SelectionLineWidthMultiplier = multiplier;
    }

    /// <summary>
    /// The offset is kept in double coordinates, unlike the selection buffer, which is whole pixels
    /// in a Size.
    /// </summary>
    public virtual void SetSelectionOffset(double x, double y)
    {
      SelectionOffset = new GeometryPoint(x, y);
    }

    /// <summary>
    /// Stored as a System.Drawing.Size with Width from x and Height from y; for example, (3, 5)
    /// gives Width 3 and Height 5, and negative values are kept unchanged.
    /// </summary>
    public virtual void SetSelectionBufferInPixels(Int32 x, Int32 y)
    {
      SelectionBufferInPixels = new Size(x, y);
    }

    /// <summary>
    /// Reads through the virtual property, so a derived override of SelectionOffset is what callers
    /// get back.
    /// </summary>
    public virtual void GetSelectionOffset(out double x, out double y)
    {
      x = SelectionOffset.X;
      y = SelectionOffset.Y;
    }

    /// <summary>
    /// Returns Width as x and Height as y, so after SetSelectionBufferInPixels(3, 5) this yields x
    /// = 3, y = 5.
    /// </summary>
    public virtual void GetSelectionBufferInPixels(out Int32 x, out Int32 y)
    {
      x = SelectionBufferInPixels.Width;
      y = SelectionBufferInPixels.Height;
    }

    #endregion

    #region Virtual Members

    /// <summary>
    /// The IntPtr arguments are addresses of caller-held arrays whose element counts come from the
    /// numPoints, numPolylines or similar argument; this class never dereferences or frees them.
    /// </summary>
    public abstract void DrawPoints(IntPtr coords, IntPtr colors, Int32 numPoints, IntPtr isVisibles, IntPtr scales, IntPtr isSelecteds);
    public abstract void DrawPointsBasic(GeometryPoint [] coords, DrawingColor [] colors);
    /// <summary>
    /// The U1 marshalling attribute makes each Boolean a single byte whenever the call crosses a
    /// native boundary; this overload adds per-call offsets and local selection offsets to the
    /// shorter one below.
    /// </summary>
    public abstract void DrawSelectedPoints(IntPtr coords, IntPtr lengths, Int32 numPoints, IntPtr isVisibles, IntPtr isSelecteds, IntPtr indexGroups, [MarshalAs( UnmanagedType.U1 )] Boolean ignoreEndPoints, [MarshalAs( UnmanagedType.U1 )] Boolean convertTwoPointsToMidpoint, GeometryPoint [] offsets, IntPtr localSelectionOffsets);
    public abstract void DrawSelectedPoints(IntPtr coords, IntPtr lengths, Int32 numPoints, IntPtr isVisibles, IntPtr isSelecteds, IntPtr indexGroups, [MarshalAs( UnmanagedType.U1 )] Boolean ignoreEndPoints, [MarshalAs( UnmanagedType.U1 )] Boolean convertTwoPointsToMidpoint);
    public abstract void DrawLine(Double x1, Double y1, Double x2, Double y2, Color color);
    public abstract void DrawLine(Double x1, Double y1, Double x2, Double y2);
    public abstract void DrawPolyline(GeometryPoint [] points);
    /// <summary>
    /// Three overloads differ only in their trailing arguments: one adds a line width multiplier,
    /// and the shortest drops the selection buffer.
    /// </summary>
    public abstract void DrawPolylines(IntPtr coords, IntPtr colors, IntPtr lengths, Int32 numPolylines, IntPtr isVisibles, IntPtr scales, IntPtr isSelecteds, IntPtr indexGroups, Double lineWidthMultiplier);
    public abstract void DrawPolylines(IntPtr coords, IntPtr colors, IntPtr lengths, Int32 numPolylines, IntPtr isVisibles, IntPtr scales, IntPtr isSelecteds, IntPtr indexGroups);
    public abstract void DrawPolylines(IntPtr coords, IntPtr colors, IntPtr lengths, Int32 numPolylines, IntPtr isVisibles, IntPtr scales, IntPtr indexGroups);
    public abstract void DrawPolylinesBasic(GeometryPoint [] coordinates, Int32 [] lengths, DrawingColor [] colors);
    public abstract void DrawPolylineLoops(IntPtr coords, IntPtr colors, IntPtr lengths, Int32 numPolylines, IntPtr isVisibles, IntPtr isSelecteds, IntPtr indexGroups);
    public abstract void DrawPolygons(IntPtr coords, IntPtr colors, IntPtr lengths, Int32 numPolygons, IntPtr isVisibles, IntPtr isSelecteds);
    public abstract void DrawOutlineRect(Double left, Double right, Double bottom, Double top);
    /// <summary>
    /// The first overload adds per-element rotations and scales and a single offset; both apply the
    /// scaleX and scaleY factors to the symbol named by symbolId.
    /// </summary>
    public abstract void DrawElements(UInt32 symbolId, IntPtr coords, IntPtr colors, Int32 numPoints, IntPtr isVisibles, IntPtr rotations, IntPtr scales, Double scaleX, Double scaleY, IntPtr isSelecteds, GeometryPoint offset);
    public abstract void DrawElements(UInt32 symbolId, IntPtr coords, IntPtr colors, Int32 numPoints, IntPtr isVisibles, Double scaleX, Double scaleY, IntPtr isSelecteds);

    /// <summary>
    /// Text and lengths are separate buffers, so each string's characters are found by its length
    /// entry rather than by a terminator.
    /// </summary>
    public abstract void DrawStrings(IFontInfo fontInfo, IntPtr text, IntPtr coords, IntPtr rotations, IntPtr scales, IntPtr colors, IntPtr lengths, Int32 numStrings,
      IntPtr isVisibles, Double scaleX, Double scaleY, IntPtr translations, GeometryPoint[] offsets, IntPtr isSelecteds, [MarshalAs( UnmanagedType.U1 )] Boolean ignoreGlobalSelectionOffset, IntPtr localSelectionOffsets);

    public abstract void DrawStrings(IFontInfo fontInfo, IntPtr text, IntPtr coords, IntPtr rotations, IntPtr scales, IntPtr colors, IntPtr lengths, Int32 numStrings,
      IntPtr isVisibles, Double scaleX, Double scaleY, IntPtr translations, IntPtr isSelecteds);

    public abstract void DrawStringsBasic(IFontInfo fontInfo, Char[] text, Int32[] lengths, GeometryPoint[] coords, Double[] rotations, GeometryPoint[] scales, DrawingColor[] colors,
      Int32 numStrings, Double scaleX, Double scaleY);

    /// <summary>
    /// The full overload adds a boundary-only switch, a tolerance, a winding rule, an alpha switch
    /// and a selection buffer; the short overload takes only geometry, colors and visibility.
    /// </summary>
    public abstract void DrawTessellatedPolygons(IntPtr coords, IntPtr colors, IntPtr lengths, Int32 numPolygons, IntPtr isVisibles, IntPtr scales, [MarshalAs( UnmanagedType.U1 )] Boolean boundaryOnly,
      Double tolerance, WindingRule windingRule, [MarshalAs( UnmanagedType.U1 )] Boolean ignoreAlpha, IntPtr isSelecteds);

    public abstract void DrawTessellatedPolygons(IntPtr coords, IntPtr colors, IntPtr lengths, Int32 numPolygons, IntPtr isVisibles);

    public abstract void DrawElementsFromSymbolGroup(IntPtr symbols, ISymbologyManager symbologyManager, IntPtr lengths, IntPtr coordinates, IntPtr colors, IntPtr isVisibles, IntPtr scales, IntPtr rotations,
      Double scaleX, Double scaleY, Int32 numElements, IntPtr isSelecteds);

    public abstract void DrawViewWindowDecoration(GeometryPoint viewWindowLowerLeft, GeometryPoint viewWindowUpperRight, GeometryPoint controlLowerLeft, GeometryPoint controlUpperRight);

    /// <summary>
    /// Each Select method takes a pixel position and returns an Int32 plus an out array of indices;
    /// what the return value and indices mean is defined by the implementation.
    /// </summary>
    public abstract Int32 SelectElements(IntPtr coords, Int32 numPoints, IntPtr isVisibles, IntPtr scales, Double scaleX, Double scaleY,
      Int32 xInPixels, Int32 yInPixels, out Int32[] selectedIndices);

    public abstract Int32 SelectStrings(IntPtr coords, IntPtr scales, IntPtr lengths, Int32 numStrings, IntPtr isVisibles, Double scaleX, Double scaleY, IntPtr translations,
      GeometryPoint[] offsets, Int32 xInPixels, Int32 yInPixels, out Int32[] selectedIndices);

    public abstract Int32 SelectPolylines(IntPtr coords, IntPtr lengths, Int32 numObjects, IntPtr isVisibles, IntPtr scales, [MarshalAs( UnmanagedType.U1 )] Boolean loops,
      Int32 xInPixels, Int32 yInPixels, out Int32[] selectedIndices);

    public abstract Int32 SelectPolygons(IntPtr coords, IntPtr lengths, Int32 numObjects, IntPtr isVisibles, IntPtr scales,
      Int32 xInPixels, Int32 yInPixels, out Int32[] selectedIndices);

    #endregion

    #region Protected Properties

    /// <summary>
    /// Every state property is protected and virtual over a private backing field, so derived
    /// classes can intercept both the public setters and their own reads.
    /// </summary>
    protected virtual GeometryPoint ElementBaseSize
    {
      get
      {
        return m_elementBaseSize;
      }
      set
      {
        m_elementBaseSize = value;
      }
    }

    protected virtual Rectangle DeviceClippingRegion
    {
      get
      {
        return m_deviceClippingRegion;
      }
      set
      {
        m_deviceClippingRegion = value;
      }
    }

    protected virtual GeometryPoint DeviceToWorldRatio
    {
      get
      {
        return m_deviceToWorldRatio;
      }
      set
      {
        m_deviceToWorldRatio = value;
      }
    }

    protected virtual Boolean ClippingEnabled
    {
      get
      {
        return m_clippingEnabled;
      }
      set
      {
        m_clippingEnabled = value;
      }
    }

    protected virtual Boolean ColorKeyingEnabled
    {
      get
      {
        return m_colorKeyingEnabled;
      }
      set
      {
        m_colorKeyingEnabled = value;
      }
    }

    protected virtual DrawingColor ColorKey
    {
      get
      {
        return m_colorKey;
      }
      set
      {
        m_colorKey = value;
      }
    }

    protected virtual DrawingColor ColorValue
    {
      get
      {
        return m_colorValue;
      }
      set
      {
        m_colorValue = value;
      }
    }

    protected virtual Boolean InactiveColoringEnabled
    {
      get
      {
        return m_inactiveColoringEnabled;
      }
      set
      {
        m_inactiveColoringEnabled = value;
      }
    }

    protected virtual DrawingColor InactiveColor
    {
      get
      {
        return m_inactiveColor;
      }
      set
      {
        m_inactiveColor = value;
      }
    }

    protected virtual DrawingColor SelectionColor
    {
      get
      {
        return m_selectionColor;
      }
      set
      {
        m_selectionColor = value;
      }
    }

    protected virtual Single SelectionLineWidthMultiplier
    {
      get
      {
        return m_selectionLineWidthMultiplier;
      }
      set
      {
        m_selectionLineWidthMultiplier = value;
      }
    }

    protected virtual GeometryPoint SelectionOffset
    {
      get
      {
        return m_selectionOffset;
      }
      set
      {
        m_selectionOffset = value;
      }
    }

    protected virtual Size SelectionBufferInPixels
    {
      get
      {
        return m_selectionBufferInPixels;
      }
      set
      {
        m_selectionBufferInPixels = value;
      }
    }

    protected virtual Boolean IsViewLocked
    {
      get
      {
        return m_isViewLocked;
      }
      set
      {
        m_isViewLocked = value;
      }
    }

    #endregion
    #region Privates

    /// <summary>
    /// Non-virtual and private, so it is safe to call from the constructor; it writes fields
    /// directly and bypasses any property overrides.
    /// </summary>
    void Init()
    {
      m_elementBaseSize = GeometryPoint.Empty;
      m_deviceClippingRegion = Rectangle.Empty;
      // Unlike the other geometry defaults, which start Empty, the device-to-world ratio starts at
      // (1, 1).
      m_deviceToWorldRatio = new GeometryPoint(1.0, 1.0);
      m_clippingEnabled = false;
      m_colorKeyingEnabled = false;
      // All four color fields start with every component zero, and keying and inactive coloring
      // start disabled, so those colors have no effect until a flag is enabled.
      m_colorKey = new DrawingColor(0, 0, 0, 0);
      m_colorValue = new DrawingColor(0, 0, 0, 0);
      m_inactiveColoringEnabled = false;
      m_inactiveColor = new DrawingColor(0, 0, 0, 0);
      m_selectionColor = new DrawingColor(0, 0, 0, 0);
      // The selection line width multiplier also starts at 1.0 rather than zero.
      m_selectionLineWidthMultiplier = 1.0F;
      m_selectionOffset = GeometryPoint.Empty;
      m_selectionBufferInPixels = Size.Empty;
      m_isViewLocked = false;
    }

    /// <summary>
    /// Backing fields for the protected properties; their default values come only from Init.
    /// </summary>
    GeometryPoint m_elementBaseSize;
    Rectangle m_deviceClippingRegion;
    GeometryPoint m_deviceToWorldRatio;

    Boolean m_clippingEnabled;

    Boolean m_colorKeyingEnabled;
    DrawingColor m_colorKey;
    DrawingColor m_colorValue;

    Boolean m_inactiveColoringEnabled;
    DrawingColor m_inactiveColor;

    DrawingColor m_selectionColor;
    Single m_selectionLineWidthMultiplier;
    GeometryPoint m_selectionOffset;
    Size m_selectionBufferInPixels;

    Boolean m_isViewLocked;

    #endregion
  }

  #endregion
}
