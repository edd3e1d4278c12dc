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

      Always = 5,
      Caution = 6,
      DebugShowStopper = 7,
      NonCriticalError = 8,
      On = 9,
      // The level the storm-sewer H&H calculators (090) trace their caught errors at.
      General = 10,
      Informational = 11,
      Error = 12,
      // The levels the logical-control editors (217) trace at.
      Detail = 269,
      Low = 270,
      // A level 076's input creators and validation name.
      Verbose = 76001,
      // The level the pump performance study (217) traces its data table's load time at.
      Tutorial = 21741,
      }
   }
