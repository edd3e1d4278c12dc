/*
 * Sets up a Windows Forms editor for demand alternative records, with one tab per element kind
 * (junction, hydrant, tank, surge tank, customer) and, for most of them, sub-tabs of demand, unit
 * demand, customer demand and customer unit demand grids. This part of the class fills in the base
 * form's setup hooks: icons and toolbar drop-down menus, localized captions, help and tab
 * selection, and event wiring. It also supplies the matching event teardown and the saving and
 * restoring of window and panel layout. Grid events are routed to handlers defined elsewhere in
 * the class. Edit handlers are attached only for element types the current alternative supports,
 * and DisposeEvents repeats those same support checks before detaching. The tab control's
 * selection is cleared in InitializeBindings and set to the first tab in InitializeEvents after
 * its change handler is attached.
 */
using System;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Framework.Windows.Forms.Grid;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Grid.Forms;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Reporting;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;

namespace Syrofen.Water.Forms.Forms.Alternatives
{
    public partial class DemandAlternativeEditorForm : AlternativeRecordTableFormBase
    {
        /// <summary>
        /// Loads toolbar and form icons from GraphicResourceManager and builds the two toolbar
        /// drop-down menus. Each resource is cast straight to Icon, so a resource of another type
        /// would throw InvalidCastException here.
        /// </summary>
        protected override void InitializeVisually()
        {
            // The same guard opens each setup and teardown hook, so the Windows Forms designer can
            // host the form without touching the resource manager, text manager or form model.
            if (DesignMode) { return; }

            ImageList lobjToolBarImages = new ImageList();

            lobjToolBarImages.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["new"]);
            lobjToolBarImages.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["delete"]);

            // The form's own icon is set directly; the toolbar buttons take theirs from the image
            // list built next.
            Icon = (System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["alternatives"];

            // The ImageIndex values below are positions in this list and follow the order of the
            // Add calls. Inserting or reordering an icon means renumbering the four button indexes
            // to match.
            ImageList lobjImages = new ImageList();
            lobjImages.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["selectionsets"]);
            lobjImages.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["selectindrawing"]);
            lobjImages.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["report"]);
            lobjImages.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["help"]);

            toolBarAlternative.ImageList = lobjImages;
            toolBarButtonSelectionSet.ImageIndex = 0;
            toolBarButtonSelection.ImageIndex = 1;
            toolBarButtonReport.ImageIndex = 2;
            toolBarButtonHelp.ImageIndex = 3;

            // The selection-set drop-down is emptied and then filled by the form model from the
            // table model of the active grid.
            Framework.Windows.Forms.Components.SelectionSetContextMenu lobjSelectionSetContextMenu = new Framework.Windows.Forms.Components.SelectionSetContextMenu();
            lobjSelectionSetContextMenu.UnloadContextMenu();
            // GetActiveTableModel is read only once, at setup, so the menu is built from whichever
            // table is active at that moment.
            AlternativeRecordFormModel.LoadSelectionSetContextMenu(lobjSelectionSetContextMenu, GetActiveTableModel());
            toolBarButtonSelectionSet.DropDownMenu = lobjSelectionSetContextMenu;

            // Drop-down for the drawing-selection button, with three captions from TextManager:
            // create a new selection, add to the current selection, and remove from it. Each item
            // calls its own handler.
            ContextMenu selContext = new ContextMenu();
            selContext.MenuItems.Add(Syrofen.Support.Support.TextManager.Current["toolBarButtonSelectInDrawing"], HandleCreateSelection);
            selContext.MenuItems.Add(Syrofen.Support.Support.TextManager.Current["addToSelection"], HandleAddToSelection);
            selContext.MenuItems.Add(Syrofen.Support.Support.TextManager.Current["removeFromSelection"], HandleRemoveFromSelection);
            toolBarButtonSelection.DropDownMenu = selContext;
            // Both selection buttons are switched on explicitly once their menus are attached.
            toolBarButtonSelection.Enabled = true;
            toolBarButtonSelectionSet.Enabled = true;
        }

        /// <summary>
        /// Sets the window title and every tab, label and tooltip caption from TextManager.
        /// </summary>
        protected override void InitializeText()
        {
            if (DesignMode) { return; }

            // The indexer takes a format key plus three arguments: the alternative type name, the
            // alternative label and the current project label, all read from
            // AlternativeRecordFormModel.
            Text = Syrofen.Support.Support.TextManager.Current["hfwfsf.AlternativeRecordTableFormAlternativeTypeNameAlternativeLabel", AlternativeRecordFormModel.AlternativeTypeName, AlternativeRecordFormModel.AlternativeLabel, AlternativeRecordFormModel.CurrentProjectLabel];

            tabPageJunction.Text = Syrofen.Support.Support.TextManager.Current["tabPageJunction"];
            tabPageHydrant.Text = Syrofen.Support.Support.TextManager.Current["tabPageHydrant"];
            tabPageTank.Text = Syrofen.Support.Support.TextManager.Current["tabPageTank"];
            tabPageSurgeTank.Text = Syrofen.Support.Support.TextManager.Current["tabPageSurgeTank"];
            tabPageCustomer.Text = Syrofen.Support.Support.TextManager.Current["tabPageCustomer"];

            // The four demand sub-tabs of each element kind use the junction text keys, so
            // hydrant, tank and surge tank sub-tabs show the same captions as the junction ones.
            tabPageJunctionDemands.Text = Syrofen.Support.Support.TextManager.Current["tabPageJunctionDemands"];
            tabPageJunctionUnitDemands.Text = Syrofen.Support.Support.TextManager.Current["tabPageJunctionUnitDemands"];
            tabPageJunctionCustomerDemands.Text = Syrofen.Support.Support.TextManager.Current["tabPageJunctionCustomerDemands"];
            tabPageJunctionCustomerUnitDemands.Text = Syrofen.Support.Support.TextManager.Current["tabPageJunctionCustomerUnitDemands"];

            tabPageHydrantDemands.Text = Syrofen.Support.Support.TextManager.Current["tabPageJunctionDemands"];
            tabPageHydrantUnitDemands.Text = Syrofen.Support.Support.TextManager.Current["tabPageJunctionUnitDemands"];
            tabPageHydrantCustomerDemands.Text = Syrofen.Support.Support.TextManager.Current["tabPageJunctionCustomerDemands"];
            tabPageHydrantCustomerUnitDemands.Text = Syrofen.Support.Support.TextManager.Current["tabPageJunctionCustomerUnitDemands"];

            tabPageTankDemands.Text = Syrofen.Support.Support.TextManager.Current["tabPageJunctionDemands"];
            tabPageTankUnitDemands.Text = Syrofen.Support.Support.TextManager.Current["tabPageJunctionUnitDemands"];
            tabPageTankCustomerDemands.Text = Syrofen.Support.Support.TextManager.Current["tabPageJunctionCustomerDemands"];
            tabPageTankCustomerUnitDemands.Text = Syrofen.Support.Support.TextManager.Current["tabPageJunctionCustomerUnitDemands"];

            tabPageSurgeTankDemands.Text = Syrofen.Support.Support.TextManager.Current["tabPageJunctionDemands"];
            tabPageSurgeTankUnitDemands.Text = Syrofen.Support.Support.TextManager.Current["tabPageJunctionUnitDemands"];
            tabPageSurgeTankCustomerDemands.Text = Syrofen.Support.Support.TextManager.Current["tabPageJunctionCustomerDemands"];
            tabPageSurgeTankCustomerUnitDemands.Text = Syrofen.Support.Support.TextManager.Current["tabPageJunctionCustomerUnitDemands"];

            // label1 to label3 carry the captions for base, inherited and local data, read from
            // the labelBaseData, labelInheritedData and labelLocalData keys.
            label1.Text = Syrofen.Support.Support.TextManager.Current["labelBaseData"];
            label2.Text = Syrofen.Support.Support.TextManager.Current["labelInheritedData"];
            label3.Text = Syrofen.Support.Support.TextManager.Current["labelLocalData"];

            toolBarButtonReport.ToolTipText = Syrofen.Support.Support.TextManager.Current["toolBarButtonReport"];
            toolBarButtonHelp.ToolTipText = Syrofen.Support.Support.TextManager.Current["toolBarButtonHelp"];
        }

        /// <summary>
        /// Attaches context help and clears the demand tab selection.
        /// </summary>
        protected override void InitializeBindings()
        {
            if (DesignMode) { return; }

            // Registers the help topic through InitializeHelpEx; the identifier is passed as a
            // string.
            InitializeHelpEx(this, "31015");

            // With the selection cleared, the later assignment to 0 in InitializeEvents is a real
            // change of index. A TabControl raises SelectedIndexChanged only when the index
            // actually changes, so the handler then runs for the first tab.
            tabControlDemands.SelectedIndex = -1;
        }

        /// <summary>
        /// Subscribes the form's handlers to the tab control, the demand grids, the five main
        /// element grids and the model's element-change channel.
        /// </summary>
        protected override void InitializeEvents()
        {
            if (DesignMode) { return; }

            // The handler is attached before the index is set, so this assignment's
            // SelectedIndexChanged reaches it.
            tabControlDemands.SelectedIndexChanged += new EventHandler(tabControlDemands_SelectedIndexChanged);

            tabControlDemands.SelectedIndex = 0;

            // Demand grid handlers are attached only for element types the alternative supports.
            // Within each group the four demand grids share FlexGridControl_BeforeGlobalEdit,
            // while each grid gets its own AfterGlobalEdit handler.
            if (AlternativeRecordFormModel.SupportsElementType(DomainElementType.IdahoHydrantElementManager))
            {
                // The two plain and unit demand grids are reached through the FlexGridControl of
                // their collection field definition controls; the customer demand grids are flex
                // grid controls held directly.
                collectionFieldDefinitionControlHydrantDemands.FlexGridControl.BeforeGlobalEdit +=
                    new GlobalEditEventHandler(FlexGridControl_BeforeGlobalEdit);
                collectionFieldDefinitionControlHydrantUnitDemands.FlexGridControl.BeforeGlobalEdit +=
                    new GlobalEditEventHandler(FlexGridControl_BeforeGlobalEdit);
                flexGridControlHydrantCustomerDemands.BeforeGlobalEdit +=
                    new GlobalEditEventHandler(FlexGridControl_BeforeGlobalEdit);
                flexGridControlHydrantCustomerUnitDemands.BeforeGlobalEdit +=
                    new GlobalEditEventHandler(FlexGridControl_BeforeGlobalEdit);

                collectionFieldDefinitionControlHydrantDemands.FlexGridControl.AfterGlobalEdit +=
                    new GlobalEditEventHandler(FlexGridControlHydrantDemands_AfterGlobalEdit);
                collectionFieldDefinitionControlHydrantUnitDemands.FlexGridControl.AfterGlobalEdit +=
                    new GlobalEditEventHandler(FlexGridControlHydrantUnitDemands_AfterGlobalEdit);
                flexGridControlHydrantCustomerDemands.AfterGlobalEdit +=
                    new GlobalEditEventHandler(FlexGridControlHydrantCustomerDemands_AfterGlobalEdit);
                flexGridControlHydrantCustomerUnitDemands.AfterGlobalEdit +=
                    new GlobalEditEventHandler(FlexGridControlHydrantCustomerUnitDemands_AfterGlobalEdit);
            }

            // The junction group is wired when either junctions or customer meters are supported.
            if (AlternativeRecordFormModel.SupportsElementType(DomainElementType.IdahoJunctionElementManager) ||
               AlternativeRecordFormModel.SupportsElementType(DomainElementType.CustomerMeter))
            {
                collectionFieldDefinitionControlJunctionUnitDemands.FlexGridControl.BeforeGlobalEdit +=
                    new GlobalEditEventHandler(FlexGridControl_BeforeGlobalEdit);
                collectionFieldDefinitionControlJunctionDemands.FlexGridControl.BeforeGlobalEdit +=
                    new GlobalEditEventHandler(FlexGridControl_BeforeGlobalEdit);
                flexGridControlJunctionCustomerDemands.BeforeGlobalEdit +=
                    new GlobalEditEventHandler(FlexGridControl_BeforeGlobalEdit);
                flexGridControlJunctionCustomerUnitDemands.BeforeGlobalEdit +=
                    new GlobalEditEventHandler(FlexGridControl_BeforeGlobalEdit);

                collectionFieldDefinitionControlJunctionUnitDemands.FlexGridControl.AfterGlobalEdit +=
                    new GlobalEditEventHandler(FlexGridControlJunctionUnitDemands_AfterGlobalEdit);
                collectionFieldDefinitionControlJunctionDemands.FlexGridControl.AfterGlobalEdit +=
                    new GlobalEditEventHandler(FlexGridControlJunctionDemands_AfterGlobalEdit);
                flexGridControlJunctionCustomerDemands.AfterGlobalEdit +=
                    new GlobalEditEventHandler(FlexGridControlJunctionCustomerDemands_AfterGlobalEdit);
                flexGridControlJunctionCustomerUnitDemands.AfterGlobalEdit +=
                    new GlobalEditEventHandler(FlexGridControlJunctionCustomerUnitDemands_AfterGlobalEdit);
            }

            if (AlternativeRecordFormModel.SupportsElementType(DomainElementType.IdahoTankElementManager))
            {
                collectionFieldDefinitionControlTankDemands.FlexGridControl.BeforeGlobalEdit +=
                    new GlobalEditEventHandler(FlexGridControl_BeforeGlobalEdit);
                collectionFieldDefinitionControlTankUnitDemands.FlexGridControl.BeforeGlobalEdit +=
                    new GlobalEditEventHandler(FlexGridControl_BeforeGlobalEdit);
                flexGridControlTankCustomerDemands.BeforeGlobalEdit +=
                    new GlobalEditEventHandler(FlexGridControl_BeforeGlobalEdit);
                flexGridControlTankCustomerUnitDemands.BeforeGlobalEdit +=
                    new GlobalEditEventHandler(FlexGridControl_BeforeGlobalEdit);

                collectionFieldDefinitionControlTankDemands.FlexGridControl.AfterGlobalEdit +=
                    new GlobalEditEventHandler(FlexGridControlTankDemands_AfterGlobalEdit);
                collectionFieldDefinitionControlTankUnitDemands.FlexGridControl.AfterGlobalEdit +=
                    new GlobalEditEventHandler(FlexGridControlTankUnitDemands_AfterGlobalEdit);
                flexGridControlTankCustomerDemands.AfterGlobalEdit +=
                    new GlobalEditEventHandler(FlexGridControlTankCustomerDemands_AfterGlobalEdit);
                flexGridControlTankCustomerUnitDemands.AfterGlobalEdit +=
                    new GlobalEditEventHandler(FlexGridControlTankCustomerUnitDemands_AfterGlobalEdit);
            }

            if (AlternativeRecordFormModel.SupportsElementType(DomainElementType.SurgeTank))
            {
                collectionFieldDefinitionControlSurgeTankDemands.FlexGridControl.BeforeGlobalEdit +=
                    new GlobalEditEventHandler(FlexGridControl_BeforeGlobalEdit);
                collectionFieldDefinitionControlSurgeTankUnitDemands.FlexGridControl.BeforeGlobalEdit +=
                    new GlobalEditEventHandler(FlexGridControl_BeforeGlobalEdit);
                flexGridControlSurgeTankCustomerDemands.BeforeGlobalEdit +=
                    new GlobalEditEventHandler(FlexGridControl_BeforeGlobalEdit);
                flexGridControlSurgeTankCustomerUnitDemands.BeforeGlobalEdit +=
                    new GlobalEditEventHandler(FlexGridControl_BeforeGlobalEdit);

                collectionFieldDefinitionControlSurgeTankDemands.FlexGridControl.AfterGlobalEdit +=
                    new GlobalEditEventHandler(FlexGridControlSurgeTankDemands_AfterGlobalEdit);
                collectionFieldDefinitionControlSurgeTankUnitDemands.FlexGridControl.AfterGlobalEdit +=
                    new GlobalEditEventHandler(FlexGridControlSurgeTankUnitDemands_AfterGlobalEdit);
                flexGridControlSurgeTankCustomerDemands.AfterGlobalEdit +=
                    new GlobalEditEventHandler(FlexGridControlSurgeTankCustomerDemands_AfterGlobalEdit);
                flexGridControlSurgeTankCustomerUnitDemands.AfterGlobalEdit +=
                    new GlobalEditEventHandler(FlexGridControlSurgeTankCustomerUnitDemands_AfterGlobalEdit);
            }

            // All five main element grids report selection changes to one shared handler.
            flexGridControlJunction.GridSelectionChanged += new RangeChangedEventHandler(HandleGridSelectionChanged);
            flexGridControlHydrant.GridSelectionChanged += new RangeChangedEventHandler(HandleGridSelectionChanged);
            flexGridControlTank.GridSelectionChanged += new RangeChangedEventHandler(HandleGridSelectionChanged);
            flexGridControlSurgeTank.GridSelectionChanged += new RangeChangedEventHandler(HandleGridSelectionChanged);
            flexGridControlCustomer.GridSelectionChanged += new RangeChangedEventHandler(HandleGridSelectionChanged);

            // A double-click on a row header and the Enter key on a row header both go to
            // HandleZoomToElement, on all five main grids.
            flexGridControlJunction.FlexGridRowHeaderDoubleClick += new FlexGridRowHeaderActionHandler(HandleZoomToElement);
            flexGridControlHydrant.FlexGridRowHeaderDoubleClick += new FlexGridRowHeaderActionHandler(HandleZoomToElement);
            flexGridControlTank.FlexGridRowHeaderDoubleClick += new FlexGridRowHeaderActionHandler(HandleZoomToElement);
            flexGridControlSurgeTank.FlexGridRowHeaderDoubleClick += new FlexGridRowHeaderActionHandler(HandleZoomToElement);
            flexGridControlCustomer.FlexGridRowHeaderDoubleClick += new FlexGridRowHeaderActionHandler(HandleZoomToElement);

            flexGridControlJunction.FlexGridRowHeaderEnterKeyPressed += new FlexGridRowHeaderActionHandler(HandleZoomToElement);
            flexGridControlHydrant.FlexGridRowHeaderEnterKeyPressed += new FlexGridRowHeaderActionHandler(HandleZoomToElement);
            flexGridControlTank.FlexGridRowHeaderEnterKeyPressed += new FlexGridRowHeaderActionHandler(HandleZoomToElement);
            flexGridControlSurgeTank.FlexGridRowHeaderEnterKeyPressed += new FlexGridRowHeaderActionHandler(HandleZoomToElement);
            flexGridControlCustomer.FlexGridRowHeaderEnterKeyPressed += new FlexGridRowHeaderActionHandler(HandleZoomToElement);

            // The model's event channel holds a reference to this handler, and so to the form,
            // until the subscription is removed in DisposeEvents.
            AlternativeRecordFormModel.DomainElementEventChannel.ElementsChanged += new DomainElementsChangeHandler(HandleDomainElementEventChannel_ElementsChangedEvent);
        }

        /// <summary>
        /// The body is empty, so this form does no refresh of bound controls when this hook is
        /// called.
        /// </summary>
        protected override void RefreshBoundControls(object aoSender, EventArgs aea)
        {
        }

        /// <summary>
        /// Detaches handlers attached in InitializeEvents, behind the same DesignMode guard and
        /// element-type checks.
        /// </summary>
        protected override void DisposeEvents()
        {
            if (DesignMode) { return; }

            // Removal works with a newly built delegate because delegates compare equal when they
            // name the same target and method.
            tabControlDemands.SelectedIndexChanged -= new EventHandler(tabControlDemands_SelectedIndexChanged);

            // In each element-type block only the collection field definition grids are detached
            // here: the two plain and unit demand grids, for both BeforeGlobalEdit and
            // AfterGlobalEdit.
            if (AlternativeRecordFormModel.SupportsElementType(DomainElementType.IdahoHydrantElementManager))
            {
                collectionFieldDefinitionControlHydrantDemands.FlexGridControl.BeforeGlobalEdit -=
                    new GlobalEditEventHandler(FlexGridControl_BeforeGlobalEdit);
                collectionFieldDefinitionControlHydrantUnitDemands.FlexGridControl.BeforeGlobalEdit -=
                    new GlobalEditEventHandler(FlexGridControl_BeforeGlobalEdit);

                collectionFieldDefinitionControlHydrantDemands.FlexGridControl.AfterGlobalEdit -=
                    new GlobalEditEventHandler(FlexGridControlHydrantDemands_AfterGlobalEdit);
                collectionFieldDefinitionControlHydrantUnitDemands.FlexGridControl.AfterGlobalEdit -=
                    new GlobalEditEventHandler(FlexGridControlHydrantUnitDemands_AfterGlobalEdit);
            }

            if (AlternativeRecordFormModel.SupportsElementType(DomainElementType.IdahoJunctionElementManager) ||
               AlternativeRecordFormModel.SupportsElementType(DomainElementType.CustomerMeter))
            {
                collectionFieldDefinitionControlJunctionUnitDemands.FlexGridControl.BeforeGlobalEdit -=
                    new GlobalEditEventHandler(FlexGridControl_BeforeGlobalEdit);
                collectionFieldDefinitionControlJunctionDemands.FlexGridControl.BeforeGlobalEdit -=
                    new GlobalEditEventHandler(FlexGridControl_BeforeGlobalEdit);

                collectionFieldDefinitionControlJunctionUnitDemands.FlexGridControl.AfterGlobalEdit -=
                    new GlobalEditEventHandler(FlexGridControlJunctionUnitDemands_AfterGlobalEdit);
                collectionFieldDefinitionControlJunctionDemands.FlexGridControl.AfterGlobalEdit -=
                    new GlobalEditEventHandler(FlexGridControlJunctionDemands_AfterGlobalEdit);
            }

            if (AlternativeRecordFormModel.SupportsElementType(DomainElementType.IdahoTankElementManager))
            {
                collectionFieldDefinitionControlTankDemands.FlexGridControl.BeforeGlobalEdit -=
                    new GlobalEditEventHandler(FlexGridControl_BeforeGlobalEdit);
                collectionFieldDefinitionControlTankUnitDemands.FlexGridControl.BeforeGlobalEdit -=
                    new GlobalEditEventHandler(FlexGridControl_BeforeGlobalEdit);

                collectionFieldDefinitionControlTankDemands.FlexGridControl.AfterGlobalEdit -=
                    new GlobalEditEventHandler(FlexGridControlTankDemands_AfterGlobalEdit);
                collectionFieldDefinitionControlTankUnitDemands.FlexGridControl.AfterGlobalEdit -=
                    new GlobalEditEventHandler(FlexGridControlTankUnitDemands_AfterGlobalEdit);
            }

            if (AlternativeRecordFormModel.SupportsElementType(DomainElementType.SurgeTank))
            {
                collectionFieldDefinitionControlSurgeTankDemands.FlexGridControl.BeforeGlobalEdit -=
                    new GlobalEditEventHandler(FlexGridControl_BeforeGlobalEdit);
                collectionFieldDefinitionControlSurgeTankUnitDemands.FlexGridControl.BeforeGlobalEdit -=
                    new GlobalEditEventHandler(FlexGridControl_BeforeGlobalEdit);

                collectionFieldDefinitionControlSurgeTankDemands.FlexGridControl.AfterGlobalEdit -=
                    new GlobalEditEventHandler(FlexGridControlSurgeTankDemands_AfterGlobalEdit);
                collectionFieldDefinitionControlSurgeTankUnitDemands.FlexGridControl.AfterGlobalEdit -=
                    new GlobalEditEventHandler(FlexGridControlSurgeTankUnitDemands_AfterGlobalEdit);
            }

            // The five main grids lose their selection, double-click and Enter-key subscriptions
            // whatever element types are supported, mirroring the unconditional wiring in
            // InitializeEvents.
            flexGridControlJunction.GridSelectionChanged -= new RangeChangedEventHandler(HandleGridSelectionChanged);
            flexGridControlHydrant.GridSelectionChanged -= new RangeChangedEventHandler(HandleGridSelectionChanged);
            flexGridControlTank.GridSelectionChanged -= new RangeChangedEventHandler(HandleGridSelectionChanged);
            flexGridControlSurgeTank.GridSelectionChanged -= new RangeChangedEventHandler(HandleGridSelectionChanged);
            flexGridControlCustomer.GridSelectionChanged -= new RangeChangedEventHandler(HandleGridSelectionChanged);

            flexGridControlJunction.FlexGridRowHeaderDoubleClick -= new FlexGridRowHeaderActionHandler(HandleZoomToElement);
            flexGridControlHydrant.FlexGridRowHeaderDoubleClick -= new FlexGridRowHeaderActionHandler(HandleZoomToElement);
            flexGridControlTank.FlexGridRowHeaderDoubleClick -= new FlexGridRowHeaderActionHandler(HandleZoomToElement);
            flexGridControlSurgeTank.FlexGridRowHeaderDoubleClick -= new FlexGridRowHeaderActionHandler(HandleZoomToElement);
            flexGridControlCustomer.FlexGridRowHeaderDoubleClick -= new FlexGridRowHeaderActionHandler(HandleZoomToElement);

            flexGridControlJunction.FlexGridRowHeaderEnterKeyPressed -= new FlexGridRowHeaderActionHandler(HandleZoomToElement);
            flexGridControlHydrant.FlexGridRowHeaderEnterKeyPressed -= new FlexGridRowHeaderActionHandler(HandleZoomToElement);
            flexGridControlTank.FlexGridRowHeaderEnterKeyPressed -= new FlexGridRowHeaderActionHandler(HandleZoomToElement);
            flexGridControlSurgeTank.FlexGridRowHeaderEnterKeyPressed -= new FlexGridRowHeaderActionHandler(HandleZoomToElement);
            flexGridControlCustomer.FlexGridRowHeaderEnterKeyPressed -= new FlexGridRowHeaderActionHandler(HandleZoomToElement);

            // Ends the model channel's reference to this form.
            AlternativeRecordFormModel.DomainElementEventChannel.ElementsChanged -= new DomainElementsChangeHandler(HandleDomainElementEventChannel_ElementsChangedEvent);
        }

        /// <summary>
        /// Stores the bounds of nine layout panels, then the form's own bounds and whether it is
        /// maximized.
        /// </summary>
        protected override void SaveSettings()
        {
            // The constructor argument is only an initial capacity; the ArrayList grows to hold
            // the nine entries added below.
            System.Collections.IList aoSettings = new System.Collections.ArrayList(6);

            Syrofen.Framework.Application.FormSettingsStorageElement aoFormSettingsStorageElement = FormModel.FormSettings;
            // Each entry is tagged with the panel's Name, so renaming a panel in the designer
            // changes the tag its bounds are stored under.
            aoSettings.Add(new ControlSettingsElement(panelLeftJunction.Name, panelLeftJunction.Left, panelLeftJunction.Top, panelLeftJunction.Width, panelLeftJunction.Height));
            aoSettings.Add(new ControlSettingsElement(panelRightJunction.Name, panelRightJunction.Left, panelRightJunction.Top, panelRightJunction.Width, panelRightJunction.Height));
            aoSettings.Add(new ControlSettingsElement(panelRightHydrant.Name, panelRightHydrant.Left, panelRightHydrant.Top, panelRightHydrant.Width, panelRightHydrant.Height));
            aoSettings.Add(new ControlSettingsElement(panelLeftHydrant.Name, panelLeftHydrant.Left, panelLeftHydrant.Top, panelLeftHydrant.Width, panelLeftHydrant.Height));
            aoSettings.Add(new ControlSettingsElement(panelRightTank.Name, panelRightTank.Left, panelRightTank.Top, panelRightTank.Width, panelRightTank.Height));
            aoSettings.Add(new ControlSettingsElement(panelLeftTank.Name, panelLeftTank.Left, panelLeftTank.Top, panelLeftTank.Width, panelLeftTank.Height));
            aoSettings.Add(new ControlSettingsElement(panelLeftSurgeTank.Name, panelLeftSurgeTank.Left, panelLeftSurgeTank.Top, panelLeftSurgeTank.Width, panelLeftSurgeTank.Height));
            aoSettings.Add(new ControlSettingsElement(panelRightSurgeTank.Name, panelRightSurgeTank.Left, panelRightSurgeTank.Top, panelRightSurgeTank.Width, panelRightSurgeTank.Height));
            aoSettings.Add(new ControlSettingsElement(panelLeftCustomer.Name, panelLeftCustomer.Left, panelLeftCustomer.Top, panelLeftCustomer.Width, panelLeftCustomer.Height));

            // The panel entries are handed to the settings object before SaveFormSettings is
            // called with the form's own bounds.
            FormModel.FormSettings.AddControls(aoSettings);

            // When the form is maximized the flag is true and the bounds passed are the form's
            // current Left, Top, Width and Height.
            FormModel.SaveFormSettings(this.Left,
                this.Top,
                this.Width,
                this.Height,
                this.WindowState == FormWindowState.Maximized);
        }

        /// <summary>
        /// Restores layout saved by SaveSettings: the form's location and size first, then each
        /// panel through SetControlSize.
        /// </summary>
        protected override void LoadSettings()
        {
            FormModel.LoadFormSettings();
            // A stored height of zero or less, for example when no settings have been saved yet,
            // skips the restore and the form keeps its designer location and size.
            if (FormModel.FormSettings.Height > 0)
            {
                this.Location = new System.Drawing.Point(FormModel.FormSettings.Left, FormModel.FormSettings.Top);
                this.Size = new System.Drawing.Size(FormModel.FormSettings.Width, FormModel.FormSettings.Height);
            }
            // The customer grid is given its panel's size right after that panel is restored.
            SetControlSize(panelLeftCustomer);
            flexGridControlCustomer.Size = panelLeftCustomer.Size;

            // The remaining eight panels are restored here; together with the customer panel above
            // they are the nine panels whose entries SaveSettings records.
            SetControlSize(panelLeftJunction);
            SetControlSize(panelRightJunction);
            SetControlSize(panelRightHydrant);
            SetControlSize(panelLeftHydrant);
            SetControlSize(panelRightTank);
            SetControlSize(panelLeftTank);
            SetControlSize(panelLeftSurgeTank);
            SetControlSize(panelRightSurgeTank);

        }
    }
}
