namespace Syrofen.Support.Support
   {
   //*******************************************************
   /// <summary>
   /// Project type
   /// </summary>
   /// <seealso cref="HmiProjectInitializeInfo">
   //*******************************************************
   public enum hmiProjectType
      {
      /// <summary>
      /// Generic project
      /// </summary>
      hmiAllProject         = 0,
      /// <summary>
      /// Water project
      /// </summary>
      hmiWaterProject       = 1,
      /// <summary>
      /// Sewer project
      /// </summary>
      hmiSewerProject       = 2,
      /// <summary>
      /// Storm project
      /// </summary>
      hmiStormProject       = 3,
      /// <summary>
      /// Pond project
      /// </summary>
      hmiPondProject        = 4,
      /// <summary>
      /// DynaStorm II project
      /// </summary>
      hmiDynProject         = 5,
      /// <summary>
      /// PumpMaster project
      /// </summary>
      hmiPumpMasterProject  = 6,
      /// <summary>
      /// GDB Connect project
      /// </summary>
      hmiGDBConnectProject  = 7,
      /// <summary>
      /// HAMMER project
      /// </summary>
      hmiHammerProject      = 8,
      /// <summary>
      /// FlowMaster project
      /// </summary>
      hmiFlowMasterProject  = 9,
      /// <summary>
      /// CulvertMaster project
      /// </summary>
      hmiCulvertMasterProject = 10,
      /// <summary>
      /// Henderson project
      /// </summary>
      hmiHendersonProject = 11
      };
   }
