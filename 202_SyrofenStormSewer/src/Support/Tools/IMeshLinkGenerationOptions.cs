#region Comments

//...1.........2.........3.........4.........5.........6.........7.........8.........9.........10........11........12
//345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456

#endregion

#region Using Directives


#endregion

namespace Syrofen.StormSewer.Support.Tools
{
   /// <summary>
   /// Settable options for mesh link generation: link spacing, elevation and connection types as
   /// plain ints, upstream and downstream node ids, and sizes and coefficients for rectangular,
   /// weir and orifice links. Every property is read-write, and the interface puts no range or
   /// validation on any of them.
   /// </summary>
   public interface IMeshLinkGenerationOptions
   {
      double DistBetweenLinks 
      {
         get;
         set;
      }

      int LinkElevationType 
      {
         get;
         set;
      }

      int LinkConnectionType 
      {
         get;
         set;
      }

      int UpstreamNodeID 
      {
         get;
         set;
      }

      int DownstreamNodeID 
      {
         get;
         set;
      }

      double ManningsN 
      {
         get;
         set;
      }

      double RectWidth 
      {
         get;
         set;
      }

      double RectLength 
      {
         get;
         set;
      }

      double WeirCoeff
      {
         get;
         set;
      }

      double WeirWidth 
      {
         get;
         set;
      }
      
      double OrificeCoeff 
      {
         get;
         set;
      }

      double OrificeWidth
      {
         get;
         set;
      }

      /// <summary>
      /// This flag sits beside two spacing properties, DistBetweenLinks and DistBetweenMeshLinks;
      /// which spacing applies when it is set is for the implementation to decide.
      /// </summary>
      bool IsUsingMeshDeltaX 
      {
         get;
         set;
      }

      double DistBetweenMeshLinks 
      {
         get;
         set;
      }
   }
}
