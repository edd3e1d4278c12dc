namespace Syrofen.Support.Support
   {
   /// <summary>
   /// Symbol style for display; None is the default.
   /// </summary>
   public enum SymbolStyle
      {
      None, 
      CAD, 
      GIS
      }
   }
