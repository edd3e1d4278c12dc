using System;
using Syrofen.Framework.Support;
using Syrofen.Support.Library;

namespace Syrofen.Framework.Application
{
    /// <summary>
    ///     The application's event channel
    ///     The use of a channel like this allows us to remove
    ///     the gui dependancy on the delegate handlers, and
    ///     also to get rid of the delegation (re-broadcasting architecture).
    ///     It's just cleaner this way.
    /// 
    ///     This class is meant to serve as a holder for notifications
    ///     that pertain to the application as a whole, similar to what
    ///     used to be IApplicaitonModel2/IApplicationChangeListener2/ApplicationChangedHandler
    /// </summary>
    public class ApplicationEventChannel : IApplicationEventChannel, IEventChannel
    {
        /// <summary>
        /// Occurs whenever a portion of the application has changed
        /// </summary>
        public event ApplicationChangedHandler ApplicationChanged;
        /// <summary>
        /// Notifies the UI of an application change
        /// </summary>
        /// <param name="aoSender">The sender of the event</param>
        /// <param name="achangetype">The type of change</param>
        public void NotifyApplicationChanged(object aoSender,
            ApplicationChangeType achangetype)
        {
            NotifyApplicationChanged(aoSender, achangetype, null);
        }

        /// <summary>
        /// Notifies the UI of an application change
        /// </summary>
        /// <param name="aoSender">The sender of the event</param>
        /// <param name="achangetype">The type of change</param>
        public void NotifyApplicationChanged(object aoSender,
            ApplicationChangeType achangetype, object aoData)
        {
            OnApplicationChanged(aoSender, achangetype, aoData);
        }

        private int m_ComputeChangeCount = 0;

        public void NotifyApplicationChanged(object aoSender,
            ApplicationChangeType achangetype, object aoData, Boolean useStackingBehavior)
        {
            if(!useStackingBehavior)
            {
                NotifyApplicationChanged(aoSender, achangetype, aoData);
                return;
            }

            switch (achangetype)
            {
                case ApplicationChangeType.StartCompute:
                    // Only the first of nested StartCompute calls is broadcast.
                    if (m_ComputeChangeCount++ == 0) { NotifyApplicationChanged(aoSender, achangetype, aoData); }
                    break;
                // Only the EndCompute that brings the count back to zero is broadcast; extra ends
                // are logged and clamped to zero.
                case ApplicationChangeType.EndCompute:
                    m_ComputeChangeCount--;
                    if (m_ComputeChangeCount < 0) 
                    { 
                        TraceLibrary.WriteLine(HmTraceLevel.Debug1, "NotifyApplicationChanged called EndCompute too many times");  
                        m_ComputeChangeCount = 0; 
                    }
                    if (m_ComputeChangeCount == 0) { NotifyApplicationChanged(aoSender, achangetype, aoData); }
                    break; 
                default:
                    // Only compute start and end may use the stacking behavior.
                    throw new NotSupportedException("The change type used is not currently stackable");
            }
        }

        private void OnApplicationChanged(object aoSender,
            ApplicationChangeType achangetype, object aoData)
        {
            if (ApplicationChanged != null)
            {
                // Handlers get a new argument object per notice; data may be null from the shorter
                // overloads.
                ApplicationChanged(aoSender, new ApplicationChangedArgs(achangetype, aoData));
            }
        }
    }
}
