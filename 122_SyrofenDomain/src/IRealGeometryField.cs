using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain
{
   /// <summary>
   /// Interface for working with geometry fields.
   /// </summary>
   public interface IRealGeometryField : IField
   {
      /// <summary>
      /// Gets the WKB geometry stream.
      /// </summary>
      /// <param name="id">Domain element unique identifier.</param>
      /// <returns>WKB geometry stream.</returns>
      byte[] GetGeometry(int id);

      /// <summary>
      /// Sets the WKB geometry on a domain element. If the domain element with the argument id does not exist, a new
      /// one will be created.
      /// </summary>
      /// <param name="id">The Unique ID for the domain element that represents the geometry object</param>
      /// <param name="bytes">The WKB geometry stream</param>
      void SetGeometry(int id, byte[] bytes);

      /// <summary>
      /// Gets the unit system in which the geometry being passed in is stored.
      /// </summary>
      UnitSystem StorageUnitSystem { get; }

      /// <summary>
      /// Gets the unit system in which the geometry being passed in is an external view of.
      /// </summary>
      UnitSystem WorkingUnitSystem { get; set; }
   }
}
