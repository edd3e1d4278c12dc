/*
 * Tracks the progress of a long-running run and reports it to listeners through started, updated,
 * finished and failed events. Setting ProgressValue raises the started event on first use. It
 * raises an update only when the value changes or a new description is pending. Cancellation is
 * only a flag, set by CancelProcess and read through ProcessCancelled; this class does not stop
 * any work itself.
 */
using System;
using System.Windows.Forms;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.CivilStorm.Calculations.V2005_1.SWMM5.Domain
{
    public class SWMMProcess : IProcessInProgress
    {
        //
        // Events
        //
        public event ExceptionEventHandler ProcessFailed;

        public event EventHandler ProcessFinished;

        public event EventHandler ProcessStarted;

        public event EventHandler ProcessUpdated;



        //
        // Miscellaneous
        //
        public SWMMProcess( string aname, string alabel, bool allowCancel )
        {
            this.m_stringName = aname;
            this.m_stringLabel = alabel;
            this.m_boolAllowCancel = allowCancel;
        }

        /// <summary>
        /// The event-handler signature lets this method be wired directly to a cancel control's
        /// event.
        /// </summary>
        public void CancelProcess( object sender, EventArgs e )
        {
            this.m_boolProcessCancelled = true;
        }

        /// <summary>
        /// Finishing raises the event only and leaves the progress value and started flag as they
        /// are.
        /// </summary>
        public void FinishProcess()
        {
            this.OnProcessFinished();
        }

        /// <summary>
        /// Raises an update only while a description change is pending. The flag is not cleared
        /// here, so repeated calls keep raising updates until ProgressValue is next set.
        /// </summary>
        public void Refresh()
        {
            if( this.m_forceUpdate )
            {
                this.OnProcessUpdated();
            }
        }
        
        //
        // Properties
        //
        public bool AllowCancel
        {
            get { return this.m_boolAllowCancel; }
        }

        public string ProgressDescription
        {
            get { return this.m_stringProgressDescription; }
            set
            {
                this.m_stringProgressDescription = value;
                // Marks an update as pending, so the next ProgressValue set raises the event even
                // if the value is unchanged.
                this.m_forceUpdate = true;
            }
        }

        public int ProgressValue
        {
            get { return this.m_intProgressValue; }
            set
            {
                // IsProcessStarted becomes true only when a ProcessStarted handler exists, so with
                // no subscribers this check runs again on every set.
                if (!this.IsProcessStarted) 
                { 
                    this.OnProcessStarted(); 
                }
                // For example, setting 40 twice raises one update, unless ProgressDescription
                // changed in between.
                if( ( m_intProgressValue != value ) || m_forceUpdate )
                {
                    m_intProgressValue = value;
                    m_forceUpdate = false; 
                    this.OnProcessUpdated();
                }
            }
        }


        public bool ProcessCancelled
        {
            get { return this.m_boolProcessCancelled; }
        }

        public string Name
        {
            get { return this.m_stringName; }
        }

        public string Label
        {
            get { return this.m_stringLabel; }
        }


        //
        // Internal Members
        //
        private void CheckCancelled()
        {
            if (m_boolProcessCancelled)
            { 
            }
        }

        private void OnProcessStarted()
        {
            if (ProcessStarted != null)
            {
                this.IsProcessStarted = true;
                this.ProcessStarted(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Each raiser checks for subscribers first and does nothing when there are none.
        /// </summary>
        private void OnProcessFinished()
        {
            if (ProcessFinished != null)
            {
                ProcessFinished(this, EventArgs.Empty);
            }
        }

        private void OnProcessFailed(ExceptionEventArgs e)
        {
            if (ProcessFailed != null)
            {
                ProcessFailed(this, e);
            }
        }

        private void OnProcessUpdated()
        {
            if (ProcessUpdated != null)
            {
                ProcessUpdated(this, EventArgs.Empty);
            }
        }

        private bool IsProcessStarted
        {
            get { return this.m_boolIsProcessStarted; }
            set { this.m_boolIsProcessStarted = value; }
        }


        //
        // Private Members
        //
        private bool m_boolAllowCancel;
        private bool m_boolIsProcessStarted;
        private bool m_boolProcessCancelled;
        private bool m_forceUpdate;
        private int m_intProgressValue;
        private string m_stringLabel;
        private string m_stringName;
        private string m_stringProgressDescription;
    }
}
