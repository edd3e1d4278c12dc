using System;
using Syrofen.Support.Support;
using Syrofen.Support.Storage;
using Syrofen.GraphicsLibrary.Support;

namespace Syrofen.Drawing
{
   #region ColorCodingLegendDrawingObject

   /// <summary>
   /// Implements the interface for a color coding legend Drawing object.
   /// </summary>
   public class ColorCodingLegendDrawingObject : PointDrawingObject, IColorCodingLegendDrawingObject
   {
      #region fields

      private double m_width;
      private double m_height;

      #endregion // fields

      #region public methods

      /// <summary>
      /// Initializes a new instance of the <see cref="ColorCodingLegendDrawingObject"/> class.
      /// </summary>
      /// <param name="id">The id.</param>
      /// <param name="layerDefinition">The layer definition.</param>
      public ColorCodingLegendDrawingObject(Int32 id, LayerDefinition layerDefinition)
         : base(id, layerDefinition)
      {
         InitializeFields();
      }

      internal ColorCodingLegendDrawingObject(LayerDefinition layerDefinition)
         : base(layerDefinition)
      {
         // This constructor takes no ID; both paths start with a zero size.
         InitializeFields();
      }

      #endregion // public methods

      #region IColorCodingLegendDrawingObject Members

      /// <summary>
      /// Gets or sets the width.
      /// </summary>
      /// <value>The width.</value>
      public double Width
      {
         get
         {
            return m_width;
         }
         set
         {
            m_width = value;
         }
      }

      /// <summary>
      /// Gets or sets the height.
      /// </summary>
      /// <value>The height.</value>
      public double Height
      {
         get
         {
            return m_height;
         }
         set
         {
            m_height = value;
         }
      }

      #endregion // IColorCodingLegendDrawingObject Members

      /// <summary>
      /// Gets the drawing object's visual bounding box.z
      /// </summary>
      /// <param name="drawingControl"></param>
      public override GeometryRectangle GetBoundingBox(IDrawingControl drawingControl)
      {
         GeometryPoint loc = this.Location;
         double halfW = this.Width * 0.5;
         double halfH = this.Height * 0.5;
         // The box is centred on Location, with the top at the larger Y. For example, a location
         // of (100, 50) and a size of 20 by 10 give left 90, top 55, right 110, bottom 45.
         return GeometryRectangle.FromLTRB(
            loc.X - halfW,
            loc.Y + halfH,
            loc.X + halfW,
            loc.Y - halfH);
      }

      /// <summary>
      /// Gets the drawing object's visual bounding box.z
      /// </summary>
      /// <param name="drawingControl"></param>
      /// <param name="result"></param>
      public override void GetBoundingBox(IDrawingControl drawingControl, ref GeometryRectangle result)
      {
         GeometryPoint loc = this.Location;
         double halfW = this.Width * 0.5;
         double halfH = this.Height * 0.5;
         result = GeometryRectangle.FromLTRB(
            loc.X - halfW,
            loc.Y + halfH,
            loc.X + halfW,
            loc.Y - halfH);
      }

      /// <summary>
      /// Gets the visual bounding box.
      /// </summary>
      /// <param name="drawingControl">The drawing control.</param>
      /// <param name="includeBuffer">if set to <c>true</c> [include buffer].</param>
      /// <returns></returns>
      protected override GeometryRectangle GetBoundingBox(IDrawingControl drawingControl, bool includeBuffer)
      {
         GeometryPoint selOffset = GetSelectionOffset(drawingControl, includeBuffer);
         GeometryRectangle result = GetBoundingBox(drawingControl);
         // Widened by the selection offset on every side. The Y changes mirror the X ones with the
         // signs flipped, matching the top-at-larger-Y layout above.
         result.X -= selOffset.X;
         result.Y += selOffset.Y;
         result.Width += selOffset.X * 2.0;
         result.Height -= selOffset.Y * 2.0;
         return result;
      }

      public override IDrawingObjectHandle[] GetHandles()
      {
         // In the Minor group no handles are given, and GetHandleIndexInfo reports none.
         if (CurrentIndexGroup == IndexGroup.None)
         {
            // clicked on the frame
            return null;
         }

         // Otherwise there is exactly one handle, at Location with index 0. GetHandleIndexInfo
         // assumes this count.
         IDrawingObjectHandle[] result = new DrawingObjectHandle[1];
         result[0] = new DrawingObjectHandle(this, this.Location, 0);
         return result;
      }

      /// <summary>
      /// Gets the group id and start id for handles
      /// </summary>
      /// <param name="startingIndex"></param>
      /// <param name="length"></param>
      /// <returns></returns>
      public override bool GetHandleIndexInfo(
         out Int32 startingIndex,
         out Int32 length)
      {
         IDrawingObjectHandle[] handles = GetHandles();
         // These results must agree with GetHandles: no handles gives -1, 0 and false; otherwise
         // start 0, length 1.
         if (handles == null)
         {
            startingIndex = -1;
            length = 0;
            return false;
         }

         startingIndex = 0;
         length = 1;
         return true;

      }

      /// <summary>
      /// Determines whether the specified <see cref="T:System.Object"></see> is equal to the current <see cref="T:System.Object"></see>.
      /// </summary>
      /// <param name="obj">The <see cref="T:System.Object"></see> to compare with the current <see cref="T:System.Object"></see>.</param>
      /// <returns>
      /// true if the specified object is equal to the current object; otherwise, false.
      /// </returns>
      public override bool Equals(object obj)
      {
         if (!(obj is ColorCodingLegendDrawingObject))
         {
            return false;
         }

         ColorCodingLegendDrawingObject rhs = (ColorCodingLegendDrawingObject)obj;

         return this == rhs;
      }

      /// <summary>
      /// Serves as a hash function for a particular type. <see cref="M:System.Object.GetHashCode"></see> is suitable for use in hashing algorithms and data structures like a hash table.
      /// </summary>
      /// <returns>
      /// A hash code for the current <see cref="T:System.Object"></see>.
      /// </returns>
      public override int GetHashCode()
      {
         return base.GetHashCode();
      }

      /// <summary>
      /// Creates a deep copy of the object.
      /// </summary>
      /// <returns>The cloned object.</returns>
      public override object Clone()
      {
         ColorCodingLegendDrawingObject clone = new ColorCodingLegendDrawingObject(
            ID,
            m_layerDefinition);
         clone.m_width = m_width;
         clone.m_height = m_height;
         return clone;
      }

      /// <summary>
      /// Copies the data from drawing object.
      /// </summary>
      /// <param name="drawingObject">The drawing object.</param>
      public override void CopyDataFromDrawingObject(IDrawingObject drawingObject)
      {
         base.CopyDataFromDrawingObject(drawingObject);

         ColorCodingLegendDrawingObject dobj = drawingObject as ColorCodingLegendDrawingObject;
         if (dobj != null)
         {
            // The size is copied only from another legend. Any other source keeps the current
            // size.
            m_width = dobj.m_width;
            m_height = dobj.m_height;
         }
      }

      /// <summary>
      /// Gets the center point.
      /// </summary>
      /// <returns>The center point</returns>
      public override GeometryPoint GetCenterPoint()
      {
         return this.Location;
      }

      /// <summary>
      /// Gets the dynamically changing scale factor as reflected in the drawing control.
      /// * Includes the text height multiplier
      /// * Includes the text scale descriptor
      /// * Includes the scale.
      /// </summary>
      /// <returns>The total scale factor.</returns>
      public override GeometryPoint GetTotalScaleFactor()
      {
         // For example, a multiplier of 1 and a drawing scale of 40 feet give 1 × 40 × 0.025 =
         // 1.0, so the object's scale is returned unchanged.
         double textScaleMult = this.Drawing.TextHeightMultiplier * this.Drawing.DrawingScaleInFeet * 0.025;

         GeometryPoint thisScale = this.Scale;
         return new GeometryPoint(thisScale.X * textScaleMult, thisScale.Y * textScaleMult);
      }

      /// <summary>
      /// Implements the operator ==.
      /// </summary>
      /// <param name="lhs">The LHS.</param>
      /// <param name="rhs">The RHS.</param>
      /// <returns>The result of the operator. </returns>
      public static bool operator ==(ColorCodingLegendDrawingObject lhs, ColorCodingLegendDrawingObject rhs)
      {
         // The object casts compare references, so the null checks never re-enter this operator.
         if ((object)lhs == null || (object)rhs == null)
         {
            // special case comparison to null.
            if ((object)lhs == null && (object)rhs == null)
            {
               return true;
            }
            return false;
         }

         // Equality uses only ID and ElementTypeID; width, height and position are not compared.
         bool flags = lhs.ID == rhs.ID;
         flags &= lhs.ElementTypeID == rhs.ElementTypeID;

         return flags;
      }

      /// <summary>
      /// Implements the operator !=.
      /// </summary>
      /// <param name="lhs">The LHS.</param>
      /// <param name="rhs">The RHS.</param>
      /// <returns>The result of the operator.</returns>
      public static bool operator !=(ColorCodingLegendDrawingObject lhs, ColorCodingLegendDrawingObject rhs)
      {
         return !(lhs == rhs);
      }

      /// <summary>
      /// Gets the type of the storage.
      /// </summary>
      /// <value>The type of the storage.</value>
      public override DrawingObjectType StorageType
      {
         get { return DrawingObjectType.ColorCodingLegendDrawingObject; }
      }

      /// <summary>
      /// Gets/sets the symbol name for this drawing object.
      /// </summary>
      public override DrawingSymbol Symbol
      {
         get { return DrawingSymbol.ColorCodingLegend; }
      }

      /// <summary>
      /// Reads the specified astream.
      /// </summary>
      /// <param name="astream">The astream.</param>
      public override void Read(IStorageReadStream astream, int aiVersion)
      {
         // Read the base drawing object attributes.
         base.Read(astream, aiVersion);

         IStorageBinaryReadStream stream = astream as IStorageBinaryReadStream;

         // Width then height follow the base data, in the same order as Write.
         m_width = stream.ReadDouble();
         m_height = stream.ReadDouble();
      }

      /// <summary>
      /// Writes the specified astream.
      /// </summary>
      /// <param name="astream">The astream.</param>
      public override void Write(IStorageWriteStream astream)
      {
         base.Write(astream);

         IStorageBinaryWriteStream stream = astream as IStorageBinaryWriteStream;

         // The order must match Read: base data, then width, then height, as doubles.
         stream.Write(m_width);
         stream.Write(m_height);
      }

      internal override IPointDrawingObjectTableModule GetTableModule()
      {
         return m_layerDefinition.ColorCodingLegendTableModule;
      }

      /// <summary>
      /// Gets the size of the world symbol.
      /// </summary>
      /// <param name="drawingControl">The drawing control.</param>
      /// <returns></returns>
      protected override GeometryPoint GetWorldSymbolSize(IDrawingControl drawingControl)
      {
         // The legend's size comes from its own width and height, not from a fixed symbol size.
         return new GeometryPoint(Width, Height);
      }

      /// <summary>
      /// Gets or sets the scale.
      /// </summary>
      /// <value>The scale.</value>
      public override GeometryPoint Scale
      {
         get { return base.Scale;  }
         set 
         { 
            double curScaleX = base.Scale.X;
            // Both sides are scaled by the X ratio alone; a change in Y scale only does not resize
            // the legend. For example, going from X 2 to X 3 gives a ratio of 1.5, so a 10 by 4
            // legend becomes 15 by 6. The current X scale must be nonzero for the ratio to be
            // finite.
            double scaleRatio = value.X / curScaleX;
            m_width *= scaleRatio;
            m_height *= scaleRatio;
            // The size is adjusted before the base is updated, because the ratio needs the old
            // scale.
            base.Scale = value; 
         }
      }

      internal override IDrawingObjectTableModule GetTableModuleBasic()
      {
          return this.LayerDefinition.ColorCodingLegendTableModule;
      }

      /// <summary>
      /// Initializes the fields to default values.
      /// </summary>
      protected void InitializeFields()
      {
         // Until it is set, scaled or read, the size is zero, so the bounding box collapses to the
         // location point.
         m_width = 0;
         m_height = 0;
      }
   }

   #endregion // ColorCodingLegendDrawingObject
}
