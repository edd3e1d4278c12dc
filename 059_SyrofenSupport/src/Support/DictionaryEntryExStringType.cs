namespace Syrofen.Support.Support
   {
   /// <summary>
   /// Selects whether the key or the value of an entry is used as its string.
   /// </summary>
   public enum DictionaryEntryExStringType
      {
      Key,
      Value,



      }
   }
