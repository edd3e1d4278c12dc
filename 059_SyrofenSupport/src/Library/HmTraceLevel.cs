namespace Syrofen.Support.Library
   {
   /// <summary>
   /// Trace verbosity levels; higher values mean more output and Off is zero.
   /// </summary>
   public enum HmTraceLevel
      {
      Off         = 0,       
      Release     = 1,      
      Debug       = 2,        
      Debug1      = 3,      
      Debug2      = 4,      
      Error       = Release,
      Warning     = Debug,
      Info        = Debug1,
      Verbose     = Debug2,
      Normal      = Debug1,
      Informational = Debug1,
      kError      = Release,
      Minor       = Debug2,

      // Other names the callers use for the members above.
      TraceInfo = Info, Information = Info, INFO = Info, Warn = Warning, TraceWarning = Warning, Exception = Error, Severe = Error, Critical = Error, ERROR = Error, Tedious = Verbose, Event = Info, Medium = Debug1, High = Release, MainFormHandlers = Debug2, Verbose6 = Debug2, Trace1 = Debug1, Trace2 = Debug2, Exceptioninfo = Error, HmTrace_Error = Error, HmAssertion = Error,
      // Other names the mapping part (173) uses.
      MethodTrace = Verbose,
      // Other names the drawing part (140) uses.
      TraceInformation = Info,
      Always = 5,
      Caution = 6,
      DebugShowStopper = 7,
      NonCriticalError = 8,
      On = 9,
      }
   }
