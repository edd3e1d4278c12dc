using System;
using System.Globalization;
using System.Collections.Specialized;
using System.IO;
using Syrofen.Support.Win32Api;


namespace Syrofen.Support.Support
{
    /// <summary>
    /// Diagnoses the performance (in milliseconds) of specific sections of code.
    /// </summary>
    public class HmCodeTimer : IDisposable
    {
        #region Constructors & Finalizer

        /// <summary>
        /// Initializes a new instance of <see cref="HmCodeTimer"/>. This constructor does not log the results of a diagnostic to a file.
        /// </summary>
        public HmCodeTimer() : this(null)
        {
        }

        /// <summary>
        /// Passing a null filename keeps entries in memory only. Flush then writes nothing and
        /// returns 0.
        /// </summary>
        public HmCodeTimer(string filename) : this(filename, string.Empty)
        {
        }

        /// <summary>
        /// Initializes a new instance of <see cref="HmCodeTimer"/>, allowing the ability to specify an output text file. 
        /// </summary>
        /// <param name="filename">The full path to a text file the <c>HmCodeTimer</c> will log results to.</param>
        /// <param name="logMessage">The message to include with the instance.</param>
        public HmCodeTimer(string filename, string logMessage)
        {
            long frequency;
            // The frequency is the number of performance-counter ticks per second. It is read once
            // here and used to convert every tick difference to milliseconds.
            Kernel32Dll.QueryPerformanceFrequency(out frequency);
            m_timerFrequency = frequency;
            m_fileName = filename;
            m_messageCache = new StringCollection();
            m_logMessage = logMessage;
            m_lastPauseTime = 0;
            m_totalTimePaused = 0;
            // The timer runs from construction, so the first Log measures from this point.
            Start();
        }

        /// <summary>
        /// Finalizer that is called when object is garbage collected.
        /// </summary>
        ~HmCodeTimer()
        {
            // A timer that has a filename but is never disposed still writes its cached entries
            // when it is collected.
            ReleaseResources();
        }

        #endregion

        #region Static HmCodeTimer singleton instance functions

        #region Class Static Functions

        /// <summary>
        /// Allows for resetting of the global HmCodeTimer.
        /// </summary>
        public static void InitializeGlobalInstance(string fileName, string logMessage = "")
        {
            // The previous global instance is replaced without being disposed here. Any entries it
            // has not flushed are written only through its finalizer.
            _GlobalInstance = new HmCodeTimer(fileName, logMessage);
        }

        /// <summary>
        /// Logs time with specified message.
        /// </summary>
        public static void LogInstance(string logMessage, bool newLine = false)
        {
            // The category becomes the first comma-separated field of each entry. A null category
            // interpolates as empty, which leaves a leading comma.
            string msg = $"{_Category},{logMessage}";

            // All static wrappers do nothing when no global instance exists, so instrumented code
            // can stay in place.
            if (IsInstantiated)
            {
                _GlobalInstance.Log(msg, newLine);
            }
        }

        /// <summary>
        /// Pauses the timer, which allows to leave instrumented code intact without
        /// causing performance issues when the instrumentation is not used. Call <see cref="ResumeInstance"/> to resume the timer.
        /// </summary>
        public static void PauseInstance()
        {
            if (IsInstantiated)
            {
                _GlobalInstance.Pause();
            }
        }

        /// <summary>
        /// Resumes the timer.
        /// </summary>
        public static void ResumeInstance()
        {
            if (IsInstantiated)
            {
                _GlobalInstance.Resume();
            }
        }

        /// <summary>
        /// Resets the global instance then starts the timer.
        /// </summary>
        public static void StartInstance()
        {
            if (IsInstantiated)
            {
                _GlobalInstance.Start();
            }
        }

        /// <summary>
        /// Sets the performance category "column" in the csv file.
        /// </summary>
        /// <param name="category">The name of the category for current performance log</param>
        public static void SetCategory(string category)
        {
            _Category = category;
        }

        /// <summary>
        /// Logs all time entries to disk.
        /// </summary>
        /// <returns>The number of messages that were flushed.</returns>
        public static int FlushInstance()
        {
            if (!IsInstantiated)
            {
                return 0;
            }

            return _GlobalInstance.Flush();
        }

        /// <summary>
        /// Releases global instance resources.
        /// </summary>
        public static void DisposeGlobalInstance()
        {
            // After this call the static functions do nothing until InitializeGlobalInstance is
            // called again.
            if (IsInstantiated)
            {
                _GlobalInstance.Dispose();
            }
            _GlobalInstance = null;
        }
        #endregion

        #region Class Properties

        private static bool IsInstantiated
        {
            get { return _GlobalInstance != null; }
        }

        #endregion

        #endregion

        #region Public Instance Functions

        /// <summary>
        /// Resets the timer.
        /// </summary>
        public void Start()
        {
            // Clearing the pause fields also ends any pause, so a paused timer is running again
            // after Start.
            m_totalTimePaused = 0;
            m_lastPauseTime = 0;
            Kernel32Dll.QueryPerformanceCounter(out m_startTime);
        }

        /// <summary>
        /// Pauses the timer, which allows to leave instrumented code intact without
        /// causing performance issues when the instrumentation is not used. Call <see cref="Resume"/> to resume the timer.
        /// </summary>
        public void Pause()
        {
            // A second Pause keeps the first pause time, so the whole interval from the first call
            // is excluded.
            if (Paused)
            {
                return;
            }

            Kernel32Dll.QueryPerformanceCounter(out m_lastPauseTime);
        }

        /// <summary>
        /// Resumes the timer.
        /// </summary>
        public void Resume()
        {
            if (!Paused)
            {
                return;
            }

            long pauseTime;
            Kernel32Dll.QueryPerformanceCounter(out pauseTime);
            // Paused ticks accumulate here and are added to the start time when elapsed time is
            // computed. Example: paused at 5,000 ticks and resumed at 8,000 adds 3,000.
            m_totalTimePaused += pauseTime - m_lastPauseTime;
            // Zero is the "not paused" marker that Paused tests.
            m_lastPauseTime = 0;
        }

        /// <summary>
        /// Logs the elapsed milliseconds.
        /// </summary>
        public void Log()
        {
            Log(m_logMessage);
        }

        /// <summary>
        /// Logs the elapsed milliseconds.
        /// </summary>
        public void Log(string msg, bool addNewLine)
        {
            // This is read before Start below, because Start resets the start time. Each entry
            // therefore measures the time since construction, the last Start, or the previous Log.
            double elapsedMilliseconds = ElapsedMilliseconds;

            if (!addNewLine)
            {
                // Invariant culture keeps the decimal separator a period in the log whatever the
                // user's locale.
                m_messageCache.Add(string.Format(CultureInfo.InvariantCulture, "{0}: {1} ms", msg, elapsedMilliseconds));
            }
            else
            {
                // The extra "\n" plus WriteLine's own line ending leaves a blank line after this
                // entry in the file.
                m_messageCache.Add(string.Format(CultureInfo.InvariantCulture, "{0}: {1} ms\n", msg, elapsedMilliseconds));
            }

            Start();
        }

        /// <summary>
        /// Logs the elapsed milliseconds.
        /// </summary>
        public void Log(string msg)
        {
            Log(msg, false);
        }

        /// <summary>  
        /// Core function which logs all time stamps with specified message.
        /// </summary>
        /// <returns>The number of messages logged.</returns>
        public int Flush()
        {
            int count = m_messageCache.Count;

            // Without a filename the entries stay cached and 0 is returned.
            if (count > 0 && m_fileName != null)
            {
                // AppendText creates the file if needed and appends to it. Entries from separate
                // flushes, and from timers sharing a file, therefore accumulate.
                StreamWriter sw = File.AppendText(m_fileName);

                for (int i = 0; i < count; i++)
                {
                    sw.WriteLine(m_messageCache[i]);
                }

                sw.Close();
                // The cache is cleared only after writing. If a write throws, the entries remain
                // cached.
                m_messageCache.Clear();
            }
            else
            {
                count = 0;
            }

            return count;
        }

        /// <summary>
        /// Releases the resources.
        /// </summary>
        #region IDispose interface
        public void Dispose()
        {
            ReleaseResources();
            // The entries were already flushed, so the finalizer is suppressed to avoid a second
            // ReleaseResources.
            GC.SuppressFinalize(this);
        }
        #endregion

        #endregion

        #region Public Instance Properties

        /// <summary>
        /// Gets the elapsed milliseconds.
        /// </summary>
        public double ElapsedMilliseconds
        {
            get
            {
                if (Paused)
                {
                    // While paused, elapsed time is frozen at the pause moment. Example: frequency
                    // 10,000,000, start 10,000,000, paused total 5,000,000, pause at 45,000,000:
                    // 1000 × 30,000,000 / 10,000,000 = 3000 ms.
                    return 1000L * (m_lastPauseTime - (m_startTime + m_totalTimePaused)) / m_timerFrequency;
                }

                long curTicks;
                Kernel32Dll.QueryPerformanceCounter(out curTicks);
                // Elapsed is (now − start − total paused) ticks × 1000, then divided by the
                // frequency. Because the frequency is a double, fractional milliseconds are kept.
                return 1000L * (curTicks - (m_startTime + m_totalTimePaused)) / m_timerFrequency;
            }
        }

        /// <summary>
        /// Returns true if the timer is paused, which allows to leave instrumented code intact without
        /// causing performance issues when the instrumentation is not used. Call <see cref="Resume"/> to resume the timer.
        /// </summary>
        public bool Paused
        {
            // Paused is derived from a non-zero pause time. Start and Resume set that time back to
            // 0.
            get { return m_lastPauseTime != 0; }
        }

        #endregion

        #region Private Instance Functions

        private void ReleaseResources()
        {
            if (m_fileName != null)
            {
                Flush();
            }
        }
        #endregion

        #region Instance Variables
        private long m_startTime;
        private double m_timerFrequency;
        private string m_fileName;
        private StringCollection m_messageCache;
        private string m_logMessage;
        private long m_lastPauseTime;
        private long m_totalTimePaused;
        #endregion
        #region Class Static Variables

        private static HmCodeTimer _GlobalInstance;
        private static string _Category;

        #endregion
    }
}
