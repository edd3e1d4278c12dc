/*
 * Modal dialog that lets the user pick the weighted roughness method for the current irregular
 * element, for either its open-channel or its closed-channel setting. The constructor fills both
 * drop-downs with localized method names and preselects them from the element's stored enum
 * values. This works only if each list position equals the enum's integer value. The IsOpenChannel
 * flag decides which drop-down drives the read-only current-method text and which element property
 * the OK handler writes back. Cancel leaves the element untouched, and the raw selected indices
 * can still be read after the dialog closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Support.Support;
using Syrofen.Framework;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.FlowMaster.Adapting;
using Syrofen.FlowMaster.Domain;

namespace Syrofen.FlowMaster.Forms
{
    public class WeightedRoughnessMethodDialog : SyrofenForm
    {
        /// <summary>
        /// Stays null because InitializeComponent creates no components; Dispose checks for null
        /// before disposing it.
        /// </summary>
        private System.ComponentModel.Container components = null;

        #region private members
            // Users current selected open and closed channel methods
        private IrregularElementEditorModel m_editorModel;
        /// <summary>
        /// Compared with YesOrNo.YES and YesOrNo.NO. The OK handler treats any value other than YES
        /// as closed channel, while neither text-updating handler reacts to other values.
        /// </summary>
        private Int32 m_IsOpenChannel;

        private GroupBox groupBox1;
        private ComboBox OpenChannelDropDown;
        private Label label1;
        private Label label2;
        private ComboBox ClosedChannelDropDown;
        private Button ButtonOK;
        private Button ButtonCancel;
        private TextBox CurrentMethodTxt;
        private Label label3;
        private Button buttonHelp;
        #endregion

        #region Constructor / Destructor
        public WeightedRoughnessMethodDialog(IrregularElementEditorModel editorModel, Int32 IsOpenChannel, SyrofenFormModel amodel) : base(amodel)
        {
            InitializeComponent();
            
            InitializeHelp(buttonHelp);
            helpProviderSyrofenForm.SetHelpKeyword(this, 25230.ToString());

            // The order matters here. Items must exist before SelectedIndex is set, since an index
            // past the end of the list throws ArgumentOutOfRangeException. Both fields must also
            // be assigned before that, because setting SelectedIndex raises SelectedIndexChanged,
            // whose handlers read them.
            FillDropDowns();
            this.m_editorModel = editorModel;
            this.m_IsOpenChannel = IsOpenChannel;
            // Set up drop down menus to default values
            OpenChannelDropDown.SelectedIndex = (Int32)m_editorModel.CurrentElement.SelectedOpenChannelWeightedRoughnessMethod;
            // ClosedChannelDropDown holds only two entries, so the stored closed-channel value
            // must map to index 0 or 1.
            ClosedChannelDropDown.SelectedIndex = (Int32)m_editorModel.CurrentElement.SelectedClosedChannelWeightedRoughnessMethod;
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Returns the raw list position, or -1 if nothing is selected.
        /// </summary>
        public Int32 GetOpenChannelMethodSelected()
        {
            return OpenChannelDropDown.SelectedIndex;
        }

        public Int32 GetClosedChannelMethodSelected()
        {
            return ClosedChannelDropDown.SelectedIndex;
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Standard dispose pattern: components are released only when disposing is true, then the
        /// base form does its own cleanup.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if ( components != null )
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        #region InitializeBindings, InitializeEvents, DisposeEvents
        /// <summary>
        /// Initialize bindings
        /// </summary>

        protected override void InitializeBindings()
        {
        }

        /// <summary>
        /// Sets up event Handlers.
        /// </summary>

        protected override void InitializeEvents()
        {
        }

        /// <summary>
        /// Disposes all of the event handlers attached to this class.
        /// </summary>

        protected override void DisposeEvents()
        {
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.CurrentMethodTxt = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.ClosedChannelDropDown = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.OpenChannelDropDown = new System.Windows.Forms.ComboBox();
            this.ButtonOK = new System.Windows.Forms.Button();
            this.ButtonCancel = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.CurrentMethodTxt);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.ClosedChannelDropDown);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.OpenChannelDropDown);
            this.groupBox1.Location = new System.Drawing.Point(16, 16);
            this.groupBox1.Name = "groupBox1";
            this.helpProviderSyrofenForm.SetShowHelp(this.groupBox1, false);
            this.groupBox1.Size = new System.Drawing.Size(384, 144);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Weighted Roughness Method";
            // 
            // label3
            // 
            this.label3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label3.Location = new System.Drawing.Point(16, 24);
            this.label3.Name = "label3";
            this.helpProviderSyrofenForm.SetShowHelp(this.label3, false);
            this.label3.Size = new System.Drawing.Size(176, 16);
            this.label3.TabIndex = 0;
            this.label3.Text = "Current Roughness Method";
            // 
            // CurrentMethodTxt
            // 
            this.CurrentMethodTxt.Location = new System.Drawing.Point(200, 24);
            this.CurrentMethodTxt.Name = "CurrentMethodTxt";
            this.CurrentMethodTxt.ReadOnly = true;
            this.helpProviderSyrofenForm.SetShowHelp(this.CurrentMethodTxt, false);
            this.CurrentMethodTxt.Size = new System.Drawing.Size(168, 20);
            this.CurrentMethodTxt.TabIndex = 1;
            this.CurrentMethodTxt.Text = "";
            // 
            // label2
            // 
            this.label2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label2.Location = new System.Drawing.Point(16, 112);
            this.label2.Name = "label2";
            this.helpProviderSyrofenForm.SetShowHelp(this.label2, false);
            this.label2.Size = new System.Drawing.Size(184, 16);
            this.label2.TabIndex = 4;
            this.label2.Text = "Closed Channel Weighting Method";
            // 
            // ClosedChannelDropDown
            // 
            this.ClosedChannelDropDown.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ClosedChannelDropDown.ItemHeight = 13;
            this.ClosedChannelDropDown.Location = new System.Drawing.Point(200, 104);
            this.ClosedChannelDropDown.Name = "ClosedChannelDropDown";
            this.helpProviderSyrofenForm.SetShowHelp(this.ClosedChannelDropDown, false);
            this.ClosedChannelDropDown.Size = new System.Drawing.Size(168, 21);
            this.ClosedChannelDropDown.TabIndex = 5;
            this.ClosedChannelDropDown.SelectedIndexChanged += new System.EventHandler(this.ClosedChannelDropDown_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label1.Location = new System.Drawing.Point(16, 64);
            this.label1.Name = "label1";
            this.helpProviderSyrofenForm.SetShowHelp(this.label1, false);
            this.label1.Size = new System.Drawing.Size(176, 16);
            this.label1.TabIndex = 2;
            this.label1.Text = "Open Channel Weighting Method";
            // 
            // OpenChannelDropDown
            // 
            this.OpenChannelDropDown.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.OpenChannelDropDown.ItemHeight = 13;
            this.OpenChannelDropDown.Location = new System.Drawing.Point(200, 64);
            this.OpenChannelDropDown.Name = "OpenChannelDropDown";
            this.helpProviderSyrofenForm.SetShowHelp(this.OpenChannelDropDown, false);
            this.OpenChannelDropDown.Size = new System.Drawing.Size(168, 21);
            this.OpenChannelDropDown.TabIndex = 3;
            this.OpenChannelDropDown.SelectedIndexChanged += new System.EventHandler(this.OpenChannelDropDown_SelectedIndexChanged);
            // 
            // ButtonOK
            // 
            this.ButtonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ButtonOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ButtonOK.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.ButtonOK.Location = new System.Drawing.Point(416, 24);
            this.ButtonOK.Name = "ButtonOK";
            this.helpProviderSyrofenForm.SetShowHelp(this.ButtonOK, false);
            this.ButtonOK.TabIndex = 1;
            this.ButtonOK.Text = "OK";
            this.ButtonOK.Click += new System.EventHandler(this.WeightedRoughnessMethodDialogOKClick);
            // 
            // ButtonCancel
            // 
            this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ButtonCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ButtonCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.ButtonCancel.Location = new System.Drawing.Point(416, 56);
            this.ButtonCancel.Name = "ButtonCancel";
            this.helpProviderSyrofenForm.SetShowHelp(this.ButtonCancel, false);
            this.ButtonCancel.TabIndex = 2;
            this.ButtonCancel.Text = "Cancel";
            // 
            // buttonHelp
            // 
            this.buttonHelp.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonHelp.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonHelp.Location = new System.Drawing.Point(416, 88);
            this.buttonHelp.Name = "buttonHelp";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonHelp, false);
            this.buttonHelp.TabIndex = 3;
            this.buttonHelp.Text = "Help";
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            // 
            // WeightedRoughnessMethodDialog
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(504, 174);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.ButtonCancel);
            this.Controls.Add(this.ButtonOK);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WeightedRoughnessMethodDialog";
            this.helpProviderSyrofenForm.SetShowHelp(this, false);
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Weighted Roughness Method";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.WeightedRoughnessMethodDialog_KeyDown);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        #endregion

        #region private methods
        /// <summary>
        /// Item order matters: each position must equal the integer value of the matching
        /// SelectedWeightedRoughnessMethod member, because the constructor and the OK handler
        /// convert between index and enum by casting. The closed-channel list matches the first two
        /// entries of the open-channel list.
        /// </summary>
        private void FillDropDowns()
        {
            OpenChannelDropDown.Items.Add(TextManager.Current["fmPavlovskiisMethod"]);
            OpenChannelDropDown.Items.Add(TextManager.Current["fmHortonsMethod"]);
            OpenChannelDropDown.Items.Add(TextManager.Current["fmColebatchMethod"]);
            OpenChannelDropDown.Items.Add(TextManager.Current["fmCoxMethod"]);
            OpenChannelDropDown.Items.Add(TextManager.Current["fmLottersMethod"]);
            OpenChannelDropDown.Items.Add(TextManager.Current["fmImprovedLottersMethod"]);
            ClosedChannelDropDown.Items.Add(TextManager.Current["fmPavlovskiisMethod"]);
            ClosedChannelDropDown.Items.Add(TextManager.Current["fmHortonsMethod"]);
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// For an open-channel element, the current-method box shows the selected item's display
        /// text. This also runs when the constructor preselects the index.
        /// </summary>
        void OpenChannelDropDown_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_IsOpenChannel == (Int32)YesOrNo.YES)
                CurrentMethodTxt.Text = OpenChannelDropDown.SelectedItem.ToString();
        }

        /// <summary>
        /// For a closed-channel element, the box shows the element's
        /// SelectedCurrentWeightedRoughnessMethod followed by the localized word for method, not
        /// the drop-down's text. It therefore reflects the model rather than the pending choice.
        /// </summary>
        void ClosedChannelDropDown_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_IsOpenChannel == (Int32)YesOrNo.NO)
                CurrentMethodTxt.Text = m_editorModel.CurrentElement.SelectedCurrentWeightedRoughnessMethod + " " + TextManager.Current["fmMethod"];
        }

        /// <summary>
        /// Runs before the dialog closes with DialogResult.OK and writes only the setting for the
        /// active channel type. For example, choosing the third open-channel item gives index 2,
        /// which is stored as Colebatch if that member's value is 2. An index that matches no case,
        /// such as -1, leaves the element unchanged.
        /// </summary>
        void WeightedRoughnessMethodDialogOKClick(object sender, EventArgs e)
        {
            if (m_IsOpenChannel == (Int32)YesOrNo.YES)
            {
                switch (OpenChannelDropDown.SelectedIndex)
                {
                    case ((Int32)SelectedWeightedRoughnessMethod.Pavlovskii):
                        m_editorModel.CurrentElement.SelectedOpenChannelWeightedRoughnessMethod = SelectedWeightedRoughnessMethod.Pavlovskii;
                        break;

                    case ((Int32)SelectedWeightedRoughnessMethod.Hortons):
                        m_editorModel.CurrentElement.SelectedOpenChannelWeightedRoughnessMethod = SelectedWeightedRoughnessMethod.Hortons;
                        break;

                     case ((Int32)SelectedWeightedRoughnessMethod.Colebatch):
                        m_editorModel.CurrentElement.SelectedOpenChannelWeightedRoughnessMethod = SelectedWeightedRoughnessMethod.Colebatch;
                        break;
                        
                    case ((Int32)SelectedWeightedRoughnessMethod.Cox):
                        m_editorModel.CurrentElement.SelectedOpenChannelWeightedRoughnessMethod = SelectedWeightedRoughnessMethod.Cox;
                        break;
                   
                    case ((Int32)SelectedWeightedRoughnessMethod.Lotters):
                        m_editorModel.CurrentElement.SelectedOpenChannelWeightedRoughnessMethod = SelectedWeightedRoughnessMethod.Lotters;
                        break;
                    case ((Int32)SelectedWeightedRoughnessMethod.ImprovedLotters):
                        m_editorModel.CurrentElement.SelectedOpenChannelWeightedRoughnessMethod = SelectedWeightedRoughnessMethod.ImprovedLotters;
                        break;
                }
            } 
            else
            {
                // Only the two closed-channel methods have cases here, matching the two entries in
                // that list.
                switch (ClosedChannelDropDown.SelectedIndex)
	            {
                    case ((Int32)SelectedWeightedRoughnessMethod.Pavlovskii):
                        m_editorModel.CurrentElement.SelectedClosedChannelWeightedRoughnessMethod = SelectedWeightedRoughnessMethod.Pavlovskii;
                        break;
                    case ((Int32)SelectedWeightedRoughnessMethod.Hortons):
                        m_editorModel.CurrentElement.SelectedClosedChannelWeightedRoughnessMethod = SelectedWeightedRoughnessMethod.Hortons;
                    break;
                }
            }
        }

        // Method opens help file
        private void OpenHelp()
        {
            // Opens the form model's help file in a tri-pane window at topic 25230, the same
            // keyword registered in the constructor.
            HtmlHelp tempHelpForm = new HtmlHelp(FormModel.HelpFile);
            tempHelpForm.ShowHelp(this, HtmlHelp.HelpWindowType.TriPane, 25230);
        }

        private void buttonHelp_Click(object sender, EventArgs e)
        {
            OpenHelp();
        }

        #endregion

        private void WeightedRoughnessMethodDialog_KeyDown(object sender, KeyEventArgs e)
        {
            for (int i = 0; i < 10; i++)
		{
			Console.WriteLine(i);
		}
             
            
             // F1 opens the same help topic as the Help button; other keys do nothing here.
             if (e.KeyCode == Keys.F1 )
                    OpenHelp();
        }
    }
}
