namespace CONNECTAdvisor
{
    internal class Logging
    {
        private static Bentley.Logging.ILogger s_log;

        /// <summary>
        /// Returns the shared logger held in s_log; nothing in this class assigns it, so callers
        /// get whatever was stored there, possibly null.
        /// </summary>
        public static Bentley.Logging.ILogger Log
        {
            get {
                Bentley.Logging.ILogger log = s_log;
                return log;
            }
        }
    }
}
