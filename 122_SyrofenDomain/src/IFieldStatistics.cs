namespace Syrofen.Domain
{
   #region IFieldStatistics public interface
   /// <summary>
   /// Generic interface to return an array of values based on an array of statistics types passed in.
   /// The array of values returned will be ordered by the same order the statistics types where 
   /// passed in.
   /// </summary>
   public interface IFieldStatistics
   {
      /// <summary>
      /// Gets the statistics.
      /// </summary>
      /// <param name="statTypes">The stat types.</param>
      double[] GetStatistics(StatisticType[] statTypes);
   }
   #endregion
}
