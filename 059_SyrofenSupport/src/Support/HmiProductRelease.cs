namespace Syrofen.Support.Support
   {
   //*******************************************************
   /// <summary cref="HmiProductRelease" lastEdit='5/5/97'>
   /// Specify version info.
   /// </summary>
   /// <seealso cref="HmiProduct" >
   /// <seealso cref="HmiProductName">
   /// <seealso cref="HmiProductBeta">
   //*******************************************************
   public enum HmiProductRelease
      {
      /// <summary>
      /// None
      /// </summary>
      None,

      /// <summary>
      /// Test
      /// </summary>
      Test,

      /// <summary>
      /// CivilStormDynamic
      /// </summary>
      CivilStormDynamic,

      /// <summary>
      /// FlowMaster
      /// </summary>
      FlowMaster,

      /// <summary>
      /// SewerGEMS
      /// </summary>
      SewerGEMS,

      /// <summary>
      /// Hammer
      /// </summary>
      Hammer,

      /// <summary>
      /// WaterGEMS
      /// </summary>
      WaterGEMS,

      /// <summary>
      /// UserDataExtensions
      /// </summary>
      UserDataExtensions,

      /// <summary>
      /// WaterCAD
      /// </summary>
      WaterCAD,

      /// <summary>
      /// StormCAD
      /// </summary>
      StormCAD,

      /// <summary>
      /// HAMMERXM
      /// </summary>
      HAMMERXM,

      /// <summary>
      /// SewerCAD
      /// </summary>
      SewerCAD,

      /// <summary>
      /// PondPack
      /// </summary>
      PondPack,
      /// <summary>
      /// Gas Analysis
      /// </summary>
      GasAnalysis = 14,
      /// <summary>
      /// StormCAD-UK
      /// </summary>
      StormCAD_UK = 15,      
      /// <summary>
      /// SUDA
      /// </summary>
      SUDA = 16,
      /// <summary>
      /// Control Room
      /// </summary>
      ControlRoom = 17,
      /// <summary>
      /// SUE
      /// </summary>
      SUE = 18
      }
   }
