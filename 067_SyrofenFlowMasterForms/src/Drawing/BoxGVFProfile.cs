/*
 * Feeds GVFProfileBase with a box culvert's values. InitializeValues copies the current element's
 * height, upstream and downstream depths, length, slope, sub-reach depths, zone-3 flag, backwater
 * direction and profile points into base fields.
 */
using System;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;

using Syrofen.FlowMaster.Adapting.Pipes;
using Syrofen.FlowMaster.Domain;

namespace Syrofen.FlowMaster.Forms.Drawing
{
	/// <summary>
	/// Loads the values for a box culvert's varied-flow profile; the base class uses them, and the
	/// box height serves as the profile height.
	/// </summary>
	public class BoxGVFProfile : GVFProfileBase
	{
		public BoxGVFProfile( DomainElementEditorModelBase aElementEditorModel )
			: base( aElementEditorModel )
		{
			InitializeValues();
		}

		BoxElementEditorModel BoxElementEditorModel => (BoxElementEditorModel)ElementEditorModel;

		BoxWorksheetElement BoxWorksheetElement => BoxElementEditorModel.CurrentElement;

		public override void InitializeValues()
		{
			// Called from the constructor. If a read throws, for example a NullReferenceException
			// when SubReach is null, fields assigned so far keep their new values and later ones
			// keep their previous values.
			try
			{
				m_Height = BoxWorksheetElement.Height;
				m_UpstreamDepth = BoxWorksheetElement.UpstreamDepth;
				m_DownstreamDepth = BoxWorksheetElement.DownstreamDepth;
				m_Length = BoxWorksheetElement.Length;
				m_ChannelSlope = BoxWorksheetElement.ChannelSlope;
				m_NormalDepthConjugate = BoxWorksheetElement.SubReach.NormalDepthConjugate;
				m_NormalDepth = BoxWorksheetElement.SubReach.NormalDepth;
				m_CriticalDepth = BoxWorksheetElement.SubReach.CriticalDepth;
				m_IsReversed = BoxWorksheetElement.IsZone3Profile;
				m_Direction = BoxWorksheetElement.SelectedGVFBackwater;
				m_ProfilePoints = BoxWorksheetElement.ProfilePoints;
			}
			catch( Exception )
			{
			}
		}
	}
}
