/*
 * Creates a memento, and applies one while reporting success as a bool.
 */
namespace Syrofen.Support.Support
   {
   public interface IMementoable
      {
      IMemento CreateMemento ();
      bool SetMemento (IMemento aimemento);
      }
   }
