/*
 * Shows a status manager's results in a dialog with three tabs: statistics, report and messages.
 * When the form loads, it builds the statistics page from a stats generator. It then builds the
 * report page by writing RTF into an off-screen buffer and pasting it in chunks through the
 * clipboard, and removes any tab that has nothing to show. The message list is filled only when
 * its tab is first selected. Each tab's toolbar routes clicks by the button's image index to a
 * save, copy or help action. All data is read through the status manager passed to the
 * constructor, which must be set before the constructor's abort check and before Load runs.
 */
#region Imports
using System;
using System.Globalization;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Win32Api;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.ProjectWiseFacade;
using System.Drawing;
using System.IO;
#endregion

namespace Syrofen.Framework.Windows.Forms.Forms
{
	using Application = System.Windows.Forms.Application;
	/// <summary>
	/// Read-only summary dialog; it only reads the status manager's data, except that it adds
	/// messages to the manager's message list in two places.
	/// </summary>
	public class StatusManagerForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// May stay null; both help paths then do nothing.
		/// </summary>
		private HtmlHelp m_helpmanager = null;

		#region Component Designer generated code

		private System.Windows.Forms.TabControl m_tabControl;
		private System.Windows.Forms.TabPage m_tabPageMessages;
		private System.Windows.Forms.ListView m_listViewMessages;
		private System.Windows.Forms.ColumnHeader m_columnHeaderMessage;
		private System.Windows.Forms.TabPage m_tabPageStatistics;
		private System.Windows.Forms.ToolBar m_toolBarStatistics;
		private System.Windows.Forms.ToolBar m_toolBarMessages;
		private System.Windows.Forms.ToolBarButton m_toolBarButtonSaveStatistics;
		private System.Windows.Forms.ToolBarButton m_toolBarButtonCopyStatistics;
		private System.Windows.Forms.ToolBarButton m_toolBarButtonSaveMessages;
		private System.Windows.Forms.ToolBarButton m_toolBarButtonCopyMessages;
		private System.Windows.Forms.TabPage m_tabPageReport;
		private System.Windows.Forms.ToolBarButton toolBarButton1;
		private System.Windows.Forms.ToolBarButton toolBarButton2;
		private System.Windows.Forms.ToolBar m_toolBarReport;
		private System.Windows.Forms.ToolBarButton toolBarButton3;
		private System.Windows.Forms.ToolBarButton toolBarButton4;
		private System.Windows.Forms.RichTextBox m_richTextBoxReport;
		private System.Windows.Forms.RichTextBox m_richTextBoxStatistics;
		private System.Windows.Forms.ToolBarButton m_toolBarButtonHelpStatistics;
		private System.Windows.Forms.ToolBarButton m_toolBarButtonHelpReport;
		private System.Windows.Forms.ToolBarButton m_toolBarButtonHelpMessages;
		protected System.Windows.Forms.HelpProvider m_helpProvider;

		#endregion

		#region Protected members
		/// <summary>
		/// Generates the statistics text; use it to get the stats
		/// </summary>
		protected Syrofen.Framework.Windows.Forms.Support.StatusManagerStatsGenerator m_statusmgrGenerator;
		/// <summary>
		/// Every private property below reads through this field, so it must be non-null by the
		/// time the constructor's abort check and the Load handler run.
		/// </summary>
		protected Syrofen.Support.User.StatusManager m_statusmgr;
		#endregion
		
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region Construction and Disposal

		/// <summary>
		/// Chains to the two-argument constructor with no help manager, which then supplies the
		/// default help keyword.
		/// </summary>
		public StatusManagerForm ( Syrofen.Support.User.StatusManager astatusmgr )
			: this ( astatusmgr, null )
		{
		}

		public StatusManagerForm ( Syrofen.Support.User.StatusManager astatusmgr, HtmlHelp ahtmlhelp )
			: this ( astatusmgr, ahtmlhelp, "33065" )
		{
		}

		/// <summary>
		/// Main constructor; the others end here.
		/// </summary>
		public StatusManagerForm ( Syrofen.Support.User.StatusManager astatusmgr, HtmlHelp ahtmlhelp, string astringHelpId )
		{
			// Must run first: the list view handle and m_helpProvider used below are created here.
			InitializeComponent();

			//enable label tips in the message list view
			long l = ( long )Syrofen.Support.Win32Api.User32Dll.SendMessage(	this.m_listViewMessages.Handle,FormsTools.LVM_GETEXTENDEDLISTVIEWSTYLE, (IntPtr) 0, (IntPtr) 0 );
			// Read-modify-write: the extended style read above is ORed with the label-tip flag, so
			// any extended styles already set on the list view are kept.
			Syrofen.Support.Win32Api.User32Dll.SendMessage( this.m_listViewMessages.Handle, FormsTools.LVM_SETEXTENDEDLISTVIEWSTYLE, (IntPtr) 0, (IntPtr) (l | FormsTools.LVS_EX_LABELTIP) );
			// The fields are assigned before the abort check, because the StatusManager property
			// used there reads m_statusmgr.
			m_statusmgr = astatusmgr;
			m_helpmanager = ahtmlhelp;

			m_helpProvider.SetHelpKeyword(this, astringHelpId);

			if ( null != StatusManager.ProgressIndicator && StatusManager.ProgressIndicator.IsAborted )
			{
				// Runs at construction time, so each new form built for an aborted operation
				// appends one more error message to the manager's list.
				StatusManager.MessageManager.AddErrorMessage( -1, TextManager.Current[ "hfwff.error.OperationTerminatedByUser" ] );
			}

            // Needs the toolbars, tab control and list view that InitializeComponent created.
            InitializeVisually();
		}

		/// <summary>
		/// HtmlHelpClass which provides online help for this form.
		/// </summary>
		public HtmlHelp HelpManager
		{
			get { return m_helpmanager; }
			set { m_helpmanager = value; }
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion

		/// <summary>
		/// The order of images is a contract. In the first list, 0/1/2 are save/copy/help, which
		/// the toolbar ButtonClick switches dispatch on. In the second list, 0..3 are
		/// success/info/warning/error, which the Load handler uses for the messages tab and the
		/// message list uses through MessageType.
		/// </summary>
		protected void InitializeVisually ()
		{
			this.Icon = (Icon)GraphicResourceManager.Current[ "projectinventory" ];

            ImageList stateImageList = new ImageList();
            stateImageList.Images.Add( (Icon)GraphicResourceManager.Current[ "save" ] );
            stateImageList.Images.Add( (Icon)GraphicResourceManager.Current[ "copy" ] );
            stateImageList.Images.Add( (Icon)GraphicResourceManager.Current[ "help" ] );

            m_toolBarMessages.ImageList = stateImageList;
            m_toolBarReport.ImageList = stateImageList;
            m_toolBarStatistics.ImageList = stateImageList;

            ImageList stateImageList2 = new ImageList();
            stateImageList2.Images.Add( (Icon)GraphicResourceManager.Current[ "success" ] );
            stateImageList2.Images.Add( (Icon)GraphicResourceManager.Current[ "information" ] );
            stateImageList2.Images.Add( (Icon)GraphicResourceManager.Current[ "warning" ] );
            stateImageList2.Images.Add( (Icon)GraphicResourceManager.Current[ "error" ] );

            m_tabControl.ImageList = stateImageList2;
            m_listViewMessages.SmallImageList = stateImageList2;
		}

        /// <summary>
        /// Hook for derived forms; returning true keeps the statistics tab even when there are no
        /// statistics sections.
        /// </summary>
        protected virtual bool ShouldAlwaysShowStatsPage()
        {
            return false;
        }

		/// <summary>
		/// Creates the generator on first call and caches it in m_statusmgrGenerator, so later
		/// calls, including the message save, reuse the same instance.
		/// </summary>
		protected virtual StatusManagerStatsGenerator GetStatsGenerator ()
		{
			//this method can be overridden by deriving module
			//to generate new stats
			if ( null == this.m_statusmgrGenerator )
			{
				this.m_statusmgrGenerator = new StatusManagerStatsGenerator( this.StatusManager );
			}
			return this.m_statusmgrGenerator;
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Tabs are added in the order statistics, report, messages; the Load, HelpRequested,
		/// tab-change and toolbar click handlers are wired here.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StatusManagerForm));
			this.m_tabControl = new System.Windows.Forms.TabControl();
			this.m_tabPageStatistics = new System.Windows.Forms.TabPage();
			this.m_toolBarStatistics = new System.Windows.Forms.ToolBar();
			this.m_toolBarButtonSaveStatistics = new System.Windows.Forms.ToolBarButton();
			this.m_toolBarButtonCopyStatistics = new System.Windows.Forms.ToolBarButton();
			this.m_toolBarButtonHelpStatistics = new System.Windows.Forms.ToolBarButton();
			this.m_richTextBoxStatistics = new System.Windows.Forms.RichTextBox();
			this.m_tabPageReport = new System.Windows.Forms.TabPage();
			this.m_toolBarReport = new System.Windows.Forms.ToolBar();
			this.toolBarButton3 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton4 = new System.Windows.Forms.ToolBarButton();
			this.m_toolBarButtonHelpReport = new System.Windows.Forms.ToolBarButton();
			this.m_richTextBoxReport = new System.Windows.Forms.RichTextBox();
			this.m_tabPageMessages = new System.Windows.Forms.TabPage();
			this.m_toolBarMessages = new System.Windows.Forms.ToolBar();
			this.m_toolBarButtonSaveMessages = new System.Windows.Forms.ToolBarButton();
			this.m_toolBarButtonCopyMessages = new System.Windows.Forms.ToolBarButton();
			this.m_toolBarButtonHelpMessages = new System.Windows.Forms.ToolBarButton();
			this.m_listViewMessages = new System.Windows.Forms.ListView();
			this.m_columnHeaderMessage = new System.Windows.Forms.ColumnHeader();
			this.m_helpProvider = new System.Windows.Forms.HelpProvider();
			this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton2 = new System.Windows.Forms.ToolBarButton();
			this.m_tabControl.SuspendLayout();
			this.m_tabPageStatistics.SuspendLayout();
			this.m_tabPageReport.SuspendLayout();
			this.m_tabPageMessages.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_tabControl
			// 
			this.m_tabControl.Controls.Add(this.m_tabPageStatistics);
			this.m_tabControl.Controls.Add(this.m_tabPageReport);
			this.m_tabControl.Controls.Add(this.m_tabPageMessages);
			resources.ApplyResources(this.m_tabControl, "m_tabControl");
			this.m_tabControl.Name = "m_tabControl";
			this.m_tabControl.SelectedIndex = 0;
			this.m_helpProvider.SetShowHelp(this.m_tabControl, ((bool)(resources.GetObject("m_tabControl.ShowHelp"))));
			this.m_tabControl.SelectedIndexChanged += new System.EventHandler(this.m_tabControl_SelectedIndexChanged);
			// 
			// m_tabPageStatistics
			// 
			this.m_tabPageStatistics.Controls.Add(this.m_toolBarStatistics);
			this.m_tabPageStatistics.Controls.Add(this.m_richTextBoxStatistics);
			resources.ApplyResources(this.m_tabPageStatistics, "m_tabPageStatistics");
			this.m_tabPageStatistics.Name = "m_tabPageStatistics";
			this.m_helpProvider.SetShowHelp(this.m_tabPageStatistics, ((bool)(resources.GetObject("m_tabPageStatistics.ShowHelp"))));
			// 
			// m_toolBarStatistics
			// 
			resources.ApplyResources(this.m_toolBarStatistics, "m_toolBarStatistics");
			this.m_toolBarStatistics.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																									this.m_toolBarButtonSaveStatistics,
																									this.m_toolBarButtonCopyStatistics,
																									this.m_toolBarButtonHelpStatistics});
			this.m_toolBarStatistics.Divider = false;
			this.m_toolBarStatistics.Name = "m_toolBarStatistics";
			this.m_helpProvider.SetShowHelp(this.m_toolBarStatistics, ((bool)(resources.GetObject("m_toolBarStatistics.ShowHelp"))));
			this.m_toolBarStatistics.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.m_toolBarStatistics_ButtonClick);
			// 
			// m_toolBarButtonSaveStatistics
			// 
			resources.ApplyResources(this.m_toolBarButtonSaveStatistics, "m_toolBarButtonSaveStatistics");
			this.m_toolBarButtonSaveStatistics.Name = "m_toolBarButtonSaveStatistics";
			// 
			// m_toolBarButtonCopyStatistics
			// 
			resources.ApplyResources(this.m_toolBarButtonCopyStatistics, "m_toolBarButtonCopyStatistics");
			this.m_toolBarButtonCopyStatistics.Name = "m_toolBarButtonCopyStatistics";
			// 
			// m_toolBarButtonHelpStatistics
			// 
			resources.ApplyResources(this.m_toolBarButtonHelpStatistics, "m_toolBarButtonHelpStatistics");
			this.m_toolBarButtonHelpStatistics.Name = "m_toolBarButtonHelpStatistics";
			// 
			// m_richTextBoxStatistics
			// 
			resources.ApplyResources(this.m_richTextBoxStatistics, "m_richTextBoxStatistics");
			this.m_richTextBoxStatistics.Name = "m_richTextBoxStatistics";
			this.m_richTextBoxStatistics.ReadOnly = true;
			this.m_helpProvider.SetShowHelp(this.m_richTextBoxStatistics, ((bool)(resources.GetObject("m_richTextBoxStatistics.ShowHelp"))));
			this.m_richTextBoxStatistics.TabStop = false;
			// 
			// m_tabPageReport
			// 
			this.m_tabPageReport.Controls.Add(this.m_toolBarReport);
			this.m_tabPageReport.Controls.Add(this.m_richTextBoxReport);
			resources.ApplyResources(this.m_tabPageReport, "m_tabPageReport");
			this.m_tabPageReport.Name = "m_tabPageReport";
			this.m_helpProvider.SetShowHelp(this.m_tabPageReport, ((bool)(resources.GetObject("m_tabPageReport.ShowHelp"))));
			// 
			// m_toolBarReport
			// 
			resources.ApplyResources(this.m_toolBarReport, "m_toolBarReport");
			this.m_toolBarReport.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																								this.toolBarButton3,
																								this.toolBarButton4,
																								this.m_toolBarButtonHelpReport});
			this.m_toolBarReport.Divider = false;
			this.m_toolBarReport.Name = "m_toolBarReport";
			this.m_helpProvider.SetShowHelp(this.m_toolBarReport, ((bool)(resources.GetObject("m_toolBarReport.ShowHelp"))));
			this.m_toolBarReport.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.m_toolBarReport_ButtonClick);
			// 
			// toolBarButton3
			// 
			resources.ApplyResources(this.toolBarButton3, "toolBarButton3");
			this.toolBarButton3.Name = "toolBarButton3";
			// 
			// toolBarButton4
			// 
			resources.ApplyResources(this.toolBarButton4, "toolBarButton4");
			this.toolBarButton4.Name = "toolBarButton4";
			// 
			// m_toolBarButtonHelpReport
			// 
			resources.ApplyResources(this.m_toolBarButtonHelpReport, "m_toolBarButtonHelpReport");
			this.m_toolBarButtonHelpReport.Name = "m_toolBarButtonHelpReport";
			// 
			// m_richTextBoxReport
			// 
			resources.ApplyResources(this.m_richTextBoxReport, "m_richTextBoxReport");
			this.m_richTextBoxReport.Name = "m_richTextBoxReport";
			this.m_richTextBoxReport.ReadOnly = true;
			this.m_helpProvider.SetShowHelp(this.m_richTextBoxReport, ((bool)(resources.GetObject("m_richTextBoxReport.ShowHelp"))));
			// 
			// m_tabPageMessages
			// 
			this.m_tabPageMessages.Controls.Add(this.m_toolBarMessages);
			this.m_tabPageMessages.Controls.Add(this.m_listViewMessages);
			resources.ApplyResources(this.m_tabPageMessages, "m_tabPageMessages");
			this.m_tabPageMessages.Name = "m_tabPageMessages";
			this.m_helpProvider.SetShowHelp(this.m_tabPageMessages, ((bool)(resources.GetObject("m_tabPageMessages.ShowHelp"))));
			// 
			// m_toolBarMessages
			// 
			resources.ApplyResources(this.m_toolBarMessages, "m_toolBarMessages");
			this.m_toolBarMessages.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																								  this.m_toolBarButtonSaveMessages,
																								  this.m_toolBarButtonCopyMessages,
																								  this.m_toolBarButtonHelpMessages});
			this.m_toolBarMessages.Divider = false;
			this.m_toolBarMessages.Name = "m_toolBarMessages";
			this.m_helpProvider.SetShowHelp(this.m_toolBarMessages, ((bool)(resources.GetObject("m_toolBarMessages.ShowHelp"))));
			this.m_toolBarMessages.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.m_toolBarMessages_ButtonClick);
			// 
			// m_toolBarButtonSaveMessages
			// 
			resources.ApplyResources(this.m_toolBarButtonSaveMessages, "m_toolBarButtonSaveMessages");
			this.m_toolBarButtonSaveMessages.Name = "m_toolBarButtonSaveMessages";
			// 
			// m_toolBarButtonCopyMessages
			// 
			resources.ApplyResources(this.m_toolBarButtonCopyMessages, "m_toolBarButtonCopyMessages");
			this.m_toolBarButtonCopyMessages.Name = "m_toolBarButtonCopyMessages";
			// 
			// m_toolBarButtonHelpMessages
			// 
			resources.ApplyResources(this.m_toolBarButtonHelpMessages, "m_toolBarButtonHelpMessages");
			this.m_toolBarButtonHelpMessages.Name = "m_toolBarButtonHelpMessages";
			// 
			// m_listViewMessages
			// 
			resources.ApplyResources(this.m_listViewMessages, "m_listViewMessages");
			this.m_listViewMessages.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																								  this.m_columnHeaderMessage});
			this.m_listViewMessages.FullRowSelect = true;
			this.m_listViewMessages.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.m_listViewMessages.HideSelection = false;
			this.m_listViewMessages.Name = "m_listViewMessages";
			this.m_helpProvider.SetShowHelp(this.m_listViewMessages, ((bool)(resources.GetObject("m_listViewMessages.ShowHelp"))));
			this.m_listViewMessages.UseCompatibleStateImageBehavior = false;
			this.m_listViewMessages.View = System.Windows.Forms.View.Details;
			// 
			// m_columnHeaderMessage
			// 
			resources.ApplyResources(this.m_columnHeaderMessage, "m_columnHeaderMessage");
			// 
			// toolBarButton1
			// 
			resources.ApplyResources(this.toolBarButton1, "toolBarButton1");
			this.toolBarButton1.Name = "toolBarButton1";
			// 
			// toolBarButton2
			// 
			resources.ApplyResources(this.toolBarButton2, "toolBarButton2");
			this.toolBarButton2.Name = "toolBarButton2";
			// 
			// StatusManagerForm
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.m_tabControl);
			this.m_helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
			this.MinimizeBox = false;
			this.Name = "StatusManagerForm";
			this.m_helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.HmStatisticsForm_Load);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.HmStatusManagerForm_HelpRequested);
			this.m_tabControl.ResumeLayout(false);
			this.m_tabPageStatistics.ResumeLayout(false);
			this.m_tabPageStatistics.PerformLayout();
			this.m_tabPageReport.ResumeLayout(false);
			this.m_tabPageReport.PerformLayout();
			this.m_tabPageMessages.ResumeLayout(false);
			this.m_tabPageMessages.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion

		#region Private properties
		private StatusManager StatusManager
		{
			get { return m_statusmgr; }
		}

		/// <summary>
		/// These three properties go back to the status manager on every access instead of caching.
		/// </summary>
		private StatisticsManager StatisticsManager
		{
			get { return this.StatusManager.StatisticsManager; }
		}

		private ReportManager ReportManager
		{
			get { return this.StatusManager.ReportManager; }
		}

		private StatusMessageManager MessageManager
		{
			get { return this.StatusManager.MessageManager; }
		}
		#endregion

		#region Updating Controls
		/// <summary>
		/// Either removes the statistics tab (no sections and no override) or loads the generated
		/// RTF; Select(0, 0) puts the caret at the start so the view shows the top.
		/// </summary>
		private void m_richTextBox_Update()
		{
			if ( StatisticsManager.Sections.Count == 0 && !ShouldAlwaysShowStatsPage() )
			{
				this.m_tabControl.Controls.Remove(this.m_tabPageStatistics);
				return;
			}

			//Statistics
			this.m_richTextBoxStatistics.Rtf = GetStatsGenerator().GenerateStatistics();

			//move the scroll bar to zero
			this.m_richTextBoxStatistics.Select ( 0 , 0 );
		}
		/// <summary>
		/// Builds the report in a temporary RichTextBox, then moves it into m_richTextBoxReport
		/// through PasteFromBuffer, once per section and also every 150 items. A delay form with a
		/// progress bar stays up until the loop ends.
		/// </summary>
		private void m_richTextBoxReport_Update()
		{
			//sanity
			if ( this.ReportManager.Sections.Count == 0 )
			{
				this.m_tabControl.Controls.Remove(this.m_tabPageReport);
				return;
			}

			DelayIndicatorForm delayForm = new DelayIndicatorForm( TextManager.Current[ "loadingReport" ] );
			delayForm.Owner = this;
			delayForm.progressBar.Visible = true;
			// The delay form is shown and DoEvents is pumped so it paints before the long loop
			// starts.
			FormLibrary.Show( delayForm , this );
			Application.DoEvents();
			FormLibrary.BringToFrontAndFocus(  delayForm );

			Font titleFont = (Font)GraphicResourceManager.Current[ "hfwff.font.StatusManagerFormRichTextBoxReportUpdateFontTitle" ];
			Font headerFont = (Font)GraphicResourceManager.Current[ "hfwff.font.StatusManagerFormRichTextBoxReportUpdateFontHeader" ];
			Font bodyFont = (Font)GraphicResourceManager.Current[ "hfwff.font.StatusManagerFormRichTextBoxUpdateFontBody" ];

			//set up a temporary rich text box
			RichTextBox richTextBuffer = new RichTextBox();

			// title/timestamp
			richTextBuffer.SelectionIndent = 0;

			// SelectionFont and SelectionIndent are set before each AppendText so that the
			// appended text takes that formatting.
			richTextBuffer.SelectionFont = titleFont;
			richTextBuffer.AppendText  ( TextManager.Current[ "hfwff.StatusManagerFormRichTextBoxReportUpdateReportManagerReport" , ReportManager.Label ]);

			richTextBuffer.SelectionFont = bodyFont;
			richTextBuffer.SelectionIndent = 30;
			richTextBuffer.AppendText ( TextManager.Current[ "hfwff.StatusManagerFormRichTextBoxReportUpdateStatisticsManagerDescription" , StatusManager.Description ]);

			richTextBuffer.SelectionFont = bodyFont;
			richTextBuffer.AppendText  ( TextManager.Current[ "hfwff.StatusManagerFormRichTextBoxReportUpdateStatusManagerDateElapsedTime" , StatusManager.DateStamp.ToShortDateString() ] );

			// The indent goes back to 0 so the abort notice and the first section header start
			// flush left.
			richTextBuffer.SelectionIndent = 0;
			//operation aborted
			if (StatusManager.ProgressIndicator != null && StatusManager.ProgressIndicator.IsAborted)
			{
				richTextBuffer.SelectionFont = bodyFont;
				richTextBuffer.AppendText  ( TextManager.Current[ "hfwff.StatusManagerFormRichTextBoxUpdateOperationTerminatedByUser" ] );
			}

			//predefine the number of items
			int itemCounter = 0;

			//set up the progress indicator
			delayForm.progressBar.Minimum	= 0;
			// The range is 0..100 because the value is set from MathLibrary.ComputePercentage.
			delayForm.progressBar.Value		= 0;
			delayForm.progressBar.Maximum	= 100;

			for (int sectionIndx = 0; sectionIndx < this.ReportManager.Sections.Count ; sectionIndx++ )
			{
				ReportSection section = (ReportSection) this.ReportManager.Sections[sectionIndx];

				richTextBuffer.SelectionFont = headerFont;
				richTextBuffer.AppendText ( 	TextManager.Current[ "hfwff.StatusManagerFormRichTextBoxSectionLabel" , section.Label ]		);

				// Items under a header are indented by 30; the header itself was written at indent
				// 0.
				richTextBuffer.SelectionIndent = 30;

				for (int itemIndx = 0; itemIndx < section.Items.Count; itemIndx++ )
				{
					// itemCounter is not reset between sections, so the 150-item flush below fires
					// at the 150th, 300th… item overall. The progress value uses the index within
					// the current section, so the bar restarts for each section.
					ReportSectionItem item = (ReportSectionItem)section.Items[itemIndx];

					//text font for heading
					richTextBuffer.SelectionFont = bodyFont;
					richTextBuffer.AppendText ( TextManager.Current[ "hfwff.StatusManagerFormRichTextBoxItemLabel" , item.Label ]);

					//update the item count
					itemCounter++;

					//this section of code prevents the richtextbox from getting too long
					//in that the buffer between this and the actual rich text box erase after
					//every 150 items.
					if ( itemCounter % 150==0)
					{
						//paste the buffered item buffer
						PasteFromBuffer ( richTextBuffer );
					
						//clear out the buffer
						richTextBuffer.Clear();

						//reset the indent
						richTextBuffer.SelectionIndent=30;
					}

					//update the progress bar to reflect the anticipated number of items
					delayForm.progressBar.Value = MathLibrary.ComputePercentage(itemIndx,section.Items.Count);

					//refresh the screen and put the cursor back to waiting
					if ( itemIndx % 50 == 0 )
					{
						// Runs on item indexes 0, 50, 100… of each section; DoEvents lets the bar
						// repaint, and the wait cursor is set again afterwards.
						Application.DoEvents();
						this.Cursor=Cursors.WaitCursor;
					}
				}

				//paste the buffered item buffer
				PasteFromBuffer ( richTextBuffer );

				// clear all
				richTextBuffer.Clear();

				// Reset so the next section header starts at indent 0.
				richTextBuffer.SelectionIndent=0;
				
				//refresh the view so we can see that we are not dormant.
				Application.DoEvents();
				this.Cursor=Cursors.WaitCursor;
			}
	
			//remove the report tab if no items are present
			if ( 0 == itemCounter ) 
			{
				// Covers sections that exist but hold no items; the headers were already pasted,
				// but the tab is dropped anyway.
				m_tabControl.Controls.Remove ( this.m_tabPageReport );
			}

			//put the cursor back to default
			this.Cursor=Cursors.Default;

			//NowDoneLoading
			delayForm.Close();

			// move the scroll bar to zero
			this.m_richTextBoxReport.Select ( 0 , 0);
		}

		/// <summary>
		/// Moves the whole buffer into the report box as RTF; each paste goes in at the caret,
		/// which sits after the previous paste, so the chunks land in order.
		/// </summary>
		private void PasteFromBuffer ( RichTextBox arichTextBuffer )
		{
			//select all in buffer and copy
			arichTextBuffer.SelectAll();
			// Copy goes through the system clipboard, so it replaces whatever the user had copied
			// before.
			arichTextBuffer.Copy();

			//paste the buffered item buffer in the real richTextBox for report

			DataFormats.Format rtfFormat = DataFormats.GetFormat(DataFormats.Rtf);

			// Paste is refused on a read-only box, so ReadOnly is lifted just for the paste and
			// restored after it.
			this.m_richTextBoxReport.ReadOnly=false;
			this.m_richTextBoxReport.Paste(rtfFormat);
			this.m_richTextBoxReport.ReadOnly=true;
		}

		private void HmStatisticsForm_Load(object sender, System.EventArgs e)
		{
			this.Text = TextManager.Current[  "hfwff.StatusManagerSummary" , StatusManager.Label ];

			//update the statistic and report tabs
			m_richTextBox_Update();
			// Runs after the statistics update; the report build shows its own delay form while
			// the dialog is loading.
			m_richTextBoxReport_Update();

			//set the image for the message tab
			if ( MessageManager.HasMessages )
			{
				// The checks run from least to most severe and each one overwrites the index, so
				// the most severe kind present wins. For example, with info and error messages the
				// index ends at 3, the error icon.
				m_tabPageMessages.ImageIndex=0;
			}
			if ( MessageManager.HasInfoMessages )
			{
				m_tabPageMessages.ImageIndex=1;
			}
			if ( MessageManager.HasWarningMessages )
		{
			m_tabPageMessages.ImageIndex=2;
		}
			if ( MessageManager.HasErrorMessages )
		{
			m_tabPageMessages.ImageIndex=3;
		}
	}

		/// <summary>
		/// Fills the list view from the manager's messages with one column each. When there are
		/// none, a placeholder message is added to the manager's own list, not only to the view.
		/// </summary>
		private void m_listViewMessages_Update()
		{
			if (MessageManager.Messages.Count == 0)
			{
				MessageManager.AddMessage ( -1 , TextManager.Current[ "hfwff.MessageManagerNoMessages" ] );
			}

			// Sized after the placeholder step, so the array always has at least one slot.
			ListViewItem[] items = new ListViewItem[ MessageManager.Messages.Count ];
			ListViewItem item;
			String[] itemText = new String[1];

			this.Cursor = Cursors.WaitCursor;
			// BeginUpdate/EndUpdate stop repainting while the list is cleared and refilled.
			this.m_listViewMessages.BeginUpdate();

			m_listViewMessages.Items.Clear();
			int count=0;
			foreach ( StatusMessageItem messageItem in MessageManager.Messages )
			{
				itemText[0] = messageItem.Message;

				item = new ListViewItem ( itemText );
				// Casts MessageType straight to an image index, so its numeric values must line up
				// with the four icons in the second image list.
				item.ImageIndex = (int)messageItem.MessageType;

				items[count] = item;
				count++;
			}

			m_listViewMessages.Items.AddRange( items );

			this.m_listViewMessages.EndUpdate ();
			this.Cursor = Cursors.Default;
		}
		#endregion

		#region Private Methods
		private void m_buttonClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Fills the list only the first time the messages tab is shown; after that the list is
		/// never empty, because of the placeholder.
		/// </summary>
		private void m_tabControl_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if ( m_tabControl.SelectedTab == this.m_tabPageMessages && this.m_listViewMessages.Items.Count == 0 )
			{
				this.m_listViewMessages_Update();
			}
		}

		private void m_buttonHelp_Click(object sender, System.EventArgs e)
		{
			ClickedHelp();
		}

		private void ClickedHelp ()
		{
			// Without a help manager the Help toolbar buttons do nothing.
			if ( null != this.HelpManager )
			{
				this.HelpManager.ShowHelp ( this , HtmlHelp.HelpWindowType.TopicOnly , m_helpProvider );
			}
		}

		private void HmStatusManagerForm_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			if ( null != HelpManager )
			{
				// Forwards the HelpEventArgs, unlike the toolbar path in ClickedHelp.
				HelpManager.ShowHelp ( this , HtmlHelp.HelpWindowType.TopicOnly , m_helpProvider , hlpevent );
			}
		}

		#region save/copying display stat
		/// <summary>
		/// Sets up a save dialog for one extension and returns true only when it ends with OK. For
		/// example, description "Rich Text" and aext "rtf" give the filter "Rich Text
		/// (*.rtf)|*.rtf". The save delegate and extension are handed to ShowPrompt.
		/// </summary>
		private bool BrowseForNewFile ( string afilename , string aext , 
			string adescription , SaveDelegate saveDelegate )
		{
			SaveFileWrapper sfw = new SaveFileWrapper();

			sfw.Title = TextManager.Current[ "saveFile" ];
			sfw.CheckFileExists = false;
			sfw.CheckPathExists = true;
			sfw.OverwritePrompt = true;
			sfw.ValidateNames = true;
			sfw.FileName = afilename;
			sfw.DefaultExt = aext;
			sfw.AddExtension = true;
			sfw.Filter = adescription + " (*." + aext + ")|*." + aext;

			bool ret = ( DialogResult.OK == sfw.ShowPrompt( saveDelegate, aext ) );

			// The wrapper is disposed whether or not the user saved.
			sfw.Dispose();

			return ret;
		}
		#endregion

		#region save/copying statistics
		private void ClickedSaveStatistics()
		{
			BrowseForNewFile ( TextManager.Current[ "hfwff.StatusManagerFormSaveStatisticsFileName" ] + ".rtf" , 
				"rtf" ,  TextManager.Current[ "hfwff.StatusManagerFormRichText" ] , 
				new SaveDelegate(SaveStatisticsPrompt) );
		}

		/// <summary>
		/// RichTextBox.SaveFile(string) writes RTF; any exception is turned into a warning box and
		/// a false result.
		/// </summary>
		private bool SaveStatisticsPrompt ( ref string strFileName , object param , SaveOptions options )
		{
			try
			{
				this.m_richTextBoxStatistics.SaveFile ( strFileName );
			}
			catch
			{
				MessageBox.Show( this , TextManager.Current[ "hfwff.error.ErrorSavingStatistics" ] , TextManager.Current[ "hfwff.Statistics" ] , MessageBoxButtons.OK,MessageBoxIcon.Warning );
				return false;
			}
			return true;
		}

		private void ClickedSaveReport()
		{
			BrowseForNewFile ( TextManager.Current[ "hfwff.StatusManagerFormSaveReportFileName" ] + ".rtf" ,
				"rtf" ,  TextManager.Current[ "hfwff.StatusManagerFormRichText" ] , 
				new SaveDelegate(SaveReportPrompt) );
		}

		private bool SaveReportPrompt ( ref string strFileName , object param , SaveOptions options )
		{
			try
			{
				this.m_richTextBoxReport.SaveFile ( strFileName );
			}
			catch
			{
				MessageBox.Show( this , TextManager.Current[ "hfwff.error.ErrorSavingReport" ] , TextManager.Current[ "hfwff.Report" ] , MessageBoxButtons.OK,MessageBoxIcon.Warning );
				return false;
			}
			return true;
		}

		/// <summary>
		/// With no selection the whole text is copied; otherwise only the selection is copied.
		/// </summary>
		private void ClickedCopyStatistics()
		{
			if ( this.m_richTextBoxStatistics.SelectionLength <= 0 )
			{
				this.m_richTextBoxStatistics.SelectAll();
			}
			this.m_richTextBoxStatistics.Copy();
		}

		private void ClickedCopyReport()
		{
			if ( this.m_richTextBoxReport.SelectionLength <= 0 )
			{
				this.m_richTextBoxReport.SelectAll();
			}
			this.m_richTextBoxReport.Copy();
		}

		/// <summary>
		/// Dispatches on the button's image index (0 save, 1 copy, 2 help); any other index does
		/// nothing.
		/// </summary>
		private void m_toolBarStatistics_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			switch ( e.Button.ImageIndex )
			{
				case 0:
					this.ClickedSaveStatistics();
					break;
				case 1:
					this.ClickedCopyStatistics();
					break;
				case 2:
					this.ClickedHelp();
					break;
			}	
		}

		private void m_toolBarReport_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			switch ( e.Button.ImageIndex )
			{
				case 0:
					this.ClickedSaveReport();
					break;
				case 1:
					this.ClickedCopyReport();
					break;
				case 2:
					this.ClickedHelp();
					break;
			}	
		}
		#endregion

		#region save/copy messages

		#region copy messages
		/// <summary>
		/// Writes one line per list row with the sub-item texts separated by tabs. The counter n
		/// leaves out a trailing tab, so a one-column row gets no tab at all.
		/// </summary>
		private void WriteMessages( TextWriter awriter )
		{
			Cursor.Current = Cursors.WaitCursor;
			foreach ( ListViewItem item in this.m_listViewMessages.Items )
			{
				int n = 1;
				foreach ( ListViewItem.ListViewSubItem subItem in item.SubItems )
				{
					awriter.Write ( subItem.Text );
					if ( n < item.SubItems.Count )
					{
						awriter.Write ("\t");
					}
					n++;
				}
				awriter.WriteLine();
			}
			Cursor.Current = Cursors.Default;
		}

		#endregion

		#region save messages
		private void ClickedSaveMessages()
		{
			BrowseForNewFile ( TextManager.Current[ "hfwff.StatusManagerFormSaveMessagesFileName" ] + ".txt" , 
				"txt" , TextManager.Current[ "hfwff.StatusManagerFormTextFile" ] , 
				new SaveDelegate(SaveMessagesPrompt) );
		}

		/// <summary>
		/// Saving goes through the stats generator's WriteMessages with the chosen path, while
		/// copying reads the list view rows; a false result shows a warning and is passed back to
		/// the dialog.
		/// </summary>
		private bool SaveMessagesPrompt ( ref string strFileName , object param , SaveOptions options )
		{
			Cursor.Current = Cursors.WaitCursor;

			bool ret = GetStatsGenerator().WriteMessages ( strFileName );

			Cursor.Current = Cursors.Default;

			if ( false == ret )
			{
				MessageBoxLibrary.ShowWarning ( this , TextManager.Current[ "hfwff.error.ErrorSavingMessages" ] , "" );
			}

			return ret;
		}

		#endregion

		#region copy messages
		private void ClickedCopyMessages()
		{
			// The writer is closed before ToString, which still returns the text already written.
			StringWriter sw = new StringWriter ( CultureInfo.CurrentCulture );
			WriteMessages ( sw );
			sw.Close();

			// Passing true keeps the text on the clipboard after the application exits.
			Clipboard.SetDataObject(sw.ToString(), true);
		}
		#endregion

		/// <summary>
		/// Same image-index dispatch as the other toolbars: 0 save messages, 1 copy messages, 2
		/// help.
		/// </summary>
		private void m_toolBarMessages_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			switch ( e.Button.ImageIndex )
			{
				case 0:
					this.ClickedSaveMessages();
					break;
				case 1:
					this.ClickedCopyMessages();
					break;
				case 2:
					this.ClickedHelp();
					break;
			}	
		}
		#endregion
		#endregion
	}
}
