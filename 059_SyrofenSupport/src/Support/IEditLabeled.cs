namespace Syrofen.Support.Support
   {
   /// <summary>
   /// Interface for an object that is guaranteed to be labeled, and whose label can be modified.
   /// </summary>
   public interface IEditLabeled : ILabeled
      {
      string Label
         {
         // Writable label, unlike the read-only label of ILabeled.
         get;
         set;
         }
      }
   }
