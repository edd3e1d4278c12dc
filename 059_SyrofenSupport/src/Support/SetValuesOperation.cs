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

      // Other names the callers use for Set.
      Replace = Set, SetEquals = Set, SetToValue = Set, SetSpecifiedFieldEqualToValue = Set,

      // Names of the global edit operations for the members above, and the two that have no other
      // member: add a percentage, and set values over a range.
      Absolute = Set, Factor = Multiply, AdditiveValue = Add,
      AdditivePercent = 100, Range = 101,
      // Operations on a whole array that the water model's graph fields (138) take: set it, set it and
      // tell the listeners, or replace it and drop the values that were set one at a time.
      SetEntireArray = 102, SendEvent = 103, Modify = 104
      }
   }
