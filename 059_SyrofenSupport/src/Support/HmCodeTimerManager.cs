using System;
using System.Collections;
using System.Collections.Specialized;

namespace Syrofen.Support.Support
{
    /// <summary>
    /// This is a process-wide registry of named groups. Each group maps to an output file and to a
    /// list of timers that write to it. No locking is done here.
    /// </summary>
    public sealed class HmCodeTimerManager
    {
        static HmCodeTimerManager m_instance = new HmCodeTimerManager();
        Hashtable m_groupNameToTimerListMap = new Hashtable();
        /// <summary>
        /// StringDictionary compares keys without regard to case, while the Hashtable is
        /// case-sensitive. A group name must be spelled with the same casing in every call for both
        /// maps to match.
        /// </summary>
        StringDictionary m_groupNameToFilenameMap = new StringDictionary();


        private HmCodeTimerManager()
        {
        }

        /// <summary>
        /// Gets the singleton instance of the code timer manager.
        /// </summary>
        public static HmCodeTimerManager Current
        {
            get { return m_instance; }
        }

        /// <summary>
        /// Gets the list of code timer objects for the group name given.
        /// </summary>
        public IList this[string groupName]
        {
            get
            {
                if (!m_groupNameToTimerListMap.Contains(groupName))
                {
                    return null;
                }

                // This returns the stored list itself, so changes made through it affect the
                // group. The result is null for a group that was added but has no timers yet.
                return (ArrayList)m_groupNameToTimerListMap[groupName];
            }
        }

        
        /// <summary>
        /// Adds a new group of code timer objects to this collection.
        /// A group is a text file that represents where output results will be written to,
        /// along with an associated name.
        /// If a group name already exists, it is updated with a new filename.
        /// </summary>
        /// <param name="groupName">The name of the group.</param>
        /// <param name="filename">The file where output results will be written.</param>
        public void AddGroup(string groupName, string filename)
        {
            // Timers already created keep the filename they were built with. Only later AddTimer
            // calls use the new one.
            if (m_groupNameToFilenameMap.ContainsKey(groupName))
            {
                m_groupNameToFilenameMap[groupName] = filename;
            }
            else
            {
                m_groupNameToFilenameMap.Add(groupName, filename);
            }
        }

        /// <summary>
        /// Adds a new timer to a group.  
        /// The new timer is added to group if it exists, if it doesn't then no timer is added.
        /// </summary>
        /// <param name="groupName">Group name.</param>
        public HmCodeTimer AddTimer(string groupName)
        {
            return AddTimer(groupName, null);
        }

        /// <summary>
        /// Adds a new timer to a group.  
        /// The new timer is added to group if it exists, if it doesn't then no timer is added.
        /// </summary>
        /// <param name="groupName">Group name.</param>
        public HmCodeTimer AddTimer(string groupName, string logMessage)
        {
            // An unknown group yields null rather than an exception.
            if (!m_groupNameToFilenameMap.ContainsKey(groupName))
            {
                return null;
            }

            // The timer starts counting on construction.
            HmCodeTimer diag = new HmCodeTimer(m_groupNameToFilenameMap[groupName], logMessage != null ? logMessage : string.Empty);

            if (m_groupNameToTimerListMap.Contains(groupName) == false)
            {
                // The timer list is created on the first AddTimer for the group.
                m_groupNameToTimerListMap.Add(groupName, new ArrayList());
            }

            ArrayList diagList = (ArrayList)m_groupNameToTimerListMap[groupName];
            diagList.Add(diag);

            return diag;                        
        }

        /// <summary>
        /// Flushes all results contained within the timer list associated with the group.
        /// The timer list is removed from the group list, and disposed.
        /// </summary>
        /// <param name="groupName">The name of the group.</param>
        /// <returns>The number of flushed results.</returns>
        public int FlushGroup(string groupName)
        {
            if (!m_groupNameToTimerListMap.Contains(groupName))
            {
                return 0;
            }

            ArrayList diagList = (ArrayList)m_groupNameToTimerListMap[groupName];
            int count = diagList.Count;

            // Disposing flushes each timer's cached entries to the group's file, in the order the
            // timers were added.
            for (int i = 0; i < count; i++)
            {
                 ((HmCodeTimer)diagList[i]).Dispose();
            }

            // Both the timers and the filename are removed. AddTimer returns null for this group
            // until AddGroup is called again.
            m_groupNameToTimerListMap.Remove(groupName);
            m_groupNameToFilenameMap.Remove(groupName);
            
            // This is the number of timers disposed, not the number of lines written.
            return count;
        }        
    }
}
