/*
 * Collects connection decorations and later reattaches each one to its stop object, which it finds
 * by element type ID and object ID through the drawing given at construction. Callers add
 * connections first, then call FixupConnections; entries whose layer or object can't be found, or
 * whose object isn't composite, are skipped and left in the list.
 */
using System.Collections;

namespace Syrofen.Drawing
{
   internal class ConnectionFixupManager
   {
      #region Constructors
      public ConnectionFixupManager(IDrawing drawing)
      {
         m_drawing = drawing;
         m_connectionList = new ArrayList();
      }
      #endregion
      #region Properties
      public int Count
      {
         get {return ConnectionList.Count;}
      }

      /// <summary>
      /// Returns the zero-based position the connection was stored at, as ArrayList.Add does;
      /// duplicates are kept.
      /// </summary>
      public int Add(ConnectionDecorationDrawingObject connection)
      {
         return ConnectionList.Add(connection);
      }

      public void Remove(ConnectionDecorationDrawingObject connection)
      {
         // Removes only the first match; a connection not in the list is ignored.
         ConnectionList.Remove(connection);
      }

      /// <summary>
      /// Throws ArgumentOutOfRangeException for an index outside 0..Count-1.
      /// </summary>
      public void RemoveAt(int index)
      {
         ConnectionList.RemoveAt(index);
      }

      public void Clear()
      {
         ConnectionList.Clear();
      }
      #endregion
      #region Methods
      /// <summary>
      /// The list isn't emptied here, so a second call repeats every reconnection.
      /// </summary>
      public void FixupConnections()
      {
         for (int i=0; i < ConnectionList.Count; i++)
         {
            // Find the drawing object that should now be connected to
            ConnectionDecorationDrawingObject tmpConnection = (ConnectionDecorationDrawingObject) ConnectionList[i];
            int tmpElementTypeID = tmpConnection.StopDrawingObjectElementTypeID;
            int tmpStopDrawingObjectID = tmpConnection.StopDrawingObjectID;
            ILayerDefinition layerDefinition = Drawing.GetLayerDefinition(tmpElementTypeID);
            if (null != layerDefinition)
            {
               ICompositeDrawingObject compositeDrawingObject = layerDefinition.GetDrawingObject(tmpStopDrawingObjectID) as ICompositeDrawingObject;
               if (null != compositeDrawingObject)
               {
                  tmpConnection.ReconnectObject(compositeDrawingObject);
               }
            }
         }
      }
      #endregion
      #region Data
      ArrayList m_connectionList;
      IDrawing m_drawing;
      #endregion
      #region Properites
      IDrawing Drawing
      {
         get {return m_drawing;}
      }

      ArrayList ConnectionList
      {
         get {return m_connectionList;}
      }
      #endregion

   }
}
