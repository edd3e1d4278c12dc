using System;
using System.Collections.Generic;
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Drawing;
using Syrofen.Support.Storage;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Drawing
{
   public class LinePrimitiveDrawingObject : PolylineDrawingObject, ILinePrimitiveDrawingObject
   {
      private bool m_isClosed = false;
      private static int m_nextId = 1;

      public LinePrimitiveDrawingObject( int id, LayerDefinition layerDefinition )
         : base( id, layerDefinition )
      {
         // Same counter rule as in Read: an explicit ID pushes the counter past it.
         if ( m_nextId <= id )
         {
            m_nextId = id + 1;
         }
      }

      /// <summary>
      /// This constructor leaves the ID counter unchanged.
      /// </summary>
      internal LinePrimitiveDrawingObject( LayerDefinition layerDefinition )
         : base( layerDefinition )
      {
      }

      public override void MoveBy( double x, double y, int index )
      {
         GeometryPoint[] newPoint = new GeometryPoint[ this.Points.Length ];
         this.Points.CopyTo( newPoint, 0 );

         if ( index < 0 || index >= newPoint.Length )
         {
            return;
         }

         newPoint[ index ].MoveBy( x, y );

         if ( this.IsClosed )
         {
            // If this is the first point also need to move the last (closing) point
            if ( index == 0 )
            {
               newPoint[ newPoint.Length-1 ].MoveBy( x, y );
            }
            // If this is the last point also need to move the first (closing) point
            else if ( index == newPoint.Length-1 )
            {
               newPoint[ 0 ].MoveBy( x, y );
            }
         }
               
         this.Points = newPoint;
      }

      public override void MoveTo( double x, double y, int index )
      {
         GeometryPoint[] newPoint = new GeometryPoint[ this.Points.Length ];
         this.Points.CopyTo( newPoint, 0 );

         if ( index < 0 || index >= newPoint.Length )
         {
            return;
         }

         newPoint[ index ].X = x;
         newPoint[ index ].Y = y;

         if ( this.IsClosed )
         {
            // If this is the first point also need to move the last (closing) point
            if ( index == 0 )
            {
               newPoint[ newPoint.Length-1 ].X = x;
               newPoint[ newPoint.Length-1 ].Y = y;
            }
            // If this is the last point also need to move the first (closing) point
            else if ( index == newPoint.Length-1 )
            {
               newPoint[ 0 ].X = x;
               newPoint[ 0 ].Y = y;
            }
         }

         this.Points = newPoint;
      }

      public override IDrawingObjectHandle[] GetHandles()
      {
         IndexGroup currentGroup = this.CurrentIndexGroup;
         if ( currentGroup == IndexGroup.None )
         { 
            // Nothing to return
            return null;
         }
   
         GeometryPoint[] p = this.Points;

         // Fewer than two points yields no handles at all.
         if ( p.Length < 2 )
         { 
            return null;
         }

         DrawingObjectHandle[] handleList = null;
         // A closed shape with 5 points gets 4 handles, indexes 0 to 3.
         if ( this.IsClosed ) // Don't put handles at the last index if closed as it is a duplicate of the first
         {
            handleList = new DrawingObjectHandle[ p.Length-1 ];
         }
         else
         {
            handleList = new DrawingObjectHandle[ p.Length ];
         }

         for ( int i = 0; i < handleList.Length; i++ )
         {
            handleList[i] = new DrawingObjectHandle( this, p[i], i );
         }

         return handleList;
      }

      public static bool operator == ( LinePrimitiveDrawingObject lhs, LinePrimitiveDrawingObject rhs )
      {
         // If either is null, they are equal only if both are null.
         if ( ( object )lhs == null || ( object )rhs == null )
         {
            return ( ( object )lhs == null && ( object )rhs == null );
         }

         // Equality looks only at ID and ElementTypeID, so shapes with different points but the
         // same ID compare equal.
         bool isEqual = lhs.ID == rhs.ID;
         isEqual &= lhs.ElementTypeID == rhs.ElementTypeID;         

         return isEqual;
      }

      public static bool operator != ( LinePrimitiveDrawingObject lhs, LinePrimitiveDrawingObject rhs )
      {
         return !( lhs == rhs );
      }

      public override bool Equals( object obj )
      {
         // A null argument also fails this test and returns false.
         if ( !( obj is LinePrimitiveDrawingObject ) )
         {
            return false;
         }

         LinePrimitiveDrawingObject lineObj = ( LinePrimitiveDrawingObject )obj;

         return lineObj == this;
      }

      public override int GetHashCode()
      {
         return base.GetHashCode();
      }

      public bool IsClosed
      {
         get
         {     
            return m_isClosed;
         }
         set
         {
            // Without this early return, setting the same value twice would add or drop a point
            // each time.
            if ( m_isClosed == value )
            {
               return;
            }

            m_isClosed = value;

            // Resize this.Points to reflect the change that the start and endpoint are not connected
            GeometryPoint[] originalPointArray = this.Points;
            GeometryPoint[] newPointArray;

            if ( m_isClosed )
            {
               // Closing adds one slot for a copy of the first point; 4 points become 5.
               newPointArray = new GeometryPoint[ originalPointArray.Length + 1 ];

               // copy the original data over
               Array.Copy( originalPointArray, 0, newPointArray, 0, originalPointArray.Length );

               // Now duplicate the start to the end
               newPointArray[ newPointArray.Length-1 ] = newPointArray[ 0 ];
            }
            else
            {
               // Opening drops the last element, which is taken to be the closing duplicate; 5
               // points become 4.
               newPointArray = new GeometryPoint[ originalPointArray.Length - 1 ];

               // copy the original data over, doesn't copy the duplicate end point
               Array.Copy( originalPointArray, 0, newPointArray, 0, newPointArray.Length );
            }

            this.Points = newPointArray;
         }
      }
      
      public override DrawingObjectType StorageType
      {
         get
         {
            return DrawingObjectType.LinePrimitiveDrawingObject;
         }
      }

      public virtual double GetEnclosedArea()
      {
         if (!this.IsClosed)
         {
            // NaN rather than zero, so an open shape can be told apart from a closed one of zero
            // area.
            return double.NaN;
         }
         else
         {
            return MathLibrary.CalculatePolygonArea( this.Points );
         }
      }
            
      public static int NextID()
      {
         // Returns the current value and then advances it; a counter at 8 gives 8, and the next
         // call gives 9.
         int nextID = m_nextId;
         // Put the "new" Next ID in the cache for the next call to get next ID
         m_nextId++;
         return nextID;
      }

      public override void Read( IStorageReadStream astream, int aiVersion )
      {
         base.Read( astream, aiVersion );

         IStorageBinaryReadStream stream = astream as IStorageBinaryReadStream;

         // Streams older than v6_IsClosed carry no closed flag, so those shapes load as open. The
         // flag is read after the base data, in the same order Write puts it out.
         if ( aiVersion >= ( int )BaseDrawingObject.CurrentVersion.v6_IsClosed )
         {
            // The field is set directly rather than through IsClosed, so the loaded point array is
            // not resized.
            m_isClosed = stream.ReadBoolean();
         }
         else
         {
            m_isClosed = false;
         }

         // Keeps the shared counter past every loaded ID so NextID does not hand out one already
         // in use; loading ID 7 while the counter is 3 moves it to 8.
         if ( m_nextId <= m_id )
         {
            m_nextId = m_id + 1;
         }
      }

      public override void Write( IStorageWriteStream astream )
      {
         base.Write( astream );

         IStorageBinaryWriteStream stream = astream as IStorageBinaryWriteStream;

         // Must stay after the base data to match the order Read expects.
         stream.Write( IsClosed );
      }

      public override object Clone()
      {
         LinePrimitiveDrawingObject newDrawingObject = new LinePrimitiveDrawingObject( this.ID, m_layerDefinition );
         return newDrawingObject;
      }

      public override void CopyDataFromDrawingObject( IDrawingObject drawingObject )
      {
         // First call base to copy all base class stuff
         base.CopyDataFromDrawingObject( drawingObject );

         // Then clone all the class specific stuff
         LinePrimitiveDrawingObject clonedObject = drawingObject as LinePrimitiveDrawingObject;
         if ( clonedObject != null )
         {
            // The field is set directly rather than through IsClosed, so no point is added or
            // removed here.
            m_isClosed = clonedObject.IsClosed;
         }
      }
   }
}
