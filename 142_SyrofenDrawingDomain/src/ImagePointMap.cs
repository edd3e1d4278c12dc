using System;

namespace Syrofen.Drawing.Domain
{
    /// <summary>
    /// Implementation of a point pair between the Image's world coordinates and 
    /// pixel coordinates.
    /// </summary>
    [Serializable]
   public class ImagePointMap : IImagePointMap, ICloneable
   {
      private double m_imageX;
      private double m_imageY;
      private double m_worldX;
      private double m_worldY;

      /// <summary>
      /// Default ctor.
      /// </summary>
      public ImagePointMap()
      {
         // All four coordinates start at zero, so a default pair maps pixel origin to world
         // origin.
         m_imageX = 0.0;
         m_imageY = 0.0;
         m_worldX = 0.0;
         m_worldY = 0.0;
      }

      /// <summary>
      /// Overload ctor for ImagePointMap
      /// </summary>
      /// <param name="imageX">X Coordinates of the Pixel</param>
      /// <param name="imageY">Y Coordinates of the Pixel</param>
      /// <param name="worldX">Associate X Coordinates in world points</param>
      /// <param name="worldY">Associate Y Coordinates in world points</param>
      public ImagePointMap(double imageX, double imageY, double worldX, double worldY)
      {
         m_imageX = imageX;
         m_imageY = imageY;
         m_worldX = worldX;
         m_worldY = worldY ;
      }

      /// <summary>
      /// Clone the current <see cref="ImagePointMap"/>.
      /// </summary>
      /// <returns>A clone of the <see cref="ImagePointMap"/></returns>
      public object Clone()
      {
           // The four doubles are copied by value, so the clone shares no state with the source
           // and can be edited freely.
           return new ImagePointMap(m_imageX, m_imageY, m_worldX, m_worldY);
      }

      /// <summary>
      /// X Coordinates of the Pixel.
      /// </summary>
      public double ImageX
      {
         get
         {
            return m_imageX;
         }
         set
         {
            m_imageX = value;
         }
      }

      /// <summary>
      /// Y Coordinates of the Pixel.
      /// </summary>
      public double ImageY
      {
         get
         {
            return m_imageY;
         }
         set
         {
            m_imageY = value;
         }
      }

      /// <summary>
      /// Associate X Coordinates in world points
      /// </summary>
      public double WorldX
      {
         get
         {
            return m_worldX;
         }
         set
         {
            m_worldX = value;
         }
      }

      /// <summary>
      /// Associate Y Coordinates in world points
      /// </summary>
      public double WorldY
      {
         get
         {
            return m_worldY;
         }
         set
         {
            m_worldY = value;
         }
      }
   }
}
