namespace Syrofen.Domain
{
   /// <summary>
   /// Engine that can be handed a result data connection factory; write-only.
   /// </summary>
   public interface INumericalEngineWithResultDataConnectionFactory
   {
      IResultDataConnectionFactory ResultDataConnectionFactory
      {
         set;
      }
   }
}
