/*
 * A wizard page for choosing three feature class layers (pipes as polylines, nodes and customer
 * nodes as points) and the ID field on each, plus a pipe assignment strategy and two further
 * options. Each choice is bound to a field definition or layer property on the page model's
 * CustomerNearestPipeModel. The overrides of the base class hooks do the setup: bindings connect
 * the browsers and field controls to the model, events hook each browser's TextChanged, and text
 * loads the captions. When a layer's text changes, its handler clears that layer's ID field in the
 * model, stores the new layer name, and refreshes the bound field controls.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms;
using Syrofen.LoadBuilder.Application;
using Syrofen.Support.User;
using Syrofen.LoadBuilder.Forms;
using Syrofen.LoadBuilder.Support;

using Syrofen.Domain;

using _SupportText = Syrofen.Support.Support.TextManager;

namespace Syrofen.LoadBuilder.Forms.Components
{
	/// <summary>
	/// WizardPageControl for Customer Nearest Pipe.
	/// </summary>
	public class CustomerNearestPipeWizardPageControl : LoadBuilderPageControlBase
	{
		#region Control Declarations

		private System.Windows.Forms.GroupBox groupBoxPipeLayer;
		private FeatureClassBrowser featureClassBrowserPipeLayer;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlPipeIDField;
		private System.Windows.Forms.Label labelPipeLayer;
		private System.Windows.Forms.GroupBox groupBoxNodeLayer;
		private FeatureClassBrowser featureClassBrowserNodeLayer;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlNodeIDField;
		private System.Windows.Forms.Label labelNodeLayer;
		private System.Windows.Forms.GroupBox groupBoxCustomerLayer;
		private FeatureClassBrowser featureClassBrowserCustomerNodeLayer;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlCustomerNodeIDField;
		private System.Windows.Forms.Label labelCustomerNodeLayer;
		/// <summary>
		/// The next three field controls get no width percentages or unit width in
		/// InitializeComponent, unlike the three ID field controls and the demand assignment
		/// control.
		/// </summary>
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionProcessUnassignedCustomersField;	
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlDemandAssignment;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionShouldCreateTapsAndLaterals;
		private System.ComponentModel.IContainer components;

		#endregion

		#region Constructors/Destructor/IDisposable

		/// <summary>
		/// Constructor
		/// </summary>
		public CustomerNearestPipeWizardPageControl()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Cleans up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// InitializeComponent never creates components, so this check keeps Dispose from
				// failing when the container is still null.
				if(components != null)
				{
					components.Dispose();
				}
			}
			// The base class is disposed whether or not disposing is true, so it can release its
			// own resources in both cases.
			base.Dispose( disposing );
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager( typeof(CustomerNearestPipeWizardPageControl) );

			this.groupBoxPipeLayer = new System.Windows.Forms.GroupBox();
			this.fieldDefinitionControlDemandAssignment = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.featureClassBrowserPipeLayer = new FeatureClassBrowser();
			this.fieldDefinitionControlPipeIDField = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.labelPipeLayer = new System.Windows.Forms.Label();
			this.groupBoxNodeLayer = new System.Windows.Forms.GroupBox();
			this.featureClassBrowserNodeLayer = new FeatureClassBrowser();
			this.fieldDefinitionControlNodeIDField = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.labelNodeLayer = new System.Windows.Forms.Label();
			this.groupBoxCustomerLayer = new System.Windows.Forms.GroupBox();
			this.featureClassBrowserCustomerNodeLayer = new FeatureClassBrowser();
			this.fieldDefinitionControlCustomerNodeIDField = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.labelCustomerNodeLayer = new System.Windows.Forms.Label();
			this.fieldDefinitionProcessUnassignedCustomersField = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionShouldCreateTapsAndLaterals = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			((System.ComponentModel.ISupportInitialize)(this.errorProviderValidation)).BeginInit();
			this.groupBoxPipeLayer.SuspendLayout();
			this.groupBoxNodeLayer.SuspendLayout();
			this.groupBoxCustomerLayer.SuspendLayout();
			this.SuspendLayout();
			// 
			// labelNotVisible
			// 
			resources.ApplyResources(this.labelNotVisible, "labelNotVisible");
			// 
			// groupBoxPipeLayer
			// 
			this.groupBoxPipeLayer.Controls.Add(this.fieldDefinitionControlDemandAssignment);
			this.groupBoxPipeLayer.Controls.Add(this.featureClassBrowserPipeLayer);
			this.groupBoxPipeLayer.Controls.Add(this.fieldDefinitionControlPipeIDField);
			this.groupBoxPipeLayer.Controls.Add(this.labelPipeLayer);
			this.groupBoxPipeLayer.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.groupBoxPipeLayer, "groupBoxPipeLayer");
			this.groupBoxPipeLayer.Name = "groupBoxPipeLayer";
			this.groupBoxPipeLayer.TabStop = false;
			// 
			// fieldDefinitionControlDemandAssignment
			// 
			this.fieldDefinitionControlDemandAssignment.ControlWidthPercent = 56;
			this.fieldDefinitionControlDemandAssignment.ExpandInputControlOverUnitLabel = true;
			this.fieldDefinitionControlDemandAssignment.FieldDefinition = null;
			this.fieldDefinitionControlDemandAssignment.FieldDefinitionName = null;
			this.fieldDefinitionControlDemandAssignment.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlDemandAssignment.LabelWidthPercent = 44;
			resources.ApplyResources(this.fieldDefinitionControlDemandAssignment, "fieldDefinitionControlDemandAssignment");
			this.fieldDefinitionControlDemandAssignment.ManualSizing = true;
			this.fieldDefinitionControlDemandAssignment.Name = "fieldDefinitionControlDemandAssignment";
			this.fieldDefinitionControlDemandAssignment.ReadOnlyDelegate = null;
			this.fieldDefinitionControlDemandAssignment.SupportsTooltips = false;
			this.fieldDefinitionControlDemandAssignment.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlDemandAssignment.UnitWidth = 82;
			this.fieldDefinitionControlDemandAssignment.UseDropdownButton = false;
			this.fieldDefinitionControlDemandAssignment.UseExtraEditButton2 = false;
			// 
			// featureClassBrowserPipeLayer
			// 
			this.featureClassBrowserPipeLayer.ActualText = null;
			this.errorProviderValidation.SetIconAlignment(this.featureClassBrowserPipeLayer, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("featureClassBrowserPipeLayer.IconAlignment"))));
			resources.ApplyResources(this.featureClassBrowserPipeLayer, "featureClassBrowserPipeLayer");
			this.featureClassBrowserPipeLayer.Name = "featureClassBrowserPipeLayer";
			this.featureClassBrowserPipeLayer.ProjectWiseFileProxy = null;
			// 
			// fieldDefinitionControlPipeIDField
			// 
			this.fieldDefinitionControlPipeIDField.ControlWidthPercent = 56;
			this.fieldDefinitionControlPipeIDField.ExpandInputControlOverUnitLabel = true;
			this.fieldDefinitionControlPipeIDField.FieldDefinition = null;
			this.fieldDefinitionControlPipeIDField.FieldDefinitionName = null;
			this.errorProviderValidation.SetIconAlignment(this.fieldDefinitionControlPipeIDField, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("fieldDefinitionControlPipeIDField.IconAlignment"))));
			this.fieldDefinitionControlPipeIDField.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlPipeIDField.LabelWidthPercent = 44;
			resources.ApplyResources(this.fieldDefinitionControlPipeIDField, "fieldDefinitionControlPipeIDField");
			this.fieldDefinitionControlPipeIDField.ManualSizing = true;
			this.fieldDefinitionControlPipeIDField.Name = "fieldDefinitionControlPipeIDField";
			this.fieldDefinitionControlPipeIDField.ReadOnlyDelegate = null;
			this.fieldDefinitionControlPipeIDField.SupportsTooltips = false;
			this.fieldDefinitionControlPipeIDField.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlPipeIDField.UnitWidth = 82;
			this.fieldDefinitionControlPipeIDField.UseDropdownButton = false;
			this.fieldDefinitionControlPipeIDField.UseExtraEditButton2 = false;
			// 
			// labelPipeLayer
			// 
			resources.ApplyResources(this.labelPipeLayer, "labelPipeLayer");
			this.labelPipeLayer.Name = "labelPipeLayer";
			// 
			// groupBoxNodeLayer
			// 
			this.groupBoxNodeLayer.Controls.Add(this.featureClassBrowserNodeLayer);
			this.groupBoxNodeLayer.Controls.Add(this.fieldDefinitionControlNodeIDField);
			this.groupBoxNodeLayer.Controls.Add(this.labelNodeLayer);
			this.groupBoxNodeLayer.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.groupBoxNodeLayer, "groupBoxNodeLayer");
			this.groupBoxNodeLayer.Name = "groupBoxNodeLayer";
			this.groupBoxNodeLayer.TabStop = false;
			// 
			// featureClassBrowserNodeLayer
			// 
			this.featureClassBrowserNodeLayer.ActualText = null;
			resources.ApplyResources(this.featureClassBrowserNodeLayer, "featureClassBrowserNodeLayer");
			this.featureClassBrowserNodeLayer.Name = "featureClassBrowserNodeLayer";
			this.featureClassBrowserNodeLayer.ProjectWiseFileProxy = null;
			// 
			// fieldDefinitionControlNodeIDField
			// 
			this.fieldDefinitionControlNodeIDField.ControlWidthPercent = 56;
			this.fieldDefinitionControlNodeIDField.ExpandInputControlOverUnitLabel = true;
			this.fieldDefinitionControlNodeIDField.FieldDefinition = null;
			this.fieldDefinitionControlNodeIDField.FieldDefinitionName = null;
			this.fieldDefinitionControlNodeIDField.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlNodeIDField.LabelWidthPercent = 44;
			resources.ApplyResources(this.fieldDefinitionControlNodeIDField, "fieldDefinitionControlNodeIDField");
			this.fieldDefinitionControlNodeIDField.ManualSizing = true;
			this.fieldDefinitionControlNodeIDField.Name = "fieldDefinitionControlNodeIDField";
			this.fieldDefinitionControlNodeIDField.ReadOnlyDelegate = null;
			this.fieldDefinitionControlNodeIDField.SupportsTooltips = false;
			this.fieldDefinitionControlNodeIDField.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlNodeIDField.UnitWidth = 82;
			this.fieldDefinitionControlNodeIDField.UseDropdownButton = false;
			this.fieldDefinitionControlNodeIDField.UseExtraEditButton2 = false;
			// 
			// labelNodeLayer
			// 
			resources.ApplyResources(this.labelNodeLayer, "labelNodeLayer");
			this.labelNodeLayer.Name = "labelNodeLayer";
			// 
			// groupBoxCustomerLayer
			// 
			this.groupBoxCustomerLayer.Controls.Add(this.featureClassBrowserCustomerNodeLayer);
			this.groupBoxCustomerLayer.Controls.Add(this.fieldDefinitionControlCustomerNodeIDField);
			this.groupBoxCustomerLayer.Controls.Add(this.labelCustomerNodeLayer);
			this.groupBoxCustomerLayer.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.groupBoxCustomerLayer, "groupBoxCustomerLayer");
			this.groupBoxCustomerLayer.Name = "groupBoxCustomerLayer";
			this.groupBoxCustomerLayer.TabStop = false;
			// 
			// featureClassBrowserCustomerNodeLayer
			// 
			this.featureClassBrowserCustomerNodeLayer.ActualText = null;
			resources.ApplyResources(this.featureClassBrowserCustomerNodeLayer, "featureClassBrowserCustomerNodeLayer");
			this.featureClassBrowserCustomerNodeLayer.Name = "featureClassBrowserCustomerNodeLayer";
			this.featureClassBrowserCustomerNodeLayer.ProjectWiseFileProxy = null;
			// 
			// fieldDefinitionControlCustomerNodeIDField
			// 
			this.fieldDefinitionControlCustomerNodeIDField.ControlWidthPercent = 56;
			this.fieldDefinitionControlCustomerNodeIDField.ExpandInputControlOverUnitLabel = true;
			this.fieldDefinitionControlCustomerNodeIDField.FieldDefinition = null;
			this.fieldDefinitionControlCustomerNodeIDField.FieldDefinitionName = null;
			this.fieldDefinitionControlCustomerNodeIDField.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlCustomerNodeIDField.LabelWidthPercent = 44;
			resources.ApplyResources(this.fieldDefinitionControlCustomerNodeIDField, "fieldDefinitionControlCustomerNodeIDField");
			this.fieldDefinitionControlCustomerNodeIDField.ManualSizing = true;
			this.fieldDefinitionControlCustomerNodeIDField.Name = "fieldDefinitionControlCustomerNodeIDField";
			this.fieldDefinitionControlCustomerNodeIDField.ReadOnlyDelegate = null;
			this.fieldDefinitionControlCustomerNodeIDField.SupportsTooltips = false;
			this.fieldDefinitionControlCustomerNodeIDField.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlCustomerNodeIDField.UnitWidth = 82;
			this.fieldDefinitionControlCustomerNodeIDField.UseDropdownButton = false;
			this.fieldDefinitionControlCustomerNodeIDField.UseExtraEditButton2 = false;
			// 
			// labelCustomerNodeLayer
			// 
			resources.ApplyResources(this.labelCustomerNodeLayer, "labelCustomerNodeLayer");
			this.labelCustomerNodeLayer.Name = "labelCustomerNodeLayer";
			// 
			// fieldDefinitionProcessUnassignedCustomersField
			// 
			this.fieldDefinitionProcessUnassignedCustomersField.FieldDefinition = null;
			this.fieldDefinitionProcessUnassignedCustomersField.FieldDefinitionName = null;
			this.fieldDefinitionProcessUnassignedCustomersField.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionProcessUnassignedCustomersField, "fieldDefinitionProcessUnassignedCustomersField");
			this.fieldDefinitionProcessUnassignedCustomersField.Name = "fieldDefinitionProcessUnassignedCustomersField";
			this.fieldDefinitionProcessUnassignedCustomersField.ReadOnlyDelegate = null;
			this.fieldDefinitionProcessUnassignedCustomersField.SupportsTooltips = false;
			this.fieldDefinitionProcessUnassignedCustomersField.TooltipAutoPopDelay = 0;
			this.fieldDefinitionProcessUnassignedCustomersField.UseDropdownButton = false;
			this.fieldDefinitionProcessUnassignedCustomersField.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionShouldCreateTapsAndLaterals
			// 
			this.fieldDefinitionShouldCreateTapsAndLaterals.BackColor = System.Drawing.SystemColors.Control;
			this.fieldDefinitionShouldCreateTapsAndLaterals.FieldDefinition = null;
			this.fieldDefinitionShouldCreateTapsAndLaterals.FieldDefinitionName = null;
			this.fieldDefinitionShouldCreateTapsAndLaterals.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionShouldCreateTapsAndLaterals, "fieldDefinitionShouldCreateTapsAndLaterals");
			this.fieldDefinitionShouldCreateTapsAndLaterals.Name = "fieldDefinitionShouldCreateTapsAndLaterals";
			this.fieldDefinitionShouldCreateTapsAndLaterals.ReadOnlyDelegate = null;
			this.fieldDefinitionShouldCreateTapsAndLaterals.SupportsTooltips = false;
			this.fieldDefinitionShouldCreateTapsAndLaterals.TooltipAutoPopDelay = 0;
			this.fieldDefinitionShouldCreateTapsAndLaterals.UseDropdownButton = false;
			this.fieldDefinitionShouldCreateTapsAndLaterals.UseExtraEditButton2 = false;
			// 
			// CustomerNearestPipeWizardPageControl
			// 
			this.Controls.Add(this.fieldDefinitionShouldCreateTapsAndLaterals);
			this.Controls.Add(this.fieldDefinitionProcessUnassignedCustomersField);
			this.Controls.Add(this.groupBoxCustomerLayer);
			this.Controls.Add(this.groupBoxNodeLayer);
			this.Controls.Add(this.groupBoxPipeLayer);
			this.Name = "CustomerNearestPipeWizardPageControl";
			resources.ApplyResources(this, "$this");
			this.Controls.SetChildIndex(this.groupBoxPipeLayer, 0);
			this.Controls.SetChildIndex(this.groupBoxNodeLayer, 0);
			this.Controls.SetChildIndex(this.groupBoxCustomerLayer, 0);
			this.Controls.SetChildIndex(this.fieldDefinitionProcessUnassignedCustomersField, 0);
			this.Controls.SetChildIndex(this.labelNotVisible, 0);
			this.Controls.SetChildIndex(this.fieldDefinitionShouldCreateTapsAndLaterals, 0);
			((System.ComponentModel.ISupportInitialize)(this.errorProviderValidation)).EndInit();
			this.groupBoxPipeLayer.ResumeLayout(false);
			this.groupBoxNodeLayer.ResumeLayout(false);
			this.groupBoxCustomerLayer.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		#region Class Properties

		/// <summary>
		/// Help Keyword.
		/// </summary>
		public override string HelpKeyword
		{
			get
			{
				// A fixed keyword, the same for every instance of this page.
				return "33103";
			}
		}

		#endregion

		#region Protected Class Methods

		#region Initialize/Dispose

		/// <summary>
		/// Initializes FieldControlBindings.
		/// </summary>
		protected override void InitializeBindings()
		{
			// The pipe browser accepts only polyline layers from the link element managers and
			// writes its selection to PipesLayerField.
			featureClassBrowserPipeLayer.InitializeInstance(
				this, "...",
				NearestPipe.CustomerNearestPipeModel.PipesLayerField,
				new DomainElementShapeType[] { DomainElementShapeType.Polyline },
				NearestPipe.Context.LinkDomainElementManagers());

			// The node browser accepts point layers but draws them from the customer node element
			// managers.
			featureClassBrowserNodeLayer.InitializeInstance(
				this, "...",
				NearestPipe.CustomerNearestPipeModel.NodesLayerField,
				new DomainElementShapeType[] { DomainElementShapeType.Point },
				NearestPipe.Context.CustomerNodeDomainElementManagers());

			// The customer node browser also accepts only point layers, taken from the customer
			// element managers.
			featureClassBrowserCustomerNodeLayer.InitializeInstance(
				this, "...",
				NearestPipe.CustomerNearestPipeModel.CustomerNodeLayerField,
				new DomainElementShapeType[] { DomainElementShapeType.Point },
				NearestPipe.Context.CustomerDomainElementManagers());

			// One local is reused for each lookup below. Each explicit cast throws
			// InvalidCastException if the named definition is not an IBindingFieldDefinition,
			// while a null result passes through the cast unchanged.
			IBindingFieldDefinition fieldDefinition = null;

			// Pipe ID
			fieldDefinition = (IBindingFieldDefinition)NearestPipe.CustomerNearestPipeModel.
				FieldDefinitionNamed(LoadBuilderFieldNames.PipesIDField);
			fieldDefinitionControlPipeIDField.FieldDefinition = fieldDefinition;
			
			fieldDefinition = (IBindingFieldDefinition)NearestPipe.CustomerNearestPipeModel.
				FieldDefinitionNamed(LoadBuilderFieldNames.PipeAssignmentStrategy);
			// Only the strategy definition is seeded from the model before it is bound, so its
			// control opens showing the model's current strategy rather than the definition's own
			// value.
			fieldDefinition.Value = NearestPipe.CustomerNearestPipeModel.PipeAssignmentStrategy;
			fieldDefinitionControlDemandAssignment.FieldDefinition = fieldDefinition;

			// Node ID
			fieldDefinition = (IBindingFieldDefinition)NearestPipe.CustomerNearestPipeModel.
				FieldDefinitionNamed(LoadBuilderFieldNames.NodesIDField);
			fieldDefinitionControlNodeIDField.FieldDefinition = fieldDefinition;

			// Customer Node ID
			fieldDefinition = (IBindingFieldDefinition)NearestPipe.CustomerNearestPipeModel.
				FieldDefinitionNamed(LoadBuilderFieldNames.CustomerNodeIDField);
			fieldDefinitionControlCustomerNodeIDField.FieldDefinition = fieldDefinition;

			fieldDefinition = (IBindingFieldDefinition)NearestPipe.CustomerNearestPipeModel.
			FieldDefinitionNamed(LoadBuilderFieldNames.ProcessUnassignedCustomerOnly);
			fieldDefinitionProcessUnassignedCustomersField.FieldDefinition = fieldDefinition;

			fieldDefinition = (IBindingFieldDefinition)NearestPipe.CustomerNearestPipeModel.
				FieldDefinitionNamed(LoadBuilderFieldNames.ShouldCreateTapsAndLaterals);
			fieldDefinitionShouldCreateTapsAndLaterals.FieldDefinition = fieldDefinition;
		}


		/// <summary>
		/// Sets up event handlers.
		/// </summary>
		protected override void InitializeEvents()
		{
			// Each browser's TextChanged goes to a handler that resets the matching ID field.
			// Clearing EventsDisposed lets DisposeEvents detach these handlers later.
			featureClassBrowserPipeLayer.TextChanged += new EventHandler(featureClassBrowserPipeLayer_TextChanged);
			featureClassBrowserNodeLayer.TextChanged += new EventHandler(featureClassBrowserNodeLayer_TextChanged);
			featureClassBrowserCustomerNodeLayer.TextChanged += new EventHandler( featureClassBrowserCustomerNodeLayer_TextChanged );
			EventsDisposed = false;
		}

		/// <summary>
		/// Unregisters event handlers for this control.
		/// </summary>
		protected override void DisposeEvents()
		{
			// The flag makes DisposeEvents safe to call more than once, because a second call
			// finds it set and does nothing.
			if( !EventsDisposed )
			{
				// Removing with a new delegate works because delegates compare equal when their
				// target and method match.
				featureClassBrowserPipeLayer.TextChanged -= new EventHandler(featureClassBrowserPipeLayer_TextChanged);
				featureClassBrowserNodeLayer.TextChanged -= new EventHandler(featureClassBrowserNodeLayer_TextChanged);
				featureClassBrowserCustomerNodeLayer.TextChanged -= new EventHandler( featureClassBrowserCustomerNodeLayer_TextChanged );
				EventsDisposed = true;
			}
		}

		#endregion

		#region Class Methods

		/// <summary>
		/// Refreshes controls bound through a FieldControlBinding objects.
		/// </summary>
		protected override void RefreshBoundControls()
		{
			// Only these four controls are refreshed here, which includes the three ID fields the
			// layer handlers clear. The demand assignment and taps-and-laterals controls are not
			// part of it.
			fieldDefinitionControlPipeIDField.RefreshControls();
			fieldDefinitionControlNodeIDField.RefreshControls();
			fieldDefinitionControlCustomerNodeIDField.RefreshControls();
			fieldDefinitionProcessUnassignedCustomersField.RefreshControls();
		}

		/// <summary>
		/// Sets text values on controls.
		/// </summary>
		protected override void InitializeText()
		{
			// Captions are looked up by key in the shared text manager. Only the three group boxes
			// and their three labels are set here.
			this.groupBoxPipeLayer.Text = _SupportText.Current["CNNWPC.groupBoxPipeLayer.Text"];
			this.labelPipeLayer.Text = _SupportText.Current["CNNWPC.labelPipeLayer.Text"];
			this.groupBoxNodeLayer.Text = _SupportText.Current["CNNWPC.groupBoxNodeLayer.Text"];
			this.labelNodeLayer.Text = _SupportText.Current["CNNWPC.labelNodeLayer.Text"];
			this.groupBoxCustomerLayer.Text = _SupportText.Current["CNNWPC.groupBoxCustomerLayer.Text"];
			this.labelCustomerNodeLayer.Text = _SupportText.Current["CNNWPC.labelCustomerNodeLayer.Text"];
		}

		#endregion

		#endregion

		#region Private Class Methods

		#region Class Properties

		/// <summary>
		/// The page model as a customer nearest pipe model.
		/// </summary>
		private CustomerNearestPipeWizardPageControlModel NearestPipe
		{
			get
			{
				// Every model access on this page goes through this cast, which throws if the page
				// model is not a CustomerNearestPipeWizardPageControlModel.
				return (CustomerNearestPipeWizardPageControlModel)LoadBuilderPageControlModel;
			}
		}

		#endregion

		#region Event Handling

		/// <summary>
		/// Handles the TextChanged event of the featureClassBrowserPipeLayer control.
		/// </summary>
		private void featureClassBrowserPipeLayer_TextChanged( object sender, EventArgs e )
		{
			// The old ID field is cleared before the new layer is stored, so an ID chosen for the
			// previous layer does not stay attached to the new one. For example, switching the
			// pipe browser from layer A to layer B sets PipesIDField to "" and PipesLayerField to
			// "B", and then refreshes the ID control.
			NearestPipe.CustomerNearestPipeModel.PipesIDField = string.Empty;
			NearestPipe.CustomerNearestPipeModel.PipesLayerField = featureClassBrowserPipeLayer.Text;
			RefreshBoundControls();
		}

		/// <summary>
		/// Handles the TextChanged event of the featureClassBrowserNodeLayer control.
		/// </summary>
		private void featureClassBrowserNodeLayer_TextChanged( object sender, EventArgs e )
		{
			// Same order as the pipe handler: clear NodesIDField first, store the new node layer,
			// then refresh.
			NearestPipe.CustomerNearestPipeModel.NodesIDField = string.Empty;
			NearestPipe.CustomerNearestPipeModel.NodesLayerField = featureClassBrowserNodeLayer.Text;
			RefreshBoundControls();
		}

		/// <summary>
		/// Handles the TextChanged event of the featureClassBrowserCustomerNodeLayer control.
		/// </summary>
		private void featureClassBrowserCustomerNodeLayer_TextChanged( object sender, EventArgs e )
		{
			// Same order for the customer node layer: clear CustomerNodeIDField first, store the
			// new layer name, then refresh.
			NearestPipe.CustomerNearestPipeModel.CustomerNodeIDField = string.Empty;
			NearestPipe.CustomerNearestPipeModel.CustomerNodeLayerField = featureClassBrowserCustomerNodeLayer.Text;
			RefreshBoundControls();
		}

		/// <summary>
		/// Handles the BrowseCompleted event of the featureClassBrowserPipeLayer control.
		/// </summary>
		private void featureClassBrowserPipeLayer_BrowseCompleted( object sender, EventArgs e )
		{
			// If the ID field's input shows the NoneFlag text, the model's pipe ID field is stored
			// as an empty string. Any other text leaves the model unchanged.
			if( (fieldDefinitionControlPipeIDField.ActiveInputControl.Text == NoneFlag) )
			{
				NearestPipe.CustomerNearestPipeModel.PipesIDField = string.Empty;
			}
		}

		/// <summary>
		/// Handles the BrowseCompleted event of the featureClassBrowserNodeLayer control.
		/// </summary>
		private void featureClassBrowserNodeLayer_BrowseCompleted( object sender, EventArgs e )
		{
			// Same check for the node ID field: NoneFlag in the input becomes an empty
			// NodesIDField.
			if( (fieldDefinitionControlNodeIDField.ActiveInputControl.Text == NoneFlag) )
			{
				NearestPipe.CustomerNearestPipeModel.NodesIDField = string.Empty;
			}
		}

		/// <summary>
		/// Handles the BrowseCompleted event of the featureClassBrowserCustomerNodeLayer control.
		/// </summary>
		private void featureClassBrowserCustomerNodeLayer_BrowseCompleted( object sender, EventArgs e )
		{
			// Same check for the customer node ID field: NoneFlag in the input becomes an empty
			// CustomerNodeIDField.
			if( (fieldDefinitionControlCustomerNodeIDField.ActiveInputControl.Text == NoneFlag) )
			{
				NearestPipe.CustomerNearestPipeModel.CustomerNodeIDField = string.Empty;
			}
		}
		#endregion

		#endregion
	}
}
