namespace Syrofen.Domain.LibraryObjects
{
   /// <summary>
   /// Wall reaction order
   /// </summary>
   public enum WallReactionOrder
   {
      /// <summary>
      /// zero order
      /// </summary>
      ZeroOrderType,
      /// <summary>
      /// first order
      /// </summary>
      FirstOrderType
   }

}
