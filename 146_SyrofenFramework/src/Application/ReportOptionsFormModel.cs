/*
 * Backs a report options dialog for the current project by taking a snapshot of the project's
 * report options when it opens and restoring it on cancel. Begin writes ProjectReportOptions as
 * XML into a memory stream and creates empty caches for the header and footer table editor models.
 * Cancel reads that XML back over the options, while Ok keeps the edits and marks the project
 * dirty. Begin must run before Cancel or the table properties, since it creates the stream and
 * both caches.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Xml;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Support.Storage;

namespace Syrofen.Framework.Application
{
    public class ReportOptionsFormModel : SyrofenFormModel
    {
        /// <summary>
        /// Re-raised from any header or footer table editor model that GetTableEditorModel creates,
        /// with that model as sender.
        /// </summary>
        public event ImageSelectionRequestedEventHandler ImageSelectionRequested;

        public ReportOptionsFormModel(IApplicationModel applicationModel) : base("ReportOptionsFormModel", applicationModel)
        {
        }

        public override void Begin()
        {
            // Holds the options as they stand when the dialog opens; each Begin makes a new
            // stream, so an earlier snapshot is dropped.
            m_projectSaveStream = new MemoryStream();
            m_projectSaveStream.Position = 0;

            var xmlTextWriter = new XmlTextWriter(m_projectSaveStream, Encoding.UTF8);
            var xmlStorageWriteStream = new XmlStorageWriteStream(null, xmlTextWriter);
            ProjectReportOptions.Write(xmlStorageWriteStream);
            // Flushed rather than closed, so the buffered XML reaches the memory stream and the
            // stream stays open for Cancel.
            xmlTextWriter.Flush();

            // Fresh caches mean table editor models from an earlier session are rebuilt on first
            // access.
            m_headerTableDictionary = new Hashtable();
            m_footerTableDictionary = new Hashtable();

            base.Begin();
        }

        public override void Ok()
        {
            ((ProjectBase)ProjectApplicationModel.ProjectManager.CurrentProject).MakeDirty();
            base.Ok();
        }

        public override void Cancel()
        {
            // Writing in Begin left the position at the end of the XML, so it is rewound before
            // the snapshot is read back over the edited options.
            m_projectSaveStream.Position = 0;
            var xmlTextReader = new XmlTextReader(m_projectSaveStream);
            var xmlStorageReadStream = new XmlStorageReadStream(null, xmlTextReader);
            ProjectReportOptions.Read(xmlStorageReadStream, ProjectReportOptions.Version);

            base.Cancel();
        }

        public override void Dispose()
        {
            // The editor model is created lazily and may not exist; clearing the field lets the
            // property build a new one if it is read again.
            if (m_editorModelReportOptions != null)
            {
                m_editorModelReportOptions.Dispose();
            }
            m_editorModelReportOptions = null;
            base.Dispose();
        }

        /// <summary>
        /// Each of these three methods delegates to the global user options and passes them the
        /// options of the current view.
        /// </summary>
        public void LoadFactoryDefaults()
        {
            GlobalUserOptions.LoadFactoryDefaults(CurrentViewOptions);
        }

        public void LoadGlobalSettingsToLocalSettings()
        {
            GlobalUserOptions.LoadSettingsFromGlobal(CurrentViewOptions);
        }

        public void SaveGlobalSettingsFromLocalSettings()
        {
            GlobalUserOptions.LoadSettingsToGlobal(CurrentViewOptions);
        }

        public void HeaderTableAddNew()
        {
            HeaderTableEditorModel.AddNew();
        }

        public void HeaderTableDelete()
        {
            // Removes only the row at the current position, passed as a one-item list, so Position
            // 2 gives the list [2]; nothing happens when there is no current row or the table is
            // empty.
            if (HeaderTableEditorModel.Position >= 0 && HeaderTableEditorModel.Count > 0)
            {
                IList rowsToDelete = new ArrayList(1);
                rowsToDelete.Add(HeaderTableEditorModel.Position);
                HeaderTableEditorModel.RemoveIndices(rowsToDelete);
            }
        }

        public void FooterTableAddNew()
        {
            FooterTableEditorModel.AddNew();
        }

        public void FooterTableDelete()
        {
            if (FooterTableEditorModel.Position >= 0)
            {
                IList rowsToDelete = new ArrayList(1);
                rowsToDelete.Add(FooterTableEditorModel.Position);
                FooterTableEditorModel.RemoveIndices(rowsToDelete);
            }
        }

        /// <summary>
        /// Cached per view mode in the header dictionary; the false flag marks this model as a
        /// header table.
        /// </summary>
        public ReportHeaderFooterTableEditorModel HeaderTableEditorModel
        {
            get { return GetTableEditorModel(m_headerTableDictionary, CurrentViewOptions.HeaderTableElementManager, false); }
        }

        public ReportHeaderFooterTableEditorModel FooterTableEditorModel
        {
            get { return GetTableEditorModel(m_footerTableDictionary, CurrentViewOptions.FooterTableElementManager, true); }
        }
        
        public ReportOptionsViewMode CurrentViewMode
        {
            get
            {
                return ReportOptionsViewMode.Local;
            }
        }

        /// <summary>
        /// This and the following font properties read and write CurrentViewOptions directly, so
        /// changes apply at once and only Cancel undoes them.
        /// </summary>
        public int HeaderFontStyle
        {
            get { return CurrentViewOptions.HeaderFontStyle; }
            set { CurrentViewOptions.HeaderFontStyle = value; }
        }

        public float HeaderFontSize
        {
            get { return CurrentViewOptions.HeaderFontSize; }
            set { CurrentViewOptions.HeaderFontSize = value; }
        }

        public string HeaderFontFamilyName
        {
            get { return CurrentViewOptions.HeaderFontFamilyName; }
            set { CurrentViewOptions.HeaderFontFamilyName = value; }
        }

        public int FooterFontStyle
        {
            get { return CurrentViewOptions.FooterFontStyle; }
            set { CurrentViewOptions.FooterFontStyle = value; }
        }

        public float FooterFontSize
        {
            get { return CurrentViewOptions.FooterFontSize; }
            set { CurrentViewOptions.FooterFontSize = value; }
        }

        public string FooterFontFamilyName
        {
            get { return CurrentViewOptions.FooterFontFamilyName; }
            set { CurrentViewOptions.FooterFontFamilyName = value; }
        }
        
        /// <summary>
        /// Built on first access from the current view options and the current project's numeric
        /// presentation manager, then reused until Dispose.
        /// </summary>
        public ReportOptionsEditorModel ReportOptionsEditorModel
        {
            get
            {
                if (m_editorModelReportOptions == null)
                {
                    m_editorModelReportOptions = new ReportOptionsEditorModel(CurrentViewOptions, DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager);
                }
                return m_editorModelReportOptions;
            }
        }

        public bool SupportsDefaultMargins
        {
            get { return m_boolSupportsDefaultMargins; }
            set { m_boolSupportsDefaultMargins = value; }
        }

        public bool SupportsSingleHeaderColumn
        {
            get { return m_boolSupportsSingleHeaderColumn; }
            set { m_boolSupportsSingleHeaderColumn = value; }
        }

        public IReportOptions CurrentViewOptions
        {
            get
            {
                // CurrentViewMode returns Local, so this resolves to the project's report options.
                switch (CurrentViewMode)
                {
                    case ReportOptionsViewMode.Local:
                        return ProjectReportOptions;
                    case ReportOptionsViewMode.Global:
                        return GlobalUserOptions;
                    default:
                        return ProjectReportOptions;
                }
            }
        }

        private ReportHeaderFooterTableEditorModel GetTableEditorModel(IDictionary tableDictionary, ReportHeaderFooterTableElementManager tableElementManager, bool isFooter)
        {
            ReportHeaderFooterTableEditorModel editorModel;

            // One editor model is made per view mode and dictionary, and its image request event
            // is subscribed only when it is created, so the handler is attached once per model.
            if (!(tableDictionary.Contains(CurrentViewMode)))
            {
                editorModel = new ReportHeaderFooterTableEditorModel(tableElementManager, isFooter);
                editorModel.ImageSelectionRequested += tableEditorModel_ImageSelectionRequested;
                tableDictionary[CurrentViewMode] = editorModel;
            }

            editorModel = (ReportHeaderFooterTableEditorModel)tableDictionary[CurrentViewMode];

            return editorModel;
        }

        private void tableEditorModel_ImageSelectionRequested(object aobject, ImageSelectionRequestedEventArgs e)
        {
            // Re-raises the event with the original sender; with no subscribers, the request is
            // dropped.
            if (ImageSelectionRequested != null)
            {
                ImageSelectionRequested(aobject, e);
            }
        }

        private ReportOptionsBase ProjectReportOptions
        {
            get { return ProjectApplicationModel.ProjectManager.CurrentProject.ProjectReportOptions; }
        }

        private ReportableGlobalUserOptions GlobalUserOptions
        {
            get { return (ReportableGlobalUserOptions)ProjectApplicationModel.UserOptions; }
        }

        private Stream m_projectSaveStream;
        private IDictionary m_headerTableDictionary;
        private IDictionary m_footerTableDictionary;
        private bool m_boolSupportsDefaultMargins = true;
        private bool m_boolSupportsSingleHeaderColumn = true;
        private ReportOptionsEditorModel m_editorModelReportOptions;
    }
}
