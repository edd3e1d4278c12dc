/*
 * Supplies a circular pipe's gradually varied flow data to the profile base class, which holds the
 * fields assigned here. The constructor runs InitializeValues, which copies values from the
 * current worksheet element. It uses the pipe diameter as the profile height and also copies the
 * depths, length, slope, sub-reach depths, zone-3 flag, backwater direction and profile points.
 */
using System;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;

using Syrofen.FlowMaster.Adapting.Pipes;
using Syrofen.FlowMaster.Domain;

namespace Syrofen.FlowMaster.Forms.Drawing
{
   #region Classes

   public class CircularGVFProfile : GVFProfileBase
   {
      #region Constructors

      public CircularGVFProfile( DomainElementEditorModelBase aElementEditorModel )
         : base( aElementEditorModel )
      {
         InitializeValues( );
      }

      #endregion Constructors

      #region Properties

      CircularElementEditorModel CircularElementEditorModel => (CircularElementEditorModel)ElementEditorModel;

      CircularWorksheetElement CircularWorksheetElement => CircularElementEditorModel.CurrentElement;

      #endregion Properties

      #region Methods

      public override void InitializeValues( )
      {
         try
         {
            // The fields are assigned in order. If a read throws, the fields after it keep their
            // earlier values and the method returns silently.
            m_Height = CircularWorksheetElement.Diameter;
            m_UpstreamDepth = CircularWorksheetElement.UpstreamDepth;
            m_DownstreamDepth = CircularWorksheetElement.DownstreamDepth;
            m_Length = CircularWorksheetElement.Length;
            m_ChannelSlope = CircularWorksheetElement.ChannelSlope;

            m_NormalDepthConjugate = CircularWorksheetElement.SubReach.NormalDepthConjugate;
            m_NormalDepth = CircularWorksheetElement.SubReach.NormalDepth;
            m_CriticalDepth = CircularWorksheetElement.SubReach.CriticalDepth;

            m_IsReversed = CircularWorksheetElement.IsZone3Profile;
            m_Direction = CircularWorksheetElement.SelectedGVFBackwater;

            m_ProfilePoints =  CircularWorksheetElement.ProfilePoints;
         }
         catch ( Exception )
         {
            return;
         }
      }

      #endregion Methods
   }

   #endregion Classes
}
