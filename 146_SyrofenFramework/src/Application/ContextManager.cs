/*
 * Holds one process-wide feature-tracking context as a Guid and copies each change into
 * DomainElementChangeLogger.CurrentContext; while it is locked, both setting and resetting are
 * ignored.
 */
using System;
using Syrofen.Domain.DataObjects.Log;

namespace Syrofen.Framework.Application
{
    public static class ContextManager
    {
        private static bool ContextLocked { get; set; }

        /// <summary>
        /// The logger receives this starting value only after the first successful set.
        /// </summary>
        private static Guid? m_context = FeatureTrackingGUIDs.GeneralEditing;
        public static Object Context
        {
            get { return m_context; }
            set
            {
                if (ContextLocked)
                {
                    return;
                }
                // Null and non-Guid values are ignored silently.
                if (value != null && value is Guid)
                {
                    m_context = (Guid?)value;
                    DomainElementChangeLogger.CurrentContext = m_context;
                }
            }
        }

        public static void ResetContext()
        {
            if (ContextLocked) return;

            Context = FeatureTrackingGUIDs.GeneralEditing;
        }

        public static void LockContext()
        {
            ContextLocked = true;
        }

        public static void UnlockContext()
        {
            ContextLocked = false;
        }
    }
}
