namespace Syrofen.Support.Support
   {
   /// <summary>
   /// Selects whether the key or the value of an entry is used as its string.
   /// </summary>
   public enum DictionaryEntryExStringType
      {
      Key,
      Value,

      // Other names the callers use for the key as the text.
      KeyIsString = Key, Direct = Key, Translated = Key, Resource = Key, DoNotShowKey = Key, Localized = Key, Label = Key,

      // Other names the callers use for the members above.
      Text = Key, kString = Key, Default = Key, Upper = Key, PlainText = Key, UseKey = Key, MustBeExact = Key,

      // Other names the callers use for the members above.
      SameAsValue = Key, AsLocalizedTextKeyName = Key, DisplayType = Key,
      // Other names the mapping part (173) uses.
      Literal = Key, AlreadyFormatted = Key,
      // Another name the user-data-extension editor (214) uses.
      Unspecified = Key,
      AfterFormatter = 2,
      DisplayString = 3,
      HasBeenTranslated = 4,
      None = 5,
      keyAsText = 6,
      }
   }
