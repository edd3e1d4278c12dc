/*
 * Keeps one monitor object per thread ID in a static dictionary, created on first request, with
 * lookups and inserts done inside a native critical section allocated through Module1. Each
 * monitor holds a settable running total, a list of timestamped start/finish events, a map from
 * integer node index to an accumulated value, and a stack of long values, all reached through its
 * properties. FinalCleanup frees the section and drops the dictionary, so the next GetInstance
 * call builds both again and hands out new, empty monitors.
 */
using System;
using System.Collections.Generic;

namespace Syrofen.Calculations.Pressure.Domain
{
    internal class FireFlowPerformanceMonitor
    {
        #region Instance Management

        private static Dictionary<int, FireFlowPerformanceMonitor> s_instanceMap;
        private static IntPtr s_instanceMapCS;

        /// <summary>
        /// Returns the one monitor registered for threadId, creating it on first request; calls
        /// with 7, 7 and then 8 create two monitors and return the same object for both 7s.
        /// </summary>
        public static FireFlowPerformanceMonitor GetInstance(int threadId)
        {
            // The handle and the dictionary are set up lazily, on the first call and again on the
            // first call after FinalCleanup has reset both fields.
            if (s_instanceMapCS == IntPtr.Zero)
            {
                s_instanceMapCS = CreateCS();
            }

            if (s_instanceMap == null)
            {
                s_instanceMap = new Dictionary<int, FireFlowPerformanceMonitor>();
            }

            unsafe
            {
                Module1.EnterCriticalSection((_RTL_CRITICAL_SECTION*)s_instanceMapCS.ToPointer());
                // The check, add and fetch all run while the section is held, so callers that
                // enter it with the same threadId get one instance.
                if (!s_instanceMap.ContainsKey(threadId))
                {
                    s_instanceMap.Add(threadId, new FireFlowPerformanceMonitor(threadId));
                }
                FireFlowPerformanceMonitor fireFlowPerformanceMonitor = s_instanceMap[threadId];
                Module1.LeaveCriticalSection((_RTL_CRITICAL_SECTION*)s_instanceMapCS.ToPointer());

                return fireFlowPerformanceMonitor;
            }
        }

        public static void FinalCleanup()
        {
            // DeleteCS frees the native section and zeroes the field, which is what makes the next
            // GetInstance call allocate a new one.
            DeleteCS(ref s_instanceMapCS);
            // Monitors already handed out keep working; only the registry forgets them.
            s_instanceMap = null;
        }

        private FireFlowPerformanceMonitor(int threadId)
        {
            // Stored unsigned while the dictionary key stays signed, so a negative threadId
            // becomes a large unsigned value here.
            m_threadId = (uint)threadId;
            m_totalElapsedTime = 0;
            m_eventDataList = new List<EventData>();
            m_ffNodeIndexToTotalElapsedTimeMap = new Dictionary<int, ulong>();
            m_timeStack = new Stack<long>();
        }

        #endregion

        #region Properties

        public UInt32 ThreadID
        {
            get
            {
                return m_threadId;
            }
        }

        public UInt64 TotalElapsedTime
        {
            set
            {
                m_totalElapsedTime = value;
            }
            get
            {
                return m_totalElapsedTime;
            }
        }

        public List<EventData> EventDataList
        {
            get
            {
                return m_eventDataList;
            }
        }

        public Dictionary<int, UInt64> FFNodeIndexToTotalElapsedTimeMap
        {
            get
            {
                return m_ffNodeIndexToTotalElapsedTimeMap;
            }
        }

        private static long PerfFreq
        {
            get
            {
                return s_perfFreq;
            }
        }

        private Stack<long> TimeStack
        {
            get
            {
                return m_timeStack;
            }
        }

        #endregion

        #region Critcial Section

        /// <summary>
        /// Allocates the structure on the unmanaged heap through Module1 and initializes it; the
        /// returned handle owns that memory until DeleteCS frees it.
        /// </summary>
        private static IntPtr CreateCS()
        {
            unsafe
            {
                _RTL_CRITICAL_SECTION* pCS = (_RTL_CRITICAL_SECTION*)(Module1.@new((uint)sizeof(_RTL_CRITICAL_SECTION)));
                Module1.InitializeCriticalSection(pCS);
                IntPtr h = new IntPtr(pCS);
                
                return h;
            }
        }

        /// <summary>
        /// Takes the handle by ref so it can zero the caller's field; a zero handle becomes a null
        /// pointer and is skipped, so calls after the first do nothing.
        /// </summary>
        private static void DeleteCS(ref IntPtr pCS)
        {
            unsafe
            {
                _RTL_CRITICAL_SECTION* _pCS = (_RTL_CRITICAL_SECTION*)pCS.ToPointer();
                if (_pCS != null)
                {
                    Module1.DeleteCriticalSection(_pCS);
                    Module1.delete(_pCS);
                    pCS = IntPtr.Zero;
                }
            }
        }

        #endregion

        #region Data Monitoring

        #region Data structures

        /// <summary>
        /// A mutable struct: setting Timestamp or Type on an element read from EventDataList
        /// changes only that copy, not the list entry.
        /// </summary>
        public struct EventData
        {
            private DateTime m_timestamp;
            private EventType m_type;

            public EventData(DateTime timestamp, EventType type)
            {
                m_timestamp = timestamp;
                m_type = type;
            }

            public DateTime Timestamp
            {
                set
                {
                    m_timestamp = value;
                }
                get
                {
                    return m_timestamp;
                }
            }

            public EventType Type
            {
                set
                {
                    m_type = value;
                }
                get
                {
                    return m_type;
                }
            }
        };

        public enum EventType
        {
            StartingRun = 0,
            FinishedRun
        };

        #endregion

        private UInt32 m_threadId;
        private UInt64 m_totalElapsedTime;
        private List<EventData> m_eventDataList;
        private Dictionary<int, UInt64> m_ffNodeIndexToTotalElapsedTimeMap;
        /// <summary>
        /// Static, so a single value is shared by every monitor and read through PerfFreq.
        /// </summary>
        private static long s_perfFreq;
        private Stack<long> m_timeStack;
        #endregion
    }
}
