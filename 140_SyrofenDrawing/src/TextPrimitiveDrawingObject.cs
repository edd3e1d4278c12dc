/*
 * Models one text string placed at a point on a drawing layer, and keeps a cached outline box for
 * it that is rotated and scaled. The text, rotation, scale, offset and justification translation
 * are stored in the layer's table module under this object's ID; the font info, justification, box
 * corners and center point are held in fields. Most setters that change the geometry rebuild the
 * box through ConstructOrientedBox, which measures the string, shifts it for justification,
 * rotates and scales it about the location, and recomputes the center. Hit tests, bounding boxes
 * and drag handles all read those corners. Read and Write persist the justification and the cached
 * corners.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Mapping;

namespace Syrofen.Drawing
{
  /// <summary>
  /// A point drawing object whose per-ID data lives in the layer's table module. Two objects built
  /// with the same ID on the same layer therefore read and write the same text, angle, scale and
  /// offset.
  /// </summary>
  [Serializable]
  public class TextPrimitiveDrawingObject : PointDrawingObject, ITextDrawingObject
  {

    #region Constructor Methods

    /// <summary>
    /// Builds a text object with the default Center and VerticalCenter justification. It records
    /// the layer's current symbol style so the OrientedBoxPoints getter can later detect a style
    /// change. It also pushes the static ID counter past this ID: with id 7 and a counter of 3, the
    /// counter becomes 8.
    /// </summary>
    public TextPrimitiveDrawingObject(int id, LayerDefinition layerDefinition)
      : base(id, layerDefinition)
    {
      m_fontInfo = null;
      m_justification = TextJustification.Center | TextJustification.VerticalCenter;
      if (m_nextId <= id) m_nextId = id + 1;
      m_lastSymbolStyle = m_layerDefinition.SymbolStyle;
    }

    /// <summary>
    /// Same defaults as the public constructor, but it leaves the static ID counter alone, so the
    /// base constructor decides the ID.
    /// </summary>
    internal TextPrimitiveDrawingObject(LayerDefinition layerDefinition)
      : base(layerDefinition)
    {
      m_fontInfo = null;
      m_justification = TextJustification.Center | TextJustification.VerticalCenter;
      m_lastSymbolStyle = m_layerDefinition.SymbolStyle;
    }
    #endregion

    #region Static Member Variables/Methods
    /// <summary>
    /// Shared by every text object in the process. It is advanced by NextID, by the ID-taking
    /// constructor and by Read, so IDs handed out later never repeat one already seen.
    /// </summary>
    private static int m_nextId = 1;

    [ShimDrawingLibrary]
    public static int NextID()
    {
      int currentId = m_nextId;
      ++m_nextId;
      return currentId;
    }
    #endregion

    #region Public Services

    /// <summary>
    /// Puts the text at the midpoint of the polyline and aligns it with the segment holding that
    /// midpoint. It returns without change when there are no points. Angle is set before Location,
    /// so the rebuild triggered by the Location setter uses the new rotation.
    /// </summary>
    public void CenterAndRotateOnPolyline(GeometryPoint[] points, GeometryPoint offset)
    {
      GeometryPoint location;
      double angle;

      if (!GetCenterAndRotateOnPolylineData(points, offset, out location, out angle))
        return; //nothing to do, can't process text along a polyline w/o a polyline!

      Angle = angle;
      Location = location;
    }

    /// <summary>
    /// Works like the offset overload, but the distance from the line is a multiple of the scaled
    /// text height rather than a fixed point offset.
    /// </summary>
    public void CenterAndRotateOnPolyline(GeometryPoint[] points, double textHeightOffsetMultiplier)
    {
      GeometryPoint location;
      double angle;
      
      if(!GetCenterAndRotateOnPolylineData(points, textHeightOffsetMultiplier, out location, out angle))
        return; //nothing to do, can't process text along a polyline w/o a polyline!

      Angle = angle;
      Location = location;      
    }

    public void UpdateLocationAndOffsetOnPolyline(GeometryPoint[] points, GeometryPoint offset)
    {
    }

    /// <summary>
    /// Assigning Location rebuilds the oriented box.
    /// </summary>
    public void CenterOnPoint(GeometryPoint point)
    {
      Location = point;
    }

    /// <summary>
    /// Measures the string in the font's own units, before any scale or rotation. It yields 0 by 0
    /// when no font is available or the text is null or empty. ConstructOrientedBox and the
    /// justification step rely on these raw sizes.
    /// </summary>
    public void CalculateWidthAndHeight(out double width, out double height)
    {
      #region Validate Inputs
      IFontInfo fontInfo = FontInfo;
      string text = Text;

      if (fontInfo == null || text == null || text.Length <= 0)
      {
        width = 0.0;
        height = 0.0;
        return;
      }
      #endregion

      width = 0.0;
      height = 0.0;

      fontInfo.GlyphMetrics.MeasureString(text, out width, out height);
    }

    public virtual GeometryPoint GetCurrentDrawingOffset()
    {
      return GeometryPoint.Empty;
    }

    /// <summary>
    /// Returns the distance unchanged; text needs no conversion between the two spaces here.
    /// </summary>
    public GeometryPoint CalculateCADDistanceFromGISDistance(GeometryPoint distance)
    {
      return distance;
    }

    #endregion

    #region Virtual Public Services

    public virtual void ScaleObjectTo(GeometryPoint newScale)
    {
      Scale = newScale;
    }

    /// <summary>
    /// Reads the stored offset, moves it by the delta and writes it back, because only the write
    /// persists it to the table module. Changing the offset does not rebuild the oriented box.
    /// </summary>
    public virtual void ChangeOffsetBy(GeometryPoint offsetDelta)
    {
      GeometryPoint offset = this.Offset;
      offset.MoveBy(offsetDelta.X, offsetDelta.Y);
      this.Offset = offset;
    }

    public virtual void RotateObjectTo(double newAngle)
    {
      Angle = newAngle;
    }

    #endregion

    #region Public Overrides
    /// <summary>
    /// Any non-text object yields false. Otherwise the comparison goes through the == operator
    /// below, which defers to point-object equality.
    /// </summary>
    public override bool Equals(object obj)
    {
      if (!(obj is TextPrimitiveDrawingObject))
        return false;

      return (this == ((TextPrimitiveDrawingObject)obj));
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

    /// <summary>
    /// The clone reuses this ID and layer, so it reads the same text, angle, scale and offset from
    /// the table module. Only the justification and font info are copied into fields, and assigning
    /// FontInfo rebuilds the clone's box.
    /// </summary>
    public override object Clone()
    {
      TextPrimitiveDrawingObject cloneDrawingObject = new TextPrimitiveDrawingObject(ID, m_layerDefinition);
      cloneDrawingObject.m_justification = this.m_justification;
      cloneDrawingObject.FontInfo = this.FontInfo;

      return cloneDrawingObject;
    }

    /// <summary>
    /// Copies the cached font, box corners and center point directly, without a rebuild, so the
    /// copy matches the source geometry as it was last computed. The justification is not copied
    /// here.
    /// </summary>
    public override void CopyDataFromDrawingObject(IDrawingObject drawingObject)
    {
      base.CopyDataFromDrawingObject(drawingObject);
      TextPrimitiveDrawingObject copyTextDrawingObject = drawingObject as TextPrimitiveDrawingObject;
      if (copyTextDrawingObject != null)
      {
        m_fontInfo = copyTextDrawingObject.m_fontInfo;
        m_orientedBoxPoints = copyTextDrawingObject.m_orientedBoxPoints;
        m_centerPoint = copyTextDrawingObject.m_centerPoint;
      }
    }

    /// <summary>
    /// A point counts as inside when it falls within the rotated box polygon, not within the
    /// axis-aligned bounds. It returns false when there is no box because the text or font is
    /// missing.
    /// </summary>
    public override bool ContainsPoint(double x, double y, IDrawingControl drawingControl)
    {
      //This causes a recalculation of the block because it's stored globally.
      //Calculating boundaries really should not cause a shift in what we're displaying, so I think it's OK for now.
      if (IsGISStyle)
        ConstructOrientedBox();

      return (OrientedBoxPoints != null && MathLibrary.IsPointInPolygon(new GeometryPoint(x, y), OrientedBoxPoints));
    }

    /// <summary>
    /// The rectangle is turned into a closed polygon so it can be tested against the rotated box,
    /// which may not be axis-aligned.
    /// </summary>
    public override bool IntersectsWith(GeometryRectangle rectangle, IDrawingControl drawingControl)
    {
      if (OrientedBoxPoints != null)
      {
        GeometryPoint[] polygonPoints = GetPolygonPointsFromRectangle(rectangle);
        return MathLibrary.DoPolygonsIntersect(OrientedBoxPoints, polygonPoints);
      }
      return false;
    }

    /// <summary>
    /// The text counts as contained only when all four box corners lie inside the rectangle; point
    /// 4 only closes the polygon and is not tested.
    /// </summary>
    public override bool IsContainedBy(GeometryRectangle rectangle, IDrawingControl drawingControl)
    {
      if (OrientedBoxPoints != null)
      {
        GeometryPoint[] polygonPoints = GetPolygonPointsFromRectangle(rectangle);
        bool isContained = MathLibrary.IsPointInPolygon(OrientedBoxPoints[0], polygonPoints);
        isContained &= MathLibrary.IsPointInPolygon(OrientedBoxPoints[1], polygonPoints);
        isContained &= MathLibrary.IsPointInPolygon(OrientedBoxPoints[2], polygonPoints);
        isContained &= MathLibrary.IsPointInPolygon(OrientedBoxPoints[3], polygonPoints);
        return isContained;
      }

      return false;
    }

    /// <summary>
    /// Returns no handles when the object is in no index group. Otherwise it returns exactly one
    /// handle, placed at the justification anchor on the box. Before rotation, corner 0 is the
    /// justified origin, 1 and 2 follow along the width and height, and 3 is above 0.
    /// </summary>
    public override IDrawingObjectHandle[] GetHandles()
    {
      if (CurrentIndexGroup == IndexGroup.None)
        return null;

      if (OrientedBoxPoints == null)
        ConstructOrientedBox();

      DrawingObjectHandle[] tmphandles = new DrawingObjectHandle[1];

      //if we do have an oriented box, we should base the drawing handle off of the justification
      if (OrientedBoxPoints == null)
      {
        GeometryPoint drawingHandleLocation = Location;
        GeometryPoint translation = Translation;
        drawingHandleLocation.X += translation.X;
        drawingHandleLocation.Y += translation.Y;
        tmphandles[0] = new DrawingObjectHandle(this, drawingHandleLocation, 0);
      }
      else
      {
        // Corner 0 is the fallback when no horizontal or vertical flag matches. Left, Center and
        // Right are tested in that order, and then Bottom, VerticalCenter and Top. With the
        // default Center|VerticalCenter, the handle lands on CenterPoint.
        GeometryPoint drawingHandleLocation = OrientedBoxPoints[0];
        if ((Justification & TextJustification.Left) == TextJustification.Left)
        {
          if ((Justification & TextJustification.Bottom) == TextJustification.Bottom)
            drawingHandleLocation = OrientedBoxPoints[0];
          else if ((Justification & TextJustification.VerticalCenter) == TextJustification.VerticalCenter)
            drawingHandleLocation = MathLibrary.GetPointAtDistanceIntoLine(OrientedBoxPoints[0], OrientedBoxPoints[3], 0.5 * MathLibrary.CalculateLineLength(OrientedBoxPoints[0], OrientedBoxPoints[3]));
          else if ((Justification & TextJustification.Top) == TextJustification.Top)
            drawingHandleLocation = OrientedBoxPoints[3];
        }
        else if ((Justification & TextJustification.Center) == TextJustification.Center)
        {
          if ((Justification & TextJustification.Bottom) == TextJustification.Bottom)
            drawingHandleLocation = MathLibrary.GetPointAtDistanceIntoLine(OrientedBoxPoints[0], OrientedBoxPoints[1], 0.5 * MathLibrary.CalculateLineLength(OrientedBoxPoints[0], OrientedBoxPoints[1]));
          else if ((Justification & TextJustification.VerticalCenter) == TextJustification.VerticalCenter)
            drawingHandleLocation = CenterPoint;
          else if ((Justification & TextJustification.Top) == TextJustification.Top)
            drawingHandleLocation = MathLibrary.GetPointAtDistanceIntoLine(OrientedBoxPoints[2], OrientedBoxPoints[3], 0.5 * MathLibrary.CalculateLineLength(OrientedBoxPoints[2], OrientedBoxPoints[3]));
        }
        else if ((Justification & TextJustification.Right) == TextJustification.Right)
        {
          if ((Justification & TextJustification.Bottom) == TextJustification.Bottom)
            drawingHandleLocation = OrientedBoxPoints[1];
          else if ((Justification & TextJustification.VerticalCenter) == TextJustification.VerticalCenter)
            drawingHandleLocation = MathLibrary.GetPointAtDistanceIntoLine(OrientedBoxPoints[1], OrientedBoxPoints[2], 0.5 * MathLibrary.CalculateLineLength(OrientedBoxPoints[1], OrientedBoxPoints[2]));
          else if ((Justification & TextJustification.Top) == TextJustification.Top)
            drawingHandleLocation = OrientedBoxPoints[2];
        }

        tmphandles[0] = new DrawingObjectHandle(this, drawingHandleLocation, 0);
      }
      // The one-element array is returned as the handle set.
      IDrawingObjectHandle[] handles = tmphandles; //we're creating a singleton type object--for now--to avoid unnecessary memory creation
      return handles;
    }

    public override GeometryPoint GetCenterPoint()
    {
      return CenterPoint;
    }

    /// <summary>
    /// For GIS style the box is always rebuilt, because its size depends on the current
    /// device-to-world scale. Other styles reuse the cached corners.
    /// </summary>
    public override GeometryRectangle GetBoundingBox(IDrawingControl drawingControl)
    {
      //OrientedBoxPoints is cached and cleared when rotation/text-change/justification-change is preformed--basically everything that can change the its location
      if (OrientedBoxPoints == null || m_layerDefinition.SymbolStyle == SymbolStyle.GIS)
      { //esri is always refreshed because it depends on the zoomlevel
        ConstructOrientedBox();
        if (OrientedBoxPoints == null)
          return GeometryRectangle.Empty;
      }

      // Takes the extremes of the four rotated corners. For corners with X in 0..10 and Y in 0..4,
      // this gives left 0, right 10, bottom 0 and top 4.
      double left = MathLibrary.Min(OrientedBoxPoints[0].X, OrientedBoxPoints[1].X, OrientedBoxPoints[2].X, OrientedBoxPoints[3].X);
      double right = MathLibrary.Max(OrientedBoxPoints[0].X, OrientedBoxPoints[1].X, OrientedBoxPoints[2].X, OrientedBoxPoints[3].X);
      double bottom = MathLibrary.Min(OrientedBoxPoints[0].Y, OrientedBoxPoints[1].Y, OrientedBoxPoints[2].Y, OrientedBoxPoints[3].Y);
      double top = MathLibrary.Max(OrientedBoxPoints[0].Y, OrientedBoxPoints[1].Y, OrientedBoxPoints[2].Y, OrientedBoxPoints[3].Y);

      // The rectangle's Y is the top and its height is bottom minus top; in the example above,
      // that is (0, 4, 10, -4).
      return new GeometryRectangle(left, top, right - left, bottom - top);
    }

    /// <summary>
    /// Fills a caller-supplied rectangle instead of allocating one. The OrientedBoxPoints getter
    /// rebuilds the box if it is missing, so all zeros are written only when there is still no box,
    /// because the text or font is empty.
    /// </summary>
    public override void GetBoundingBox(IDrawingControl drawingControl, ref GeometryRectangle result)
    {
      if (this.OrientedBoxPoints == null)
      {
        result.X = 0.0;
        result.Y = 0.0;
        result.Width = 0.0;
        result.Height = 0.0;
        return;
      }
      double left = MathLibrary.Min(this.OrientedBoxPoints[0].X, this.OrientedBoxPoints[1].X, this.OrientedBoxPoints[2].X, this.OrientedBoxPoints[3].X);
      double right = MathLibrary.Max(this.OrientedBoxPoints[0].X, this.OrientedBoxPoints[1].X, this.OrientedBoxPoints[2].X, this.OrientedBoxPoints[3].X);
      double bottom = MathLibrary.Min(this.OrientedBoxPoints[0].Y, this.OrientedBoxPoints[1].Y, this.OrientedBoxPoints[2].Y, this.OrientedBoxPoints[3].Y);
      double top = MathLibrary.Max(this.OrientedBoxPoints[0].Y, this.OrientedBoxPoints[1].Y, this.OrientedBoxPoints[2].Y, this.OrientedBoxPoints[3].Y);
      result.X = left;
      result.Y = top;
      result.Width = right - left;
      result.Height = bottom - top;
    }

    /// <summary>
    /// Converts raw font units into drawing units. The target height is 0.08 times the drawing
    /// scale in feet, times the text height multiplier, times 1.5. That target is divided by the
    /// height of "M" plus the glyph-origin difference between M and q. For example, scale 10,
    /// multiplier 1, M height 0.7 and difference 0.1 give 1.2 / 0.8 = 1.5. The same height-based
    /// factor is applied to both X and Y.
    /// </summary>
    public override GeometryPoint GetTotalScaleFactor()
    {
      GeometryPoint scale = this.Scale;

      // The 'M' and 'q' letter combinations are used because a majority of the fonts contain
      // these two letters so constants are calculated from them.
      const double TWELVE_POINT_FONT_WIDTH = 0.08;
      const double FIXED_NUMERIC_SCALAR = 1.5;
      double drawingSymbolPointSize = TWELVE_POINT_FONT_WIDTH * Drawing.DrawingScaleInFeet * Drawing.TextHeightMultiplier * FIXED_NUMERIC_SCALAR;
      double absoluteWidthMComponent = 0.0;
      double absoluteHeightMComponent = 0.0;
      double widthDifferenceQComponent = 0.0;
      double heightDifferenceQComponent = 0.0;
      FontInfo.GlyphMetrics.MeasureString("M", out absoluteWidthMComponent, out absoluteHeightMComponent);
      FontInfo.GlyphMetrics.GetDifferenceInGlyphOrigin('M', 'q', out widthDifferenceQComponent, out heightDifferenceQComponent);

      // Add 'q' scaler to 'M' to calculate the effective font scales.
      double totalHeightAppliedScale = absoluteHeightMComponent + heightDifferenceQComponent;

      // Calculate the effective font scaler for even vertical scaling.
      // To accomplish this we order an uniform 12 point (.08 ft.) conversion.
      double totalHeightScale = drawingSymbolPointSize / totalHeightAppliedScale;

      //scales text for GIS style 
      double gisWidthScaleFactor = 1.0;
      double gisHeightScaleFactor = 1.0;
      // In GIS style the factor is further multiplied, per axis, by the ratio of the symbol's
      // pixel size converted to world distance over its fixed world size. This makes GIS text
      // follow the current zoom.
      if (m_layerDefinition.SymbolStyle == SymbolStyle.GIS && Drawing.CoordinateTransformer != null)
      {
        GeometryPoint gisSymbolSize = Drawing.CoordinateTransformer.DeviceToWorldDistance(DrawingSymbolInfo.GetPixelSymbolSize(m_layerDefinition.Symbol));
        gisSymbolSize.X = Math.Abs(gisSymbolSize.X);
        gisSymbolSize.Y = Math.Abs(gisSymbolSize.Y);
        GeometryPoint cadSymbolSize = DrawingSymbolInfo.GetWorldSymbolSize(m_layerDefinition.Symbol);
        gisWidthScaleFactor = gisSymbolSize.X/cadSymbolSize.X;
        gisHeightScaleFactor = gisSymbolSize.Y/cadSymbolSize.Y;
      }

      // The object's own stored scale is multiplied in last, per axis.
      GeometryPoint totalScale = new GeometryPoint(scale.X * totalHeightScale * gisWidthScaleFactor, scale.Y * totalHeightScale * gisHeightScaleFactor);

      return totalScale;
    }

    /// <summary>
    /// Uses the same target height as GetTotalScaleFactor but ignores the font metrics. It divides
    /// by 6 instead: Scale.Y 1, drawing scale 10 and multiplier 1 give 1.2 / 6 = 0.2.
    /// </summary>
    public double GetTotalNormalizedScaleFactor()
    {
      const double TWELVE_POINT_FONT_WIDTH = 0.08;
      const double FIXED_NUMERIC_SCALAR = 1.5;
      double drawingSymbolPointSize = Scale.Y * TWELVE_POINT_FONT_WIDTH * Drawing.DrawingScaleInFeet * Drawing.TextHeightMultiplier * FIXED_NUMERIC_SCALAR;

      double normalizedScale = drawingSymbolPointSize / 6.0;
      return normalizedScale;
    }
    #endregion

    #region Public Accessors

    /// <summary>
    /// Every location change rebuilds the box, because the box corners are built outward from the
    /// location.
    /// </summary>
    public override GeometryPoint Location
    {
      get { return base.Location; }
      set
      {
        base.Location = value;
        ConstructOrientedBox();
      }
    }

    public override DrawingSymbol Symbol
    {
      get { return DrawingSymbol.Text; }
    }

    public override bool IsVisible
    {
      get { return base.IsVisible; }
    }

    public override DrawingObjectType StorageType
    {
      get { return DrawingObjectType.TextPrimitiveDrawingObject; }
    }

    /// <summary>
    /// The characters are stored in the table module under this ID. Setting the text stores the new
    /// characters and rebuilds the box to fit them.
    /// </summary>
    public string Text
    {
      get
      {
        return new string( ((ITextDrawingObjectTableModule)GetTableModule()).GetCharactersAt(ID) );
      }
      set
      {
        ((ITextDrawingObjectTableModule)GetTableModule()).SetCharactersAt(ID, value.ToCharArray());
        ConstructOrientedBox();
      }
    }

    /// <summary>
    /// The rotation is stored per ID in the table module; ConstructOrientedBox rotates the box by
    /// it.
    /// </summary>
    public double Angle
    {
      get
      {
        return ((ITextDrawingObjectTableModule)GetTableModule()).GetRotationAt(ID);
      }
      set
      {
        ((ITextDrawingObjectTableModule)GetTableModule()).SetRotationAt(ID, value);
        ConstructOrientedBox();
      }
    }

    public override Syrofen.Support.Support.GeometryPoint Scale
    {
      get
      {
        return ((ITextDrawingObjectTableModule)GetTableModule()).GetScaleAt(ID);
      }
      set
      {
        ((ITextDrawingObjectTableModule)GetTableModule()).SetScaleAt(ID, value);
        ConstructOrientedBox();
      }
    }

    /// <summary>
    /// Unlike most geometry setters here, this one does not rebuild the oriented box.
    /// </summary>
    public GeometryPoint Offset
    {
      get
      {
        return ((ITextDrawingObjectTableModule)GetTableModule()).GetOffsetAt(ID);
      }
      set
      {
        ((ITextDrawingObjectTableModule)GetTableModule()).SetOffsetAt(ID, value);
      }
    }

    /// <summary>
    /// This reads the same table-module slot that JustificationOffset writes, so it holds the shift
    /// computed from the justification.
    /// </summary>
    public GeometryPoint Translation
    {
      get 
      {
        return ((ITextDrawingObjectTableModule)GetTableModule()).GetTranslationAt(ID);
      }
    }

    /// <summary>
    /// Always reads as empty, and assignments are ignored.
    /// </summary>
    public GeometryPoint SelectionOffset
    {
      get { return GeometryPoint.Empty; }
      set { }
    }

    [ShimDrawingLibrary]
    public IFontInfo FontInfo
    {
      get
      {
        //because the it takes some time displaying a text object (especially when multiplied by thousands) and because all
        //text objects have the same font info
        //we should only retrieve the font info when we need it (like when calculating x and y size of the object which
        //only occurs when these variables are invalidated) 
        if (this.m_fontInfo == null)
        {
          this.m_fontInfo = m_layerDefinition.Drawing.FontInfo;
        }
        return this.m_fontInfo;
      }
      set
      {
        this.m_fontInfo = value;
        ConstructOrientedBox();
      }
    }

    /// <summary>
    /// Changing the justification rebuilds the box, which recomputes the justification offset.
    /// </summary>
    public TextJustification Justification
    {
      get { return m_justification; }
      set
      {
        m_justification = value;
        ConstructOrientedBox();
      }
    }

    public int AnnotationID
    {
      get
      {
        return -1; //just for this class because is ID is the base annotation id
      }
    }

    public GeometryPoint CenterPoint { get {return m_centerPoint;} }

    public bool IsGISStyle
    {
      get { return (m_layerDefinition.SymbolStyle == SymbolStyle.GIS); }
    }

    public bool IsAnnotationGroupVisible
    {
      get { return true; }
    }

    /// <summary>
    /// Storing the flag also triggers a rebuild of the box.
    /// </summary>
    public bool BlockConstructOrientedBox
    {
      get { return m_blockConstructOrientedBox; }
      set 
      { 
        m_blockConstructOrientedBox = value;
        ConstructOrientedBox();
      }
    }

    public virtual int[] TableModuleIDs
    {
      get { return new int[] {this.ID}; }
    }
    #endregion

    #region Virtual Public Accessors

    /// <summary>
    /// This object always holds exactly one string.
    /// </summary>
    public virtual int StringCount
    {
      get { return 1; }
    }

    #endregion

    #region Operator Overloads

    /// <summary>
    /// Two null references are equal, and a null compared with a non-null is not. Otherwise the
    /// cast to PointDrawingObject makes the comparison use the base class equality.
    /// </summary>
    public static bool operator ==(TextPrimitiveDrawingObject lhs, TextPrimitiveDrawingObject rhs)
    {
      if (((object)lhs == null) || ((object)rhs == null))
      {
        if (((object)lhs == null) && ((object)rhs == null))
          return true;
        else
          return false;
      }

      bool equals = (lhs == (PointDrawingObject)rhs);
      return equals;
    }

    public static bool operator !=(TextPrimitiveDrawingObject lhs, TextPrimitiveDrawingObject rhs)
    {
      return !(lhs == rhs);
    }
    #endregion

    #region Serialization Methods

    /// <summary>
    /// Versions 6 and up carry the justification and then a corner count, where -1 means no cached
    /// box, followed by X,Y pairs. Earlier versions leave these fields as they are. The ID counter
    /// is then pushed past the loaded ID so new objects do not reuse it.
    /// </summary>
    public override void Read(IStorageReadStream astream, int aiVersion)
    {
      base.Read(astream, aiVersion);
      IStorageBinaryReadStream binReadStream = astream as IStorageBinaryReadStream;

      if (aiVersion >= 6)
      {
        m_justification = (TextJustification)binReadStream.ReadInt();
        int numberOfPoints = binReadStream.ReadInt();
        if (numberOfPoints == -1)
        {
          m_orientedBoxPoints = null;
        }
        else
        {
          m_orientedBoxPoints = new GeometryPoint[numberOfPoints];
          for (int i = 0; i < numberOfPoints; ++i)
          {
            m_orientedBoxPoints[i] = new GeometryPoint(binReadStream.ReadDouble(), binReadStream.ReadDouble());
          }
        }
      }

      if (m_nextId <= m_id)
        m_nextId = m_id + 1;
    }

    /// <summary>
    /// Always writes the version 6 layout: justification, then -1 or the corner count followed by
    /// each X and Y. Read expects exactly this order.
    /// </summary>
    public override void Write(IStorageWriteStream astream)
    {
      base.Write(astream);
      IStorageBinaryWriteStream binStream = astream as IStorageBinaryWriteStream;
      binStream.Write((int)m_justification);
      if (m_orientedBoxPoints == null)
      {
        binStream.Write(-1);
      }
      else
      {
        binStream.Write(m_orientedBoxPoints.Length);
        for (int i = 0; i < m_orientedBoxPoints.Length; ++i)
        {
          binStream.Write(m_orientedBoxPoints[i].X);
          binStream.Write(m_orientedBoxPoints[i].Y);
        }
      }
    }
    #endregion

    #region Internal Services
    /// <summary>
    /// The text accessors cast this result to ITextDrawingObjectTableModule, so the layer's module
    /// must also implement that interface.
    /// </summary>
    internal override IPointDrawingObjectTableModule GetTableModule()
    {
      return m_layerDefinition.TableModule as IPointDrawingObjectTableModule;
    }
    #endregion

    #region Internal Member Functions

    /// <summary>
    /// Clears the cache and rebuilds it immediately.
    /// </summary>
    internal override void RecalculateBoundingBox()
    {
      InvalidateBoundingBox();
      ConstructOrientedBox();
    }

    internal void InvalidateBoundingBox()
    {
      //force regeneration of oriented box and consequently the boundingbox
      this.OrientedBoxPoints = null;
    }


    #endregion

    #region Protected Overrides

    /// <summary>
    /// Returns half the layer's symbol size, plus an optional buffer of 4 pixels converted to world
    /// units. The buffer is taken as the absolute difference between device (0,0) and (4,4) mapped
    /// to world. For example, a 10 by 4 symbol with a buffer of 0.5 on each axis gives (5.5, 2.5).
    /// </summary>
    protected override GeometryPoint GetSelectionOffset(IDrawingControl drawingControl, bool includeBuffer)
    {
      GeometryPoint zeroPoint = GeometryPoint.Empty;
      GeometryPoint origin = drawingControl.DeviceToWorld(zeroPoint);
      GeometryPoint pixelBuffer;

      if (includeBuffer)
      {
        GeometryPoint pixelLocation = new GeometryPoint(4, 4);
        GeometryPoint location = drawingControl.DeviceToWorld(pixelLocation);
        pixelBuffer = origin - location;
        pixelBuffer.X = System.Math.Abs(pixelBuffer.X);
        pixelBuffer.Y = System.Math.Abs(pixelBuffer.Y);
      }
      else
        pixelBuffer = GeometryPoint.Empty;

      GeometryPoint textSize = new GeometryPoint(m_layerDefinition.SymbolWidth, m_layerDefinition.SymbolHeight);
      GeometryPoint offset = new GeometryPoint(textSize.X * 0.5 + pixelBuffer.X, textSize.Y * 0.5 + pixelBuffer.Y);

      return offset;

    }
    #endregion

    #region Protected Virtuals Methods
    [ShimDrawingLibrary]
    protected virtual void CalculateCenterPoint()
    {
      // The center is derived from the current box corners, so it must be computed after rotation
      // and scaling.
      m_centerPoint = MathLibrary.CalculatePolygonCenterPoint(OrientedBoxPoints);
    }
     
    /// <summary>
    /// Stores the shift from the location to the text's lower-left corner, before rotation and
    /// scaling, in the table module's translation slot.
    /// </summary>
    protected GeometryPoint JustificationOffset
    {
      get 
      {
        return ((ITextDrawingObjectTableModule)GetTableModule()).GetTranslationAt(ID);
      }
      set
      {
        ((ITextDrawingObjectTableModule)GetTableModule()).SetTranslationAt(ID, value);
      }
    }

    /// <summary>
    /// Rebuilds when nothing is cached or when the layer's symbol style has changed since the last
    /// rebuild; otherwise it returns the cached corners.
    /// </summary>
    public GeometryPoint[] OrientedBoxPoints
    {
      get 
      {
        if(m_orientedBoxPoints == null || m_lastSymbolStyle != m_layerDefinition.SymbolStyle)
          ConstructOrientedBox(); //update if regeneration is required
        return m_orientedBoxPoints; //else returns cached value
      }
      set { m_orientedBoxPoints = value; }
    }
    #endregion

    #region Private Members
    protected TextJustification m_justification;
    private bool m_blockConstructOrientedBox;
    private IFontInfo m_fontInfo;
    private GeometryPoint[] m_orientedBoxPoints;
    private SymbolStyle m_lastSymbolStyle;
    protected GeometryPoint m_centerPoint = GeometryPoint.Empty;

    /// <summary>
    /// Builds the five-point closed box. The text is measured, shifted by the justification offset,
    /// rotated about the location, and then scaled about the location by GetTotalScaleFactor. Last,
    /// the center point is recomputed.
    /// </summary>
    private void ConstructOrientedBox()
    {
      #region Validate Inputs
      IFontInfo fontInfo = FontInfo;
      string text = Text;
      // The style is recorded before any use of OrientedBoxPoints below, so the getter sees a
      // current style and does not start a nested rebuild.
      m_lastSymbolStyle = m_layerDefinition.SymbolStyle;

      // With no font or no text there is nothing to measure, so the cache is set to null.
      if (fontInfo == null || text == null || text.Length <= 0)
      {
        OrientedBoxPoints = null;
        return;
      }
      #endregion

      OrientedBoxPoints = new GeometryPoint[5];
      GeometryPoint location = Location;

      double width = 0.0;
      double height = 0.0;
      CalculateWidthAndHeight(out width, out height);

      // The corners start as an unscaled width by height rectangle anchored at the location; point
      // 4 repeats point 0 to close the polygon.
      OrientedBoxPoints[0] = location;
      OrientedBoxPoints[1] = new GeometryPoint(location.X + width, location.Y);
      OrientedBoxPoints[2] = new GeometryPoint(location.X + width, location.Y + height);
      OrientedBoxPoints[3] = new GeometryPoint(location.X, location.Y + height);
      OrientedBoxPoints[4] = location;

      //must be calculated before you scale or rotate the object.  Also, justification offset must be applied before scaling 
      //and rotating, or the location will be incorrect.
      CalculateJustificationOffset();

      //temporarily move the points so that the location is the origin for the scale and rotation operations, then move back
      //after scaling and rotating is done
      for (int i = 0; i < 4; i++)
      {
        // Each of the four corners is moved by the stored justification offset. For a 10 by 4
        // string centered both ways, the offset is (-5,-2), so the location ends up in the middle
        // of the box.
        OrientedBoxPoints[i].X += JustificationOffset.X;
        OrientedBoxPoints[i].Y += JustificationOffset.Y;
      }

      // Point 4 is re-synced after the shift so the polygon stays closed.
      OrientedBoxPoints[4] = OrientedBoxPoints[0];

      OrientedBoxPoints = MathLibrary.RotatePolygon(OrientedBoxPoints, Angle, location);

      GeometryPoint totalScale = GetTotalScaleFactor();

      OrientedBoxPoints = MathLibrary.ScalePolygon(OrientedBoxPoints, totalScale.X, totalScale.Y, location);

      CalculateCenterPoint();
    }

    /// <summary>
    /// Orders the rectangle's corners the same way as the text box, starting at left-bottom and
    /// going counterclockwise, and repeats the first corner to close the polygon.
    /// </summary>
    private GeometryPoint[] GetPolygonPointsFromRectangle(GeometryRectangle rectangle)
    {
      GeometryPoint[] polygonPoints = new GeometryPoint[5];
      polygonPoints[0] = new GeometryPoint(rectangle.Left, rectangle.Bottom);
      polygonPoints[1] = new GeometryPoint(rectangle.Right, rectangle.Bottom);
      polygonPoints[2] = new GeometryPoint(rectangle.Right, rectangle.Top);
      polygonPoints[3] = new GeometryPoint(rectangle.Left, rectangle.Top);
      polygonPoints[4] = polygonPoints[0];

      return polygonPoints;
    }

    /// <summary>
    /// Finds the polyline's center point and the index of the segment it lies on. The angle comes
    /// from that segment's two end points. The offset is then added to the center and rotated about
    /// it by the same angle. It returns false, with an empty location and zero angle, when there
    /// are no points.
    /// </summary>
    private bool GetCenterAndRotateOnPolylineData(GeometryPoint[] points, GeometryPoint offset, out GeometryPoint location, out double angle)
    {
      if (points == null || points.Length == 0)
      {
        location = GeometryPoint.Empty;
        angle = 0;
        return false;
      }

      int INsegmentOfCenterPoint;
      GeometryPoint centerPoint = MathLibrary.CalculatePolylineCenterPoint(points, out INsegmentOfCenterPoint);

      angle = MathLibrary.CalculateAngleOfLine(points[INsegmentOfCenterPoint], points[INsegmentOfCenterPoint + 1]);
      // Folds angles so the text stays upright: values above 90 up to 180 gain 180, so 135 becomes
      // 315, and values above 180 up to 270 lose 180, so 200 becomes 20. Other angles are kept.
      if (angle > 90 && angle <= 180)
        angle = angle + 180;
      else if (angle > 180 && angle <= 270)
        angle = angle - 180;
      

      location = centerPoint;
      location.X += offset.X;
      location.Y += offset.Y;
      location = MathLibrary.RotatePoint(location, angle, centerPoint);
      return true;
    }

    /// <summary>
    /// Uses the same center and angle logic as the offset overload, but the shift is vertical only.
    /// The shift is the raw text height times the total Y scale times the multiplier, so height 2,
    /// scale 1.5 and multiplier 0.5 move the point 1.5 before it is rotated about the center.
    /// </summary>
    private bool GetCenterAndRotateOnPolylineData(GeometryPoint[] points, double textHeightOffsetMultiplier, out GeometryPoint location, out double angle)
    {
      if (points == null || points.Length == 0)
      {
        location = GeometryPoint.Empty;
        angle = 0;
        return false;
      }

      int INsegmentOfCenterPoint;
      GeometryPoint centerPoint = MathLibrary.CalculatePolylineCenterPoint(points, out INsegmentOfCenterPoint);

      angle = MathLibrary.CalculateAngleOfLine(points[INsegmentOfCenterPoint], points[INsegmentOfCenterPoint + 1]);
      if (angle > 90 && angle <= 180)
        angle = angle + 180;
      else if (angle > 180 && angle <= 270)
        angle = angle - 180;

      double width;
      double height;
      CalculateWidthAndHeight(out width, out height);

      GeometryPoint scale = GetTotalScaleFactor();

      location = centerPoint;
      //only applied changes in the y-direction
      location.Y += height * scale.Y * textHeightOffsetMultiplier;
      location = MathLibrary.RotatePoint(location, angle, centerPoint);
      return true;
    }

    /// <summary>
    /// Keeps the text's current displacement from the position it would have on the old polyline,
    /// and carries that displacement over to the position on the new one. The array comparison is
    /// by reference, so only the same array instance counts as unchanged.
    /// </summary>
    private bool RotateOnPolylineData(GeometryPoint[] points, GeometryPoint[] oldPoints, double textHeightOffsetMultiplier, out GeometryPoint location, out double angle)
    {
      if (points == null || points.Length == 0)
      {
        location = GeometryPoint.Empty;
        angle = 0;
        return false;
      }

      //compare.  if equal do nothing
      if (points.Equals(oldPoints))
      {
        location = Location;
        angle = Angle;
        return true;
      }

      GeometryPoint oldLocation;
      double oldAngle;
      GetCenterAndRotateOnPolylineData(oldPoints, textHeightOffsetMultiplier, out oldLocation, out oldAngle);

      GeometryPoint deltaLocation = new GeometryPoint(Location.X - oldLocation.X, Location.Y - oldLocation.Y);

      //get the new position anyway (ignore cached data)
      GetCenterAndRotateOnPolylineData(points, textHeightOffsetMultiplier, out location, out angle);

      //offset the location
      location.X += deltaLocation.X;
      location.Y += deltaLocation.Y;
      return true;
    }

    /// <summary>
    /// Stores the shift that puts the location at the chosen anchor. Left, Center and Right give X
    /// offsets of 0, -width/2 and -width. Bottom, VerticalCenter and Top give Y offsets of 0,
    /// -height/2 and -height. With None, the stored offset is left as it was.
    /// </summary>
    private void CalculateJustificationOffset()
    {
      //get the new position
      GeometryPoint offset = GeometryPoint.Empty;
      if (Justification == TextJustification.None)
      { //no justification needs to be performed
        return;
      }

      double width;
      double height;
      CalculateWidthAndHeight(out width, out height);

      if ((Justification & TextJustification.Left) == TextJustification.Left)
      {
        offset.X = 0;
      }
      else if ((Justification & TextJustification.Center) == TextJustification.Center)
      {
        offset.X = -width * 0.5;
      }
      else if ((Justification & TextJustification.Right) == TextJustification.Right)
      {
        offset.X = -width;
      }

      if ((Justification & TextJustification.Bottom) == TextJustification.Bottom)
      {
        offset.Y = 0;
      }
      else if ((Justification & TextJustification.VerticalCenter) == TextJustification.VerticalCenter)
      {
        offset.Y = -height * 0.5;
      }
      else if ((Justification & TextJustification.Top) == TextJustification.Top)
      {
        offset.Y = -height;
      }

      JustificationOffset = offset;
    }
    #endregion
  }
}
