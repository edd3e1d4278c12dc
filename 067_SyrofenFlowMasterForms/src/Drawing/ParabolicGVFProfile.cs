/*
 * Fills the gradually varied flow profile fields inherited from GVFProfileBase with data from the
 * current parabolic channel worksheet element, which the base class draws from. Values are read
 * when the object is built, after the base constructor has stored the editor model, and again each
 * time InitializeValues is called.
 */
using System;
using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.FlowMaster.Adapting.Channels;
using Syrofen.FlowMaster.Domain;
using Syrofen.Hydraulics.GraduallyVariedFlowElements;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;

namespace Syrofen.FlowMaster.Forms.Drawing
{
	public class ParabolicGVFProfile : GVFProfileBase
  {
    #region Construction

    public ParabolicGVFProfile(DomainElementEditorModelBase aElementEditorModel)
      : base(aElementEditorModel)
    {
      InitializeValues();
    }

    #endregion

    #region Overrides

    /// <summary>
    /// m_Height is always reset to zero. Depths, length and slope come from the element, and the
    /// normal, conjugate and critical depths come from its SubReach. m_IsReversed takes the
    /// element's IsZone3Profile flag. A throwing read stops the copy and leaves the remaining
    /// fields unchanged.
    /// </summary>
    public override void InitializeValues()
    {
      try
      {
        m_Height = 0.0;
        m_UpstreamDepth = ParabolicWorksheetElement.UpstreamDepth;
        m_DownstreamDepth = ParabolicWorksheetElement.DownstreamDepth;
        m_Length = ParabolicWorksheetElement.Length;
        m_ChannelSlope = ParabolicWorksheetElement.ChannelSlope;
        m_NormalDepthConjugate = ParabolicWorksheetElement.SubReach.NormalDepthConjugate;
        m_NormalDepth = ParabolicWorksheetElement.SubReach.NormalDepth;
        m_CriticalDepth = ParabolicWorksheetElement.SubReach.CriticalDepth;
        m_Direction = ParabolicWorksheetElement.SelectedGVFBackwater;
        m_IsReversed = ParabolicWorksheetElement.IsZone3Profile;
        m_ProfilePoints = ParabolicWorksheetElement.ProfilePoints;
      }
      catch (Exception)
      {
      }
    }

    #endregion

    #region Private methods

    ParabolicElementEditorModel ParabolicElementEditorModel
    {
      get { return (ParabolicElementEditorModel) ElementEditorModel; }
    }

    ParabolicWorksheetElement ParabolicWorksheetElement
    {
      get { return ParabolicElementEditorModel.CurrentElement; }
    }

    #endregion
	}
}
