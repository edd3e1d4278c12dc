namespace Syrofen.FlowMaster.Forms.Drawing {
	
	//Class Name: TrapezoidalGVFProfile
	//Description: This class inherits the GVFProfileBase class. It is this class that serves 
	//					as the graphical representation of the Trapezoidal Channel Gradually Varied Flow 
	//					profiles on a standard plane. It contains all functions necessary to draw the
	//					Trapezoidal Gradually Varied Flow Profiles. 
	public class TrapezoidalGVFProfile : GVFProfileBase {
		
		public TrapezoidalGVFProfile(Framework.Application.DomainElementEditorModelBase aElementEditorModel)
			: base(aElementEditorModel) {
			InitializeValues();
		}

		#region Public Methods

		public override void InitializeValues() {
			#region Initialize Values

			// All values are copied once at construction. The profile does not follow later
			// changes to the element unless InitializeValues is called again.
			try{
			// m_Height is reset before reading, so it stays zero even if a later read throws and
			// the rest is skipped.
			m_Height = 0;

			this.m_UpstreamDepth = this.TrapezoidalWorksheetElement.UpstreamDepth;
			this.m_DownstreamDepth = this.TrapezoidalWorksheetElement.DownstreamDepth;
			this.m_Length = this.TrapezoidalWorksheetElement.Length;
			this.m_ChannelSlope = this.TrapezoidalWorksheetElement.ChannelSlope;

			// Normal, conjugate and critical depths come from the element's SubReach. If SubReach
			// is null, the catch swallows the error and leaves these and the following fields
			// unset.
			this.m_NormalDepthConjugate = this.TrapezoidalWorksheetElement.SubReach.NormalDepthConjugate;
			this.m_NormalDepth = this.TrapezoidalWorksheetElement.SubReach.NormalDepth;
			this.m_CriticalDepth = this.TrapezoidalWorksheetElement.SubReach.CriticalDepth;
			this.m_ProfilePoints = this.TrapezoidalWorksheetElement.ProfilePoints;
			this.m_Direction = this.TrapezoidalWorksheetElement.SelectedGVFBackwater;
			// The Zone 3 flag goes into m_IsReversed for the base plot.
			this.m_IsReversed = this.TrapezoidalWorksheetElement.IsZone3Profile;
			}
            catch { }
			#endregion
		}
		#endregion

		#region Properties

		/// <summary>
		/// ElementEditorModel for the editor.
		/// </summary>
		private Syrofen.FlowMaster.Adapting.Channels.TrapezoidalElementEditorModel TrapezoidalElementEditorModel {
			get { return (Syrofen.FlowMaster.Adapting.Channels.TrapezoidalElementEditorModel)ElementEditorModel; }
		}

		/// <summary>
		/// Element being edited.
		/// </summary>
		private Syrofen.FlowMaster.Domain.TrapezoidalWorksheetElement TrapezoidalWorksheetElement {
			get { return TrapezoidalElementEditorModel.CurrentElement; }
		}
	#endregion
	}
}
