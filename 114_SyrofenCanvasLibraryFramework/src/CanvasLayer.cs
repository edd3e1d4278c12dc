/*
 * Holds an ordered list of canvas objects for one canvas. Objects are created through the shared
 * CanvasObjectFactory, and the layer tracks the next unused object id. Removed objects go into an
 * id-keyed map so RestoreCanvasObject can put them back, while drawing, hit testing and extents
 * all walk the live list front to back. Layer style fields raise change events, and the canvas's
 * text-height and scale events, subscribed in the constructor, are re-raised from the layer until
 * Dispose unsubscribes them. Write and Read serialise the id, each object prefixed by its type
 * code, then the style fields in one fixed order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Syrofen.Support.Library;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.CanvasLibrary.Framework
{
   public class CanvasLayer : ICanvasLayer, IIDManager, IStorageAtom, INamable, IDisposable
   {
      // Constructors
      public CanvasLayer(int id, ICanvas canvas)
      {
         m_id = id;
         m_canvas = canvas;
         // The handlers stay attached to the canvas until Dispose calls DisposeEvents, so a layer
         // dropped without Dispose remains referenced by the canvas through these subscriptions.
         InitializeEvents();
      }

      // Properties
      public int CanvasObjectCount
      {
         // Counts only live objects; entries in the removed-object map are not included.
         get { return CanvasObjects.Count; }
      }
      public int ID
      {
         get { return m_id; }
      }
      public ICanvas Canvas
      {
         get { return m_canvas; }
      }
      public string Label
      {
         get { return m_label; }
         set { m_label = value; }
      }
      public bool IsVisible
      {
         get { return m_isVisible; }
         set
         {
            // Comparing before assigning means IsVisibleChanged fires only on a real change;
            // setting true when already true raises nothing.
            bool isVisibleChanged = m_isVisible != value;
            m_isVisible = value;
            if (isVisibleChanged)
            {
               OnIsVisibleChanged();
            }
         }
      }
      public bool IsAnnotationVisible
      {
         get { return m_isAnnotationVisible; }
         set
         {
            // Same change check as IsVisible, so listeners are notified only when the flag
            // actually flips.
            bool isAnnotationVisibleChanged = m_isAnnotationVisible != value;
            m_isAnnotationVisible = value;
            if (isAnnotationVisibleChanged)
            {
               OnIsAnnotationVisibleChanged();
            }
         }
      }
      public DrawingColor Color
      {
         get { return m_color; }
         set { m_color = value; }
      }
      public DrawingColor SelectionColor
      {
         get
         {
            // A selection colour delegate on the canvas overrides the per-layer value for reads.
            // The setter still stores m_selectionColor, which is what Write persists and what is
            // returned once the delegate is null.
            if (Canvas.SelectionColorDelegate != null)
            {
               return Canvas.SelectionColorDelegate();
            }

            return m_selectionColor;
         }
         set { m_selectionColor = value; }
      }
      public double LineWidth
      {
         get { return m_lineWidth; }
         set
         {
            // Unlike IsVisible, there is no equality check: LineWidthChanged fires on every set,
            // even when the old and new widths are equal, and handlers receive both values.
            double oldLineWidth = m_lineWidth;
            m_lineWidth = value;
            OnLineWidthChanged(oldLineWidth, value);
         }
      }
      public bool AntiAliasingEnabled
      {
         get { return m_antiAliasingEnabled; }
         set
         {
            // AntiAliasingEnabledChanged likewise fires on every assignment, carrying the previous
            // and new flag.
            bool oldValue = m_antiAliasingEnabled;
            m_antiAliasingEnabled = value;
            OnAntiAliasingEnabledChanged(oldValue, value);
         }
      }
      public Font Font
      {
         get { return m_font; }
         set
         {
            // The old Font is only passed on to FontChanged and is not disposed here.
            Font oldFont = m_font;
            m_font = value;
            OnFontChanged(oldFont, value);
         }
      }
      public bool AreCanvasObjectsSelectable
      {
         get { return m_areCanvasObjectsSelectable; }
         set { m_areCanvasObjectsSelectable = value; }
      }
      public bool AreCanvasObjectsRemoveable
      {
         get { return m_areCanvasObjectsRemoveable; }
         set { m_areCanvasObjectsRemoveable = value; }
      }
      public double TextHeightMultiplier
      {
         get { return m_textHeightMultiplier; }
         set
         {
            // Raises TextHeightMultiplierChanged on every set. The same event is also raised when
            // the canvas multiplier changes, because both values feed
            // GetTotalTextHeightMultiplier.
            m_textHeightMultiplier = value;
            OnTextHeightMultiplierChanged();
         }
      }
      public double HorizontalScale
      {
         get
         {
            // Scales are read from the canvas on each access; the layer stores none of its own,
            // and changes reach listeners through CanvasScalesChanged.
            return Canvas.HorizontalScale;
         }
      }
      public double VerticalScale
      {
         get
         {
            return Canvas.VerticalScale;
         }
      }
      public string Name
      {
         get
         {
            // Fixed string, identical for every layer instance; Label holds the per-layer text.
            return "CanvasLayer";
         }
      }

      // Events
      public event LayerLineWidthChangedEventHandler LineWidthChanged;
      public event LayerAntiAliasingEnabledChangedEventHandler AntiAliasingEnabledChanged;
      public event LayerFontChangedEventHandler FontChanged;
      public event GenericOneParameterEventHandler<ICanvasLayer> TextHeightMultiplierChanged;
      public event CanvasScalesChangedEventHandler CanvasScalesChanged;
      public event GenericOneParameterEventHandler<ICanvasLayer> IsVisibleChanged;
      public event GenericOneParameterEventHandler<ICanvasLayer> IsAnnotationVisibleChanged;

      // Methods
      public void Dispose()
      {
         // Unsubscribing first stops canvas events from reaching a layer whose objects are being
         // torn down.
         DisposeEvents();

         // Only live objects are disposed; anything still in the removed-object map is neither
         // disposed nor cleared here.
         for (int i = 0; i < CanvasObjects.Count; i++)
         {
            ICanvasObject canvasObject = CanvasObjects[i];
            DisposeLibrary.SafeDispose(ref canvasObject);
         }
         CanvasObjects.Clear();
      }
      public int GetNextAvailableID()
      {
         // Returns m_nextId without reserving it, so two calls with no add in between return the
         // same id.
         return NextID;
      }
      public bool DoesIDExist(int id)
      {
         // Linear scan of the live list; ids parked in the removed map report false.
         return CanvasObjects.Exists(
            delegate(ICanvasObject canvasObject) { return canvasObject.ID == id; });
      }

      public ICanvasObject AddCanvasObject(CanvasObjectType canvasObjectType, int id)
      {
         // When the factory returns null, nothing is added, the id counter is untouched, and null
         // is returned to the caller.
         ICanvasObject newCanvasObject = CanvasObjectFactory.Current.CreateCanvasObject(canvasObjectType, id, this);
         if (newCanvasObject != null)
         {
            // No duplicate check is made: adding an id already in use puts a second object in the
            // list, and id lookups then find whichever comes first.
            CanvasObjects.Add(newCanvasObject);
            UpdateNextIDIfNecessary(id);
         }

         return newCanvasObject;
      }
      public TCanvasObject AddCanvasObjectAs<TCanvasObject>(CanvasObjectType canvasObjectType, int id) where TCanvasObject : class, ICanvasObject
      {
         // The as cast yields null when the created object is not a TCanvasObject, yet the object
         // has still been added to the layer.
         return AddCanvasObject(canvasObjectType, id) as TCanvasObject;
      }
      public void RemoveCanvasObject(int id)
      {
         ICanvasObject canvasObject = GetCanvasObject(id);
         if (canvasObject != null)
         {
            // The object is parked in the map keyed by id, replacing any earlier removed object
            // with that id. It is not disposed, so a later RestoreCanvasObject can return the same
            // instance.
            if (CanvasObjects.Remove(canvasObject))
            {
               IDToRemovedCanvasObjectMap[id] = canvasObject;
            }
         }
      }
      public void RemoveAllCanvasObjects()
      {
         // Clears the live list only: the objects are neither disposed nor moved to the removed
         // map, so none of them can be restored afterwards.
         CanvasObjects.Clear();
      }
      public bool RestoreCanvasObject(int id)
      {
         if (IDToRemovedCanvasObjectMap.ContainsKey(id))
         {
            // Restore is refused while a live object already uses this id, so restoring never
            // creates a second live object with that id; the map entry then stays for a later
            // attempt.
            ICanvasObject canvasObject = GetCanvasObject(id);
            if (canvasObject == null)
            {
               ICanvasObject removedCanvasObject = IDToRemovedCanvasObjectMap[id];
               // Appending puts the restored object at the end of the list, so it is drawn and
               // hit-tested after all current objects rather than in its old position.
               CanvasObjects.Add(removedCanvasObject);
               IDToRemovedCanvasObjectMap.Remove(id);
               return true;
            }
         }

         return false;
      }
      public bool IsCanvasObjectRestorable(int id)
      {
         // True whenever the id is in the map, even if RestoreCanvasObject would still return
         // false because a live object has taken that id.
         return IDToRemovedCanvasObjectMap.ContainsKey(id);
      }
      public ICanvasObject GetCanvasObject(int id)
      {
         // Find returns the first matching object in list order, or null when none has the id.
         return CanvasObjects.Find(
            delegate(ICanvasObject canvasObject) { return canvasObject.ID == id; });
      }
      public TCanvasObject GetCanvasObjectAs<TCanvasObject>(int id) where TCanvasObject : class, ICanvasObject
      {
         return GetCanvasObject(id) as TCanvasObject;
      }

      public void Draw(ICanvasDriver canvasDriver, GeometryPoint selectionOffset)
      {
         // List order is draw order, so later objects are drawn over earlier ones. Each object
         // receives the same selectionOffset.
         for (int i = 0; i < CanvasObjects.Count; i++)
         {
            CanvasObjects[i].Draw(canvasDriver, selectionOffset);
         }
      }
      public GeometryRectangle GetExtents(ICanvasDriver canvasDriver)
      {
         // Both public overloads share the private GetExtents; this one unions every object's full
         // bounding box, while the other uses only the visible boxes.
         return GetExtents(canvasDriver, false);
      }
      public GeometryRectangle GetVisibleExtents(ICanvasDriver canvasDriver)
      {
         return GetExtents(canvasDriver, true);
      }
      public GeometryPoint GetSelectionOffset(CanvasObjectType canvasObjectType, ICanvasDriver canvasDriver)
      {
         // Each object type gets a fixed window-space size from the SELECTIONOFFSET fields, passed
         // through the driver's TransformWindowToWorldDistance. Polylines, dashed lines and leader
         // lines use 5 by 5; the other listed types use 4 by 4.
         switch (canvasObjectType)
         {
            case CanvasObjectType.PolylineCanvasObject:
            case CanvasObjectType.DashedLineCanvasObject:
               return canvasDriver.TransformDriver.TransformWindowToWorldDistance(SELECTIONOFFSET_POLYLINECANVASOBJECT);
            case CanvasObjectType.PolygonCanvasObject:
               return canvasDriver.TransformDriver.TransformWindowToWorldDistance(SELECTIONOFFSET_POLYGONCANVASOBJECT);
            case CanvasObjectType.TextCanvasObject:
               return canvasDriver.TransformDriver.TransformWindowToWorldDistance(SELECTIONOFFSET_TEXTCANVASOBJECT);
            case CanvasObjectType.GridCanvasObject:
               return canvasDriver.TransformDriver.TransformWindowToWorldDistance(SELECTIONOFFSET_GRIDCANVASOBJECT);
            case CanvasObjectType.RectangleCanvasObject:
               return canvasDriver.TransformDriver.TransformWindowToWorldDistance(SELECTIONOFFSET_RECTANGLECANVASOBJECT);
            case CanvasObjectType.TextToPolylineLeaderLineCanvasObject:
               return canvasDriver.TransformDriver.TransformWindowToWorldDistance(SELECTIONOFFSET_TEXTTOPOLYLINELEADERLINECANVASOBJECT);
         }

         // Types not listed above get GeometryPoint.Empty instead of a transformed size.
         return GeometryPoint.Empty;
      }
      public ICanvasObject[] GetCanvasObjectsThatContainPoint(GeometryPoint point, ICanvasDriver canvasDriver, bool onlyIncludeSelectableObjects, out ICanvasObjectHandle[] canvasObjectHandles)
      {
         List<ICanvasObject> canvasObjectsThatContainPoint = new List<ICanvasObject>();
         List<ICanvasObjectHandle> foundCanvasObjectHandles = new List<ICanvasObjectHandle>();

         // Every object is tested, not just the first hit, and results keep list order.
         // canvasObjectHandles[i] belongs to the object at index i of the returned array; with no
         // hits, both arrays are empty rather than null.
         for (int i = 0; i < CanvasObjects.Count; i++)
         {
            if (!onlyIncludeSelectableObjects || CanvasObjects[i].IsSelectable)
            {
               ICanvasObjectHandle canvasObjectHandle;
               if (CanvasObjects[i].ContainsPoint(point, canvasDriver, out canvasObjectHandle))
               {
                  canvasObjectsThatContainPoint.Add(CanvasObjects[i]);
                  foundCanvasObjectHandles.Add(canvasObjectHandle);
               }
            }
         }

         canvasObjectHandles = foundCanvasObjectHandles.ToArray();
         return canvasObjectsThatContainPoint.ToArray();
      }
      public TCanvasObject[] GetCanvasObjectsOfTypeThatContainPoint<TCanvasObject>(CanvasObjectType canvasObjectType, GeometryPoint point, ICanvasDriver canvasDriver, bool onlyIncludeSelectableObjects, out ICanvasObjectHandle[] canvasObjectHandles) where TCanvasObject : class, ICanvasObject
      {
         List<TCanvasObject> canvasObjectsThatContainPoint = new List<TCanvasObject>();
         List<ICanvasObjectHandle> foundCanvasObjectHandles = new List<ICanvasObjectHandle>();

         for (int i = 0; i < CanvasObjects.Count; i++)
         {
            // Objects are filtered by their Type value. If a matching object is not a
            // TCanvasObject, the as cast adds null to the result while its handle is still added.
            if (CanvasObjects[i].Type == canvasObjectType)
            {
               if (!onlyIncludeSelectableObjects || CanvasObjects[i].IsSelectable)
               {
                  ICanvasObjectHandle canvasObjectHandle;
                  if (CanvasObjects[i].ContainsPoint(point, canvasDriver, out canvasObjectHandle))
                  {
                     canvasObjectsThatContainPoint.Add(CanvasObjects[i] as TCanvasObject);
                     foundCanvasObjectHandles.Add(canvasObjectHandle);
                  }
               }
            }
         }

         canvasObjectHandles = foundCanvasObjectHandles.ToArray();
         return canvasObjectsThatContainPoint.ToArray();
      }
      public ICanvasObject GetFirstCanvasObjectThatContainsPoint(GeometryPoint point, ICanvasDriver canvasDriver, bool onlyIncludeSelectableObjects, out ICanvasObjectHandle canvasObjectHandle)
      {
         ICanvasObject canvasObjectThatContainsPoint = null;
         ICanvasObjectHandle foundCanvasObjectHandle = null;

         // Stops at the first object in list order whose ContainsPoint succeeds; with no hit, both
         // the return value and the out handle are null.
         for (int i = 0; i < CanvasObjects.Count; i++)
         {
            if (!onlyIncludeSelectableObjects || CanvasObjects[i].IsSelectable)
            {
               ICanvasObjectHandle tempCanvasObjectHandle;
               if (CanvasObjects[i].ContainsPoint(point, canvasDriver, out tempCanvasObjectHandle))
               {
                  canvasObjectThatContainsPoint = CanvasObjects[i];
                  foundCanvasObjectHandle = tempCanvasObjectHandle;
                  break;
               }
            }
         }

         canvasObjectHandle = foundCanvasObjectHandle;
         return canvasObjectThatContainsPoint;
      }
      public TCanvasObject GetFirstCanvasObjectOfTypeThatContainsPoint<TCanvasObject>(CanvasObjectType canvasObjectType, GeometryPoint point, ICanvasDriver canvasDriver, bool onlyIncludeSelectableObjects, out ICanvasObjectHandle canvasObjectHandle) where TCanvasObject : class, ICanvasObject
      {
         TCanvasObject canvasObjectThatContainsPoint = default(TCanvasObject);
         ICanvasObjectHandle foundCanvasObjectHandle = null;

         for (int i = 0; i < CanvasObjects.Count; i++)
         {
            if (CanvasObjects[i].Type == canvasObjectType)
            {
               if (!onlyIncludeSelectableObjects || CanvasObjects[i].IsSelectable)
               {
                  ICanvasObjectHandle tempCanvasObjectHandle;
                  if (CanvasObjects[i].ContainsPoint(point, canvasDriver, out tempCanvasObjectHandle))
                  {
                     // Same first-hit scan, filtered by Type. A hit that fails the cast still ends
                     // the search, returning null together with that object's handle.
                     canvasObjectThatContainsPoint = CanvasObjects[i] as TCanvasObject;
                     foundCanvasObjectHandle = tempCanvasObjectHandle;
                     break;
                  }
               }
            }
         }

         canvasObjectHandle = foundCanvasObjectHandle;
         return canvasObjectThatContainsPoint;
      }
      public void ForEachCanvasObject(Action<ICanvasObject> action)
      {
         // Runs the action on each live object in list order; removed objects are not visited.
         CanvasObjects.ForEach(action);
      }

      public double GetTotalTextHeightMultiplier()
      {
         // The effective multiplier is the product of the canvas and layer values. For example,
         // canvas 2.0 and layer 1.5 give 3.0, and the layer default of 1.0 leaves the canvas value
         // unchanged.
         return Canvas.TextHeightMultiplier * TextHeightMultiplier;
      }

      public ICanvasObject[] GetAllCanvasObjects()
      {
         // Returns a copy of the live list, so callers may add or remove objects while iterating
         // over it.
         return CanvasObjects.ToArray();
      }
      public TCanvasObject[] GetAllCanvasObjectsOfType<TCanvasObject>(CanvasObjectType canvasObjectType) where TCanvasObject : class, ICanvasObject
      {
         List<TCanvasObject> canvasObjectsOfType = new List<TCanvasObject>();

         for (int i = 0; i < CanvasObjects.Count; i++)
         {
            if (CanvasObjects[i].Type == canvasObjectType)
            {
               // The as cast adds null for a matching type whose object is not a TCanvasObject.
               canvasObjectsOfType.Add(CanvasObjects[i] as TCanvasObject);
            }
         }

         return canvasObjectsOfType.ToArray();
      }

      public void Write(IStorageWriteStream stream)
      {
         // The stream must be an IStorageBinaryWriteStream; the direct cast throws
         // InvalidCastException for any other stream.
         IStorageBinaryWriteStream storageBinaryWriteStream = (IStorageBinaryWriteStream) stream;
         storageBinaryWriteStream.Write(m_id);

         // Writes the count first, then each object's type code followed by its own data, so Read
         // can create each object through the factory before reading its fields. Objects in the
         // removed map are not written.
         storageBinaryWriteStream.Write(m_canvasObjects.Count);
         for (int i = 0; i < m_canvasObjects.Count; i++)
         {
            storageBinaryWriteStream.Write((int) m_canvasObjects[i].Type);
            m_canvasObjects[i].Write(storageBinaryWriteStream);
         }

         storageBinaryWriteStream.Write(m_label);
         storageBinaryWriteStream.Write(m_isVisible);
         storageBinaryWriteStream.Write(m_isAnnotationVisible);
         storageBinaryWriteStream.Write(m_color);
         storageBinaryWriteStream.Write(m_selectionColor);
         storageBinaryWriteStream.Write(m_lineWidth);
         // The font is stored as family name, size in points, style, character set and vertical
         // flag, which are the parts Read needs to rebuild it.
         storageBinaryWriteStream.Write(m_font.FontFamily.Name);
         storageBinaryWriteStream.Write((double)m_font.SizeInPoints);
         storageBinaryWriteStream.Write((int)m_font.Style);
         storageBinaryWriteStream.Write(m_font.GdiCharSet);
         storageBinaryWriteStream.Write(m_font.GdiVerticalFont);
         storageBinaryWriteStream.Write(m_areCanvasObjectsSelectable);
         storageBinaryWriteStream.Write(m_areCanvasObjectsRemoveable);
         // The next id is saved alongside the objects, so ids handed out after loading continue
         // from the stored value.
         storageBinaryWriteStream.Write(m_nextId);
         storageBinaryWriteStream.Write(m_textHeightMultiplier);

         // Stor version 5
         storageBinaryWriteStream.Write(m_antiAliasingEnabled);
      }
      public void Read(IStorageReadStream stream, int version)
      {
         // Fields must be read in exactly the order Write writes them. The format has no field
         // tags, so any change to one method must be mirrored in the other.
         IStorageBinaryReadStream storageBinaryReadStream = (IStorageBinaryReadStream) stream;
         
         // Replaces the id given to the constructor with the stored one.
         m_id = storageBinaryReadStream.ReadInt();

         int numCanvasObjects = storageBinaryReadStream.ReadInt();
         // A fresh list replaces the current objects without disposing them; the removed-object
         // map is left as it was.
         m_canvasObjects = new List<ICanvasObject>();
         for (int i = 0; i < numCanvasObjects; i++)
         {
            CanvasObjectType canvasObjectType = (CanvasObjectType) storageBinaryReadStream.ReadInt();
            // Each object is created with id 0, and then its own Read consumes its stored data.
            // UpdateNextIDIfNecessary is not called here, so m_nextId comes only from the stream
            // value read below.
            ICanvasObject canvasObject = CanvasObjectFactory.Current.CreateCanvasObject(canvasObjectType, 0, this);
            canvasObject.Read(storageBinaryReadStream, version);
            m_canvasObjects.Add(canvasObject);
         }

         m_label = storageBinaryReadStream.ReadString();
         m_isVisible = storageBinaryReadStream.ReadBoolean();
         m_isAnnotationVisible = storageBinaryReadStream.ReadBoolean();
         m_color = storageBinaryReadStream.ReadDrawingColor();
         m_selectionColor = storageBinaryReadStream.ReadDrawingColor();
         m_lineWidth = storageBinaryReadStream.ReadDouble();

         string fontName = storageBinaryReadStream.ReadString();
         float fontSize = (float) storageBinaryReadStream.ReadDouble();
         FontStyle fontStyle = (FontStyle) storageBinaryReadStream.ReadInt();
         Byte charSet = storageBinaryReadStream.ReadByte();
         bool isVertical = storageBinaryReadStream.ReadBoolean();
         // GraphicsUnit.Point matches the SizeInPoints value that Write stored, so the size
         // round-trips in the same unit.
         m_font = new Font(fontName, fontSize, fontStyle, GraphicsUnit.Point, charSet, isVertical);

         m_areCanvasObjectsSelectable = storageBinaryReadStream.ReadBoolean();
         m_areCanvasObjectsRemoveable = storageBinaryReadStream.ReadBoolean();
         m_nextId = storageBinaryReadStream.ReadInt();
         m_textHeightMultiplier = storageBinaryReadStream.ReadDouble();

         // Stor version 5
         if (version >= 5)
         {
            // Streams older than version 5 carry no flag, so m_antiAliasingEnabled keeps its
            // current value, which is false on a freshly constructed layer. Setting the field
            // directly raises no event.
            m_antiAliasingEnabled = storageBinaryReadStream.ReadBoolean();
         }
      }

      // Protected Properties
      protected int NextID
      {
         get { return m_nextId; }
      }

      // Protected Methods
      protected void UpdateNextIDIfNecessary(int currentId)
      {
         // Keeps m_nextId strictly above every id added. For example, starting from 1, adding id 7
         // sets it to 8, and then adding id 3 leaves it at 8.
         if (m_nextId <= currentId)
         {
            m_nextId = currentId + 1;
         }
      }

      protected void OnLineWidthChanged(double oldLineWidth, double newLineWidth)
      {
         // The null check skips raising when nothing is subscribed; handlers receive the layer and
         // both widths.
         if (LineWidthChanged != null)
         {
            LineWidthChanged(this, oldLineWidth, newLineWidth);
         }
      }
      protected void OnAntiAliasingEnabledChanged(bool oldAntiAliasingEnabled, bool newAntiAliasingEnabled)
      {
         if (AntiAliasingEnabledChanged != null)
         {
            AntiAliasingEnabledChanged(this, oldAntiAliasingEnabled, newAntiAliasingEnabled);
         }
      }
      protected void OnFontChanged(Font oldFont, Font newFont)
      {
         if (FontChanged != null)
         {
            FontChanged(this, oldFont, newFont);
         }
      }
      protected void OnTextHeightMultiplierChanged()
      {
         if (TextHeightMultiplierChanged != null)
         {
            TextHeightMultiplierChanged(this);
         }
      }
      protected void OnCanvasScalesChanged(ICanvas canvas, double oldHorizontalScale, double oldVerticalScale, double newHorizontalScale, double newVerticalScale)
      {
         if (CanvasScalesChanged != null)
         {
            // The canvas, not the layer, is passed as sender, so handlers see the same arguments
            // the canvas raised.
            CanvasScalesChanged(canvas, oldHorizontalScale, oldVerticalScale, newHorizontalScale, newVerticalScale);
         }
      }
      protected void OnIsVisibleChanged()
      {
         if (IsVisibleChanged != null)
         {
            IsVisibleChanged(this);
         }
      }
      protected void OnIsAnnotationVisibleChanged()
      {
         if (IsAnnotationVisibleChanged != null)
         {
            IsAnnotationVisibleChanged(this);
         }
      }

      protected virtual void Canvas_CanvasTextHeightMultiplierChanged(ICanvas canvas)
      {
         // A change to the canvas multiplier alters GetTotalTextHeightMultiplier, so it is
         // reported through the layer's own TextHeightMultiplierChanged event.
         OnTextHeightMultiplierChanged();
      }
      protected virtual void Canvas_CanvasScalesChanged(ICanvas canvas, double oldHorizontalScale, double oldVerticalScale, double newHorizontalScale, double newVerticalScale)
      {
         OnCanvasScalesChanged(canvas, oldHorizontalScale, oldVerticalScale, newHorizontalScale, newVerticalScale);
      }

      // Private Properties
      private List<ICanvasObject> CanvasObjects
      {
         get { return m_canvasObjects; }
      }
      protected IDictionary<int, ICanvasObject> IDToRemovedCanvasObjectMap
      {
         get { return m_idToRemovedCanvasObjectMap; }
      }

      // Private Methods
      private void InitializeEvents()
      {
         // These subscriptions must be matched exactly by DisposeEvents. Both handlers are
         // virtual, so the canvas invokes a subclass override if one exists.
         Canvas.CanvasTextHeightMultiplierChanged += Canvas_CanvasTextHeightMultiplierChanged;
         Canvas.CanvasScalesChanged += Canvas_CanvasScalesChanged;
      }
      private void DisposeEvents()
      {
         Canvas.CanvasTextHeightMultiplierChanged -= Canvas_CanvasTextHeightMultiplierChanged;
         Canvas.CanvasScalesChanged -= Canvas_CanvasScalesChanged;
      }
      private GeometryRectangle GetExtents(ICanvasDriver canvasDriver, bool onlyVisible)
      {
         // hasStartingValue lets the first box seed the bounds; starting from 0 would otherwise
         // pull the extents toward the origin.
         bool hasStartingValue = false;
         double left = 0.0;
         double right = 0.0;
         double bottom = 0.0;
         double top = 0.0;

         CanvasObjects.ForEach(delegate(ICanvasObject canvasObject)
            {
               GeometryRectangle? boundingRectangle;
               if (onlyVisible)
               {
                  boundingRectangle = canvasObject.GetVisibleBoundingBox(canvasDriver);
               }
               else
               {
                  boundingRectangle = canvasObject.GetBoundingBox(canvasDriver);
               }

               // Objects whose box is null are skipped. Bottom takes the minimum and top the
               // maximum, so top is the larger coordinate: boxes L0 R10 B0 T5 and L-2 R4 B1 T8
               // give L-2 R10 B0 T8.
               if (boundingRectangle != null)
               {
                  if (hasStartingValue)
                  {
                     left = Math.Min(left, boundingRectangle.Value.Left);
                     right = Math.Max(right, boundingRectangle.Value.Right);
                     bottom = Math.Min(bottom, boundingRectangle.Value.Bottom);
                     top = Math.Max(top, boundingRectangle.Value.Top);
                  }
                  else
                  {
                     left = boundingRectangle.Value.Left;
                     right = boundingRectangle.Value.Right;
                     bottom = boundingRectangle.Value.Bottom;
                     top = boundingRectangle.Value.Top;
                     hasStartingValue = true;
                  }
               }
            });

         if (hasStartingValue)
         {
            // The arguments here are in left, top, right, bottom order, unlike the accumulation
            // order above. When no object reports a box, Empty is returned.
            return GeometryRectangle.FromLTRB(left, top, right, bottom);
         }

         return GeometryRectangle.Empty;
      }

      // Fields
      private int m_id;
      private ICanvas m_canvas;
      /// <summary>
      /// Live objects in draw and hit-test order.
      /// </summary>
      private List<ICanvasObject> m_canvasObjects = new List<ICanvasObject>();
      private string m_label = string.Empty;
      private bool m_isVisible = true;
      private bool m_isAnnotationVisible = true;
      private DrawingColor m_color = new DrawingColor(0, 0, 0, 255);
      private DrawingColor m_selectionColor = new DrawingColor(255, 0, 0, 255);
      private double m_lineWidth;
      private bool m_antiAliasingEnabled;
      private Font m_font = new Font(FontFamily.GenericSansSerif, 12);
      private bool m_areCanvasObjectsSelectable = true;
      private bool m_areCanvasObjectsRemoveable = true;
      /// <summary>
      /// Starts at 1, so GetNextAvailableID on a new empty layer returns 1.
      /// </summary>
      private int m_nextId = 1;
      private double m_textHeightMultiplier = 1.0;
      /// <summary>
      /// Window-space sizes looked up by GetSelectionOffset; as instance readonly fields, each
      /// layer holds its own copies with the same values.
      /// </summary>
      private readonly Size SELECTIONOFFSET_POLYLINECANVASOBJECT = new Size(5, 5);
      private readonly Size SELECTIONOFFSET_POLYGONCANVASOBJECT = new Size(4, 4);
      private readonly Size SELECTIONOFFSET_TEXTCANVASOBJECT = new Size(4, 4);
      private readonly Size SELECTIONOFFSET_GRIDCANVASOBJECT = new Size(4, 4);
      private readonly Size SELECTIONOFFSET_RECTANGLECANVASOBJECT = new Size(4, 4);
      private readonly Size SELECTIONOFFSET_TEXTTOPOLYLINELEADERLINECANVASOBJECT = new Size(5, 5);
      /// <summary>
      /// Removed objects by id; only RemoveCanvasObject adds entries, and only a successful
      /// RestoreCanvasObject removes them.
      /// </summary>
      private IDictionary<int, ICanvasObject> m_idToRemovedCanvasObjectMap = new Dictionary<int, ICanvasObject>();
   }
}
