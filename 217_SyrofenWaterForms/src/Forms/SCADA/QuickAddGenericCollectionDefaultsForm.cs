/*
 * Shows one row of editable fields for a quick-add collection, building a FieldDefinitionControl
 * at runtime for each name in the form model's BindableDefaultFieldNames. Layout creates the
 * controls and records them by field name. Bindings then look each one up by that name to attach
 * the editor model's field definition, write the model's default values into the current element,
 * and refresh. FormatChanged from the editor model triggers the same refresh. Closing the form
 * ends the model that the constructor began.
 */
namespace Syrofen.Water.Forms.Forms.SCADA {
	public class QuickAddGenericCollectionDefaultsForm : Syrofen.Framework.Windows.Forms.Forms.SyrofenForm {
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Maps field name to the control created for it; filled only by
		/// LayoutFieldDefinitionControls and read by the binding and refresh steps.
		/// </summary>
		private System.Collections.Generic.IDictionary<string, Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl>
			m_fieldDefinitionControlsAdded;
		private Syrofen.Framework.Adapting.IElementEditorModel EditorModel {
			get { return QuickAddFormModel.QuickAddCollectionEditorModel; }
		}
		private Syrofen.Water.Forms.Application.SCADA.QuickAddGenericCollectionDefaultsFormModel QuickAddFormModel {
			get { return base.FormModel as Syrofen.Water.Forms.Application.SCADA.QuickAddGenericCollectionDefaultsFormModel; }
		}
		private string Caption { get; set; }
		/// <summary>
		/// Creates the map on first use, so a refresh that runs before layout sees an empty map and
		/// does nothing.
		/// </summary>
		private System.Collections.Generic.IDictionary<string, Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl>
			FieldDefinitionControlsAdded {
			get {
				if (m_fieldDefinitionControlsAdded == null)
					m_fieldDefinitionControlsAdded
						= new System.Collections.Generic.Dictionary<string, Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl>();

				return m_fieldDefinitionControlsAdded;
			}
		}

		public QuickAddGenericCollectionDefaultsForm(Syrofen.Framework.Application.SyrofenFormModel formModel, string caption)
			: base(formModel) {
			InitializeComponent();
			// Begin is paired with End in SyrofenForm_Closed, so every constructed form must be
			// closed to end the model.
			formModel.Begin();
			Caption = caption;
		}

		private void buttonClose_Click(object sender, System.EventArgs e) {
			// Ok is sent to the model before Close, whose Closed handler then ends the model.
			FormModel.Ok();
			Close();
		}

		private void EditorModel_FormatChanged(object aobject, Syrofen.Framework.Support.FormatChangeEventArgs afea) {
			RefreshBoundControls(this, System.EventArgs.Empty);
		}

		protected override void SyrofenForm_Closed(object sender, System.EventArgs e) {
			FormModel.End();
			base.SyrofenForm_Closed(sender, e);
		}

		protected override void InitializeText() {
			Text = Caption;
			buttonClose.Text = Syrofen.Support.Support.TextManager.Current["buttonClose"];
		}

		protected override void InitializeBindings() {
			InitializeFieldDefinitionControlBindings();
			InitializeFieldDefaults();
			RefreshBoundControls(this, System.EventArgs.Empty);
		}

		protected override void InitializeVisually() {
			LayoutFieldDefinitionControls();
		}

		protected override void InitializeEvents() {
			EditorModel.FormatChanged += EditorModel_FormatChanged;
		}

		protected override void DisposeEvents() {
			EditorModel.FormatChanged -= EditorModel_FormatChanged;
		}

		/// <summary>
		/// Refreshes only the generated field controls; the close button has nothing bound.
		/// </summary>
		protected override void RefreshBoundControls(object aoSender, System.EventArgs aea) {
			foreach (Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldControl
				in FieldDefinitionControlsAdded.Values)
				fieldControl.RefreshControls();
		}

		private void InitializeFieldDefinitionControlBindings() {
			for (int iCounter = 0; iCounter < QuickAddFormModel.BindableDefaultFieldNames.Length; iCounter++) {
				string tFieldName = QuickAddFormModel.BindableDefaultFieldNames[iCounter];
				Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl tControl
					= FieldDefinitionControlsAdded[tFieldName];
				// A field definition that is not an IBindingFieldDefinition is assigned as null.
				tControl.FieldDefinition = EditorModel.FieldDefinitionNamed(tFieldName) as Syrofen.Framework.Adapting.IBindingFieldDefinition;
			}
		}

		private void InitializeFieldDefaults() {
			// Defaults are written only for editor models of this type, since the field list
			// manager and element id come from it; other models leave the fields untouched.
			if (EditorModel is Syrofen.Framework.Adapting.SelectableCollectionElementTableEditorModelBase) {
				Syrofen.Framework.Adapting.SelectableCollectionElementTableEditorModelBase tEditorModel
					= (Syrofen.Framework.Adapting.SelectableCollectionElementTableEditorModelBase)EditorModel;

				for (int iCounter = 0; iCounter < QuickAddFormModel.InitializableDefaultFieldNames.Length; iCounter++) {
					string tFieldName = QuickAddFormModel.InitializableDefaultFieldNames[iCounter];

					Syrofen.Support.Support.IEditField tFieldDefinition
						= tEditorModel.CollectionFieldListManager.Field(tFieldName) as Syrofen.Support.Support.IEditField;

					// Names with no edit field or no entry in DefaultFieldValues are skipped
					// without error.
					if (tFieldDefinition != null
							&& QuickAddFormModel.DefaultFieldValues.ContainsKey(tFieldName))
						tFieldDefinition.SetValue(tEditorModel.ElementId,
							QuickAddFormModel.DefaultFieldValues[tFieldName]);
				}
			}
		}

		private void LayoutFieldDefinitionControls() {
			SuspendLayout();

			// Running top offset inside the form; each control sits 2 pixels below it. With two
			// controls of height 20, they land at y 4 and 24, the offset ends at 42, and the form
			// grows by 50.
			int tCurrentTop = 2;
			for (int iCounter = 0; iCounter < QuickAddFormModel.BindableDefaultFieldNames.Length; iCounter++) {
				string tFieldName = QuickAddFormModel.BindableDefaultFieldNames[iCounter];
				Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl tControl
					= new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
				tControl.Anchor = (System.Windows.Forms.AnchorStyles.Top
					| System.Windows.Forms.AnchorStyles.Left);
				Controls.Add(tControl);
				tControl.Name = tFieldName;
				// A repeated field name makes Add throw, so the bindable names must be distinct.
				FieldDefinitionControlsAdded.Add(tFieldName, tControl);
				tControl.Location = new System.Drawing.Point(2, tCurrentTop + 2);
				tControl.Width = Width - 4;
				// Lets the control size itself so its Height is final before the offset advances.
				tControl.PerformLayout();
				tCurrentTop += tControl.Height;
			}

			Height += tCurrentTop + 8;
			base.ResumeLayout(true);
		}

		#region Component Designer generated code
		protected override void Dispose(bool disposing) {
			if (disposing 
					&& (components != null))
				components.Dispose();

			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources
				= new System.ComponentModel.ComponentResourceManager(typeof(QuickAddGenericCollectionDefaultsForm));
			this.buttonClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			//
			// buttonClose
			//
			resources.ApplyResources(this.buttonClose, "buttonClose");
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.UseVisualStyleBackColor = true;
			this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
			//
			// QuickAddGenericCollectionDefaultsForm
			//
			this.AcceptButton = this.buttonClose;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.buttonClose);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "QuickAddGenericCollectionDefaultsForm";
			this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.Button buttonClose;
		#endregion
	}
}
