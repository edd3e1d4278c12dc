/*
 * Hosts one element of a FlowMaster element editor model and solves it. Activation, the accept
 * button and item changes at the current position all go through HandleSolveWorksheet. That method
 * runs the licence check, then the feature check, then Solve, and writes the outcome to the status
 * label. Report and cross-section actions build models through reflection from types that
 * subclasses supply in DetailedReportEditorModelType and CrossSectionType. Handlers subscribed in
 * InitializeEvents are removed in DisposeEvents.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Reporting.EditorModel;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.XtraReports;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.FlowMaster.Adapting;
using Syrofen.FlowMaster.Adapting.Reporting;
using Syrofen.FlowMaster.Application;
using Syrofen.FlowMaster.Forms.Drawing;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.FlowMaster.Forms {
	public class WorksheetForm : FlowMasterForm	{
		/// <summary>
		/// Windows-style line break, exposed to subclasses through NewLine.
		/// </summary>
		private static readonly string NEWLINE = "\r\n";
		/// <summary>
		/// Selects which availability check CheckAvailableFeatureTypes runs. OpenChannelsAndPipes
		/// passes if either of the two features is enabled.
		/// </summary>
		public enum OtherCompanyNameFeatureType {Inlets, OpenChannels, Pipes, WeirsAndOrifices, OpenChannelsAndPipes};
		/// <summary>
		/// Set only by the model constructor, so the parameterless constructor leaves it at 0.
		/// </summary>
		int							m_Identifier;
		/// <summary>
		/// Taken from the form model at construction and null when the parameterless constructor is
		/// used.
		/// </summary>
		UndoManager					m_UndoManager;
		System.Windows.Forms.Button buttonAccept;
		/// <summary>
		/// Protected so that subclass InitializeComponent methods can resize it.
		/// </summary>
		protected System.Windows.Forms.StatusStrip statusBarAdvWorksheet;
		/// <summary>
		/// Every solve, licence and feature message and its icon is written to this one label.
		/// </summary>
		protected System.Windows.Forms.ToolStripStatusLabel statusBarAdvPanelWorksheet;
		/// <summary>
		/// Defaults to Inlets, the enum's zero value, until a subclass assigns FeatureType.
		/// </summary>
		private OtherCompanyNameFeatureType m_OtherCompanyNameFeatureType;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// amodel is cast to FlowMasterFormModel, so a model of any other type throws
		/// InvalidCastException here.
		/// </summary>
		public WorksheetForm( SyrofenFormModel amodel, int aIdentifier, ITreeNodeModel nodeModel ) : base( amodel, nodeModel ) {
			InitializeComponent();
			m_Identifier = aIdentifier;
			m_UndoManager = ((FlowMasterFormModel)amodel).UndoManager;
		}
		public WorksheetForm() {
			InitializeComponent();
		}
		/// <summary>
		/// Public entry point that discards the success flag HandleSolveWorksheet returns.
		/// </summary>
		public void SolveWorksheet() {
			HandleSolveWorksheet();
		}
		/// <summary>
		/// Asks for a title and, on OK, wraps one generator in a collection; the title labels both
		/// the generator and the collection. Text is measured with this form's Graphics, and the
		/// report prints only when RunReport returns true. The nested using blocks dispose the
		/// Graphics before the report model.
		/// </summary>
		public virtual void Print() {
			DetailedReportSetupForm form = new DetailedReportSetupForm( new SyrofenFormModel( "DetailedReportSetupForm", null ),
																		((IEditLabeled)ElementEditorModel.CurrentElement).Label );
			DialogResult dr = form.ShowDialog();
			if( dr == DialogResult.OK ) {
				string reportTitle = form.UserDefinedReportTitle;
				IProject project = ElementEditorModel.ApplicationModel.ProjectManager.CurrentProject;
				IReportEditorModelEx aModel = GetDetailedReportEditorModel();
				ReportGeneratorCollection reportGeneratorCollection = new ReportGeneratorCollection();
				reportGeneratorCollection.Add( aModel.NewReportGenerator( ElementEditorModel.ElementId ) );
				reportGeneratorCollection[reportGeneratorCollection.Count - 1].Label = reportTitle;
				reportGeneratorCollection.Label = reportTitle;
				using( XtraGenericReportModel mdl = new XtraGenericReportModel( project, reportGeneratorCollection ) ) {
					using( System.Drawing.Graphics g = this.CreateGraphics() ) {
						mdl.MeasureStringDelegate = new MeasureStringDelegate( g.MeasureString );
						if( mdl.RunReport() ) mdl.PrintReport();
					}
				}
			}
		}
		/// <summary>
		/// Builds a generator for a fresh copy of the editor model so the caller can combine it
		/// with others. The title and a page break are set on the last section only if the
		/// generator has sections; otherwise it is returned unlabelled.
		/// </summary>
		public virtual IReportGenerator Print(string reportTitle) {
			FlowMasterElementEditorModel aModel = ElementEditorModel.NewElementEditorModel();
			IReportGenerator generator = GetDetailedReportEditorModel().NewReportGenerator( aModel.ElementId );
			if(generator.ReportSections.Count>0) {
				generator.Label = reportTitle;
				generator.ReportSections[generator.ReportSections.Count - 1].AddPageBreak = true;
			}
			return generator;
		}
		/// <summary>
		/// Shows the wait cursor while the report is built and opened.
		/// </summary>
		public virtual void OpenDetailedReportForm() {
			DetailedReportSetupForm form = new DetailedReportSetupForm( new SyrofenFormModel( "DetailedReportSetupForm", null ), ((IEditLabeled)ElementEditorModel.CurrentElement).Label );
			DialogResult dr = form.ShowDialog();
			if( dr ==DialogResult.OK ) {
				Cursor.Current = Cursors.WaitCursor;
				FlowMasterElementEditorModel aModel = ElementEditorModel.NewElementEditorModel();
				string reportTitle = form.UserDefinedReportTitle;
				OpenDetailedReport( aModel, reportTitle );				
				Cursor.Current = Cursors.Default;					
			}
		}
		public virtual void OpenRatingTableSetupForm(){
			ImplementedBySubclass();
		}
		public virtual void OpenRatingCurveSetupForm(){
			ImplementedBySubclass();
		}
		/// <summary>
		/// Builds the drawing by reflection through a constructor that takes a
		/// DomainElementEditorModelBase, given a new editor model moved to the current position.
		/// CrossSectionType must therefore be overridden, and its type needs that constructor. The
		/// setup form is shown modally and owned by this form.
		/// </summary>
		public void OpenCrossSectionForm() {
			FlowMasterElementEditorModel model = ElementEditorModel.NewElementEditorModel();			
			model.Position = ElementEditorModel.Position;			
			IDrawing drawing = (IDrawing) CrossSectionType.GetConstructor( new Type[]{ typeof( DomainElementEditorModelBase )} ).Invoke( new object[]{model} );
			CrossSectionSetupForm form = new CrossSectionSetupForm( drawing, ProjectExplorerTreeNodeModel, ((FlowMasterFormModel)base.FormModel).NewFlowMasterFormModel() );
			form.ShowDialog( this );
		}		
		public virtual void CopyWorksheetData() {
			ImplementedBySubclass();
		}
		public int Identifier {
			get{return m_Identifier;}
		}
		public UndoManager UndoManager {
			get{return m_UndoManager;}
		}
		protected override void Dispose( bool disposing ) {
			if (disposing) {
				if( components != null ) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		/// <summary>
		/// Subscribes to format, items and position changes before the base subscriptions.
		/// DisposeEvents removes the same three, which works because delegates compare equal by
		/// target and method.
		/// </summary>
		protected override void InitializeEvents() {
			ElementEditorModel.FormatChanged		+= new FormatChangeHandler( EditorModel_FormatChanged );
			ElementEditorModel.ItemsChanged			+= new ItemsChangedEventHandler( EditorModel_ItemsChanged );
			ElementEditorModel.PositionChanged		+= new PositionChangeHandler( EditorModel_PositionChanged );
			base.InitializeEvents();
		}
		protected override void DisposeEvents() {
			ElementEditorModel.FormatChanged		-= new FormatChangeHandler( EditorModel_FormatChanged );
			ElementEditorModel.ItemsChanged			-= new ItemsChangedEventHandler( EditorModel_ItemsChanged );
			ElementEditorModel.PositionChanged		-= new PositionChangeHandler( EditorModel_PositionChanged );
			base.DisposeEvents();
		}
		/// <summary>
		/// Re-solves on every activation and then takes the parent's worksheet context menu. A null
		/// parent passes the cast and skips the menu, as does a running test unit.
		/// </summary>
		protected void WorksheetForm_Activated( object sender, EventArgs e ) {
			this.HandleSolveWorksheet();
			FlowMasterParentForm parentForm = (FlowMasterParentForm)ParentForm;
			if( !TestUnitPermission.IsTestUnitRunning() && parentForm != null ) this.ContextMenu = parentForm.WorksheetContextMenu();
		}
		/// <summary>
		/// The per-feature checks apply only when isOtherCompany is true; otherwise every feature
		/// is allowed. Each check writes its own error to the status label. An enum value outside
		/// the five cases returns false without a message.
		/// </summary>
		protected bool CheckAvailableFeatureTypes( OtherCompanyNameFeatureType featureType, bool isOtherCompany ) {			
			if( isOtherCompany ) {
				switch( featureType ) {
					case OtherCompanyNameFeatureType.Inlets:
						if(!InletsAvailable()) return false;
						break;
					case OtherCompanyNameFeatureType.OpenChannels:							
						if(!OpenChannelsAvailable()) return false;
						break;
					case OtherCompanyNameFeatureType.Pipes:
						if(!PipesAvailable()) return false;
						break;
					case OtherCompanyNameFeatureType.WeirsAndOrifices:					
						if(!WeirsAndOrificesAvailable()) return false;
						break;
					case OtherCompanyNameFeatureType.OpenChannelsAndPipes:
						if(!OpenChannelsAndPipesAvailable()) return false;
						break;
					default:
						return false;
				}
				return true;
			} else return true;
		}
		/// <summary>
		/// Order matters: a failed licence or feature check returns before Solve and before
		/// RefreshBoundControls, leaving the check's message shown. If Solve throws
		/// ArgumentOutOfRangeException the label reads "Model not converging."; any other exception
		/// shows its own message, and both cases show the error icon.
		/// </summary>
		protected virtual bool HandleSolveWorksheet() {
			if( !IsRegistrationValid() )
				return false;
			if(!CheckAvailableFeatureTypes( FeatureType, IsOtherCompany ))
				return false;

			bool returnValue=false;
			try {
				Cursor.Current = Cursors.WaitCursor;
				this.ElementEditorModel.Solve();
				returnValue=true;
			} catch( Exception e ) {
				if( e is ArgumentOutOfRangeException ) statusBarAdvPanelWorksheet.Text = "Model not converging.";
				else statusBarAdvPanelWorksheet.Text = e.Message;
			} finally {
				Cursor.Current = Cursors.Default;
			}

			if( returnValue ) {
				// Only an exactly empty message string counts as clean success; null or any text
				// shows the information icon and message.
				if(ElementEditorModel.CurrentElement.CalculationMessages==String.Empty) {
					statusBarAdvPanelWorksheet.Image = ((System.Drawing.Icon)GraphicResourceManager.Current["success"]).ToBitmap();
					statusBarAdvPanelWorksheet.Text="Calculation Successful.";
				} else {
					statusBarAdvPanelWorksheet.Image = ((System.Drawing.Icon)GraphicResourceManager.Current["information"]).ToBitmap();
					statusBarAdvPanelWorksheet.Text=TextManager.Current["calcMessagesExists"];
				}
			} else statusBarAdvPanelWorksheet.Image = ((System.Drawing.Icon)GraphicResourceManager.Current["error"]).ToBitmap();
			RefreshBoundControls( null, null );
			return returnValue;
		}
		/// <summary>
		/// Returns the display unit's short label, or an empty string for a field with no unit.
		/// </summary>
		protected string GetFieldDefinitionDisplayUnit( IBindingFieldDefinition aFieldDefinition ) {
			if( aFieldDefinition is IUnitizedFieldDefinition ) return ((IUnitizedFieldDefinition)aFieldDefinition).DisplayUnit.ShortLabel;
			else return "";
		}
		protected void HandleValueSet( object sender, System.EventArgs e ){
		}
		protected void EditorModel_FormatChanged( object aobject, FormatChangeEventArgs e ) {
			RefreshBoundControls( null, null );
		}
		protected void EditorModel_ItemsChanged( object aobject, ItemsChangedEventArgs e ) {
			// Reacts only when the modified indices include the current position; the title is
			// then rebuilt from the element label before re-solving.
			if( e.ItemChangeType == ItemChangeType.ItemsModified && e.ItemIndices.Contains( ElementEditorModel.Position ) ) {
				this.Text = TextManager.Current["fmWorksheet"] + " : " + ((IEditLabeled)ElementEditorModel.CurrentElement).Label;
				HandleSolveWorksheet();
				RefreshBoundControls( null, null );
			}
		}
		protected void EditorModel_PositionChanged( object aobject, PositionEventArgs e ) {
			RefreshBoundControls( null, null );
		}
		/// <summary>
		/// A running test unit always passes. Otherwise the licensed feature set decides for this
		/// form. On failure the error icon is set first, then one message is chosen: expired if the
		/// active licence has analysis disabled, otherwise a network or a registration message.
		/// </summary>
		protected bool IsRegistrationValid() {
			if( TestUnitPermission.IsTestUnitRunning() ) return true;
			if( !TestUnitPermission.IsTestUnitRunning() && ((FlowMasterApplicationModel)ElementEditorModel.ApplicationModel).LicensedFeatureSet.IsAnalysisEnabled( this ) ) {
				return true;
			} else {
				statusBarAdvPanelWorksheet.Image = ((System.Drawing.Icon)GraphicResourceManager.Current["error"]).ToBitmap();
				if( !((FlowMasterApplicationModel)ElementEditorModel.ApplicationModel).LicensedFeatureSet.GetActiveLicense().IsAnalysisEnabled ) {
					statusBarAdvPanelWorksheet.Text = TextManager.Current["fmExpiredOne"];
					return false;
				} else {
					if(((FlowMasterApplicationModel)ElementEditorModel.ApplicationModel).IsNetworkLicense ) statusBarAdvPanelWorksheet.Text = TextManager.Current["fmNoNetworkLicenseAvailable"];
					else statusBarAdvPanelWorksheet.Text = TextManager.Current["fmNotRegisteredMessageForCalculations"];
				}
				return false;
			}
		}
		/// <summary>
		/// Returns true when inlets are enabled; otherwise sets the error icon and message and
		/// returns false. The availability checks below follow the same pattern.
		/// </summary>
		protected bool InletsAvailable(){
			if(((FlowMasterApplicationModel)ElementEditorModel.ApplicationModel).IsInletsEnabled) {
				return true;
			} else {
				statusBarAdvPanelWorksheet.Image = ((System.Drawing.Icon)GraphicResourceManager.Current["error"]).ToBitmap();
				statusBarAdvPanelWorksheet.Text=TextManager.Current["fmInletsUnavailable"];
				return false;
			}
		}
		protected bool OpenChannelsAvailable(){
			if( ((FlowMasterApplicationModel)ElementEditorModel.ApplicationModel).IsOpenChannelsEnabled) {
				return true;
			} else {
				statusBarAdvPanelWorksheet.Image = ((System.Drawing.Icon)GraphicResourceManager.Current["error"]).ToBitmap();
				statusBarAdvPanelWorksheet.Text=TextManager.Current["fmOpenChannelsUnavailable"];
				return false;
			}
          
		}
		protected bool PipesAvailable(){
			if(((FlowMasterApplicationModel)ElementEditorModel.ApplicationModel).IsPipesEnabled) {
				return true;
			} else {
				statusBarAdvPanelWorksheet.Image = ((System.Drawing.Icon)GraphicResourceManager.Current["error"]).ToBitmap();
				statusBarAdvPanelWorksheet.Text=TextManager.Current["fmPipesUnavailable"];
				return false;
			}
		}
		protected bool OpenChannelsAndPipesAvailable(){
			// Passes when either pipes or open channels are enabled; fails only when both are
			// disabled.
			if(((FlowMasterApplicationModel)ElementEditorModel.ApplicationModel).IsPipesEnabled || ((FlowMasterApplicationModel)ElementEditorModel.ApplicationModel).IsOpenChannelsEnabled) {
				return true;
			} else {
				statusBarAdvPanelWorksheet.Image = ((System.Drawing.Icon)GraphicResourceManager.Current["error"]).ToBitmap();
				statusBarAdvPanelWorksheet.Text=TextManager.Current["fmPipesUnavailable"];
				return false;
			}
		}
		protected bool WeirsAndOrificesAvailable(){
			if(((FlowMasterApplicationModel)ElementEditorModel.ApplicationModel).IsWeirsAndOrificesEnabled) {
				return true;
			} else {
				statusBarAdvPanelWorksheet.Image = ((System.Drawing.Icon)GraphicResourceManager.Current["error"]).ToBitmap();
				statusBarAdvPanelWorksheet.Text = TextManager.Current["fmWeirsAndOrificesUnavailable"];
				return false;
			}
		}
		protected bool IsOtherCompany{
			get{
				return ((FlowMasterApplicationModel)ElementEditorModel.ApplicationModel).IsOtherCompany;
			}
		}
		private void buttonAccept_Click(object sender, System.EventArgs e) {
			HandleSolveWorksheet();
		}
		/// <summary>
		/// Recast from FormModel on every access rather than cached.
		/// </summary>
		private FlowMasterElementEditorModel ElementEditorModel {
			get { return ((FlowMasterFormModel)FormModel).ElementEditorModel; }
		}
		/// <summary>
		/// The report type needs a constructor that takes a FlowMasterElementEditorModel; it
		/// receives a fresh model from NewElementEditorModel.
		/// </summary>
		protected FlowMasterDetailedReportEditorModel GetDetailedReportEditorModel() {
			FlowMasterElementEditorModel aModel = ElementEditorModel.NewElementEditorModel();
			return (FlowMasterDetailedReportEditorModel )DetailedReportEditorModelType.GetConstructor( new Type[]{ typeof( FlowMasterElementEditorModel )} ).Invoke( new object[]{aModel} );
		}
		/// <summary>
		/// aModel supplies only the ElementId; the report editor model is built from its own fresh
		/// copy. The report opens only if RunReport returns true.
		/// </summary>
		protected void OpenDetailedReport( FlowMasterElementEditorModel aModel, string reportTitle ) {
			FlowMasterDetailedReportEditorModel mdl = GetDetailedReportEditorModel();
			ReportGeneratorCollection reportGeneratorCollection = new ReportGeneratorCollection();
			reportGeneratorCollection.Add( mdl.NewReportGenerator( aModel.ElementId ) );
			reportGeneratorCollection[reportGeneratorCollection.Count - 1].Label = reportTitle;
			reportGeneratorCollection.Label = reportTitle;
			IProject project = ElementEditorModel.ApplicationModel.ProjectManager.CurrentProject;
			using( XtraGenericReportModel reportModel = new XtraGenericReportModel( project, reportGeneratorCollection ) ) {
				using( System.Drawing.Graphics g = this.CreateGraphics() ) {
					reportModel.MeasureStringDelegate = new MeasureStringDelegate( g.MeasureString );
					if(reportModel.RunReport()) reportModel.OpenReport();
				}
			}
		}
		protected System.Drawing.SizeF MeasureString(string astringToMeasure, System.Drawing.Font afont) {
			// Creates a new Graphics from this form on each call to measure the string.
			return	this.CreateGraphics().MeasureString(astringToMeasure,afont);
		}
		/// <summary>
		/// Returns null here, so subclasses must override it before any report method runs the
		/// reflection lookup.
		/// </summary>
		protected virtual Type DetailedReportEditorModelType{
			get{
				return null;
			}
		}
		/// <summary>
		/// Returns null here; OpenCrossSectionForm needs a subclass override that supplies the
		/// drawing type.
		/// </summary>
		protected virtual Type CrossSectionType{
			get{
				return null;
			}
		}		
		/// <summary>
		/// buttonAccept is made the AcceptButton, so pressing Enter solves the worksheet. The
		/// Activated handler is also wired here.
		/// </summary>
		private void InitializeComponent() {			
			this.buttonAccept = new System.Windows.Forms.Button();
			this.statusBarAdvWorksheet = new System.Windows.Forms.StatusStrip();
			this.statusBarAdvPanelWorksheet = new System.Windows.Forms.ToolStripStatusLabel();
			this.statusBarAdvWorksheet.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonAccept
			// 
			this.buttonAccept.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.buttonAccept.Location = new System.Drawing.Point(64, 72);
			this.buttonAccept.Name = "buttonAccept";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonAccept, false);
			this.buttonAccept.Size = new System.Drawing.Size(75, 23);
			this.buttonAccept.TabIndex = 1;
			this.buttonAccept.Click += new System.EventHandler(this.buttonAccept_Click);
			// 
			// statusBarAdvWorksheet
			// 
			this.statusBarAdvWorksheet.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusBarAdvPanelWorksheet});
			this.statusBarAdvWorksheet.Location = new System.Drawing.Point(0, 244);
			this.statusBarAdvWorksheet.Name = "statusBarAdvWorksheet";
			this.statusBarAdvWorksheet.Size = new System.Drawing.Size(592, 22);
			this.statusBarAdvWorksheet.TabIndex = 2;
			this.statusBarAdvWorksheet.Text = "statusStrip1";
			// 
			// statusBarAdvPanelWorksheet
			// 
			this.statusBarAdvPanelWorksheet.Name = "statusBarAdvPanelWorksheet";
			this.statusBarAdvPanelWorksheet.Size = new System.Drawing.Size(118, 17);
			this.statusBarAdvPanelWorksheet.Text = "toolStripStatusLabel1";
			// 
			// WorksheetForm
			// 
			this.AcceptButton = this.buttonAccept;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(592, 266);
			this.Controls.Add(this.statusBarAdvWorksheet);
			this.Controls.Add(this.buttonAccept);
			this.Name = "WorksheetForm";
			this.helpProviderSyrofenForm.SetShowHelp(this, false);
			this.Text = "WorksheetForm";
			this.Activated += new System.EventHandler(this.WorksheetForm_Activated);
			this.statusBarAdvWorksheet.ResumeLayout(false);
			this.statusBarAdvWorksheet.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		protected static string NewLine{get{return NEWLINE;}}
		#region properties for Other Companies
		/// <summary>
		/// Read by HandleSolveWorksheet on every solve to choose the availability check.
		/// </summary>
		protected OtherCompanyNameFeatureType FeatureType{get{return m_OtherCompanyNameFeatureType;}set{m_OtherCompanyNameFeatureType=value;}}
		#endregion
		/// <summary>
		/// Does nothing, so the base virtual methods that call it are no-ops unless a subclass
		/// overrides them.
		/// </summary>
		private static void ImplementedBySubclass() {}
	}
}
