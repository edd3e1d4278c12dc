namespace CONNECTAdvisor
{
    internal class Logging
    {
        private static Bentley.Logging.ILogger s_log = Bentley.Logging.LoggerFactory.createLogger("CONNECTAdvisor");

        /// <summary>
        /// Returns the shared logger held in s_log, the add-in's logger.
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
