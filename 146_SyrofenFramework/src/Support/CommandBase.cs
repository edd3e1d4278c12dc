/*
 * Base for commands: both Execute overloads do nothing until overridden, the label falls back to
 * Name (the runtime type name), and HandleExecute lets the command be used as an EventHandler that
 * ignores its sender and arguments.
 */
using Syrofen.Support.Support;
using System;


namespace Syrofen.Framework.Support
{
   /// <summary>
   /// CommandBase provides a base class for commands.
   /// </summary>
   public abstract class CommandBase : ICommand
   {      
      public CommandBase() { }

      public virtual string Label
      {
         get
         {
            // Assigning null brings back the fallback to Name on the next read.
            if (m_stringLabel == null)
            {
               m_stringLabel = Name;
            }
            return m_stringLabel;
         }

         set
         {
            m_stringLabel = value;
         }
      }

      public virtual string Name
      {
         get { return this.GetType().Name; }
      }

      public virtual void Execute()
      {

      }

      public virtual void Execute(object aobject)
      {

      }
        
      public void HandleExecute(object aobjectSender, EventArgs aea)
      {
         Execute();
      }

      public EventHandler NewExecuteEventHandler()
      {
         return new EventHandler(HandleExecute);
      }

      private string m_stringLabel;
   }
}
