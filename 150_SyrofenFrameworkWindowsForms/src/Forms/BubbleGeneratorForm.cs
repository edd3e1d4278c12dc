/*
 * Lets the user choose which result fields drive bubble size, speed and color, and pick a
 * destination folder, then asks the form model to generate the bubble animation there. The
 * constructor builds the controls, binds each combo box to one of the model's field lists, and
 * defaults the folder to the process's current directory. Each combo selection change passes the
 * chosen field's integer Id to the model. Generate runs the model's generation on the UI thread
 * while a loading form is shown, then reports the saved path in that form.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Library;

namespace Syrofen.Framework.Windows.Forms.Forms
{
    /// <summary>
    /// Presents the user with the bubble animation options of the current results as well as
    /// the folder the generated animation is saved to.
    /// </summary>
    public class BubbleGeneratorForm : SyrofenForm
    {
        /// <summary>
        /// Destination folder handed to GenerateAnimation; it starts as the current directory and
        /// changes only when the folder dialog returns OK.
        /// </summary>
        private string m_folderPath;

        /// <summary>
        /// Initializes a <see cref="BubbleGeneratorForm"/> using the specified
        /// <see cref="SyrofenFormModel"/> instance.
        /// </summary>
        /// <param name="amodel">The associated <see cref="SyrofenFormModel"/> instance.</param>
        public BubbleGeneratorForm( SyrofenFormModel amodel )
            : base( amodel )
        {
            // Must run before InitializeControls and the text-box assignment, because the controls
            // those steps touch are created here.
            InitializeComponent();
            InitializeControls();
            // Because saveLocationButton_Click writes the chosen folder back to the process-wide
            // current directory, a later instance of this form opens with that folder as its
            // default.
            m_folderPath = System.Environment.CurrentDirectory;
            savingLocationTextBox.Text = m_folderPath;
        }

        /// <summary>
        /// Sets the Text values underlying this class as well as inherited forms by
        /// using the result of the TextLibrary to populate.
        /// </summary>
        protected override void InitializeText()
        {
            base.InitializeText();
            this.Text = TextManager.Current[Name];
            sizeLabel.Text = TextManager.Current["BubbleGeneratorFormSizeLabel"];
            speedLabel.Text = TextManager.Current["BubbleGeneratorFormSpeedLabel"];
            colorLabel.Text = TextManager.Current["BubbleGeneratorFormColorLabel"];
            bubblePropertiesLabel.Text = TextManager.Current["BubbleGeneratorFormPropertiesLabel"];
            fieldLabel.Text = TextManager.Current["BubbleGeneratorFormFieldLabel"];
            savingToLabel.Text = TextManager.Current["BubbleGeneratorFormSavingToLabel"];
            // Unlike the other labels, the prefix is a fixed string rather than a TextManager key,
            // and the time step is read from the model each time the text is initialized.
            currentTimeStepLabel.Text = "Current timestep: " + ((BubbleGeneratorFormModel)FormModel).GetCurrentTimeStep();
            animationOptionsGroupBox.Text = TextManager.Current["BubbleGeneratorAnimationOptionsGroupBox"]; ;


        }

        /// <summary>
        /// Sets up the combo boxes that select the result fields for the bubble size, speed and color.
        /// </summary>
        public void InitializeControls()
        {
            // Size
            sizeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            // Label and Id are set before DataSource so that binding shows each field's Label and
            // SelectedValue yields its Id, which the SelectedIndexChanged handlers cast to int.
            sizeComboBox.DisplayMember = @"Label";
            sizeComboBox.ValueMember = @"Id";
            // Assigning a non-empty DataSource selects the first item and raises
            // SelectedIndexChanged, so the model receives the initial size choice during
            // construction; speed and color follow the same pattern below.
            sizeComboBox.DataSource = ( ( BubbleGeneratorFormModel )FormModel ).SizeResultFieldsForBubbles;

            speedComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            speedComboBox.DisplayMember = @"Label";
            speedComboBox.ValueMember = @"Id";
            speedComboBox.DataSource = ( ( BubbleGeneratorFormModel )FormModel ).SpeedResultFieldsForBubbles;

            colorComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            colorComboBox.DisplayMember = @"Label";
            colorComboBox.ValueMember = @"Id";
            colorComboBox.DataSource = ( ( BubbleGeneratorFormModel )FormModel ).ColorResultFieldsForBubbles;



        }

        /// <summary>
        /// Delegates to the model; okayButton_Click uses it to decide between generating and
        /// showing a message.
        /// </summary>
        public bool HasResults()
        {
            return ( ( BubbleGeneratorFormModel )FormModel ).HasResults();
        }

        private void BubbleGeneratorForm_Load( object sender, EventArgs e )
        {

        }

        private void okayButton_Click( object sender, EventArgs e )
        {
            if ( this.HasResults() )
            {
                // Shown modelessly so it can stay on screen while generation blocks this thread.
                BubbleGeneratorLoadingForm loadingFormInstance = new BubbleGeneratorLoadingForm();
                FormLibrary.Show( loadingFormInstance, this );
                // Pumps pending messages so the loading form paints before the blocking
                // GenerateAnimation call starts.
                System.Windows.Forms.Application.DoEvents();
                this.Cursor = Cursors.WaitCursor;
                ( ( BubbleGeneratorFormModel )FormModel ).GenerateAnimation( m_folderPath );
                // Runs only after generation returns, so the saved-to text appears when the files
                // are written.
                loadingFormInstance.EnableTextBox();
                loadingFormInstance.setText( TextManager.Current["BubbleGeneratorFormSavedToText"] + m_folderPath );
                this.Cursor = Cursors.Arrow;
            }
            else
            {
                // Without results nothing is generated and no loading form is opened.
                MessageBox.Show( TextManager.Current["BubbleGeneratorNoResultsMessage"] );
            }


        }

        /// <summary>
        /// Passes the Id of the chosen field, not its index or label, to the model.
        /// </summary>
        private void colorComboBox_SelectedIndexChanged( object sender, EventArgs e )
        {
            ( ( BubbleGeneratorFormModel )FormModel ).HandleColorSelectionChanged( ( int )colorComboBox.SelectedValue );
        }

        private void speedComboBox_SelectedIndexChanged( object sender, EventArgs e )
        {
            ( ( BubbleGeneratorFormModel )FormModel ).HandleSpeedSelectionChanged( ( int )speedComboBox.SelectedValue );
        }

        private void sizeComboBox_SelectedIndexChanged( object sender, EventArgs e )
        {
            ( ( BubbleGeneratorFormModel )FormModel ).HandleSizeSelectionChanged( ( int )sizeComboBox.SelectedValue );
        }

        private void saveLocationButton_Click( object sender, EventArgs e )
        {
            using ( FolderBrowserDialog folderBrowser = new FolderBrowserDialog() )
            {
                folderBrowser.RootFolder = System.Environment.SpecialFolder.Desktop;
                // The dialog opens at the process's current directory, which this handler itself
                // updates on each use.
                folderBrowser.SelectedPath = System.Environment.CurrentDirectory;
                if ( folderBrowser.ShowDialog(  ) == DialogResult.OK )
                {
                    try
                    {
                        // On OK the chosen path replaces the stored folder; on cancel the previous
                        // value is kept.
                        m_folderPath = folderBrowser.SelectedPath;
                    }
                    catch
                    {

                    }
                }
            }
            // Runs whether or not the dialog was confirmed, so a cancel re-applies the previous
            // folder to the text box and current directory.
            savingLocationTextBox.Text = m_folderPath;
            System.Environment.CurrentDirectory = m_folderPath;
        }

        private void cancelButton_Click( object sender, EventArgs e )
        {
            this.Close();
        }

        private void helpButton_Click( object sender, EventArgs e )
        {

        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            // components is never assigned in InitializeComponent, so this check normally skips
            // the inner Dispose and only the base disposal runs.
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.okayButton = new System.Windows.Forms.Button();
            this.sizeLabel = new System.Windows.Forms.Label();
            this.speedLabel = new System.Windows.Forms.Label();
            this.colorLabel = new System.Windows.Forms.Label();
            this.sizeComboBox = new System.Windows.Forms.ComboBox();
            this.speedComboBox = new System.Windows.Forms.ComboBox();
            this.colorComboBox = new System.Windows.Forms.ComboBox();
            this.bubblePropertiesLabel = new System.Windows.Forms.Label();
            this.fieldLabel = new System.Windows.Forms.Label();
            this.savingToLabel = new System.Windows.Forms.Label();
            this.savingLocationTextBox = new System.Windows.Forms.TextBox();
            this.saveLocationButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.helpButton = new System.Windows.Forms.Button();
            this.animationOptionsGroupBox = new System.Windows.Forms.GroupBox();
            this.currentTimeStepLabel = new System.Windows.Forms.Label();
            this.animationOptionsGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // okayButton
            // 
            this.okayButton.Location = new System.Drawing.Point( 177, 265 );
            this.okayButton.Name = "okayButton";
            this.okayButton.Size = new System.Drawing.Size( 80, 32 );
            this.okayButton.TabIndex = 0;
            this.okayButton.Text = "Generate";
            this.okayButton.UseVisualStyleBackColor = true;
            this.okayButton.Click += new System.EventHandler( this.okayButton_Click );
            // 
            // sizeLabel
            // 
            this.sizeLabel.AutoSize = true;
            this.sizeLabel.Location = new System.Drawing.Point( 55, 61 );
            this.sizeLabel.Name = "sizeLabel";
            this.sizeLabel.Size = new System.Drawing.Size( 39, 17 );
            this.sizeLabel.TabIndex = 1;
            this.sizeLabel.Text = "Size:";
            // 
            // speedLabel
            // 
            this.speedLabel.AutoSize = true;
            this.speedLabel.Location = new System.Drawing.Point( 55, 91 );
            this.speedLabel.Name = "speedLabel";
            this.speedLabel.Size = new System.Drawing.Size( 53, 17 );
            this.speedLabel.TabIndex = 2;
            this.speedLabel.Text = "Speed:";
            // 
            // colorLabel
            // 
            this.colorLabel.AutoSize = true;
            this.colorLabel.Location = new System.Drawing.Point( 55, 124 );
            this.colorLabel.Name = "colorLabel";
            this.colorLabel.Size = new System.Drawing.Size( 45, 17 );
            this.colorLabel.TabIndex = 3;
            this.colorLabel.Text = "Color:";
            // 
            // sizeComboBox
            // 
            this.sizeComboBox.FormattingEnabled = true;
            this.sizeComboBox.Location = new System.Drawing.Point( 178, 61 );
            this.sizeComboBox.Name = "sizeComboBox";
            this.sizeComboBox.Size = new System.Drawing.Size( 188, 24 );
            this.sizeComboBox.TabIndex = 4;
            this.sizeComboBox.SelectedIndexChanged += new System.EventHandler( this.sizeComboBox_SelectedIndexChanged );
            // 
            // speedComboBox
            // 
            this.speedComboBox.FormattingEnabled = true;
            this.speedComboBox.Location = new System.Drawing.Point( 178, 91 );
            this.speedComboBox.Name = "speedComboBox";
            this.speedComboBox.Size = new System.Drawing.Size( 188, 24 );
            this.speedComboBox.TabIndex = 5;
            this.speedComboBox.SelectedIndexChanged += new System.EventHandler( this.speedComboBox_SelectedIndexChanged );
            // 
            // colorComboBox
            // 
            this.colorComboBox.FormattingEnabled = true;
            this.colorComboBox.Location = new System.Drawing.Point( 178, 121 );
            this.colorComboBox.Name = "colorComboBox";
            this.colorComboBox.Size = new System.Drawing.Size( 188, 24 );
            this.colorComboBox.TabIndex = 6;
            this.colorComboBox.SelectedIndexChanged += new System.EventHandler( this.colorComboBox_SelectedIndexChanged );
            // 
            // bubblePropertiesLabel
            // 
            this.bubblePropertiesLabel.AutoSize = true;
            this.bubblePropertiesLabel.Font = new System.Drawing.Font( "Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
            this.bubblePropertiesLabel.Location = new System.Drawing.Point( 24, 31 );
            this.bubblePropertiesLabel.Name = "bubblePropertiesLabel";
            this.bubblePropertiesLabel.Size = new System.Drawing.Size( 125, 18 );
            this.bubblePropertiesLabel.TabIndex = 7;
            this.bubblePropertiesLabel.Text = "Bubble Properties";
            // 
            // fieldLabel
            // 
            this.fieldLabel.AutoSize = true;
            this.fieldLabel.Font = new System.Drawing.Font( "Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
            this.fieldLabel.Location = new System.Drawing.Point( 251, 31 );
            this.fieldLabel.Name = "fieldLabel";
            this.fieldLabel.Size = new System.Drawing.Size( 39, 18 );
            this.fieldLabel.TabIndex = 8;
            this.fieldLabel.Text = "Field";
            // 
            // savingToLabel
            // 
            this.savingToLabel.AutoSize = true;
            this.savingToLabel.Location = new System.Drawing.Point( 55, 192 );
            this.savingToLabel.Name = "savingToLabel";
            this.savingToLabel.Size = new System.Drawing.Size( 75, 17 );
            this.savingToLabel.TabIndex = 9;
            this.savingToLabel.Text = "Saving to: ";
            // 
            // savingLocationTextBox
            // 
            this.savingLocationTextBox.Location = new System.Drawing.Point( 130, 189 );
            this.savingLocationTextBox.Name = "savingLocationTextBox";
            this.savingLocationTextBox.Size = new System.Drawing.Size( 196, 22 );
            this.savingLocationTextBox.TabIndex = 10;
            // 
            // saveLocationButton
            // 
            this.saveLocationButton.Location = new System.Drawing.Point( 334, 188 );
            this.saveLocationButton.Name = "saveLocationButton";
            this.saveLocationButton.Size = new System.Drawing.Size( 32, 24 );
            this.saveLocationButton.TabIndex = 11;
            this.saveLocationButton.Text = "...";
            this.saveLocationButton.UseVisualStyleBackColor = true;
            this.saveLocationButton.Click += new System.EventHandler( this.saveLocationButton_Click );
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new System.Drawing.Point( 263, 265 );
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size( 72, 33 );
            this.cancelButton.TabIndex = 12;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler( this.cancelButton_Click );
            // 
            // helpButton
            // 
            this.helpButton.Location = new System.Drawing.Point( 341, 266 );
            this.helpButton.Name = "helpButton";
            this.helpButton.Size = new System.Drawing.Size( 51, 32 );
            this.helpButton.TabIndex = 13;
            this.helpButton.Text = "Help";
            this.helpButton.UseVisualStyleBackColor = true;
            this.helpButton.Click += new System.EventHandler( this.helpButton_Click );
            // 
            // animationOptionsGroupBox
            // 
            this.animationOptionsGroupBox.Controls.Add( this.currentTimeStepLabel );
            this.animationOptionsGroupBox.Controls.Add( this.saveLocationButton );
            this.animationOptionsGroupBox.Controls.Add( this.savingLocationTextBox );
            this.animationOptionsGroupBox.Controls.Add( this.savingToLabel );
            this.animationOptionsGroupBox.Controls.Add( this.fieldLabel );
            this.animationOptionsGroupBox.Controls.Add( this.bubblePropertiesLabel );
            this.animationOptionsGroupBox.Controls.Add( this.colorComboBox );
            this.animationOptionsGroupBox.Controls.Add( this.speedComboBox );
            this.animationOptionsGroupBox.Controls.Add( this.sizeComboBox );
            this.animationOptionsGroupBox.Controls.Add( this.colorLabel );
            this.animationOptionsGroupBox.Controls.Add( this.speedLabel );
            this.animationOptionsGroupBox.Controls.Add( this.sizeLabel );
            this.animationOptionsGroupBox.Location = new System.Drawing.Point( 9, 10 );
            this.animationOptionsGroupBox.Name = "animationOptionsGroupBox";
            this.animationOptionsGroupBox.Size = new System.Drawing.Size( 383, 250 );
            this.animationOptionsGroupBox.TabIndex = 14;
            this.animationOptionsGroupBox.TabStop = false;
            this.animationOptionsGroupBox.Text = "Animation Options";
            // 
            // currentTimeStepLabel
            // 
            this.currentTimeStepLabel.AutoSize = true;
            this.currentTimeStepLabel.Location = new System.Drawing.Point( 55, 156 );
            this.currentTimeStepLabel.Name = "currentTimeStepLabel";
            this.currentTimeStepLabel.Size = new System.Drawing.Size( 46, 17 );
            this.currentTimeStepLabel.TabIndex = 12;
            this.currentTimeStepLabel.Text = "label1";
            // 
            // BubbleGeneratorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 8F, 16F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size( 397, 305 );
            this.Controls.Add( this.animationOptionsGroupBox );
            this.Controls.Add( this.helpButton );
            this.Controls.Add( this.cancelButton );
            this.Controls.Add( this.okayButton );
            this.Name = "BubbleGeneratorForm";
            this.helpProviderSyrofenForm.SetShowHelp( this, false );
            this.Text = "BubbleGeneratorForm";
            this.Load += new System.EventHandler( this.BubbleGeneratorForm_Load );
            this.animationOptionsGroupBox.ResumeLayout( false );
            this.animationOptionsGroupBox.PerformLayout();
            this.ResumeLayout( false );

        }

        #endregion

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button okayButton;
        private System.Windows.Forms.Label sizeLabel;
        private System.Windows.Forms.Label speedLabel;
        private System.Windows.Forms.Label colorLabel;
        private System.Windows.Forms.ComboBox sizeComboBox;
        private System.Windows.Forms.ComboBox speedComboBox;
        private System.Windows.Forms.ComboBox colorComboBox;
        private System.Windows.Forms.Label bubblePropertiesLabel;
        private System.Windows.Forms.Label fieldLabel;
        private System.Windows.Forms.Label savingToLabel;
        private System.Windows.Forms.TextBox savingLocationTextBox;
        private System.Windows.Forms.Button saveLocationButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button helpButton;
        private System.Windows.Forms.GroupBox animationOptionsGroupBox;
        private System.Windows.Forms.Label currentTimeStepLabel;
    }
}
