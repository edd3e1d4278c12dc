namespace Syrofen.Support.Support
   {
   /// <summary>
   /// Operator applied in a filter; NoOperator is zero, the default.
   /// </summary>
   public enum ComparisonOperator
      {
      NoOperator,
      EqualTo,
      NotEqualTo,
      GreaterThan,
      GreaterThanOrEqualTo,
      LessThan,
      LessThanOrEqualTo,
      Contains,
      BeginsWith,


      // Text that ends with the value (BeginsWith is the other end).
      RightLike = 100,
      Between = 101,
      EndsWith = 102,
      NotBetween = 103,
      }
   }
