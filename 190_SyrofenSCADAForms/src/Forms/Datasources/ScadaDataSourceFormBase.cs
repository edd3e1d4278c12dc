/*
 * Runs a modal dialog for editing a SCADA data source through a ScadaDatasourceFormModelBase. It
 * binds a units grid and a transform user control to that model, and turns the editor model's
 * change events into grid refreshes and child validation. The constructor that takes a model opens
 * an editing scope with Begin, and Closed ends it with End. When the dialog closes with OK, the
 * model validates and then checks the data source signals. Subclasses supply the field definition
 * control, and that control's validation shows an unavailable data source through the error
 * provider.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.SCADA.Forms.Application.Datasources;
using Syrofen.SCADA.Forms.UserControls.Datasources;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Domain;
using Syrofen.SCADA.Domain;

namespace Syrofen.SCADA.Forms.Forms.Datasources
{
    /// <summary>
    /// Base dialog for data source editors; subclasses add fields to tabPageDatasource and may
    /// override the field definition control and the editor-form factory.
    /// </summary>
    public class ScadaDataSourceFormBase : SyrofenForm
	{
		#region Fields

        /// <summary>
        /// Owns m_errorProvider, which InitializeComponent creates with this container, so Dispose
        /// releases it.
        /// </summary>
        IContainer components;

        protected internal Button buttonOK;
        protected internal Button buttonCancel;
        protected internal Button buttonHelp;
        protected internal Button buttonSelectSignals;
        protected internal GroupHeaderUserControl groupHeaderSignals;
        protected internal TabControl tabControlDatasource;
        protected internal TabPage tabPageDatasource;
        protected internal TabPage tabPageUnits;
        protected internal FlexGridControl flexGridControlUnits;
        protected TabPage tabPageTransforms;
        protected DataSourceTransformUserControl dataSourceTransformUserControl;
        /// <summary>
        /// Shows the DatasourceUnavailable text beside ScadaDataSourceFieldDefinitionControl; a
        /// null message clears it.
        /// </summary>
        protected ErrorProvider m_errorProvider;
        #endregion //Fields

		/// <summary>
		/// Builds the controls only; no model is attached and no editing scope is opened.
		/// </summary>
		public ScadaDataSourceFormBase()
		{
			InitializeComponent();
		}

        public ScadaDataSourceFormBase( SyrofenFormModel formModel )
            : base( formModel )
        {
            // Begin is paired with End in SyrofenForm_Closed, so each form built with a model
            // opens and closes exactly one editing scope.
            FormModel.Begin();
            // Runs after Begin, so the controls are built while the editing scope is already open.
            InitializeComponent();
        }

        /// <summary>
        /// Each caption is looked up in TextManager by the control's Name, so renaming a control
        /// changes its text key.
        /// </summary>
        protected override void InitializeText()
        {
            if( FormModel != null )
            {
                Text = FormModel.Label;
            }

            buttonOK.Text = TextManager.Current[buttonOK.Name];
            buttonCancel.Text = TextManager.Current[buttonCancel.Name];
            buttonHelp.Text = TextManager.Current[buttonHelp.Name];
            groupHeaderSignals.GroupLabel = TextManager.Current[groupHeaderSignals.Name];
            //Tab pages
            tabPageUnits.Text = TextManager.Current[tabPageUnits.Name];
            tabPageTransforms.Text = TextManager.Current[tabPageTransforms.Name];
            
        }

        protected override void InitializeBindings()
        {
            // The units grid shows the model's units table; RefreshBoundControls redraws it when
            // the model changes.
            flexGridControlUnits.TableModel = ScadaDatasourceFormModel.DatasourceUnitsTableModel;
            dataSourceTransformUserControl.LoadUserControl( ScadaDatasourceFormModel.DataSourceTransformUserControlModel );

        }

        protected override void InitializeEvents()
        {
            // DisposeEvents removes these same handlers, so the two lists must stay in step.
            ScadaDatasourceFormModel.ScadaDatasourceEditorModel.ItemsChanged += new ItemsChangedEventHandler( ScadaDatasourceEditorModel_ItemsChanged );
            ScadaDatasourceFormModel.ScadaDatasourceEditorModel.FormatChanged += new FormatChangeHandler(ScadaDatasourceEditorModel_FormatChanged);
            ScadaDatasourceFormModel.ScadaDatasourceEditorModel.DatasourceOpening += new EventHandler(ScadaDatasourceEditorModel_DatasourceOpening);
            ScadaDatasourceFormModel.ScadaDatasourceEditorModel.DatasourceOpened += new EventHandler(ScadaDatasourceEditorModel_DatasourceOpened);
            // With the default null field definition control, AddValidationHandler returns at once
            // and nothing is attached.
            AddValidationHandler(ScadaDataSourceFieldDefinitionControl, new EventHandler(HandleScadaDataSource_ValidatedEvent));
        }

        protected override void InitializeVisually()
        {
            base.InitializeVisually();
        }

        protected override void DisposeEvents()
        {
            // A new delegate instance still unsubscribes the earlier one, because delegates
            // compare equal by target and method.
            ScadaDatasourceFormModel.ScadaDatasourceEditorModel.ItemsChanged -= new ItemsChangedEventHandler( ScadaDatasourceEditorModel_ItemsChanged );
            ScadaDatasourceFormModel.ScadaDatasourceEditorModel.FormatChanged -= new FormatChangeHandler(ScadaDatasourceEditorModel_FormatChanged);
            ScadaDatasourceFormModel.ScadaDatasourceEditorModel.DatasourceOpening -= new EventHandler(ScadaDatasourceEditorModel_DatasourceOpening);
            ScadaDatasourceFormModel.ScadaDatasourceEditorModel.DatasourceOpened -= new EventHandler(ScadaDatasourceEditorModel_DatasourceOpened);
            RemoveValidationHandler(ScadaDataSourceFieldDefinitionControl, new EventHandler(HandleScadaDataSource_ValidatedEvent));
        }

        protected override void SyrofenForm_Load( object sender, EventArgs e )
        {
            base.SyrofenForm_Load( sender, e );
            // Validates once after loading, so the error icon reflects the data source state as
            // soon as the dialog appears.
            this.ValidateChildren( ValidationConstraints.Enabled | ValidationConstraints.Visible );
        }

        #region Validation

        /// <summary>
        /// Hooks both the control's Validated event and its field definition's ValueSet, so setting
        /// a value re-runs child validation through HandleTriggerValidationEvent; the cast throws
        /// if the definition is not a FieldDefinitionBase.
        /// </summary>
        protected void AddValidationHandler(FieldDefinitionControl control, EventHandler handler)
        {
            if (control == null)
                return;
            control.Validated += handler;
            ((FieldDefinitionBase)control.FieldDefinition).ValueSet += HandleTriggerValidationEvent;
        }

        //Remove the event handler when field definition control is created after initialize event
        protected void RemoveValidationHandler(FieldDefinitionControl control, EventHandler handler)
        {
            if (control == null)
                return;
            control.Validated -= handler;
            ((FieldDefinitionBase)control.FieldDefinition).ValueSet-= HandleTriggerValidationEvent;
        }

        /// <summary>
        /// Passes the lookup straight to the editor model.
        /// </summary>
        protected IBindingFieldDefinition BindingFieldDefinitionNamed( string name )
        {
            return ScadaDatasourceFormModel.ScadaDatasourceEditorModel.BindingFieldDefinitionNamed( name );
        }

        #endregion

		/// <summary>
		/// Factory for the signal add/remove dialog opened by buttonSelectSignals_Click; subclasses
		/// may return another form.
		/// </summary>
		protected virtual SyrofenForm NewAddRemoveEditorForm( SyrofenFormModel formModel )
		{
			return new AddRemoveEditorForm( formModel );
		}

		protected ScadaDatasourceFormModelBase ScadaDatasourceFormModel 
		{
            // The as cast yields null when FormModel is another type, and every member that
            // dereferences this property would then throw.
            get { return FormModel as ScadaDatasourceFormModelBase; }
		}

        protected virtual FieldDefinitionControl ScadaDataSourceFieldDefinitionControl
        {
            // Returning null leaves validation unhooked, so HandleScadaDataSource_ValidatedEvent
            // never runs unless a subclass overrides this.
            get { return null; }
        }

        protected override void RefreshBoundControls( Object aoSender, EventArgs aea )
        {
            // Only the units grid is refreshed here; other bound controls are not touched.
            flexGridControlUnits.FullRefresh();
		}

        protected void HandleTriggerValidationEvent(object  sender, EventArgs e)
        {
            // The pending flag stops a ValueSet raised during ValidateChildren from starting a
            // nested validation pass.
            if (DesignMode || ValidateChildrenPending)
            {
                return;
            }
            try 
            {
                ValidateChildrenPending = true;
                this.ValidateChildren(ValidationConstraints.Enabled | ValidationConstraints.Visible);
            }
            finally
            {
                // Cleared in finally so an exception during validation does not block later
                // passes.
                ValidateChildrenPending = false;
            }
        }

        private void ScadaDatasourceEditorModel_FormatChanged(Object aobject, FormatChangeEventArgs afea)
        {
            this.RefreshBoundControls(this, EventArgs.Empty);
        }

        private void ScadaDatasourceEditorModel_ItemsChanged(object aobject, ItemsChangedEventArgs e)
        {
            this.RefreshBoundControls(this, EventArgs.Empty);
            // Only ItemsModified revalidates; other change types just redraw the grid.
            if (e.ItemChangeType == ItemChangeType.ItemsModified)
            {
                //-- trigger validation
                this.ValidateChildren(ValidationConstraints.Enabled | ValidationConstraints.Visible);
            }
        }

        private void buttonOK_Click( object sender, EventArgs e )
        {
            // DialogResult is set before Ok() runs so that SyrofenForm_Closing, raised by Close(),
            // sees OK and validates.
            DialogResult = DialogResult.OK;
            this.Cursor = Cursors.WaitCursor;
            try
            {
                ScadaDatasourceFormModel.Ok();
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
            // Close sits outside the try, so if Ok throws the cursor is restored but the dialog
            // stays open.
            Close();
        }

        private void buttonCancel_Click( object sender, EventArgs e )
        {
            // Because the result is Cancel, SyrofenForm_Closing skips model validation.
            DialogResult = DialogResult.Cancel;
            this.Cursor = Cursors.WaitCursor;
            try
            {
                FormModel.Cancel();
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
            Close();
        }

        protected override void SyrofenForm_Closed( object sender, EventArgs e )
        {
            // Closes the scope opened by Begin in the model constructor before the base class
            // handles the close.
            FormModel.End();
            base.SyrofenForm_Closed( sender, e );
        }

        private void buttonSelectSignals_Click( object sender, EventArgs e )
		{
            // Commits pending edits first so IsDatasourceValid judges the current values.
            ScadaDatasourceFormModel.Commit();

            if ( ScadaDatasourceFormModel.IsDatasourceValid() == true )
            {
                // The wait cursor is reset by addRemoveForm_Load once the signal dialog has
                // loaded.
                this.Cursor = Cursors.WaitCursor;
                SyrofenFormModel selectableValuesEditorFormModel = ScadaDatasourceFormModel.NewAddRemoveSignalFormModel();

                SyrofenForm selectableValuesEditorForm = NewAddRemoveEditorForm( selectableValuesEditorFormModel );
                selectableValuesEditorForm.Load += new EventHandler( addRemoveForm_Load );

                // Only a Cancel result calls UpdateSelectedSignals; every other result leaves the
                // selection as the dialog left it.
                if ( FormLibrary.ShowDialog(selectableValuesEditorForm, this, true)
                == DialogResult.Cancel)
                {
                    ScadaDatasourceFormModel.UpdateSelectedSignals();
                    return;
                }
            }
            else
            {
                ShowWarning(TextManager.Current["DatasourceUnavailable"]);
            }
		}

        private void addRemoveForm_Load( object sender, EventArgs e )
        {
            this.Cursor = Cursors.Default;
        }

        void ScadaDatasourceEditorModel_DatasourceOpening(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
        }

        void ScadaDatasourceEditorModel_DatasourceOpened(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Validate's return value becomes e.Cancel, so true keeps the dialog open; signals are
        /// checked only when the close goes ahead.
        /// </summary>
        protected override void SyrofenForm_Closing( object sender, CancelEventArgs e )
        {
            if ( DialogResult == DialogResult.OK )
            {
                e.Cancel = ScadaDatasourceFormModel.Validate( this );
                if (e.Cancel == false)
                {
                    ScadaDatasourceFormModel.CheckDatasourceSignals();
                }
            }

            base.SyrofenForm_Closing( sender, e );
        }

        /// <summary>
        /// Index 2 is tabPageTransforms, the third page added in InitializeComponent; reordering
        /// the pages would make this refresh a different tab.
        /// </summary>
        private void tabControlDatasource_SelectedIndexChanged( object sender, EventArgs e )
        {
            //Tab Transform
            if ( tabControlDatasource.SelectedIndex == 2 )
            {
                dataSourceTransformUserControl.RefreshUserControl();
            }
        }

        private void HandleScadaDataSource_ValidatedEvent( object sender, EventArgs e )
        {
            if (DesignMode)
            {
                return;
            }
            string errorString = null;
            // New data sources are never flagged; an existing one is flagged only when its
            // connection state is Failed.
            if (!ScadaDatasourceFormModel.IsNew && ScadaDatasourceFormModel.ScadaConnectionState == ScadaConnectionState.Failed)
            {
                errorString = TextManager.Current["DatasourceUnavailable"];
            }
            // A null errorString removes any earlier error icon.
            m_errorProvider.SetError(ScadaDataSourceFieldDefinitionControl, errorString);
        }

        /// <summary>
        /// True while HandleTriggerValidationEvent is inside ValidateChildren.
        /// </summary>
        bool ValidateChildrenPending { get; set; }

		protected override void Dispose( bool disposing )
		{
			if ( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

        #region Generated Visual Component Code
		/// <summary>
		/// Lays out the controls: Enter triggers buttonOK and Escape triggers buttonCancel, which
		/// also carries DialogResult.Cancel, and the tabs are added in the order Datasource, Units,
		/// Transforms.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScadaDataSourceFormBase));
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.buttonSelectSignals = new System.Windows.Forms.Button();
			this.groupHeaderSignals = new GroupHeaderUserControl();
			this.tabControlDatasource = new System.Windows.Forms.TabControl();
			this.tabPageDatasource = new System.Windows.Forms.TabPage();
			this.tabPageUnits = new System.Windows.Forms.TabPage();
			this.flexGridControlUnits = new FlexGridControl();
			this.tabPageTransforms = new System.Windows.Forms.TabPage();
			this.m_errorProvider = new ErrorProvider(this.components);
			this.dataSourceTransformUserControl = new DataSourceTransformUserControl();
			this.tabControlDatasource.SuspendLayout();
			this.tabPageDatasource.SuspendLayout();
			this.tabPageUnits.SuspendLayout();
			this.tabPageTransforms.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_errorProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// buttonOK
			// 
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.Name = "buttonOK";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonOK, ((bool)(resources.GetObject("buttonOK.ShowHelp"))));
			this.buttonOK.UseVisualStyleBackColor = true;
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Name = "buttonCancel";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonCancel, ((bool)(resources.GetObject("buttonCancel.ShowHelp"))));
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// buttonHelp
			// 
			resources.ApplyResources(this.buttonHelp, "buttonHelp");
			this.buttonHelp.Name = "buttonHelp";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
			this.buttonHelp.UseVisualStyleBackColor = true;
			// 
			// buttonSelectSignals
			// 
			resources.ApplyResources(this.buttonSelectSignals, "buttonSelectSignals");
			this.buttonSelectSignals.Name = "buttonSelectSignals";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonSelectSignals, ((bool)(resources.GetObject("buttonSelectSignals.ShowHelp"))));
			this.buttonSelectSignals.UseVisualStyleBackColor = true;
			this.buttonSelectSignals.Click += new System.EventHandler(this.buttonSelectSignals_Click);
			// 
			// groupHeaderSignals
			// 
			resources.ApplyResources(this.groupHeaderSignals, "groupHeaderSignals");
			this.groupHeaderSignals.GroupLabel = "Signals";
			this.groupHeaderSignals.Name = "groupHeaderSignals";
			this.helpProviderSyrofenForm.SetShowHelp(this.groupHeaderSignals, ((bool)(resources.GetObject("groupHeaderSignals.ShowHelp"))));
			// 
			// tabControlDatasource
			// 
			resources.ApplyResources(this.tabControlDatasource, "tabControlDatasource");
			this.tabControlDatasource.Controls.Add(this.tabPageDatasource);
			this.tabControlDatasource.Controls.Add(this.tabPageUnits);
			this.tabControlDatasource.Controls.Add(this.tabPageTransforms);
			this.tabControlDatasource.Name = "tabControlDatasource";
			this.tabControlDatasource.SelectedIndex = 0;
			this.helpProviderSyrofenForm.SetShowHelp(this.tabControlDatasource, ((bool)(resources.GetObject("tabControlDatasource.ShowHelp"))));
			this.tabControlDatasource.SelectedIndexChanged += new System.EventHandler(this.tabControlDatasource_SelectedIndexChanged);
			// 
			// tabPageDatasource
			// 
			this.tabPageDatasource.Controls.Add(this.groupHeaderSignals);
			this.tabPageDatasource.Controls.Add(this.buttonSelectSignals);
			resources.ApplyResources(this.tabPageDatasource, "tabPageDatasource");
			this.tabPageDatasource.Name = "tabPageDatasource";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageDatasource, ((bool)(resources.GetObject("tabPageDatasource.ShowHelp"))));
			// 
			// tabPageUnits
			// 
			this.tabPageUnits.Controls.Add(this.flexGridControlUnits);
			resources.ApplyResources(this.tabPageUnits, "tabPageUnits");
			this.tabPageUnits.Name = "tabPageUnits";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageUnits, ((bool)(resources.GetObject("tabPageUnits.ShowHelp"))));
			// 
			// flexGridControlUnits
			// 
			this.flexGridControlUnits.AllowGlobalEdit = true;
			this.flexGridControlUnits.AllowQueryBasedFiltering = false;
			this.flexGridControlUnits.ApplicationModel = null;
			this.flexGridControlUnits.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.flexGridControlUnits.CausesValidation = false;
			this.flexGridControlUnits.IsDockingWindow = false;
			resources.ApplyResources(this.flexGridControlUnits, "flexGridControlUnits");
			this.flexGridControlUnits.Name = "flexGridControlUnits";
			this.flexGridControlUnits.QueryModelingElementType = Syrofen.Domain.ModelingElementType.SupportElement;
			this.flexGridControlUnits.RefreshAfterGlobalEdit = false;
			this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlUnits, ((bool)(resources.GetObject("flexGridControlUnits.ShowHelp"))));
			this.flexGridControlUnits.SupportsColumnTooltips = false;
			this.flexGridControlUnits.TableModel = null;
			// 
			// tabPageTransforms
			// 
			this.tabPageTransforms.Controls.Add(this.dataSourceTransformUserControl);
			resources.ApplyResources(this.tabPageTransforms, "tabPageTransforms");
			this.tabPageTransforms.Name = "tabPageTransforms";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageTransforms, ((bool)(resources.GetObject("tabPageTransforms.ShowHelp"))));
			// 
			// m_errorProvider
			// 
			this.m_errorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
			this.m_errorProvider.ContainerControl = this;
			// 
			// dataSourceTransformUserControl
			// 
			resources.ApplyResources(this.dataSourceTransformUserControl, "dataSourceTransformUserControl");
			this.dataSourceTransformUserControl.SyrofenContainerControlModel = null;
			this.dataSourceTransformUserControl.Name = "dataSourceTransformUserControl";
			this.helpProviderSyrofenForm.SetShowHelp(this.dataSourceTransformUserControl, ((bool)(resources.GetObject("dataSourceTransformUserControl.ShowHelp"))));
			// 
			// ScadaDataSourceFormBase
			// 
			this.AcceptButton = this.buttonOK;
			resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this.tabControlDatasource);
			this.Controls.Add(this.buttonHelp);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.FormHelpButton = this.buttonHelp;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ScadaDataSourceFormBase";
			this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ShowInTaskbar = false;
			this.tabControlDatasource.ResumeLayout(false);
			this.tabPageDatasource.ResumeLayout(false);
			this.tabPageUnits.ResumeLayout(false);
			this.tabPageTransforms.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.m_errorProvider)).EndInit();
			this.ResumeLayout(false);

		}
        #endregion //Generated Visual Component Code
    }
}
