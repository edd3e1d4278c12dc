/*
 * Prepares the gradually varied flow profile drawing for a rectangular channel. It copies depths,
 * length, slope, profile points and profile options from the editor model's current worksheet
 * element into fields inherited from GVFProfileBase. The constructor fills them once through
 * InitializeValues, so later edits to the element reach the drawing only when InitializeValues
 * runs again.
 */
using System;
using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.FlowMaster.Adapting.Channels;
using Syrofen.FlowMaster.Domain;
using Syrofen.FlowMaster.Forms.Drawing;
using Syrofen.Framework.Support;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.LibraryObjects;

namespace Syrofen.FlowMaster.Forms.Drawing
{
	public class RectangularGVFProfile : GVFProfileBase
	{
		#region Constructors:

		public RectangularGVFProfile( DomainElementEditorModelBase aElementEditorModel ) : base( aElementEditorModel )
		{
			InitializeValues();
		}

		#endregion

		#region Overrides:

		public override void InitializeValues()
		{
			// Any exception is swallowed, so fields assigned before the failing read keep their
			// new values and the rest keep their old ones.
			try
			{
				m_Height = 0.0;
				m_UpstreamDepth = RectangularWorksheetElement.UpstreamDepth;
				m_DownstreamDepth = RectangularWorksheetElement.DownstreamDepth;
				m_Length = RectangularWorksheetElement.Length;
				m_ChannelSlope = RectangularWorksheetElement.ChannelSlope;
				// Normal, conjugate and critical depths come from the element's sub-reach, not
				// from the element itself.
				m_NormalDepthConjugate = RectangularWorksheetElement.SubReach.NormalDepthConjugate;
				m_NormalDepth = RectangularWorksheetElement.SubReach.NormalDepth;
				m_CriticalDepth = RectangularWorksheetElement.SubReach.CriticalDepth;
				m_ProfilePoints = RectangularWorksheetElement.ProfilePoints;
				m_Direction = RectangularWorksheetElement.SelectedGVFBackwater;
				m_IsReversed = RectangularWorksheetElement.IsZone3Profile;
			}
			catch( Exception newExp )
			{
			}
		}

		#endregion

		#region Private Properties:

		private RectangularElementEditorModel RectangularElementEditorModel 
		{
			// An editor model of any other type makes this cast throw InvalidCastException.
			get { return (RectangularElementEditorModel)ElementEditorModel; }
		}

		private RectangularWorksheetElement RectangularWorksheetElement
		{
			get { return RectangularElementEditorModel.CurrentElement; }
		}
		#endregion
	}
}
