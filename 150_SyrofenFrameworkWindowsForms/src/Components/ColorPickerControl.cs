namespace Syrofen.Framework.Windows.Forms.Components {
    using Syrofen.Framework.Adapting;
    using Syrofen.Support.Support;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    ///   A control that displays and edits a color bound to a field definition.
    /// </summary>
    public class ColorPickerControl : System.Windows.Forms.UserControl {
        /// <summary>
        /// Null until assigned. While null, the control has no bindings and RefreshControls does
        /// nothing.
        /// </summary>
        private IBindingFieldDefinition m_fielddefinition = null;

        private System.Windows.Forms.PictureBox pictureBoxColorViewer;
        private System.Windows.Forms.ColorDialog colorDialog;
        private System.Windows.Forms.Label labelLabel;
        private System.Windows.Forms.Button buttonEdit;

        private Container components = null;

        /// <summary>
        ///   Constructor of the class.
        /// </summary>
        public ColorPickerControl() {
            InitializeComponent();
        }

        /// <summary>
        ///   Takes care of refreshing the control.
        /// </summary>
        public void RefreshControls() {
            //We need to resume data binding to force control to be refresh correctly.
            if(FieldDefinition != null) {
                //Get current binding context.
                BindingManagerBase bmb = this.pictureBoxColorViewer.BindingContext[FieldDefinition];

                //If we have a non-null bidning context, resume binding to force updates.
                if (bmb != null) {
                    // Resuming pushes the field's current values back into the bound controls, so
                    // a value changed elsewhere is shown again. Refresh then repaints the color
                    // box.
                    bmb.ResumeBinding();
                    pictureBoxColorViewer.Refresh();
                }
            }
        }

        /// <summary>
        ///   Gets and sets the field definition for this control.
        /// </summary>
        public IBindingFieldDefinition FieldDefinition {
            get { return m_fielddefinition; }
            set {
                m_fielddefinition = value;
                // Every assignment rebuilds the bindings, even when the same object or null is
                // assigned.
                InitializeBindings();
            }
        }

        /// <summary>
        ///   Gets the label pointed to by this control.
        /// </summary>
        public Label FieldLabel {
            get { return labelLabel; }
        }

        /// <summary>
        ///   Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing ) {
            if( disposing ) {
                if(components != null) {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary>
        ///   Initializes all bindings.
        /// </summary>
        private void InitializeBindings() {
            //Clear existing bindings.
            this.labelLabel.DataBindings.Clear();
            // Clearing first keeps reassignment working, because adding a second binding for the
            // same control property throws.
            this.pictureBoxColorViewer.DataBindings.Clear();

            if(FieldDefinition != null) {
                //Bind the label.
                Binding labelTextBinding = new Binding(
                         "Text",
                         FieldDefinition,
                         "FormLabel");

                labelLabel.DataBindings.Add(labelTextBinding);

                //Bind the value box.
                Binding valueBoxBackColorBinding = new Binding(
                            "BackColor",
                            FieldDefinition,
                            "Value");

                // The field's Value is a DrawingColor, which BackColor cannot take directly, so
                // Format converts it on its way to the control.
                valueBoxBackColorBinding.Format += new ConvertEventHandler(DrawingColorToColor);

                pictureBoxColorViewer.DataBindings.Add(valueBoxBackColorBinding);
            }
        }

        //Format bindings to convert DrawingColor to System.Drawing.Color.
        private void DrawingColorToColor(object sender, ConvertEventArgs cevent) {
            // Values bound for any other target type pass through unchanged.
            if(cevent.DesiredType != typeof(System.Drawing.Color)) {
                return; 
            }

            // A Value that is not a DrawingColor makes this cast throw.
            DrawingColor drawingColor = (DrawingColor)cevent.Value;

            // FromArgb takes alpha first. For example, Alpha 255, Red 0, Green 128, Blue 255 gives
            // an opaque blue-green. A component outside 0 to 255 makes FromArgb throw.
            cevent.Value = System.Drawing.Color.FromArgb(
                            drawingColor.Alpha,
                            drawingColor.Red,
                            drawingColor.Green,
                            drawingColor.Blue);
        }

        /// <summary>
        ///   The event handler for the color editor button.
        /// </summary>
        private void buttonColorChooser_Click(object sender, System.EventArgs e) {
            // Cancel leaves both the color box and the field untouched. On OK the box is set
            // directly, and the field gets the color with alpha passed last, the reverse of the
            // FromArgb order above.
            if(colorDialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK) {
                //Update the color picture.
                pictureBoxColorViewer.BackColor = colorDialog.Color;

                //Update the underlying value.
                FieldDefinition.Value = new DrawingColor(colorDialog.Color.R, colorDialog.Color.G, colorDialog.Color.B, colorDialog.Color.A);
            }
        }

        #region Component Designer generated code
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ColorPickerControl));
            this.pictureBoxColorViewer = new System.Windows.Forms.PictureBox();
            this.labelLabel = new System.Windows.Forms.Label();
            this.buttonEdit = new System.Windows.Forms.Button();
            this.colorDialog = new System.Windows.Forms.ColorDialog();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxColorViewer)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBoxColorViewer
            // 
            resources.ApplyResources(this.pictureBoxColorViewer, "pictureBoxColorViewer");
            this.pictureBoxColorViewer.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pictureBoxColorViewer.Name = "pictureBoxColorViewer";
            this.pictureBoxColorViewer.TabStop = false;
            // 
            // labelLabel
            // 
            resources.ApplyResources(this.labelLabel, "labelLabel");
            this.labelLabel.Name = "labelLabel";
            // 
            // buttonEdit
            // 
            resources.ApplyResources(this.buttonEdit, "buttonEdit");
            this.buttonEdit.Name = "buttonEdit";
            this.buttonEdit.Click += new System.EventHandler(this.buttonColorChooser_Click);
            // 
            // ColorPickerControl
            // 
            this.Controls.Add(this.buttonEdit);
            this.Controls.Add(this.labelLabel);
            this.Controls.Add(this.pictureBoxColorViewer);
            this.Name = "ColorPickerControl";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxColorViewer)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
