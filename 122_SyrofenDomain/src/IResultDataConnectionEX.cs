using Syrofen.Support.Support;

namespace Syrofen.Domain
{
   /// <summary>
   /// Represents extra functionality specific to time value data.
   /// </summary>
   public interface IResultDataConnectionEX
   {
      /// <summary>
      /// Reports whether this element has hydraulic results in the given scenario.
      /// </summary>
      bool HasHydraulicResults(int elementId, int scenarioID);
   }
}
