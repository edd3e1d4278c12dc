/*
 * Declares the demand alternative editor's controls and, in the constructor that takes a form
 * model, sets up its element type tabs. That constructor builds the controls, then walks the outer
 * tabs in their designer order. For each position it asks the model which element type that
 * position stands for, removes tabs whose type is unsupported, and tags and pre-initializes the
 * rest. The parameterless constructor only builds the controls.
 */
using Syrofen.Framework.Windows.Forms.Grid.Forms;
using Syrofen.Water.Forms.Application.Alternatives;

namespace Syrofen.Water.Forms.Forms.Alternatives
{
	/// <summary>
	/// The demand alternative editor's constructor and control fields (its InitializeComponent is
	/// in DemandAlternativeEditorForm.Designer.cs): the
	/// fields are the controls InitializeComponent makes, and the constructor gives each element
	/// type tab the { loaded, element type id, table } Tag that the tab handlers read and makes its
	/// table ahead of time (PreInitializeTab).
	/// </summary>
	public partial class DemandAlternativeEditorForm : AlternativeRecordTableFormBase
	{
		/// <summary>
		/// Starts true when the form is built. Only its initializer appears here.
		/// </summary>
		private bool m_boolAllowSave = true;

		/// <summary>
		/// Outer tab control. Its page indexes 0 to 4 (junction, hydrant, tank, surge tank,
		/// customer) are what the zoom and report switches map to element grids, so page order and
		/// those switches must change together.
		/// </summary>
		private System.Windows.Forms.TabControl tabControlDemands;
		private System.Windows.Forms.TabPage tabPageJunction;
		/// <summary>
		/// Each of the junction, hydrant, tank and surge tank tabs holds an element grid in a left
		/// panel, a splitter, and a right panel with an inner tab control. That inner control has
		/// four sub-tabs: demands, unit demands, customer demands and customer unit demands.
		/// </summary>
		private System.Windows.Forms.Panel panelOuterJunction;
		private System.Windows.Forms.TabControl tabControlJunction;
		private System.Windows.Forms.TabPage tabPageJunctionDemands;
		private System.Windows.Forms.Panel panelRightJunction;
		/// <summary>
		/// Demand and unit demand grids are reached through their collection field definition
		/// control's FlexGridControl and have their own editor toolbar. The customer grids are
		/// plain FlexGridControls.
		/// </summary>
		private Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl collectionFieldDefinitionControlJunctionDemands;
		private Syrofen.Framework.Windows.Forms.Components.CollectionEditorToolbarUserControl collectionEditorToolbarUserControlJunctionDemands;
		private System.Windows.Forms.TabPage tabPageJunctionUnitDemands;
		private Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl collectionFieldDefinitionControlJunctionUnitDemands;
		private Syrofen.Framework.Windows.Forms.Components.CollectionEditorToolbarUserControl collectionEditorToolbarUserControlJunctionUnitDemands;
		private System.Windows.Forms.TabPage tabPageJunctionCustomerDemands;
		private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlJunctionCustomerDemands;
		private System.Windows.Forms.TabPage tabPageJunctionCustomerUnitDemands;
		private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlJunctionCustomerUnitDemands;
		private System.Windows.Forms.Splitter splitterVerticalJunction;
		private System.Windows.Forms.Panel panelLeftJunction;
		/// <summary>
		/// Element grid for this type. The ElementId of its table model decides which element the
		/// customer demand grids are requeried for.
		/// </summary>
		private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlJunction;
		private System.Windows.Forms.TabPage tabPageHydrant;
		private System.Windows.Forms.Panel panelOuterHydrant;
		private System.Windows.Forms.TabControl tabControlHydrant;
		private System.Windows.Forms.TabPage tabPageHydrantDemands;
		private System.Windows.Forms.Panel panelRightHydrant;
		private Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl collectionFieldDefinitionControlHydrantDemands;
		private Syrofen.Framework.Windows.Forms.Components.CollectionEditorToolbarUserControl collectionEditorToolbarUserControlHydrantDemands;
		private System.Windows.Forms.TabPage tabPageHydrantUnitDemands;
		private Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl collectionFieldDefinitionControlHydrantUnitDemands;
		private Syrofen.Framework.Windows.Forms.Components.CollectionEditorToolbarUserControl collectionEditorToolbarUserControlHydrantUnitDemands;
		private System.Windows.Forms.TabPage tabPageHydrantCustomerDemands;
		private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlHydrantCustomerDemands;
		private System.Windows.Forms.TabPage tabPageHydrantCustomerUnitDemands;
		private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlHydrantCustomerUnitDemands;
		private System.Windows.Forms.Splitter splitterVerticalHydrant;
		private System.Windows.Forms.Panel panelLeftHydrant;
		private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlHydrant;
		private System.Windows.Forms.TabPage tabPageTank;
		private System.Windows.Forms.Panel panelOuterTank;
		private System.Windows.Forms.TabControl tabControlTank;
		private System.Windows.Forms.TabPage tabPageTankDemands;
		private System.Windows.Forms.Panel panelRightTank;
		private Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl collectionFieldDefinitionControlTankDemands;
		private Syrofen.Framework.Windows.Forms.Components.CollectionEditorToolbarUserControl collectionEditorToolbarUserControlTankDemands;
		private System.Windows.Forms.TabPage tabPageTankUnitDemands;
		private Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl collectionFieldDefinitionControlTankUnitDemands;
		private Syrofen.Framework.Windows.Forms.Components.CollectionEditorToolbarUserControl collectionEditorToolbarUserControlTankUnitDemands;
		private System.Windows.Forms.TabPage tabPageTankCustomerDemands;
		private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlTankCustomerDemands;
		private System.Windows.Forms.TabPage tabPageTankCustomerUnitDemands;
		private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlTankCustomerUnitDemands;
		private System.Windows.Forms.Splitter splitterVerticalTank;
		private System.Windows.Forms.Panel panelLeftTank;
		private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlTank;
		private System.Windows.Forms.TabPage tabPageSurgeTank;
		private System.Windows.Forms.Panel panelOuterSurgeTank;
		private System.Windows.Forms.Panel panelRightSurgeTank;
		private System.Windows.Forms.TabControl tabControlSurgeTank;
		private System.Windows.Forms.TabPage tabPageSurgeTankDemands;
		private Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl collectionFieldDefinitionControlSurgeTankDemands;
		private Syrofen.Framework.Windows.Forms.Components.CollectionEditorToolbarUserControl collectionEditorToolbarUserControlSurgeTankDemands;
		private System.Windows.Forms.TabPage tabPageSurgeTankUnitDemands;
		private Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl collectionFieldDefinitionControlSurgeTankUnitDemands;
		private Syrofen.Framework.Windows.Forms.Components.CollectionEditorToolbarUserControl collectionEditorToolbarUserControlSurgeTankUnitDemands;
		private System.Windows.Forms.TabPage tabPageSurgeTankCustomerDemands;
		private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlSurgeTankCustomerDemands;
		private System.Windows.Forms.TabPage tabPageSurgeTankCustomerUnitDemands;
		private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlSurgeTankCustomerUnitDemands;
		private System.Windows.Forms.Splitter splitterVerticalSurgeTank;
		private System.Windows.Forms.Panel panelLeftSurgeTank;
		private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlSurgeTank;
		/// <summary>
		/// The customer tab has only a left panel with one grid. It has no inner tabs and no demand
		/// sub-grids.
		/// </summary>
		private System.Windows.Forms.TabPage tabPageCustomer;
		private System.Windows.Forms.Panel panelLeftCustomer;
		private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlCustomer;
		private System.Windows.Forms.Label labelAsterisk;
		private System.Windows.Forms.PictureBox pictureBox3;
		private System.Windows.Forms.PictureBox pictureBox2;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		/// <summary>
		/// The toolbar's click handler picks the action from each button's Tag string: Selection,
		/// SelectionSet, Report or Help.
		/// </summary>
		private System.Windows.Forms.ToolBar toolBarAlternative;
		private System.Windows.Forms.ToolBarButton toolBarButtonSelectionSet;
		private System.Windows.Forms.ToolBarButton toolBarButtonSelection;
		private System.Windows.Forms.ToolBarButton toolBarButtonReport;
		private System.Windows.Forms.ToolBarButton toolBarButtonHelp;

		/// <summary>
		/// For the designer.
		/// </summary>
		public DemandAlternativeEditorForm()
		{
			// Only builds the controls. No tab gets the Tag set in the other constructor, and
			// nothing is pre-initialized.
			InitializeComponent();
		}

		/// <summary>
		/// The form model goes to the base class and is also read here to decide which tabs stay.
		/// </summary>
		public DemandAlternativeEditorForm(WaterAlternativeRecordTableFormModelBase aformModel) : base(aformModel)
		{
			// Must run first, because the tab pages exist only once InitializeComponent has built
			// them.
			InitializeComponent();

			// The tabs run junction, hydrant, tank, surge tank, customer, as the form model's
			// ElementTypeIDForIndex numbers them. A tab whose element type the model does not
			// support has no table and is taken out; those are the last ones (surge tank, customer)
			// in the water data sets, so the index mapping of GetActiveTableModel still holds.
			System.Windows.Forms.TabPage[] tabs = new System.Windows.Forms.TabPage[tabControlDemands.TabPages.Count];
			// The pages are copied to an array before any are removed. Removing from TabPages
			// shifts the later pages down, so with five tabs, removing index 3 moves the customer
			// tab to index 3 and reading index 4 from TabPages would be out of range.
			for (int index = 0; index < tabs.Length; index++)
			{
				tabs[index] = tabControlDemands.TabPages[index];
			}
			for (int index = 0; index < tabs.Length; index++)
			{
				// The index is the page's designer position, not its position after earlier
				// removals, so the element type asked for always matches the page at hand.
				int domainElementTypeId = aformModel.ElementTypeIDForIndex(index);
				// The int from ElementTypeIDForIndex is cast to DomainElementType for the support
				// check. The uncast value is what goes into the Tag.
				if (!aformModel.SupportsElementType((Syrofen.Domain.DomainElementType)domainElementTypeId))
				{
					// A removed tab gets no Tag and is not pre-initialized.
					tabControlDemands.TabPages.Remove(tabs[index]);
					continue;
				}
				// The loaded flag starts false and the table slot starts null. The tab handlers
				// read these three slots by position, so their order and this array must change
				// together.
				tabs[index].Tag = new object[] { false, domainElementTypeId, null };
				// Called only after the Tag is set, so the page already carries its element type
				// id when PreInitializeTab runs.
				PreInitializeTab(tabs[index]);
			}
		}
	}
}
