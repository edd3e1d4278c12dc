/*
 * Carries a calculation's progress count and time value to event handlers, both fixed at
 * construction and read-only, plus an IsCancelled flag that starts false and is the only member a
 * receiver can change, so the raiser can read it back afterwards.
 */
namespace Syrofen.Calculations.GVFSolver
{
   using System;
  
   public class GVFCalculationProgressEventArgs : EventArgs
   {
      public GVFCalculationProgressEventArgs(int progress, double time)
      {
         m_intProgress = progress;
         m_doubleTime  = time;
      } 

      public int Progress
      {
         get
         {
            return m_intProgress;
         }
      }

      public double Time
      {
         get
         {
            return m_doubleTime;
         }
      }

      public bool IsCancelled
      {
         get
         {
            return m_boolIsCancelled;
         }
         set
         {
            m_boolIsCancelled = value;
         }
      }

      private int m_intProgress;
      private double m_doubleTime;
      private bool m_boolIsCancelled;
   }
}
