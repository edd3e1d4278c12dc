namespace Syrofen.DesignStandards.Forms.Application
{
    #region Using Directives

    using System;
    using System.Text;
    using System.Windows.Forms;
    using System.IO;

    using Syrofen.Domain;
    using Syrofen.Framework.Adapting;
    using Syrofen.Framework.Application;
    using Syrofen.Framework.Windows.Forms.Forms;
    using Syrofen.Framework.Support;
    using Syrofen.Framework.Windows.Forms.XtraReports;
    using Syrofen.Framework.Windows.Forms.XtraReports.Support;
    using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
    using Syrofen.Framework.Windows.Forms.Support;
    using Syrofen.Support.Library;
    using Syrofen.Support.Support;
    using Syrofen.DesignStandards.Forms.EditorModel;

    #endregion

    /// <summary>
    /// Dynamic content for DesignStandardMessagesUserControl.
    /// </summary>
    public class DesignStandardMessagesUserControlModel :
                              SyrofenDockingUserControlModel
    {
        private DesignStandardsMessageListViewEditorModel m_editorModel;

        #region Member Variables

        /// <summary>
        /// delegate to access text width.
        /// </summary>
        private object m_measureStringDelegate;

        #endregion



        /// <summary>
        /// constructor to create container control model.
        /// Calls the base constructor with appropriate parameters.
        /// </summary>
        /// <param name="aaplicationmodel">Incoming application model.</param>
        public DesignStandardMessagesUserControlModel(IProjectApplicationModel aaplicationmodel)
          : base("DesignStandardMessagesUserControlModel", aaplicationmodel)
        {
        }

        #region Methods

        /// <summary>
        /// Gets the ID of the Item at the specified index.
        /// </summary>
        /// <param name="aintIndex">0 based row index.</param>
        /// <returns>The ID of the Item at the specified index.</returns>
        public int MessageElementId(int aintIndex)
        {
            // Row index is resolved against the current sorted and filtered view of the lazily
            // created editor model.
            return DesignStandardsMessagesEditorModel.MessageElementId(aintIndex);
        }

        /// <summary>
        /// Determines if the Domain Element Type is selected.
        /// </summary>
        /// <returns>True if Domain Element Type is selected. False otherwise.</returns>
        public bool IsDomainElementTypeSelected()
        {
            IDomainProject project = ProjectApplicationModel.ProjectManager.CurrentProject as IDomainProject;

            if (project != null && project.DomainDataSet != null)
            {
                // Uses the grid's current row position; an element id of zero or less means the
                // row has no model element.
                int ElementId = MessageElementId(DesignStandardsMessagesEditorModel.Position);
                if (ElementId > 0 && project.DomainDataSet.Exists(ElementId))
                {
                    // Only pipes count as a selected domain element type; every other element type
                    // gives false.
                    return project.DomainDataSet.ModelingElementType(ElementId) == ModelingElementType.DomainElement;
                }
            }
            // Also false when no domain project is open or its data set is missing.
            return false;
        }

        public string MessageAt(int position)
        {
            return DesignStandardsMessagesEditorModel.MessageAt(position);
        }

        /// <summary>
        /// Standard disposal routine.
        /// </summary>
        public override void Dispose()
        {
            // The editor model is created lazily, so it may not exist yet and is only disposed if
            // it was built.
            if (m_editorModel != null)
                m_editorModel.Dispose();

            base.Dispose();
        }

        /// <summary>
        /// Running the report
        /// </summary>
        public void ShowReport()
        {
            // The report is named after the editor model, with a fixed title (the default page).
            IReportGenerator reportGenerator = new XtraReportGenerator(DesignStandardsMessagesEditorModel.Name, 
                "Design Standard Validation Messages");

            // One vertical table section shows the message grid, so the report lists the same rows
            // and columns as the screen.
            IReportSection section = new XtraReportVerticalTableSection(DesignStandardsMessagesEditorModel.Name,
                                       DesignStandardsMessagesEditorModel.Label, reportGenerator, DesignStandardsMessagesEditorModel);

            reportGenerator.ReportSections.Add(section);

            ReportGeneratorCollection generators = new ReportGeneratorCollection();
            generators.Add(reportGenerator);

            using (XtraGenericReportModel reportModel = 
                new XtraGenericReportModel(DomainApplicationModel.ProjectManager.CurrentProject, generators))
            {
                // The cast throws if the delegate was set to any other type; it must be set before
                // a report is run.
                reportModel.MeasureStringDelegate = (Syrofen.Framework.Windows.Forms.Support.MeasureStringDelegate)this.MeasureStringDelegate;

                try
                {
                    //report progress form.
                    new EyeCandyProgressForm(reportModel, ApplicationModel.UserInterface.OwnerWindow);

                    //creating a report may be canceled, so open if needed.
                    if (reportModel.RunReport())
                        reportModel.OpenReport();
                }
                finally
                {
                    // Closes every open form, including the progress form created above, whether
                    // the report ran, was cancelled or threw.
                    FormManager.Current.CloseAll();
                }
            }
        }

        public override IPropertyGridEditorModel GetActiveSelectionEditorModel()
        {
            // This control offers nothing to the property grid.
            return null;
        }

        /// <summary>
        /// Gets the highest notification level for the messages.
        /// </summary>
        /// <returns>Value of HighestLevel</returns>
        public int GetHighestNotificationLevel()
        {
            // Delegates to the editor model, which may be created here on first use.
            return DesignStandardsMessagesEditorModel.GetHighestLevel();
        }

        /// <summary>
        /// Save a file with all the messages currently displayed in the grid.
        /// The file is saved with ',' as the delimiter.
        /// </summary>
        /// <param name="astringFilename">Filename to save messages.</param>
        /// <returns>True if successful, otherwise false.</returns>
        public bool ExportToFile(string astringFilename)
        {
            bool blnResult = false;
            StreamWriter sw = null;

            try
            {
                // Deleting first drops any older content; a read-only or locked file makes this
                // throw, which returns false.
                if (File.Exists(astringFilename))
                {
                    File.Delete(astringFilename);
                }

                // ASCII encoding turns any non-ASCII character in labels or messages into '?'.
                sw = new StreamWriter(astringFilename, false, Encoding.ASCII);

                string strLine = string.Empty;

                // The header row holds the column labels joined by commas with no trailing comma,
                // for example "A,B,C" for three columns.
                for (int i = 0; i < DesignStandardsMessagesEditorModel.ColumnDefinitions.Count; i++)
                {
                    // Labels are not quoted, so a comma inside a label shifts the columns of the
                    // header.
                    if (i < (DesignStandardsMessagesEditorModel.ColumnDefinitions.Count - 1))
                    {
                        strLine += ((ColumnDefinition)DesignStandardsMessagesEditorModel.ColumnDefinitions[i]).Label + ",";
                    }
                    else
                    {
                        strLine += ((ColumnDefinition)DesignStandardsMessagesEditorModel.ColumnDefinitions[i]).Label;
                    }
                }
                sw.WriteLine(strLine);

                // Writes one line per row in the current view, so only the rows shown in the grid
                // are exported.
                for (int i = 0; i < DesignStandardsMessagesEditorModel.Count; i++)
                {
                    string strMesageToCopy = GetMessageToCopy(i, ",");
                    sw.WriteLine(strMesageToCopy);

                }
                blnResult = true;
            }
            catch
            {
                // Any failure, including a bad path or access denied, is reported only as false; a
                // partly written file may remain.
                blnResult = false;
            }
            finally
            {
                if (sw != null)
                {
                    // Closing in finally releases the file handle even when writing fails.
                    sw.Close();
                }
            }
            return blnResult;
        }

        /// <summary>
        /// Gets the line of text to be copied to the clipboard.
        /// The multiple lines are connnect by '\n' and are delimited by '\t'.
        /// </summary>
        /// <param name="indices">Arrary of index whose info are to copied</param>
        /// <returns>A string the represents one line of text</returns>
        public string GetMessageToCopy(int[] indices)
        {
            string Message = string.Empty;

            // Rows are joined by "\n" with none after the last, so an empty array gives an empty
            // string.
            for (int i = 0; i < indices.Length; i++)
            {
                Message += GetMessageToCopy(indices[i], "\t");

                if (i < (indices.Length - 1))
                {
                    Message += "\n";
                }
            }
            return Message;
        }

        /// <summary>
        /// Gets one line of text that are headed for the clip board
        /// </summary>
        /// <param name="aintPosition">Position index</param>
        /// <param name="astringDelimiter">Delimiter to separate the field values</param>
        /// <returns>string concatenated by the delimiter</returns>
        public string GetMessageToCopy(int aintPosition, string astringDelimiter)
        {
            string Message = string.Empty;
            string strValue = string.Empty;

            // A negative position, such as -1 when no row is selected, gives an empty string.
            if (aintPosition > -1)
            {
                for (int i = 0; i < DesignStandardsMessagesEditorModel.ColumnDefinitions.Count; i++)
                {
                    ColumnDefinition defn = (ColumnDefinition)DesignStandardsMessagesEditorModel.ColumnDefinitions[i];

                    // Every column but the last is followed by the delimiter; the last column is
                    // written raw and never quoted.
                    if (i < (DesignStandardsMessagesEditorModel.ColumnDefinitions.Count - 1))
                    {
                        // Throws if a cell value is null, because ToString is called on it
                        // directly.
                        strValue = defn.GetValueAt(aintPosition).ToString();
                        
                        // Field is of the type String
                        if (defn.FieldDataType.Equals(FieldDataType.Text))
                        {
                            // String fields are wrapped in double quotes so a delimiter inside the
                            // text stays in one field; embedded quotes are not doubled.
                            strValue = "\"" + strValue + "\"";
                        }

                        Message += strValue + astringDelimiter;
                    }
                    else
                    {
                        Message += defn.GetValueAt(aintPosition).ToString();
                    }
                }
            }
            return Message;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Determines if the Dynamic Help Button is Visible.
        /// </summary>
        public bool ShouldShowHelpButton
        {
            get { return true; }
        }

        /// <summary>
        /// Gets the Docking Type.
        /// </summary>
        public bool IsDocking
        {
            get { return true; }
        }

        /// <summary>
        /// delegate to a method to get text size. (string, winformstextboszcontroltype) -> size.
        /// </summary>
        public object MeasureStringDelegate
        {
            get { return m_measureStringDelegate; }
            set { m_measureStringDelegate = value; }
        }

        /// <summary>
        /// Created on first access and then reused; the messages grid, the report and the export
        /// all read this one instance.
        /// </summary>
        public DesignStandardsMessageListViewEditorModel DesignStandardsMessagesEditorModel
        {
            get
            {
                if (m_editorModel == null)
                {
                    DesignStandardQueryBasedMessagesManager messageManager = new DesignStandardQueryBasedMessagesManager();
                    // The message manager is new for each editor model, so messages come from
                    // whatever the editor model loads through it.
                    m_editorModel = new DesignStandardsMessageListViewEditorModel(messageManager, null, ProjectEventChannel, ApplicationModel);
                }

                return m_editorModel;
            }
        }

        public IProjectApplicationModel MyProjectApplicationModel
        {
            get { return ProjectApplicationModel; }
        }

        public object OwnerWindow
        {
            get { return ApplicationModel.UserInterface.OwnerWindow; }
        }

        IDomainProject Project
        {
            get { return DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject; }
        }

        #endregion

	#region SyrofenContainerControlModel Members

        /// <summary>
        /// Project events are forwarded only when the editor model already exists; a later first
        /// access builds it against the current project.
        /// </summary>
        public override void HandleProjectChanged(ProjectEventArgs e)
        {
            if (m_editorModel != null)
                m_editorModel.HandleProjectChanged(e);
        }

        public override void HandleProjectClosed(ProjectEventArgs e)
        {
            if (m_editorModel != null)
                m_editorModel.HandleProjectClosed(e);
        }

        public override void HandleProjectOpened(ProjectEventArgs e)
        {
            if (m_editorModel != null)
                m_editorModel.HandleProjectOpened(e);
        }

	#endregion
    }
}
