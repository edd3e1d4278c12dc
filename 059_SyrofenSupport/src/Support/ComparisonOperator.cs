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
      BeginsWith, Equal = EqualTo,

      // Other names the callers use for the members above.
      None = NoOperator, NotEqual = NotEqualTo, GreaterThanOrEqual = GreaterThanOrEqualTo, LessThanOrEqual = LessThanOrEqualTo, Like = Contains, NumberEqual = EqualTo,
      Equals = EqualTo, NotEquals = NotEqualTo, Less = LessThan, Greater = GreaterThan, LessEquals = LessThanOrEqualTo, GreaterEquals = GreaterThanOrEqualTo,
      LikeOrienceSqlWhereClause = Contains,

      // Text that ends with the value (BeginsWith is the other end).
      RightLike = 100,
      Between = 101,
      EndsWith = 102,
      NotBetween = 103,
      }
   }
