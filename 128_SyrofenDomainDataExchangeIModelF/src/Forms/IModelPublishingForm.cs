/*
 * Dialog that lets the user pick domain element types, the flex-table properties to send for each,
 * and an element scope. It then either publishes an iModel through a save prompt or, in Excel
 * export mode, writes the flex tables to an Excel workbook or to comma-delimited files in a
 * folder. All data lives in the form model reached through IModelPublishingFormModel:
 * InitializeBindings loads saved user settings into the controls, and SyrofenForm_Closing copies
 * the controls back and saves them. Picking a row in the element type list sets CurrentElement,
 * and UpdateControls rebuilds the properties view and that row's filter and path columns. In Excel
 * mode, OK runs a test export before the real one, and a failed step sets DialogResult to No so
 * the close is cancelled.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.InteropServices;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Grid.Support;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange.IModel.Forms.Adapting;
using Syrofen.Domain.DataExchange.IModel.Forms.Application;
using Syrofen.Domain.DataExchange.IModel.Forms.Support;
using Syrofen.Domain.DataExchange.IModel.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.ProjectWiseFacade;

namespace Syrofen.Domain.DataExchange.IModel.Forms.Forms
{
   public class IModelPublishingForm : SyrofenForm
   {
      private Pair m_exportToExcelPair = null;
      private IModelPublishingElementTypeManagerElement m_currentElement = null;
      /// <summary>
      /// Scope last chosen with the radio buttons; radioButtonFeatures_Click writes it and
      /// SyrofenForm_Closing stores it as an int in the settings.
      /// </summary>
      private Selections m_elementsToPublish;
      /// <summary>
      /// Standard COM HRESULT for a class that is not registered. CheckExcelExport compares it with
      /// COMException.ErrorCode and shows the missing-Excel message for it.
      /// </summary>
      private const int REGDB_E_CLASSNOTREG = -2147221164;
      /// <summary>
      /// COM error code that CheckExcelExport answers by appending the localized permissions hint
      /// to the exception message.
      /// </summary>
      private const int INSUFFICIENT_PERMISSIONS = -2146827284;

      #region Generated Conrols
      private System.ComponentModel.IContainer components;
      private Syrofen.Framework.Windows.Forms.Components.ListViewControlEx listViewControlDomainElementTypes;
      private System.Windows.Forms.GroupBox groupBoxProperties; 
      private System.Windows.Forms.GroupBox groupBoxElementSelection;      
      private System.Windows.Forms.GroupBox groupBoxGeometries;      
      private System.Windows.Forms.Button m_buttonHelp;      
      private System.Windows.Forms.Button m_buttonClose;      
      private System.Windows.Forms.Button m_buttonOK;
      private System.Windows.Forms.RadioButton m_radioButtonSelectionSet;
      private System.Windows.Forms.RadioButton m_radioButtonCurrentSelection;
      private System.Windows.Forms.RadioButton m_radioButtonAllElements;
      private System.Windows.Forms.CheckBox m_checkBoxUseFlexTableFilters;
      private System.Windows.Forms.ComboBox m_comboBoxSelectionSets;
      private System.Windows.Forms.Button m_buttonFlexTableChooser;
      private System.Windows.Forms.Label label3;
      private System.Windows.Forms.Button m_buttonReset;
      private System.Windows.Forms.CheckBox m_checkBoxPublishElementsIn3D;
      /// <summary>
      /// Bound in InitializeBindings to a named field of the element type list model. Committing a
      /// combo choice here runs fdcAvailableProperties_ComboSelectionCommitted.
      /// </summary>
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcAvailableProperties;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcTablePathFieldName;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcSelectedTableFilterFieldName;
      private ToolTip m_toolTipFilter;
      private CheckBox m_checkBoxExcludeInactiveElements;
      /// <summary>
      /// Only one of this list view and flexGridControlProperties is visible. The grid is used for
      /// the map mobile publisher and the list view in every other case.
      /// </summary>
      private ListViewControlEx listViewControlProperties;
      private FlexGridControl flexGridControlProperties;
      private CheckBox checkBoxPublishToPersonalPortal;
      private ComboBox m_comboBoxExportType;
      private Label m_labelFormat;
      #endregion

      #region Constructor
      /// <summary>
      /// Creates a new instance of <code>IModelPublishingForm</code>.
      /// </summary>
      /// <param name="model">The <see cref="IModelPublishingFormModel"/>
      /// to use for the form.</param>
      public IModelPublishingForm(IModelPublishingFormModel model)
         : base(model)
      {
         // The controls have to exist before UpdateUIForFlexTableExport hides the geometry group.
         InitializeComponent();

         // Excel export mode has no 3D option. InitializeBindings also shows the format label and
         // export type combo only in this mode.
         if( model.IsFlexTableExport == ExportMode.Excel )
         {
            UpdateUIForFlexTableExport();
         }
      }
      #endregion

      #region Implemented Abstract/Virtual Methods

      /// <summary>
      /// Order matters. Selection sets and the element type list are set up first.
      /// InitializePropertiesControl needs the list bound so it can take its first element.
      /// UpdateDataFromSettingsFile then overrides the default scope and checkboxes with the saved
      /// settings.
      /// </summary>
      protected override void InitializeBindings()
      {
         InitializeHelpEx(m_buttonHelp, base.FormModel.HelpId);

         // Initialize the selection sets combo
         InitializeSelectionSets();

         // Initialize the selection radio buttons
         m_radioButtonCurrentSelection.Enabled = IModelPublishingFormModel.HasSelection;
         // The current-selection option is clicked only when a selection exists; otherwise
         // InitializeSelectionSets has already left All elements chosen.
         if (IModelPublishingFormModel.HasSelection)
            m_radioButtonCurrentSelection.PerformClick();

         // These three controls read and show fields of the element type list model. They must be
         // given their definitions before any RefreshControls call below.
         fdcAvailableProperties.FieldDefinition = (IBindingFieldDefinition)IModelPublishingFormModel.DomainElementTypesListViewEditorModel.FieldDefinitionNamed("IModelPublishingFlexTableManagerElementField");
         fdcTablePathFieldName.FieldDefinition = (IBindingFieldDefinition)IModelPublishingFormModel.DomainElementTypesListViewEditorModel.FieldDefinitionNamed("IModelPublishingSelectedTablePathField");
         fdcSelectedTableFilterFieldName.FieldDefinition = (IBindingFieldDefinition)IModelPublishingFormModel.DomainElementTypesListViewEditorModel.FieldDefinitionNamed("IModelPublishingSelectedTableFilterField");

         // Initialize the control models
         listViewControlDomainElementTypes.ListViewModel = IModelPublishingFormModel.DomainElementTypesListViewEditorModel;
         listViewControlDomainElementTypes.BindToListViewModel();

         // Both properties views start from an empty field collection. PopulatePropertiesListBox
         // swaps in the fields of the chosen table later.
         if( !IModelPublishingFormModel.IsMapMobilePublisher )
         {
            listViewControlProperties.ListViewModel = IModelPublishingFormModel.NewFlexTablePropertiesListViewModel( new FieldCollection(), false );
            listViewControlProperties.BindToListViewModel();
         }
         else
         {
            flexGridControlProperties.TableModel = IModelPublishingFormModel.NewFlexTablePropertiesListViewModel( new FieldCollection(), false );
         }

         listViewControlProperties.Visible = !IModelPublishingFormModel.IsMapMobilePublisher;
         flexGridControlProperties.Visible = IModelPublishingFormModel.IsMapMobilePublisher;

         listViewControlDomainElementTypes.Refresh();
         listViewControlProperties.Refresh();
        
         // Initialize the attribute and flex table filter controls
         InitializePropertiesControl();

         // Update stored values from settings file
         UpdateDataFromSettingsFile();

         // Selecting anywhere in a row counts as choosing that element type, which raises
         // PositionChanged.
         listViewControlDomainElementTypes.ListView.FullRowSelect = true;

         // Data bind the checkboxes
         m_checkBoxPublishElementsIn3D.DataBindings.Add("Checked", IModelPublishingFormModel, "Use3D");
         // The bindings are added after the settings were copied into the checkboxes. From here on
         // WinForms data binding keeps each checkbox in step with the named model property.
         m_checkBoxUseFlexTableFilters.DataBindings.Add("Checked", IModelPublishingFormModel, "ApplyTableFilters");
         m_checkBoxExcludeInactiveElements.DataBindings.Add("Checked", IModelPublishingFormModel, "ExcludeInactiveElements");

         m_labelFormat.Visible = IModelPublishingFormModel.IsFlexTableExport == ExportMode.Excel;
         m_comboBoxExportType.Visible = IModelPublishingFormModel.IsFlexTableExport == ExportMode.Excel;
         // The combo lists the ExportType values themselves, so SelectedValue is an enum value
         // whose ToString is its member name.
         m_comboBoxExportType.DataSource = Enum.GetValues(typeof(ExportType));
         // Example: if the combo shows ExportType.Excel, SelectedValue.ToString() gives "Excel",
         // and Enum.Parse turns it back into ExportType.Excel.
         UpdateUIForExportType( (ExportType)Enum.Parse( typeof( ExportType ), m_comboBoxExportType.SelectedValue.ToString() ) ) ;
      }

      protected override void InitializeEvents() 
      {  
         // Moving the current row reloads the properties view for that element type.
         listViewControlDomainElementTypes.PositionChanged += new PositionChangeHandler( listViewControlDomainElementTypes_PositionChanged );
         listViewControlDomainElementTypes.ItemsChanged += new ItemsChangedEventHandler(listViewControlDomainElementTypes_ItemsChanged);
         
         // While the model is locked, formModel_RespondToLockdown disables OK, Close and Help.
         IModelPublishingFormModel.FormLockdown += new EventHandler(formModel_RespondToLockdown);
         m_comboBoxExportType.SelectedValueChanged += new EventHandler( comboBoxExportType_SelectedValueChanged );
      }

      protected override void InitializeVisually()
      {
         base.InitializeVisually();

         // Passing components makes the image list owned by the form's container, so Dispose
         // releases it together with the tooltip.
         ImageList imageList = new ImageList( this.components );
         imageList.Images.Add( (Icon)GraphicResourceManager.Current["new"] );
         imageList.Images.Add( (Icon)GraphicResourceManager.Current["unavailable"] );
      
         listViewControlDomainElementTypes.ListViewSmallImageList = imageList;

         // The properties grid shows no row headers.
         flexGridControlProperties.SetRowHeadersVisible( false );
         // The portal option can be ticked only when connected, and it is shown only for the map
         // mobile publisher.
         checkBoxPublishToPersonalPortal.Enabled = IModelPublishingFormModel.IsCONNECTED();
         checkBoxPublishToPersonalPortal.Visible = IModelPublishingFormModel.IsMapMobilePublisher;
      }

      protected override void DisposeEvents()
      {
         // Removing a new delegate works because delegates compare equal by target and method, so
         // this detaches the handlers added in InitializeEvents.
         listViewControlDomainElementTypes.PositionChanged -= new PositionChangeHandler( listViewControlDomainElementTypes_PositionChanged );
         listViewControlDomainElementTypes.ItemsChanged -= new ItemsChangedEventHandler(listViewControlDomainElementTypes_ItemsChanged);

         m_comboBoxExportType.SelectedValueChanged -= new EventHandler( comboBoxExportType_SelectedValueChanged );
      }

      /// <summary>
      /// Fully populates the form's text with the localized equivalent.
      /// </summary>
      protected override void InitializeText()
      {
         Text = FormModel.Label;

         groupBoxProperties.Text = TextManager.Current["specifyPropertiesToExport"];
         groupBoxElementSelection.Text = TextManager.Current["specifyElementsToExport"];
         // These two captions are looked up by the control's Name.
         m_checkBoxPublishElementsIn3D.Text = TextManager.Current[m_checkBoxPublishElementsIn3D.Name];
         checkBoxPublishToPersonalPortal.Text = TextManager.Current[checkBoxPublishToPersonalPortal.Name];
         m_labelFormat.Text = TextManager.Current["labelFormat"];
      }

      /// <summary>
      /// Code to run when this form is closing.
      /// </summary>
      /// <param name="sender">The sender.</param>
      /// <param name="e">The <see cref="CancelEventArgs"/> instance containing the event data.</param>
      protected override void SyrofenForm_Closing(object sender, CancelEventArgs e)
      {
         // Cancelling here keeps the dialog open after a failed or abandoned Excel/CSV export,
         // since m_buttonOK_Click sets DialogResult to No and then calls Close.
         if( IModelPublishingFormModel.IsFlexTableExport == ExportMode.Excel && DialogResult == DialogResult.No)
         {
            e.Cancel = true;
         }

         // Update settings
         IModelPublishingFormModel.IModelPublishingElementTypeManager.ExcludeInactiveElements = m_checkBoxExcludeInactiveElements.Checked;
         IModelPublishingFormModel.IModelPublishingElementTypeManager.PublishBasedOnActiveFlexTableFilter = m_checkBoxUseFlexTableFilters.Checked;
         IModelPublishingFormModel.IModelPublishingElementTypeManager.ThreeD = m_checkBoxPublishElementsIn3D.Checked;
         // The enum is stored as an int. UpdateDataFromSettingsFile casts it back to Selections.
         IModelPublishingFormModel.IModelPublishingElementTypeManager.Selections = (int)m_elementsToPublish;

         // The set name is stored only when an item is selected. Otherwise the earlier saved name
         // stays.
         if (m_comboBoxSelectionSets.SelectedItem != null)
         {
            string setName = m_comboBoxSelectionSets.SelectedItem.ToString();
            IModelPublishingFormModel.IModelPublishingElementTypeManager.SelectionSetName = setName.ToString(CultureInfo.InvariantCulture);
         }

         // The settings are written on every close attempt, including one cancelled above.
         IModelPublishingFormModel.SaveToFile();

         base.SyrofenForm_Closing(sender, e);
      }

      #endregion

      #region Methods
      /// <summary>
      /// Hides the geometry options and refreshes the bound field controls for Excel export mode.
      /// </summary>
      private void UpdateUIForFlexTableExport()
      {
         // the geomtries group box is only relevant for iModel publishing
         groupBoxGeometries.Visible = false;
         RefreshBoundControls(this, new EventArgs());
      }

      /// <summary>
      /// Fills the selection set combo and leaves the scope at All elements with no set chosen.
      /// With no sets, the selection set option is disabled instead.
      /// </summary>
      private void InitializeSelectionSets()
      {
         IList selectionSetNames = IModelPublishingFormModel.GetSelectionSetList();
         if (selectionSetNames.Count > 0)
         {
            m_comboBoxSelectionSets.BeginUpdate();
            // The handler is detached while DataSource is assigned, because assigning it selects
            // the first item and the handler would then write that set's ID into the model.
            m_comboBoxSelectionSets.SelectedIndexChanged -= new EventHandler(m_comboBoxSelectionSets_SelectedIndexChanged);
            m_comboBoxSelectionSets.DataSource = selectionSetNames;
            // Each item is shown by its Label property.
            // m_comboBoxSelectionSets_SelectedIndexChanged reads the item as a DictionaryEntryEx.
            m_comboBoxSelectionSets.DisplayMember = "Label";
            m_comboBoxSelectionSets.SelectedIndexChanged += new EventHandler(m_comboBoxSelectionSets_SelectedIndexChanged);
            m_comboBoxSelectionSets.EndUpdate();
         }
         else
         {
            m_radioButtonSelectionSet.Enabled = false;
         }

         m_radioButtonAllElements.PerformClick();
         // This fires SelectedIndexChanged with no item. The 'as' cast then yields null, so
         // SelectionSetID is left unchanged.
         m_comboBoxSelectionSets.SelectedIndex = -1;
      }

      /// <summary>
      /// Runs when the user commits a table in the available-properties combo. It falls back to the
      /// first element type if none is current, then rebuilds the properties with clear set to
      /// true.
      /// </summary>
      private void fdcAvailableProperties_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
      {
         if (CurrentElement == null)
         {
            // Assumes the element type list has at least one element.
            IModelPublishingElementTypeManagerElement element = (IModelPublishingElementTypeManagerElement)IModelPublishingFormModel.DomainElementTypesListViewEditorModel.Elements[0];
            CurrentElement = element;
         }

         UpdateControls(e.Value, true);

         // Set the status field
         IModelPublishingFormModel.DomainElementTypesListViewEditorModel.Refresh();
      }

      /// <summary>
      /// Enables the three buttons again when the lock is released, since enabled is the inverse of
      /// Locked.
      /// </summary>
      private void formModel_RespondToLockdown(object sender, EventArgs e)
      {
         bool enabled = !IModelPublishingFormModel.Locked;

         m_buttonOK.Enabled = enabled;
         m_buttonClose.Enabled = enabled;
         m_buttonHelp.Enabled = enabled;
      }

      private void listViewControlDomainElementTypes_ItemsChanged(object sender, Syrofen.Framework.Adapting.ItemsChangedEventArgs e)
      {
      }

      /// <summary>
      /// Replaces the list's context menu with only Clear selection and Select all, both acting on
      /// the element type list model.
      /// </summary>
      private void listViewControlDomainElementTypes_MenuRequested(object aobject, ListViewControlMenuEventArgs e)
      {
         //Add custom handlers to the list view's context menu
         e.ContextMenu.MenuItems.Clear();

         //Using a MenuItem approach, because it gives the same results as calling MenuCommands
         //from the Menus.CommandSource.QueryContexMenuItems override
         MenuItem clearSelection = new MenuItem();
         clearSelection.Text = TextManager.Current["clearSelection"];
         clearSelection.Click += new EventHandler(this.HandleClearSelection_Click);
         // The menu was just cleared, so i starts at 0 and the two items land at positions 0 and
         // 1.
         int i = e.ContextMenu.MenuItems.Count;
         e.ContextMenu.MenuItems.Add((i++), clearSelection);
         
         MenuItem selectAll = new MenuItem();
         selectAll.Text = TextManager.Current["selectAll"];
         selectAll.Click += new EventHandler(this.HandleSelectAll_Click);
         e.ContextMenu.MenuItems.Add((i++), selectAll);
      }

      private void HandleClearSelection_Click(object sender, EventArgs e)
      {
         IModelPublishingFormModel.DomainElementTypesListViewEditorModel.ClearSelection();
      }

      private void HandleSelectAll_Click(object sender, EventArgs e)
      {
         IModelPublishingFormModel.DomainElementTypesListViewEditorModel.SelectAll();
      }

      /// <summary>
      /// The selected item's Value is cast to int and becomes the model's SelectionSetID.
      /// ValidateInput later requires it to be above 0 when publishing a selection set.
      /// </summary>
      private void m_comboBoxSelectionSets_SelectedIndexChanged(object sender, EventArgs e)
      {
         DictionaryEntryEx setId = ((ComboBox)sender).SelectedItem as DictionaryEntryEx;
         if (setId != null)
            IModelPublishingFormModel.SelectionSetID = (int)setId.Value;
      }

      /// <summary>
      /// Get the elementType ID from elementType name
      /// </summary>
      /// <param name="elementType"> the name of elementType</param>
      /// <returns>elementType ID</returns>
      private int GetElementTypeId(string elementType)
      {
         DomainElementTypeCollection type = IModelPublishingFormModel.DomainElementTypes();
         for (int i = 0, cnt = type.Count; i < cnt; i++)
         {
            if (type[i].Label == elementType)
            {
               return type[i].Id;
            }
         }
         return 0;
      }

      /// <summary>
      /// Maps the clicked row to its element, makes it current and reloads its properties and
      /// columns.
      /// </summary>
      private void listViewControlDomainElementTypes_PositionChanged( object aobject, PositionEventArgs apea )
      {
         int realListPosition = apea.Position; // Force a copy
         // FilteredSorted maps a displayed row to the element's index in Elements. Example: if
         // sorting shows the element stored at index 3 in row 0, FilteredSorted[0] is 3 and
         // Elements[3] becomes current.
         if( IModelPublishingFormModel.IModelPublishingElementTypeManager.FilteredSorted != null )
         {
            // Adjust for sorted view of the list
            realListPosition = IModelPublishingFormModel.IModelPublishingElementTypeManager.FilteredSorted[apea.Position];
         }

         IModelPublishingElementTypeManagerElement element = (IModelPublishingElementTypeManagerElement)IModelPublishingFormModel.DomainElementTypesListViewEditorModel.Elements[realListPosition];
         CurrentElement = element;

         // The field controls are refreshed for the new CurrentElement before UpdateControls
         // reloads the properties without clearing them.
         RefreshBoundControls(this, apea);
         UpdateControls(CurrentElement.FlexTableManagerElement, false);
      }

      /// <summary>
      /// Only the available-properties control is refreshed here. UpdateControls refreshes the path
      /// and filter controls itself.
      /// </summary>
      protected override void RefreshBoundControls(object aoSender, EventArgs aea)
      {
         // Refresh the FieldDefinitionControl objects bound to fields
         // in the FieldDefinition data source
         fdcAvailableProperties.RefreshControls();
      }

      /// <summary>
      /// Save dialog for one .xlsx workbook. The extension is added when missing, the folder must
      /// exist, and replacing an existing file asks for confirmation.
      /// </summary>
      private SaveFileWrapper NewExcelExportToFileSaveDialog()
      {
         SaveFileWrapper fileDialog = new SaveFileWrapper();

         fileDialog.AddExtension = true;
         fileDialog.CheckFileExists = false;
         fileDialog.CheckPathExists = true;
         fileDialog.CreatePrompt = false;
         fileDialog.DefaultExt = "xlsx";
         fileDialog.Filter = "Excel Workbook (*.xlsx)|*.xlsx";
         fileDialog.OverwritePrompt = true;
         fileDialog.ShowHelp = false;
         fileDialog.Title = TextManager.Current[ "flexTableExportTitle" ];
       
         return fileDialog;
      }

      /// <summary>
      /// Save callback for the Excel dialog. It returns true once the test export passes and
      /// ExportFlexTables has been called; param and options are not used.
      /// </summary>
      private bool ExcelPopulatePathTextBox( ref string filename, object param, SaveOptions options )
      {
         bool retVal = false;

         if( CheckExcelExport( filename ) )
         {
            IModelPublishingFormModel.ExportFlexTables( filename, ExportType.Excel );
            retVal = true;
         }

         return retVal;
      }

      /// <summary>
      /// Handles the Click event of the m_buttonOK control.
      /// </summary>
      /// <param name="sender">The source of the event.</param>
      /// <param name="e">The <see cref="System.EventArgs"/> instance containing the
      /// event data.</param>
      private void m_buttonOK_Click( object sender, EventArgs e )
      {
         // The Excel export mode skips selection validation and the iModel save flow entirely. The
         // format combo chooses between one workbook and a folder of delimited files.
         if( IModelPublishingFormModel.IsFlexTableExport == ExportMode.Excel )
         {
            // CSV output
            ExportType type = (ExportType)Enum.Parse( typeof( ExportType ), m_comboBoxExportType.SelectedValue.ToString() ) ;
            if(  type ==  ExportType.CommaDelimitedFile )
            {
               // In CSV mode the user picks a folder, not a file. CheckExcelExport then requires
               // that folder to exist.
               FolderBrowserDialog dlg = new FolderBrowserDialog();
               if( dlg.ShowDialog() == DialogResult.OK )
               {
                  string path = dlg.SelectedPath;

                  // Remember last variable
                  m_exportToExcelPair = new Pair( type, path );

                  // CheckExcelExport runs TestExport before the real export. If the test fails,
                  // ExportFlexTables is never called because of short-circuit evaluation. Either
                  // failure leaves DialogResult at No, so SyrofenForm_Closing cancels the close.
                  if( !CheckExcelExport( path ) || 
                      !IModelPublishingFormModel.ExportFlexTables( path, type ) )
                  {
                     DialogResult = DialogResult.No;
                  }
               }
               else
               {
                  // A cancelled folder pick also sets DialogResult to No, so the Close below is
                  // cancelled and the dialog stays open.
                  DialogResult = DialogResult.No;
               }
            }
            else if( type == ExportType.Excel )
            {
               SaveFileWrapper excelFileDialog = NewExcelExportToFileSaveDialog();
               // The wrapper calls ExcelPopulatePathTextBox with the chosen file name. Any result
               // other than OK keeps the dialog open.
               DialogResult result = excelFileDialog.ShowPrompt( ParentForm, new SaveDelegate( ExcelPopulatePathTextBox ), new SaveOptions() );
               if( result != System.Windows.Forms.DialogResult.OK )
               {
                  DialogResult = DialogResult.No;
               }
            }

            // In every Excel-mode case the form tries to close, and SyrofenForm_Closing decides
            // from DialogResult whether the close goes through.
            Close();

            return;
         }

         if (!ValidateInput())
         {
            Close();
            return;
         }

         // For iModel publishing, the model supplies the save wrapper and PublishIModel runs as
         // its save callback.
         SaveFileWrapper fileDialog = IModelPublishingFormModel.NewSaveFileWrapper();
         // Handed to PublishIModel as the callback parameter. The count checked below is read from
         // this same instance after the prompt returns.
         List<string> extraDgnsGenerated = new List<string>( 0 );

        /* Use the unified call back signature of Func<string, object, SaveOptions, bool>. The bool
         * return indicates success/failure of the operation.
         */
         if (fileDialog.ShowPrompt(this, new SaveDelegate(PublishIModel), extraDgnsGenerated) == DialogResult.OK)
         {
            // Check if any extra refetnces (.idgn) were created
            if (extraDgnsGenerated.Count > 0)
            {
               // Extra reference files go to the same place as the main file: uploaded into the
               // ProjectWise folder, or copied next to it for a local save. Any other proxy type
               // leaves them where they are.
               if (fileDialog.FileProxy is ProjectWiseFileProxy)
               {
                  string savePath = ((ProjectWiseFileProxy)fileDialog.FileProxy).Folder;
                  UploadExtraDgnsToProjectWise(extraDgnsGenerated, savePath, (ProjectWiseFileProxy)fileDialog.FileProxy);
               }
               else if (fileDialog.FileProxy is LocalFileProxy)
               {
                  CopyExtraDgnsToMainDgnLocationOnlyLocally(extraDgnsGenerated, fileDialog.FileProxy);
               }
            }

            // The form closes with OK only after a successful prompt. Otherwise it stays open.
            DialogResult = DialogResult.OK;
            Close();
         }
         // The wrapper is disposed whatever the prompt returned.
         fileDialog.Dispose();
      }

      /// <summary>
      /// Runs a test export for the format chosen in the combo and reports the first problem in a
      /// warning box. It returns false on failure, so the caller never starts the real export.
      /// </summary>
      private bool CheckExcelExport( string filename )
      {
         ExportType exportType = ExportType.Excel;

         // Get export type
         try
         {
            // If parsing fails, a warning is shown and exportType keeps its Excel default, so the
            // Excel test runs.
            exportType = (ExportType)Enum.Parse( typeof( ExportType ), m_comboBoxExportType.SelectedValue.ToString() ) ;
         }
         catch
         {
            MessageBoxLibrary.ShowWarning( TextManager.Current[ "errorParsingEnum" ], FormModel.ApplicationDescription.LabelShort );
         }

         string path = filename;

         // Test here
         if( exportType == ExportType.CommaDelimitedFile )
         {
            // Check export folder
            if( !Directory.Exists( path ) )
            {
               // A folder that does not exist stops the check before any export action is created.
               MessageBoxLibrary.ShowWarning( TextManager.Current[ "invalidPath" ], FormModel.ApplicationDescription.LabelShort );
               return false;
            }

            // The CSV test action gets the element type list and the target folder.
            ITestableExportAction action = (ITestableExportAction)FormModel.GetActionFactory<ActionFactory>().GetCSVExportAction( new object[] { IModelPublishingFormModel.GetElementTypeList(), path } ) ;
            try
            {
               action.TestExport();
            }
            catch( Exception ex )
            {
               MessageBoxLibrary.ShowWarning( ex.Message, FormModel.ApplicationDescription.LabelShort );
               return false;
            }
         }

         if( exportType == ExportType.Excel )
         {
            // The Excel test action gets no element type list, only the target path.
            ITestableExportAction action = (ITestableExportAction)FormModel.GetActionFactory<ActionFactory>().GetExcelExportAction( new object[] { null, path } ) ;

            try
            {
               action.TestExport();
            }
            catch( Exception ex )
            {
               // Missing files and an unregistered COM class both mean the same localized message.
               // Any other error shows the exception text, with the permissions hint appended for
               // INSUFFICIENT_PERMISSIONS.
               if (ex is FileNotFoundException)
               {
                  MessageBoxLibrary.ShowWarning( TextManager.Current["missingExcel2007OrLater"], FormModel.ApplicationDescription.LabelShort );
               }
               else if (ex is COMException)
               {
                  if ((ex as COMException).ErrorCode == REGDB_E_CLASSNOTREG)
                  {
                     MessageBoxLibrary.ShowWarning( TextManager.Current["missingExcel2007OrLater"], FormModel.ApplicationDescription.LabelShort );
                  }
                  else
                  {
                     string message = ex.Message;

                     if ((ex as COMException).ErrorCode == INSUFFICIENT_PERMISSIONS)
                     {
                        message += "\n" + TextManager.Current["appendEnsurePermissions"] ;
                     }

                     MessageBoxLibrary.ShowWarning( message, FormModel.ApplicationDescription.LabelShort );
                  }
               }
               else
               {
                  MessageBoxLibrary.ShowWarning( ex.Message, FormModel.ApplicationDescription.LabelShort );
               }

               return false;
            }
         }

         // Reached when both tests were skipped or passed.
         return true;
      }

      /// <summary>
      /// Uploads the extra dgns to project wise.
      /// </summary>
      /// <param name="extraIDgnsGenerated">The extra dgns generated.</param>
      /// <param name="savePath">The save path.</param>
      /// <param name="fileProxy">The file proxy.</param>
      private void UploadExtraDgnsToProjectWise(List<string> extraIDgnsGenerated, string savePath, ProjectWiseFileProxy fileProxy)
      {
         // Each path is uploaded only if the file exists. A missing one is reported in its own
         // error box, and the loop goes on with the rest.
         foreach (string path in extraIDgnsGenerated)
         {
            if( File.Exists( path ) )
            {
               IModelPublishingFormModel.UploadFileToProjectWise( path, savePath, fileProxy );
            }
            else
            {
               MessageBox.Show( this,
                                TextManager.Current["ReferenceNotCreated",new string[]{ path }],
                                Text,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error );
            }
         }
      }

      /// <summary>
      /// Copies the extra dgns to main dgn location only locally.
      /// </summary>
      /// <param name="extraIDgnsGenerated">The extra dgns generated.</param>
      /// <param name="localFileProxy">The local file proxy.</param>
      private void CopyExtraDgnsToMainDgnLocationOnlyLocally(List<string> extraIDgnsGenerated, IFileProxy localFileProxy )
      {
         // Same check as the upload loop, but each existing file is copied beside the main file
         // through the local proxy.
         foreach (string path in extraIDgnsGenerated)
         {
            if( File.Exists( path ) )
            {
               IModelPublishingFormModel.CopyExtraDgnToTheMainDgnLocation( localFileProxy, path );
            }
            else
            {
               MessageBox.Show( this,
                                TextManager.Current["ReferenceNotCreated",new string[]{ path }],
                                Text,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error );
            }
         }
      }

      /// <summary>
      /// Publishes the i model.
      /// </summary>
      /// <param name="fileName">Name of the file.</param>
      /// <param name="param">The param.</param>
      /// <param name="options">The options.</param>
      private bool PublishIModel( ref string fileName, object param, SaveOptions options )
      {
         // Save callback for the iModel prompt. It shows a cancellable progress form while the
         // model publishes to fileName and fills the extra reference list. The personal-portal
         // flag comes from its checkbox.
         bool retVal = true;
         IList<string> extraIDgnsGenerated = ( IList<string>)param;

         using( ProgressIndicatorForm progressIndicator = new ProgressIndicatorForm(false) )
         {
            progressIndicator.CanCancel = true;
            try
            {
               progressIndicator.Show( this );
               IModelPublishingFormModel.PublishIModel( fileName, progressIndicator, ref extraIDgnsGenerated, checkBoxPublishToPersonalPortal.Checked );
            }
            catch ( Exception ex )
            {
               TraceLibrary.WriteLine( HmTraceLevel.Error,
                               this,
                               "m_buttonOK_Click",
                               ex);

               MessageBox.Show( this,
                                ex.Message,
                                Text,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error );

               retVal = false;
            }
            finally
            {
               // The progress form is closed whether publishing succeeded or threw, and the using
               // block then disposes it.
               progressIndicator.Close();
            }
         }

         return retVal;
      }

      /// <summary>
      /// Closes with Cancel, which SyrofenForm_Closing does not cancel, so the settings are still
      /// saved. The element type list is then unbound from its model.
      /// </summary>
      private void m_buttonCancel_Click(object sender, EventArgs e)
      {
         DialogResult = DialogResult.Cancel;
         Close();

         listViewControlDomainElementTypes.UnbindToListViewModel();
      }

      /// <summary>
      /// Opens the model's table chooser for the current element type, falling back to the first
      /// element type if none is current. A chosen table becomes that element's
      /// FlexTableManagerElement.
      /// </summary>
      private void m_buttonFlexTableChooser_Click(object sender, EventArgs e)
      {
         if (CurrentElement == null)
         {
            IModelPublishingElementTypeManagerElement element = (IModelPublishingElementTypeManagerElement)IModelPublishingFormModel.DomainElementTypesListViewEditorModel.Elements[0];
            CurrentElement = element;
         }

         IModelPublishingFormModel.FlexTableChooser(CurrentElement.DomainElementTypeID);

         if (IModelPublishingFormModel.SelectedItem != null)
         {
            // Set the element's flextable manager element
            CurrentElement.FlexTableManagerElement = (FlexTableManagerElement)IModelPublishingFormModel.SelectedItem;
            fdcAvailableProperties.RefreshControls();

            // If the combo text does not match the chosen table's label, ignoring case, the
            // element is given the predefined table of that label instead.
            if (String.Compare(fdcAvailableProperties.ActiveInputControl.Text, ((FlexTableManagerElement)IModelPublishingFormModel.SelectedItem).Label, true, CultureInfo.InvariantCulture) != 0)
            {
               CurrentElement.FlexTableManagerElement = IModelPublishingFormModel.DomainElementTypesListViewEditorModel.GetSelectedFlextableManagerElement(((FlexTableManagerElement)IModelPublishingFormModel.SelectedItem).Label, FlexTableType.Predefined);
               fdcAvailableProperties.RefreshControls();
            }

            // Clearing is requested because the table changed, so the properties list is rebuilt
            // fresh.
            UpdateControls(CurrentElement.FlexTableManagerElement, true);
         }
      }

      /// <summary>
      /// Shared Click handler of all three scope radio buttons. Any sender other than the selection
      /// set and current selection buttons counts as All.
      /// </summary>
      private void radioButtonFeatures_Click(object sender, EventArgs e)
      {
         Selections selection;
         if (sender == m_radioButtonSelectionSet)
            selection = Selections.SelectionSet;
         else if (sender == m_radioButtonCurrentSelection)
            selection = Selections.CurrentSelection;
         else
            selection = Selections.All;

         IModelPublishingFormModel.Selections = selection;

         // The set combo can be used only while the selection set scope is chosen.
         bool comboStatus = (selection == Selections.SelectionSet);
         m_comboBoxSelectionSets.Enabled = comboStatus;

         // Update storage values
         m_elementsToPublish = selection;
      }

      /// <summary>
      /// Validates the input.
      /// </summary>
      /// <returns></returns>
      private bool ValidateInput()
      {
         // Only the selection set scope has a rule: a set must be chosen, so SelectionSetID must
         // be above 0. On failure the prompt is shown and focus moves to the combo.
         bool validInput = true;

         if (IModelPublishingFormModel.Selections == Selections.SelectionSet && IModelPublishingFormModel.SelectionSetID <= 0 )
         {
            MessageBox.Show(this, TextManager.Current["ifst.ChooseASelectionSetPrompt"], FormModel.ApplicationDescription.Label);
            m_comboBoxSelectionSets.Focus();
            validInput = false;
         }
         return validInput;
      }

      /// <summary>
      /// Updates the filter icon.
      /// </summary>
      private void UpdateFilterStatusAllRows()
      {
         // j is the row index and goes up for every element. Rows without a
         // FlexTableManagerElement keep their columns as they are.
         int j = 0;
         foreach( IModelPublishingElementTypeManagerElement ielement in IModelPublishingFormModel.DomainElementTypesListViewEditorModel.Elements )
         {
            if( ielement.FlexTableManagerElement is FlexTableManagerElement )
            {
               IModelPublishingFormModel.DomainElementTypesListViewEditorModel.SetFilterFieldValue( ielement );
               IModelPublishingFormModel.DomainElementTypesListViewEditorModel.SetSelectedTablePathFieldValue( ielement );
               // Columns 1 to 3 of the row show the values set just above, so they are redrawn.
               listViewControlDomainElementTypes.RefreshListView( j, 1 );
               listViewControlDomainElementTypes.RefreshListView( j, 2 );
               listViewControlDomainElementTypes.RefreshListView( j, 3 );
            }

            j++;
         }
      }

      /// <summary>
      /// Updates the controls.
      /// </summary>
      private void UpdateControls(object element, bool clear)
      {
         // Anything that is not a FlexTableManagerElement, null included, means all properties of
         // the current element type are used. A table instead sets the filter and path values and
         // lists only that table's fields. CurrentElement must be set before calling.
         if (!(element is FlexTableManagerElement))
         {
            IModelPublishingFormModel.DomainElementTypesListViewEditorModel.HandleAllPropertiesSelection(CurrentElement);
            PopulatePropertiesListBox(null, CurrentElement.DomainElementTypeID, clear);
         }
         else
         {
            IModelPublishingFormModel.DomainElementTypesListViewEditorModel.SetFilterFieldValue(CurrentElement);
            IModelPublishingFormModel.DomainElementTypesListViewEditorModel.SetSelectedTablePathFieldValue(CurrentElement);
            PopulatePropertiesListBox((FlexTableManagerElement)element, CurrentElement.DomainElementTypeID, clear);			
         }

         // The tooltip of the filter field shows the current element's full filter text.
         m_toolTipFilter.RemoveAll();
         m_toolTipFilter.SetToolTip(fdcSelectedTableFilterFieldName.ActiveInputControl, CurrentElement.SelectedTableFilter);
         fdcTablePathFieldName.RefreshControls();
         fdcSelectedTableFilterFieldName.RefreshControls();

         if (element is FlexTableManagerElement)
         {
            // The list view is updated with the label of the chosen table.
            IModelPublishingFormModel.UpdateListView(CurrentElement, ((FlexTableManagerElement)element).Label);
         }

         // Only the current row's columns 1 to 3 are redrawn.
         listViewControlDomainElementTypes.RefreshListView(listViewControlDomainElementTypes.ListViewModel.Position, 1);
         listViewControlDomainElementTypes.RefreshListView(listViewControlDomainElementTypes.ListViewModel.Position, 2);
         listViewControlDomainElementTypes.RefreshListView(listViewControlDomainElementTypes.ListViewModel.Position, 3);
      }

      /// <summary>
      /// Populates the properties list box.
      /// </summary>
      /// <param name="element">The element.</param>
      private void PopulatePropertiesListBox(FlexTableManagerElement element, int domainElementTypeID, bool clear)
      {
         // With a table, its fields are asked for with false. Without one, the model is asked with
         // true for the fields of the given element type.
         FieldCollection fields = null;

         if (element != null)
         {
            fields = IModelPublishingFormModel.DomainElementTypesListViewEditorModel.GetSelectedTableFields( element, false, CurrentElement.DomainElementTypeID );
         }
         else
         {
            fields = IModelPublishingFormModel.DomainElementTypesListViewEditorModel.GetSelectedTableFields( element, true, domainElementTypeID );	
         }

         // If no fields come back, the properties view keeps its previous model.
         if (fields != null)
         {
            try
            {
               if( !IModelPublishingFormModel.IsMapMobilePublisher )
               {
                  // The list view is unbound before its model changes and rebound in the finally
                  // block, so it is bound again even if building the new model throws.
                  listViewControlProperties.UnbindToListViewModel();
               }

               if( !IModelPublishingFormModel.IsMapMobilePublisher )
               {
                  listViewControlProperties.ListViewModel = null;
                  listViewControlProperties.ListViewModel = IModelPublishingFormModel.NewFlexTablePropertiesListViewModel( fields, clear );
               }
               else
               {
                  flexGridControlProperties.BeginUpdate();
                  try
                  {
                     // The grid's model is replaced between BeginUpdate and EndUpdate, and
                     // EndUpdate runs even on failure.
                     flexGridControlProperties.TableModel = null;
                     flexGridControlProperties.TableModel = IModelPublishingFormModel.NewFlexTablePropertiesListViewModel( fields, clear );
                  }
                  finally
                  {
                     flexGridControlProperties.EndUpdate();
                  }
               }
            }
            finally
            {
               if( !IModelPublishingFormModel.IsMapMobilePublisher )
               {
                  listViewControlProperties.BindToListViewModel();
               }
            }
         }
      }

      /// <summary>
      /// Handles the Click event of the m_buttonReset control.
      /// </summary>
      /// <param name="sender">The source of the event.</param>
      /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
      private void m_buttonReset_Click(object sender, EventArgs e)
      {
         // Message and caption come in two versions, one for Excel export mode and one for iModel
         // publishing.
         string message = (IModelPublishingFormModel.IsFlexTableExport == ExportMode.Excel ) ? TextManager.Current["resetSettingsExportToExcel"] : TextManager.Current["resetSettings"] ;
         message = message + "\n\n" + TextManager.Current["wantToContinue"];
         string caption = (IModelPublishingFormModel.IsFlexTableExport == ExportMode.Excel ) ? TextManager.Current["resetSettingsPromptExportToExcel"] : TextManager.Current["resetSettingsPrompt"];

         // Confirm reset
         if (MessageBox.Show(message,
                             caption,
                             MessageBoxButtons.YesNo,
                             MessageBoxIcon.Information,
                             MessageBoxDefaultButton.Button2) == DialogResult.Yes)
         {
            // Button2 (No) is the default, so pressing Enter does not reset; only Yes resets all
            // properties in the model.
            IModelPublishingFormModel.ResetAllProperties();
         }
      }

      /// <summary>
      /// Initializes the properties control.
      /// </summary>
      private void InitializePropertiesControl()
      {
         // The first element type becomes current if none is yet. This assumes the list is not
         // empty.
         if (CurrentElement == null)
         {
            CurrentElement = (IModelPublishingElementTypeManagerElement)IModelPublishingFormModel.DomainElementTypesListViewEditorModel.Elements[0];
         }

         PopulatePropertiesListBox( CurrentElement.FlexTableManagerElement as FlexTableManagerElement, CurrentElement.DomainElementTypeID, false);
         // Filter and path start as the localized "none" text until UpdateDataFromSettingsFile or
         // a table choice sets them.
         CurrentElement.SelectedTableFilter = TextManager.Current["none"];
         CurrentElement.SelectedTablePath = TextManager.Current["none"];
         
         fdcTablePathFieldName.RefreshControls();
         fdcSelectedTableFilterFieldName.RefreshControls();

         // Every element type starts selected. The saved settings loaded afterwards may change
         // this.
         IModelPublishingFormModel.DomainElementTypesListViewEditorModel.SelectAll();

         m_toolTipFilter.RemoveAll();
         m_toolTipFilter.SetToolTip(fdcSelectedTableFilterFieldName.ActiveInputControl, CurrentElement.SelectedTableFilter);
      }

      /// <summary>
      /// Updates the data from settings file.
      /// </summary>
      private void UpdateDataFromSettingsFile()
      {
         // The saved settings are loaded into the model first, then copied into the controls.
         IModelPublishingFormModel.UpdateDataBasedOnUserSettings();

         fdcAvailableProperties.RefreshControls();
         IModelPublishingFormModel.DomainElementTypesListViewEditorModel.Refresh();
         m_checkBoxUseFlexTableFilters.Checked = IModelPublishingFormModel.IModelPublishingElementTypeManager.PublishBasedOnActiveFlexTableFilter;
         // Use3D is set from the saved ThreeD value too, so the model and the checkbox agree
         // before data binding starts.
         m_checkBoxPublishElementsIn3D.Checked = IModelPublishingFormModel.Use3D = IModelPublishingFormModel.IModelPublishingElementTypeManager.ThreeD;
         m_checkBoxExcludeInactiveElements.Checked = IModelPublishingFormModel.IModelPublishingElementTypeManager.ExcludeInactiveElements;
         // The scope is stored as an int and cast back. A value outside the three cases leaves the
         // scope InitializeSelectionSets chose, which is All elements.
         Selections selection = (Selections)(IModelPublishingFormModel.IModelPublishingElementTypeManager.Selections);
         switch( selection )
         {
            case Selections.All:
               
               m_radioButtonAllElements.PerformClick();
               break;
            
            case Selections.CurrentSelection:
               
               // A saved current-selection scope is used only if a selection exists now; otherwise
               // All elements stays chosen.
               if( IModelPublishingFormModel.HasSelection )
               {
                  m_radioButtonCurrentSelection.PerformClick();
               }
               
               break;
            
            case Selections.SelectionSet:
               
               m_radioButtonSelectionSet.PerformClick();
               // The saved set name is looked up by text. UpdateSelectionSet falls back to All
               // elements when no item matches.
               UpdateSelectionSet(IModelPublishingFormModel.IModelPublishingElementTypeManager.SelectionSetName);
               break;
         }        

         UpdateFilterStatusAllRows();
         // Needs CurrentElement, which InitializePropertiesControl has set before this runs.
         UpdateControls(CurrentElement.FlexTableManagerElement, false);
      }

      private void UpdateSelectionSet(string selectionSetName)
      {
         // The comparison ignores case and does not stop at a match, so when several items match,
         // the last one stays selected.
         for (int i = 0; i < m_comboBoxSelectionSets.Items.Count; i++)
         {
            if (String.Compare(m_comboBoxSelectionSets.Items[i].ToString().ToString(CultureInfo.InvariantCulture), selectionSetName, true, CultureInfo.InvariantCulture) == 0)
               m_comboBoxSelectionSets.SelectedItem = m_comboBoxSelectionSets.Items[i];
         }
         // If no item matched, including when the combo is empty, the scope goes back to All
         // elements.
         if (m_comboBoxSelectionSets.SelectedItem == null)
         {
            m_radioButtonAllElements.PerformClick();
         }  
      }
      /// <summary>
      /// Column 0 gets no extra items. Other columns gain Select all and Unselect all attributes
      /// entries.
      /// </summary>
      private void flexGridControlProperties_FlexGridColumnMenuRequested( object aobject, FlexGridColumnMenuEventArgs e )
      {
         if( e.Column > 0 )
         {
            e.ContextMenuStrip.Items.Add( new ToolStripMenuItem( TextManager.Current[ "SelectAllAttributes" ], null, new EventHandler( SelectAllAttributes_Click ) ) );
            e.ContextMenuStrip.Items.Add( new ToolStripMenuItem( TextManager.Current[ "UnselectAllAttributes" ], null, new EventHandler( UnselectAllAttributes_Click ) ) );
         }
      }

      private void SelectAllAttributes_Click( object sender, EventArgs e )
      {
         // The model change runs between BeginUpdate and EndUpdate, and the grid is fully
         // refreshed even if the change throws.
         flexGridControlProperties.BeginUpdate();
         try
         {
            ( flexGridControlProperties.TableModel as IModelPublishingSelectedFlexTablePropertiesListViewEditorModel ).SelectAllAttributes();
         }
         finally
         {
            flexGridControlProperties.EndUpdate();
            flexGridControlProperties.FullRefresh();
         }
      }

      private void UnselectAllAttributes_Click( object sender, EventArgs e )
      {
         // Mirror of SelectAllAttributes_Click that clears every attribute instead.
         flexGridControlProperties.BeginUpdate();
         try
         {
            ( flexGridControlProperties.TableModel as IModelPublishingSelectedFlexTablePropertiesListViewEditorModel ).UnselectAllAttributes();
         }
         finally
         {
            flexGridControlProperties.EndUpdate();
            flexGridControlProperties.FullRefresh();
         }
      }

      /// <summary>
      /// Parses the chosen format the same way as in InitializeBindings and passes it to
      /// UpdateUIForExportType.
      /// </summary>
      private void comboBoxExportType_SelectedValueChanged( object sender, EventArgs e )
      {
         ExportType type = (ExportType)Enum.Parse( typeof( ExportType ), m_comboBoxExportType.SelectedValue.ToString() );
         UpdateUIForExportType( type );
      }

      private void UpdateUIForExportType(ExportType type)
      {
         // At the moment, no GUI updates.
      }
      #endregion //end Methods

      #region Form Model
      /// <summary>
      /// Null until InitializePropertiesControl or a row change sets it. Most handlers fall back to
      /// the first element type when it is null.
      /// </summary>
      private IModelPublishingElementTypeManagerElement CurrentElement
      {
         get
         {
            return m_currentElement;
         }
         set
         {
            m_currentElement = value;
         }
      }

      /// <summary>
      /// A typed view of the base FormModel, cast on each access. It fails if the form was built
      /// with another model type.
      /// </summary>
      private IModelPublishingFormModel IModelPublishingFormModel
      {
         get
         {
            return (IModelPublishingFormModel)FormModel;
         }
      }
      #endregion

      #region Windows Form Designer generated code
      protected override void Dispose( bool disposing )
      {
         // components holds the tooltip and the image list from InitializeVisually, so both are
         // disposed here.
         if( disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose( disposing );
      }

      /// <summary>
      /// Creates and lays out the controls from resources and wires the Click, combo, menu and
      /// selection-set handlers. All elements starts checked, and both properties views share
      /// groupBoxProperties; InitializeBindings shows only one of them.
      /// </summary>
      private void InitializeComponent()
      {
         components = new System.ComponentModel.Container();
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IModelPublishingForm));
         groupBoxProperties = new System.Windows.Forms.GroupBox();
         m_buttonFlexTableChooser = new System.Windows.Forms.Button();
         fdcSelectedTableFilterFieldName = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         fdcTablePathFieldName = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         fdcAvailableProperties = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         m_buttonReset = new System.Windows.Forms.Button();
         label3 = new System.Windows.Forms.Label();
         listViewControlDomainElementTypes = new Syrofen.Framework.Windows.Forms.Components.ListViewControlEx();
         flexGridControlProperties = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
         listViewControlProperties = new Syrofen.Framework.Windows.Forms.Components.ListViewControlEx();
         groupBoxElementSelection = new System.Windows.Forms.GroupBox();
         m_checkBoxExcludeInactiveElements = new System.Windows.Forms.CheckBox();
         m_checkBoxUseFlexTableFilters = new System.Windows.Forms.CheckBox();
         m_comboBoxSelectionSets = new System.Windows.Forms.ComboBox();
         m_radioButtonSelectionSet = new System.Windows.Forms.RadioButton();
         m_radioButtonCurrentSelection = new System.Windows.Forms.RadioButton();
         m_radioButtonAllElements = new System.Windows.Forms.RadioButton();
         groupBoxGeometries = new System.Windows.Forms.GroupBox();
         m_checkBoxPublishElementsIn3D = new System.Windows.Forms.CheckBox();
         m_buttonHelp = new System.Windows.Forms.Button();
         m_buttonClose = new System.Windows.Forms.Button();
         m_buttonOK = new System.Windows.Forms.Button();
         m_toolTipFilter = new System.Windows.Forms.ToolTip(components);
         checkBoxPublishToPersonalPortal = new System.Windows.Forms.CheckBox();
         m_comboBoxExportType = new System.Windows.Forms.ComboBox();
         m_labelFormat = new System.Windows.Forms.Label();
         groupBoxProperties.SuspendLayout();
         groupBoxElementSelection.SuspendLayout();
         groupBoxGeometries.SuspendLayout();
         this.SuspendLayout();
         // 
         // groupBoxProperties
         // 
         resources.ApplyResources(groupBoxProperties, "groupBoxProperties");
         groupBoxProperties.Controls.Add(m_buttonFlexTableChooser);
         groupBoxProperties.Controls.Add(fdcSelectedTableFilterFieldName);
         groupBoxProperties.Controls.Add(fdcTablePathFieldName);
         groupBoxProperties.Controls.Add(fdcAvailableProperties);
         groupBoxProperties.Controls.Add(m_buttonReset);
         groupBoxProperties.Controls.Add(label3);
         groupBoxProperties.Controls.Add(listViewControlDomainElementTypes);
         groupBoxProperties.Controls.Add(flexGridControlProperties);
         groupBoxProperties.Controls.Add(listViewControlProperties);
         groupBoxProperties.Name = "groupBoxProperties";
         groupBoxProperties.TabStop = false;
         // 
         // m_buttonFlexTableChooser
         // 
         resources.ApplyResources(m_buttonFlexTableChooser, "m_buttonFlexTableChooser");
         m_buttonFlexTableChooser.Name = "m_buttonFlexTableChooser";
         m_buttonFlexTableChooser.UseVisualStyleBackColor = true;
         m_buttonFlexTableChooser.Click += new System.EventHandler(m_buttonFlexTableChooser_Click);
         // 
         // fdcSelectedTableFilterFieldName
         // 
         resources.ApplyResources(fdcSelectedTableFilterFieldName, "fdcSelectedTableFilterFieldName");
         fdcSelectedTableFilterFieldName.ControlWidthPercent = 67;
         fdcSelectedTableFilterFieldName.FieldDefinition = null;
         fdcSelectedTableFilterFieldName.FieldDefinitionName = null;
         fdcSelectedTableFilterFieldName.InputBackColor = System.Drawing.Color.Empty;
         fdcSelectedTableFilterFieldName.LabelWidthPercent = 33;
         fdcSelectedTableFilterFieldName.ManualSizing = true;
         fdcSelectedTableFilterFieldName.Name = "fdcSelectedTableFilterFieldName";
         fdcSelectedTableFilterFieldName.OverrideExtraEdit2Button = true;
         fdcSelectedTableFilterFieldName.OverrideExtraEditButton = true;
         fdcSelectedTableFilterFieldName.ReadOnlyDelegate = null;
         helpProviderSyrofenForm.SetShowHelp(fdcSelectedTableFilterFieldName, (bool)resources.GetObject("fdcSelectedTableFilterFieldName.ShowHelp"));
         fdcSelectedTableFilterFieldName.SupportsTooltips = false;
         fdcSelectedTableFilterFieldName.TooltipAutoPopDelay = 0;
         fdcSelectedTableFilterFieldName.UnitWidth = 0;
         fdcSelectedTableFilterFieldName.UseDropdownButton = false;
         fdcSelectedTableFilterFieldName.UseExtraEditButton2 = false;
         // 
         // fdcTablePathFieldName
         // 
         resources.ApplyResources(fdcTablePathFieldName, "fdcTablePathFieldName");
         fdcTablePathFieldName.ControlWidthPercent = 67;
         fdcTablePathFieldName.FieldDefinition = null;
         fdcTablePathFieldName.FieldDefinitionName = null;
         fdcTablePathFieldName.InputBackColor = System.Drawing.Color.Empty;
         fdcTablePathFieldName.LabelWidthPercent = 33;
         fdcTablePathFieldName.ManualSizing = true;
         fdcTablePathFieldName.Name = "fdcTablePathFieldName";
         fdcTablePathFieldName.OverrideExtraEdit2Button = true;
         fdcTablePathFieldName.OverrideExtraEditButton = true;
         fdcTablePathFieldName.ReadOnlyDelegate = null;
         helpProviderSyrofenForm.SetShowHelp(fdcTablePathFieldName, (bool)resources.GetObject("fdcTablePathFieldName.ShowHelp"));
         fdcTablePathFieldName.SupportsTooltips = false;
         fdcTablePathFieldName.TooltipAutoPopDelay = 0;
         fdcTablePathFieldName.UnitWidth = 0;
         fdcTablePathFieldName.UseDropdownButton = false;
         fdcTablePathFieldName.UseExtraEditButton2 = false;
         // 
         // fdcAvailableProperties
         // 
         resources.ApplyResources(fdcAvailableProperties, "fdcAvailableProperties");
         fdcAvailableProperties.ControlWidthPercent = 67;
         fdcAvailableProperties.FieldDefinition = null;
         fdcAvailableProperties.FieldDefinitionName = null;
         fdcAvailableProperties.InputBackColor = System.Drawing.Color.Empty;
         fdcAvailableProperties.LabelWidthPercent = 33;
         fdcAvailableProperties.ManualSizing = true;
         fdcAvailableProperties.Name = "fdcAvailableProperties";
         fdcAvailableProperties.OverrideExtraEdit2Button = true;
         fdcAvailableProperties.OverrideExtraEditButton = true;
         fdcAvailableProperties.ReadOnlyDelegate = null;
         helpProviderSyrofenForm.SetShowHelp(fdcAvailableProperties, (bool)resources.GetObject("fdcAvailableProperties.ShowHelp"));
         fdcAvailableProperties.SupportsTooltips = false;
         fdcAvailableProperties.TooltipAutoPopDelay = 0;
         fdcAvailableProperties.UnitWidth = 26;
         fdcAvailableProperties.UseDropdownButton = false;
         fdcAvailableProperties.UseExtraEditButton2 = false;
         fdcAvailableProperties.ComboSelectionCommitted += new ComboSelectionCommittedHandler(fdcAvailableProperties_ComboSelectionCommitted);
         // 
         // m_buttonReset
         // 
         resources.ApplyResources(m_buttonReset, "m_buttonReset");
         m_buttonReset.Name = "m_buttonReset";
         m_buttonReset.UseVisualStyleBackColor = true;
         m_buttonReset.Click += new System.EventHandler(m_buttonReset_Click);
         // 
         // label3
         // 
         resources.ApplyResources(label3, "label3");
         label3.Name = "label3";
         // 
         // listViewControlDomainElementTypes
         // 
         resources.ApplyResources(listViewControlDomainElementTypes, "listViewControlDomainElementTypes");
         listViewControlDomainElementTypes.BackColor = System.Drawing.SystemColors.Window;
         listViewControlDomainElementTypes.CanEditDelegate = null;
         listViewControlDomainElementTypes.IncludeEditContextMenuItem = true;
         listViewControlDomainElementTypes.ListViewLargeImageList = null;
         listViewControlDomainElementTypes.ListViewModel = null;
         listViewControlDomainElementTypes.ListViewSmallImageList = null;
         listViewControlDomainElementTypes.Name = "listViewControlDomainElementTypes";
         listViewControlDomainElementTypes.OverrideDoubleClick = false;
         listViewControlDomainElementTypes.Position = -1;
         helpProviderSyrofenForm.SetShowHelp(listViewControlDomainElementTypes, (bool)resources.GetObject("listViewControlDomainElementTypes.ShowHelp"));
         listViewControlDomainElementTypes.MenuRequested += new ListViewControlMenuRequestedHandler(listViewControlDomainElementTypes_MenuRequested);
         // 
         // flexGridControlProperties
         // 
         flexGridControlProperties.AllowGlobalEdit = true;
         flexGridControlProperties.AllowQueryBasedFiltering = false;
         resources.ApplyResources(flexGridControlProperties, "flexGridControlProperties");
         flexGridControlProperties.ApplicationModel = null;
         flexGridControlProperties.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
         flexGridControlProperties.CausesValidation = false;
         flexGridControlProperties.IsDockingWindow = false;
         flexGridControlProperties.ListViewMode = false;
         flexGridControlProperties.Name = "flexGridControlProperties";
         flexGridControlProperties.QueryModelingElementType = ModelingElementType.DomainElement;
         flexGridControlProperties.RefreshAfterGlobalEdit = false;
         flexGridControlProperties.SupportsColumnTooltips = false;
         flexGridControlProperties.TableModel = null;
         flexGridControlProperties.FlexGridColumnMenuRequested += new FlexGridColumnMenuRequestedHandler(flexGridControlProperties_FlexGridColumnMenuRequested);
         // 
         // listViewControlProperties
         // 
         resources.ApplyResources(listViewControlProperties, "listViewControlProperties");
         listViewControlProperties.BackColor = System.Drawing.SystemColors.Window;
         listViewControlProperties.CanEditDelegate = null;
         listViewControlProperties.IncludeEditContextMenuItem = true;
         listViewControlProperties.ListViewLargeImageList = null;
         listViewControlProperties.ListViewModel = null;
         listViewControlProperties.ListViewSmallImageList = null;
         listViewControlProperties.Name = "listViewControlProperties";
         listViewControlProperties.OverrideDoubleClick = false;
         listViewControlProperties.Position = -1;
         // 
         // groupBoxElementSelection
         // 
         resources.ApplyResources(groupBoxElementSelection, "groupBoxElementSelection");
         groupBoxElementSelection.Controls.Add(m_checkBoxExcludeInactiveElements);
         groupBoxElementSelection.Controls.Add(m_checkBoxUseFlexTableFilters);
         groupBoxElementSelection.Controls.Add(m_comboBoxSelectionSets);
         groupBoxElementSelection.Controls.Add(m_radioButtonSelectionSet);
         groupBoxElementSelection.Controls.Add(m_radioButtonCurrentSelection);
         groupBoxElementSelection.Controls.Add(m_radioButtonAllElements);
         groupBoxElementSelection.Name = "groupBoxElementSelection";
         groupBoxElementSelection.TabStop = false;
         // 
         // m_checkBoxExcludeInactiveElements
         // 
         resources.ApplyResources(m_checkBoxExcludeInactiveElements, "m_checkBoxExcludeInactiveElements");
         m_checkBoxExcludeInactiveElements.Name = "m_checkBoxExcludeInactiveElements";
         m_checkBoxExcludeInactiveElements.UseVisualStyleBackColor = true;
         // 
         // m_checkBoxUseFlexTableFilters
         // 
         resources.ApplyResources(m_checkBoxUseFlexTableFilters, "m_checkBoxUseFlexTableFilters");
         m_checkBoxUseFlexTableFilters.Name = "m_checkBoxUseFlexTableFilters";
         m_checkBoxUseFlexTableFilters.UseVisualStyleBackColor = true;
         // 
         // m_comboBoxSelectionSets
         // 
         m_comboBoxSelectionSets.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         m_comboBoxSelectionSets.FormattingEnabled = true;
         resources.ApplyResources(m_comboBoxSelectionSets, "m_comboBoxSelectionSets");
         m_comboBoxSelectionSets.Name = "m_comboBoxSelectionSets";
         m_comboBoxSelectionSets.SelectedIndexChanged += new System.EventHandler(m_comboBoxSelectionSets_SelectedIndexChanged);
         // 
         // m_radioButtonSelectionSet
         // 
         resources.ApplyResources(m_radioButtonSelectionSet, "m_radioButtonSelectionSet");
         m_radioButtonSelectionSet.Name = "m_radioButtonSelectionSet";
         m_radioButtonSelectionSet.TabStop = true;
         m_radioButtonSelectionSet.UseVisualStyleBackColor = true;
         m_radioButtonSelectionSet.Click += new System.EventHandler(radioButtonFeatures_Click);
         // 
         // m_radioButtonCurrentSelection
         // 
         resources.ApplyResources(m_radioButtonCurrentSelection, "m_radioButtonCurrentSelection");
         m_radioButtonCurrentSelection.Name = "m_radioButtonCurrentSelection";
         m_radioButtonCurrentSelection.TabStop = true;
         m_radioButtonCurrentSelection.UseVisualStyleBackColor = true;
         m_radioButtonCurrentSelection.Click += new System.EventHandler(radioButtonFeatures_Click);
         // 
         // m_radioButtonAllElements
         // 
         resources.ApplyResources(m_radioButtonAllElements, "m_radioButtonAllElements");
         m_radioButtonAllElements.Checked = true;
         m_radioButtonAllElements.Name = "m_radioButtonAllElements";
         m_radioButtonAllElements.TabStop = true;
         m_radioButtonAllElements.UseVisualStyleBackColor = true;
         m_radioButtonAllElements.Click += new System.EventHandler(radioButtonFeatures_Click);
         // 
         // groupBoxGeometries
         // 
         resources.ApplyResources(groupBoxGeometries, "groupBoxGeometries");
         groupBoxGeometries.Controls.Add(m_checkBoxPublishElementsIn3D);
         groupBoxGeometries.Name = "groupBoxGeometries";
         groupBoxGeometries.TabStop = false;
         // 
         // m_checkBoxPublishElementsIn3D
         // 
         resources.ApplyResources(m_checkBoxPublishElementsIn3D, "m_checkBoxPublishElementsIn3D");
         m_checkBoxPublishElementsIn3D.Name = "m_checkBoxPublishElementsIn3D";
         helpProviderSyrofenForm.SetShowHelp(m_checkBoxPublishElementsIn3D, (bool)resources.GetObject("m_checkBoxPublishElementsIn3D.ShowHelp"));
         m_checkBoxPublishElementsIn3D.UseVisualStyleBackColor = true;
         // 
         // m_buttonHelp
         // 
         resources.ApplyResources(m_buttonHelp, "m_buttonHelp");
         m_buttonHelp.Name = "m_buttonHelp";
         m_buttonHelp.UseVisualStyleBackColor = true;
         // 
         // m_buttonClose
         // 
         resources.ApplyResources(m_buttonClose, "m_buttonClose");
         m_buttonClose.Name = "m_buttonClose";
         m_buttonClose.UseVisualStyleBackColor = true;
         m_buttonClose.Click += new System.EventHandler(m_buttonCancel_Click);
         // 
         // m_buttonOK
         // 
         resources.ApplyResources(m_buttonOK, "m_buttonOK");
         m_buttonOK.Name = "m_buttonOK";
         m_buttonOK.UseVisualStyleBackColor = true;
         m_buttonOK.Click += new System.EventHandler(m_buttonOK_Click);
         // 
         // checkBoxPublishToPersonalPortal
         // 
         resources.ApplyResources(checkBoxPublishToPersonalPortal, "checkBoxPublishToPersonalPortal");
         checkBoxPublishToPersonalPortal.Name = "checkBoxPublishToPersonalPortal";
         checkBoxPublishToPersonalPortal.UseVisualStyleBackColor = true;
         // 
         // m_comboBoxExportType
         // 
         m_comboBoxExportType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         m_comboBoxExportType.FormattingEnabled = true;
         resources.ApplyResources(m_comboBoxExportType, "m_comboBoxExportType");
         m_comboBoxExportType.Name = "m_comboBoxExportType";
         // 
         // m_labelFormat
         // 
         resources.ApplyResources(m_labelFormat, "m_labelFormat");
         m_labelFormat.Name = "m_labelFormat";
         // 
         // IModelPublishingForm
         // 
         resources.ApplyResources(this, "$this");
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.Controls.Add(m_labelFormat);
         this.Controls.Add(m_comboBoxExportType);
         this.Controls.Add(checkBoxPublishToPersonalPortal);
         this.Controls.Add(m_buttonOK);
         this.Controls.Add(m_buttonClose);
         this.Controls.Add(m_buttonHelp);
         this.Controls.Add(groupBoxGeometries);
         this.Controls.Add(groupBoxElementSelection);
         this.Controls.Add(groupBoxProperties);
         this.MaximizeBox = false;
         this.MinimizeBox = false;
         this.Name = "IModelPublishingForm";
         helpProviderSyrofenForm.SetShowHelp(this, (bool)resources.GetObject("$this.ShowHelp"));
         this.ShowIcon = false;
         this.ShowInTaskbar = false;
         groupBoxProperties.ResumeLayout(false);
         groupBoxProperties.PerformLayout();
         groupBoxElementSelection.ResumeLayout(false);
         groupBoxElementSelection.PerformLayout();
         groupBoxGeometries.ResumeLayout(false);
         groupBoxGeometries.PerformLayout();
         this.ResumeLayout(false);
         this.PerformLayout();
      }
      #endregion
   }
}
