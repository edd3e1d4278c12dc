/*
 * Holds an id, a location and a scale for a color-coding legend and stores them as a storage atom.
 * Write emits the id, then the location, then the scale, and Read consumes them in that same
 * order. The order is the storage format, so both methods must change together.
 */
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Support.Storage;

namespace Syrofen.Drawing
{
   #region class ColorCodingLegendDrawingData
   internal class ColorCodingLegendDrawingObjectData : IStorageAtom, INamable
   {
      #region Construction
      /// <summary>
      /// The defaults are id -1, an empty location and a unit scale of (1,1).
      /// </summary>
      public ColorCodingLegendDrawingObjectData()
         : this(-1, GeometryPoint.Empty, new GeometryPoint(1, 1))
      {
      }

      public ColorCodingLegendDrawingObjectData(int id, GeometryPoint location, GeometryPoint scale)
      {
         m_id = id;
         m_location = location;
         m_scale = scale;
      }
      #endregion

      #region INamable Interface
      public string Name
      {
         // Every instance reports this same constant name, whatever its id.
         get { return "LayerDefinition.ColorCodingLegendDrawingObjectData"; }
      }
      #endregion

      #region IStorageAtom Interface
      public void Write(IStorageWriteStream astream)
      {
         // The cast expects a binary write stream.
         IStorageBinaryWriteStream iwriteStream = astream as IStorageBinaryWriteStream;

         iwriteStream.Write(m_id);
         iwriteStream.Write(m_location);
         iwriteStream.Write(m_scale);
      }

      public void Read(IStorageReadStream astream, int aiVersion)
      {
         // The version argument is not consulted, so all stored versions are read with this one
         // layout.
         IStorageBinaryReadStream reader = astream as IStorageBinaryReadStream;

         m_id = reader.ReadInt();
         m_location = reader.ReadGeometryPoint();
         m_scale = reader.ReadGeometryPoint();
      }
      #endregion

      #region Properties
      public int ID
      {
         get { return m_id; }
         set { m_id = value; }
      }

      public GeometryPoint Location
      {
         get { return m_location; }
         set { m_location = value; }
      }

      public GeometryPoint Scale
      {
         get { return m_scale; }
         set { m_scale = value; }
      }
      #endregion
      #region member variables
      private int m_id;
      private GeometryPoint m_location;
      private GeometryPoint m_scale;
      #endregion
   }
   #endregion
}
