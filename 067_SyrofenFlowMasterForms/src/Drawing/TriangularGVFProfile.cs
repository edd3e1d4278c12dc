namespace Syrofen.FlowMaster.Forms.Drawing {
	
	/// <summary>
	/// 
	/// Class Name: TriangularGVFProfile
	/// <p>
	/// Description: This class inherits the GVFProfileBase class. It is this class that serves 
	///					as the graphical representation of the Triangular Channel Gradually Varied Flow 
	///					profiles on a standard plane. It contains all functions necessary to draw the
	///					Triangular Gradually Varied Flow Profiles. 
	/// </p>
	/// </summary>
	public class TriangularGVFProfile : GVFProfileBase {
		
		public TriangularGVFProfile(Framework.Application.DomainElementEditorModelBase aElementEditorModel)
			: base(aElementEditorModel) {
			InitializeValues();
		}

		#region Public Methods

		public override void InitializeValues() {
			#region Initialize Values
            // All values are copied once when the object is constructed and are not re-read unless
            // InitializeValues is called again.
            try{
			// m_Height is reset to zero before reading, so it stays zero even if a later read
			// throws.
			m_Height = 0;

			this.m_UpstreamDepth = this.TriangularWorksheetElement.UpstreamDepth;
			this.m_DownstreamDepth = this.TriangularWorksheetElement.DownstreamDepth;
			this.m_Length = this.TriangularWorksheetElement.Length;
			this.m_ChannelSlope = this.TriangularWorksheetElement.ChannelSlope;

			// These depths are read from SubReach. If SubReach is null, the catch leaves this and
			// every later field at its prior value.
			this.m_NormalDepthConjugate = this.TriangularWorksheetElement.SubReach.NormalDepthConjugate;
			this.m_NormalDepth = this.TriangularWorksheetElement.SubReach.NormalDepth;
			this.m_CriticalDepth = this.TriangularWorksheetElement.SubReach.CriticalDepth;
			this.m_ProfilePoints = this.TriangularWorksheetElement.ProfilePoints;
			this.m_Direction = this.TriangularWorksheetElement.SelectedGVFBackwater;
			// The Zone 3 flag is stored in m_IsReversed for the base class to use when plotting.
			this.m_IsReversed = this.TriangularWorksheetElement.IsZone3Profile;
			}
            catch { }
			#endregion
		}
		#endregion
		#region Properties

		/// <summary>
		/// ElementEditorModel for the editor.
		/// </summary>
		private Syrofen.FlowMaster.Adapting.Channels.TriangularElementEditorModel TriangularElementEditorModel {
			get { return (Syrofen.FlowMaster.Adapting.Channels.TriangularElementEditorModel)ElementEditorModel; }
		}

		/// <summary>
		/// Element being edited.
		/// </summary>
		private Syrofen.FlowMaster.Domain.TriangularWorksheetElement TriangularWorksheetElement {
			get { return TriangularElementEditorModel.CurrentElement; }
		}		
		#endregion
	}
}
