namespace Syrofen.Water.Forms.Support.SCADA
{
    public class DelayToStartTimeConverter
    {
        /// <summary>
        /// Prevent instantiation of this class, only static methods.
        /// </summary>
        private DelayToStartTimeConverter()
        {
        }
        /// <summary>
        /// Converts the specified delay, in seconds, to a future System.DateTime, relative
        /// to the current system time. Currently does not account for time zone or daylight savings.
        /// </summary>
        /// <param name="delayInSeconds">The delay, in seconds, from the current time.</param>
        /// <returns>The System.DateTime, relative to the current system time, 
        /// that represents the specified delay in seconds.</returns>
        public static System.DateTime GetFutureStartTime(double delayInSeconds)
        {
            // Zero is rejected as well as negative values, so the result is always strictly later
            // than the current time.
            if (delayInSeconds <= 0)
            {
                // The single string argument is taken as the parameter name, not as the message.
                throw new System.ArgumentOutOfRangeException("delayInSeconds must be greater than zero.");
            }

           // Local time is used, so a daylight saving change inside the delay is not accounted
           // for.
           System.DateTime currentTime = System.DateTime.Now;
           System.DateTime futureStartTime = currentTime.AddSeconds(delayInSeconds);
            return futureStartTime;
        }
        /// <summary>
        /// Determines the number of seconds from the current system time from the specified futureStartTime.
        /// If the futureStartTime is in the past, 0 will be returned.
        /// </summary>
        /// <param name="futureStartTime">The future start time defined in a calculation alternative.</param>
        /// <returns>The delay, in seconds, from the current system time to the futureStartTime;
        /// 0, if the futureStartTime is in the past.</returns>
        public static double GetDelayInSeconds(System.DateTime futureStartTime)
        {
           System.DateTime currentTime = System.DateTime.Now;
           System.TimeSpan deltaTimeObj = futureStartTime.Subtract(currentTime);
            double delayInSeconds = deltaTimeObj.TotalSeconds;
            // Start times already in the past are clamped to zero rather than returned as a
            // negative delay.
            if (delayInSeconds < 0)
            {
                return 0;
            }
            return delayInSeconds;
        }
    }
}
