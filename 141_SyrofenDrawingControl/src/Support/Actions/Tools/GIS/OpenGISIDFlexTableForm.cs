/*
 * Builds and shows a read-only GIS ID table for the current project as a modeless form. The table
 * lists each element's ID, label, element type, GIS ID count and GIS IDs. ExecuteImpl records the
 * feature-tracking mark, creates a GIS ID flex-table manager, adds a table element typed as an ID
 * table and assigns its columns. That table is wrapped in turn by an editor model, a flex-table
 * editor model and a form model wired to the layout controller's selection interaction and feature
 * manager. The form is built in a factory handed to ModelessFormRegistry, together with a zoom
 * delegate and handlers that load and save the window bounds.
 */
using Syrofen.Domain;
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Control.Application.Tools.GIS;
using Syrofen.Drawing.Control.EditorModel.Tools.GIS;
using Syrofen.Drawing.Control.Support.Tools.GIS;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.Forms;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Syrofen.Drawing.Control.Support.Actions.Tools.GIS
{
    public class OpenGISIDFlexTableForm : FeatureTrackingActionBase<bool, IQueryGraphicalApplicationState>
    {
        public OpenGISIDFlexTableForm(IQueryGraphicalApplicationState queryApplicationState)
            : base("OpenGISIDFlexTableForm", queryApplicationState) { }

        protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
        {
            IDomainApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IDomainApplicationModel>();
            IDomainProject project = queryApplicationState.QueryCurrentProject<IDomainProject>();
            GraphicalParentFormUIModelBase uiAdapter = queryApplicationState.QueryUIAdapter<GraphicalParentFormUIModelBase>();
            ILicensedFeatureSet licensedFeatureSet = applicationModel.LicensedFeatureSet;
            licensedFeatureSet.FeatureTrackingMark(FeatureTrackingMark);
            
            // Show Flex Table
            GISIDFlexTableManager gisTableManager = new GISIDFlexTableManager(project.DomainDataSet, new FlexTableManagerStorageElement(100008).FlexTableManagerCache, false, true, new Version(1, 0, 0, 0));
            // Add creates a new table element and returns its ID, which is used straight away to
            // fetch that element.
            int flexTableElementId = gisTableManager.Add();

            FlexTableManagerElement flexTable = gisTableManager.ElementAt(flexTableElementId) as FlexTableManagerElement;
            // Typing the table as an ID table ties it to the same type key used for the editor
            // model and the registry call below.
            flexTable.SetTableType((int)FlexTableManagerTreeEditorModel.FlexTableType.IDTable);

            // Add Columns 
            
            FlexTableColumnDefinitionCollection columnDefinitions = new FlexTableColumnDefinitionCollection();

            IField field = project.DomainDataSet.FieldManager.ModelingElementField("ElementID", ModelingElementType.FlexTableDefinition, 0);
            // Each column gets width 15 and takes its field's own label as its header.
            FlexTableColumnDefinition columnDefinition = new FlexTableColumnDefinition(field, 15, field.Label);
            columnDefinitions.Add(columnDefinition);

            field = project.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.FlexTableDefinition, 0);
            columnDefinition = new FlexTableColumnDefinition(field, 15, field.Label);
            columnDefinitions.Add(columnDefinition);

            // The element-type column wraps the ElementID field in a GISIDElementTypeField, so it
            // is built on the same field as the first column.
            field = new GISIDElementTypeField(project.DomainDataSet, project.DomainDataSet.FieldManager.ModelingElementField("ElementID", ModelingElementType.FlexTableDefinition, 0));
            columnDefinition = new FlexTableColumnDefinition(field, 15, field.Label);
            columnDefinitions.Add(columnDefinition);

            field = project.DomainDataSet.FieldManager.ModelingElementField("HMIModelingElementGISIDsCount", ModelingElementType.FlexTableDefinition, 0);
            columnDefinition = new FlexTableColumnDefinition(field, 15, field.Label);
            columnDefinitions.Add(columnDefinition);

            field = project.DomainDataSet.FieldManager.ModelingElementField("GISIDs", ModelingElementType.FlexTableDefinition, 0);
            columnDefinition = new FlexTableColumnDefinition(field, 15, field.Label);
            columnDefinitions.Add(columnDefinition);

            // Assigning the collection sets the column order shown in the form: ID, label, type,
            // GIS ID count, GIS IDs.
            flexTable.SetSelectedFields(columnDefinitions);

            // Open GIS ID Editor...
            GISIDTableEditorModel gisidEditorModel = new GISIDTableEditorModel("GISIDs", (int)FlexTableManagerTreeEditorModel.FlexTableType.IDTable, project.NumericPresentationManager, applicationModel.DomainElementEventChannel, project.UndoManager, project, applicationModel, uiAdapter);
            GISIDFlexTableEditorModel flexEditorModel = new GISIDFlexTableEditorModel(gisidEditorModel, flexTable, applicationModel.ScenarioEventChannel, new FlexTableDefinitionEventChannel(), TextManager.Current["GISIDsFormTitle"], project.NumericPresentationManager, project.UndoManager, applicationModel.DomainElementEventChannel, project);

            // Initialize Flex Table Editor to manage User Interaction
            LayoutControllerBase layoutController = queryApplicationState.QueryLayoutController<LayoutControllerBase>();
            GISIDFlexTableFormModel gisFormModel = new GISIDFlexTableFormModel(applicationModel, flexEditorModel, new FlexTableDefinitionEventChannel(), layoutController.DomainManager as ISelectionSetInteraction, "81450", layoutController.FeatureManager, flexTable);
            // This delegate is passed to the form. Given an element ID, it selects that single
            // element in the drawing and centers the view on it, passing the current zoom so the
            // zoom level stays the same.
            ZoomToElementHandler zoomToDelegate = (int id) => 
            {
                // IDs of 0 or below are ignored, so the selection does not change and the view
                // does not move.
                if( id < 1 )
                    return;

                // The selection item and CenterOn both need the element's domain type ID alongside
                // the element ID.
                int domainID = project.DomainDataSet.DomainElementTypeID(id);
                SelectionSetItemCollection items = new SelectionSetItemCollection();
                
                items.Add(new SelectionSetItem(domainID, new HmIDCollection( new []{id})));
                layoutController.FeatureManager.SelectElements(project, items, true);
                layoutController.FeatureManager.CenterOn(project, domainID, id, layoutController.FeatureManager.GetCurrentZoom());
            }; 

            // The registry receives the project, the ID-table type, the form type and a factory,
            // and shows the form with the application's owner window as owner. The factory builds
            // and configures a new XtraReportFlexTableEditorForm.
            ModelessFormRegistry.Current.ShowForm(project, (int)FlexTableManagerTreeEditorModel.FlexTableType.IDTable, typeof(XtraReportFlexTableEditorForm), () =>
            {
                    XtraReportFlexTableEditorForm flexTableForm = new XtraReportFlexTableEditorForm(gisFormModel, zoomToDelegate);                   
                    // These flags make the table read-only, with no editing, relabeling, report
                    // drop-down or query filtering, while selection from the drawing stays
                    // unrestricted.
                    flexTableForm.SupportsEdit = false;
                    flexTableForm.SupportsRelabel = false;
                    flexTableForm.SupportsReportDropDown = false;
                    flexTableForm.SupportsUnrestrictiveSelectFromDrawing = true;
                    flexTableForm.SupportsFilterByQuery = false;
                    // The form's Tag carries the flex table element it shows.
                    flexTableForm.Tag = flexTable;

                flexTableForm.Load += (object sender, EventArgs e) =>
                {
                    flexTableForm.Icon = (Icon)GraphicResourceManager.Current["gisidtable"];
                    FormSettingsStorageElement formSettings = gisFormModel.LoadFormSettings();
                    // A saved height of 0 is treated as no stored settings, so the form keeps its
                    // default size and position. With 800 by 600 at (10, 20) saved, those bounds
                    // are applied.
                    if (formSettings.Height != 0)
                    {
                        flexTableForm.Size = new Size(formSettings.Width, formSettings.Height);
                        flexTableForm.Location = new Point(formSettings.Left, formSettings.Top);
                    }

                    // Query-based filtering is switched off again once the form has loaded, in
                    // addition to SupportsFilterByQuery above.
                    flexTableForm.AllowQueryBasedFiltering = false;
                    };

                    flexTableForm.FormClosed += (object sender, FormClosedEventArgs e) =>
                    {
                        // The bounds and maximized state are saved on close, giving
                        // LoadFormSettings values to return when the form is next loaded.
                        gisFormModel.SaveFormSettings(flexTableForm.Left, flexTableForm.Top, flexTableForm.Width, flexTableForm.Height, flexTableForm.WindowState == FormWindowState.Maximized);
                    };

                    return flexTableForm;            
            }, applicationModel.UserInterface.OwnerWindow);

            return true;
        }

        /// <summary>
        /// The mark recorded at the start of ExecuteImpl identifies the GIS ID table tool.
        /// </summary>
        protected override Guid FeatureTrackingMark
        {
            get { return FeatureTrackingGUIDs.ToolsGISIDTable; }
        }
    }
}
