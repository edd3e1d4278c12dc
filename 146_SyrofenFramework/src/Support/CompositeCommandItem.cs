using Syrofen.Support.Support;

namespace Syrofen.Framework.Support
{
   /// <summary>
   /// CompositeCommandItem might better be called 
   /// SubmenuCommandItem.  Passed to CommandRegistry,
   /// the CommandItems within this composite name will
   /// be contained in submenus.  There could even be
   /// submenus of submenus if CompositeCommandItems
   /// contain CompositeCommandItems.
   /// </summary>
   public class CompositeCommandItem : CommandItem, ICompositeCommandItem
   {
      public CompositeCommandItem(string alabel, CommandItemCollection acommandItems) 
         : this(alabel)
      {
         // The passed collection replaces the empty default, so null here leaves CommandItems
         // null.
         m_commandItems = acommandItems;
      }

      public CompositeCommandItem(string alabel) : base(alabel)
      {

      }

      public CommandItemCollection CommandItems
      {
         get
         {
            return m_commandItems;
         }
      }

      /// <summary>
      /// Items built with only a label start with an empty submenu collection rather than null.
      /// </summary>
      private CommandItemCollection m_commandItems = new CommandItemCollection();
   }
}
