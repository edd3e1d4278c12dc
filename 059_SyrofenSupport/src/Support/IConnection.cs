/*
 * Declares only CloseConnection, a void method with no arguments.
 */
namespace Syrofen.Support.Support
   {
   public interface IConnection
      {
      void CloseConnection ();
      }
   }
