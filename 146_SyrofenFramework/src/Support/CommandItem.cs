/*
 * Describes one menu or toolbar entry: label, tooltip, image index, shortcut and check state, plus
 * the command that Execute runs. Checked and Enabled each keep either a fixed bool or a delegate
 * in one object field, so an item can hold a static state or work it out on every read. Whichever
 * setter ran last decides which one is used.
 */
using System;

using Syrofen.Support.Support;

namespace Syrofen.Framework.Support
{
   /// <summary>
   /// Provides an ICommandItem implementation.  This class is used within 
   /// a collection of CommandItems and passed to
   /// CommandRegistry to get a list of available commands.
   /// </summary>
   public class CommandItem : ICommandItem
   {
      public CommandItem(string alabel, SimpleCommand acommand) : this (alabel)
      {
         m_command = acommand;
      }

      public CommandItem(string alabel, string atooltip, int aimageindex, SimpleCommand acommand) : this(alabel, acommand)
      {
         m_toolTip = atooltip;
         m_imageIndex = aimageindex;
      }

      public CommandItem(string alabel)
      {
         m_label = alabel;
      }

      public static CommandItem Separator
      {
         get
         {
            // Each call returns a new item labelled "-" with no command.
            return new CommandItem("-");
         }
      }

      public bool Checked
      {
         get
         {
            // A delegate is invoked on every read, so the value follows the current state;
            // otherwise the stored bool is unboxed. Setting Checked replaces any delegate set
            // through CheckedDelegate.
            if (m_objectChecked is Delegate)
            {
               return ((SimpleBooleanDelegate) m_objectChecked)();
            }
            else
            {
               return (bool) m_objectChecked;
            }
         }

         set
         {
            m_objectChecked = value;
         }
      }

      public SimpleBooleanDelegate CheckedDelegate
      {
         set
         {
            m_objectChecked = value;
         }
      }

      public SimpleCommand Command
      {
         set
         {
            m_command = value;
         }
      }

      public bool DefaultItem
      {
         get
         {
            return m_defaultItem;
         }

         set
         {
            m_defaultItem = value;
         }
      }

      public bool Enabled
      {
         get
         {
            // Starts as true and works like Checked; setting Enabled drops any EnabledDelegate.
            if (m_objectEnabled is Delegate)
            {
               return ((SimpleBooleanDelegate) m_objectEnabled)();
            }
            else
            {
               return (bool) m_objectEnabled;
            }
         }

         set
         {
            m_objectEnabled = value;
         }
      }

      public SimpleBooleanDelegate EnabledDelegate
      {
         set
         {
            m_objectEnabled = value;
         }
      }

      public int Id
      {
         // Nothing in this class assigns m_id, so every instance reports -1.
         get
         {
            return m_id;
         }
      }

      public int ImageIndex
      {
         get
         {
            return m_imageIndex;
         }

         set
         {
            m_imageIndex = value;
         }
      }

      public string Label
      {
         get
         {
            return m_label;
         }

         set
         {
            m_label = value;
         }
      }

      public bool RadioCheck
      {
         get
         {
            return m_radioCheck;
         }

         set
         {
            m_radioCheck = value;
         }
      }

      public int Shortcut
      {
         get
         {
            return m_shortcut;
         }

         set
         {
            m_shortcut = value;
         }
      }

      public string ToolTip
      {
         get
         {
            return m_toolTip;
         }

         set
         {
            m_toolTip = value;
         }
      }

      public void Execute()
      {
         // Needs a command from a constructor or from the Command setter. Items built with only a
         // label, such as Separator, have none and throw NullReferenceException here.
         m_command.Execute();
      }

      public void Execute(object aobject)
      {
         m_command.Execute(aobject);
      } 
   
      private int m_id = -1;
      private int m_imageIndex = -1;
      /// <summary>
      /// Each holds a boxed bool or a SimpleBooleanDelegate, and the getters tell them apart by
      /// testing for Delegate.
      /// </summary>
      private object m_objectChecked  = false;
      private object m_objectEnabled = true;
      private bool m_defaultItem = false;
      private bool m_radioCheck = false;
      private int m_shortcut = -1;

      private string m_label;
      private string m_toolTip;

      private SimpleCommand m_command;
   }
}
