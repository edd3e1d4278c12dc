/*
 * Copies the gradually varied flow profile data of the current irregular channel worksheet element
 * into the profile fields inherited from GVFProfileBase, which draws from them. The constructor
 * calls InitializeValues once, after the base constructor has stored the editor model that the
 * cast properties below read, and any later call reads the element again.
 */
using System;
using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.FlowMaster.Adapting;
using Syrofen.FlowMaster.Domain;
using Syrofen.Hydraulics.GraduallyVariedFlowElements;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;

namespace Syrofen.FlowMaster.Forms.Drawing
{
  public class IrregularGVFProfile : GVFProfileBase
  {
    public IrregularGVFProfile(DomainElementEditorModelBase aElementEditorModel)
      : base(aElementEditorModel)
    {
      InitializeValues();
    }

    /// <summary>
    /// m_Height is reset to zero each time, and every other value comes from the element or its
    /// SubReach. If a read throws, the empty catch ends the copy there: fields assigned before the
    /// failing read hold the new values and the later ones keep their previous values.
    /// </summary>
    public override void InitializeValues()
    {
      try
      {
        m_Height = 0.0;
        m_UpstreamDepth = IrregularWorksheetElement.UpstreamDepth;
        m_DownstreamDepth = IrregularWorksheetElement.DownstreamDepth;
        m_Length = IrregularWorksheetElement.Length;
        m_ChannelSlope = IrregularWorksheetElement.ChannelSlope;
        m_NormalDepthConjugate = IrregularWorksheetElement.SubReach.NormalDepthConjugate;
        m_NormalDepth = IrregularWorksheetElement.SubReach.NormalDepth;
        m_CriticalDepth = IrregularWorksheetElement.SubReach.CriticalDepth;
        m_Direction = IrregularWorksheetElement.SelectedGVFBackwater;
        m_IsReversed = IrregularWorksheetElement.IsZone3Profile;
        m_ProfilePoints = IrregularWorksheetElement.ProfilePoints;
      }
      catch (Exception)
      {
      }
    }

    IrregularElementEditorModel IrregularElementEditorModel
    {
      get { return (IrregularElementEditorModel) ElementEditorModel; }
    }

    IrregularWorksheetElement IrregularWorksheetElement
    {
      get { return IrregularElementEditorModel.CurrentElement; }
    }
  }
}
