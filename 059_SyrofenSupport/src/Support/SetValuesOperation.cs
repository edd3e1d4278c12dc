namespace Syrofen.Support.Support
   {
   /// <summary>
   /// Operations start at 1, so zero is not a defined operation.
   /// </summary>
   public enum SetValuesOperation
      {
      Add=1,
      Divide,
      Multiply,
      Set,
      Subtract
      }
   }
