/*
 * Turns IProgressIndicator calls made by long-running work into events and a percentage that a
 * display can follow. Tasks live in a Tasks list the caller must assign, TaskIndex selects the
 * current task, and TaskStep counts its completed steps. BeginTask sets a task's step total and
 * resets the count, IncrementStep recomputes the 0–100 percentage, and Done raises
 * ProcessFinished.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Frameworks
{
   /// <summary>
   /// Class wraps a progress indicator that implements <see cref="IProgressIndicator"/> and serves as a progress indicator that can be used by EyeCandy.
   /// </summary>
   public partial class EyeCandyProgressIndicatorWrapper : IProcessInProgress, INamable, ILabeled, IProgressIndicator
   {
      /// <summary>
      /// Occurs when a process is started.
      /// </summary>
      public event EventHandler ProcessStarted;

      /// <summary>
      /// Raises the <see cref="ProcessStarted"/> event.
      /// </summary>
      private void OnProcessStarted()
      {
         ProcessStarted?.Invoke(this, EventArgs.Empty);
      }

      /// <summary>
      /// Occurs when a process is finished successfully.
      /// </summary>
      public event EventHandler ProcessFinished;

      /// <summary>
      /// Raises the <see cref="ProcessFinished"/> event.
      /// </summary>
      private void OnProcessFinished()
      {
         ProcessFinished?.Invoke(this, EventArgs.Empty);
      }

      /// <summary>
      /// Occurs when a process is updated.
      /// </summary>
      public event EventHandler ProcessUpdated;

      /// <summary>
      /// Raises the <see cref="ProcessUpdated"/> event.
      /// </summary>
      private void OnProcessUpdated()                            
      {
         ProcessUpdated?.Invoke(this, EventArgs.Empty);
      }

      public event ExceptionEventHandler ProcessFailed;

      public int ProgressValue { get; set; }

      public string ProgressDescription
      {
         get
         {
            // With no current task the description is empty, and a single task shows only its
            // label. Otherwise the template gets the one-based position, the total and the label,
            // so index 1 of 3 tasks gives 2 and 3.
            if (Task == null)
               return "";
            if (Tasks.Count == 1)
               return Task.Label;
            return TextManager.Current["TaskOfTotalProgressStatus", (TaskIndex + 1).ToString(), Tasks.Count.ToString(), Task.Label];
         }
         set
         {
            // Writes with no current task are dropped; otherwise they rename the current task.
            if (Task == null)
               return;
            Task.Label = value;
         }
      }

      public bool AllowCancel { get; set; }

      /// <summary>
      /// Cancels the process.
      /// </summary>
      /// <param name="sender">The sender.</param>
      /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
      public void CancelProcess(object sender, EventArgs e)                                                                                    
      {
         ((IProgressIndicator)this).IsAborted = true;
      }

      #region IProcess Members

      public string Name
      {
         get
         {
            return "EyeCandyProgressIndicatorWrapper";
         }
      }

      public string Label { get; set; }

      #endregion

      #region IProgressIndicator Members

      System.Collections.ArrayList IProgressIndicator.Tasks { get; set; }

      ProgressIndicatorTask IProgressIndicator.Task
      {
         get
         {
            // A null Task covers both an index of -1 and one past the last task. Tasks itself must
            // already be assigned or this throws.
            if (TaskIndex == -1 || TaskIndex >= ((IProgressIndicator)this).Tasks.Count)
               return null;
            return ((IProgressIndicator)this).Tasks[TaskIndex] as ProgressIndicatorTask;
         }
      }

      bool IProgressIndicator.IsAborted { get; set; }

      /// <summary>
      /// The cancel caption is ignored; only CanCancel is forwarded, to AllowCancel.
      /// </summary>
      string IProgressIndicator.CancelText
      {
         set
         {
         }
      }

      bool IProgressIndicator.CanCancel
      {
         set
         {
            AllowCancel = value;
         }
      }

      ProgressIndicatorTask IProgressIndicator.AddTask(string label)
      {
         // New tasks start with zero steps until BeginTask sizes them, and adding one does not
         // change the current task.
         ProgressIndicatorTask task = new(label, 0);
         ((IProgressIndicator)this).Tasks.Add(task);
         return task;
      }

      void IProgressIndicator.BeginTask(int numsteps)
      {
         ((IProgressIndicator)this).Task.Steps = numsteps;
         // Resetting the count here makes a task's progress start from zero even if it is begun
         // again.
         TaskStep = 0;
         OnProcessUpdated();
      }

      void IProgressIndicator.Done()
      {
         OnProcessFinished();
      }

      void IProgressIndicator.EndTask()
      {
      }

      void IProgressIndicator.IncrementStep()
      {
         int progressValue = ProgressValue;

         TaskStep += 1;

         ProgressValue = GetProgressValue();

         // ProcessUpdated fires only when the whole-number percentage changes, so a 1000-step task
         // raises about 100 updates rather than 1000.
         if (ProgressValue != progressValue)
            OnProcessUpdated();
      }

      void IProgressIndicator.IncrementTask()
      {
         TaskIndex += 1;

         if (TaskIndex == 0)
            OnProcessStarted();
      }

      void IProgressIndicator.Refresh()
      {
         OnProcessUpdated();
      }
      #endregion

      private ProgressIndicatorTask Task
      {
         get
         {
            return ((IProgressIndicator)this).Task;
         }
      }

      private System.Collections.ArrayList Tasks
      {
         get
         {
            return ((IProgressIndicator)this).Tasks;
         }
      }

      private int GetProgressValue()
      {
         if (Task == null || Task.Steps == 0)
            return 0;
         // The result is truncated, so 1 of 3 steps gives 33, and a TaskStep past Steps yields
         // values above 100. Zero steps returns 0 rather than dividing by zero.
         return (int)((TaskStep / ((double)Task.Steps)) * 100);
      }

      private int TaskIndex { get; set; }

      private int TaskStep { get; set; }
   }
}
