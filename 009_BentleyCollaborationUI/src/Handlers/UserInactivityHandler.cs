using System;
using System.Runtime.InteropServices;
using System.Timers;
using Bentley.Collaboration.UI.Globals;

namespace Bentley.Collaboration.UI.Handlers
{
    /// <summary>
    /// Two timers alternate. The inactivity timer waits out the threshold, then checks real idle
    /// time; past it, presence goes Away and a 500 ms activity poll starts, which switches back to
    /// Normal on the first sign of input.
    /// </summary>
    internal class UserInactivityHandler
    {
        #region Inactivity Handlers Setup

        /// <summary>
        /// Represents an instance of no activity
        /// </summary>
        private Timer m_inactivityTimer;

        /// <summary>
        /// Represents an instance of activity detection
        /// </summary>
        private Timer m_activityTimer;

        /// <summary>
        /// Represents an instance for the activity detection interval
        /// </summary>
        private double m_activityInterval = 500;

        /// <summary>
        /// Layout must match the Win32 LASTINPUTINFO structure: two 32-bit unsigned fields in this
        /// order.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct LASTINPUTINFO
        {
            public uint cbSize;
            public uint dwTime;
        }

        [DllImport("User32.dll")]
        static extern bool GetLastInputInfo(ref LASTINPUTINFO plii);

        /// <summary>
        /// The lock object
        /// </summary>
        private static readonly object padlock = new object();

        /// <summary>
        /// The instance object
        /// </summary>
        private static UserInactivityHandler instance = null;

        /// <summary>
        /// Gets the instance object of UserInactivityHandler
        /// </summary>
        public static UserInactivityHandler Instance
        {
            get
            {
                lock (padlock)
                {
                    if (instance == null)
                    {
                        instance = new UserInactivityHandler();
                    }

                    return instance;
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of <see cref="UserInactivityHandler"/> class
        /// </summary>
        public UserInactivityHandler()
        {
            // System.Timers.Timer raises Elapsed on thread-pool threads and repeats by default;
            // every Set method stops both timers before starting one, so only one runs at a time.
            m_inactivityTimer = new Timer();
            m_inactivityTimer.Elapsed += new ElapsedEventHandler(inactivityTimer_Elapsed);

            m_activityTimer = new Timer();
            m_activityTimer.Elapsed += new ElapsedEventHandler(activityTimer_Elapsed);
        }

        /// <summary>
        /// Updates the inactivity timers
        /// </summary>
        public void UpdateInactivityTimers()
        {
            try
            {
                // Timers run only while the user is Available with Normal show; any other
                // presence, including Away, stops both, so other statuses are left unchanged.
                if (ExpertAdvisorInformation.CurrentUser.Presence.Type == Core.Models.PresenceItemType.Available &&
                    ExpertAdvisorInformation.CurrentUser.Presence.Show == Core.Models.ShowType.Normal)
                {
                    SetInactivityTimer(ExpertAdvisorSettings.InactivityStatusChangeTimeSpan.TotalMilliseconds);
                }
                else
                {
                    StopAllTimers();
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute method UpdateInactivityTimers () in UserInactivityHandler", ex);
            }
        }

        /// <summary>
        /// Stops all running timers
        /// </summary>
        public void StopAllTimers()
        {
            try
            {
                m_inactivityTimer.Stop();
                m_activityTimer.Stop();
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute method StopAllTimers () in UserInactivityHandler", ex);
            }
        }

        /// <summary>
        /// Sets the control 'Activity' timer to detect user activity
        /// </summary>
        private void SetActivityTimer()
        {
            try
            {
                m_activityTimer.Interval = m_activityInterval;
                StopAllTimers();
                m_activityTimer.Start();
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute method SetActivityTimer () in UserInactivityHandler", ex);
            }
        }

        /// <summary>
        /// Sets the control 'Inactivity' timer to detect no activity
        /// </summary>
        /// <param name="milliseconds">The duration to take before the tick event is triggered</param>
        private void SetInactivityTimer(double milliseconds)
        {
            try
            {
                // Interval is set before the stop: a zero or negative value throws here, leaving
                // whichever timer was running untouched.
                m_inactivityTimer.Interval = milliseconds;
                StopAllTimers();
                m_inactivityTimer.Start();
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute method SetInactivityTimer () in UserInactivityHandler", ex);
            }
        }

        /// <summary>
        /// Gets the idle time in milliseconds
        /// </summary>
        /// <returns>Returns the idle time in milliseconds</returns>
        private uint GetIdleTime()
        {
            try
            {
                LASTINPUTINFO lastInputInfo = new LASTINPUTINFO();
                // cbSize must hold the struct size, 8 bytes, or the call fails.
                lastInputInfo.cbSize = (uint)Marshal.SizeOf(lastInputInfo);
                // The result is not checked; on failure dwTime stays 0 and the idle time equals
                // the tick count.
                GetLastInputInfo(ref lastInputInfo);

                // Unsigned subtraction wraps, so the result stays right when the tick count rolls
                // over about every 49.7 days: now 16, last input 4294967280 gives 32 ms.
                return ((uint)Environment.TickCount - lastInputInfo.dwTime);
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute method GetIdleTime () in UserInactivityHandler", ex);
                return 0;
            }
        }
        #endregion

        #region Inactivity Timer Events

        /// <summary>
        /// When triggered, detects that the user is still inactive and 
        /// no longer available SendPresence(ShowType.Away) to expert, call SetActivityTimer() 
        /// </summary>
        private void inactivityTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                var idleTime = GetIdleTime();

                if (idleTime >= ExpertAdvisorSettings.InactivityStatusChangeTimeSpan.TotalMilliseconds)
                {
                    ExpertAdvisorInformation.CurrentClient.SendPresence(Core.Models.ShowType.Away);

                    // Type stays Available while Show becomes Away, so a later
                    // UpdateInactivityTimers call stops both timers.
                    ExpertAdvisorInformation.CurrentUser.Presence.Type = Core.Models.PresenceItemType.Available;
                    ExpertAdvisorInformation.CurrentUser.Presence.Show = Core.Models.ShowType.Away;
                    // Assigning the same object back makes the Presence setter run after its
                    // fields changed.
                    ExpertAdvisorInformation.CurrentUser.Presence = ExpertAdvisorInformation.CurrentUser.Presence;

                    Logging.Info("You are now idle");

                    SetActivityTimer();
                }
                else
                {
                    // Input came in during the countdown, so only the remainder is waited: a
                    // 300000 ms threshold with 120000 ms idle fires again in 180000 ms.
                    SetInactivityTimer(Math.Abs(ExpertAdvisorSettings.InactivityStatusChangeTimeSpan.TotalMilliseconds - idleTime));
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute event inactivityTimer_Elapsed () in UserInactivityHandler", ex);
            }
        }

        /// <summary>
        /// When triggered, detects if user activity has occured
        /// If detected SendPresence(ShowType.Normal) to expert, call SetInactivityTimer()
        /// </summary>
        private void activityTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                var idleTime = GetIdleTime();

                if (idleTime < ExpertAdvisorSettings.InactivityStatusChangeTimeSpan.TotalMilliseconds)
                {
                    ExpertAdvisorInformation.CurrentClient.SendPresence(Core.Models.ShowType.Normal);

                    ExpertAdvisorInformation.CurrentUser.Presence.Type = Core.Models.PresenceItemType.Available;
                    ExpertAdvisorInformation.CurrentUser.Presence.Show = Core.Models.ShowType.Normal;
                    ExpertAdvisorInformation.CurrentUser.Presence = ExpertAdvisorInformation.CurrentUser.Presence;

                    Logging.Info("You are now active");

                    // Idle time is small here, so nearly the full threshold is waited: 300 ms idle
                    // against 300000 ms gives 299700 ms.
                    SetInactivityTimer(Math.Abs(ExpertAdvisorSettings.InactivityStatusChangeTimeSpan.TotalMilliseconds - idleTime));
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute event activityTimer_Elapsed () in UserInactivityHandler", ex);
            }
        }

        #endregion
    }
}
