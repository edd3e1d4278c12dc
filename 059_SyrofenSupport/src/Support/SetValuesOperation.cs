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
      Subtract,


      // Names of the global edit operations for the members above, and the two that have no other
      // member: add a percentage, and set values over a range.
      AdditivePercent = 100, Range = 101,
      // Operations on a whole array that the water model's graph fields (138) take: set it, set it and
      // tell the listeners, or replace it and drop the values that were set one at a time.
      SetEntireArray = 102, SendEvent = 103, Modify = 104,
      // 202's storm event library depth table sets its evenly spaced time column to a new number of rows.
      ArrayLength = 202
      }
   }
