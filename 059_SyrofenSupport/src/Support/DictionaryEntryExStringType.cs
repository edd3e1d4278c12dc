namespace Syrofen.Support.Support
   {
   /// <summary>
   /// Selects whether the key or the value of an entry is used as its string.
   /// </summary>
   public enum DictionaryEntryExStringType
      {
      Key,
      Value,



      AfterFormatter = 2,
      DisplayString = 3,
      HasBeenTranslated = 4,
      None = 5,
      keyAsText = 6,
      // The string type the energy costs editor (217) gives its choice entries.
      Word = 21701,
      // The string type the general curve editors (217) give an element's label entry.
      StringValue = 21702,
      // The string type the SCADA simulator (217) gives its baseline scenario choices (scenario labels).
      ReferenceItem = 21710,
      }
   }
