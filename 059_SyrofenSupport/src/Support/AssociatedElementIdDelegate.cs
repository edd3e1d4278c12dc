namespace Syrofen.Support.Support
   {
   /// <summary>
   /// Specifies the associated element ID value that underlying commands should use when 
   /// applying associated values to each other.
   /// </summary>
   public delegate int AssociatedElementIdDelegate(int id);
   }
