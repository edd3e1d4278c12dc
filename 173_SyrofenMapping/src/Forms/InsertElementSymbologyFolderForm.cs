/*
 * Asks the user how to resolve a folder collision while inserting element symbology: merge,
 * rename, skip or cancel. The constructor stores the insert manager and the labels used in the
 * texts, and InitializeText picks the title and rename message from the manager's runtime type.
 * Each button closes the form and sets DialogResult: merge gives No, rename gives OK, skip gives
 * Ignore and cancel gives Cancel. When the "do for all" box is checked, merge, rename and skip
 * also pass their result to the manager's SetGroupCollisionDoForAll, while cancel does not.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Support.Support;

namespace Syrofen.Mapping.Forms
{
	public class InsertElementSymbologyFolderForm : SyrofenForm
	{
		private IContainer components;
		private Mapping.Support.ElementSymbologyInsertManager m_insertManager;

		private string m_label;
		private string m_path;
		private string m_renameLabel;
		
		private Label action;
		private Label message;
		private TableLayoutPanel tableLayoutPanel3;
		private Button buttonRename;
		private Label messageRename;
		private TableLayoutPanel tableLayoutPanel6;
		private Button buttonMerge;
		private Label messageMerge;
		private CheckBox checkBoxDoForAll;
		private Button buttonSkip;
		private Button buttonCancel;
		private TableLayoutPanel tableLayoutPanel1;
		private Panel panel1;
		
		#region Construction

		public InsertElementSymbologyFolderForm( Mapping.Support.ElementSymbologyInsertManager insertManager, string label, string path, string renameLabel )
		{
			m_insertManager = insertManager;
			m_label = label;
			m_path = path;
			m_renameLabel = renameLabel;

			InitializeComponent();
		}
		#endregion

		#region Implemented SyrofenForm methods

		protected override void InitializeText()
		{
			base.InitializeText();

			message.Text = TextManager.Current[ "InsertElementSymbologyFolderMessage", m_label, m_path ];
			action.Text = TextManager.Current[ "InsertElementSymbologyAction" ];

			buttonMerge.Text = TextManager.Current[ "InsertElementSymbologyFolderMerge" ];
			messageMerge.Text = TextManager.Current[ "InsertElementSymbologyFolderMergeMessage" ];

			buttonRename.Text = TextManager.Current[ "InsertElementSymbologyFolderRename" ];
			checkBoxDoForAll.Text = TextManager.Current[ "InsertElementSymbologyFolderDoForAll" ];

			buttonSkip.Text = TextManager.Current[ "Skip" ];
			buttonCancel.Text = TextManager.Current[ "Cancel" ];

			// If the manager is neither of these two types, the window title and messageRename
			// keep the text applied from the resources in InitializeComponent.
			if ( m_insertManager is Mapping.Support.ElementSymbologyCopyPasteManager )
			{
				this.Text = TextManager.Current[ "PasteElementSymbologyFolder" ];

				messageRename.Text = TextManager.Current[ "PasteElementSymbologyFolderRenameMessage", m_renameLabel ];
			}
			else if ( m_insertManager is Mapping.Support.SymbologyDefinitionsImportExportManager )
			{
				this.Text = TextManager.Current[ "ImportElementSymbologyFolder" ];

				messageRename.Text = TextManager.Current[ "ImportElementSymbologyFolderRenameMessage", m_renameLabel ];
			}
		}
		#endregion

		#region Control Event Handlers

		private void buttonMerge_Click( object sender, EventArgs e )
		{
			Close();

			// Merge is reported as DialogResult.No, so callers must read No as "merge" rather than
			// "decline".
			DialogResult = DialogResult.No;

			// SetCollisionDoForAll reads DialogResult, so it must run after the assignment above;
			// otherwise the manager would receive the previous result.
			SetCollisionDoForAll();
		}

		private void buttonRename_Click( object sender, EventArgs e )
		{
			Close();

			DialogResult = DialogResult.OK;

			SetCollisionDoForAll();
		}

		private void buttonSkip_Click( object sender, EventArgs e )
		{
			Close();

			DialogResult = DialogResult.Ignore;

			SetCollisionDoForAll();
		}

		private void SetCollisionDoForAll()
		{
			// When the box is unchecked the manager is not told anything, and only the returned
			// DialogResult carries the choice.
			if ( checkBoxDoForAll.Checked )
			{
				m_insertManager.SetGroupCollisionDoForAll( DialogResult );
			}
		}
		
		private void buttonCancel_Click( object sender, EventArgs e )
		{
			// Cancel never calls SetCollisionDoForAll, so a checked "do for all" box is ignored
			// here; Esc also reaches this handler because the form's CancelButton is buttonCancel.
			Close();

			DialogResult = DialogResult.Cancel;
		}
		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing && ( components != null ) )
			{
				components.Dispose();
			}

			base.Dispose( disposing );
		}

		void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager( typeof( InsertElementSymbologyFolderForm ) );
			this.checkBoxDoForAll = new System.Windows.Forms.CheckBox();
			this.buttonSkip = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
			this.buttonRename = new System.Windows.Forms.Button();
			this.messageRename = new System.Windows.Forms.Label();
			this.action = new System.Windows.Forms.Label();
			this.message = new System.Windows.Forms.Label();
			this.tableLayoutPanel6 = new System.Windows.Forms.TableLayoutPanel();
			this.messageMerge = new System.Windows.Forms.Label();
			this.buttonMerge = new System.Windows.Forms.Button();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.tableLayoutPanel3.SuspendLayout();
			this.tableLayoutPanel6.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// checkBoxDoForAll
			// 
			resources.ApplyResources( this.checkBoxDoForAll, "checkBoxDoForAll" );
			this.checkBoxDoForAll.CausesValidation = false;
			this.checkBoxDoForAll.Name = "checkBoxDoForAll";
			this.checkBoxDoForAll.UseVisualStyleBackColor = true;
			// 
			// buttonSkip
			// 
			resources.ApplyResources( this.buttonSkip, "buttonSkip" );
			this.buttonSkip.Name = "buttonSkip";
			this.buttonSkip.UseVisualStyleBackColor = true;
			this.buttonSkip.Click += new System.EventHandler( this.buttonSkip_Click );
			// 
			// buttonCancel
			// 
			resources.ApplyResources( this.buttonCancel, "buttonCancel" );
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new System.EventHandler( this.buttonCancel_Click );
			// 
			// tableLayoutPanel3
			// 
			resources.ApplyResources( this.tableLayoutPanel3, "tableLayoutPanel3" );
			this.tableLayoutPanel3.Controls.Add( this.buttonRename, 0, 0 );
			this.tableLayoutPanel3.Controls.Add( this.messageRename, 1, 0 );
			this.tableLayoutPanel3.MaximumSize = new System.Drawing.Size( 400, 500 );
			this.tableLayoutPanel3.MinimumSize = new System.Drawing.Size( 400, 0 );
			this.tableLayoutPanel3.Name = "tableLayoutPanel3";
			// 
			// buttonRename
			// 
			resources.ApplyResources( this.buttonRename, "buttonRename" );
			this.buttonRename.BackColor = System.Drawing.SystemColors.Control;
			this.buttonRename.CausesValidation = false;
			this.buttonRename.MaximumSize = new System.Drawing.Size( 130, 50 );
			this.buttonRename.MinimumSize = new System.Drawing.Size( 130, 50 );
			this.buttonRename.Name = "buttonRename";
			this.buttonRename.UseVisualStyleBackColor = true;
			this.buttonRename.Click += new System.EventHandler( this.buttonRename_Click );
			// 
			// messageRename
			// 
			resources.ApplyResources( this.messageRename, "messageRename" );
			this.messageRename.MaximumSize = new System.Drawing.Size( 258, 400 );
			this.messageRename.MinimumSize = new System.Drawing.Size( 258, 0 );
			this.messageRename.Name = "messageRename";
			// 
			// action
			// 
			resources.ApplyResources( this.action, "action" );
			this.action.MaximumSize = new System.Drawing.Size( 400, 500 );
			this.action.MinimumSize = new System.Drawing.Size( 400, 0 );
			this.action.Name = "action";
			// 
			// message
			// 
			resources.ApplyResources( this.message, "message" );
			this.message.MaximumSize = new System.Drawing.Size( 400, 500 );
			this.message.MinimumSize = new System.Drawing.Size( 400, 0 );
			this.message.Name = "message";
			this.message.UseMnemonic = false;
			// 
			// tableLayoutPanel6
			// 
			resources.ApplyResources( this.tableLayoutPanel6, "tableLayoutPanel6" );
			this.tableLayoutPanel6.Controls.Add( this.messageMerge, 1, 0 );
			this.tableLayoutPanel6.Controls.Add( this.buttonMerge, 0, 0 );
			this.tableLayoutPanel6.MaximumSize = new System.Drawing.Size( 400, 500 );
			this.tableLayoutPanel6.MinimumSize = new System.Drawing.Size( 400, 0 );
			this.tableLayoutPanel6.Name = "tableLayoutPanel6";
			// 
			// messageMerge
			// 
			resources.ApplyResources( this.messageMerge, "messageMerge" );
			this.messageMerge.MaximumSize = new System.Drawing.Size( 258, 400 );
			this.messageMerge.MinimumSize = new System.Drawing.Size( 258, 0 );
			this.messageMerge.Name = "messageMerge";
			// 
			// buttonMerge
			// 
			resources.ApplyResources( this.buttonMerge, "buttonMerge" );
			this.buttonMerge.BackColor = System.Drawing.SystemColors.Control;
			this.buttonMerge.CausesValidation = false;
			this.buttonMerge.MaximumSize = new System.Drawing.Size( 130, 50 );
			this.buttonMerge.MinimumSize = new System.Drawing.Size( 130, 50 );
			this.buttonMerge.Name = "buttonMerge";
			this.buttonMerge.UseVisualStyleBackColor = true;
			this.buttonMerge.Click += new System.EventHandler( this.buttonMerge_Click );
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources( this.tableLayoutPanel1, "tableLayoutPanel1" );
			this.tableLayoutPanel1.Controls.Add( this.message, 0, 0 );
			this.tableLayoutPanel1.Controls.Add( this.action, 0, 1 );
			this.tableLayoutPanel1.Controls.Add( this.tableLayoutPanel3, 0, 3 );
			this.tableLayoutPanel1.Controls.Add( this.tableLayoutPanel6, 0, 2 );
			this.tableLayoutPanel1.Controls.Add( this.panel1, 0, 4 );
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// panel1
			// 
			this.panel1.Controls.Add( this.checkBoxDoForAll );
			this.panel1.Controls.Add( this.buttonCancel );
			this.panel1.Controls.Add( this.buttonSkip );
			resources.ApplyResources( this.panel1, "panel1" );
			this.panel1.Name = "panel1";
			// 
			// InsertElementSymbologyFolderForm
			// 
			this.AcceptButton = this.buttonMerge;
			resources.ApplyResources( this, "$this" );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.CancelButton = this.buttonCancel;
			this.CausesValidation = false;
			this.Controls.Add( this.tableLayoutPanel1 );
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "InsertElementSymbologyFolderForm";
			this.helpProviderSyrofenForm.SetShowHelp( this, ( ( bool )( resources.GetObject( "$this.ShowHelp" ) ) ) );
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.tableLayoutPanel3.ResumeLayout( false );
			this.tableLayoutPanel3.PerformLayout();
			this.tableLayoutPanel6.ResumeLayout( false );
			this.tableLayoutPanel6.PerformLayout();
			this.tableLayoutPanel1.ResumeLayout( false );
			this.tableLayoutPanel1.PerformLayout();
			this.panel1.ResumeLayout( false );
			this.ResumeLayout( false );
			this.PerformLayout();

		}
		#endregion
	}
}
