namespace Syrofen.Support.Support
   {
   /// <remarks>
   /// LongText: TEXT(4096)
   /// </remarks>
   public enum FieldDataType
      {
      /// <summary>
      /// Explicit values start at 1, so zero is not a valid data type; keep the values stable.
      /// </summary>
      Integer = 1,
      Real    = 2,
      Text    = 3,
      LongText = 4,
      DateTime = 5,
      Boolean = 6,
      LongBinary = 7,
      Referenced = 8,
      Collection = 9,
      Enumerated = 10
      };

   }
