/*
 * Times repeated Start/Stop pairs by wall clock and writes their total, count, average, minimum
 * and maximum to a TextWriter. Start must come before Stop: a Stop with no pending Start does
 * nothing, and a second Start restarts the current timing.
 */
using System;
using System.IO;

namespace Bentley.EngineeringContent.Utility
{
    /// <summary>
    /// Timer.
    /// </summary>
    internal class Timer
    {
        protected string m_name;
        protected DateTime m_started;
        protected bool m_isStarted;

        /// <summary>
        /// Every count below is in DateTime ticks of 100 nanoseconds.
        /// </summary>
        protected long m_numTimings;
        protected long m_totalTicks;
        protected long m_maxTicks;
        protected long m_minTicks;

        /// <summary>
        /// Construct a Timer.
        /// </summary>
        /// <param name="name">Name of the timer.</param>
        internal Timer(string name)
        {
            m_name = name;
            m_isStarted = false;
            m_numTimings = 0;
            m_totalTicks = 0;
            m_maxTicks = 0;
            m_minTicks = 0;
        }

        /// <summary>
        /// Start a timing.
        /// </summary>
        public void Start()
        {
            m_started = DateTime.Now;
            m_isStarted = true;
        }

        /// <summary>
        /// Stop the timing and accumulate the results.
        /// </summary>
        public void Stop()
        {
            if (m_isStarted)
            {
                DateTime now = DateTime.Now;
                // For example, Start at tick 1000 and Stop at tick 1500 record 500 ticks.
                long ticks = now.Ticks - m_started.Ticks;

                // Zero marks "no timing recorded yet", so the first timing sets both the maximum
                // and the minimum.
                if (0 == m_maxTicks || ticks > m_maxTicks)
                    m_maxTicks = ticks;

                if (0 == m_minTicks || ticks < m_minTicks)
                    m_minTicks = ticks;

                m_totalTicks += ticks;
                m_numTimings++;

                // Clearing the flag makes a repeated Stop a no-op, so no timing is counted twice.
                m_isStarted = false;
            }
        }

        /// <summary>
        /// Dump statistics on the timer to the given writer for debug.
        /// </summary>
        public void Dump(TextWriter writer, string prefix)
        {
            writer.WriteLine();
            writer.WriteLine(prefix + "=================================================");
            writer.WriteLine("{0}Timer Name = {1}", prefix, m_name);

            TimeSpan totalSpan = new TimeSpan(m_totalTicks);
            writer.WriteLine("{0}    Total time = {1}", prefix, totalSpan.ToString());
            writer.WriteLine("{0}    Number of timings = {1}", prefix, m_numTimings);

            // The guard avoids a division by zero when nothing was timed. For example, 3,000,000
            // total ticks over 3 timings averages 1,000,000 ticks, which is 0.1 seconds.
            if (0 < m_numTimings)
            {
                TimeSpan averageSpan = new TimeSpan(m_totalTicks / m_numTimings);
                writer.WriteLine("{0}    Average time = {1}", prefix, averageSpan.ToString());
            }

            // With no timings, the minimum and maximum print as zero.
            TimeSpan minSpan = new TimeSpan(m_minTicks);
            writer.WriteLine("{0}    Minimum time = {1}", prefix, minSpan.ToString());

            TimeSpan maxSpan = new TimeSpan(m_maxTicks);
            writer.WriteLine("{0}    Maximum time = {1}", prefix, maxSpan);

            writer.WriteLine(prefix + "=================================================");
        }
    }
}
