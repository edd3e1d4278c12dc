/*
 * Draws a connection line between two composite drawing objects and keeps its first and last
 * polyline points on their centre points. Assigning StartDrawingObject or StopDrawingObject
 * unregisters the line from the old endpoint's DrawingObjects list, registers it with the new one,
 * moves the matching point and records the endpoint's ID and element type ID. Write persists those
 * four IDs and Read restores them. ReconnectObject then relinks live references by matching a
 * candidate composite against the IDs, with point updates suppressed. Equality, and removal from
 * an endpoint's list, both rely only on the four IDs.
 */
using Syrofen.Framework;
using Syrofen.GraphicsLibrary;
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Domain;


namespace Syrofen.Drawing
{
   public class ConnectionDecorationDrawingObject : PolylineDecorationDrawingObject, IConnectionDecorationDrawingObject
   {
      /// <summary>
      /// Live endpoint references. Either can be null, and the matching polyline point then keeps
      /// its current value.
      /// </summary>
      private ICompositeDrawingObject m_startDrawingObject;
      private ICompositeDrawingObject m_stopDrawingObject;
      /// <summary>
      /// Persisted identity of each endpoint. They are set only when a non-null endpoint is
      /// assigned, so clearing an endpoint leaves the old IDs in place.
      /// </summary>
      private int m_startDrawingObjectId;
      private int m_stopDrawingObjectId;
      private int m_startDrawingObjectElementTypeId;
      private int m_stopDrawingObjectElementTypeId;
      /// <summary>
      /// True only inside ReconnectObject, where it makes UpdateStartPoint and UpdateStopPoint
      /// return early so points loaded from storage are not overwritten.
      /// </summary>
      private bool m_suppressGeometryUpdates;

      public ConnectionDecorationDrawingObject(int id, LayerDefinition layerDefinition)
         : base(id, layerDefinition)
      {
         // Two empty points give the polyline a start slot and a stop slot. UpdateStopPoint writes
         // to the last index, so it works on longer point arrays too.
         Points = new[] { GeometryPoint.Empty, GeometryPoint.Empty };
      }

      internal ConnectionDecorationDrawingObject(LayerDefinition layerDefinition)
         : base(layerDefinition)
      {
      }

      public ICompositeDrawingObject StartDrawingObject
      {
         get { return m_startDrawingObject; }
         set
         {
            // Null to null is a no-op, so nothing is removed from or added to any list.
            if (m_startDrawingObject == null && value == null)
            {
               return;
            }

            // The same ID counts as the same endpoint, even for another instance or element type.
            // Only the start point is refreshed, and the list registration is left as it is.
            if (m_startDrawingObject != null && value != null &&
                m_startDrawingObject.ID == value.ID)
            {
               UpdateStartPoint();
               return;
            }

            // The line is unregistered from the old endpoint before the new one is stored.
            // RemoveConnection and AddConnection both ignore null, so clearing or first-time
            // assignment needs no special case.
            RemoveConnection(m_startDrawingObject);

            m_startDrawingObject = value;

            AddConnection(m_startDrawingObject);

            UpdateStartPoint();

            // With a null value the stored IDs are kept, and Write later persists those old IDs.
            UpdateStartDrawingObjectID(m_startDrawingObject);
         }
      }

      public ICompositeDrawingObject StopDrawingObject
      {
         get { return m_stopDrawingObject; }
         set
         {
            if (m_stopDrawingObject == null && value == null)
            {
               return;
            }

            if (m_stopDrawingObject != null && value != null &&
                m_stopDrawingObject.ID == value.ID)
            {
               UpdateStopPoint();
               // The stop setter also recomputes IsActive, both on the same-ID path and after any
               // non-null assignment.
               UpdateIsActiveState();
               return;
            }

            RemoveConnection(m_stopDrawingObject);
            m_stopDrawingObject = value;
            AddConnection(m_stopDrawingObject);

            UpdateStopPoint();
            UpdateStopDrawingObjectID(m_stopDrawingObject);

            if (m_stopDrawingObject != null)
            {
               UpdateIsActiveState();
            }
         }
      }

      /// <summary>
      /// Example: only the start endpoint selected gives Implicit with IndexGroup.Start, both
      /// selected gives Implicit with Start | Stop, and neither gives None. Both endpoints must be
      /// set before calling, since IsSelected is read on each directly.
      /// </summary>
      public void UpdateSelectionState()
      {
         var selectionType = DrawingSelectionType.None;
         var indexGroup = IndexGroup.None;

         var connectionDrawingSelectionType = DrawingSelectionType.Implicit;

         if (StartDrawingObject.IsSelected)
         {
            selectionType = connectionDrawingSelectionType;
            indexGroup |= IndexGroup.Start;
         }

         if (StopDrawingObject.IsSelected)
         {
            selectionType = connectionDrawingSelectionType;
            indexGroup |= IndexGroup.Stop;
         }

         DrawingSelectionType = selectionType;
         CurrentIndexGroup = indexGroup;
      }

      public void UpdateIsActiveState()
      {
         // This goes through the IsActive setter, so when both endpoints are set the result also
         // needs both of them to be active.
         IsActive = LayerDefinition.ShowConnections();
      }

      public override bool Equals(object obj)
      {
         if (!(obj is ConnectionDecorationDrawingObject))
         {
            return false;
         }

         // Delegates to the overloaded ==, which compares endpoint IDs only.
         return this == (ConnectionDecorationDrawingObject)obj;
      }

      public override int GetHashCode()
      {
         return base.GetHashCode();
      }

      public override void CopyDataFromDrawingObject(IDrawingObject drawingObject)
      {
         base.CopyDataFromDrawingObject(drawingObject);
      }

      public override object Clone()
      {
         // The ID constructor would reset the shared table row to two empty points, so the clone
         // takes the ID from CopyDataFromDrawingObject instead.
         var pdo = new ConnectionDecorationDrawingObject(m_layerDefinition);
         pdo.CopyDataFromDrawingObject(this);
         // These fields are assigned directly, bypassing the setters. The clone is not added to
         // either endpoint's DrawingObjects list, and its points are not recomputed.
         pdo.m_startDrawingObject = m_startDrawingObject;
         pdo.m_stopDrawingObject = m_stopDrawingObject;
         pdo.StartDrawingObjectID = StartDrawingObjectID;
         pdo.StopDrawingObjectID = StopDrawingObjectID;
         pdo.StartDrawingObjectElementTypeID = StartDrawingObjectElementTypeID;
         pdo.StopDrawingObjectElementTypeID = StopDrawingObjectElementTypeID;

         return pdo;
      }

      /// <summary>
      /// Two connections are equal when start and stop element type IDs and object IDs all match;
      /// geometry and layer are ignored. Example: two lines read from a pre-14 stream both hold
      /// four zeros and so compare equal.
      /// </summary>
      public static bool operator ==(ConnectionDecorationDrawingObject lhs, ConnectionDecorationDrawingObject rhs)
      {
         if ((object)lhs == null || (object)rhs == null)
         {
            if ((object)lhs == null && (object)rhs == null)
            {
               return true;
            }

            return false;
         }

         var returnValue = lhs.StartDrawingObjectElementTypeID == rhs.StartDrawingObjectElementTypeID;
         returnValue &= lhs.StopDrawingObjectElementTypeID == rhs.StopDrawingObjectElementTypeID;
         returnValue &= lhs.StartDrawingObjectID == rhs.StartDrawingObjectID;
         returnValue &= lhs.StopDrawingObjectID == rhs.StopDrawingObjectID;

         return returnValue;
      }

      public static bool operator !=(ConnectionDecorationDrawingObject lhs, ConnectionDecorationDrawingObject rhs)
      {
         return !(lhs == rhs);
      }

      public override DrawingObjectType StorageType
      {
         get { return DrawingObjectType.ConnectionDecorationDrawingObject; }
      }

      public override DrawingSymbol Symbol
      {
         get { return DrawingSymbol.Connection; }
      }

      public override bool IsActive
      {
         // The active state lives in the table module row for this ID, not in a field.
         get { return GetTableModule().GetIsActiveAt(ID); }
         set
         {
            // Example: value true, layer showing connections, start active but stop inactive
            // stores false. With either endpoint missing, only value and the layer setting count.
            if (StartDrawingObject != null && StopDrawingObject != null)
            {
               GetTableModule().SetIsActiveAt(ID, value && LayerDefinition.ShowConnections() && StartDrawingObject.IsActive && StopDrawingObject.IsActive);
            }
            else
            {
               GetTableModule().SetIsActiveAt(ID, value && LayerDefinition.ShowConnections());
            }
         }
      }

      public override void Read(IStorageReadStream astream, int aiVersion)
      {
         base.Read(astream, aiVersion);

         var storageStream = astream as IStorageBinaryReadStream;

         // Streams from version 14 on hold four ints after the base data, in this order: start
         // element type, start ID, stop element type, stop ID. Element type IDs are mapped through
         // UpdateElementTypeID. Older streams carry no endpoint data, so the IDs are zeroed.
         if (aiVersion >= 14)
         {
            StartDrawingObjectElementTypeID = DomainElementTypeLibrary.UpdateElementTypeID(storageStream.ReadInt());
            StartDrawingObjectID = storageStream.ReadInt();
            StopDrawingObjectElementTypeID = DomainElementTypeLibrary.UpdateElementTypeID(storageStream.ReadInt());
            StopDrawingObjectID = storageStream.ReadInt();
         }
         else
         {
            StartDrawingObjectElementTypeID = 0;
            StartDrawingObjectID = 0;
            StopDrawingObjectElementTypeID = 0;
            StopDrawingObjectID = 0;
         }

         // A version-37 stream carries one more boolean, which is read and discarded so the stream
         // position stays aligned.
         if (aiVersion == 37)
         {
            storageStream.ReadBoolean();
         }
      }

      public override void Write(IStorageWriteStream astream)
      {
         base.Write(astream);

         var storageStream = astream as IStorageBinaryWriteStream;

         // Same order Read expects for version 14 and later. No trailing boolean is written.
         storageStream.Write(StartDrawingObjectElementTypeID);
         storageStream.Write(StartDrawingObjectID);
         storageStream.Write(StopDrawingObjectElementTypeID);
         storageStream.Write(StopDrawingObjectID);
      }

      internal int StartDrawingObjectID
      {
         get { return m_startDrawingObjectId; }
         set { m_startDrawingObjectId = value; }
      }

      internal int StopDrawingObjectID
      {
         get { return m_stopDrawingObjectId; }
         set { m_stopDrawingObjectId = value; }
      }

      internal int StartDrawingObjectElementTypeID
      {
         get { return m_startDrawingObjectElementTypeId; }
         set { m_startDrawingObjectElementTypeId = value; }
      }

      internal int StopDrawingObjectElementTypeID
      {
         get { return m_stopDrawingObjectElementTypeId; }
         set { m_stopDrawingObjectElementTypeId = value; }
      }

      /// <summary>
      /// A candidate matches an end only if both its element type ID and its ID equal the stored
      /// ones. The start test runs first, so a candidate matching both ends is assigned only as
      /// start. A candidate that matches neither end changes nothing.
      /// </summary>
      internal void ReconnectObject(ICompositeDrawingObject compositeDrawingObject)
      {
         if (compositeDrawingObject == null)
         {
            return;
         }

         // While suppressed, the setters still register the line with the endpoint and refresh the
         // IDs, but the stored points stay as read.
         SuppressGeometryUpdates = true;

         if (compositeDrawingObject.ElementTypeID == StartDrawingObjectElementTypeID &&
             compositeDrawingObject.ID == StartDrawingObjectID)
         {
            StartDrawingObject = compositeDrawingObject;
         }
         else if (compositeDrawingObject.ElementTypeID == StopDrawingObjectElementTypeID &&
                  compositeDrawingObject.ID == StopDrawingObjectID)
         {
            StopDrawingObject = compositeDrawingObject;
         }

         SuppressGeometryUpdates = false;
      }

      internal override IDrawingObjectTableModule GetTableModuleBasic()
      {
         return GetTableModule();
      }

      private bool SuppressGeometryUpdates
      {
         get { return m_suppressGeometryUpdates; }
         set { m_suppressGeometryUpdates = value; }
      }

      private void RemoveConnection(ICompositeDrawingObject compositeDrawingObject)
      {
         if (compositeDrawingObject != null)
         {
            for (int index = 0; index < compositeDrawingObject.DrawingObjects.Count; index++)
            {
               // Matching uses the overloaded ==, so the first entry whose four endpoint IDs equal
               // this line's is removed. The loop stops after that one removal.
               var connectionDrawingObject = compositeDrawingObject.DrawingObjects[index] as ConnectionDecorationDrawingObject;
               if (connectionDrawingObject != null && connectionDrawingObject == this)
               {
                  compositeDrawingObject.RemoveDrawingObjectAt(index);
                  return;
               }
            }
         }
      }

      private void AddConnection(ICompositeDrawingObject compositeDrawingObject)
      {
         if (compositeDrawingObject != null)
         {
            // Adds without a duplicate check. Each setter calls RemoveConnection for the previous
            // endpoint first.
            compositeDrawingObject.DrawingObjects.Add(this);
         }
      }

      private void UpdateStartPoint()
      {
         if (SuppressGeometryUpdates)
         {
            return;
         }

         if (m_startDrawingObject != null)
         {
            // The array is edited and then assigned back through the Points setter, so the change
            // is stored without relying on Points returning the stored array.
            var points = Points;
            points[0] = m_startDrawingObject.GetCenterPoint();
            Points = points;
         }
      }

      private void UpdateStopPoint()
      {
         if (SuppressGeometryUpdates)
         {
            return;
         }

         if (m_stopDrawingObject != null)
         {
            var points = Points;
            // Stop is the last point, so intermediate points of a longer polyline are left
            // untouched.
            points[points.Length - 1] = m_stopDrawingObject.GetCenterPoint();
            Points = points;
         }
      }

      private void UpdateStartDrawingObjectID(ICompositeDrawingObject compositeDrawingObject)
      {
         if (compositeDrawingObject == null)
         {
            return;
         }

         StartDrawingObjectID = compositeDrawingObject.ID;
         StartDrawingObjectElementTypeID = compositeDrawingObject.ElementTypeID;
      }

      private void UpdateStopDrawingObjectID(ICompositeDrawingObject compositeDrawingObject)
      {
         if (compositeDrawingObject == null)
         {
            return;
         }

         StopDrawingObjectID = compositeDrawingObject.ID;
         StopDrawingObjectElementTypeID = compositeDrawingObject.ElementTypeID;
      }
   }
}
