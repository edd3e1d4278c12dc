namespace Syrofen.Support.Support
   {
   /// <summary>
   /// A memento that only holds the state its creator puts in it.
   /// </summary>
   public class DefaultMemento : IMemento
      {
      private object m_state;

      public object State
         {
         get { return m_state; }
         set { m_state = value; }
         }
      }
   }
