using System.Collections.Generic;

namespace Bentley.Map.Mobile.Shared
{
    /// <summary>
    /// Holds counts of notable events encountered during publishing. 
    /// A notable event is defined as execiting a code path that determines the success or failure of publishing
    /// a profile in any aspect that could appear in the generated database or in the structure of the accompanying project.
    /// </summary>
    public class Counters
    {          
        /// <summary>
        /// Process-wide and unsynchronized: counts persist across publishing runs until Reset, and
        /// concurrent Increment calls on the same name can race.
        /// </summary>
        private static Dictionary<string, long> s_counters = new Dictionary<string,long>();

        /// <summary>Records the occurrence of a published event, incrementing the count of occcurrences of such events.</summary>
        public static void Increment(string name)
        {
            // A missing name starts from zero, so the first Increment stores 1.
            long currentValue = 0;
            if (s_counters.TryGetValue(name, out currentValue))
            {
                // Remove then Add replaces the entry, since Add throws on a duplicate key.
                s_counters.Remove(name);
            }
            currentValue++;
            s_counters.Add(name, currentValue);
        }

        /// <summary>Undoes the action taken by Increment.  Useful when a higher level event is 
        /// ultimately determined to be successful although a lower level failed.</summary>
        public static void Decrement(string name)
        {
            // Decrementing a name never incremented stores -1; counts are not clamped at zero.
            long currentValue = 0;    
            if (s_counters.TryGetValue(name, out currentValue))
            {
                s_counters.Remove(name);
            }
            currentValue--;
            s_counters.Add(name, currentValue);
        }

        /// <summary> Obtains the current numbers of notable events of the indicated name. </summary>
        public static long GetCount(string name)
        {
            long currentValue = 0;

            // Unknown names report zero rather than throwing.
            if (!s_counters.TryGetValue(name, out currentValue))
            {
                currentValue = 0;
            }
            return currentValue;
        }
 
        /// <summary>Erases the current value held for the indicated notable event class. </summary>
        public static void Reset(string name)
        {
            // Resetting an unknown name is a no-op.
            long currentValue = 0;
            if (s_counters.TryGetValue(name, out currentValue))
            {
                s_counters.Remove(name);
            }
        }
    }
}
