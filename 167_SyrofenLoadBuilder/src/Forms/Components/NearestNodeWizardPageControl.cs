/*
 * A wizard page that connects the nearest-node model's manhole (nodes) layer, billing meter layer
 * and their field choices to two layer browsers and five field definition controls.
 * InitializeBindings fills the browsers from the model and attaches field definitions looked up by
 * name. InitializeEvents hooks text-change handlers that write the chosen layer back to the model,
 * clear field names that depend on it, and refresh the field controls. DisposeEvents unhooks those
 * handlers, guarded by EventsDisposed. The BrowseCompleted handlers, hooked in
 * InitializeComponent, empty any model field name whose input shows NoneFlag.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.LoadBuilder.Application;
using Syrofen.LoadBuilder.Support;
using System;
using System.Windows.Forms;

namespace Syrofen.LoadBuilder.Forms.Components
{
    public partial class NearestNodeWizardPageControl : LoadBuilderPageControlBase
    {
        #region Constructors

        public NearestNodeWizardPageControl()
        {
            InitializeComponent();
        }

        #endregion

        public override string HelpKeyword
        {
            get { return "33103"; }
        }

        #region Defined methods

        protected override void InitializeBindings()
        {
            // The manhole browser starts from the NodesLayer text, allows only the Undefined shape
            // type, and receives the context's node domain element managers. The billing meter
            // browser below allows Undefined or Point shapes and gets no managers.
            featureClassBrowserManholeLayer.InitializeInstance(this,
                                        "...",
                                        NearestNode.NearestNodeModel.NodesLayer,
                                        new[] { DomainElementShapeType.Undefined },
                                        NearestNode.Context.NodeDomainElementManagers());

            // A null BillingMeterLayerProxy gives the browser empty starting text; otherwise the
            // proxy's ToString is used.
            featureClassBrowserBillingMeterLayer.InitializeInstance(this,
                                        "...",
                                        NearestNode.NearestNodeModel.BillingMeterLayerProxy == null ? String.Empty : NearestNode.NearestNodeModel.BillingMeterLayerProxy.ToString(),
                                        new[] { DomainElementShapeType.Undefined, DomainElementShapeType.Point },
                                        null);

            IBindingFieldDefinition fieldDefinition = null;
            // Each control is bound to the model's field definition found by name. The hard cast
            // throws InvalidCastException if the returned object does not implement
            // IBindingFieldDefinition.
            fieldDefinition = (IBindingFieldDefinition) NearestNode.NearestNodeModel.FieldDefinitionNamed(LoadBuilderFieldNames.NodeIDField);
            fieldDefinitionControlNodeIDField.FieldDefinition = fieldDefinition;

            fieldDefinition = (IBindingFieldDefinition) NearestNode.NearestNodeModel.FieldDefinitionNamed(LoadBuilderFieldNames.LoadTypeField);
            fieldDefinitionControlLoadTypeField.FieldDefinition = fieldDefinition;

            fieldDefinition = (IBindingFieldDefinition) NearestNode.NearestNodeModel.FieldDefinitionNamed(LoadBuilderFieldNames.UsageField);
            fieldDefinitionControlUsageField.FieldDefinition = fieldDefinition;

            fieldDefinition = (IBindingFieldDefinition) NearestNode.NearestNodeModel.FieldDefinitionNamed(LoadBuilderFieldNames.UsageFieldFlowUnit);
            fieldDefinitionControlUsageFieldUnit.FieldDefinition = fieldDefinition;

            fieldDefinition = (IBindingFieldDefinition)NearestNode.NearestNodeModel.FieldDefinitionNamed(LoadBuilderFieldNames.UsePreviousRun);
            fieldDefinitionControlUsePrevious.FieldDefinition = fieldDefinition;
        }

        protected override void InitializeEvents()
        {
            featureClassBrowserManholeLayer.TextChanged += featureClassBrowserServiceAreaLayer_TextChanged;
            featureClassBrowserBillingMeterLayer.TextChanged += featureClassBrowserBillingMeterLayer_TextChanged;
            // Clearing the flag lets the next DisposeEvents call detach these handlers.
            EventsDisposed = false;
        }

        protected override void DisposeEvents()
        {
            // The flag makes repeated calls do nothing, so each InitializeEvents is matched by at
            // most one removal.
            if (EventsDisposed == false)
            {
                featureClassBrowserManholeLayer.TextChanged -= featureClassBrowserServiceAreaLayer_TextChanged;
                featureClassBrowserBillingMeterLayer.TextChanged -= featureClassBrowserBillingMeterLayer_TextChanged;

                EventsDisposed = true;
            }
        }

        protected override void RefreshBoundControls()
        {
            // All five bound controls re-read their values, because the layer handlers change
            // model fields that these controls show.
            fieldDefinitionControlNodeIDField.RefreshControls();
            fieldDefinitionControlLoadTypeField.RefreshControls();
            fieldDefinitionControlUsageField.RefreshControls();
            fieldDefinitionControlUsageFieldUnit.RefreshControls();
            fieldDefinitionControlUsePrevious.RefreshControls();
        }

        NearestNodeWizardPageControlModel NearestNode
        {
            // Hard cast: this throws if the base page model is some other type.
            get { return (NearestNodeWizardPageControlModel)LoadBuilderPageControlModel; }
        }
        /// <summary>
        /// Despite its name, this handler is attached to the manhole layer browser.
        /// </summary>
        void featureClassBrowserServiceAreaLayer_TextChanged(object sender, EventArgs e)
        {
            // The node ID field is emptied first, so a field picked for the previous layer is not
            // kept with the new one.
            NearestNode.NearestNodeModel.NodeIDField = string.Empty;
            NearestNode.NearestNodeModel.NodesLayer = featureClassBrowserManholeLayer.Text;
            RefreshBoundControls();
        }
        void featureClassBrowserBillingMeterLayer_TextChanged(object sender, EventArgs e)
        {
            // Only the load type and usage field names are emptied; the usage unit and
            // use-previous values stay. The model then takes ActualText and the file proxy rather
            // than Text.
            NearestNode.NearestNodeModel.LoadTypeField = string.Empty;
            NearestNode.NearestNodeModel.UsageField = string.Empty;
            NearestNode.NearestNodeModel.BillingMeterLayer = featureClassBrowserBillingMeterLayer.ActualText;
            NearestNode.NearestNodeModel.BillingMeterLayerProxy = featureClassBrowserBillingMeterLayer.ProjectWiseFileProxy;
            RefreshBoundControls();
        }

        private void featureClassBrowserManholeLayer_BrowseCompleted(object sender, EventArgs e)
        {
            // When the node ID input shows NoneFlag after a browse, the model's field name is set
            // to empty.
            if (fieldDefinitionControlNodeIDField.ActiveInputControl.Text == NoneFlag)
            {
                NearestNode.NearestNodeModel.NodeIDField = string.Empty;
            }
        }

        private void featureClassBrowserBillingMeterLayer_BrowseCompleted(object sender, EventArgs e)
        {
            // The load type and usage inputs are checked separately, so either one, both or
            // neither may be cleared.
            if (fieldDefinitionControlLoadTypeField.ActiveInputControl.Text == NoneFlag)
            {
                NearestNode.NearestNodeModel.LoadTypeField = string.Empty;
            }
            if (fieldDefinitionControlUsageField.ActiveInputControl.Text == NoneFlag)
            {
                NearestNode.NearestNodeModel.UsageField = string.Empty;
            }
        }

        #endregion
    }
}
