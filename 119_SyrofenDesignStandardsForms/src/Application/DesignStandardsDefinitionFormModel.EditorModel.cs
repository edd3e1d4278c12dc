namespace Syrofen.DesignStandards.Forms.Application
{
    using System.Xml;

    using Syrofen.Framework.Application;
    using Syrofen.Support.Storage;
    using Syrofen.DesignStandards.Forms.EditorModel;

    /// <summary>
    /// The editor's grid over the project's definitions (those its lead file keeps), and the
    /// import of definitions that Export wrote.
    /// </summary>
    public partial class DesignStandardsDefinitionFormModel
    {
        /// <summary>
        /// Made on first use over the current project's definitions, which are resolved against its
        /// model.
        /// </summary>
        public DesignStandardsEditorModel DesignStandardsEditorModel
        {
            get
            {
                if (m_editorModel == null)
                {
                    IDesignStandardSettingsFile settingsFile = (IDesignStandardSettingsFile)((ProjectBase)Project).LeadProjectFile;
                    DesignStandardQueryBasedDefinitionsManager manager = (DesignStandardQueryBasedDefinitionsManager)settingsFile.ProjectDesignStandardDefinitionsManager;
                    manager.DomainDataSet = Project.DomainDataSet;
                    m_editorModel = new DesignStandardsEditorModel(manager, Project.NumericPresentationManager, Project);
                }
                return m_editorModel;
            }
        }

        /// <summary>
        /// Adds the definitions of a file that Export wrote to those in the editor.
        /// </summary>
        public void Import(string filename)
        {
            DesignStandardQueryBasedDefinitionsManager imported = new DesignStandardQueryBasedDefinitionsManager(DefinitionsManager.DomainDataSet, DefinitionsManager.ManagerType);
            using (XmlReader reader = XmlReader.Create(filename))
            {
                imported.Read(new XmlStorageReadStream(new XmlStorageFileHeaderBase(filename), reader), imported.Version);
            }
            DefinitionsManager.Add(imported.DesignStandardDefinitions);
            DesignStandardsEditorModel.ApplySortFilter();
        }
    }
}
