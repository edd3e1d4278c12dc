namespace Syrofen.Support.Support
   {
   /// <summary>
   /// Specifies the element ID value that underlying commands should use when adding or updating rows in a 
   /// collection.
   /// </summary>
   public delegate int ElementIdDelegate();
   }
