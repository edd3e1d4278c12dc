/*
 * Defines lock kinds, and a list manager whose Add returns an int, whose Delete takes an id, and
 * which reports its supported fields.
 */
namespace Syrofen.Support.Support
   {
   public enum LockType
      {
      None,
      Optimistic,
      Pessimistic,
      Read,
      Write,
      ReadWrite
      }

   public interface IListManager
      {
      int         Add       ();
      void        Delete    (int id);
      FieldCollection SupportedFields();
      int        Count     { get ; }
      }
   }
