using System;
using System.Windows.Forms;
using Syrofen.Framework.Support;
using System.Diagnostics.CodeAnalysis;

namespace Syrofen.Framework.Windows.Forms.Components {
    /// <summary>
    /// Commands can be quite complex.  This menu item can be used to host commands.
    /// </summary>
    public class CommandMenuItem : TaggedMenuItem {
        /// <summary>
        /// The command is kept for the item's whole life, whichever menu holds it. Nothing in this
        /// class reads it, so the code handling the click decides how the command runs.
        /// </summary>
        private ICommandItem m_commandItem;

        /// <summary>
        /// None of the constructors sets the command, so CommandItem stays null until assigned.
        /// They only forward their arguments to TaggedMenuItem.
        /// </summary>
        public CommandMenuItem() : base() {
        }

        /// <param name="text"></param>
        public CommandMenuItem(string text) : base(text) {
        }

        /// <param name="text"></param>
        /// <param name="onClick"></param>
        public CommandMenuItem(string text, System.EventHandler onClick) : base(text, onClick) {
        }

        /// <param name="text"></param>
        /// <param name="items"></param>
        public CommandMenuItem(string text, System.Windows.Forms.MenuItem[] items) : base(text, items){
        }

        /// <param name="text"></param>
        /// <param name="onClick"></param>
        /// <param name="shortcut"></param>
        public CommandMenuItem(string text, System.EventHandler onClick, Shortcut shortcut) : base(text, onClick, shortcut) {
        }

        /// <param name="mergeType"></param>
        /// <param name="mergeOrder"></param>
        /// <param name="shortcut"></param>
        /// <param name="text"></param>
        /// <param name="onClick"></param>
        /// <param name="onPopup"></param>
        /// <param name="onSelect"></param>
        /// <param name="items"></param>
        public CommandMenuItem(System.Windows.Forms.MenuMerge mergeType, 
                                                int mergeOrder, 
                                                System.Windows.Forms.Shortcut shortcut, 
                                                string text, 
                                                System.EventHandler onClick, 
                                                System.EventHandler onPopup, 
                                                System.EventHandler onSelect, 
                                                System.Windows.Forms.MenuItem[] items) : base(mergeType,
                                                                                                             mergeOrder,
                                                                                                             shortcut,
                                                                                                             text, 
                                                                                                             onClick,
                                                                                                             onPopup,
                                                                                                             onSelect,
                                                                                                             items) {
        }

        /// <summary>
        /// Gets and sets this menu item's command item.  
        /// </summary>
        /// <remarks>
        /// This menu item maintains a reference to the command all the time—even when added to a menu.
        /// Thus, the menu item can be recycled by pointing it to different commands.
        /// </remarks>
        public ICommandItem CommandItem {
            get { return m_commandItem; }
            // Replacing or clearing the command does not change the item's text, shortcut or
            // handlers. When recycling the item, callers must update those themselves.
            set { m_commandItem = value; }
        }
    }
}
