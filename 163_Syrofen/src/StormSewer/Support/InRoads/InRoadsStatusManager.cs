/*
 * Wraps a cancellable progress indicator form and a status manager that reports through it. The
 * constructor creates the form for the owner window, and Show displays it. AddTask,
 * IncrementTaskStep, IncrementTask and EndTask drive the current task, and IsCanceled reports
 * whether the user aborted. Close closes the form and drops the reference, so it must be the last
 * call: every other method would then dereference null.
 */
using System;

namespace Syrofen.StormSewer.Support.InRoads
{
   public class InRoadsStatusManager
   {
      public InRoadsStatusManager( string pFileName, object pOwnerWindow)
      {
         m_pOwnerWindow = pOwnerWindow;

         // The indicator is created as a form and kept through its IProgressIndicator interface;
         // later members cast it back to Form to show, refresh and close it.
         Syrofen.Framework.Windows.Forms.Forms.ProgressIndicatorForm progressForm = new Syrofen.Framework.Windows.Forms.Forms.ProgressIndicatorForm(true, pOwnerWindow);
         m_pProgressIndicator = progressForm;
         m_pProgressIndicator.CanCancel = true;

         // The status manager shares the same indicator and is reachable only through the
         // protected Status property.
         m_pStatusManager = new Syrofen.Support.User.StatusManager( pFileName, string.Empty, m_pProgressIndicator);
      }

      public void Show ()
      {
         Syrofen.Framework.Windows.Forms.Library.FormLibrary.Show( m_pProgressIndicator as System.Windows.Forms.Form, m_pOwnerWindow );
      }

      /// <summary>
      /// A second call does nothing, because the field is already null.
      /// </summary>
      public void Close()
      {
         if (m_pProgressIndicator != null)
         {
            (m_pProgressIndicator as System.Windows.Forms.Form).Close();
            m_pProgressIndicator = null;
         }
      }

      /// <summary>
      /// Adds the task, advances to it, and begins it with the given number of steps.
      /// </summary>
      public void AddTask ( string value , int steps )
      {
         m_pProgressIndicator.AddTask( value );
         m_pProgressIndicator.IncrementTask();
         m_pProgressIndicator.BeginTask( steps );
      }

      /// <summary>
      /// Same as the overload above with one step, so IncrementTaskStep never advances such a task.
      /// </summary>
      public void AddTask ( string value )
      {
         m_pProgressIndicator.AddTask( value );
         m_pProgressIndicator.IncrementTask();
         m_pProgressIndicator.BeginTask( 1 );
      }

      /// <summary>
      /// Steps are counted only for tasks begun with more than one step.
      /// </summary>
      public void IncrementTaskStep ()
      {
         if (m_pProgressIndicator.Task.Steps > 1)
         {
            m_pProgressIndicator.IncrementStep();
         }
      }

      public void IncrementTask ()
      {
         m_pProgressIndicator.IncrementTask();
      }

      public void EndTask ()
      {
         m_pProgressIndicator.EndTask();
      }

      public void Refresh ()
      {
         (m_pProgressIndicator as System.Windows.Forms.Form).Refresh();
      }

      /// <summary>
      /// Reports IsAborted, which the user can trigger because CanCancel was set in the
      /// constructor.
      /// </summary>
      public bool IsCanceled
      {
         get
         {
            return m_pProgressIndicator.IsAborted;
         }
      }

      protected Syrofen.Support.User.IStatusManager Status
      {
         get
         {
            return m_pStatusManager;
         }
         set
         {
            m_pStatusManager = value;
         }
      }

      protected Syrofen.Support.User.IProgressIndicator Progress
      {
         get
         {
            return m_pProgressIndicator;
         }
         set
         {
            m_pProgressIndicator = value;
         }
      }

      protected System.Windows.Forms.Form ProgressForm
      {
         get
         {
            return m_pProgressIndicator as System.Windows.Forms.Form;
         }
      }

      protected object OwnerWindow
      {
         get
         {
            return m_pOwnerWindow;
         }
         set
         {
            m_pOwnerWindow = value;
         }
      }

      private Syrofen.Support.User.IProgressIndicator m_pProgressIndicator;
      private Syrofen.Support.User.IStatusManager m_pStatusManager;
      private object m_pOwnerWindow;
   }
}
