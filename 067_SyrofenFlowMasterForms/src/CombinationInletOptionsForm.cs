/*
 * Shows a dialog for choosing an inlet's combination calculation option and grate flow option,
 * each read from and written back to a DomainFieldDefinition passed to the constructor.
 * InitializeBindings shows the group box of each definition that is not null and checks the radio
 * button that matches its current Value. When OK is clicked, each visible group's checked button
 * is written back into its definition's Value and DialogResult is set to OK. The OK handler
 * depends on the visibility that InitializeBindings sets, so a hidden group's definition is never
 * read or written.
 */
using System;
using System.ComponentModel;
using System.Drawing;

using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Support.Support;
using Syrofen.Hydraulics.InletElements;
using GrateCycleOption = Syrofen.Hydraulics.InletElements.GrateFlowOption;

namespace Syrofen.FlowMaster.Forms
{
	public class CombinationInletOptionsForm : SyrofenForm
	{
		#region Data Members
		/// <summary>
		/// Holds a CombinationCalculationOption in Value; may be null, which hides the calculation
		/// group.
		/// </summary>
		private DomainFieldDefinition m_CombinationCalculationOptionFieldDefinition;
		/// <summary>
		/// Holds a GrateCycleOption (the alias of GrateFlowOption) in Value; may be null, which
		/// hides the grate flow group.
		/// </summary>
		private DomainFieldDefinition m_GrateFlowOptionFieldDefinition;

		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonHelp;
		private System.Windows.Forms.TabControl tabControlElementOptions;
		private System.Windows.Forms.TabPage tabPageElementOptions;
		private System.Windows.Forms.RadioButton radioButtonUseBoth;
		private System.Windows.Forms.RadioButton radioButtonUseGrateOnly;
		private System.Windows.Forms.RadioButton radioButtonUseCurbOnly;
		private System.Windows.Forms.RadioButton radioButtonExcludeSide;
		private System.Windows.Forms.RadioButton radioButtonExcludeFront;
		private System.Windows.Forms.RadioButton radioButtonExcludeNone;
		private System.Windows.Forms.GroupBox groupBoxCalculationOption;
		private System.Windows.Forms.GroupBox groupBoxGrateFlowOption;
		private System.ComponentModel.Container components = null;
		#endregion

		#region Constructors

		/// <summary>
		/// The definitions are only stored here; their values are first read in InitializeBindings.
		/// </summary>
		public CombinationInletOptionsForm(SyrofenFormModel formModel, DomainFieldDefinition combinationCalculationOptionFieldDefinition, DomainFieldDefinition grateFlowOptionFieldDefinition) : base(formModel)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			InitializeIcons();
			InitializeText();

			InitializeHelp(buttonHelp, FormModel.HelpFile);
			// The help keyword is the topic's integer value as a string.
			helpProviderSyrofenForm.SetHelpKeyword(this, ((int)Syrofen.Framework.HelpTopics.COMBINATION_INLET_OPTIONS).ToString());

			m_CombinationCalculationOptionFieldDefinition = combinationCalculationOptionFieldDefinition;
			m_GrateFlowOptionFieldDefinition = grateFlowOptionFieldDefinition;
		}

		#endregion

		#region Properties
		#endregion




		#region Command event handling

		#endregion

		#region Protected Methods and Properties

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only managed components are released on an explicit dispose; the base form always
			// gets the call.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Public Methods and Properties
		protected override void InitializeBindings()
		{
			// Picks a layout from which definitions are present. Only the groups with a non-null
			// definition are shown and set, because the setters cast Value without a null check.
			if (m_CombinationCalculationOptionFieldDefinition==null && m_GrateFlowOptionFieldDefinition==null)
			{
				groupBoxGrateFlowOption.Visible=false;
				groupBoxCalculationOption.Visible=false;
			}
			else if (m_CombinationCalculationOptionFieldDefinition==null)
			{
				// With the calculation group hidden, the grate group moves up from its designer
				// Top of 80 to 8, the calculation group's place, so no empty band is left above
				// it.
				groupBoxGrateFlowOption.Top=8;
				groupBoxGrateFlowOption.Visible=true;
				groupBoxCalculationOption.Visible=false;
				SetGrateFlowOptionCheckedStatus(true);				
			}
			else if (m_GrateFlowOptionFieldDefinition ==null)
			{
				groupBoxGrateFlowOption.Visible=false;
				groupBoxCalculationOption.Visible=true;
				SetCalculationOptionCheckedStatus(true);
				
			}
			else if ( m_GrateFlowOptionFieldDefinition !=null && m_CombinationCalculationOptionFieldDefinition!=null)
			{
				SetGrateFlowOptionCheckedStatus(true);
				SetCalculationOptionCheckedStatus(true);
				groupBoxGrateFlowOption.Visible=true;
				groupBoxCalculationOption.Visible=true;

			}
		}

		#endregion

		#region Private Methods
		#endregion

		

		#region Overridden CAD methods and property implementations
		protected override void InitializeEvents()
		{
		}

		protected override void InitializeText()
		{
			groupBoxCalculationOption.Text = TextManager.Current["fmCombinationCalculationOption"];
			groupBoxGrateFlowOption.Text = TextManager.Current["fmGrateFlowOption"];

			radioButtonExcludeNone.Text = TextManager.Current["fmExcludeNone"];
			radioButtonExcludeFront.Text = TextManager.Current["fmExcludeFront"];
			radioButtonExcludeSide.Text = TextManager.Current["fmExcludeSide"];

			radioButtonUseBoth.Text = TextManager.Current["fmUseBoth"];
			radioButtonUseGrateOnly.Text = TextManager.Current["fmUseGrateInletOnly"];
			radioButtonUseCurbOnly.Text = TextManager.Current["fmUseCurbInletOnly"];
		}
		private void SetCalculationOptionCheckedStatus(bool ischecked)
		{
			
			// Any value other than UseBoth or UseCurbOnly falls through to UseGrateOnly. With
			// ischecked true, checking one button clears its siblings in the same group box.
			if ((CombinationCalculationOption)m_CombinationCalculationOptionFieldDefinition.Value==CombinationCalculationOption.UseBoth)
				radioButtonUseBoth.Checked=ischecked;
			else if ((CombinationCalculationOption)m_CombinationCalculationOptionFieldDefinition.Value==CombinationCalculationOption.UseCurbOnly)
				radioButtonUseCurbOnly.Checked=ischecked;
			else
				radioButtonUseGrateOnly.Checked=ischecked;
		}

		private void SetGrateFlowOptionCheckedStatus(bool ischecked)
		{
			// Any value other than ExcludeNone or ExcludeFront falls through to ExcludeSide.
			if ((GrateCycleOption)m_GrateFlowOptionFieldDefinition.Value== GrateCycleOption.ExcludeNone)
				radioButtonExcludeNone.Checked=ischecked;
			else if ((GrateCycleOption)m_GrateFlowOptionFieldDefinition.Value==GrateCycleOption.ExcludeFront)
				radioButtonExcludeFront.Checked=ischecked;
			else
				radioButtonExcludeSide.Checked=ischecked;
		}
		#endregion

		
		#region Private Methods	
		private void InitializeIcons()
		{
			Icon								 = (Icon)GraphicResourceManager.Current["options"];

			// The tab caption is localised here rather than in InitializeText.
			tabPageElementOptions.Text = TextManager.Current["fmElementOptions"];
		}

		
		
		#endregion

		#region Event Handlers
		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			// If no button is checked, the last else stores UseCurbOnly. For example, a definition
			// that held UseGrateOnly gets UseGrateOnly checked at start and is written back
			// unchanged if the user leaves it.
			if (groupBoxCalculationOption.Visible)
			{
				if (radioButtonUseBoth.Checked)
					m_CombinationCalculationOptionFieldDefinition.Value=CombinationCalculationOption.UseBoth;
				else if (radioButtonUseGrateOnly.Checked)
					m_CombinationCalculationOptionFieldDefinition.Value=CombinationCalculationOption.UseGrateOnly;
				else
					m_CombinationCalculationOptionFieldDefinition.Value=CombinationCalculationOption.UseCurbOnly;
			}
			// Same mapping for grate flow; with no button checked, ExcludeSide is stored.
			if (groupBoxGrateFlowOption.Visible)
			{
				if (radioButtonExcludeNone.Checked)
					m_GrateFlowOptionFieldDefinition.Value=GrateCycleOption.ExcludeNone;
				else if (radioButtonExcludeFront.Checked)
					m_GrateFlowOptionFieldDefinition.Value=GrateCycleOption.ExcludeFront;
				else
					m_GrateFlowOptionFieldDefinition.Value=GrateCycleOption.ExcludeSide;
			}
			// Setting DialogResult closes a form shown with ShowDialog and returns OK to the
			// caller. Values are already written to the definitions by then.
			this.DialogResult=System.Windows.Forms.DialogResult.OK;
		}




		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.tabControlElementOptions = new System.Windows.Forms.TabControl();
			this.tabPageElementOptions = new System.Windows.Forms.TabPage();
			this.groupBoxCalculationOption = new System.Windows.Forms.GroupBox();
			this.radioButtonUseCurbOnly = new System.Windows.Forms.RadioButton();
			this.radioButtonUseGrateOnly = new System.Windows.Forms.RadioButton();
			this.radioButtonUseBoth = new System.Windows.Forms.RadioButton();
			this.groupBoxGrateFlowOption = new System.Windows.Forms.GroupBox();
			this.radioButtonExcludeFront = new System.Windows.Forms.RadioButton();
			this.radioButtonExcludeSide = new System.Windows.Forms.RadioButton();
			this.radioButtonExcludeNone = new System.Windows.Forms.RadioButton();
			this.tabControlElementOptions.SuspendLayout();
			this.tabPageElementOptions.SuspendLayout();
			this.groupBoxCalculationOption.SuspendLayout();
			this.groupBoxGrateFlowOption.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonOK
			// 
			this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonOK.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.buttonOK.Location = new System.Drawing.Point(424, 40);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.TabIndex = 1;
			this.buttonOK.Text = "OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonHelp
			// 
			this.buttonHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonHelp.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonHelp.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.buttonHelp.Location = new System.Drawing.Point(424, 72);
			this.buttonHelp.Name = "buttonHelp";
			this.buttonHelp.TabIndex = 3;
			this.buttonHelp.Text = "&Help";
			// 
			// tabControlElementOptions
			// 
			this.tabControlElementOptions.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.tabControlElementOptions.Controls.Add(this.tabPageElementOptions);
			this.tabControlElementOptions.Location = new System.Drawing.Point(8, 8);
			this.tabControlElementOptions.Name = "tabControlElementOptions";
			this.tabControlElementOptions.SelectedIndex = 0;
			this.tabControlElementOptions.Size = new System.Drawing.Size(408, 176);
			this.tabControlElementOptions.TabIndex = 4;
			// 
			// tabPageElementOptions
			// 
			this.tabPageElementOptions.Controls.Add(this.groupBoxCalculationOption);
			this.tabPageElementOptions.Controls.Add(this.groupBoxGrateFlowOption);
			this.tabPageElementOptions.Location = new System.Drawing.Point(4, 22);
			this.tabPageElementOptions.Name = "tabPageElementOptions";
			this.tabPageElementOptions.Size = new System.Drawing.Size(400, 150);
			this.tabPageElementOptions.TabIndex = 0;
			// 
			// groupBoxCalculationOption
			// 
			this.groupBoxCalculationOption.Controls.Add(this.radioButtonUseCurbOnly);
			this.groupBoxCalculationOption.Controls.Add(this.radioButtonUseGrateOnly);
			this.groupBoxCalculationOption.Controls.Add(this.radioButtonUseBoth);
			this.groupBoxCalculationOption.Location = new System.Drawing.Point(8, 8);
			this.groupBoxCalculationOption.Name = "groupBoxCalculationOption";
			this.groupBoxCalculationOption.Size = new System.Drawing.Size(384, 64);
			this.groupBoxCalculationOption.TabIndex = 11;
			this.groupBoxCalculationOption.TabStop = false;
			// 
			// radioButtonUseCurbOnly
			// 
			this.radioButtonUseCurbOnly.Location = new System.Drawing.Point(248, 24);
			this.radioButtonUseCurbOnly.Name = "radioButtonUseCurbOnly";
			this.radioButtonUseCurbOnly.Size = new System.Drawing.Size(128, 24);
			this.radioButtonUseCurbOnly.TabIndex = 7;
			// 
			// radioButtonUseGrateOnly
			// 
			this.radioButtonUseGrateOnly.Location = new System.Drawing.Point(120, 24);
			this.radioButtonUseGrateOnly.Name = "radioButtonUseGrateOnly";
			this.radioButtonUseGrateOnly.Size = new System.Drawing.Size(128, 24);
			this.radioButtonUseGrateOnly.TabIndex = 6;
			// 
			// radioButtonUseBoth
			// 
			this.radioButtonUseBoth.Location = new System.Drawing.Point(8, 24);
			this.radioButtonUseBoth.Name = "radioButtonUseBoth";
			this.radioButtonUseBoth.Size = new System.Drawing.Size(112, 24);
			this.radioButtonUseBoth.TabIndex = 5;
			// 
			// groupBoxGrateFlowOption
			// 
			this.groupBoxGrateFlowOption.Controls.Add(this.radioButtonExcludeFront);
			this.groupBoxGrateFlowOption.Controls.Add(this.radioButtonExcludeSide);
			this.groupBoxGrateFlowOption.Controls.Add(this.radioButtonExcludeNone);
			this.groupBoxGrateFlowOption.Location = new System.Drawing.Point(8, 80);
			this.groupBoxGrateFlowOption.Name = "groupBoxGrateFlowOption";
			this.groupBoxGrateFlowOption.Size = new System.Drawing.Size(384, 64);
			this.groupBoxGrateFlowOption.TabIndex = 12;
			this.groupBoxGrateFlowOption.TabStop = false;
			// 
			// radioButtonExcludeFront
			// 
			this.radioButtonExcludeFront.Location = new System.Drawing.Point(120, 24);
			this.radioButtonExcludeFront.Name = "radioButtonExcludeFront";
			this.radioButtonExcludeFront.Size = new System.Drawing.Size(128, 24);
			this.radioButtonExcludeFront.TabIndex = 9;
			// 
			// radioButtonExcludeSide
			// 
			this.radioButtonExcludeSide.Location = new System.Drawing.Point(248, 24);
			this.radioButtonExcludeSide.Name = "radioButtonExcludeSide";
			this.radioButtonExcludeSide.Size = new System.Drawing.Size(128, 24);
			this.radioButtonExcludeSide.TabIndex = 10;
			// 
			// radioButtonExcludeNone
			// 
			this.radioButtonExcludeNone.Location = new System.Drawing.Point(8, 24);
			this.radioButtonExcludeNone.Name = "radioButtonExcludeNone";
			this.radioButtonExcludeNone.Size = new System.Drawing.Size(112, 24);
			this.radioButtonExcludeNone.TabIndex = 8;
			// 
			// CombinationInletOptionsForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(506, 192);
			this.Controls.Add(this.tabControlElementOptions);
			this.Controls.Add(this.buttonHelp);
			this.Controls.Add(this.buttonOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CombinationInletOptionsForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Calculation Options";
			this.tabControlElementOptions.ResumeLayout(false);
			this.tabPageElementOptions.ResumeLayout(false);
			this.groupBoxCalculationOption.ResumeLayout(false);
			this.groupBoxGrateFlowOption.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
