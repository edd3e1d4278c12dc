/*
 * Lets an object carry a line number that can be read and set.
 */
namespace Syrofen.Water.DataExchange.Controls
{
   public interface ILineInfo
   {
      int LineNumber
      {
         get; set;
      }
   }
}
