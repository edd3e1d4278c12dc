/*
 * A wizard page for customer import settings, backed by the page's
 * CustomerSchemaMappingWizardPageControlModel. InitializeBindings binds a check box to the model's
 * ImportCustomers flag, gives the customer ID field control its field definition, and gives the
 * grid the model's field-mapping table model. InitializeVisually and the CheckedChanged handler
 * both call SetControlsEnabled, so the ID field and the grid can be used only while the check box
 * is ticked.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.LoadBuilder.Support;
using Syrofen.Framework.Windows.Forms.Components ;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.LoadBuilder.Application;

namespace Syrofen.LoadBuilder.Forms.Components
{
	public class CustomerSchemaMappingWizardPageControl : LoadBuilderPageControlBase
	{
        private CheckBox checkBoxImportCustomers;
        private FieldDefinitionControl fieldDefinitionControlCustomerIDField;
        private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlFieldMappings;

        
		public CustomerSchemaMappingWizardPageControl(): base()
		{
			InitializeComponent();
		}

        public override string HelpKeyword
        {
            get
            {
                return "75011";
            }
        }

        protected override void InitializeBindings()
        {
	        // Standard WinForms two-way binding: ticking the box writes the model's
	        // ImportCustomers, and the box shows the model's value when bound.
	        checkBoxImportCustomers.DataBindings.Add("Checked", CustomerSchemaMapping.CustomerSchemaMappingModel, "ImportCustomers");

            IBindingFieldDefinition fd = null;
            // The hard cast throws InvalidCastException if the named definition does not implement
            // IBindingFieldDefinition.
            fd = (IBindingFieldDefinition)CustomerSchemaMapping.CustomerSchemaMappingModel.FieldDefinitionNamed(LoadBuilderFieldNames.CustomerIDField);
            fieldDefinitionControlCustomerIDField.FieldDefinition = fd;

            // The grid shows and edits the mapping rows supplied by the page model rather than its
            // own data.
            flexGridControlFieldMappings.TableModel = CustomerSchemaMapping.CustomerSchemaMappingModel.GetCustomerFieldMappingTableModel();
            flexGridControlFieldMappings.Parent = this;
        }

        protected override void RefreshBoundControls()
        {
        }

        protected override void InitializeVisually()
        {
            // Takes the enabled state from the check box's current value, which the binding above
            // has already set from the model.
            SetControlsEnabled(checkBoxImportCustomers.Checked);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Syrofen.LoadBuilder.Forms.Components.CustomerSchemaMappingWizardPageControl));
            this.checkBoxImportCustomers = new System.Windows.Forms.CheckBox();
            this.fieldDefinitionControlCustomerIDField = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.flexGridControlFieldMappings = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderValidation)).BeginInit();
            this.SuspendLayout();
            // 
            // labelNotVisible
            // 
            resources.ApplyResources(this.labelNotVisible, "labelNotVisible");
            // 
            // checkBoxImportCustomers
            // 
            resources.ApplyResources(this.checkBoxImportCustomers, "checkBoxImportCustomers");
            this.checkBoxImportCustomers.Name = "checkBoxImportCustomers";
            this.checkBoxImportCustomers.UseVisualStyleBackColor = true;
            this.checkBoxImportCustomers.CheckedChanged += new System.EventHandler(this.checkBoxImportCustomers_CheckedChanged);
            // 
            // fieldDefinitionControlCustomerIDField
            // 
            this.fieldDefinitionControlCustomerIDField.FieldDefinition = null;
            this.fieldDefinitionControlCustomerIDField.FieldDefinitionName = null;
            this.fieldDefinitionControlCustomerIDField.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlCustomerIDField, "fieldDefinitionControlCustomerIDField");
            this.fieldDefinitionControlCustomerIDField.Name = "fieldDefinitionControlCustomerIDField";
            this.fieldDefinitionControlCustomerIDField.ReadOnlyDelegate = null;
            this.fieldDefinitionControlCustomerIDField.StandardCheckBox = false;
            // 
            // flexGridControlFieldMappings
            // 
            this.flexGridControlFieldMappings.AllowGlobalEdit = true;
            this.flexGridControlFieldMappings.AllowQueryBasedFiltering = false;
            resources.ApplyResources(this.flexGridControlFieldMappings, "flexGridControlFieldMappings");
            this.flexGridControlFieldMappings.ApplicationModel = null;
            this.flexGridControlFieldMappings.IsDockingWindow = false;
            this.flexGridControlFieldMappings.Name = "flexGridControlFieldMappings";
            this.flexGridControlFieldMappings.RefreshAfterGlobalEdit = false;
            this.flexGridControlFieldMappings.TableModel = null;
            // 
            // CustomerSchemaMappingWizardPageControl
            // 
            this.Controls.Add(this.flexGridControlFieldMappings);
            this.Controls.Add(this.fieldDefinitionControlCustomerIDField);
            this.Controls.Add(this.checkBoxImportCustomers);
            this.Name = "CustomerSchemaMappingWizardPageControl";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.checkBoxImportCustomers, 0);
            this.Controls.SetChildIndex(this.labelNotVisible, 0);
            this.Controls.SetChildIndex(this.fieldDefinitionControlCustomerIDField, 0);
            this.Controls.SetChildIndex(this.flexGridControlFieldMappings, 0);
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderValidation)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void SetControlsEnabled(bool isEnabled)
        {
            // The chained assignment gives both controls the same Enabled value.
            fieldDefinitionControlCustomerIDField.Enabled = flexGridControlFieldMappings.Enabled = isEnabled;
        }

        private void checkBoxImportCustomers_CheckedChanged(object sender, EventArgs e)
        {
            SetControlsEnabled(checkBoxImportCustomers.Checked);
        }

        private QuickAttributeSelectionUserControlModel NewQuickAttributeSelectionUserControlModel(FieldCollection customerFields)
        {
            QuickAttributeSelectionUserControlModel quickAttributeSelectionUserControlModel = new QuickAttributeSelectionUserControlModel(null, customerFields, true, true);
            return quickAttributeSelectionUserControlModel;
        }

        private CustomerSchemaMappingWizardPageControlModel CustomerSchemaMapping
        {
            get
            {
                // Casts the base class's generic model to this page's model type; any other model
                // type throws InvalidCastException.
                return (CustomerSchemaMappingWizardPageControlModel)LoadBuilderPageControlModel;
            }
        }
	}
}
