namespace Syrofen.Calculations.Zendadex.Domain
{
   /// <summary>
   /// The kind the sub-network coordinator gives its notices about the pressure engine's results (the coordinator is
   /// its only caller and names no value); its value is none of the element types the other notices carry.
   /// </summary>
   public enum NotificationType
   {
      DistributionEngine = 98101
   }
}
