/*
 * Holds the state behind the dialog that edits design-standard definitions. The form's editor
 * model either comes in through the second constructor or is reached through the
 * DesignStandardsEditorModel property, and its definitions manager does the real work. Cancel
 * rebuilds the manager from MementoDefinitions, so a caller must set that snapshot before the user
 * can cancel. Ok clears any filter and reloads the manager with its own elements. End runs Ok and
 * then empties the element collection. Export writes the definitions as XML through the manager
 * and leaves the file read-only.
 */
namespace Syrofen.DesignStandards.Forms.Application
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System.IO;
    using System.Xml;

    using Syrofen.Domain;
    using Syrofen.Framework.Adapting;
    using Syrofen.Framework.Application;
    using Syrofen.Framework.Support;
    using Syrofen.Framework.Windows.Forms.XtraReports;
    using Syrofen.Framework.Windows.Forms.XtraReports.Support;
    using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
    using Syrofen.Framework.Windows.Forms.Support;
    using Syrofen.Support.Support;
    using Syrofen.DesignStandards.Forms.EditorModel;
    using Syrofen.Support.Storage;
    
    #endregion

    /// <summary>
    /// Dynamic content for DesignStandardsDefinitionForm.
    /// </summary>
    public partial class DesignStandardsDefinitionFormModel : SyrofenFormModel
    {
        #region Member Variables

        /// <summary>
        /// the main editor model.
        /// 
        /// </summary>
        private DesignStandardsEditorModel m_editorModel;

        /// <summary>
        /// Snapshot of the definitions taken before editing; it is set only through
        /// MementoDefinitions and is read only by Cancel to restore the list.
        /// </summary>
        private List<IDesignStandardDefinition> m_mementoDefinitions;

        #endregion

        /// <summary>
        /// Standard constructor.
        /// </summary>
        /// <param name="applicationModel">Incoming application model.</param>
        public DesignStandardsDefinitionFormModel(IApplicationModel applicationModel)
          : base("DesignStandardsDefinition_FormTitle", applicationModel)
        {
        }

        /// <summary>
        /// Uses an editor model created elsewhere; Dispose disposes whatever model is held here, so
        /// this form model takes over its lifetime.
        /// </summary>
        public DesignStandardsDefinitionFormModel(IApplicationModel applicationModel, 
                                                DesignStandardsEditorModel editorModel)
          : base("DesignStandardsDefinition_FormTitle", applicationModel)
        {
            m_editorModel = editorModel;
        }

        public override void Cancel()
        {
            // The current, possibly edited, definitions are replaced by the snapshot, and the sort
            // and filter are applied again so the grid shows the restored list before the base
            // class closes the form.
            DesignStandardsEditorModel.DesignStandardQueryBasedDefinitionsManager.Clear();
            DesignStandardsEditorModel.DesignStandardQueryBasedDefinitionsManager.Add(MementoDefinitions);
            DesignStandardsEditorModel.ApplySortFilter();
            base.Cancel();
        }
        
        public override void Ok()
        {
            base.Ok();
            List<IDesignStandardDefinition> list = new List<IDesignStandardDefinition>(DesignStandardsEditorModel.Count);
            // An empty filter context removes every filter, so applying the sort and filter again
            // makes all rows visible rather than only the filtered subset.
            DesignStandardsEditorModel.FilterContext = new TableEditorFilterContext[0];
            DesignStandardsEditorModel.ApplySortFilter();
            // Every element the manager holds is copied into a separate list first, so the
            // elements survive the Clear below and are added back in this order.
            for (int i = 0; i < DesignStandardsEditorModel.DesignStandardQueryBasedDefinitionsManager.Elements().Count; i++)
            {
                IDesignStandardDefinition element = (IDesignStandardDefinition)DesignStandardsEditorModel.DesignStandardQueryBasedDefinitionsManager.Elements()[i];
                list.Add(element);
            }
            DesignStandardsEditorModel.DesignStandardQueryBasedDefinitionsManager.Clear();
            DesignStandardsEditorModel.DesignStandardQueryBasedDefinitionsManager.Add(list);
            DesignStandardsEditorModel.ApplySortFilter();
        }

        public override void End()
        {
            // Ok runs before the base End, so ending the dialog always commits the definitions;
            // the element collection is then emptied.
            Ok();
            base.End();
            DesignStandardsEditorModel.DesignStandardQueryBasedDefinitionsManager.Elements().Clear();
        }

        /// <summary>
        /// Standard disposal routine.
        /// </summary>
        public override void Dispose()
        {
            if (m_editorModel != null)
                m_editorModel.Dispose();

            // Clearing the reference means a second Dispose call skips the null-checked disposal
            // instead of disposing the same model again.
            m_editorModel = null;

            base.Dispose();
        }

        /// <summary>
        /// Gets the ITableEditorModel for the current Selector.
        /// </summary>
        /// <returns></returns>
        public ITableEditorModel GetTableModel()
        {                        
            return DesignStandardsEditorModel; 
        }

        public void CopyRow(int position)
        {
            // The grid position is mapped to an element id first, because Copy works on the id and
            // not on the row index.
            DesignStandardsEditorModel.Copy(DesignStandardsEditorModel.ElementIdAt(position));
        }

        /// <summary>
        /// Checking for file existence
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public bool IsValidFileName(string filename)
        {
            // A null or empty name fails at once, without touching the file system; otherwise only
            // the file's existence is checked.
            if(string.IsNullOrEmpty(filename))
            {
                return false;
            }
            return File.Exists(filename);
        }

        /// <summary>
        /// Exports the definitions to a file
        /// </summary>
        /// <param name="filename">file name to export to</param>
        /// <returns>true if success</returns>
        public bool Export(string filename)
        {
            bool blnResult = false;

            try
            {
                XmlWriterSettings set = new XmlWriterSettings();

                // Auto conformance lets the writer produce either a whole document or a fragment,
                // and CloseOutput makes closing the writer also close the file.
                set.ConformanceLevel = ConformanceLevel.Auto;
                set.Indent = true;
                set.CloseOutput = true; 

                // Earlier exports leave the file read-only, so the flag is cleared here, keeping
                // the other attributes, so that XmlWriter.Create can overwrite it.
                if (File.Exists(filename))
                    File.SetAttributes(filename, File.GetAttributes(filename) & ~FileAttributes.ReadOnly);
                XmlWriter write = XmlWriter.Create(filename, set);
                // The storage stream wraps the XML writer together with a header built from the
                // file name; the manager writes through this stream and not through the writer
                // directly.
                IStorageWriteStream stream = new XmlStorageWriteStream(new XmlStorageFileHeaderBase(filename), write);

                DefinitionsManager.Write(stream);

                // Closing the writer flushes it and, through CloseOutput, releases the file before
                // its attributes are changed.
                write.Close();
                FileInfo info = new FileInfo(filename);
                // The exported file is made read-only, keeping its other attributes; a later
                // export to the same path clears the flag before writing.
                info.Attributes |= FileAttributes.ReadOnly;

                blnResult = true;
            }
            catch (Exception ex)
            {
                // Any failure while opening, writing or setting attributes is traced at release
                // level, and the method reports it only by returning false.
                Syrofen.Support.Library.TraceLibrary.WriteLine(
                    Syrofen.Support.Library.HmTraceLevel.Release, this, "Write", ex);

                blnResult = false;
            }

            return blnResult;
        }

        public DesignStandardQueryBasedDefinitionsManager DefinitionsManager
        {
            get { return DesignStandardsEditorModel.DesignStandardQueryBasedDefinitionsManager; }
        }

        public List<IDesignStandardDefinition> MementoDefinitions
        {
            get { return m_mementoDefinitions; }
            set { m_mementoDefinitions = value; }
        }

        public IDomainProject Project
        {
            get { return DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject; }
        }

        #region SyrofenFormModel Members
        /// <summary>
        /// Help page for the non-form area.  i.e., the portion containing your user input
        /// widgets (but less the OK and cancel buttons).
        /// </summary>
        public override string HelpId
        {
            // Fixed help topic id for the input area of the dialog.
            get { return "81580"; }
        }

        #endregion
    }
}
