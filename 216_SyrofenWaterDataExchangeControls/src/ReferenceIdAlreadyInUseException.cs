/*
 * Controls data exchange exception that also carries a string source ID and an integer
 * already-assigned ID, both set once by its constructor.
 */
namespace Syrofen.Water.DataExchange.Controls
{
   public class ReferenceIdAlreadyInUseException : ControlsDataExchangeException
   {
      public ReferenceIdAlreadyInUseException(string message, string sourceID, int alreadyAssignedID) : base(message)
      {
         SourceID = sourceID;
         AlreadyAssignedID = alreadyAssignedID;
      }

      public string SourceID { get; private set; }

      public int AlreadyAssignedID { get; private set; }
   }
}
