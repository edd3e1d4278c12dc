/*
 * Represents a text label whose text, angle, scale, offsets and translation live in a table-module
 * row keyed by ID. GetTableModule chooses that row's module: the layer's text sub-data when
 * AnnotationID is negative, otherwise the first module of the layer's annotation data. Setters for
 * text, angle, scale, font, justification, location and the blocking flag call
 * ConstructOrientedBox. It measures the text, builds a closed five-point box at Location, shifts
 * it for justification and the GIS pixel offset, rotates and scales it, and recomputes the center.
 * Hit tests, bounding boxes and handles read that box. Read and Write store the annotation id,
 * justification and box after the base data.
 */
using System;

using Syrofen.Support.Library;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.GraphicsLibrary.Support;

namespace Syrofen.Drawing
{
   public class TextDrawingObject : PointDrawingObject, ITextDrawingObject
   {
      #region Fields

      /// <summary>
      /// Converts between stored offsets and device pixels. CalculateCADDistanceFromGISDistance
      /// divides by it and CalculateOffsetAdjustment multiplies by it, so a device distance of 28
      /// maps to 10.
      /// </summary>
      const double PIXELS_PER_FOOT_AT_100_PERCENT = 2.8;

      /// <summary>
      /// A negative value means the text has no annotation group. GetTableModule then uses the
      /// layer's text sub-data, and IsAnnotationVisible reports true.
      /// </summary>
      protected int                  m_annotationId = -1;
      /// <summary>
      /// Written only by CalculateCenterPoint and CopyDataFromDrawingObject, so it stays Empty
      /// until a box has been built.
      /// </summary>
      protected GeometryPoint        m_centerPoint = GeometryPoint.Empty;
      protected TextJustification    m_justification;
      /// <summary>
      /// Symbol style in effect when the box was last built. The OrientedBoxPoints getter rebuilds
      /// when the layer's current style differs from it.
      /// </summary>
      protected SymbolStyle          m_lastSymbolStyle;
      /// <summary>
      /// While true, ConstructOrientedBox does nothing. Setting it always triggers a build, so
      /// clearing it after a batch of changes rebuilds the box once.
      /// </summary>
      bool                           m_blockConstructOrientedBox;
      /// <summary>
      /// Null until first read; the FontInfo getter then fills it from the drawing's font.
      /// </summary>
      IFontInfo                      m_fontInfo;
      /// <summary>
      /// Closed ring of five points. Before rotation, [0] is bottom-left, [1] bottom-right, [2]
      /// top-right and [3] top-left, and [4] repeats [0]. It is null when there is no font or no
      /// text.
      /// </summary>
      GeometryPoint[]                m_orientedBoxPoints;

      #endregion //Fields

      #region Constructors

      /// <summary>
      /// Justification defaults to centered both ways.
      /// </summary>
      public TextDrawingObject(int annotationId, int elementId, LayerDefinition layerDefinition)
         : base(elementId, layerDefinition)
      {
         m_fontInfo = null;
         m_annotationId = annotationId;
         m_justification = TextJustification.Center | TextJustification.VerticalCenter;
         // Records the current style so a cached box counts as current until the layer's style
         // changes.
         m_lastSymbolStyle = m_layerDefinition.SymbolStyle;
      }

      /// <summary>
      /// Leaves the annotation id at -1, so this object's data comes from the layer's text
      /// sub-data.
      /// </summary>
      internal TextDrawingObject(LayerDefinition layerDefinition)
         : base(layerDefinition)
      {
         m_fontInfo = null;
         m_annotationId = -1;
         m_justification = TextJustification.Center | TextJustification.VerticalCenter;
         m_lastSymbolStyle = m_layerDefinition.SymbolStyle;
      }

      #endregion //Constructors

      #region Methods

      /// <summary>
      /// Takes location, angle and offset from GetCenterAndRotateOnPolylineData; null or empty
      /// points leave the object unchanged. Angle and Location each rebuild the box, and Location
      /// is set last so the final build sees the new angle.
      /// </summary>
      public virtual void CenterAndRotateOnPolyline(GeometryPoint[] points, GeometryPoint offset)
      {
         GeometryPoint location;
         double rotation;
         GeometryPoint resultingOffset;

         if (!GetCenterAndRotateOnPolylineData(points, offset, out location, out rotation, out resultingOffset))
            return;

         Angle = rotation;
         Location = location;
         Offset = resultingOffset;
      }

      /// <summary>
      /// Like the offset overload, but lifts the text by a multiple of its scaled height instead of
      /// an offset, and leaves Offset unchanged.
      /// </summary>
      public void CenterAndRotateOnPolyline(GeometryPoint[] points, double textHeightOffsetMultiplier)
      {
         GeometryPoint location;
         double rotation;

         if (!GetCenterAndRotateOnPolylineData(points, textHeightOffsetMultiplier, out location, out rotation))
            return;

         Angle = rotation;
         Location = location;
      }

      /// <summary>
      /// Moves the text to the polyline center plus the unrotated offset; the computed angle is
      /// discarded, so the current Angle is kept.
      /// </summary>
      public virtual void UpdateLocationAndOffsetOnPolyline(GeometryPoint[] points, GeometryPoint offset)
      {
         GeometryPoint location;
         double rotation;
         GeometryPoint resultingOffset;

         if (!GetCenterAndRotateOnPolylineDataXY(points, offset, out location, out rotation, out resultingOffset))
            return;

         Location = location;
         Offset = resultingOffset;
      }

      /// <summary>
      /// Setting Location rebuilds the box; the angle is not changed.
      /// </summary>
      public void CenterOnPoint(GeometryPoint point)
      {
         Location = point;
      }
      /// <summary>
      /// Turns a world distance into device units, then divides by the pixels-per-foot constant.
      /// For example, a distance mapping to (28, 14) device units gives (10, 5).
      /// </summary>
      public GeometryPoint CalculateCADDistanceFromGISDistance(GeometryPoint distance)
      {
         GeometryPoint deviceDistance = Drawing.CoordinateTransformer.WorldToDeviceDistance(distance);
         GeometryPoint result = new GeometryPoint(deviceDistance.X / PIXELS_PER_FOOT_AT_100_PERCENT, deviceDistance.Y / PIXELS_PER_FOOT_AT_100_PERCENT);
         return result;
      }

      /// <summary>
      /// Returns the unscaled measured size of Text. It returns zero width and height when the font
      /// is missing or the text is null or empty. Scaling is applied later, in
      /// UpdateOrientedBoxForText.
      /// </summary>
      public virtual void CalculateWidthAndHeight(out double width, out double height)
      {
         IFontInfo fontInfo = FontInfo;
         string text = Text;

         if (fontInfo == null ||
             text == null ||
             text.Length <= 0)
         {
            width = 0;
            height = 0;
            return;
         }

         width = 0;
         height = 0;

         fontInfo.GlyphMetrics.MeasureString(text, out width, out height);
      }

      #endregion //Methods

      #region Properties

      /// <summary>
      /// Text is stored as a character array in this object's table row. Writing it rebuilds the
      /// box, because the box's size depends on the text.
      /// </summary>
      public virtual string Text
      {
         get
         {
            return new string(((ITextDrawingObjectTableModule)GetTableModule()).GetCharactersAt(ID));
         }
         set
         {
            ((ITextDrawingObjectTableModule)GetTableModule()).SetCharactersAt(ID, value.ToCharArray());
            ConstructOrientedBox();
         }
      }

      /// <summary>
      /// The polyline helpers compare this value with 90, 180 and 270, so it is in degrees. Writing
      /// it rebuilds the box.
      /// </summary>
      public virtual double Angle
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

      /// <summary>
      /// Reads and writes the text row rather than the base storage, and rebuilds the box on write.
      /// </summary>
      public override GeometryPoint Scale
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
      /// Same table field that JustificationOffset writes, so it holds the last justification
      /// shift. GetHandles adds it when no box exists.
      /// </summary>
      public virtual GeometryPoint Translation
      {
         get
         {
            return ((ITextDrawingObjectTableModule)GetTableModule()).GetTranslationAt(ID);
         }
      }

      public IFontInfo FontInfo
      {
         get
         {
            // Lazy fallback to the drawing-wide font. Assigning null here makes the next read
            // fetch it again.
            if(m_fontInfo == null) {
               m_fontInfo = m_layerDefinition.Drawing.FontInfo;
            }
            return m_fontInfo;
         }
         set
         {
            m_fontInfo = value;
            ConstructOrientedBox();
         }
      }

      public int AnnotationID
      {
         get
         {
            return m_annotationId;
         }
      }

      /// <summary>
      /// Combination of horizontal and vertical flags. GetHandles and CalculateJustificationOffset
      /// test the horizontal flags in the order Left, Center, Right, and the vertical ones in the
      /// order Bottom, VerticalCenter, Top.
      /// </summary>
      public TextJustification Justification
      {
         get
         {
            return m_justification;
         }
         set
         {
            m_justification = value;
            ConstructOrientedBox();
         }
      }

      public GeometryPoint CenterPoint
      {
         get
         {
            return m_centerPoint;
         }
      }

      /// <summary>
      /// The getter rebuilds when the box is missing or the symbol style has changed since the last
      /// build. The setter only stores the value, and ConstructOrientedBox and
      /// InvalidateBoundingBox write through it.
      /// </summary>
      public GeometryPoint[] OrientedBoxPoints
      {
         get
         {
            if(m_orientedBoxPoints == null || m_lastSymbolStyle != m_layerDefinition.SymbolStyle)
            {
               ConstructOrientedBox();
            }

            return m_orientedBoxPoints;
         }
         set
         {
            m_orientedBoxPoints = value;
         }
      }

      /// <summary>
      /// Writing Offset does not rebuild the box. In GIS style the new value shows up when
      /// GetHandles or GetBoundingBox rebuild it, since they rebuild on every call in that style.
      /// </summary>
      public virtual GeometryPoint Offset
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
      /// Cleared whenever DrawingSelectionType is assigned.
      /// </summary>
      public virtual GeometryPoint SelectionOffset
      {
         get
         {
            return ((ITextDrawingObjectTableModule)GetTableModule()).GetSelectionOffsetAt(ID);
         }
         set
         {
            ((ITextDrawingObjectTableModule)GetTableModule()).SetSelectionOffsetAt(ID, value);
         }
      }

      /// <summary>
      /// True of the text is using the GIS symbol style.
      /// </summary>
      public bool IsGISStyle
      {
         get
         {
            return m_layerDefinition.SymbolStyle == SymbolStyle.GIS;
         }
      }

      /// <summary>
      /// Requires both the annotation group and the layer to be visible.
      /// </summary>
      public bool IsAnnotationGroupVisible
      {
         get
         {
            return IsAnnotationVisible() && m_layerDefinition.IsVisible;
         }
      }

      public bool BlockConstructOrientedBox
      {
         get { return m_blockConstructOrientedBox; }
         set
         {
            m_blockConstructOrientedBox = value;
            ConstructOrientedBox();
         }
      }

      /// <summary>
      /// A single-string text occupies only its own row.
      /// </summary>
      public virtual int[] TableModuleIDs
      {
         get
         {
            return new int[]{ID};
         }
      }

      public virtual void ScaleObjectTo(GeometryPoint newScale)
      {
         Scale = newScale;
      }
      
      public virtual void RotateObjectTo(double newAngle)
      {
         Angle = newAngle;
      }

      /// <summary>
      /// Always one for this class.
      /// </summary>
      public virtual int StringCount 
      {
         get
         {
            return 1;
         }
      }

      #endregion //Properties

      #region IHash Members
      /// <summary>
      /// Delegates to operator ==, so equality means the same ID and AnnotationID, not the same
      /// text or geometry.
      /// </summary>
      public override bool Equals(object obj)
      {
         if(!(obj is TextDrawingObject))
         {
            return false;
         }
         return this == (TextDrawingObject)obj;
      }
      public override int GetHashCode()
      {
         // Mixes ID and AnnotationID, the fields the equality check compares. For example, ID 3
         // with annotation 5 gives 6434; large IDs wrap around in unchecked int arithmetic.
         return 2143 * ID + AnnotationID;
      }
      #endregion

      #region IDuplicatable

      /// <summary>
      /// The copy keeps the same annotation id, element id and layer, so it addresses the same
      /// table row.
      /// </summary>
      public override object Clone()
      {
         TextDrawingObject newDrawingObject = new TextDrawingObject(AnnotationID, ID, m_layerDefinition);
         newDrawingObject.CopyDataFromDrawingObject(this);
         return newDrawingObject;
      }

      /// <summary>
      /// Copies cached fields directly. The box array reference is shared with the source, not
      /// duplicated. Offset goes through the table module.
      /// </summary>
      public override void CopyDataFromDrawingObject(IDrawingObject drawingObject)
      {
         base.CopyDataFromDrawingObject(drawingObject);

         TextDrawingObject textDrawingObject = drawingObject as TextDrawingObject;
         if(textDrawingObject != null)
         {
            // Copied directly, so these fields are taken from the source without rebuilding the
            // box.
            m_fontInfo = textDrawingObject.m_fontInfo;
            m_justification = textDrawingObject.m_justification;
            m_orientedBoxPoints = textDrawingObject.m_orientedBoxPoints;
            m_centerPoint = textDrawingObject.m_centerPoint;
            Offset = textDrawingObject.Offset;
         }
      }

      #endregion

      #region IDrawingObject Members

      /// <summary>
      /// Hit test against the rotated box; text with no font or no characters can never be hit.
      /// </summary>
      public override bool ContainsPoint(double x, double y, IDrawingControl drawingControl)
      {
         if(OrientedBoxPoints != null)
         {
            return MathLibrary.IsPointInPolygon(new GeometryPoint(x, y), OrientedBoxPoints);
         }
         return false;
      }

      /// <summary>
      /// Tests the rotated box against the rectangle turned into a closed polygon with the same
      /// corner order.
      /// </summary>
      public override bool IntersectsWith(GeometryRectangle rectangle, IDrawingControl drawingControl)
      {
         if(OrientedBoxPoints != null)
         {
            GeometryPoint[] rectanglePolygon = GetPolygonPointsFromRectangle(rectangle);

            return MathLibrary.DoPolygonsIntersect(OrientedBoxPoints, rectanglePolygon);
         }

         return false;
      }

      /// <summary>
      /// Contained only when all four distinct corners lie inside the rectangle; [4] is skipped
      /// because it repeats [0].
      /// </summary>
      public override bool IsContainedBy(GeometryRectangle rectangle, IDrawingControl drawingControl)
      {
         if(OrientedBoxPoints != null)
         {
            GeometryPoint[] rectanglePolygon = GetPolygonPointsFromRectangle(rectangle);

            bool isContained = MathLibrary.IsPointInPolygon(OrientedBoxPoints[0], rectanglePolygon);
            isContained &= MathLibrary.IsPointInPolygon(OrientedBoxPoints[1], rectanglePolygon);
            isContained &= MathLibrary.IsPointInPolygon(OrientedBoxPoints[2], rectanglePolygon);
            isContained &= MathLibrary.IsPointInPolygon(OrientedBoxPoints[3], rectanglePolygon);

            return isContained;
         }
         return false;
      }

      /// <summary>
      /// Returns one handle at the justification anchor, or null when CurrentIndexGroup is 0.
      /// </summary>
      public override IDrawingObjectHandle[] GetHandles()
      {
         IndexGroup currentIndexGroup = CurrentIndexGroup;
         if(currentIndexGroup == 0)
         {
            return null;
         }

         // In GIS style the box depends on the current view transform, so it is rebuilt on every
         // call.
         if(OrientedBoxPoints == null || IsGISStyle)
         {
            ConstructOrientedBox();
         }

         IDrawingObjectHandle[] result = new DrawingObjectHandle[1];

         // Without a box, the handle falls back to Location plus the stored translation and the
         // GIS offset adjustment.
         if(OrientedBoxPoints == null)
         {
            GeometryPoint objectLocation = Location;
            GeometryPoint totalTranslation = Translation;
            GeometryPoint totalOffsetAdjustment = CalculateOffsetAdjustment();

            objectLocation.X += totalTranslation.X + totalOffsetAdjustment.X;
            objectLocation.Y += totalTranslation.Y + totalOffsetAdjustment.Y;
            
            result[0] = new DrawingObjectHandle(this, objectLocation, 0);
         }
         else
         {
            GeometryPoint location = OrientedBoxPoints[0];
            // Picks the box point matching the anchor. For example, Left|Top gives [3],
            // Center|Bottom gives the midpoint of [0]-[1], and Right|VerticalCenter gives the
            // midpoint of [1]-[2]. With no recognized horizontal flag, [0] is kept.
            if((Justification & TextJustification.Left) == TextJustification.Left)
            {
               if ((Justification & TextJustification.Bottom) == TextJustification.Bottom)
               {
                  location = OrientedBoxPoints[0];
               }
               else if ((Justification & TextJustification.VerticalCenter) == TextJustification.VerticalCenter)
               {
                  location = MathLibrary.GetPointAtDistanceIntoLine(OrientedBoxPoints[0], OrientedBoxPoints[3], 0.5 * MathLibrary.CalculateLineLength(OrientedBoxPoints[0], OrientedBoxPoints[3]));
               }
               else if ((Justification & TextJustification.Top) == TextJustification.Top)
               {
                  location = OrientedBoxPoints[3];
               }
            }
            else if((Justification & TextJustification.Center) == TextJustification.Center)
            {
               if ((Justification & TextJustification.Bottom) == TextJustification.Bottom)
               {
                  location = MathLibrary.GetPointAtDistanceIntoLine(OrientedBoxPoints[0], OrientedBoxPoints[1], 0.5 * MathLibrary.CalculateLineLength(OrientedBoxPoints[0], OrientedBoxPoints[1]));;
               }
               else if ((Justification & TextJustification.VerticalCenter) == TextJustification.VerticalCenter)
               {
                  location = CenterPoint;
               }
               else if ((Justification & TextJustification.Top) == TextJustification.Top)
               {
                  location = MathLibrary.GetPointAtDistanceIntoLine(OrientedBoxPoints[2], OrientedBoxPoints[3], 0.5 * MathLibrary.CalculateLineLength(OrientedBoxPoints[2], OrientedBoxPoints[3]));
               }
            }
            else if((Justification & TextJustification.Right) == TextJustification.Right)
            {
               if ((Justification & TextJustification.Bottom) == TextJustification.Bottom)
               {
                  location = OrientedBoxPoints[1];
               }
               else if ((Justification & TextJustification.VerticalCenter) == TextJustification.VerticalCenter)
               {
                  location = MathLibrary.GetPointAtDistanceIntoLine(OrientedBoxPoints[1], OrientedBoxPoints[2], 0.5 * MathLibrary.CalculateLineLength(OrientedBoxPoints[1], OrientedBoxPoints[2]));
               }
               else if ((Justification & TextJustification.Top) == TextJustification.Top)
               {
                  location = OrientedBoxPoints[2];
               }
            }
            result[0] = new DrawingObjectHandle(this, location, 0);
         }

         return result;
      }

      public override GeometryPoint GetCenterPoint()
      {
         return CenterPoint;
      }

      /// <summary>
      /// Builds the axis-aligned bounds of the rotated box, rebuilding first when it is missing or
      /// in GIS style. It returns Empty when no box can be made.
      /// </summary>
      public override GeometryRectangle GetBoundingBox(IDrawingControl drawingControl)
      {
         if(OrientedBoxPoints == null ||
            m_layerDefinition.SymbolStyle == SymbolStyle.GIS)
         {
            ConstructOrientedBox();
            if(OrientedBoxPoints == null)
            {
               return GeometryRectangle.Empty;
            }
         }

         double left = MathLibrary.Min(
                        OrientedBoxPoints[0].X,
                        OrientedBoxPoints[1].X,
                        OrientedBoxPoints[2].X,
                        OrientedBoxPoints[3].X);
         double right = MathLibrary.Max(
                        OrientedBoxPoints[0].X,
                        OrientedBoxPoints[1].X,
                        OrientedBoxPoints[2].X,
                        OrientedBoxPoints[3].X);
         double bottom = MathLibrary.Min(
                     OrientedBoxPoints[0].Y,
                     OrientedBoxPoints[1].Y,
                     OrientedBoxPoints[2].Y,
                     OrientedBoxPoints[3].Y);
         double top = MathLibrary.Max(
                     OrientedBoxPoints[0].Y,
                     OrientedBoxPoints[1].Y,
                     OrientedBoxPoints[2].Y,
                     OrientedBoxPoints[3].Y);

         // Y is the largest y and Height is bottom - top. For example, corners spanning y 2 to 5
         // give Y = 5 and Height = -3.
         return new GeometryRectangle(left, top, right - left, bottom - top);
      }

      /// <summary>
      /// Same computation written into the caller's rectangle, avoiding a new value. All four
      /// fields are zeroed when no box can be built.
      /// </summary>
      public override void GetBoundingBox(IDrawingControl drawingControl, ref GeometryRectangle result)
      {
         if (OrientedBoxPoints == null ||
            m_layerDefinition.SymbolStyle == SymbolStyle.GIS)
         {
            ConstructOrientedBox();
            if (OrientedBoxPoints == null)
            {
               result.X = 0;
               result.Y = 0;
               result.Width = 0;
               result.Height = 0;
               return;
            }
         }

         double left = MathLibrary.Min(
                        OrientedBoxPoints[0].X,
                        OrientedBoxPoints[1].X,
                        OrientedBoxPoints[2].X,
                        OrientedBoxPoints[3].X);

         double right = MathLibrary.Max(
                        OrientedBoxPoints[0].X,
                        OrientedBoxPoints[1].X,
                        OrientedBoxPoints[2].X,
                        OrientedBoxPoints[3].X);

         double bottom = MathLibrary.Min(
                     OrientedBoxPoints[0].Y,
                     OrientedBoxPoints[1].Y,
                     OrientedBoxPoints[2].Y,
                     OrientedBoxPoints[3].Y);

         double top = MathLibrary.Max(
                     OrientedBoxPoints[0].Y,
                     OrientedBoxPoints[1].Y,
                     OrientedBoxPoints[2].Y,
                     OrientedBoxPoints[3].Y);

         result.X = left;
         result.Y = top;
         result.Width = right - left;
         result.Height = bottom - top;
      }

      public virtual GeometryPoint GetCurrentDrawingOffset()
      {
         return CalculateOffsetAdjustment();
      }

      /// <summary>
      /// Includes the GIS adjustments: default drawing scale and on-screen symbol size.
      /// </summary>
      public override GeometryPoint GetTotalScaleFactor()
      {
         return GetTotalScaleFactor(true);
      }

      /// <summary>
      /// Works out Scale.Y * 0.08 * DrawingScaleInFeet * TextHeightMultiplier * 1.5 / 6. For
      /// example, Scale.Y 1 with drawing scale 100 and multiplier 1 gives 12 / 6 = 2.
      /// </summary>
      public double GetTotalNormalizedScaleFactor()
      {
          double fraction = (Scale.Y * 0.08 * Drawing.DrawingScaleInFeet * Drawing.TextHeightMultiplier * 1.5);
          return (fraction / 6.0);
      }

      public override GeometryPoint Location
      {
         get
         {
            return base.Location;
         }
         set
         {
            // The base setter runs first so the rebuild reads the new location.
            base.Location = value;
            ConstructOrientedBox();
         }
      }

      /// <summary>
      /// Adds the delta to the stored offset and writes it back; the box is not rebuilt here.
      /// </summary>
      public virtual void ChangeOffsetBy(GeometryPoint offsetDelta)
      {
         GeometryPoint currentOffset = Offset;
         currentOffset.MoveBy(offsetDelta.X, offsetDelta.Y);

         Offset = currentOffset;
      }

      public override DrawingSymbol Symbol
      {
         get
         {
            return DrawingSymbol.Text;
         }
      }

      public override bool IsVisible
      {
         get
         {
            // Text in a hidden annotation group is hidden even when the base object is visible.
            return base.IsVisible && IsAnnotationVisible();
         }
      }

      public override DrawingSelectionType DrawingSelectionType
      {
         get
         {
            return base.DrawingSelectionType;
         }
         // Any change of selection type clears the selection offset in the table row.
         set
         {
            base.DrawingSelectionType = value;
            SelectionOffset = GeometryPoint.Empty;
         }
      }
      public override DrawingObjectType StorageType
      {
         get { return DrawingObjectType.TextDrawingObject; }
      }

      /// <summary>
      /// Tied to the layer still holding annotation data for this AnnotationID.
      /// </summary>
      public override bool StillExists
      {
         get
         {
            return m_layerDefinition.GetAnnotationDataFor(AnnotationID) != null;
         }
      }

      #endregion //IDrawingObject Members

      #region Operators
      /// <summary>
      /// Compares whether the drawingObjects are the same drawingObject (not just data values)
      /// </summary>
      public static bool operator ==(TextDrawingObject lhs, TextDrawingObject rhs)
      {
         // Casting to object compares references and avoids calling this operator again.
         if((object)lhs == null || (object)rhs == null)
         {
            // if both are null return true.
            if((object)lhs == null && (object)rhs == null)
            {
               return true;
            }

            return false;
         }

         // The cast selects the base-class operator, which compares the point-object identity; the
         // annotation id must also match.
         bool isEqual = lhs == (PointDrawingObject)rhs;
         isEqual &= lhs.AnnotationID == rhs.AnnotationID;

         return isEqual;
      }
      public static bool operator !=(TextDrawingObject lhs, TextDrawingObject rhs)
      {
         return !(lhs == rhs);
      }
      #endregion //Operators

      #region IStorable Members

      /// <summary>
      /// Reads fields in the same order Write emits them. The annotation id is present only from
      /// version 2 and justification only from version 3, and older data keeps the constructor
      /// defaults.
      /// </summary>
      public override void Read(IStorageReadStream astream, int aiVersion)
      {
         base.Read(astream, aiVersion);

         IStorageBinaryReadStream stream = astream as IStorageBinaryReadStream;

         if(aiVersion >= 2)
         {
            m_annotationId = stream.ReadInt();          
         }

         if(aiVersion >= 3)
         {
            m_justification = (TextJustification)stream.ReadInt();
         }


         // A count of -1 marks a null box; otherwise each point follows as X then Y.
         int boxPointsCount = stream.ReadInt();

         if(boxPointsCount == -1)
         {
            m_orientedBoxPoints = null;
         }
         else
         {
            m_orientedBoxPoints = new GeometryPoint[boxPointsCount];

            for(int i = 0; i < boxPointsCount; i++)
            {
               m_orientedBoxPoints[i] = new GeometryPoint(stream.ReadDouble(), stream.ReadDouble());
            }
         }
      }

      /// <summary>
      /// Always writes both the annotation id and the justification, so output matches the version
      /// 3 layout read above.
      /// </summary>
      public override void Write(IStorageWriteStream astream)
      {
         base.Write(astream);

         IStorageBinaryWriteStream stream = astream as IStorageBinaryWriteStream;
         
         stream.Write(m_annotationId);
         stream.Write((int)m_justification);

         if(m_orientedBoxPoints == null)
         {
            stream.Write(-1);
         }
         else
         {
            stream.Write(m_orientedBoxPoints.Length);

            for(int i = 0; i < m_orientedBoxPoints.Length; i++)
            {
               stream.Write(m_orientedBoxPoints[i].X);
               stream.Write(m_orientedBoxPoints[i].Y);
            }
         }
      }

      #endregion //IStorable Members

      #region protected Methods

      /// <summary>
      /// Text without an annotation uses the layer's text sub-data module. Annotated text uses the
      /// first module of its annotation data, found by AnnotationID.
      /// </summary>
      internal override IPointDrawingObjectTableModule GetTableModule()
      {
         if(AnnotationID < 0)
         {
            IDrawingObjectData drawingObjectData = m_layerDefinition.GetSubDrawingObjectDataFor(DrawingSymbol.Text);
            return ((DrawingObjectData)drawingObjectData).TableModule as IPointDrawingObjectTableModule;
         }
         IAnnotationData data = m_layerDefinition.GetAnnotationDataFor(AnnotationID);
         return ((AnnotationData)data).TableModules[0] as IPointDrawingObjectTableModule;
      }

      internal override IDrawingObjectTableModule GetTableModuleBasic()
      {
         return GetTableModule();
      }

      /// <summary>
      /// Moves the label along with a changed polyline. It keeps the label's displacement from the
      /// computed polyline placement, using RotateOnPolylineData.
      /// </summary>
      internal void CenterAndRotateOnMovedPolyline(
         GeometryPoint[] oldPoints, GeometryPoint[] newPoints, double textHeightOffsetMultiplier)
      {
         GeometryPoint oldLocation = MathLibrary.CalculatePolylineCenterPoint(oldPoints);

         double x = Math.Sqrt(Math.Pow(Location.X - oldLocation.X, 2) + Math.Pow(Location.Y - oldLocation.Y, 2));

         GeometryPoint location;
         double rotation;

         // alter location/angle according to new label data
         RotateOnPolylineData(newPoints, oldPoints, textHeightOffsetMultiplier, out location, out rotation);
         // Angle is set before Location so the last box rebuild uses both new values.
         Angle = rotation;
         Location = location;
      }

      /// <summary>
      /// Changes which table module this object reads; the box is not rebuilt.
      /// </summary>
      internal void SetAnnotationID(int annotationId)
      {
         m_annotationId = annotationId;
      }

      /// <summary>
      /// Clears the cache first so the rebuild cannot leave an old box in place. While building is
      /// blocked, the box stays null.
      /// </summary>
      internal override void RecalculateBoundingBox()
      {
         InvalidateBoundingBox();
         ConstructOrientedBox();
      }

      internal void InvalidateBoundingBox()
      {
         OrientedBoxPoints = null;
      }

      /// <summary>
      /// Returns half the layer's symbol size, plus a 4-pixel buffer converted to world units. The
      /// buffer is the absolute difference between DeviceToWorld of (0,0) and (4,4). For example, a
      /// 10 by 6 symbol with a 0.5 world buffer gives (5.5, 3.5).
      /// </summary>
      protected override GeometryPoint GetSelectionOffset(
         IDrawingControl drawingControl, bool includeBuffer)
      {
         GeometryPoint devicePoint = GeometryPoint.Empty;
         GeometryPoint originWorldPoint = drawingControl.DeviceToWorld(devicePoint);

         GeometryPoint selectionBufferOffset;
         if(includeBuffer)
         {
            GeometryPoint selectionBufferPoints = new GeometryPoint(4, 4);
            selectionBufferOffset = originWorldPoint - drawingControl.DeviceToWorld(selectionBufferPoints);
            selectionBufferOffset.X = Math.Abs(selectionBufferOffset.X);
            selectionBufferOffset.Y = Math.Abs(selectionBufferOffset.Y);
         }
         else
         {
            selectionBufferOffset = GeometryPoint.Empty;
         }

         GeometryPoint symbolSize = new GeometryPoint(m_layerDefinition.SymbolWidth, m_layerDefinition.SymbolHeight);
         GeometryPoint symbolCenterRelativeToOrigin = new GeometryPoint(symbolSize.X * 0.5 + selectionBufferOffset.X, symbolSize.Y * 0.5 + selectionBufferOffset.Y);
         return symbolCenterRelativeToOrigin;
      }

      /// <summary>
      /// Uses the center of the finished (rotated and scaled) box.
      /// </summary>
      protected virtual void CalculateCenterPoint()
      {
         m_centerPoint = MathLibrary.CalculatePolygonCenterPoint(OrientedBoxPoints);
      }

      /// <summary>
      /// Stored in the same row field that Translation reads.
      /// </summary>
      protected virtual GeometryPoint JustificationOffset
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
      /// Rebuild order: measure, make the unrotated rectangle, then shift, rotate, scale and center
      /// in UpdateOrientedBoxForText.
      /// </summary>
      protected virtual void ConstructOrientedBox()
      {
         if(!m_blockConstructOrientedBox)
         {
            IFontInfo fontInfo = FontInfo;
            string text = Text;
            // Recorded before the empty check so the cache test in OrientedBoxPoints compares
            // against this build attempt.
            m_lastSymbolStyle = m_layerDefinition.SymbolStyle;

            if (fontInfo == null ||
                text == null ||
                text.Length <= 0)
            {
               OrientedBoxPoints = null;
               return;
            }

            // Unrotated rectangle with Location as its bottom-left. For example, location (10,20),
            // width 30 and height 5 give (10,20), (40,20), (40,25), (10,25), (10,20).
            OrientedBoxPoints = new GeometryPoint[5];

            GeometryPoint objectLocation = Location;

            double width;
            double height;
            CalculateWidthAndHeight(out width, out height);

            OrientedBoxPoints[0] = objectLocation;
            OrientedBoxPoints[1] = new GeometryPoint(objectLocation.X + width, objectLocation.Y);
            OrientedBoxPoints[2] = new GeometryPoint(objectLocation.X + width, objectLocation.Y + height);
            OrientedBoxPoints[3] = new GeometryPoint(objectLocation.X, objectLocation.Y + height);
            OrientedBoxPoints[4] = objectLocation;

            UpdateOrientedBoxForText(OrientedBoxPoints, width, height, objectLocation);
         }
      }

      /// <summary>
      /// Returns the shift that moves the anchor to Location and stores it as JustificationOffset.
      /// For example, Center|VerticalCenter with width 30 and height 5 gives (-15, -2.5). A
      /// Justification of 0 returns Empty without writing the row.
      /// </summary>
      protected virtual GeometryPoint CalculateJustificationOffset(double width, double height)
      {
         GeometryPoint offset = GeometryPoint.Empty;
         if(Justification == 0)
         {
            return offset;
         }

         if((Justification & TextJustification.Left) == TextJustification.Left)
         {
            offset.X = 0;
         }
         else if((Justification & TextJustification.Center) == TextJustification.Center)
         {
            offset.X = -width * 0.5;
         }
         else if ((Justification & TextJustification.Right) == TextJustification.Right)
         {
            offset.X = -width;
         }

         if((Justification & TextJustification.Bottom) == TextJustification.Bottom)
         {
            offset.Y = 0;
         }
         else if ((Justification & TextJustification.VerticalCenter) == TextJustification.VerticalCenter)
         {
            offset.Y = -height * 0.5;
         }
         else if((Justification & TextJustification.Top) == TextJustification.Top)
         {
            offset.Y = -height;
         }
         JustificationOffset = offset;

         return offset;
      }

      /// <summary>
      /// Only in GIS style, and not while the test unit runs, the offset is scaled by the
      /// pixels-per-foot constant into device units and converted back to world distance. The
      /// original offset is then subtracted. For example, offset (10,0) becomes (28,0) device
      /// units; if that maps to 56 world units, the result is (46,0).
      /// </summary>
      protected GeometryPoint CalculateOffsetAdjustment()
      {
         // if it is using the GD style then it should adjust for the pixel offset
         if(m_layerDefinition.SymbolStyle == SymbolStyle.GIS && !TestUnitPermission.IsTestUnitRunning())
         {
            GeometryPoint offset = Offset;
            GeometryPoint deviceOffset = new GeometryPoint(offset.X * PIXELS_PER_FOOT_AT_100_PERCENT, offset.Y * PIXELS_PER_FOOT_AT_100_PERCENT);
            GeometryPoint worldOffset = Drawing.CoordinateTransformer.DeviceToWorldDistance(deviceOffset);
            GeometryPoint result = new GeometryPoint(worldOffset.X - offset.X, worldOffset.Y - offset.Y);
            return result;
         }

         return GeometryPoint.Empty;
      }

      /// <summary>
      /// Works on OrientedBoxPoints, the array ConstructOrientedBox passes as box. The pivot is
      /// Location plus the GIS adjustment but not the justification shift, so rotation and scaling
      /// turn the text around its anchor.
      /// </summary>
      protected virtual void UpdateOrientedBoxForText(
         GeometryPoint[] box, double width, double height, GeometryPoint location)
      {
         GeometryPoint justificationOffset = CalculateJustificationOffset(width, height);
         GeometryPoint offsetAdjustment = CalculateOffsetAdjustment();

         for(int i = 0; i < 4; i++)
         {
            OrientedBoxPoints[i].X += justificationOffset.X + offsetAdjustment.X;
            OrientedBoxPoints[i].Y += justificationOffset.Y + offsetAdjustment.Y;
         }
         // Re-closes the ring, since the loop shifts only the four corners.
         OrientedBoxPoints[4] = OrientedBoxPoints[0];

         location.X += offsetAdjustment.X;
         location.Y += offsetAdjustment.Y;

         // Rotation comes before scaling, and both use the same pivot.
         OrientedBoxPoints = MathLibrary.RotatePolygon(OrientedBoxPoints, Angle, location);

         GeometryPoint totalScale = GetTotalScaleFactor();
         OrientedBoxPoints = MathLibrary.ScalePolygon(OrientedBoxPoints, totalScale.X, totalScale.Y, location);

         CalculateCenterPoint();
      }

      /// <summary>
      /// Finds the polyline center and the angle of the segment holding it. Leftward angles are
      /// folded to the opposite direction: 135 becomes 315 and 225 becomes 45. The offset is
      /// rotated with the text around the center. Null or empty points return false with zeroed
      /// outputs.
      /// </summary>
      protected bool GetCenterAndRotateOnPolylineData(
         GeometryPoint[] points, GeometryPoint offset,
         out GeometryPoint location, out double angle, out GeometryPoint resultingOffset)
      {
         if(points == null ||
            points.Length == 0)
         {
            location = GeometryPoint.Empty;
            resultingOffset = GeometryPoint.Empty;
            angle = 0;
            return false;
         }

         int lineStartIndex;
         GeometryPoint locationCenter = MathLibrary.CalculatePolylineCenterPoint(points, out lineStartIndex);

         angle = MathLibrary.CalculateAngleOfLine(points[lineStartIndex], points[lineStartIndex + 1]);
			if ( ( angle > 90 ) && ( angle <= 180 ) )
				angle = angle + 180;
			else if ( ( angle > 180 ) && ( angle <= 270 ) )
				angle = angle - 180;

         location = locationCenter;
         location.X += offset.X;
         location.Y += offset.Y;
         // rotate point respective of the locationCenter
         location = MathLibrary.RotatePoint(location, angle, locationCenter);

	      // Returns the rotated offset, so storing it as Offset reproduces the location relative
	      // to the center.
	      resultingOffset = location - locationCenter;

         return true;
      }

      /// <summary>
      /// Instead of an offset, lifts the location by text height times total Y scale times the
      /// multiplier before rotating it. For example, height 5, scale 0.2 and multiplier 1.5 give
      /// 1.5 units.
      /// </summary>
      protected bool GetCenterAndRotateOnPolylineData(
         GeometryPoint[] points, double textHeightOffsetMultiplier, out GeometryPoint location, out double angle)
      {
         if(points == null ||
            points.Length == 0)
         {
            location = GeometryPoint.Empty;
            angle = 0;
            return false;
         }

         int lineStartIndex;
         GeometryPoint locationCenter = MathLibrary.CalculatePolylineCenterPoint(points, out lineStartIndex);

         angle = MathLibrary.CalculateAngleOfLine(points[lineStartIndex], points[lineStartIndex + 1]);
         if ((angle > 90) && (angle <= 180))
            angle = angle + 180;
         else if ((angle > 180) && (angle <= 270))
            angle = angle - 180;

         double width, height;
         CalculateWidthAndHeight(out width, out height);

         GeometryPoint scaleFactor = GetTotalScaleFactor();
         location = locationCenter;
         location.Y += height * scaleFactor.Y * textHeightOffsetMultiplier;
         location = MathLibrary.RotatePoint(location, angle, locationCenter);

         return true;
      }

      /// <summary>
      /// Same center and angle as the rotating version, but the offset is added without rotation,
      /// so resultingOffset equals the input offset.
      /// </summary>
      protected bool GetCenterAndRotateOnPolylineDataXY(
         GeometryPoint[] points, GeometryPoint offset,
         out GeometryPoint location, out double angle, out GeometryPoint resultingOffset)
      {
         if (points == null ||
            points.Length == 0)
         {
            location = GeometryPoint.Empty;
            resultingOffset = GeometryPoint.Empty;
            angle = 0;
            return false;
         }

         int lineStartIndex;
         GeometryPoint locationCenter = MathLibrary.CalculatePolylineCenterPoint(points, out lineStartIndex);

         angle = MathLibrary.CalculateAngleOfLine(points[lineStartIndex], points[lineStartIndex + 1]);
			if ( ( angle > 90 ) && ( angle <= 180 ) )
				angle = angle + 180;
			else if ( ( angle > 180 ) && ( angle <= 270 ) )
				angle = angle - 180;

         location = locationCenter;
         location.X += offset.X;
         location.Y += offset.Y;

         resultingOffset = location - locationCenter;

         return true;
      }

      /// <summary>
      /// Combines the stored scale with a font factor. The view scale (0.08 * TextHeightMultiplier
      /// * 1.5 * drawing scale in feet) is divided by the height of "M" plus the M-to-q
      /// glyph-origin difference. For example, multiplier 1 and scale 100 give 12; an "M" height of
      /// 10 plus 2 gives a factor of 1.
      /// </summary>
      protected GeometryPoint GetTotalScaleFactor(bool includeGIS)
      {
         GeometryPoint scale = Scale;
         double viewScale = 0.08 * Drawing.TextHeightMultiplier * 1.5;
         if(includeGIS && m_layerDefinition.SymbolStyle == SymbolStyle.GIS)
         {
            // In GIS style the default drawing scale is used, so text size does not follow the
            // current drawing scale.
            viewScale *= Drawing.DefaultDrawingScaleInFeet;
         }
         else
         {
            viewScale *= Drawing.DrawingScaleInFeet;
         }

         // font height and width
         double width = 0;
         double height = 0;
         FontInfo.GlyphMetrics.MeasureString("M", out width, out height);

         // adjust Font height so the text grows correctly
         double dW = 0, dH = 0;
         FontInfo.GlyphMetrics.GetDifferenceInGlyphOrigin('M', 'q', out dW, out dH);
         height += dH;

         double troubleScaleValueX = 1;
         double troubleScaleValueY = 1;

         double fontScaleFactor = viewScale / height;

         // For GIS style with a transformer, text scales by the on-screen symbol size over its
         // world size: the pixel size is converted to world units and divided by the symbol's
         // world size.
         if(includeGIS && m_layerDefinition.SymbolStyle == SymbolStyle.GIS && Drawing.CoordinateTransformer != null)
         {
            GeometryPoint symbolSize = DrawingSymbolInfo.GetPixelSymbolSize(m_layerDefinition.Symbol);
            GeometryPoint worldSymbolSize = Drawing.CoordinateTransformer.DeviceToWorldDistance(
                  symbolSize);
            double troubleWorldX = Math.Abs(worldSymbolSize.X);
            double troubleWorldY = Math.Abs(worldSymbolSize.Y);

            GeometryPoint originalWorldSymbolSize = DrawingSymbolInfo.GetWorldSymbolSize(m_layerDefinition.Symbol);

            troubleScaleValueX = troubleWorldX / originalWorldSymbolSize.X;
            troubleScaleValueY = troubleWorldY / originalWorldSymbolSize.Y;
         }

         GeometryPoint totalScale = new GeometryPoint(
            scale.X * fontScaleFactor * troubleScaleValueX, 
            scale.Y * fontScaleFactor * troubleScaleValueY);

         return totalScale;
      }

      #endregion //protected Methods

      #region Private methods

      /// <summary>
      /// Corners are ordered and closed the same way as the oriented box, so the polygon routines
      /// get matching rings.
      /// </summary>
      GeometryPoint[] GetPolygonPointsFromRectangle(GeometryRectangle rectangle)
      {
         GeometryPoint[] result = new GeometryPoint[5];

         result[0] = new GeometryPoint(rectangle.Left, rectangle.Bottom);
         result[1] = new GeometryPoint(rectangle.Right, rectangle.Bottom);
         result[2] = new GeometryPoint(rectangle.Right, rectangle.Top);
         result[3] = new GeometryPoint(rectangle.Left, rectangle.Top);
         result[4] = result[0];

         return result;
      }

      /// <summary>
      /// Keeps the label's displacement from the computed placement when the polyline changes. For
      /// example, old placement (10,10) with the label at (12,13) gives (2,3); a new placement of
      /// (50,40) then yields (52,43). When both arguments are the same array, the current location
      /// and angle are kept.
      /// </summary>
      bool RotateOnPolylineData(
         GeometryPoint[] points, GeometryPoint[] oldPoints, double textHeightOffsetMultiplier,
         out GeometryPoint location, out double angle)
      {
         if(points == null ||
            points.Length == 0)
         {
            location = GeometryPoint.Empty;
            angle = 0;
            return false;
         }

         if(points.Equals(oldPoints))
         {
            location = this.Location;
            angle = this.Angle;
            return true;
         }

         GeometryPoint oldLocation;
         double oldAngle;
         GetCenterAndRotateOnPolylineData(oldPoints, textHeightOffsetMultiplier, out oldLocation, out oldAngle);
         GeometryPoint oldTranslation = new GeometryPoint(this.Location.X - oldLocation.X, this.Location.Y - oldLocation.Y);

         GetCenterAndRotateOnPolylineData(points, textHeightOffsetMultiplier, out location, out angle);
         location.X += oldTranslation.X;
         location.Y += oldTranslation.Y;

         return true;
      }

      /// <summary>
      /// Text without an annotation counts as visible; otherwise the annotation data's visibility
      /// decides.
      /// </summary>
      bool IsAnnotationVisible()
      {
         if(AnnotationID < 0)
         {
            return true;
         }

         IAnnotationData annotation = m_layerDefinition.GetAnnotationDataFor(AnnotationID);

         return annotation.IsVisible;
      }

      #endregion //Private Methods
   }
}
