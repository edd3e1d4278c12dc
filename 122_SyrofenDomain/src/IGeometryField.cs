using Syrofen.Support.Support;

namespace Syrofen.Domain
{
   /// <summary>
   /// Field that holds geometry. Its flag controls whether setting a point refreshes the bounding
   /// box.
   /// </summary>
   public interface IGeometryField : IField
   {
      /// <summary>
      /// This field will set the flag to update the Geometry Point Field Classes Bounding Box implementation.
      /// The application level Geometry Point object being passed can contain a a custom geometry object.
      /// </summary>
      bool ShouldUpdateBoundingBox{ get; set; }
   }
}
