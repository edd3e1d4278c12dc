using Syrofen.Support.Support;

namespace Syrofen.Domain
{
   /// <summary>
   /// Interface for refreshing the laterals for an element.
   /// </summary>
   public interface IGeometryLateralField
   {
      /// <summary>
      /// Refreshes the lateral.
      /// </summary>
      /// <param name="elementID">The element unique identifier.</param>
      void RefreshLateral(int elementID);

      /// <summary>
      /// Refreshes the laterals.
      /// </summary>
      /// <param name="valuesDic">The values dictionary.</param>
      void RefreshLaterals(IHmIDToObjectDictionary valuesDic);
   }
}
