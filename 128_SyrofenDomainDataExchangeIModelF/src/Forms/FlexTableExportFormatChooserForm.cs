/*
 * Lets the user pick an ExportType and a target path for flex table export, and closes with
 * DialogResult.OK only after a test export succeeds. InitializeBindings fills the combo box from
 * the enum, and UpdateUIForExportType switches the text box between a read-only Excel file path
 * and an editable CSV folder. Each is seeded from the path stored in the model or from
 * FallBackFilepath. The handlers write the chosen type and paths into
 * FlexTableExportFormatChooserFormModel. On OK, the ActionFactory supplies a testable export
 * action, and any exception it throws becomes a warning that keeps the form open.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Syrofen.Framework.Application;
using Syrofen.Domain.DataExchange.IModel.Forms.Application;
using Syrofen.Domain.DataExchange.IModel.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Grid.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.ProjectWiseFacade;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataExchange.IModel.Forms.Forms
{
    public partial class FlexTableExportFormatChooserForm : SyrofenForm
    {
        #region Fields

        private IApplicationModel m_applicationModel;
        /// <summary>
        /// These are COM error codes compared with COMException.ErrorCode in buttonOk_Click to
        /// choose the warning text after a failed Excel test export.
        /// </summary>
        private const int REGDB_E_CLASSNOTREG = -2147221164;
        private const int INSUFFICIENT_PERMISSIONS = -2146827284;
        /// <summary>
        /// Element type names passed as the first argument when the CSV export action is built.
        /// </summary>
        private List<string> m_elementTypeList;

        #endregion//Fields


        public FlexTableExportFormatChooserForm( SyrofenFormModel formModel, IApplicationModel applicationModel, List<string> elementTypeList ) : base( formModel )
        {
            InitializeComponent();
            m_applicationModel = applicationModel;
            m_elementTypeList = elementTypeList;
        }

        protected override void InitializeText()
        {
            Text = TextManager.Current["ExportFormatChooserFormTitle"];
            m_buttonFolderChooser.Text = TextManager.Current["ellipsis"];
            m_buttonOk.Text = TextManager.Current["buttonOk"];
            m_labelFormat.Text = TextManager.Current["labelFormat"];
            // Shows the folder part of FallBackFilepath; UpdateUIForExportType replaces this text
            // whenever an export type is applied.
            m_textboxFilename.Text = Path.GetDirectoryName( FlexTableExportFormatChooserFormModel.FallBackFilepath );
        }

        protected override void InitializeEvents()
        {
            m_buttonOk.Click += new EventHandler(buttonOk_Click);
            m_buttonFolderChooser.Click += new EventHandler(buttonFolderChooser_Click);
            m_comboBoxExportType.SelectedValueChanged += new EventHandler(comboBoxExportType_SelectedValueChanged);
            // Typed text reaches the model only when the box loses focus, and
            // UpdateFormModelFilePath stores it only for CSV.
            m_textboxFilename.LostFocus += new EventHandler(UpdateFormModelFilePath);

        }

        protected override void InitializeBindings()
        {   
            // Binding the enum values makes SelectedValue an ExportType, which every handler turns
            // back into the enum through ToString() and Enum.Parse. The binding preselects the
            // first value, and the next line applies the UI for it immediately.
            m_comboBoxExportType.DataSource = Enum.GetValues( typeof( ExportType ) );
            UpdateUIForExportType( (ExportType)Enum.Parse( typeof(ExportType), m_comboBoxExportType.SelectedValue.ToString() ) );
            base.InitializeBindings();
        }
        
        /// <summary>
        /// The Excel path is not taken from typing here; only the save prompt or the fallback in
        /// UpdateUIForExportType set ExcelFilePath.
        /// </summary>
        private void UpdateFormModelFilePath( object sender, EventArgs e )
        {
            if( (ExportType)Enum.Parse( typeof(ExportType), m_comboBoxExportType.SelectedValue.ToString() ) == ExportType.CommaDelimitedFile )
            {
                FlexTableExportFormatChooserFormModel.CSVFilePath = m_textboxFilename.Text;
            }
        }

        /// <summary>
        /// If parsing the selection fails, the method warns but continues with whatever
        /// FlexTableExportType the model already holds. For CSV, the text must be an existing
        /// folder and a CSV test export must pass before CSVFilePath is stored. For Excel, a test
        /// export to the path must pass. Any failure warns and returns without setting
        /// DialogResult.
        /// </summary>
        private void buttonOk_Click( object sender, EventArgs e )
        {   
            try
            {
                FlexTableExportFormatChooserFormModel.FlexTableExportType = (ExportType)Enum.Parse( typeof( ExportType ), m_comboBoxExportType.SelectedValue.ToString() );
            }
            catch
            {
                MessageBoxLibrary.ShowWarning( TextManager.Current["errorParsingEnum"], FormModel.ApplicationDescription.LabelShort );
            }

            string folder = m_textboxFilename.Text;

            if( FlexTableExportFormatChooserFormModel.FlexTableExportType == ExportType.CommaDelimitedFile )
            {
                if( !Directory.Exists( folder ) )
                {
                    MessageBoxLibrary.ShowWarning( TextManager.Current["invalidPath"], FormModel.ApplicationDescription.LabelShort );
                    return;
                }
                
                
                // The factory receives the element type list and the folder in an object array.
                // The cast throws InvalidCastException if the returned action does not implement
                // ITestableExportAction.
                ITestableExportAction csvExportAction = (ITestableExportAction)ApplicationModel.GetActionFactory<ActionFactory>().GetCSVExportAction(new object[] { m_elementTypeList, folder });
                try
                {
                    csvExportAction.TestExport();
                    FlexTableExportFormatChooserFormModel.CSVFilePath = folder;
                }
                catch( Exception ex )
                {
                    MessageBoxLibrary.ShowWarning( ex.Message, FormModel.ApplicationDescription.LabelShort );
                    return;
                }
            }

            if( FlexTableExportFormatChooserFormModel.FlexTableExportType == ExportType.Excel )
            {
                // The Excel test gets null where the CSV action gets the element list, with the
                // file path as the second argument.
                ITestableExportAction excelExportAction = (ITestableExportAction)ApplicationModel.GetActionFactory<ActionFactory>().GetExcelExportAction( new object[] { null, folder } );

                try
                {
                    excelExportAction.TestExport();
                }
                catch( Exception ex )
                {
                    // File Not Found Exception hardcore catch for Excel 2007 or later missing 
                    if( ex is FileNotFoundException )
                    {
                        MessageBoxLibrary.ShowWarning( TextManager.Current["missingExcel2007OrLater"], FormModel.ApplicationDescription.LabelShort );
                    }
                    else if( ex is COMException )
                    {   
                        // Manifest (Activator) COM Exception code for Excel 2007 or Later missing if install via App V
                        if( ( ex as COMException ).ErrorCode == REGDB_E_CLASSNOTREG )
                        {
                            // REGDB_E_CLASSNOTREG gets the same missing-Excel warning as
                            // FileNotFoundException.
                            MessageBoxLibrary.ShowWarning( TextManager.Current["missingExcel2007OrLater"], FormModel.ApplicationDescription.LabelShort );
                            return;
                        }
                        else
                        {
                            // Other COM errors show their own message, with the permissions hint
                            // appended when the code equals INSUFFICIENT_PERMISSIONS.
                            string message = ex.Message;
                            // Security Exception
                            if( ( ex as COMException ).ErrorCode == INSUFFICIENT_PERMISSIONS )
                            {
                                message += "\n" + TextManager.Current["appendEnsurePermissions"];
                            }

                            MessageBoxLibrary.ShowWarning( message, FormModel.ApplicationDescription.LabelShort );
                        }
                    }
                    else
                    {
                        MessageBoxLibrary.ShowWarning( ex.Message, FormModel.ApplicationDescription.LabelShort );
                    }

                    // Every failed Excel test returns without DialogResult.OK, so the user can
                    // change the path or type and press OK again.
                    return;
                }

            }
            // Reached once the selected type's test has passed, or directly for any type other
            // than CSV or Excel.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void buttonFolderChooser_Click( object sender, EventArgs e )
        {
            // For CSV, a folder picker fills both the text box and CSVFilePath at once. For Excel,
            // a save prompt runs with ExcelPopulatePathTextBox as its callback.
            ExportType exportType = (ExportType)Enum.Parse( typeof( ExportType ), m_comboBoxExportType.SelectedValue.ToString() );
            if( exportType == ExportType.CommaDelimitedFile )
            {
                var result = m_folderBrowserDialog.ShowDialog();
                if( result == DialogResult.OK )
                {
                    m_textboxFilename.Text = m_folderBrowserDialog.SelectedPath;
                    FlexTableExportFormatChooserFormModel.CSVFilePath = m_folderBrowserDialog.SelectedPath;
                }
            }

            if( exportType == ExportType.Excel )
            {
                // ParentForm is passed as the owner, and ExcelPopulatePathTextBox is the callback
                // that writes the filename into the read-only box and into ExcelFilePath.
                NewExcelExportToFileSaveDialog().ShowPrompt( ParentForm, ExcelPopulatePathTextBox, new Syrofen.ProjectWiseFacade.SaveOptions() );
            }
        }

        private void comboBoxExportType_SelectedValueChanged( object sender, EventArgs e )
        {
            ExportType exportType = (ExportType)Enum.Parse( typeof( ExportType ), m_comboBoxExportType.SelectedValue.ToString() );
            UpdateUIForExportType( exportType );
        }

        /// <summary>
        /// Builds a fresh prompt on each click, limited to .xlsx workbooks, with the dialog title
        /// taken from TextManager.
        /// </summary>
        private SaveFileWrapper NewExcelExportToFileSaveDialog()
        {
            var saveFile = new SaveFileWrapper();
            saveFile.AddExtension = true;
            saveFile.CheckFileExists = false;
            saveFile.CheckPathExists = true;
            saveFile.CreatePrompt = false;
            saveFile.DefaultExt = "xlsx";
            saveFile.Filter = "Excel Workbook (*.xlsx)|*.xlsx";
            saveFile.OverwritePrompt = true;
            saveFile.ShowHelp = false;
            saveFile.Title = TextManager.Current["flexTableExportTitle"];
            return saveFile;
        }

        /// <summary>
        /// Populate textbox with selected file from the saveFile dialog
        /// </summary>
        private bool ExcelPopulatePathTextBox( ref string filename, object param, SaveOptions options )
        {
            m_textboxFilename.Text = filename;
            FlexTableExportFormatChooserFormModel.ExcelFilePath = filename;
            return true;
        }

        /// <summary>
        /// For Excel, a stored ExcelFilePath is kept only if it is non-empty and ends in ".xlsx", a
        /// case-sensitive check, so "a.XLSX" is replaced. Otherwise FallBackFilepath with its
        /// extension changed is shown and stored, for example D:\Work\net.dat becomes
        /// D:\Work\net.xlsx. For CSV, a stored folder is kept only if it exists; otherwise the
        /// fallback's folder D:\Work is shown and stored.
        /// </summary>
        private void UpdateUIForExportType( ExportType type )
        {
            if ( type == ExportType.Excel )
            {
                m_textboxFilename.ReadOnly = true;
                m_labelFilename.Text = TextManager.Current["labelFilename"];

                if( FlexTableExportFormatChooserFormModel.ExcelFilePath != "" && FlexTableExportFormatChooserFormModel.ExcelFilePath != null && FlexTableExportFormatChooserFormModel.ExcelFilePath.EndsWith( ".xlsx" ) )
                {
                    m_textboxFilename.Text = FlexTableExportFormatChooserFormModel.ExcelFilePath;
                }
                else
                {   
                    m_textboxFilename.Text = Path.ChangeExtension( FlexTableExportFormatChooserFormModel.FallBackFilepath, ".xlsx" );
                    FlexTableExportFormatChooserFormModel.ExcelFilePath = m_textboxFilename.Text;
                }
                // Returning here stops the editable CSV setup below from overriding the Excel
                // state.
                return;
            }
            
            m_textboxFilename.ReadOnly = false;
            m_labelFilename.Text = TextManager.Current["labelFolder"];
            if( FlexTableExportFormatChooserFormModel.CSVFilePath != "" && FlexTableExportFormatChooserFormModel.CSVFilePath != null && Directory.Exists( FlexTableExportFormatChooserFormModel.CSVFilePath ) )
            {   
                m_textboxFilename.Text = FlexTableExportFormatChooserFormModel.CSVFilePath;
            }
            else
            {
                m_textboxFilename.Text = Path.GetDirectoryName( FlexTableExportFormatChooserFormModel.FallBackFilepath );
                FlexTableExportFormatChooserFormModel.CSVFilePath = m_textboxFilename.Text;
            }
        }

        /// <summary>
        /// The as-cast yields null when FormModel has another type, so every member access through
        /// this property would then throw NullReferenceException.
        /// </summary>
        private FlexTableExportFormatChooserFormModel FlexTableExportFormatChooserFormModel { get { return FormModel as FlexTableExportFormatChooserFormModel; } }

        private IApplicationModel ApplicationModel { get { return m_applicationModel; } }
    }

}
